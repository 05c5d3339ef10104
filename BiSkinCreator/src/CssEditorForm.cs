/*
 * Edits a list of text-and-image styles in a grid and writes them out as a sectioned css.css text
 * file. Slice sets come either from .til files (AppendPackedImg) or, together with styles, from an
 * existing css file (btnLoadCssFile_Click); both paths fill _dictBiImgSlice and _dictImgPacked.
 * LoadBiImgSliceInfo then rebuilds the slice list box, the grid rows from _styleList and each
 * row's two image combo boxes. Image cells hold references written as "sliceSetName,n" with n
 * counting from 1, which GetImgIndexByName splits for both the slice preview and the style
 * preview. Every cell edit passes through CellValueChanged, which may push NM_IMG changes to
 * attrForm, rebuild the label preview and mark the data modified; loadMode and a temporarily
 * cleared attrForm silence parts of this while code fills the rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BiSkinCreatorLib;
using System.Globalization;
using System.IO;

namespace BiSkinCreator
{
    public partial class CssEditorForm : Form
    {

        //保存AlphaLevel至外
        private int alphaLevel;

        //以下几个是内部自用，非调用者负责维护的数据
        public List<BiCssStyle> _styleList;       //样式列表
        /// <summary>
        /// Slice lists keyed by slice set name; the n in a "name,n" reference is the 1-based
        /// position in the list under that name.
        /// </summary>
        public Dictionary<string, List<BiImgSlice>> _dictBiImgSlice;
        /// <summary>
        /// Uses the same keys as _dictBiImgSlice, and each slice's srcRect selects its region of
        /// the image stored here.
        /// </summary>
        public Dictionary<string, Image> _dictImgPacked;         //一个til下的图片段 key-imgsliceName,	打包后的Image
        /// <summary>
        /// When set, NM_IMG edits are pushed to this form through UpdateStyle, and saving writes to
        /// the path in its edtCssFileName box without asking. UpdateStylesList clears it while
        /// filling rows.
        /// </summary>
        public AttrForm attrForm;

        //以下是预览图像切片的相关信息
        private int curSliceSelectedForPreview;	//预览切片选择框的当前值
        /// <summary>
        /// Set together with idxSlicePreviewImg by UpdatePreviewInfo, and read again by
        /// pictureBox1_Paint to find the slice's srcRect.
        /// </summary>
        private string strPreviewSliceName;	//预览引用图片的名称
        private int idxSlicePreviewImg;		//预览引用图片的索引index
        /// <summary>
        /// Stays null until a slice has been previewed, and btnNewCssFile_Click sets it back to
        /// null; while it is null, pictureBox1_Paint draws nothing.
        /// </summary>
        private Image previewPackedImg;	//预览切片所在的合并图片
        private Rectangle rectPreviewDest;	//预览图片的目标rect
        /// <summary>
        /// Rebuilt from a grid row by PreviewCurrentStyle and set to null when that fails;
        /// labelPreviewStyle_Paint draws only while it is non-null.
        /// </summary>
        private BiCssStyle curPreviewStyle;	//预览的当前Style

        //以下是dataGridViewCssSyles表格单位格cellValueChanged事件的发生情况标记值
        public bool loadMode;	//通过css文件加载表格行信息
        /// <summary>
        /// Stays false until LoadBiImgSliceInfo first runs, so cell changes made while the form is
        /// being set up do not count as modifications.
        /// </summary>
        private bool _bEditMode;

        //数据被修改的标记
        private bool _bModified;


        #region 构造函数
        /// <summary>
        /// After InitializeComponent the grid holds one row, the new-row placeholder, and that row
        /// is given default values.
        /// </summary>
        public CssEditorForm()
        {
            InitializeComponent();

            // A null values array selects the defaults branch, so row 0 gets the name STYLE1 and
            // the font simsun.
            SetValuesForStyle(0, null);
        } 
        #endregion


        #region 菜单点击事件
        /// <summary>
        /// Clears only the grid; _styleList and the loaded slice sets stay in place, and the combo
        /// items of whatever rows remain are refreshed from the slice list.
        /// </summary>
        private void menuItemCssNewCss_Click(object sender, EventArgs e)
        {
            dataGridViewCssStyles.Rows.Clear();
            UpdateStyleImgListAll(); 
        }

        /// <summary>
        /// Column positions in the order the Designer adds the grid columns. The values[] arrays
        /// passed to SetValuesForStyle use the same positions.
        /// </summary>
        private const int SGD_NAME = 0;
        private const int SGD_FONT_NAME = 1;
        private const int SGD_FONT_SIZE = 2;
        private const int SGD_FONT_WEIGHT = 3;
        private const int SGD_FONT_CLEARTYPE = 4;
        private const int SGD_NM_COLOR = 5;
        private const int SGD_HL_COLOR = 6;
        private const int SGD_BORDER_COLOR = 7;
        private const int SGD_BORDER_SIZE = 8;
        private const int SGD_NM_IMG = 9;
        private const int SGD_HL_IMG = 10;

        /// <summary>
        /// The RowsAdded handler names and default-fills the row this adds.
        /// </summary>
        private void menuItemCssAddStyle_Click(object sender, EventArgs e)
        {
            dataGridViewCssStyles.Rows.Add(new DataGridViewRow());
        }

        /// <summary>
        /// Walks backwards so that RemoveAt does not shift rows still to be visited. The last row,
        /// the new-row placeholder, is never removed.
        /// </summary>
        private void menuItemCssDeleteStyle_Click(object sender, EventArgs e)
        {
            DataGridViewRowCollection rows = dataGridViewCssStyles.Rows;

            for (int i = rows.Count - 1; i >= 0; --i)
            {
                if (rows[i].Selected && i != (rows.Count - 1))
                {
                    rows.RemoveAt(i);
                }
            }
        }

        private void menuItemCssSaveCss_Click(object sender, EventArgs e)
        {
            // Saving from the context menu takes the same path as the save button, including the
            // attrForm shortcut.
            btnSaveCssFile_Click(sender, e);
        }
        #endregion

        #region 分割切片的选择预览功能
        /// <summary>
        /// Finds the slice for the selected list entry and works out the rectangle it will be drawn
        /// into. An index outside the list, such as -1 when nothing is selected, leaves the preview
        /// as it was.
        /// </summary>
        private void UpdatePreviewInfo()
        {
            if ((curSliceSelectedForPreview < 0) || (curSliceSelectedForPreview >= listBoxSliceList.Items.Count))
            {
                return;
            }
            GetImgIndexByName((string)listBoxSliceList.Items[curSliceSelectedForPreview],
                out strPreviewSliceName, out idxSlicePreviewImg);

            previewPackedImg = _dictImgPacked[strPreviewSliceName];

            // References count from 1, hence the -1 when indexing the list.
            Rectangle srcRect = _dictBiImgSlice[strPreviewSliceName][idxSlicePreviewImg - 1].srcRect;
            float ratioW = (float)pictureBox1.Width / srcRect.Width;
            float ratioH = (float)pictureBox1.Height / srcRect.Height;
            // The smaller ratio decides. For a 245x202 box and a 100x50 slice the ratios are 2.45
            // and 4.04, so the slice is drawn at its own 100x50. A 490x100 slice gives 0.5, and
            // the destination becomes the whole 245x202 box.
            float ratio = ratioW < ratioH ? ratioW : ratioH;
            rectPreviewDest.X = rectPreviewDest.Y = 0;
            if (ratio > 1)
            {
                rectPreviewDest.Width = srcRect.Width;
                rectPreviewDest.Height = srcRect.Height;
            }
            else
            {
                rectPreviewDest.Width = pictureBox1.Width;
                rectPreviewDest.Height = pictureBox1.Height;
            }

            pictureBox1.Refresh();
        }
        #endregion

        #region StyleList的相关处理
        /// <summary>
        /// Refills the NM_IMG and HL_IMG combo boxes of one row, which are the last two cells. The
        /// first item is an empty choice, followed by every "name,n" entry from the slice list, and
        /// each value is reset to "". With an empty slice list the row is left untouched.
        /// </summary>
        private void UpdateStyleImgList(int rowIndex)
        {
            if (listBoxSliceList.Items.Count > 0)
            {
                DataGridViewRow row = dataGridViewCssStyles.Rows[rowIndex];
                DataGridViewComboBoxCell normalCombox = (DataGridViewComboBoxCell)(row.Cells[row.Cells.Count - 2]);
                DataGridViewComboBoxCell hlCombox = (DataGridViewComboBoxCell)(row.Cells[row.Cells.Count - 1]);

                DataGridViewComboBoxCell[] boxes = new DataGridViewComboBoxCell[] { normalCombox, hlCombox };

                for (int idx = 0; idx < 2; ++idx)
                {
                    boxes[idx].Items.Clear();
                    boxes[idx].Items.Add("");
                    for (int i = 0; i < listBoxSliceList.Items.Count; ++i)
                    {
                        boxes[idx].Items.Add((string)listBoxSliceList.Items[i]);
                    }

                    boxes[idx].Value = "";
                }
            }
        }

        /// <summary>
        /// Refreshes the combo boxes of every row, the new-row placeholder included.
        /// </summary>
        private void UpdateStyleImgListAll()
        {
            for (int k = 0; k < dataGridViewCssStyles.Rows.Count; ++k)
            {
                UpdateStyleImgList(k);
            }
        }

        //根据_styleList的内容初始化dataGridViewCssStyles
        private void UpdateStylesList()
        {
            dataGridViewCssStyles.Rows.Clear();
            if (_styleList == null)
                return;

            // While attrForm is null, CellValueChanged skips UpdateStyle, so the row-by-row fill
            // is not pushed to the attribute form. The field is restored at the end.
            var savedAttrForm = attrForm;
            attrForm = null;

            for (int k = 0; k < _styleList.Count; ++k)
            {
                BiCssStyle iterStyle = _styleList[k];
                // Zero sizes, weights and image indices, and Color.Empty colours, become "" so
                // that the cell stays blank. Colours are written as ARGB in hex, and images as
                // "sliceName,index", e.g. "btn,2".
                object[] values = new object[] {
                    iterStyle.styleName,
                    iterStyle.fontName.ToString(),
                    iterStyle.fontSize > 0 ? iterStyle.fontSize.ToString() : "",
                    iterStyle.fontWeight > 0 ? iterStyle.fontWeight.ToString() : "", 
                    iterStyle.fontClearType, 
                    iterStyle.colorNormal != Color.Empty ? string.Format("{0:X}",iterStyle.colorNormal.ToArgb()) : "", 
                    iterStyle.colorHighLight != Color.Empty ? string.Format("{0:X}",iterStyle.colorHighLight.ToArgb()) : "",
                    iterStyle.colorBorder != Color.Empty ? string.Format("{0:X}",iterStyle.colorBorder.ToArgb()) : "",
                    iterStyle.borderSize > 0 ? iterStyle.borderSize.ToString() : "", 
                    iterStyle.imgIndexNormal > 0 ? 
                    string.Format("{0},{1}",iterStyle.refSliceNameNormal,iterStyle.imgIndexNormal) : "", 
                    iterStyle.imgIndexHighLight > 0 ? 
                    string.Format("{0},{1}",iterStyle.refSliceNameHighLight,iterStyle.imgIndexHighLight) : ""
                };

                // Adding a row fires RowsAdded, which default-fills it first; the loaded values
                // then overwrite those defaults.
                dataGridViewCssStyles.Rows.Add();

                // The row just added sits in front of the new-row placeholder, so it is the
                // second-to-last row.
                SetValuesForStyle(dataGridViewCssStyles.Rows.Count - 2, values);
            }

            attrForm = savedAttrForm;
        }
        #endregion

        #region 加载切片的相关操作
        /// <summary>
        /// Needs _dictBiImgSlice to be non-null, since it walks its keys. Each slice adds one list
        /// entry "name,n" with n starting at 1; for example, a set "btn" with three slices gives
        /// btn,1 to btn,3.
        /// </summary>
        public void LoadBiImgSliceInfo()
        {
            //添加
            listBoxSliceList.Items.Clear();
            foreach (string sliceName in _dictBiImgSlice.Keys)
            {
                List<BiImgSlice> listBiImgSlice = _dictBiImgSlice[sliceName];
                for (int i = 0; i < listBiImgSlice.Count; ++i)
                {
                    listBoxSliceList.Items.Add(string.Format("{0},{1}", 
                        sliceName, i + 1));
                }
            }
            // Preview is reset to the first slice, and the old style preview is dropped before the
            // grid is rebuilt.
            curSliceSelectedForPreview = 0;
            curPreviewStyle = null;
            UpdatePreviewInfo();

            UpdateStylesList();

            //预览只要导入了切片信息就应该可用
            PreviewCurrentStyle(0);
            // From this point on, cell changes set _bModified.
            _bEditMode = true;
        }

        /// <summary>
        /// Loads one .til file and adds its slices under the name that BiImgSlice.LoadSlices
        /// reports. A set that already exists under that name is replaced rather than duplicated.
        /// </summary>
        private void AppendPackedImg()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.Filter = "图像切片文件(*.til)|*.til";
            dlg.Multiselect = false;
            dlg.Title = "选择一个切片til文件";

            if ((DialogResult.OK == dlg.ShowDialog(this)))
            {
                // The flag is set as soon as a file is picked, even if the file turns out to
                // contain no slices.
                _bModified = true;
                textBoxPackedImgPath.Text = dlg.FileName;

                string imgSliceName = null;

                Image packedImage = null;
                List<BiImgSlice> listBiImgSlice = BiImgSlice.LoadSlices(dlg.FileName, true, out alphaLevel,
                    out imgSliceName, out packedImage);

                if (listBiImgSlice != null && listBiImgSlice.Count > 0)
                {
                    // Both dictionaries are created on demand, because btnNewCssFile_Click sets
                    // them to null.
                    if (_dictImgPacked == null)
                    {
                        _dictImgPacked = new Dictionary<string, Image>();
                    }
                    _dictImgPacked[imgSliceName] = packedImage;

                    if (_dictBiImgSlice == null)
                    {
                        _dictBiImgSlice = new Dictionary<string, List<BiImgSlice>>();
                    }
                    _dictBiImgSlice[imgSliceName] = listBiImgSlice;

                    LoadBiImgSliceInfo();

                }
            }
        }


        private void btnBrowsePackedImg_Click(object sender, EventArgs e)
        {
            AppendPackedImg();
        }
        #endregion

        private void listBoxSliceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, and UpdatePreviewInfo returns early
            // for that value.
            curSliceSelectedForPreview = listBoxSliceList.SelectedIndex;


            UpdatePreviewInfo();
        }

        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            if (previewPackedImg == null)
                return;
            Graphics g = e.Graphics;
            // Copies only the slice's srcRect region of the packed image, using pixel units, into
            // the rectangle that UpdatePreviewInfo computed.
            g.DrawImage(previewPackedImg, rectPreviewDest, 
                _dictBiImgSlice[strPreviewSliceName][idxSlicePreviewImg - 1].srcRect,
                GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Returns one more than the highest number found after the first five characters of the
        /// committed rows' names, and never less than 1. Names STYLE1, STYLE4 and MYBTN give 5:
        /// MYBTN leaves an empty string, whose parse throws, so that row is skipped.
        /// </summary>
        private int GetNextIndex()
        {
            int max = 1;

            // Stops before the last row, which is the new-row placeholder.
            for (int i = 0; i < dataGridViewCssStyles.Rows.Count - 1; ++i)
            {
                DataGridViewRow row = dataGridViewCssStyles.Rows[i];

                try
                {
                    int cur = int.Parse(row.Cells[SGD_NAME].Value.ToString().Substring(5));

                    if (max <= cur) max = cur + 1;
                }
                catch (Exception)
                {
                    continue;
                }
            }

            return max;
        }

        /// <summary>
        /// With values null, fills the row with defaults and a fresh STYLE name. Otherwise every
        /// entry of values must be a string, except FONT_CLEARTYPE, which must be an int, or the
        /// casts throw.
        /// </summary>
        private void SetValuesForStyle(int styleIndex, object[] values)
        {
            DataGridViewRow row = dataGridViewCssStyles.Rows[styleIndex];
            DataGridViewComboBoxCell normalCombox = (DataGridViewComboBoxCell)(row.Cells[row.Cells.Count - 2]);
            DataGridViewComboBoxCell hlCombox = (DataGridViewComboBoxCell)(row.Cells[row.Cells.Count - 1]);

            if (values == null)
            {
                row.Cells[SGD_NAME].Value = string.Format("STYLE{0}", this.GetNextIndex());
                row.Cells[SGD_FONT_NAME].Value = "simsun";
                row.Cells[SGD_FONT_SIZE].Value = "";
                row.Cells[SGD_FONT_WEIGHT].Value = "";
                ((DataGridViewCheckBoxCell)row.Cells[SGD_FONT_CLEARTYPE]).Value = false;
                row.Cells[SGD_NM_COLOR].Value = "";
                row.Cells[SGD_HL_COLOR].Value = "";
                row.Cells[SGD_BORDER_COLOR].Value = "";
                row.Cells[SGD_BORDER_SIZE].Value = "";
                
                // Only refreshes the image combo items, which leaves both image cells at "".
                this.UpdateStyleImgList(styleIndex);
            }
            else
            {
                row.Cells[SGD_NAME].Value = (string)values[SGD_NAME];
                row.Cells[SGD_FONT_NAME].Value = (string)values[SGD_FONT_NAME];

                row.Cells[SGD_FONT_SIZE].Value = (string)values[SGD_FONT_SIZE];

                row.Cells[SGD_FONT_WEIGHT].Value = (string)values[SGD_FONT_WEIGHT];
                ((DataGridViewCheckBoxCell)row.Cells[SGD_FONT_CLEARTYPE]).Value = (int)values[SGD_FONT_CLEARTYPE] != 0;
                row.Cells[SGD_NM_COLOR].Value = (string)values[SGD_NM_COLOR];
                row.Cells[SGD_HL_COLOR].Value = (string)values[SGD_HL_COLOR];
                row.Cells[SGD_BORDER_COLOR].Value = (string)values[SGD_BORDER_COLOR];


                row.Cells[SGD_BORDER_SIZE].Value = (string)values[SGD_BORDER_SIZE];

                // This must come before the two image values are set, because it resets both combo
                // boxes to "".
                this.UpdateStyleImgList(styleIndex);
                normalCombox.Value = (string)values[SGD_NM_IMG];
                hlCombox.Value = (string)values[SGD_HL_IMG];
            }
        }

        /// <summary>
        /// The style name can only be set by code, since the user cannot edit it; each new row gets
        /// a default name and default values.
        /// </summary>
        private void dataGridViewCssStyles_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            DataGridViewRow row = dataGridViewCssStyles.Rows[e.RowIndex];
            row.Cells[SGD_NAME].ReadOnly = true;
            SetValuesForStyle(e.RowIndex, null);
        }

        private void dataGridViewCssStyles_UserAddedRow(object sender, DataGridViewRowEventArgs e)
        {
            // Under Mono a row typed into the grid's new row gets no RowsAdded and keeps none of
            // the values set on the new row, so it is named and filled here, keeping what was typed.
            // SetValuesForStyle always sets FONT_CLEARTYPE, so a row without it is not filled yet.
            int rowIndex = e.Row.Index - 1;
            if (rowIndex < 0 || dataGridViewCssStyles.Rows[rowIndex].Cells[SGD_FONT_CLEARTYPE].Value != null)
                return;
            DataGridViewRow row = dataGridViewCssStyles.Rows[rowIndex];
            // The typed cells are copied first, because SetValuesForStyle overwrites every column
            // except the image cells.
            object[] typed = new object[row.Cells.Count];
            for (int i = 0; i < typed.Length; ++i)
                typed[i] = row.Cells[i].Value;
            SetValuesForStyle(rowIndex, null);
            for (int i = 0; i < typed.Length; ++i)
                if (typed[i] != null) row.Cells[i].Value = typed[i];
        }

        //格式name, x
        private bool GetImgIndexByName(string name, out string sliceName, out int index)
        {
            sliceName = null;
            index = 0;
            if (name == null || name == "")
                return false;
            string[] splits = name.Split(",".ToCharArray());
            if (splits.Length != 2)
                return false;
            sliceName = splits[0];
            index = int.Parse(splits[1]);
            return true;
        }

        private int previewStyleIndex = -1;
        private string previewText = "示例项目...";
        /// <summary>
        /// Copies one grid row into curPreviewStyle and repaints the label. A negative index is
        /// ignored. Any exception, such as a reference to an unknown slice set, sets
        /// curPreviewStyle to null.
        /// </summary>
        private void PreviewCurrentStyle(int styleIndex)
        {
            if (styleIndex >= 0)
            {
                try
                {
                    if (curPreviewStyle == null)
                        curPreviewStyle = new BiCssStyle();

                    DataGridViewRow row = dataGridViewCssStyles.Rows[styleIndex];

                    curPreviewStyle.styleName = (string)row.Cells[SGD_NAME].FormattedValue;
                    curPreviewStyle.fontName = (string)row.Cells[SGD_FONT_NAME].Value;
                    // An empty or non-numeric size falls back to 12 pixels. Weight and border size
                    // are left at 0 by a failed TryParse.
                    if (!int.TryParse((string)row.Cells[SGD_FONT_SIZE].Value, out curPreviewStyle.fontSize))
                        curPreviewStyle.fontSize = 12;

                    int.TryParse((string)row.Cells[SGD_FONT_WEIGHT].Value, out curPreviewStyle.fontWeight);
                    curPreviewStyle.fontClearType = (bool)((DataGridViewCheckBoxCell)row.Cells[SGD_FONT_CLEARTYPE]).FormattedValue ? 1 : 0;

                    Color color;
                    try
                    {
                        // The hex text is parsed as a whole ARGB int, and its alpha is then forced
                        // to 255. For example, "FF0000" yields alpha 0, which becomes opaque red;
                        // text that does not parse gives Color.Empty.
                        color = Color.FromArgb(int.Parse((string)row.Cells[SGD_NM_COLOR].Value,
                            NumberStyles.HexNumber));
                        curPreviewStyle.colorNormal = Color.FromArgb(255, color.R, color.G, color.B);
                    }
                    catch (Exception)
                    {
                        curPreviewStyle.colorNormal = Color.Empty;
                    }

                    try
                    {
                        color = Color.FromArgb(
                            int.Parse((string)row.Cells[SGD_HL_COLOR].Value, NumberStyles.HexNumber));
                        curPreviewStyle.colorHighLight = Color.FromArgb(255, color.R, color.G, color.B);
                    }
                    catch (Exception)
                    {
                        curPreviewStyle.colorHighLight = Color.Empty;
                    }

                    try
                    {
                       color = Color.FromArgb(
                        int.Parse((string)row.Cells[SGD_BORDER_COLOR].Value, NumberStyles.HexNumber));
                        curPreviewStyle.colorBorder = Color.FromArgb(255, color.R, color.G, color.B);
                    }
                    catch (Exception)
                    {
                        curPreviewStyle.colorBorder = Color.Empty;
                    }
                    
                    int.TryParse((string)row.Cells[SGD_BORDER_SIZE].Value, out curPreviewStyle.borderSize);
                    
                    string sliceName;
                    int idx;

                    // Only a reference with a positive index is resolved against _dictBiImgSlice.
                    // Otherwise the style has no normal image, and likewise for the highlight
                    // image below.
                    GetImgIndexByName((string)row.Cells[SGD_NM_IMG].Value, out sliceName, out idx);
                    if (sliceName != null && idx > 0)
                    {
                        curPreviewStyle.imgIndexNormal = idx;
                        curPreviewStyle.sliceNormal = _dictBiImgSlice[sliceName]
                            [curPreviewStyle.imgIndexNormal - 1];
                        curPreviewStyle.refSliceNameNormal = sliceName;
                    }
                    else
                    {
                        curPreviewStyle.imgIndexNormal = 0;
                        curPreviewStyle.sliceNormal = null;
                        curPreviewStyle.refSliceNameNormal = null;
                    }

                    GetImgIndexByName((string)row.Cells[SGD_HL_IMG].Value, out sliceName, out idx);
                    if (sliceName != null && idx > 0)
                    {
                        curPreviewStyle.imgIndexHighLight = idx;
                        curPreviewStyle.sliceHighLight = _dictBiImgSlice[sliceName]
                            [curPreviewStyle.imgIndexHighLight - 1];
                        curPreviewStyle.refSliceNameHighLight = sliceName;
                    }
                    else
                    {
                        curPreviewStyle.imgIndexHighLight = 0;
                        curPreviewStyle.sliceHighLight = null;
                        curPreviewStyle.refSliceNameHighLight = null;
                    }

                    // The previous preview's font, brush and pen are released before new ones
                    // are made.
                    if (curPreviewStyle.font != null)
                    {
                        curPreviewStyle.font.Dispose();
                        curPreviewStyle.brush.Dispose();
                        curPreviewStyle.penBorder.Dispose();
                    }
                    // Font size counts pixels, not points.
                    curPreviewStyle.font = new Font(curPreviewStyle.fontName,
                        curPreviewStyle.fontSize, FontStyle.Regular, GraphicsUnit.Pixel);

                    curPreviewStyle.brush = new SolidBrush(curPreviewStyle.colorNormal);

                    curPreviewStyle.penBorder = new Pen(curPreviewStyle.colorBorder, 2);

                    previewStyleIndex = styleIndex;

                    labelPreviewStyle.Refresh();
                }
                catch (Exception)
                {
                    curPreviewStyle = null;
                }
            }
        }

        #region dataGridView事件的处理
        private void dataGridViewCssStyles_RowHeaderMouseDoubleClick(object sender, 
            DataGridViewCellMouseEventArgs e)
        {
            // Double-clicking a row header previews that row.
            PreviewCurrentStyle(e.RowIndex);
        }

        /// <summary>
        /// Does nothing while curPreviewStyle is null. Otherwise it draws the style over the
        /// label's own area, moved to its origin, and then outlines the clip rectangle with the
        /// style's border pen.
        /// </summary>
        private void labelPreviewStyle_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            if (curPreviewStyle != null)
            {
                labelPreviewStyle.BorderStyle = BorderStyle.Fixed3D;
                Rectangle rectDst = labelPreviewStyle.Bounds;
                rectDst.X = rectDst.Y = 0;

                BiKeyLable.DrawStyle(rectDst, g, curPreviewStyle, true,
                _dictBiImgSlice, _dictImgPacked);

                g.DrawRectangle(curPreviewStyle.penBorder, e.ClipRectangle);

            }
        }

        /// <summary>
        /// Every cell change passes through here, including changes made by code while rows are
        /// being filled.
        /// </summary>
        private void dataGridViewCssStyles_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            //并且要更新MainForm中关联的AttrForm中的值
            if (attrForm != null)
            {
                UpdateStyle(e);
            }

            // btnLoadCssFile_Click sets loadMode so that refilling the grid does not rebuild the
            // preview once per cell.
            if (!loadMode)
            {
                PreviewCurrentStyle(e.RowIndex);
            }

            
            if(_bEditMode)
                _bModified = true;
        }

        #region 更新AttrForm对应的图像
        //通过cellvalueChanged来更新AttrForm对应的图像信息
        private void UpdateStyle(DataGridViewCellEventArgs e)
        {
            //判断列
            if ((e.ColumnIndex == SGD_NAME) || e.RowIndex >= _styleList.Count)  //新增一行的处理
            {
                return;
            }

            DataGridViewColumn column = dataGridViewCssStyles.Columns[e.ColumnIndex];
            DataGridViewRow row = dataGridViewCssStyles.Rows[e.RowIndex];
            string styleName = row.Cells[SGD_NAME].Value.ToString();
            if ((column.HeaderText != "NM_IMG")||(styleName == ""))
            {
                return;
            }

            BiCssStyle updateStyle=null;
            foreach (BiCssStyle style in _styleList)
            {
                if (style.styleName == styleName)
                {
                    updateStyle = style;
                }
            }
            if (updateStyle == null)
                return;
                

            DataGridViewCell cell = row.Cells[e.ColumnIndex];
            string val = cell.Value.ToString();
            string[] pair = val.Split(',');
            if (pair.Length != 2)
                return;
            // For "btn,2", the style's normal image becomes slice 2 of set "btn".
            updateStyle.refSliceNameNormal = pair[0];
            updateStyle.imgIndexNormal = int.Parse(pair[1]);

            attrForm.StyleUpdated();
        }
        #endregion

        #endregion


        #region 新建 加载 保存攻能
        /// <summary>
        /// Drops all styles, slices and packed images, and then asks for a .til file to start from.
        /// </summary>
        private void btnNewCssFile_Click(object sender, EventArgs e)
        {
            listBoxSliceList.Items.Clear();
            dataGridViewCssStyles.Rows.Clear();
            _styleList = null;
            _dictBiImgSlice = null;
            _dictImgPacked = null;
            // -1 stops UpdatePreviewInfo from indexing the now empty slice list.
            curSliceSelectedForPreview = -1;
            previewPackedImg = null;

            AppendPackedImg();
        }

        private void btnLoadCssFile_Click(object sender, EventArgs e)
        {
            // Keeps CellValueChanged from rebuilding the preview for every cell while the loaded
            // rows are filled in.
            loadMode = true;
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.Filter = "css文件(*.css)|*.css";
            dlg.Multiselect = false;

            if ((DialogResult.OK == dlg.ShowDialog(this)))
            {
                List<BiCssStyle> styleList = null;
                Dictionary<string, List<BiImgSlice>> dictBiImgSlice = null;
                Dictionary<string, Image> dictImgPacked = null;
                BiCssStyle.LoadStyles(dlg.FileName, true,
                    out styleList,
                    out dictBiImgSlice, out dictImgPacked);

                // The loaded data is used only when it has at least one style and one slice set;
                // otherwise the current contents stay.
                if (styleList.Count > 0 && dictBiImgSlice.Count > 0)
                {
                    _styleList = styleList;
                    _dictBiImgSlice = dictBiImgSlice;
                    _dictImgPacked = dictImgPacked;

                    LoadBiImgSliceInfo();

                }
            }

            // The placeholder was named before the loaded rows existed, so it is renamed here to
            // the next free number. For loaded STYLE1 to STYLE3 it becomes STYLE4. This runs even
            // when the dialog is cancelled.
            DataGridViewRow row = dataGridViewCssStyles.Rows[dataGridViewCssStyles.Rows.Count-1];
            row.Cells[SGD_NAME].Value = string.Format("STYLE{0}", this.GetNextIndex());
            loadMode = false;
        }

        /// <summary>
        /// Overwrites the file as UTF-8. The output is a [GLOBAL] section holding STYLE_NUM,
        /// followed by one [name] section per committed row, with one HEADER=value line per
        /// non-empty cell and the column header text as the key, e.g. FONT_NAME=simsun. Clears
        /// _bModified once written.
        /// </summary>
        private void SaveToCssFile(string path)
        {
            DataGridViewRowCollection rows = dataGridViewCssStyles.Rows;
            DataGridViewColumnCollection cols = dataGridViewCssStyles.Columns;

            using (StreamWriter s = new StreamWriter(path, false, Encoding.UTF8))
            {
                s.WriteLine("[GLOBAL]");
                // The count leaves out the new-row placeholder, when the grid has one, which the
                // loop below also skips.
                s.WriteLine("STYLE_NUM={0}", dataGridViewCssStyles.AllowUserToAddRows ? rows.Count - 1 : rows.Count);
                s.WriteLine();

                foreach (DataGridViewRow row in rows)
                {
                    if (row.IsNewRow)
                        continue;

                    s.WriteLine("[{0}]", row.Cells[SGD_NAME].Value);

                    // Starts at 1 because the style name has already been written as the section
                    // header.
                    for (int i = 1; i < row.Cells.Count; ++i)
                    {
                        // FONT_CLEARTYPE holds a bool rather than a string and is written only when
                        // ticked, as 1.
                        if (i != SGD_FONT_CLEARTYPE)
                        {
                            if (row.Cells[i].Value == null || ((string)row.Cells[i].Value) == "")
                                continue;

                            string val = (string)row.Cells[i].Value;
                            s.WriteLine("{0}={1}", cols[i].HeaderText, val);
                        }
                        else
                        {
                            bool val = (bool)row.Cells[i].Value;
                            if (val)
                            {
                                s.WriteLine("{0}={1}", cols[i].HeaderText, 1);
                            }
                        }

                    }
                    s.WriteLine();
                }
                s.WriteLine();
            }
            _bModified = false;
        }

        private void btnSaveCssFile_Click(object sender, EventArgs e)
        {
            // When linked to an attribute form, this saves straight to that form's css file name.
            // Otherwise a dialog asks for a path, and cancelling leaves _bModified set.
            if (attrForm != null)
            {
                SaveToCssFile(attrForm.edtCssFileName.Text);
                return;
            }

            SaveFileDialog dlg = new SaveFileDialog();
            dlg.CheckFileExists = false;
            dlg.Filter = "css文件(*.css)|*.css";

            if ((DialogResult.OK == dlg.ShowDialog(this)))
            {
                SaveToCssFile(dlg.FileName);
            }
        }

        /// <summary>
        /// Any cell value the grid rejects, such as an image reference that is not among a combo
        /// box's items, is replaced by "".
        /// </summary>
        private void dataGridViewCssStyles_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            dataGridViewCssStyles.Rows[e.RowIndex].Cells[e.ColumnIndex].Value=""; 
        } 
        #endregion

        /// <summary>
        /// Offers to save only when something has changed, and then notifies the main form in every
        /// case. The save handler ignores its arguments, so passing nulls is fine.
        /// </summary>
        private void CssEditorForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if ((_bModified) 
                && MessageBox.Show("是否要保存?", "关闭对话框", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.btnSaveCssFile_Click(null, null);
            }
            MainForm.mainForm.ChildCloseNotify(this);
        }

        /// <summary>
        /// MultiSelect is off, so the first selected row is the only one, and that row is
        /// previewed.
        /// </summary>
        private void dataGridViewCssStyles_SelectionChanged(object sender, EventArgs e)
        {
            if (dataGridViewCssStyles.SelectedRows.Count > 0)
            {
                PreviewCurrentStyle(dataGridViewCssStyles.SelectedRows[0].Index);
            }
        }
    }
}
