/*
 * Defines a combo-box grid column whose constructor replaces the inherited cell template with a
 * DataGridViewComboEditBoxCell, so cells the column creates copy that template.
 */
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.ComponentModel;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
namespace BiSkinCreator
{
    public class DataGridViewComboEditBoxColumn : DataGridViewComboBoxColumn
    {
        public DataGridViewComboEditBoxColumn()
        {
            this.CellTemplate = new DataGridViewComboEditBoxCell();
        }
    } 
}
