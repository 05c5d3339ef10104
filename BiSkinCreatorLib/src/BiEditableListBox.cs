/*
 * A ListBox in which double-clicking blank space appends an empty item and opens a multiline
 * TextBox over it for editing. OnTextBoxKeyPress commits or cancels the edit. A single click
 * anywhere hides the editor without committing, and a click that misses every item also clears the
 * selection.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BiSkinCreatorLib {
	/// <summary>
	/// 可编辑的ListBox控件
	/// </summary>
	public class BiEditableListBox : ListBox {

		protected TextBox _edtBox;
		public BiEditableListBox() {
			_edtBox = new TextBox();
            _edtBox.KeyPress += new KeyPressEventHandler(this.OnTextBoxKeyPress);
            this.MouseClick += new MouseEventHandler(BiEditableListBox_MouseClick);
            this.DoubleClick += new EventHandler(BiEditableListBox_DoubleClick);
		}

		private void BiEditableListBox_DoubleClick(object sender, EventArgs e) {
			// 检查是否选择到项目
			int iIndex = base.SelectedIndex;
			// A click that misses every item has already cleared the selection in MouseClick, so
			// only a double-click on blank space gets past this check.
			if (iIndex != -1) return;

			base.Items.Add("");
			iIndex = base.Items.Count - 1;
			base.SelectedIndex = iIndex;
			string strValue = base.Items[iIndex].ToString();

			Rectangle cRect = GetItemRectangle(iIndex); //文本框的方位是相对于listbox父控件的.
			// Doubled so the multiline box shows two lines of text.
			cRect.Height *= 2;

			// The box is a child of the list itself, so it scrolls and hides with the list.
			_edtBox.Parent = this;
            _edtBox.Bounds = cRect;
            _edtBox.Multiline = true;
			_edtBox.Size = new Size(cRect.Width, cRect.Height);
            _edtBox.Visible = true;
            _edtBox.Text = strValue;
            _edtBox.Focus();
            _edtBox.SelectAll();
		}

		void BiEditableListBox_MouseClick(object sender, MouseEventArgs e) {
			// IndexFromPoint returns -1 below the last item, which is how blank space is detected.
			int iSelectedIndex = base.IndexFromPoint(e.X,e.Y);
			if (iSelectedIndex == -1) {
				base.SelectedIndex = -1;
			}
            _edtBox.Visible = false;
		}

		/// <summary>
		/// Enter commits the text, and an empty text removes the item instead; Esc cancels, and
		/// removes an item that is still empty.
		/// </summary>
		protected void OnTextBoxKeyPress(object sender, KeyPressEventArgs e) {
			if (e.KeyChar == '\r') {
				base.Items[base.SelectedIndex] = _edtBox.Text;
                _edtBox.Visible = false;
				//如果该文本框为空的话,则清掉项
				if (_edtBox.Text == ""){
					this.Items.RemoveAt(base.SelectedIndex);
				}
			}
			//在文本框按Esc键,则认为是取消,项为空时清掉该项
			if (e.KeyChar == 27) {
                _edtBox.Visible = false;
				if (base.Items[base.SelectedIndex].ToString() == "") {
					this.Items.RemoveAt(base.SelectedIndex);
				}
			}
		}
	}
}
