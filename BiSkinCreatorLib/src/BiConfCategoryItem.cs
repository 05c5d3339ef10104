/*
 * Holds one category of a config file: its name, its attributes keyed by attribute name, and the
 * XML definition that gives each attribute's type. CreateDefAttrItem creates all attributes from
 * the definition, while AddAttrItem adds or updates them one at a time. Both need xmlCategoryItem
 * and attrList to be set first.
 */
using System;
using System.Collections.Generic;

namespace BiSkinCreatorLib {
    public class BiConfCategoryItem {
        private string _strCategoryName;
        protected string _strDesc;
        private BiConfAttrList _attrList;

        private BiXmlCategoryItem _xmlCategoryItem;
        private BiBelongTo _belongTo;
        public string strDesc {
            get { return _strDesc; }
            set { _strDesc = value; }
        }
        /// <summary>
        /// The category name is the display text, as in the category list box that holds these
        /// items.
        /// </summary>
        public override string ToString() {
            return _strCategoryName;
        }

        public string categoryName {
            get { return _strCategoryName; }
            set { _strCategoryName = value; }
        }
        public BiBelongTo belongTo {
            get { return _belongTo; }
            set { _belongTo = value; }
        }
        public BiConfAttrList attrList {
            get { return _attrList; }
            set { _attrList = value; }
        }
        public BiXmlCategoryItem xmlCategoryItem {
            get { return _xmlCategoryItem; }
            set { _xmlCategoryItem = value; }
        }

        /// <summary>
        /// Reuses the attribute already stored under the key, or creates one from the definition's
        /// entry for that key. A value that fails validation is replaced by the type's default
        /// instead of raising the error, so "abc" given to an integer attribute ends as the marker.
        /// </summary>
        public BiAttrType AddAttrItem(KeyValuePair<string, string> subKey,
                                        Dictionary<string, string> styleLis) {
            BiAttrType attr = null;
            if (this.attrList.ContainsKey(subKey.Key)) {
                attr = this.attrList[subKey.Key];
            } else {
                attr = BiAttrType.CreateAttr(this.xmlCategoryItem._items[subKey.Key], styleLis);
            }
            try {
                attr.Value = subKey.Value;
            } catch (ArgumentException) {
                attr.Value = attr.DefaultValue();
            }
            this.attrList[subKey.Key] = attr;
            return attr;
        }
        /// <summary>
        /// create a defaule attr list according to XmlCategoryItem definition
        /// </summary>
        /// <param name="styleList"></param>
        public void  CreateDefAttrItem(Dictionary<string, string> styleLis) {
            foreach (BiXmlAttrItem xmlAttrItem in this._xmlCategoryItem._items.Values) {
                BiAttrType attr = BiAttrType.CreateAttr(xmlAttrItem, styleLis);
                _attrList.Add(attr.typeInfo.strAttrName, attr);
            }
        }
    }
}
