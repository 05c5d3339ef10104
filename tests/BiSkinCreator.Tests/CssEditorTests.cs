/*
 * Drives the style editor end to end through the real forms. Each test works the editor's grid,
 * buttons and context menu, answers the file dialogs and message boxes that appear, then reads the
 * saved css back through BiCssStyle.LoadStyles or as raw lines. Each test gets a fresh MainForm,
 * skin folder and editor from the field initialisers, and Dispose tears them down. Tests that need
 * the editor shown modally go through InModal, which runs their checks from a timer tick inside
 * the modal loop and asserts only after the dialog has returned.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BiSkinCreatorLib;
using Xunit;

namespace BiSkinCreator.Tests
{
    /// <summary>
    /// The style editor's jobs through the real form on TestUi's skin; Mono's own file dialogs are
    /// answered by typing the path into their file name box, as a user would.
    /// </summary>
    public class CssEditorTests : IDisposable
    {
        readonly MainForm main = new MainForm();
        /// <summary>
        /// kbd is the keyboard folder of a fresh skin; the tests read keys.til, keys.png and
        /// skin.css from res and write their output css there.
        /// </summary>
        readonly string kbd = TestUi.MakeSkin();
        readonly string res;
        readonly CssEditorForm css = new CssEditorForm();
        readonly DataGridView grid;

        public CssEditorTests()
        {
            // GetDirectoryName gives kbd's parent, so res sits beside the keyboard folder rather
            // than inside it.
            res = Path.Combine(Path.GetDirectoryName(kbd), "res");
            // Rows of this grid are styles, and cell 0 holds the style name.
            grid = css.dataGridViewCssStyles;
        }

        public void Dispose()
        {
            // Any message box raised while disposing the editor is answered No, so teardown does
            // not block on it and writes nothing.
            TestUi.AnswerMessageBoxes(() => css.Dispose(), "No");
            main.Dispose();
        }

        /// <summary>Runs open, which shows the editor modally, and act on the editor inside its
        /// loop; the editor is then closed if still open, answering No.</summary>
        static void InModal(Action open, Action<CssEditorForm> act)
        {
            Exception error = null;
            // The timer is started before open because open blocks until the modal editor closes;
            // its first tick, after 100 ms, runs inside that modal loop.
            using (Timer timer = new Timer())
            {
                timer.Interval = 100;
                timer.Tick += delegate
                {
                    // Stopping at once keeps the callback to a single run, even if act pumps
                    // messages long enough for further ticks.
                    timer.Stop();
                    // Takes the first visible CssEditorForm; if none is open yet, act receives
                    // null.
                    CssEditorForm editor = Application.OpenForms.OfType<CssEditorForm>().FirstOrDefault(f => f.Visible);
                    // Exceptions are stored instead of escaping the tick handler, and reported by
                    // the assert once open has returned.
                    try { act(editor); }
                    catch (Exception e) { error = e; }
                    finally
                    {
                        // Closing the editor ends the modal loop so open can return; a prompt on
                        // close is answered No, so edits that act did not save are dropped.
                        if (editor != null && editor.Visible) TestUi.AnswerMessageBoxes(() => editor.Close(), "No");
                    }
                };
                timer.Start();
                open();
            }
            // Fails with the caught exception, after the modal editor is gone.
            Assert.Null(error);
        }

        /// <summary>
        /// Finds a context-menu item by its exact text; First throws when no item has it.
        /// </summary>
        ToolStripItem MenuItem(string text) => grid.ContextMenuStrip.Items.Cast<ToolStripItem>().First(i => i.Text == text);

        /// <summary>
        /// Entries read as sheet name and 1-based index, e.g. keys,2, which saves as
        /// refSliceNameNormal keys and imgIndexNormal 2.
        /// </summary>
        string[] Slices() => TestUi.Field<ListBox>(css, "listBoxSliceList").Items.Cast<string>().ToArray();

        /// <summary>
        /// Reads a saved css back, keeping only the styles; the slice and image maps it also fills
        /// are ignored.
        /// </summary>
        static List<BiCssStyle> Load(string path)
        {
            List<BiCssStyle> styles;
            Dictionary<string, List<BiImgSlice>> slices;
            Dictionary<string, Image> images;
            BiCssStyle.LoadStyles(path, true, out styles, out slices, out images);
            return styles;
        }

        [Fact]
        public void NewCssFromTilAddsStylesByNewRowAndMenuAndSavesThem()
        {
            css.Show();
            // The three slices of keys.til fill the slice list, and the sheet shows in
            // pictureBox1, red at 10,10.
            TestUi.AnswerFileDialogs(() => css.btnNewCssFile.PerformClick(), Path.Combine(res, "keys.til"));
            Assert.Equal(new[] { "keys,1", "keys,2", "keys,3" }, Slices());
            Assert.Equal(TestUi.Red, TestUi.Pixel(TestUi.Field<PictureBox>(css, "pictureBox1"), 10, 10));

            // Goes through BeginEdit, typed text, the dirty notice and EndEdit, as a user typing,
            // so the new row is committed as a style.
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["colNormalColor"];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "FF00FF00";
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
            // The second style comes from the context menu and takes the next free name, STYLE2.
            MenuItem("添加Style...").PerformClick();
            grid.Rows[1].Cells["colNormalImg"].Value = "keys,2";
            string path = Path.Combine(res, "new.css");
            TestUi.AnswerFileDialogs(() => TestUi.Field<Button>(css, "btnSaveCssFile").PerformClick(), path);

            // The GLOBAL section counts the two styles.
            Assert.Contains("STYLE_NUM=2", File.ReadAllLines(path));
            List<BiCssStyle> styles = Load(path);
            Assert.Equal(new[] { "STYLE1", "STYLE2" }, styles.Select(s => s.styleName));
            // FF00FF00 is ARGB for opaque green, matching TestUi.Green; the row was given only a
            // colour, yet it loads back named STYLE1 with font simsun.
            Assert.Equal(TestUi.Green, styles[0].colorNormal);
            Assert.Equal("simsun", styles[0].fontName);
            Assert.Equal("keys", styles[1].refSliceNameNormal);
            Assert.Equal(2, styles[1].imgIndexNormal);
        }

        [Fact]
        public void StyleTypedIntoTheNewRowAfterLoadIsFilledAndSaved()
        {
            css.Show();
            // skin.css holds three styles, so the typed row becomes the fourth.
            TestUi.AnswerFileDialogs(() => css.btnLoadCssFile.PerformClick(), Path.Combine(res, "skin.css"));
            grid.CurrentCell = grid.Rows[grid.NewRowIndex].Cells["colNormalColor"];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "FF00FF00";
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
            string path = Path.Combine(res, "typed.css");
            // SaveToCssFile is called directly, so no save dialog needs answering.
            TestUi.Call(css, "SaveToCssFile", path);
            // Index 3 is the typed row; it takes the next number and the default font.
            BiCssStyle style = Load(path)[3];
            Assert.Equal("STYLE4 simsun", style.styleName + " " + style.fontName);
            Assert.Equal(TestUi.Green, style.colorNormal);
        }

        [Fact]
        public void LoadedCssLosesTheStyleDeletedFromTheMenu()
        {
            css.Show();
            TestUi.AnswerFileDialogs(() => css.btnLoadCssFile.PerformClick(), Path.Combine(res, "skin.css"));
            // The grid's new row is left out, so only real styles are compared.
            Assert.Equal(new[] { "STYLE1", "STYLE2", "STYLE3" }, grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Cells[0].Value));
            Assert.Equal("keys,3", grid.Rows[2].Cells["colNormalImg"].Value);
            Assert.Equal(3, Slices().Length);

            // A cell in row 1 makes STYLE2 the current row, which the delete item then removes.
            grid.CurrentCell = grid.Rows[1].Cells[1];
            MenuItem("删除Style...").PerformClick();
            string path = Path.Combine(res, "out.css");
            TestUi.AnswerFileDialogs(() => MenuItem("保存为css.css文件...").PerformClick(), path);

            Assert.Contains("STYLE_NUM=2", File.ReadAllLines(path));
            Assert.Equal(new[] { "STYLE1", "STYLE3" }, Load(path).Select(s => s.styleName));
        }

        [Fact]
        public void AppendedTilAddsItsSlices()
        {
            // more.png is a copy of keys.png; more.til cuts slice a at 0,0 20x20 and slice b at
            // 20,0 30x20 from it.
            File.Copy(Path.Combine(res, "keys.png"), Path.Combine(res, "more.png"));
            File.WriteAllText(Path.Combine(res, "more.til"), "[a]\r\nSOURCE_RECT=0,0,20,20\r\n\r\n[b]\r\nSOURCE_RECT=20,0,30,20\r\n");
            css.Show();
            TestUi.AnswerFileDialogs(() => css.btnNewCssFile.PerformClick(), Path.Combine(res, "keys.til"));
            // The appended til's slices follow the existing ones, as more,1 and more,2.
            TestUi.AnswerFileDialogs(() => TestUi.Field<Button>(css, "btnBrowsePackedImg").PerformClick(), Path.Combine(res, "more.til"));
            Assert.Equal(new[] { "keys,1", "keys,2", "keys,3", "more,1", "more,2" }, Slices());
        }

        [Fact]
        public void SettingsEditorEditsTheLoadedStylesAndSavesTheFolderCss()
        {
            // The attribute panel and the keyboard view are reached through the main form's
            // private fields.
            AttrForm attr = TestUi.Field<BiPanContainer>(main, "_panAttr").Controls[0] as AttrForm;
            BiKeyboardForm keyForm = TestUi.Field<BiPanContainer>(main, "_panKeypoard").Controls[0] as BiKeyboardForm;
            // Reads the key array afresh on each call and picks the key whose left edge is at 10.
            Func<BiKeyLable> keyA = () => TestUi.Field<BiKeyLable[]>(TestUi.Field<BiKeyBoardCantainer>(keyForm, "_panKeyboards").keyPan, "_arrKeys").First(k => k.Left == 10);
            ListBox styleList = TestUi.Field<ListBox>(attr, "_lbStyleList");
            Label preview = TestUi.Field<Label>(attr, "_labPrevview");
            // Loading the skin and choosing a.ini draws the keyboard; DoEvents after Show lets it
            // paint.
            attr.SetConfDir(kbd);
            attr.lbFileList.SelectedIndex = attr.lbFileList.Items.Cast<object>().ToList().FindIndex(o => o.ToString() == "a.ini");
            main.Show();
            Application.DoEvents();
            Assert.Equal(TestUi.Red, TestUi.Pixel(keyA(), 20, 3));

            // These start at values that fail the asserts below, so a tick that never ran cannot
            // pass.
            bool add = true, delete = true;
            string[] names = null;
            Color key = Color.Empty, style = Color.Empty;
            // The attribute panel's edit button opens the editor modally on the styles already
            // loaded.
            InModal(() => TestUi.Call(attr, "_btEditCss_Click", null, EventArgs.Empty), editor =>
            {
                DataGridView g = editor.dataGridViewCssStyles;
                // Counts every route to a new style: the grid's new row and both add items of the
                // menu.
                add = g.AllowUserToAddRows || g.ContextMenuStrip.Items["menuItemCssNewCss"].Enabled || g.ContextMenuStrip.Items["menuItemCssAddStyle"].Enabled;
                delete = g.AllowUserToDeleteRows || g.ContextMenuStrip.Items["menuItemCssDeleteStyle"].Enabled;
                names = g.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
                // STYLE1's normal image becomes slice keys,2; key A and the style preview must
                // repaint green before anything is saved.
                g.Rows[0].Cells["colNormalImg"].Value = "keys,2";
                Application.DoEvents();
                key = TestUi.Pixel(keyA(), 20, 3);
                styleList.SelectedIndex = 0;
                style = TestUi.Pixel(preview, 2, preview.Height / 2);
                // The save writes straight back to the skin's own skin.css, with no file dialog
                // answered.
                TestUi.Field<Button>(editor, "btnSaveCssFile").PerformClick();
            });

            // Opened from the settings, the editor must offer no way to add or delete styles.
            Assert.False(add || delete);
            Assert.Equal(new[] { "STYLE1", "STYLE2", "STYLE3" }, names);
            Assert.Equal(TestUi.Green, key);
            Assert.Equal(TestUi.Green, style);
            string path = Path.Combine(res, "skin.css");
            Assert.Contains("STYLE_NUM=3", File.ReadAllLines(path));
            Assert.Equal(2, Load(path)[0].imgIndexNormal);
        }

        [Fact]
        public void ClosingWithUnsavedEditsAsksAndYesSaves()
        {
            List<string> asked = null;
            string path = Path.Combine(res, "closed.css");
            // The main form's menu handler opens the editor; its cssEditorForm field is checked
            // once the editor closes.
            InModal(() => TestUi.Call(main, "mitemCssEditor_Click", null, EventArgs.Empty), editor =>
            {
                TestUi.AnswerFileDialogs(() => editor.btnLoadCssFile.PerformClick(), Path.Combine(res, "skin.css"));
                editor.dataGridViewCssStyles.Rows[1].Cells["colNormalColor"].Value = "FF00FF00";
                // Closing with an unsaved colour change raises the save prompt, answered Yes, and
                // the save dialog that follows gets path; AnswerMessageBoxes returns the texts
                // shown.
                asked = TestUi.AnswerMessageBoxes(() => TestUi.AnswerFileDialogs(() => editor.Close(), path), "Yes");
            });

            Assert.Contains(asked, t => t.Contains("是否要保存?"));
            Assert.Equal(TestUi.Green, Load(path)[1].colorNormal);
            // The main form drops its editor reference once the editor closes.
            Assert.Null(TestUi.Field<CssEditorForm>(main, "cssEditorForm"));
        }

        [Fact]
        public void NewStyleNamesContinueFromTheHighestNumber()
        {
            ToolStripItem add = MenuItem("添加Style...");
            add.PerformClick();
            Assert.Equal("STYLE1", grid.Rows[0].Cells[0].Value);
            grid.Rows[0].Cells[0].Value = "STYLE7";
            add.PerformClick();
            grid.Rows[1].Cells[0].Value = "BACK";
            add.PerformClick();
            Assert.Equal("STYLE8", grid.Rows[2].Cells[0].Value);
        }

        [Fact]
        public void SavingSkipsEmptyCellsAndTheNewRow()
        {
            ToolStripItem add = MenuItem("添加Style...");
            add.PerformClick();
            add.PerformClick();
            grid.Rows[0].Cells["colNormalColor"].Value = "FF00FF00";
            grid.Rows[1].Cells["colClearType"].Value = true;
            string path = Path.Combine(res, "rules.css");
            TestUi.Call(css, "SaveToCssFile", path);
            // Only filled cells are written: STYLE1 gets its colour and STYLE2 its ClearType flag
            // as 1. FONT_NAME is written although never set, carrying the default simsun. Each
            // section ends in a blank line.
            Assert.Equal(new[] { "[GLOBAL]", "STYLE_NUM=2", "", "[STYLE1]", "FONT_NAME=simsun", "NM_COLOR=FF00FF00", "",
                "[STYLE2]", "FONT_NAME=simsun", "FONT_CLEARTYPE=1", "", "" }, File.ReadAllLines(path));
        }
    }
}
