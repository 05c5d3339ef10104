/*
 * Drives the skin editor's real forms through xUnit tests. Each test opens a MainForm, or a lone
 * AttrForm, and points the attribute editor at a temporary skin folder from TestUi.MakeSkin. It
 * then picks a file, works the grids, menus and dialogs, and checks both the in-memory file items
 * and the files written to disk. Private fields and handlers are reached by reflection through
 * TestUi.Field and TestUi.Call. Modal dialogs are answered by WinForms timers started before the
 * action that opens them, because that action blocks until its dialog closes. Assertions depend on
 * the exact folder contents MakeSkin writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BiSkinCreatorLib;
using Xunit;

namespace BiSkinCreator.Tests
{
    public class SettingsEditorTests
    {
        /// <summary>
        /// Covers private instance and static members, so one value serves both a dialog's "owner"
        /// field and ToolStripManager's static "toolstrips" list.
        /// </summary>
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        // The main window shown, its editor on a skin folder, file chosen.
        static void Run(string file, Action<MainForm, AttrForm> body, string kbd = null)
        {
            using (MainForm form = new MainForm())
            {
                form.Show();
                // The attribute editor is taken as the first control hosted by the _panAttr
                // container; the cast throws if something else sits there.
                AttrForm af = (AttrForm)TestUi.Field<BiPanContainer>(form, "_panAttr").Controls[0];
                // Passing kbd lets a test load a folder whose paths it already holds; otherwise a
                // fresh skin folder is made.
                af.SetConfDir(kbd ?? TestUi.MakeSkin());
                // With file null, FindIndex yields -1, so no file is selected.
                Choose(af.lbFileList, file);
                // The body runs inside the using, so the form is still open; disposal afterwards
                // closes it.
                body(form, af);
            }
        }

        static BiKeyboardForm Kbd(MainForm form) => (BiKeyboardForm)TestUi.Field<BiPanContainer>(form, "_panKeypoard").Controls[0];
        /// <summary>
        /// Items are matched by ToString; a missing name gives index -1 and clears the selection
        /// instead of throwing.
        /// </summary>
        static void Choose(ListBox lb, string name) => lb.SelectedIndex = lb.Items.Cast<object>().ToList().FindIndex(i => i.ToString() == name);
        /// <summary>
        /// Reads the current file straight from the list's selection, so it is null when nothing is
        /// selected.
        /// </summary>
        static BiConfFileItem Cur(BiAttrForm af) => (BiConfFileItem)af.lbFileList.SelectedItem;
        /// <summary>
        /// Attributes without a value read as "[None]" here.
        /// </summary>
        static string Val(BiConfFileItem f, string cat, string attr) => f.categoryList[cat].attrList[attr].ToRawString();
        /// <summary>
        /// Finds the row whose first cell holds the attribute name and returns its value cell;
        /// First throws when no row matches.
        /// </summary>
        static DataGridViewCell Cell(DataGridView g, string attr) => g.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.ToString() == attr).Cells[1];
        static void Click(Control owner, string button) => TestUi.Field<Button>(owner, button).PerformClick();

        // Runs act while a timer hands the first new form (or common dialog) of type T to answer.
        static void WhenShown<T>(Action act, Action<T> answer) where T : class
        {
            // Only forms opened after this snapshot are eligible, so already open windows are
            // never answered.
            List<Form> before = Application.OpenForms.Cast<Form>().ToList();
            Exception error = null;
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // A common dialog is not itself a Form; its window form carries a private
                    // "owner" field that points back to the dialog object, so either kind matches
                    // T.
                    Form f = Application.OpenForms.Cast<Form>().FirstOrDefault(o => o.Visible && !before.Contains(o)
                        && (o is T || o.GetType().GetField("owner", Any)?.GetValue(o) is T));
                    if (f == null) return;
                    // Stopping before answer runs keeps later ticks, pumped by answer's own
                    // clicks, from handing the same form over again.
                    timer.Stop();
                    // A failure inside the tick would otherwise vanish in the message loop; it is
                    // kept, and the form is closed so act can return.
                    try { answer(f as T ?? (T)f.GetType().GetField("owner", Any).GetValue(f)); } catch (Exception e) { error = e; f.Close(); }
                };
                timer.Start();
                act();
            }
            // The stored failure is rethrown after act returns, so the test fails.
            if (error != null) throw error;
        }

        // Chooses path in a folder dialog and clicks OK.
        static void Answer(FolderBrowserDialog d, string path)
        {
            d.SelectedPath = path;
            // Clicking the private okButton makes the dialog return OK with the path just set.
            TestUi.Field<Button>(d, "okButton").PerformClick();
        }

        // Clicks the first item of the context menu the handler shows; returns its text.
        static string ClickMenu(object owner, string handler, params object[] args)
        {
            TestUi.Call(owner, handler, args);
            // ToolStripManager keeps weak references to every tool strip in a private static list,
            // which finds the menu the handler opened without a reference to it.
            var strips = (List<WeakReference>)typeof(ToolStripManager).GetField("toolstrips", Any).GetValue(null);
            // The last visible context menu in the list is taken as the one just shown.
            ContextMenuStrip menu = strips.Select(w => w.Target).OfType<ContextMenuStrip>().Last(m => m.Visible);
            menu.Items[0].PerformClick();
            menu.Close();
            return menu.Items[0].Text;
        }

        // A user types into the new row.
        static void AddRow(DataGridView g)
        {
            // Editing the second cell of the grid's new row and committing it adds a row, as a
            // user typing "1" there would.
            g.CurrentCell = g.Rows[g.NewRowIndex].Cells[1];
            g.BeginEdit(true);
            g.EditingControl.Text = "1";
            // Marking the cell dirty lets EndEdit commit the typed text.
            g.NotifyCurrentCellDirty(true);
            g.EndEdit();
        }

        [Fact]
        public void ChosenFolderListsStylesWithPreviewAndFilesAndIsRemembered()
        {
            string kbd = TestUi.MakeSkin(), kbd2 = TestUi.MakeSkin(), start = null;
            BiRegistry reg = new BiRegistry();
            // Choosing a folder is remembered under CONF_DIR, as the second dialog opening at kbd2
            // shows; the earlier value is read so the finally block can put it back.
            string old = reg.GetRegistData("CONF_DIR");
            Run("a.ini", (form, af) =>
            {
                Control keys = TestUi.Field<Control>(TestUi.Field<Control>(Kbd(form), "_panKeyboards"), "_keyPan");
                Assert.NotEmpty(keys.Controls);
                try
                {
                    WhenShown<FolderBrowserDialog>(() => Click(af, "_btSelectConfDir"), d => Answer(d, kbd2));
                    // The second dialog records where it opens, then picks kbd again.
                    WhenShown<FolderBrowserDialog>(() => Click(af, "_btSelectConfDir"), d => { start = d.SelectedPath; Answer(d, kbd); });
                }
                finally
                {
                    if (old != null) reg.WTRegEdit("CONF_DIR", old);
                }
                Assert.Equal(kbd2, start);
                // After the folder change no file is chosen, so the keyboard and the category list
                // are empty.
                Assert.Empty(keys.Controls);
                Assert.Empty(af.refLbCategory.Items);
                // Only the .ini files are listed; cand.cnd is left out.
                Assert.Equal("a.ini b.ini gen.ini", string.Join(" ", af.confMgr.confFileList.Select(i => i.ToString()).OrderBy(n => n)));
                Assert.Equal(af.confMgr.confFileList, af.lbFileList.Items.Cast<BiConfFileItem>());
                // Index 1 is STYLE2, whose NM_IMG is the second slice of keys.til, filled green by
                // MakeSkin, so the preview's centre pixel must be green.
                TestUi.Field<ListBox>(af, "_lbStyleList").SelectedIndex = 1;
                Label preview = TestUi.Field<Label>(af, "_labPrevview");
                using (Bitmap bmp = new Bitmap(preview.Width, preview.Height))
                {
                    preview.DrawToBitmap(bmp, new Rectangle(Point.Empty, preview.Size));
                    Assert.Equal(TestUi.Green, bmp.GetPixel(preview.Width / 2, preview.Height / 2));
                }
            }, kbd);
        }

        [Fact]
        public void FileAndStyleFileEditorListsStylesWithPreview()
        {
            string kbd = TestUi.MakeSkin();
            // Opens the editor on one file and a style file, here kbd/../res/skin.css, without a
            // folder or a MainForm.
            using (AttrForm af = new AttrForm(Path.Combine(kbd, "a.ini"), Path.Combine(kbd, "..", "res", "skin.css")))
            {
                af.Show();
                ListBox styles = TestUi.Field<ListBox>(af, "_lbStyleList");
                // skin.css declares STYLE_NUM=3.
                Assert.Equal(3, styles.Items.Count);
                styles.SelectedIndex = 1;
                Label preview = TestUi.Field<Label>(af, "_labPrevview");
                Assert.Equal(TestUi.Green, TestUi.Pixel(preview, preview.Width / 2, preview.Height / 2));
            }
        }

        [Fact]
        public void ChosenFileListsCategoriesAndKeepsValidEdits()
        {
            Run("a.ini", (form, af) =>
            {
                string[] cats = af.refLbCategory.Items.Cast<object>().Select(i => i.ToString()).ToArray();
                // KEY1 and KEY2 are grouped as one "KEY*" entry, listed first.
                Assert.Equal("KEY*", cats[0]);
                // OFFSET* and TIP* are listed even though a.ini has no such sections.
                Assert.Equal(new[] { "CAND", "KEY*", "LIST", "OFFSET*", "PANEL", "TIP*" }, cats.OrderBy(s => s));
                // The keyboard editor works on the same file item the attribute editor has
                // selected.
                Assert.Same(Cur(af), Kbd(form).refFileItem);
                Assert.Equal("10,40,40,30", Val(Cur(af), "KEY1", "TOUCH_RECT"));
                Choose(af.refLbCategory, "LIST");
                Cell(af.dgAttrList, "VALUES").Value = "p q";
                Cell(af.dgAttrList, "LIST_NUM").Value = "many";
                // "many" is not a number, so LIST_NUM becomes [None] in both the file item and the
                // cell, instead of keeping the old 2.
                Assert.Equal("p q [None] [None]", Val(Cur(af), "LIST", "VALUES") + " " + Val(Cur(af), "LIST", "LIST_NUM") + " " + Cell(af.dgAttrList, "LIST_NUM").Value);
            });
        }

        [Fact]
        public void NewKeyRowRaisesKeyNumAndDeletedRowLowersIt()
        {
            Run("a.ini", (form, af) =>
            {
                BiCategoryDataGridView g = af.dgvCats;
                AddRow(g);
                // Filtering on Tag leaves out rows with no category attached, such as the grid's
                // empty new row.
                Assert.Equal(new object[] { "KEY1", "KEY2", "KEY3" }, g.Rows.Cast<DataGridViewRow>().Where(r => r.Tag != null).Select(r => r.Cells[0].Value));
                Assert.Equal("3", Val(Cur(af), "PANEL", "KEY_NUM"));
                DataGridViewRow row = g.Rows[0];
                g.ClearSelection();
                row.Selected = true;
                // OnKeyDown is called directly, so the grid needs no keyboard focus.
                TestUi.Call(g, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                Assert.Equal("2", Val(Cur(af), "PANEL", "KEY_NUM"));
                Assert.Equal(new[] { "KEY2", "KEY3" }, Cur(af).GetCatItemList("KEY").Select(c => c.categoryName));
                TestUi.AnswerMessageBoxes(() => Click(af, "_btSave"));
                // Saving renumbers the remaining keys, so the former KEY2's rect is written as
                // KEY1.
                Assert.Contains("[KEY1]\r\nVIEW_RECT=60,40,40,30\r\n", File.ReadAllText(Cur(af).fileName));
            });
        }

        // Save renumbers the KEY rows; a row deleted after it still leaves the file and the view.
        [Fact]
        public void RowDeletedAfterRenumberingSaveLeavesTheViewAndTheFile()
        {
            Run("a.ini", (form, af) =>
            {
                BiCategoryDataGridView g = af.dgvCats;
                Func<BiKeyLable[]> keys = () => TestUi.Field<BiKeyLable[]>(TestUi.Field<BiKeyBoardCantainer>(Kbd(form), "_panKeyboards").keyPan, "_arrKeys");
                // Each pass deletes the first key and saves; the first save renames KEY2 to KEY1,
                // which the second pass then deletes.
                for (int i = 0; i < 2; i++)
                {
                    g.ClearSelection();
                    g.Rows[0].Selected = true;
                    TestUi.Call(g, "OnKeyDown", new KeyEventArgs(Keys.Delete));
                    TestUi.AnswerMessageBoxes(() => Click(af, "_btSave"));
                }
                Assert.Empty(keys());
                Assert.Empty(Cur(af).GetCatItemList("KEY"));
                // The new row is named KEY3, not KEY1, even though no keys remain.
                AddRow(g);
                Assert.Equal("KEY3", Assert.Single(Cur(af).GetCatItemList("KEY")).categoryName);
                TestUi.AnswerMessageBoxes(() => Click(af, "_btSave"));
                string text = File.ReadAllText(Cur(af).fileName);
                Assert.Contains("KEY_NUM=1\r\n", text);
                // The file holds exactly one key section, matching KEY_NUM=1.
                Assert.Single(Regex.Matches(text, @"\[KEY\d+\]"));
            });
        }

        [Fact]
        public void SaveWritesOwnValuesAndKeepsBackupAndSaveAsWritesNewFile()
        {
            string kbd = TestUi.MakeSkin(), a = Path.Combine(kbd, "a.ini"), c = Path.Combine(kbd, "c.ini");
            string original = File.ReadAllText(a);
            Run("a.ini", (form, af) =>
            {
                Choose(af.refLbCategory, "PANEL");
                Cell(af.dgAttrList, "SIZE").Value = "320,130";
                // Save shows exactly one message box.
                Assert.Single(TestUi.AnswerMessageBoxes(() => Click(af, "_btSave")));
                TestUi.AnswerMessageBoxes(() => TestUi.AnswerFileDialogs(() => Click(af, "_btSaveAs"), c));
            }, kbd);
            string text = File.ReadAllText(a);
            // The backup holds the file as it was before the save.
            Assert.Equal(original, File.ReadAllText(a + ".bak"));
            // Only SIZE changed; a.ini's other PANEL values keep their order.
            Assert.Contains("[PANEL]\r\nSIZE=320,130\r\nBACK_STYLE=2\r\nFORE_STYLE=3\r\nKEY_NUM=2\r\n\r\n", text);
            Assert.Contains("[KEY2]\r\nVIEW_RECT=60,40,40,30\r\nBACK_STYLE=1\r\nFORE_STYLE=3\r\nSHOW=B\r\n\r\n", text);
            Assert.Equal(text, File.ReadAllText(c));
            // Save As writes the same text as Save, but makes no backup for a file that did not
            // exist.
            Assert.False(File.Exists(c + ".bak"));
        }

        [Fact]
        public void AddedFileStartsFromDefaultsAndGenIni()
        {
            Run(null, (form, af) =>
            {
                // The handler is invoked directly, with a null sender.
                WhenShown<BiAddForm>(() => TestUi.Call(af, "OnBtAddFile_Click", null, EventArgs.Empty),
                    add => { add._edtFile.Text = "n.ini"; add._btOK.PerformClick(); });
                BiConfFileItem f = Cur(af);
                Assert.Contains(f, af.confMgr.confFileList);
                // The new file is listed but does not exist on disk until it is saved.
                Assert.False(File.Exists(f.fileName));
                // PANEL belongs to the sub-file while its SIZE comes from gen.ini (eGen), whereas
                // LIST.POS stays [None] despite gen.ini's POS=0,0.
                Assert.Equal("n.ini KEY* eSubFile 300,120 eGen [None]", string.Join(" ", f, af.refLbCategory.Items[0], f.categoryList["PANEL"].belongTo,
                    Val(f, "PANEL", "SIZE"), f.categoryList["PANEL"].attrList["SIZE"].belongTo, Val(f, "LIST", "POS")));
            });
        }

        [Fact]
        public void GenIniCategoryMenuInheritsThenDeletes()
        {
            Run("b.ini", (form, af) =>
            {
                Choose(af.refLbCategory, "LIST");
                List<string> seen = new List<string>();
                for (int i = 0; i < 2; i++)
                {
                    // A right click on the category list opens the menu; its first item is clicked
                    // each time.
                    string item = ClickMenu(Kbd(form), "refLbCategory_MouseClick", af.refLbCategory, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
                    seen.Add(item + " " + Val(Cur(af), "LIST", "POS") + " " + Cell(af.dgAttrList, "POS").Value + " " + Cur(af).categoryList["LIST"].belongTo);
                }
                // The first click copies gen.ini's LIST (POS 0,0, owned by the sub-file); the
                // second click's item removes it again, back to [None] and eDefualt.
                Assert.Equal(new[] { "从gen.in继承 0,0 0,0 eSubFile", "删除 [None] [None] eDefualt" }, seen);
                Assert.Equal("LIST", af.refLbCategory.SelectedItem.ToString());

                // a folder without gen.ini offers no menu
                string kbd = TestUi.MakeSkin();
                File.Delete(Path.Combine(kbd, "gen.ini"));
                af.SetConfDir(kbd);
                Choose(af.lbFileList, "b.ini");
                Choose(af.refLbCategory, "LIST");
                // Without gen.ini the call only has to return without error; no menu lookup
                // follows.
                TestUi.Call(Kbd(form), "refLbCategory_MouseClick", af.refLbCategory, new MouseEventArgs(MouseButtons.Right, 1, 5, 5, 0));
            });
        }

        [Fact]
        public void BatchEditorMovesCheckedKeys()
        {
            Run("a.ini", (form, af) =>
            {
                int col = af.dgvCats.Columns["VIEW_RECT"].Index;
                string item = null;
                // A right click on the VIEW_RECT header opens a menu whose first item opens the
                // batch editor.
                WhenShown<BiAttrBatchEditor>(() => item = ClickMenu(Kbd(form), "dgvCats_ColumnHeaderMouseClick", af.dgvCats,
                    new DataGridViewCellMouseEventArgs(col, -1, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0))), ed =>
                {
                    TestUi.Call(ed, "_gvKeys_CellClick", null, new DataGridViewCellEventArgs(0, 1));
                    // Mono draws a tick only for a bool true.
                    Assert.Equal(new object[] { true, false }, TestUi.Field<DataGridView>(ed, "_gvKeys").Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].FormattedValue));
                    // Sets the editor's "xm" field to 5; the result below is KEY1's x moved from
                    // 10 to 15.
                    TestUi.Field<Control>(ed, "_editPanel").Controls["xm"].Text = "5";
                    TestUi.Call(ed, "_btnOK_Click", null, EventArgs.Empty);
                    // OK applies the change; Cancel then closes the editor so the menu click
                    // returns.
                    TestUi.Call(ed, "_btnCancel_Click", null, EventArgs.Empty);
                });
                Assert.Equal("编辑 15,40,40,30 60,40,40,30", item + " " + Val(Cur(af), "KEY1", "VIEW_RECT") + " " + Val(Cur(af), "KEY2", "VIEW_RECT"));
                // The grid cell shows the new rect as well.
                Assert.Equal("15,40,40,30", af.dgvCats.Rows[0].Cells[col].Value);
            });
        }

        [Fact]
        public void CndDialogAddsIconRowAndRaisesIconNumAndSavesItsValues()
        {
            string result = null, file = null;
            using (MainForm form = new MainForm())
            {
                form.Show();
                // The menu handler first asks for a file type through BiAddForm, then opens an
                // AttrForm; the outer timer answers the first, the inner timer the second.
                WhenShown<BiAddForm>(() => WhenShown<AttrForm>(() => TestUi.Call(form, "OnEditConfMenu_Click", null, EventArgs.Empty), cnd =>
                {
                    cnd.SetConfDir(TestUi.MakeSkin());
                    Choose(cnd.lbFileList, "cand.cnd");
                    // Adding a row creates ICON2 and raises ICON_NUM from 1 to 2.
                    AddRow(cnd.dgvCats);
                    result = Val(Cur(cnd), "CAND", "ICON_NUM") + " " + string.Join(",", Cur(cnd).GetCatItemList("ICON").Select(i => i.categoryName));
                    cnd.dgvCats.Rows[1].Cells["PERSIST"].Value = "1";
                    cnd.dgvCats.Rows[1].Cells["POS"].Value = "70,2";
                    TestUi.AnswerMessageBoxes(() => Click(cnd, "_btSave"));
                    file = Cur(cnd).fileName;
                    // Closing the editor lets the menu handler, and both WhenShown calls, return.
                    cnd.Close();
                }), add => { Assert.Equal(".cnd", add._cbCategoryList.Text); add._btOK.PerformClick(); });
            }
            Assert.Equal("2 ICON1,ICON2", result);
            Assert.Contains("[ICON2]\r\nPERSIST=1\r\nPOS=70,2\r\n", File.ReadAllText(file));
        }

        [Fact]
        public void ReaderKeepsCommentsAsDescriptionsAndReportsBadLines()
        {
            string file = Path.Combine(TestUi.TempDir(), "r.ini");
            // The file has a value before any section, comments, padded text around K, a value
            // containing '=', a line whose separator is not an ASCII '=', and a repeated K.
            File.WriteAllText(file, "Z=0\r\n; c\r\n[A]\r\n K = 1 \r\n;d\r\nL=x=y\r\nM\uFF1D2\r\nK=3\r\n");
            BiConfMainKeyList list = null;
            // Load reports two of the lines through message boxes.
            Assert.Equal(2, TestUi.AnswerMessageBoxes(() => list = BiConfReader.Load(file)).Count);
            BiConfAttrSubKeyList keys = Assert.Single(list).Value;
            // A comment is kept as the description of the entry after it; K is trimmed and keeps
            // its first value 1, and L's value is split at the first '=' only.
            Assert.Equal("; c K L 1 ;d x=y", string.Join(" ", keys.strDesc, string.Join(" ", keys.Keys), keys["K"].strVal, keys["L"].strDesc, keys["L"].strVal));
        }

        [Fact]
        public void FileOwnsOnlyItsValuesWhileGenIniFillsTheCategoriesItOwns()
        {
            string kbd = TestUi.MakeSkin(), saved = Path.Combine(kbd, "s.ini");
            // Type info and the gen.ini list are static and shared, so they are set before the
            // file item is made.
            BiConfMgr.IniTypeInfo();
            BiConfFileItem.genIniMainKeyList = BiConfReader.Load(Path.Combine(kbd, "gen.ini"));
            // Appends an invalid POS_TYPE to b.ini's last section, KEY1.
            File.AppendAllText(Path.Combine(kbd, "b.ini"), "POS_TYPE=x\r\n");
            BiConfFileItem b = new BiConfFileItem(null) { fileName = Path.Combine(kbd, "b.ini") };
            b.LoadConfFile();
            // POS_TYPE=x is dropped, BACK_STYLE is filled from gen.ini, and LIST stays unfilled.
            Assert.Equal("[None] 1 2 eGen [None] eDefualt", string.Join(" ", Val(b, "KEY1", "POS_TYPE"), Val(b, "PANEL", "KEY_NUM"), Val(b, "PANEL", "BACK_STYLE"),
                b.categoryList["PANEL"].attrList["BACK_STYLE"].belongTo, Val(b, "LIST", "POS"), b.categoryList["LIST"].belongTo));
            TestUi.AnswerMessageBoxes(() => b.Save(saved, BiOperationProxy.CreateOpProxy(".ini")));
            // Only b.ini's own valid values are written; the leading byte order mark is trimmed
            // before comparing.
            Assert.Equal("[PANEL]\r\nSIZE=300,120\r\nKEY_NUM=1\r\n\r\n[KEY1]\r\nVIEW_RECT=10,10,40,30\r\nSHOW=C\r\n\r\n", File.ReadAllText(saved).TrimStart('\uFEFF'));
        }

        [Fact]
        public void AttributesKeepOnlyValuesOfTheirShape()
        {
            // Each case holds a type name, a value that fits it and one that does not.
            var cases = new[] { new[] { "int", "12", "x" }, new[] { "point", "1,2", "1,2,3" }, new[] { "rect", "1,2,3,4", "1,2,x,4" },
                new[] { "scale", "1,1,1,1,1", "1,1" }, new[] { "color", "FF00FF", "zz" }, new[] { "style", "3:STYLE3", "x" } };
            foreach (string[] c in cases)
            {
                // "e" plus the name is parsed ignoring case, so "rect" gives eRect.
                BiType type = (BiType)Enum.Parse(typeof(BiType), "e" + c[0], true);
                BiAttrType attr = BiAttrType.CreateAttr(new BiXmlAttrItem { strAttrName = "X", dataType = type }, null);
                Assert.Equal(type == BiType.eStyle ? "-1:[None]" : "[None]", attr.ToRawString());
                attr.Value = c[1];
                Assert.Throws<ArgumentException>(() => attr.Value = c[2]);
                // A rejected value leaves the earlier one; a style's raw form keeps only the
                // number before ':', so "3:STYLE3" reads back as "3".
                Assert.Equal(c[1].Split(':')[0], attr.ToRawString());
            }
        }
    }
}
