/*
 * A ListBox that lists the categories of one configuration file and routes the selected entry to
 * one of two grids on its parent form. UpdateInfo clears the list and refills it from a file item:
 * first the grouped entries for repeatable categories, then the single categories that the form's
 * proxy allows. Selecting an entry loads it into the attribute grid or the categories grid, and
 * makes that grid the only visible one. The parent must be a BiAttrForm, because every grid access
 * goes through attrForm.
 */
using System;
using System.Windows.Forms;


namespace BiSkinCreatorLib
{
    /// <summary>
    /// 打开配置文件的时候，上边ListBox 的容器
    /// </summary>
    public class BiCategoryListBox : ListBox
    {
        /// <summary>
        /// Only one of the two grids is shown at a time, so a selection hides this one only when
        /// the target grid differs.
        /// </summary>
        BiDataGridView  _visibleView;       // 当前可见的dataGridView
        public BiConfFileItem _fileItem;

        public BiCategoryListBox() 
        {
            SelectedIndexChanged += new EventHandler(BiCategoryListBox_SelectedIndexChanged);
        }

        private void BiCategoryListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // -1 means nothing is selected, as after the list is cleared, so no grid is touched.
            if (SelectedIndex == -1) { return; }

            BiConfCategoryItem catItem = null;
            BiDataGridView view = null;

            // An entry is either a single category, edited attribute by attribute, or a
            // BiCatItemList that groups all items of a repeatable category.
            if (Items[SelectedIndex] is BiConfCategoryItem)
            {
                catItem = (BiConfCategoryItem)(Items[SelectedIndex]);                                
                attrForm.dgAttrList.UpdateInfo(catItem);
                view = attrForm.dgAttrList;
            }
            else
            {
                BiCatItemList catItemList = Items[SelectedIndex] as BiCatItemList;
                view = attrForm.dgvCats;
                attrForm.dgvCats.UpdateInfo(_fileItem, catItemList);
            }

            // Swaps visibility only on a change, then raises the new grid above its siblings.
            if (view != _visibleView)
            {
                if (_visibleView != null) { _visibleView.Visible = false; }
                _visibleView = view;
                view.Visible = true;
                view.BringToFront();
            }            
        }

        /// <summary>
        /// UpdateInfo calls this first, so the list and both grids are emptied before a new file is
        /// loaded.
        /// </summary>
        public void Clean()
        {
            _fileItem = null;
            attrForm.dgAttrList.Clean();
            attrForm.dgvCats.Clean();
            Items.Clear();
        }

        

        /// <summary>
        /// 加入指定category
        /// </summary>
        public void AddCategoryItem(string strCategoryName)
        {
            // The new name is the category name plus one more than its repeat count in
            // mapRepeatInfo; if that holds 3 for "KEY", the item is named "KEY4".
            strCategoryName += (_fileItem.mapRepeatInfo[strCategoryName] + 1).ToString();
            BiConfCategoryItem item = _fileItem.AddCategoryItem(strCategoryName, _fileItem.styleList);
            item.belongTo = BiBelongTo.eSubFile;
            Items.Add(item);
            // Selecting the new item raises SelectedIndexChanged, which loads it into the
            // attribute grid before the proxy is told that a row was added.
            SelectedIndex = Items.Count - 1;
            attrForm.refOpProxy.OnUserAddedRow(item);
        }

        /// <summary>
        /// A null item leaves the list empty; otherwise the first entry is selected, which fills
        /// and shows its grid.
        /// </summary>
        public void UpdateInfo(BiConfFileItem item)
        {
            Clean();
            _fileItem = item;
            if (_fileItem == null) { return; }
            AddRepeatCategories(item);

            foreach (BiConfCategoryItem confCat in item.categoryList.Values)
            {
                if (attrForm.refOpProxy.ShowOnCategoryList(confCat))
                {
                    Items.Add(confCat);
                }                
            }
            if (Items.Count != 0)
            {
                SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Returns null when the list is not hosted directly in a BiAttrForm.
        /// </summary>
        protected BiAttrForm attrForm
        {
            get { return Parent as BiAttrForm; }
        }

        /// <summary>
        /// An ".ini" file always gets a "KEY" group first; the loop skips "KEY" so that the group
        /// is not listed twice.
        /// </summary>
        void AddRepeatCategories(BiConfFileItem item)
        {
            if (item.xmlFileItem._strExt == ".ini")
            {
                Items.Add(new BiCatItemList(item, "KEY"));
            }

            foreach (BiXmlCategoryItem xmlCat in item.xmlCategoryItemList.Values)
            {
                if (xmlCat._bRepeat && xmlCat._strCategoryname!= "KEY")
                {                    
                    Items.Add(new BiCatItemList(item, xmlCat._strCategoryname));
                }
            }
        }
    }
}
