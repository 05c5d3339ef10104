/*
 * Checks how the keyboard view and the style previews render a.ini, and how selecting, moving and
 * resizing keys keeps the key labels and the attribute grid in step. The constructor paints
 * keys.png's yellow centre, loads the skin into a fresh MainForm, and reaches the keyboard panel
 * and its key labels through private fields. Pixel checks draw into offscreen bitmaps, through the
 * panel's drawing methods or DrawToBitmap.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BiSkinCreatorLib;
using Xunit;

namespace BiSkinCreator.Tests
{
    /// <summary>
    /// The keyboard view and the style previews, through the real forms on TestUi's skin, with the
    /// red slice redrawn as a 5px red frame round a yellow centre so INNER_RECT shows in pixels.
    /// </summary>
    public class KeyboardViewTests : IDisposable
    {
        static readonly Color Yellow = Color.FromArgb(255, 255, 255, 0);
        readonly MainForm form = new MainForm();
        readonly AttrForm attr;
        readonly BiKeyboardPanel panel;
        readonly BiKeyLable[] keys;

        public KeyboardViewTests()
        {
            string kbd = TestUi.MakeSkin();
            // keys.png lives in the res folder beside the keyboard folder.
            string png = Path.Combine(kbd, "..", "res", "keys.png");
            Bitmap bmp;
            // Copying into a new Bitmap releases the file that FromFile holds, so the png can be
            // saved over below.
            using (Image img = Image.FromFile(png)) { bmp = new Bitmap(img); }
            // The 10x10 square from 5,5 turns yellow, leaving the 5px red frame round it.
            using (Graphics g = Graphics.FromImage(bmp)) { g.FillRectangle(new SolidBrush(Yellow), 5, 5, 10, 10); }
            bmp.Save(png, ImageFormat.Png);
            bmp.Dispose();

            attr = TestUi.Field<BiPanContainer>(form, "_panAttr").Controls[0] as AttrForm;
            attr.SetConfDir(kbd);
            // Choosing a.ini loads its keyboard; DoEvents after Show lets it lay out.
            attr.lbFileList.SelectedIndex = attr.lbFileList.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == "a.ini");
            form.Show();
            Application.DoEvents();
            BiKeyboardForm keyForm = TestUi.Field<BiPanContainer>(form, "_panKeypoard").Controls[0] as BiKeyboardForm;
            panel = TestUi.Field<BiKeyBoardCantainer>(keyForm, "_panKeyboards").keyPan;
            // keys is read once here; a test that switches files finds these labels disposed.
            keys = TestUi.Field<BiKeyLable[]>(panel, "_arrKeys");
        }

        public void Dispose()
        {
            form.Dispose();
        }

        /// <summary>
        /// Paints onto a white bitmap of the control's size, so pixels the drawing skips read as
        /// white.
        /// </summary>
        static Bitmap Draw(Control c, Action<Graphics> draw)
        {
            Bitmap bmp = new Bitmap(c.Width, c.Height);
            using (Graphics g = Graphics.FromImage(bmp)) { g.Clear(Color.White); draw(g); }
            return bmp;
        }

        /// <summary>
        /// xy holds x,y pairs; the failure message gives the expected colour, the position and the
        /// actual pixel.
        /// </summary>
        static void AssertPixels(Bitmap bmp, Color color, params int[] xy)
        {
            for (int i = 0; i < xy.Length; i += 2)
            {
                Assert.True(color.ToArgb() == bmp.GetPixel(xy[i], xy[i + 1]).ToArgb(), color + " at " + xy[i] + "," + xy[i + 1] + ": " + bmp.GetPixel(xy[i], xy[i + 1]));
            }
        }

        void ClickRowHeader(int row)
        {
            Rectangle r = attr.dgvCats.GetRowDisplayRectangle(row, false);
            // Clicks 5px in from the left of the row's display rectangle, half way down, by
            // calling the grid's OnMouseClick.
            TestUi.Call(attr.dgvCats, "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, r.X + 5, r.Y + r.Height / 2, 0));
        }

        string ViewRectCell(int row)
        {
            return (string)attr.dgvCats.Rows[row].Cells["VIEW_RECT"].Value;
        }

        static bool HandlesShown(BiKeyLable key)
        {
            Label[] handles = TestUi.Field<Label[]>(key.boundCtrl, "_arrHandles");
            // Null handles count as hidden; the handles belong to the key's bound control.
            return handles != null && handles.All(h => h.Visible);
        }

        [Fact]
        public void ChoosingAnIniDrawsPanelKeysCandidatesAndList()
        {
            // Sizes and the second key's rect at 60,40, 40x30, come from a.ini.
            Assert.Equal(new Size(300, 120), panel.Size);
            Assert.Equal(new[] { "A", "B" }, keys.Select(k => k.Text));
            Assert.Equal(new Rectangle(60, 40, 40, 30), keys[1].Bounds);

            Bitmap bmp = Draw(panel, g => TestUi.Call(panel, "DrawStyles", g));
            // panel: green back, blue 10x10 fore centred, blue border
            AssertPixels(bmp, TestUi.Green, 250, 20, 120, 100);
            AssertPixels(bmp, TestUi.Blue, 150, 60, 0, 60, 299, 60);
            // key 1 (10,40 40x30, back STYLE1): the 5px frame keeps its size, the centre stretches
            AssertPixels(bmp, TestUi.Red, 12, 55, 47, 55, 30, 42, 30, 67);
            AssertPixels(bmp, Yellow, 17, 55, 30, 55, 42, 55, 30, 48);
            // key 2: back STYLE1, fore STYLE3 (10x10 blue centred, 1px blue border)
            AssertPixels(bmp, TestUi.Blue, 80, 55, 60, 55, 99, 55);
            AssertPixels(bmp, TestUi.Red, 62, 55, 70, 42);
            // list at 200,80: two 30x20 STYLE1 cells
            AssertPixels(bmp, TestUi.Red, 202, 90, 232, 90);
            AssertPixels(bmp, Yellow, 207, 82 + 5);

            // candidate bar (TYPE 2: above the keyboard): STYLE2 with its STYLE3 icon at 5,5
            BiKeyBoardCantainer box = (BiKeyBoardCantainer)panel.Parent;
            // DrawCandAndList paints the whole container, so positions are offset by the panel's
            // place in it.
            bmp = Draw(box, g => box.DrawCandAndList(g, box));
            // 15px above the panel lies inside the bar: x 100 shows STYLE2's green, x 15 lands on
            // the icon.
            AssertPixels(bmp, TestUi.Green, panel.Left + 100, panel.Top - 15);
            AssertPixels(bmp, TestUi.Blue, panel.Left + 15, panel.Top - 15);

            // another file's keyboard releases the old keys
            attr.lbFileList.SelectedIndex = attr.lbFileList.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == "b.ini");
            // Switching to b.ini disposes every label of the old keyboard.
            Assert.All(keys, k => Assert.True(k.IsDisposed));
        }

        [Fact]
        public void RowHeaderShowsHandlesAndKeyClickSelectsRow()
        {
            // Clicking row 1's header shows handles on the second key only.
            ClickRowHeader(1);
            Assert.True(HandlesShown(keys[1]));
            Assert.False(HandlesShown(keys[0]));

            // Clicking a key selects its grid row alone and moves the handles to it.
            TestUi.Call(keys[0], "OnClick", EventArgs.Empty);
            Assert.True(attr.dgvCats.Rows[0].Selected);
            Assert.False(attr.dgvCats.Rows[1].Selected);
            Assert.True(HandlesShown(keys[0]));
            Assert.False(HandlesShown(keys[1]));
        }

        [Fact]
        public void ArrowKeyHandleDragAndGridEditMoveTheKey()
        {
            ClickRowHeader(0);
            BiBoundControl ctrl = keys[0].boundCtrl;
            // The Right arrow moves the key 1px, the new rect reaches the VIEW_RECT cell, and key
            // 2 stays put.
            TestUi.Call(ctrl, "textBox_KeyDown", null, new KeyEventArgs(Keys.Right));
            Assert.Equal(new Rectangle(11, 40, 40, 30), keys[0].Bounds);
            Assert.Equal("11,40,40,30", ViewRectCell(0));
            Assert.Equal(new Rectangle(60, 40, 40, 30), keys[1].Bounds);

            // the right-edge handle dragged 5px to the right; handles stay shown (Mono gives a
            // hidden handle's moves in other coordinates)
            Label handle = TestUi.Field<Label[]>(ctrl, "_arrHandles")[4];
            // Down at 3,3 then a move to 8,3 is a 5px drag, widening the key from 40 to 45.
            TestUi.Call(handle, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 3, 3, 0));
            Assert.True(HandlesShown(keys[0]));
            TestUi.Call(handle, "OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 8, 3, 0));
            Assert.Equal(new Rectangle(11, 40, 45, 30), keys[0].Bounds);
            Assert.Equal("11,40,45,30", ViewRectCell(0));
            // The new rect also reaches the category item behind the key, held in its Tag.
            Assert.Equal("11,40,45,30", ((BiConfCategoryItem)keys[0].Tag).attrList["VIEW_RECT"].ToRawString());

            // Grid edits work the other way: VIEW_RECT moves the label and SHOW sets its text.
            attr.dgvCats.Rows[1].Cells["VIEW_RECT"].Value = "120,50,30,20";
            Assert.Equal(new Rectangle(120, 50, 30, 20), keys[1].Bounds);
            attr.dgvCats.Rows[1].Cells["SHOW"].Value = "Q";
            Assert.Equal("Q", keys[1].Text);
        }

        [Fact]
        public void StyleListSelectionDrawsThePreview()
        {
            ListBox list = TestUi.Field<ListBox>(attr, "_lbStyleList");
            Label preview = TestUi.Field<Label>(attr, "_labPrevview");
            // Selecting STYLE1 draws the preview: red 2px in from each side edge, yellow further
            // in and at the centre.
            list.SelectedIndex = 0;
            Bitmap bmp = new Bitmap(preview.Width, preview.Height);
            preview.DrawToBitmap(bmp, new Rectangle(Point.Empty, preview.Size));
            AssertPixels(bmp, TestUi.Red, 2, 60, preview.Width - 3, 60);
            AssertPixels(bmp, Yellow, 10, 60, preview.Width / 2, preview.Height / 2);
        }

        [Fact]
        public void CssEditorRowHeaderDoubleClickDrawsThePreview()
        {
            // The editor is wired by hand to the attribute panel's slices, images and styles
            // instead of being opened from it.
            CssEditorForm css = new CssEditorForm();
            css.attrForm = attr;
            css._dictBiImgSlice = attr.dictImgSlices;
            css._dictImgPacked = attr.dictImages;
            css._styleList = attr.listStyles;
            // loadMode is on only around LoadBiImgSliceInfo and off again before the clicks.
            css.loadMode = true;
            css.LoadBiImgSliceInfo();
            css.loadMode = false;
            MouseEventArgs m = new MouseEventArgs(MouseButtons.Left, 2, 5, 5, 0);
            // STYLE3's blue border is not kept for STYLE2, which has none
            TestUi.Call(css, "dataGridViewCssStyles_RowHeaderMouseDoubleClick", css.dataGridViewCssStyles, new DataGridViewCellMouseEventArgs(-1, 2, 5, 5, m));
            TestUi.Call(css, "dataGridViewCssStyles_RowHeaderMouseDoubleClick", css.dataGridViewCssStyles, new DataGridViewCellMouseEventArgs(-1, 1, 5, 5, m));
            Label preview = TestUi.Field<Label>(css, "labelPreviewStyle");
            Bitmap bmp = new Bitmap(preview.Width, preview.Height);
            preview.DrawToBitmap(bmp, new Rectangle(Point.Empty, preview.Size));
            // Green at the centre, at 20,20 and at the left edge, where STYLE3 drew its border,
            // shows that no trace of the earlier preview remains.
            AssertPixels(bmp, TestUi.Green, preview.Width / 2, preview.Height / 2, 20, 20, 0, preview.Height / 2);
            css.Dispose();
        }
    }
}
