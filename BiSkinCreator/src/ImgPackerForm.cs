using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace BiSkinCreator
{
    /// <summary>
    /// 图片合并: packs slice images into one sheet and saves it as .png + .til.
    /// </summary>
    public partial class ImgPackerForm : Form
    {
        private List<ImgSliceInfo> slices = new List<ImgSliceInfo>();
        private Bitmap packedImg;      // 合并后的图片，未合并时为 null
        /// <summary>
        /// Written as GLOBAL USE_ALPHA on save. It keeps the value from the last opened til that
        /// had one.
        /// </summary>
        private int useAlpha = 1;

        public ImgPackerForm()
        {
            InitializeComponent();
        }

        #region 切片列表
        /// <summary>
        /// Adds one slice per PNG file, named after the file.
        /// </summary>
        public void AddImages(string[] files)
        {
            foreach (string file in files)
            {
                // Image.FromStream needs the stream for the image's whole life. CutImage copies
                // the pixels into a new bitmap, so the file can close after each slice.
                using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
                using (Image img = Image.FromStream(fs))
                {
                    AddSlice(Path.GetFileNameWithoutExtension(file),
                        CutImage(img, new Rectangle(0, 0, img.Width, img.Height)), "", "");
                }
            }
        }

        /// <summary>
        /// Replaces the list with the slices of a .til, cut from the .png beside it.
        /// </summary>
        public void OpenTil(string file)
        {
            Ini ini = new Ini(file);
            string alpha = ini.GetKeyValue("GLOBAL", "USE_ALPHA");
            // An empty value keeps the current setting. Text that is not a number throws.
            if (alpha != "")
                useAlpha = int.Parse(alpha);

            // The list is cleared before the png is opened, so a missing png leaves an empty list.
            slices.Clear();
            dataGridViewSlices.Rows.Clear();
            ShowSheet(null);

            using (FileStream fs = new FileStream(Path.ChangeExtension(file, ".png"), FileMode.Open, FileAccess.Read))
            using (Image sheet = Image.FromStream(fs))
            {
                foreach (string name in ini.GetMainkeyNames())
                {
                    if (name == "GLOBAL")
                        continue;
                    // SOURCE_RECT must hold four comma-separated integers, as x,y,w,h. Fewer parts
                    // or a non-number throws.
                    string[] v = ini.GetKeyValue(name, "SOURCE_RECT").Split(',');
                    Rectangle rect = new Rectangle(int.Parse(v[0]), int.Parse(v[1]), int.Parse(v[2]), int.Parse(v[3]));
                    AddSlice(name, CutImage(sheet, rect),
                        ini.GetKeyValue(name, "INNER_RECT"), ini.GetKeyValue(name, "SCALE"));
                }
            }
        }

        private void AddSlice(string name, Bitmap img, string innerRect, string scale)
        {
            ImgSliceInfo slice = new ImgSliceInfo();
            slice.name = name;
            slice.img = img;
            slice.rect = new PackingRect.PngRect(img.Width, img.Height);
            slices.Add(slice);

            // 不在下拉列表中的 SCALE 先加入列表
            if (scale != "" && !colScale.Items.Contains(scale))
                colScale.Items.Add(scale);
            // The new row's cell keeps its own item list, so the value goes into that list too. A
            // value the cell does not list would raise DataError.
            int index = dataGridViewSlices.Rows.Add();
            DataGridViewRow row = dataGridViewSlices.Rows[index];
            DataGridViewComboBoxCell scaleCell = (DataGridViewComboBoxCell)row.Cells[colScale.Index];
            if (scale != "" && !scaleCell.Items.Contains(scale))
                scaleCell.Items.Add(scale);
            row.Cells[colName.Index].Value = name;
            row.Cells[colSize.Index].Value = string.Format("{0}x{1}", img.Width, img.Height);
            row.Cells[colInnerRect.Index].Value = innerRect;
            scaleCell.Value = scale;

            // Any packed sheet is now stale. Dropping it makes SaveTil pack again.
            ShowSheet(null);
        }

        // 按像素原样复制 rect 区域
        private static Bitmap CutImage(Image src, Rectangle rect)
        {
            Bitmap bmp = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // SourceCopy writes alpha as-is instead of blending it onto the empty bitmap.
                // Nearest neighbour keeps edges unsmoothed.
                g.CompositingMode = CompositingMode.SourceCopy;
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                g.DrawImage(src, new Rectangle(0, 0, rect.Width, rect.Height), rect, GraphicsUnit.Pixel);
            }
            return bmp;
        }

        private string CellText(int row, DataGridViewColumn col)
        {
            object value = dataGridViewSlices.Rows[row].Cells[col.Index].Value;
            return value == null ? "" : value.ToString().Trim();
        }
        #endregion

        #region 合并与保存
        /// <summary>
        /// Tries sheet sizes from the largest slice up to all slices in one row or column, keeps
        /// the smallest area and draws the sheet. Returns false when nothing could be packed.
        /// </summary>
        public bool Pack()
        {
            if (slices.Count == 0)
                return false;

            // 高的先放
            List<ImgSliceInfo> list = new List<ImgSliceInfo>(slices);
            list.Sort(delegate(ImgSliceInfo a, ImgSliceInfo b)
            {
                if (a.rect.getHeight() != b.rect.getHeight())
                    return b.rect.getHeight() - a.rect.getHeight();
                return b.rect.getWidth() - a.rect.getWidth();
            });

            // The bounds run from the widest slice to all slices side by side. Heights run the
            // same way.
            int maxW = 0, maxH = 0, sumW = 0, sumH = 0;
            foreach (ImgSliceInfo slice in list)
            {
                maxW = Math.Max(maxW, slice.rect.getWidth());
                maxH = Math.Max(maxH, slice.rect.getHeight());
                sumW += slice.rect.getWidth();
                sumH += slice.rect.getHeight();
            }

            int bestW = 0, bestH = 0, bestArea = int.MaxValue;
            // About 64 steps per range. For example, sumW 1000 and maxW 200 give step 12, so
            // widths 200, 212, … 992 are tried.
            int stepW = Math.Max(1, (sumW - maxW) / 64);
            int stepH = Math.Max(1, (sumH - maxH) / 64);
            // The first loop fixes the height at sumH and varies the width. The second fixes the
            // width at sumW and varies the height.
            for (int w = maxW; w <= sumW; w += stepW)
                TrySize(w, sumH, list, ref bestW, ref bestH, ref bestArea);
            for (int h = maxH; h <= sumH; h += stepH)
                TrySize(sumW, h, list, ref bestW, ref bestH, ref bestArea);
            // An unchanged bestArea means no size gave a packing with positive width and height.
            if (bestArea == int.MaxValue)
                return false;

            // 重新按最佳尺寸放置，切片位置以此为准
            PackingRect.PackingRect best = new PackingRect.PackingRect(bestW, bestH, list);
            // The sheet takes the packing's own width and height, not the trial bounds, because
            // getArea was compared on those.
            Bitmap sheet = new Bitmap(best.getWidth(), best.getHeight(), PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(sheet))
            {
                g.CompositingMode = CompositingMode.SourceCopy;
                g.InterpolationMode = InterpolationMode.NearestNeighbor;
                // Gaps between slices stay fully transparent.
                g.Clear(Color.Transparent);
                foreach (ImgSliceInfo slice in list)
                {
                    g.DrawImage(slice.img,
                        new Rectangle(slice.rect.getStartP().getX(), slice.rect.getStartP().getY(),
                            slice.rect.getWidth(), slice.rect.getHeight()),
                        new Rectangle(0, 0, slice.rect.getWidth(), slice.rect.getHeight()),
                        GraphicsUnit.Pixel);
                }
            }
            ShowSheet(sheet);
            return true;
        }

        private static void TrySize(int width, int height, List<ImgSliceInfo> list,
            ref int bestW, ref int bestH, ref int bestArea)
        {
            PackingRect.PackingRect packing = new PackingRect.PackingRect(width, height, list);
            // A packing with zero width or height is skipped, and only a strictly smaller area
            // replaces the best.
            if (packing.getWidth() > 0 && packing.getHeight() > 0 && packing.getArea() < bestArea)
            {
                bestW = width;
                bestH = height;
                bestArea = packing.getArea();
            }
        }

        private void ShowSheet(Bitmap sheet)
        {
            // The PictureBox is repointed before the old bitmap is disposed, so it never shows a
            // disposed image. ShowSheet(null) clears both.
            pictureBoxSheet.Image = sheet;
            if (packedImg != null)
                packedImg.Dispose();
            packedImg = sheet;
        }

        /// <summary>
        /// Writes the packed sheet as &lt;name&gt;.png and its slices as &lt;name&gt;.til, packing
        /// first when needed. Name, INNER_RECT and SCALE come from the grid.
        /// </summary>
        public bool SaveTil(string path)
        {
            // Commits the cell being edited, so CellText reads typed text rather than the old
            // value.
            dataGridViewSlices.EndEdit();
            // A null packedImg means the slices changed since the last pack.
            if (packedImg == null && !Pack())
                return false;

            packedImg.Save(Path.ChangeExtension(path, ".png"), ImageFormat.Png);

            StringBuilder sb = new StringBuilder();
            sb.Append("[GLOBAL]\r\n");
            sb.AppendFormat("USE_ALPHA={0}\r\n\r\n", useAlpha);
            // Grid rows and slices share indexes. AddSlice adds both together, users cannot add or
            // delete rows, and Pack sorts only a copy.
            for (int i = 0; i < slices.Count; i++)
            {
                PackingRect.PngRect rect = slices[i].rect;
                // The section name comes from the grid, so a name edited to match another one
                // writes two sections with the same name.
                sb.AppendFormat("[{0}]\r\n", CellText(i, colName));
                // The start point comes from the last Pack on these same slice objects.
                sb.AppendFormat("SOURCE_RECT={0},{1},{2},{3}\r\n", rect.getStartP().getX(),
                    rect.getStartP().getY(), rect.getWidth(), rect.getHeight());
                string innerRect = CellText(i, colInnerRect);
                if (innerRect != "")
                    sb.AppendFormat("INNER_RECT={0}\r\n", innerRect);
                string scale = CellText(i, colScale);
                if (scale != "")
                    sb.AppendFormat("SCALE={0}\r\n", scale);
                sb.Append("\r\n");
            }
            File.WriteAllText(Path.ChangeExtension(path, ".til"), sb.ToString());
            return true;
        }
        #endregion

        #region 按钮
        private void btnAddImg_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.Filter = "PNG图片(*.png)|*.png";
            dlg.Multiselect = true;
            dlg.Title = "选择要合并的图片";

            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                AddImages(dlg.FileNames);
            }
        }

        private void btnOpenTil_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.CheckFileExists = true;
            dlg.Filter = "图像切片文件(*.til)|*.til";
            dlg.Multiselect = false;
            dlg.Title = "选择一个切片til文件";

            if (DialogResult.OK == dlg.ShowDialog(this))
            {
                OpenTil(dlg.FileName);
            }
        }

        private void btnPack_Click(object sender, EventArgs e)
        {
            if (!Pack())
            {
                MessageBox.Show("没有可合并的图片或合并失败!");
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.CheckFileExists = false;
            dlg.Filter = "图像切片文件(*.til)|*.til";

            if (DialogResult.OK == dlg.ShowDialog(this) && !SaveTil(dlg.FileName))
            {
                MessageBox.Show("没有可合并的图片或合并失败!");
            }
        }
        #endregion

        private void dataGridViewSlices_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // 不显示表格的错误对话框
            e.ThrowException = false;
        }

        private void ImgPackerForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            MainForm.mainForm.ChildCloseNotify(this);
        }
    }
}
