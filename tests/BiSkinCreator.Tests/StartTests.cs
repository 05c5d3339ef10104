/*
 * Checks that constructing MainForm, without showing it, registers it as MainForm.mainForm, loads
 * type info for .ini, .cnd and .pop files, and hosts both editors, with the keyboard panel to the
 * right of the attribute panel.
 */
using System.Windows.Forms;
using BiSkinCreatorLib;
using Xunit;

namespace BiSkinCreator.Tests
{
    public class StartTests
    {
        [Fact]
        public void MainFormStartsWithTypeInfoAndBothEditors()
        {
            using (MainForm form = new MainForm())
            {
                Assert.Same(form, MainForm.mainForm);
                Assert.NotNull(BiConfMgr.FindConfFile(".ini"));
                Assert.NotNull(BiConfMgr.FindConfFile(".cnd"));
                Assert.NotNull(BiConfMgr.FindConfFile(".pop"));
                BiPanContainer attrPanel = TestUi.Field<BiPanContainer>(form, "_panAttr");
                BiPanContainer keyPanel = TestUi.Field<BiPanContainer>(form, "_panKeypoard");
                Assert.IsAssignableFrom<BiAttrForm>(attrPanel.Controls[0]);
                Assert.IsType<BiKeyboardForm>(keyPanel.Controls[0]);
                // The attribute editor's file list starts on .ini files.
                Assert.Equal(".ini", ((BiAttrForm)attrPanel.Controls[0]).lbFileList.strFileType);
                Assert.True(keyPanel.Left > attrPanel.Right);
            }
        }
    }
}
