/*
 * Small modal dialog: OK and Cancel set the matching DialogResult and close it, and the caller
 * reads the public text box and combo box afterwards.
 */
using System;
using System.Windows.Forms;

namespace BiSkinCreatorLib
{
    public partial class BiAddForm : Form
    {
        public BiAddForm()
        {
            InitializeComponent();
        }

        private void _btOK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void _btCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
