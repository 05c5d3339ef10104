/*
 * Base grid for the editors. Its constructor connects eight grid events to protected virtual
 * handlers, seven of which do nothing unless a subclass overrides them. The cell-value handler
 * copies an edited cell's text into the attribute object held in that cell's Tag. It undoes the
 * edit on ArgumentException and reports the change to the operation proxy. refOpProxy must be set
 * before users edit, because the handlers call it without a check.
 */
using System;
using System.Windows.Forms;

namespace BiSkinCreatorLib
{
    public class BiDataGridView : DataGridView
    {
        /// <summary>
        /// Receives cell-edit and row notifications; set through the write-only refOpProxy
        /// property.
        /// </summary>
        protected BiOperationProxy _refOpProxy;

        // ---------------------------------------------------------------------------------------------
        /// <summary>
        /// 构造函数
        /// </summary>
        protected BiDataGridView()
        {
            // 设置通知顺序
            IniEventHandlers();
        }
        public BiOperationProxy refOpProxy
        {
            set { _refOpProxy = value; }
        }
        // ---------------------------------------------------------------------------------------------
        /// <summary>
        /// 清理存贮的数据
        /// </summary>
        public virtual void Clean()
        {
            // Only removes rows; subclasses override this to drop their own state first.
            Rows.Clear();
        }
        
        // ---------------------------------------------------------------------------------------------
        /// <summary>
        /// 创建一样新列
        /// </summary>
        /// <param name="attrItem">扩展属性的用户数据</param>
        /// <returns>一个DataGridView的Column对象</returns>
        protected static DataGridViewColumn CreateColumn(BiXmlAttrItem attrItem)
        {
            // Every dataType yields a text-box column, since the switch has only a default branch.
            DataGridViewColumn col = null;

            switch (attrItem.dataType)
            {
                default:
                    col = new DataGridViewTextBoxColumn();
                    break;
            }

            return col;
        }

        // ---------------------------------------------------------------------------------------------
        #region 通知句柄

        // 单元格被改动
        protected virtual void OnCellValueChanged(object sender, DataGridViewCellEventArgs args)
        {
            // The name column holds no attribute, and header events use row -1, so both are
            // ignored.
            if (args.ColumnIndex == 0 || args.RowIndex < 0)
                return;

            DataGridViewRow row = Rows[args.RowIndex];
            // Rows without a Tag, such as the new-row line, have no item yet.
            if (row.Tag == null)
                return;

            // 设置属性值
            BiAttrType item =((BiAttrType)row.Cells[args.ColumnIndex].Tag);
            BiConfCategoryItem catItem = ((BiConfCategoryItem)row.Cells[0].Tag);

            try
            {
                // An emptied cell is stored as s_strINVALID in both the cell and the attribute;
                // writing the cell raises this event again with that text.
                if (row.Cells[args.ColumnIndex].Value == null)
                {
                    row.Cells[args.ColumnIndex].Value = BiAttrType.s_strINVALID;
                    item.Value = BiAttrType.s_strINVALID;
                }
                else
                {
                    item.Value = row.Cells[args.ColumnIndex].Value.ToString();
                }
            }
            catch (System.ArgumentException)
            {
                // 会撤销修改。
                item.Value = item.DefaultValue();
                // When a value is rejected, the attribute takes its default value and the cell
                // shows its ToString text.
                row.Cells[args.ColumnIndex].Value = item.ToString();
            }

            // The proxy receives the row index, the row's item and the changed attribute.
            _refOpProxy.OnCellValueChanged(args.RowIndex, catItem, item);
        }

        // 设置有异常
        protected virtual void OnDataError(object sender, DataGridViewDataErrorEventArgs args)
        {
            // do nothing 
        }
        protected virtual void OnRowHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs args)
        {
            // do nothing 
        }
        protected virtual void OnRowsAdded(object sender, DataGridViewRowsAddedEventArgs args)
        {
            // do nothing 
        }
        protected virtual void OnRowsRemoved(object sender, DataGridViewRowsRemovedEventArgs args)
        {
            // do nothing 
        }
        protected virtual void OnSelectionChanged(object sender, EventArgs args)
        {
            // do nothing 
        }
        protected virtual void OnUserDeletedRow(object sender, DataGridViewRowEventArgs e)
        {
            // do nothing 
        }
        protected virtual void OnUserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            // do nothing 
        }

        #endregion 

        // ---------------------------------------------------------------------------------------------
        /// <summary>
        /// 通知句柄连接
        /// </summary>
        protected virtual void IniEventHandlers()
        {
            // Handlers attach to this grid's own events. Because this virtual method runs in the
            // base constructor, an override runs before the subclass constructor body.
            CellValueChanged += OnCellValueChanged;
            DataError += OnDataError;
            RowHeaderMouseClick += OnRowHeaderMouseClick;
            RowsAdded += OnRowsAdded;
            RowsRemoved += OnRowsRemoved;
            SelectionChanged += OnSelectionChanged;
            UserDeletedRow += OnUserDeletedRow;
            UserAddedRow += OnUserAddedRow;
        }
    }
}
