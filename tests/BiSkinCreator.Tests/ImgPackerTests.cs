/*
 * Tests the image packer. PNGs added to ImgPackerForm are packed into one sheet and saved as a til
 * beside a png, and the til is read back through BiImgSlice.LoadSlices to check names, rectangles
 * and pixels. Each test works in its own temp folder, which Dispose removes. The last two tests
 * drive PackingRect directly on ImgSliceInfo entries that carry only a size, reading each
 * placement and the packed extent back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BiSkinCreator;
using BiSkinCreator.PackingRect;
using BiSkinCreatorLib;
using Xunit;

namespace BiSkinCreator.Tests
{
    public class ImgPackerTests : IDisposable
    {
        private readonly string dir = TestUi.TempDir();

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        // A PNG filled with a colour, with a different pixel in one corner.
        private string MakePng(string name, int w, int h, Color color)
        {
            string path = Path.Combine(dir, name + ".png");
            using (Bitmap bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.Clear(color);
                // The odd corners make a misplaced or flipped copy fail the pixel compare:
                // bottom-right is opaque near-black and bottom-left fully transparent, so alpha
                // must survive too.
                bmp.SetPixel(w - 1, h - 1, Color.FromArgb(255, 1, 2, 3));
                bmp.SetPixel(0, h - 1, Color.FromArgb(0, 0, 0, 0));
                bmp.Save(path, ImageFormat.Png);
            }
            return path;
        }

        private static Bitmap Load(string path)
        {
            // Copying into a new Bitmap lets the stream close at once; an image from
            // Image.FromStream needs its stream open for its whole life.
            using (FileStream fs = File.OpenRead(path))
            using (Image img = Image.FromStream(fs))
                return new Bitmap(img);
        }

        /// <summary>
        /// Only the slices and sheet image are kept; the alpha flag and sheet name are dropped.
        /// </summary>
        private static List<BiImgSlice> Read(string til, out Image sheet)
        {
            int useAlpha;
            string name;
            return BiImgSlice.LoadSlices(til, true, out useAlpha, out name, out sheet);
        }

        // Each slice's SOURCE_RECT holds its source png unchanged, and no two overlap.
        private static void AssertSheet(List<BiImgSlice> slices, Image sheetImg, Dictionary<string, string> sources)
        {
            Bitmap sheet = new Bitmap(sheetImg);
            foreach (BiImgSlice s in slices)
            {
                // sources is keyed by slice name, so each slice finds the png it came from.
                using (Bitmap src = Load(sources[s.name]))
                {
                    // Size is checked first, so a wrong-sized rectangle fails before pixel reads
                    // leave the source.
                    Assert.Equal(src.Size, s.srcRect.Size);
                    for (int y = 0; y < src.Height; y++)
                        for (int x = 0; x < src.Width; x++)
                            Assert.Equal(src.GetPixel(x, y).ToArgb(), sheet.GetPixel(s.srcRect.X + x, s.srcRect.Y + y).ToArgb());
                }
                // Each pair is checked from both sides; IntersectsWith is false for rectangles
                // that only share an edge.
                foreach (BiImgSlice o in slices)
                    if (o != s)
                        Assert.False(s.srcRect.IntersectsWith(o.srcRect), s.name + " overlaps " + o.name);
            }
        }

        /// <summary>
        /// Only the size is set; the start point is read back after packing.
        /// </summary>
        private static ImgSliceInfo Slice(int w, int h)
        {
            ImgSliceInfo s = new ImgSliceInfo();
            s.rect = new PngRect(w, h);
            return s;
        }

        [Fact]
        public void AddThreePngsPackAndSave()
        {
            // Blue is half transparent, so the pixel check also covers alpha.
            var sources = new Dictionary<string, string> {
                { "red", MakePng("red", 40, 30, Color.Red) },
                { "green", MakePng("green", 16, 50, Color.Lime) },
                { "blue", MakePng("blue", 25, 25, Color.FromArgb(128, 0, 0, 255)) } };
            // The til goes to a subfolder, and the sheet png is expected beside it as sheet.png.
            string til = Path.Combine(dir, "out", "sheet.til");
            Directory.CreateDirectory(Path.GetDirectoryName(til));

            using (ImgPackerForm form = new ImgPackerForm())
            {
                form.AddImages(sources.Values.ToArray());
                Assert.True(form.Pack());
                Assert.True(form.SaveTil(til));
            }

            Image sheet;
            List<BiImgSlice> slices = Read(til, out sheet);
            // Slices keep the order in which the pngs were added.
            Assert.Equal(new[] { "red", "green", "blue" }, slices.Select(s => s.name));
            Assert.True(File.Exists(Path.Combine(dir, "out", "sheet.png")));
            AssertSheet(slices, sheet, sources);
        }

        [Fact]
        public void OpenTilAddOneMorePackAndSave()
        {
            var sources = new Dictionary<string, string> {
                { "red", MakePng("red", 40, 30, Color.Red) },
                { "green", MakePng("green", 16, 50, Color.Lime) },
                { "blue", MakePng("blue", 25, 25, Color.Blue) } };
            string til = Path.Combine(dir, "first.til");
            using (ImgPackerForm form = new ImgPackerForm())
            {
                form.AddImages(sources.Values.ToArray());
                // SaveTil is called here without Pack.
                Assert.True(form.SaveTil(til));
            }

            sources["yellow"] = MakePng("yellow", 60, 10, Color.Yellow);
            string til2 = Path.Combine(dir, "second.til");
            // A comment line is slipped in after the [green] header; reopening must skip it and
            // keep green's slice.
            File.WriteAllText(til, File.ReadAllText(til).Replace("[green]\r\n", "[green]\r\n; the green one\r\n"));
            using (ImgPackerForm form = new ImgPackerForm())
            {
                // The three slices of first.til and its sheet come back, and yellow is added after
                // them.
                form.OpenTil(til);
                form.AddImages(new[] { sources["yellow"] });
                Assert.True(form.Pack());
                Assert.True(form.SaveTil(til2));
            }

            Image sheet;
            List<BiImgSlice> slices = Read(til2, out sheet);
            Assert.Equal(new[] { "red", "green", "blue", "yellow" }, slices.Select(s => s.name));
            // Red, green and blue now come from the reopened sheet, so repacking must carry their
            // pixels over unchanged.
            AssertSheet(slices, sheet, sources);
        }

        [Fact]
        public void InnerRectAndScaleFromGridAreSaved()
        {
            string til = Path.Combine(dir, "edit.til");
            using (ImgPackerForm form = new ImgPackerForm())
            {
                form.AddImages(new[] { MakePng("a", 20, 20, Color.Red), MakePng("b", 10, 10, Color.Blue) });
                DataGridView grid = (DataGridView)form.Controls.Find("dataGridViewSlices", true)[0];
                // Grid text feeds the til: INNER_RECT as x,y,w,h and SCALE as five 0/1 flags.
                grid.Rows[0].Cells["colInnerRect"].Value = "2,3,16,14";
                grid.Rows[0].Cells["colScale"].Value = "1,0,1,0,1";
                // Renaming a row renames the slice that is written.
                grid.Rows[1].Cells["colName"].Value = "bb";
                Assert.True(form.SaveTil(til));
            }

            Image sheet;
            List<BiImgSlice> slices = Read(til, out sheet);
            Assert.Equal(new[] { "a", "bb" }, slices.Select(s => s.name));
            Assert.Equal(new Rectangle(2, 3, 16, 14), slices[0].innerRect);
            Assert.Equal(new[] { true, false, true, false, true }, slices[0].scales);
            // A slice whose SCALE was never set loads with null scales.
            Assert.Null(slices[1].scales);
            string text = File.ReadAllText(til);
            // INNER_RECT is written right before SCALE, each on a CRLF-ended line.
            Assert.Contains("INNER_RECT=2,3,16,14\r\nSCALE=1,0,1,0,1\r\n", text);
        }

        [Fact]
        public void SliceFileWithSpacedRectsAndNoUseAlphaLoads()
        {
            MakePng("s", 30, 20, Color.Red);
            string til = Path.Combine(dir, "s.til");
            // Spaces after the commas, a GLOBAL section with an unrelated key and no USE_ALPHA
            // entry.
            File.WriteAllText(til, "[GLOBAL]\r\nX=1\r\n[a]\r\nSOURCE_RECT=0, 0, 10, 20\r\n[b]\r\nSOURCE_RECT=10,0,20,20\r\nSCALE=1, 0, 1, 0, 1\r\n");
            int useAlpha = 0;
            string name;
            Image sheet;
            List<BiImgSlice> slices = null;
            // Loading must raise no message box.
            Assert.Empty(TestUi.AnswerMessageBoxes(() => slices = BiImgSlice.LoadSlices(til, true, out useAlpha, out name, out sheet)));
            // With no USE_ALPHA entry the flag comes back as -1, overwriting the 0 set before.
            Assert.Equal(-1, useAlpha);
            // GLOBAL is not read as a slice.
            Assert.Equal(new[] { "a", "b" }, slices.Select(s => s.name));
            Assert.Equal(new Rectangle(0, 0, 10, 20), slices[0].srcRect);
            Assert.Equal(new[] { true, false, true, false, true }, slices[1].scales);
        }

        [Fact]
        public void PackingRectPlacesWithoutOverlapAndShrinks()
        {
            var list = new List<ImgSliceInfo> { Slice(30, 20), Slice(20, 20), Slice(10, 10), Slice(10, 5) };
            // Four slices go into a 100x100 area; each placement is written into the slice's own
            // rect.
            PackingRect.PackingRect packing = new PackingRect.PackingRect(100, 100, list);

            int right = 0, bottom = 0;
            foreach (ImgSliceInfo s in list)
            {
                Rectangle r = new Rectangle(s.rect.getStartP().getX(), s.rect.getStartP().getY(), s.rect.getWidth(), s.rect.getHeight());
                foreach (ImgSliceInfo o in list)
                    if (o != s)
                        Assert.False(r.IntersectsWith(new Rectangle(o.rect.getStartP().getX(), o.rect.getStartP().getY(), o.rect.getWidth(), o.rect.getHeight())));
                // right and bottom follow the far edges of all placed rects.
                right = Math.Max(right, r.Right);
                bottom = Math.Max(bottom, r.Bottom);
            }
            // Everything fits within the area, and the reported width and height shrink to exactly
            // the extent used, not the 100x100 given.
            Assert.True(right < 100 && bottom < 100);
            Assert.Equal(right, packing.getWidth());
            Assert.Equal(bottom, packing.getHeight());
        }

        [Fact]
        public void PackingRectFailsWhenASliceIsTooBig()
        {
            var list = new List<ImgSliceInfo> { Slice(30, 20), Slice(50, 10) };
            // The 50-wide slice exceeds the 40-wide area, so packing reports size 0 even though
            // the first slice fits.
            PackingRect.PackingRect packing = new PackingRect.PackingRect(40, 40, list);

            Assert.Equal(0, packing.getWidth());
            Assert.Equal(0, packing.getHeight());

            // the first slice is checked too
            packing = new PackingRect.PackingRect(40, 40, new List<ImgSliceInfo> { Slice(50, 10), Slice(10, 10) });
            Assert.Equal(0, packing.getWidth());

            // An empty list packs to area 0.
            packing = new PackingRect.PackingRect(40, 40, new List<ImgSliceInfo>());
            Assert.Equal(0, packing.getArea());
        }
    }
}
