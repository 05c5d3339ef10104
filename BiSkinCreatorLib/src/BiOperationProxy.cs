/*
 * Hooks the editor calls per file type: on file selection, cell edits, row add and delete, load
 * and save; CreateOpProxy picks the subclass by extension. The base keeps the current file item
 * and _relateAttrs, which ties a repeatable category to an attribute elsewhere counting its rows.
 * Adding or deleting such a row adjusts that count, and IsReadOnly locks it against hand editing.
 * BiIniOPProxy also forwards events to a keyboard form and keeps the attribute grid in step with
 * key selection; its keyboardForm must be set before those overrides run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Design;

namespace BiSkinCreatorLib
{
    /// <summary>
    /// 由于每个配置文件差异较大,所以每添加一个配置文件时,最好建立一个相应的Proxy,并注册到BiOperationProxy.CreateOpProxy函数中,用
    /// </summary>
    public class BiOperationProxy
    {
        protected BiConfFileItem _refFileItem;
        /// <summary>
        /// Maps the counted category to (counter category, counter attribute), for example "KEY" to
        /// ("PANEL", "KEY_NUM") in the .ini proxy.
        /// </summary>
        protected Dictionary<string, KeyValuePair<string, string>> _relateAttrs = new Dictionary<string, KeyValuePair<string, string>>();

        public virtual void OnStyleListChanged(BiAttrForm attrForm){}

        public virtual void OnFileSelectionChanged(BiConfFileItem fileItem) {
            _refFileItem = fileItem;
        }

        public virtual void OnFileClean() {
            _refFileItem = null;
        }

        public virtual bool ShowOnCategoryList(BiConfCategoryItem pItem) {
            // The base hides repeatable categories from the category list.
            return !pItem.xmlCategoryItem._bRepeat;
        }

        public bool IsReadOnly(BiConfCategoryItem catItem, BiAttrType attr) {
            foreach (var countAttr in _relateAttrs.Values) {
                // True only for the counter attribute in its own category, for example KEY_NUM
                // under PANEL.
                if (catItem.xmlCategoryItem._strCategoryname == countAttr.Key && attr.typeInfo.strAttrName == countAttr.Value) return true;
            }
            return false;
        }
        public virtual void OnRowHeaderMouseClick(BiConfCategoryItem key) { }

        /// <summary>
        /// An edited attribute and its category become the file's own, so Save writes them.
        /// </summary>
        public virtual void OnCellValueChanged(int iIndex,BiConfCategoryItem catItem, BiAttrType attr) {
            attr.belongTo = BiBelongTo.eSubFile;
            catItem.belongTo = BiBelongTo.eSubFile;
        }

        public virtual void OnUserAddedRow(BiConfCategoryItem catItem) {
            catItem.belongTo = BiBelongTo.eSubFile;
            ChangeReleateAttr(catItem, 1);
        }

        public virtual void OnUserDeletedRow(BiConfCategoryItem catItem) {
            ChangeReleateAttr(catItem, -1);
        }

        public virtual void AfterLoad(BiConfFileItem item) { }

        public virtual bool IsSave(BiConfCategoryItem item, BiAttrType attr)
        {
            return true;
        }

        /// <summary>
        /// 以后每添加一个配置,就在这注册下.
        /// </summary>
        /// <param name="strExt">配置文件的后缀名,以'.'做为起字符.别的不要带</param>
        /// <returns>返回一个新的Proxy实例,如果没有匹配返回一个基本实例.</returns>
        public static BiOperationProxy CreateOpProxy(string strExt) {
            BiOperationProxy proxy = null;
            // String cases match exactly, so ".INI" falls to the default base proxy.
            switch (strExt) {
                case ".ini":
                    proxy = new BiIniOPProxy();
                    break;
                case ".pop":
                    proxy = new BiPopOPProxy();
                    break;
                case ".cnd":
                    proxy = new BiCndOPProxy();
                    break;
                case ".css":
                    proxy = new BiCssOPProxy();
                    break;
                default:
                    proxy = new BiOperationProxy();
                    break;
            }
            return proxy;
        }

        /// <summary>
        /// Protected, so instances come from CreateOpProxy or from a subclass.
        /// </summary>
        protected BiOperationProxy() { }

        /// <summary>
        /// Needs _refFileItem from OnFileSelectionChanged. Example: KEY_NUM "3" becomes "4" when a
        /// KEY row is added. An invalid marker counts as 0, so the first added row gives "1".
        /// </summary>
        protected void ChangeReleateAttr(BiConfCategoryItem catItem,int iInc) {
            if (_relateAttrs.ContainsKey(catItem.xmlCategoryItem._strCategoryname)) {
                var countAttr=_relateAttrs[catItem.xmlCategoryItem._strCategoryname];
                BiAttrType refAttr = _refFileItem.categoryList[countAttr.Key].attrList[countAttr.Value];
                int count= 0;
                if (!refAttr.ToRawString().Contains(BiAttrType.s_strINVALID))
                {
                    // int.Parse throws when the counter holds other non-numeric text.
                    count = int.Parse(refAttr.ToRawString());
                }
                count += iInc;
                refAttr.Value = count.ToString();
                refAttr.belongTo = BiBelongTo.eSubFile;
                catItem.belongTo = BiBelongTo.eSubFile;
                // refCell is the grid cell showing the counter, if any, so the visible value
                // updates at once.
                if (refAttr.refCell != null) {
                    refAttr.refCell.Value = count.ToString();
                }
            }
        }
    }

    public class BiIniOPProxy : BiOperationProxy {
        private BiKeyboardForm _keyboardForm;
        private BiAttrForm _attrForm;

        public BiIniOPProxy() {
            _relateAttrs.Add("KEY", new KeyValuePair<string, string>("PANEL", "KEY_NUM"));
            _relateAttrs.Add("TIP", new KeyValuePair<string, string>("PANEL", "TIP_NUM"));
            _relateAttrs.Add("OFFSET", new KeyValuePair<string, string>("PANEL", "OFFSET_NUM"));
        }

        public BiKeyboardForm keyboardForm {
            set {
                _keyboardForm = value;
                // Also gives the form a back-reference, so it can call OnKeyViewRectChanged and
                // OnSelectKey.
                _keyboardForm.refOpProxy = this;
            }
            get {
                return _keyboardForm;
            }
        }

        public BiAttrForm attrForm {
            get {
                return _attrForm;
            }
            set {
                _attrForm = value;
            }
        }

        public override void OnStyleListChanged(BiAttrForm attrForm) {
            _keyboardForm.OnStyleListChanged(attrForm);
        }

        public override void OnFileSelectionChanged(BiConfFileItem fileItem) {
            base.OnFileSelectionChanged(fileItem);
            _keyboardForm.OnFileSelectionChanged(fileItem);
        }

        public override void OnFileClean() {
            _keyboardForm.OnFileClean();
        }

        public override bool ShowOnCategoryList(BiConfCategoryItem pItem) {
            // Replaces the base rule: repeatable categories other than KEY and TIP are listed
            // here.
            return pItem.xmlCategoryItem._strCategoryname != "KEY" && pItem.xmlCategoryItem._strCategoryname != "TIP";
        }

        public override void OnRowHeaderMouseClick(BiConfCategoryItem key) {
            _keyboardForm.OnRowHeaderMouseClick(key);
        }

        public override void OnCellValueChanged(int iIndex, BiConfCategoryItem catItem, BiAttrType attr) {
            base.OnCellValueChanged(iIndex, catItem, attr);
            _keyboardForm.OnCellValueChanged(iIndex, catItem, attr);
        }
        public override void OnUserAddedRow(BiConfCategoryItem catItem) {
            base.OnUserAddedRow(catItem);
            // Only KEY rows reach the keyboard form; TIP and OFFSET rows only change their counts
            // in the base.
            if (catItem.xmlCategoryItem._strCategoryname == "KEY") {
                _keyboardForm.OnUserAddedRow(catItem);
            }
        }

        public override void OnUserDeletedRow(BiConfCategoryItem catItem)
        {
            base.OnUserDeletedRow(catItem);
            if (catItem.xmlCategoryItem._strCategoryname == "KEY")
            {
                _keyboardForm.OnUserDeletedRow(catItem);
            }
        }

        public void OnKeyViewRectChanged(BiConfCategoryItem keyItem) {
            // Acts only when the grid currently shows the key category, which its Tag identifies.
            if (_attrForm.dgvCats.Tag as BiXmlCategoryItem != keyItem.xmlCategoryItem) {
                return ;
            }
            string strAttr = "VIEW_RECT";
            DataGridViewRow docRow = _attrForm.dgvCats.Rows[GetKeyRowIndex(keyItem)];
            int i = 0;
            // Finds the VIEW_RECT column by name, because its position depends on the grid's
            // column layout.
            foreach (DataGridViewColumn col in _attrForm.dgvCats.Columns) {
                if (col.Name == strAttr) {
                    break;
                }
                ++i;
            }
            docRow.Cells[i].Value = keyItem.attrList[strAttr].ToRawString();
        }

        public void OnSelectKey(BiConfCategoryItem keyItem) {
            int index = GetKeyRowIndex(keyItem);
            if (index != -1) {
                _attrForm.dgvCats.ClearSelection();
                _attrForm.dgvCats.Rows[index].Selected = true;
                // Scrolls so that the selected key's row is the first one visible.
                _attrForm.dgvCats.FirstDisplayedScrollingRowIndex = index;
            }
        }
        //添加数据文件数据完成后做的处理

        public override void AfterLoad(BiConfFileItem item)
        {
            // A KEY without its own TOUCH_RECT takes VIEW_RECT. IsSave then leaves out a
            // TOUCH_RECT equal to VIEW_RECT, so a key loaded with VIEW_RECT "0,0,40,40" and no
            // TOUCH_RECT is saved without one.
            List<BiConfCategoryItem> keyList=item.GetCatItemList("KEY");
            BiAttrType attr;
            foreach (BiConfCategoryItem catItem in keyList)
            {
                attr=catItem.attrList["TOUCH_RECT"];
                if (attr.ToRawString().Contains(BiAttrType.s_strINVALID))
                {
                    attr.Value=catItem.attrList["VIEW_RECT"].ToRawString();
                }
            }
        }

        public override bool IsSave(BiConfCategoryItem item, BiAttrType attr)
        {
            // Every other attribute, and TOUCH_RECT in any other category, is always saved.
            if (attr.typeInfo.strAttrName != "TOUCH_RECT" || item.xmlCategoryItem._strCategoryname!="KEY" )
            {
                return true;
            }
            if (attr.ToRawString().Trim() == item.attrList["VIEW_RECT"].ToRawString().Trim())
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Matches rows by Tag reference and returns the row's position, or -1 when no row holds
        /// the key.
        /// </summary>
        private int GetKeyRowIndex(BiConfCategoryItem keyItem) {
            int i = 0;
            foreach (DataGridViewRow docRow in _attrForm.dgvCats.Rows) {
                BiConfCategoryItem confCatItem = docRow.Tag as BiConfCategoryItem;
                if (confCatItem == keyItem) {
                    return i;
                }
                ++i;
            }
            return -1;
        }
    }

    public class BiCndOPProxy : BiOperationProxy{
        public BiCndOPProxy() {
            // ICON rows are counted in CAND/ICON_NUM.
            _relateAttrs.Add("ICON", new KeyValuePair<string, string>("CAND", "ICON_NUM"));
        }
    }

    public class BiPopOPProxy : BiOperationProxy {
        public BiPopOPProxy() {
            // ICON rows are counted in GLOBAL/ICON_NUM.
            _relateAttrs.Add("ICON", new KeyValuePair<string, string>("GLOBAL", "ICON_NUM"));
        }
    }

    public class BiCssOPProxy : BiOperationProxy {
        public BiCssOPProxy() {
            // STYLE rows are counted in GLOBAL/STYLE_NUM.
            _relateAttrs.Add("STYLE", new KeyValuePair<string, string>("GLOBAL", "STYLE_NUM"));
        }
    }
}
