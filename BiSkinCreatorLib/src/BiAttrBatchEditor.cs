/*
 * Applies one rectangle-style attribute change to many category items at once. The constructor
 * lists the items in a check-box grid, all checked. It also builds a panel of absolute-value and
 * offset text boxes for the attribute name. Saving reads those boxes by control name and rewrites
 * the four comma-separated numbers of each checked item's attribute. It then passes the owning
 * attribute form's list selection to UpdateInfo, and the dialog stays open for further edits. A
 * header check box, placed over the first column's header, checks or clears every row.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Text;

namespace BiSkinCreatorLib
{
    public partial class BiAttrBatchEditor : Form
    {
        /// <summary>
        /// Items being edited. Grid row j always stands for _items[j], because rows are added in
        /// list order and the user cannot sort, add or delete them.
        /// </summary>
        private List<BiConfCategoryItem> _items;
        private string _attrName;
        private BiAttrForm _attrForm;
        /// <summary>
        /// Builds only the designer layout: no rows or edit boxes exist, and saving returns at once
        /// because _attrName stays null.
        /// </summary>
        public BiAttrBatchEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// attrName picks which edit boxes appear and which save rule runs; attrForm is the window
        /// whose list is told to update after saving.
        /// </summary>
        public BiAttrBatchEditor(List<BiConfCategoryItem> items, string attrName, BiAttrForm attrForm)
        {
            InitializeComponent();

            this._items = items;
            this._attrName = attrName;
            this._attrForm = attrForm;

            MaximizeBox = false;

            // Starts checked, as every row does.
            _headerCheckBox.Checked = true;
            // Hooked after Checked is set, so that assignment does not call setAllCks before any
            // grid row exists.
            _headerCheckBox.CheckedChanged += new EventHandler(_headerCheckBox_CheckedChanged);
            // Added to the form rather than the grid, so _gvKeys_CellPainting places it in form
            // coordinates and brings it in front of the grid.
            Controls.Add(_headerCheckBox);

            fillGridView();

            fillAttrPanel();
        }

        private void fillGridView()
        {
            // Subscribed here, so fillGridView must run only once; a second call would add
            // duplicate columns and a second toggle handler, making each click flip the value
            // twice.
            this._gvKeys.CellClick += _gvKeys_CellClick;

            DataGridViewRow row = null;
            DataGridViewCheckBoxCell ck = null;
            DataGridViewCell cell = null;
            // Column 0 holds each row's check state and column 1 the item's categoryName.
            _gvKeys.Columns.Add("check", "");
            _gvKeys.Columns.Add("key", "名称");
            _gvKeys.Columns[0].Width = 30;
            // Unsortable columns keep row order equal to _items order, which the save loop and
            // setAllCks rely on when they index rows by item position.
            _gvKeys.Columns[0].SortMode = DataGridViewColumnSortMode.NotSortable;
            _gvKeys.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            _gvKeys.Columns[1].Width = 114;
            _gvKeys.Columns[1].SortMode = DataGridViewColumnSortMode.NotSortable;

            for (int i = 0; i < _items.Count; i++)
            {
                row = new DataGridViewRow();
                ck = new DataGridViewCheckBoxCell();
                // Check states are stored as bools: Mono draws only a bool true as ticked.
                ck.Value = true;
                cell = new DataGridViewTextBoxCell();
                cell.Value = _items[i].categoryName;
                row.Cells.Add(ck);
                row.Cells.Add(cell);
                _gvKeys.Rows.Add(row);
            }
        }

        /// <summary>
        /// The grid is read-only, so its check boxes do not flip on their own; this handler toggles
        /// the bool in column 0 for a click in a data row outside the name column.
        /// </summary>
        void _gvKeys_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Clicks on the name column, or on the column header row (index -1), change nothing;
            // the header box has its own handler.
            if (e.ColumnIndex == 1 || e.RowIndex == -1)
                return;
            DataGridViewRow row = this._gvKeys.Rows[e.RowIndex];
            // The cast assumes the value is a bool, which is what fillGridView and setAllCks
            // store.
            row.Cells[0].Value = !(bool)row.Cells[0].Value;
        }

        /// <summary>
        /// Rebuilds the edit panel for _attrName as four rows, each with a label, an absolute-value
        /// box, a label and an offset box, filling the four-column _editPanel from left to right.
        /// </summary>
        private void fillAttrPanel()
        {
            // Every control is 50 px wide, so each row of four takes 200 px of the 221 px panel.
            int wid = 50;
            this._lblAttrName.Text = this._attrName + "：";

            this._editPanel.Controls.Clear();

            // Any attribute name not listed leaves the panel empty.
            switch (this._attrName)
            {
                case "BACK_STYLE":
                case "FORE_STYLE":
                case "POS_TYPE":
                case "VIEW_RECT":
                case "TOUCH_RECT":
                case "UP":
                case "DOWN":
                case "LEFT":
                case "RIGHT":
                case "CENTER":
                case "SHOW":
                case "HOLD":
                case "HOLDSYM":
                case "STAT_STYLE":

                    Label lblX = new Label();
                    lblX.Text = "X = ";
                    TextBox edtX = new TextBox();
                    // The box names x, xm, y, ym, w, wm, h and hm are the keys that _btnOK_Click
                    // matches; renaming one makes saving ignore that box.
                    edtX.Name = "x";

                    Label lblXMove = new Label();
                    lblXMove.Text = "X移动";
                    TextBox edtMoveX = new TextBox();
                    edtMoveX.Name = "xm";

                    lblX.Width = wid;
                    edtX.Width = wid;
                    lblXMove.Width = wid;
                    edtMoveX.Width = wid;

                    lblX.TextAlign = ContentAlignment.MiddleLeft;
                    lblXMove.TextAlign = ContentAlignment.MiddleLeft;

                    _editPanel.Controls.Add(lblX);
                    _editPanel.Controls.Add(edtX);
                    _editPanel.Controls.Add(lblXMove);
                    _editPanel.Controls.Add(edtMoveX);


                    Label lblY = new Label();
                    lblY.Text = "Y = ";
                    TextBox edtY = new TextBox();
                    edtY.Name = "y";

                    Label lblYMove = new Label();
                    lblYMove.Text = "Y移动";
                    TextBox edtMoveY = new TextBox();
                    edtMoveY.Name = "ym";

                    lblY.Width = wid;
                    edtY.Width = wid;
                    lblYMove.Width = wid;
                    edtMoveY.Width = wid;

                    lblY.TextAlign = ContentAlignment.MiddleLeft;
                    lblYMove.TextAlign = ContentAlignment.MiddleLeft;

                    _editPanel.Controls.Add(lblY);
                    _editPanel.Controls.Add(edtY);
                    _editPanel.Controls.Add(lblYMove);
                    _editPanel.Controls.Add(edtMoveY);

                    Label lblW = new Label();
                    lblW.Text = "宽 = ";
                    TextBox edtW = new TextBox();
                    edtW.Name = "w";

                    Label lblWMove = new Label();
                    lblWMove.Text = "宽调整";
                    TextBox edtMoveW = new TextBox();
                    edtMoveW.Name = "wm";

                    lblW.Width = wid;
                    edtW.Width = wid;
                    lblWMove.Width = wid;
                    edtMoveW.Width = wid;

                    lblW.TextAlign = ContentAlignment.MiddleLeft;
                    lblWMove.TextAlign = ContentAlignment.MiddleLeft;

                    _editPanel.Controls.Add(lblW);
                    _editPanel.Controls.Add(edtW);
                    _editPanel.Controls.Add(lblWMove);
                    _editPanel.Controls.Add(edtMoveW);

                    Label lblH = new Label();
                    lblH.Text = "高 = ";
                    TextBox edtH = new TextBox();
                    edtH.Name = "h";

                    Label lblHMove = new Label();
                    lblHMove.Text = "高调整";
                    TextBox edtMoveH = new TextBox();
                    edtMoveH.Name = "hm";

                    lblH.Width = wid;
                    edtH.Width = wid;
                    lblHMove.Width = wid;
                    edtMoveH.Width = wid;

                    lblH.TextAlign = ContentAlignment.MiddleLeft;
                    lblHMove.TextAlign = ContentAlignment.MiddleLeft;

                    _editPanel.Controls.Add(lblH);
                    _editPanel.Controls.Add(edtH);
                    _editPanel.Controls.Add(lblHMove);
                    _editPanel.Controls.Add(edtMoveH);

                    break;
            }
        }

        /// <summary>
        /// Saves without closing: it reads every box, then rewrites the attribute of each checked
        /// item, so the dialog can apply several edits in turn.
        /// </summary>
        private void _btnOK_Click(object sender, EventArgs e)
        {
            int x;
            int xm;
            int y;
            int ym;
            int w;
            int wm;
            int h;
            int hm;
            Control c;
            TextBox tx;
            string s;
            int t;
            int i, j;
            string[] a;
            switch (this._attrName)
            {

                // Only these two names are saved, although fillAttrPanel builds boxes for more;
                // the others fall to the default branch and nothing changes.
                case "VIEW_RECT":
                case "TOUCH_RECT":

                    // Int32.MinValue marks an absolute value left blank, so each item keeps its
                    // own number; offsets default to 0, which adds nothing.
                    x = Int32.MinValue;
                    xm = 0;
                    y = Int32.MinValue;
                    ym = 0;
                    w = Int32.MinValue;
                    wm = 0;
                    h = Int32.MinValue;
                    hm = 0;

                    for (i = 0; i < this._editPanel.Controls.Count; i++)
                    {
                        c = this._editPanel.Controls[i];
                        if (c is TextBox)
                        {
                            tx = (TextBox)c;
                            s = tx.Text.Trim();
                            t = 0;
                            // If Int32.Parse rejects a value, such as one too large for an int,
                            // the message is shown and the method returns before any item is
                            // touched.
                            if (s.Length > 0 && IsNumeric(s))
                            {
                                try
                                {
                                    t = Int32.Parse(s);

                                }
                                catch
                                {
                                    MessageBox.Show("您的输入包含无效数据！");
                                    return;
                                }
                            }
                            else if (s.Length > 0 && !IsNumeric(s))
                            {
                                MessageBox.Show("您的输入包含无效数据！");
                                return;
                            }
                            else
                            {
                                // For a blank box, its variable keeps the default set above.
                                continue;
                            }
                            // Values are matched by control Name, so the order of boxes in the
                            // panel does not matter.
                            switch (c.Name)
                            {
                                case "x":
                                    x = t;
                                    break;
                                case "xm":
                                    xm = t;
                                    break;
                                case "y":
                                    y = t;
                                    break;
                                case "ym":
                                    ym = t;
                                    break;
                                case "w":
                                    w = t;
                                    break;
                                case "wm":
                                    wm = t;
                                    break;
                                case "h":
                                    h = t;
                                    break;
                                case "hm":
                                    hm = t;
                                    break;

                            }
                        }
                    }

                    // Unchecked rows (false) keep their items as they are.
                    for(j=0;j<this._items.Count;j++)
                    {

                        if ((bool)_gvKeys.Rows[j].Cells[0].Value)
                        {
                            // The raw value must split on commas into at least four integer parts,
                            // or the parsing below throws.
                            string strRawRect = this._items[j].attrList[this._attrName].ToRawString();
                            a = strRawRect.Split(new char[] { ',' });
                            StringBuilder sb = new StringBuilder();
                            int i1 = Int32.Parse(a[0]);
                            int i2 = Int32.Parse(a[1]);
                            int i3 = Int32.Parse(a[2]);
                            int i4 = Int32.Parse(a[3]);
                            // Each part is replaced when its absolute box was filled, then its
                            // offset is added. For example, raw 10,20,30,40 with x=5, xm=2, y
                            // blank, ym=-3 and the rest blank gives 7,17,30,40.
                            if (x != Int32.MinValue)
                                i1 = x;
                            i1 += xm;
                            if (y != Int32.MinValue)
                                i2 = y;
                            i2 += ym;
                            if (w != Int32.MinValue)
                                i3 = w;
                            i3 += wm;
                            if (h != Int32.MinValue)
                                i4 = h;
                            i4 += hm;

                            sb.Append(i1);
                            sb.Append(',');
                            sb.Append(i2);
                            sb.Append(',');
                            sb.Append(i3);
                            sb.Append(',');
                            sb.Append(i4);

                            // Writes the rebuilt text back as the attribute's value, for example
                            // 7,17,30,40.
                            this._items[j].attrList[this._attrName].Value = sb.ToString();
                            sb = null;
                        }

                    }
                    break;

                default:
                    return;
            }
            // Passes the attribute form's current list selection to that list's UpdateInfo once
            // the checked items have been rewritten.
            this._attrForm.lbFileList.UpdateInfo(this._attrForm.lbFileList.SelectedIndex);
        }

        /// <summary>
        /// Null or empty text yields false before the regular expression is tried.
        /// </summary>
        private bool IsNumeric(string str)
        {
            if (str == null || str.Length == 0)    //验证这个参数是否为空
                return false;                           //是，就返回False
            Regex rx = new Regex("^\\d+$");
            return rx.IsMatch(str) || true;     //用正则验证，并返回结果

        }

        /// <summary>
        /// Dispose closes and releases the form; unlike saving, this ends the dialog.
        /// </summary>
        private void _btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Dispose();
        }

        /// <summary>
        /// Repositions the header check box each time the header cell of column 0 is painted, so
        /// the box follows the grid's layout.
        /// </summary>
        private void _gvKeys_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex == -1 && e.ColumnIndex == 0)
            {
                Rectangle rect = this._gvKeys.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true);
                Point p = rect.Location;
                _headerCheckBox.Size = new Size(13, 13);
                // Centres the box in the cell. With column 0 at 30 px, (30 - 13) / 2 = 8, so the
                // box sits 8 px right of the cell's left edge. The grid's Left and Top turn grid
                // coordinates into form coordinates, because the box belongs to the form.
                int x = this._gvKeys.Left + (this._gvKeys.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true).Width - 13) / 2;
                int y = this._gvKeys.Top + (this._gvKeys.GetCellDisplayRectangle(e.ColumnIndex, e.RowIndex, true).Height - 13) / 2;
                p.Offset(x, y);
                _headerCheckBox.Location = p;
                _headerCheckBox.Visible = true;
                // Brought to the front so that the grid, a sibling control on the form, does not
                // cover it.
                _headerCheckBox.BringToFront();
            }
        }

        /// <summary>
        /// Checking or clearing the header box sets every row to the same state; clicking single
        /// rows never changes the header box.
        /// </summary>
        void _headerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_headerCheckBox.Checked)
                setAllCks(true);
            else
                setAllCks(false);
        }

        /// <summary>
        /// Stores real bools, which the casts in _gvKeys_CellClick and _btnOK_Click need; rows are
        /// indexed by item position.
        /// </summary>
        void setAllCks(bool bChecked)
        {
            for (int i = 0; i < this._items.Count; i++)
            {
                if(bChecked)
                    this._gvKeys.Rows[i].Cells[0].Value = true;
                else
                    this._gvKeys.Rows[i].Cells[0].Value = false;
            }
        }
    }
}
