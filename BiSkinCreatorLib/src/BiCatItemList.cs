/*
 * Lists every category of a file that shares one XML category definition, shown by its name with a
 * trailing '*'. catList is asked of the file item on each read rather than stored here.
 */
using System.Collections.Generic;

namespace BiSkinCreatorLib {
    /// <summary>
    /// 星号表达式列表
    /// </summary>
    public class BiCatItemList {
        private BiXmlCategoryItem _xmlCat;
        private BiConfFileItem _fileItem;
        public override string ToString() {
            return _xmlCat._strCategoryname + '*';
        }

        public BiCatItemList(BiConfFileItem item, string strCat) {
            _fileItem = item;
            this._xmlCat = item.xmlCategoryItemList[strCat];
        }

        public List<BiConfCategoryItem> catList{
            get {
                return _fileItem.GetCatItemList(_xmlCat);
            }
        }

        public BiXmlCategoryItem xmlCat {
            get {
                return _xmlCat;
            }
        }
    }
}
