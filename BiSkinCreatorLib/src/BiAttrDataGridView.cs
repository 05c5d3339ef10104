/*
 * Shows one configuration category's attributes as a two-column grid, one row per attribute. Each
 * row pairs a read-only label cell holding the attribute's type info with a value cell that the
 * attribute builds for itself. UpdateInfo clears the grid, stores the category and then adds the
 * rows. A null category leaves the grid cleared and disabled.
 */
using System.Windows.Forms;
using System.Drawing.Design;

namespace BiSkinCreatorLib {
	public class BiAttrDataGridView : BiDataGridView {
        public BiAttrDataGridView() {
        }
        protected BiConfCategoryItem _confCategoryItem;
        public override void Clean() {
            _confCategoryItem = null;
            Enabled = false;
            base.Clean();
        }
        public void UpdateInfo(BiConfCategoryItem item) {
            Clean();
            _confCategoryItem = item;
            if (item == null) return;
            Enabled = true;
            foreach (BiAttrType attr in item.attrList.Values){
				AddAttrItem(attr);
			}
			// Rows come only from the category's attribute list, so the user can neither add nor
			// delete them here.
			this.AllowUserToAddRows = false;
			this.AllowUserToDeleteRows = false;
        }

        protected void AddAttrItem(BiAttrType attrItem) {
			DataGridViewRow docRow = new DataGridViewRow();
            docRow.Tag = attrItem;
			// 配置值前面属性名分隔列
			DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
			cell.Tag = _confCategoryItem;
			cell.Value = attrItem.typeInfo;
			docRow.Cells.Add(cell);
			cell.ReadOnly = true;
			// 配置的值
            DataGridViewCell valueCell = attrItem.CreateCell();
            docRow.Cells.Add(valueCell);
            // IsReadOnly locks an attribute that holds the row count of another category, because
            // ChangeReleateAttr keeps that value itself.
            valueCell.ReadOnly = _refOpProxy.IsReadOnly(_confCategoryItem, attrItem);
            this.Rows.Add(docRow);
		}
	}
}
