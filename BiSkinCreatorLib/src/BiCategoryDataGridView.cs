/*
 * Shows one category of a configuration file as a grid: a read-only name column, then one column
 * per attribute in the category's XML definition, which is kept in Tag. Each row carries its
 * BiConfCategoryItem in its Tag and in the name cell's Tag, and cell edits reach the operation
 * proxy through the base class. Typing into the new-row line creates an item in the configuration
 * file under a numbered name. Deleting a row removes its item from the file's category list, and
 * both changes are reported to the proxy. On Mono, some grid events are raised by hand because
 * that runtime does not raise them.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BiSkinCreatorLib
{
    public class BiCategoryDataGridView : BiDataGridView
    {
        // 外部配置文件
        private BiConfFileItem _confFileItem;

        // ---------------------------------------------------------------------------------------------
        /// <summary>
        /// 以所有对象信息更新编辑组件
        /// </summary>
        /// <param name="confFileItem">配置文件信息</param>
        /// <param name="catItems">对象信息</param>
        public void UpdateInfo(BiConfFileItem confFileItem, BiCatItemList catItems)
        {
            // Tag must hold the category definition before InitColumn runs, because InitColumn
            // reads it as BiXmlCategoryItem and copies it onto the name column.
            Tag = catItems.xmlCat;

            // Clean also sets _confFileItem to null, so RowsAdded events raised while the rows
            // below load return early instead of creating new items; the file is attached only at
            // the end.
            Clean();
            InitColumn();

            foreach (BiConfCategoryItem catItem in catItems.catList)
                AddCategoryItem(catItem);

            _confFileItem = confFileItem;
        }

        /// <summary>
        /// Detaches the configuration file before the rows are cleared, so OnRowsAdded ignores any
        /// row events raised meanwhile.
        /// </summary>
        public override void Clean()
        {
            _confFileItem = null;
            base.Clean();
        }

        // ---------------------------------------------------------------------------------------------
        /// <summary>
        /// 添加一行对象信息
        /// </summary>
        /// <remarks>
        /// 根据列定义创建单元格
        /// </remarks>
        private void AddCategoryItem(BiConfCategoryItem catItem)
        {
            // Cells are built in Columns order, so cell i always belongs to column i.
            DataGridViewRow row = new DataGridViewRow();

            // 添加对象列
            row.Cells.Add(new DataGridViewTextBoxCell());

            // 添加扩展列
            for (int i = 1; i < Columns.Count; i++)
            {
                // Every column after the name column holds its BiXmlAttrItem in Tag, set by
                // InitColumn; the item must have an attribute of that name in attrList.
                string strAtrrName = ((BiXmlAttrItem)Columns[i].Tag).strAttrName;

                BiAttrType attrType = catItem.attrList[strAtrrName];

                // The attribute type chooses the kind of cell.
                row.Cells.Add(attrType.CreateCell());

            }

            // Tags are set before Rows.Add, so the RowsAdded event it raises sees a non-null Tag
            // and does not treat the row as user-added.
            SetRowInfo(row, catItem);

            Rows.Add(row);
        }

        // ---------------------------------------------------------------------------------------------
        // 初始化表格
        /// <summary>
        /// 初始化列信息
        /// </summary>
        /// <remarks>
        /// 根据定义格式初始化列
        /// </remarks>
        private void InitColumn()
        {
            // 清理所有列
            this.Columns.Clear();

            // 添加对象列
            DataGridViewColumn objCol = new DataGridViewTextBoxColumn();

            objCol.Tag = Tag;
            objCol.HeaderText = "名  称";
            objCol.Name = "名  称";
            objCol.Resizable = DataGridViewTriState.True;
            Columns.Add(objCol);
            objCol.ReadOnly = true;
            objCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;

            // 添加其他所有列
            BiXmlCategoryItem itemCat = Tag as BiXmlCategoryItem;
            // Column order follows the enumeration order of the definition's _items.Values.
            foreach (BiXmlAttrItem item in itemCat._items.Values)
            {
                DataGridViewColumn oCol = CreateColumn(item);

                oCol.Tag = item;
                oCol.HeaderText = item.strAttrName;
                oCol.Name = item.strAttrName;
                oCol.Resizable = DataGridViewTriState.True;
                Columns.Add(oCol);
                oCol.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
        }
        // ---------------------------------------------------------------------------------------------
        // 初始化表格行
        private void SetRowInfo(DataGridViewRow row, BiConfCategoryItem item)
        {
            // 目录名
            row.Tag = item;
            // BiDataGridView.OnCellValueChanged reads the name cell's Tag to find the row's item.
            row.Cells[0].Tag = item;
            row.Cells[0].Value = item.categoryName;
            row.Cells[0].ReadOnly = true;
        }

        // ---------------------------------------------------------------------------------------------
        // 选择行
        protected override void OnRowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs args)
        {
            // Rows whose Tag is not a BiConfCategoryItem, such as the new-row line, pass null to
            // the proxy.
            _refOpProxy.OnRowHeaderMouseClick(Rows[args.RowIndex].Tag as BiConfCategoryItem);
        }

        /// <summary>
        /// Detects the Mono runtime by whether its Mono.Runtime type can be found; this is
        /// evaluated once per process.
        /// </summary>
        private static readonly bool s_bMono = System.Type.GetType("Mono.Runtime") != null;

        // Mono raises no RowHeaderMouseClick, so there a click on a row header is passed on here.
        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            HitTestInfo hit = HitTest(e.X, e.Y);
            if (hit.Type == DataGridViewHitTestType.RowHeader && s_bMono)
            {
                // Column index -1 marks the row header; the args carry the index of the row that
                // was hit.
                OnRowHeaderMouseClick(this, new DataGridViewCellMouseEventArgs(-1, hit.RowIndex, e.X, e.Y, e));
            }
        }

        // Mono's Delete key removes the selected rows without raising UserDeletedRow.
        protected override bool ProcessDataGridViewKey(KeyEventArgs e)
        {
            // The selection is copied before the key is handled, because deleted rows leave
            // SelectedRows.
            List<DataGridViewRow> selected = new List<DataGridViewRow>();
            foreach (DataGridViewRow row in SelectedRows)
                selected.Add(row);
            bool bProcessed = base.ProcessDataGridViewKey(e);
            if (s_bMono && e.KeyCode == Keys.Delete)
            {
                foreach (DataGridViewRow row in selected)
                {
                    // A row no longer attached to any grid was removed by this key press.
                    if (row.DataGridView == null)
                        OnUserDeletedRow(this, new DataGridViewRowEventArgs(row));
                }
            }
            return bProcessed;
        }

        // Mono adds the next placeholder row without raising RowsAdded; .NET has already replaced
        // the user's row by then.
        protected override void OnUserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            // The row just before the placeholder is the one the user typed into, and a null Tag
            // there means it has no item yet. OnRowsAdded is then called with the placeholder's
            // index and replaces the row before it.
            if (e.Row.Index > 0 && Rows[e.Row.Index - 1].Tag == null)
                OnRowsAdded(sender, new DataGridViewRowsAddedEventArgs(e.Row.Index, 1));
        }
        // ---------------------------------------------------------------------------------------------
        // 删除行
        protected override void OnUserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // Placeholder rows have no item to remove.
            if (e.Row.Tag == null)
                return;

            BiConfCategoryItem item = (BiConfCategoryItem)e.Row.Tag;
            // The item is removed from the file's categoryList by its categoryName before the
            // proxy is told.
            _confFileItem.categoryList.Remove(item.categoryName);

            _refOpProxy.OnUserDeletedRow(item);
        }
        // ---------------------------------------------------------------------------------------------
        protected override void OnRowsAdded(object sender, DataGridViewRowsAddedEventArgs args)
        {
            // Skipped while no file is attached, as during UpdateInfo and Clean.
            if (_confFileItem == null || args.RowIndex < 0)
                return;

            int rowIndex = args.RowIndex;
            DataGridViewRow addedRowInfo = Rows[rowIndex];

            // 不是新增行
            if (addedRowInfo.Tag != null)
                return;

            // 把自动添加的空白行删除，然后插入一新行。
            rowIndex = args.RowIndex - 1;
            // args.RowIndex is the new placeholder line, so the blank row the user started is the
            // one above it.
            DataGridViewRow blankRow = Rows[rowIndex];

            string strCategoryName = Tag.ToString();
            // The new name is the definition's text plus its repeat count plus one: with text
            // "Key" and a count of 3, the name becomes "Key4".
            strCategoryName += (_confFileItem.mapRepeatInfo[strCategoryName] + 1).ToString();

            // 为配置文件创建信息并放置信息
            BiConfCategoryItem catItem = _confFileItem.AddCategoryItem(strCategoryName,
                                                                        _confFileItem.styleList);

            // 删除自动添加的空白行
            Rows.Remove(blankRow);

            // 插入新行
            AddCategoryItem(catItem);

			// The proxy hears of the item only after the blank row has been replaced by the filled
			// one.
			_refOpProxy.OnUserAddedRow(catItem);
        }
        // ---------------------------------------------------------------------------------------------
    }
}
