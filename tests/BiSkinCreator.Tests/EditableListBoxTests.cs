/*
 * Checks in-place editing in BiEditableListBox by calling its protected handlers through
 * TestUi.Call instead of sending real input, inside a shown form so the edit box can become
 * visible.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BiSkinCreatorLib;
using Xunit;

namespace BiSkinCreator.Tests
{
    public class EditableListBoxTests
    {
        [Fact]
        public void DoubleClickOnEmptySpaceAddsAnItemThatEnterCommitsOrRemoves()
        {
            using (Form form = new Form())
            {
                BiEditableListBox list = new BiEditableListBox();
                form.Controls.Add(list);
                form.Show();
                TextBox edit = TestUi.Field<TextBox>(list, "_edtBox");

                // With nothing selected, a double click appends an item and opens the edit box on
                // it.
                TestUi.Call(list, "OnDoubleClick", EventArgs.Empty);
                Assert.Single(list.Items);
                Assert.True(edit.Visible);
                edit.Text = "abc";
                // Enter, passed as '\r', commits the typed text into the item and hides the box.
                TestUi.Call(list, "OnTextBoxKeyPress", edit, new KeyPressEventArgs('\r'));
                Assert.Equal("abc", list.Items[0]);
                Assert.False(edit.Visible);

                // With an item selected a double click adds nothing.
                TestUi.Call(list, "OnDoubleClick", EventArgs.Empty);
                Assert.Single(list.Items);

                // Clearing the selection lets a double click add again.
                list.SelectedIndex = -1;
                TestUi.Call(list, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(2, list.Items.Count);
                // Enter on text that was never typed removes the new item instead of keeping it.
                TestUi.Call(list, "OnTextBoxKeyPress", edit, new KeyPressEventArgs('\r'));
                Assert.Equal(new object[] { "abc" }, list.Items.Cast<object>());
            }
        }
    }
}
