using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BiSkinCreator
{
    /// <summary>
    /// A combo box cell whose box also takes a typed value that is not in its list.
    /// </summary>
    public class DataGridViewComboEditBoxCell : DataGridViewComboBoxCell
    {
        /// <summary>
        /// Switches the grid's combo editor to free text and wires a handler that marks the cell
        /// dirty while typing.
        /// </summary>
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            ComboBox comboBox = this.DataGridView.EditingControl as ComboBox;
            if (comboBox != null)
            {
                // The base editor is a list-only box, which cannot show or take text that is not
                // in Items.
                comboBox.DropDownStyle = ComboBoxStyle.DropDown;
                // Set after the style change, so a value outside the list still appears in the
                // box.
                comboBox.Text = initialFormattedValue as string;
                comboBox.TextChanged += comboBox_TextChanged;
            }
        }

        public override void DetachEditingControl()
        {
            // The grid reuses one editing control across cells, so the handler must come off here
            // or it keeps firing for this cell.
            ComboBox comboBox = this.DataGridView.EditingControl as ComboBox;
            if (comboBox != null)
                comboBox.TextChanged -= comboBox_TextChanged;
            base.DetachEditingControl();
        }

        // 输入文字也算修改，结束编辑时才会提交
        private void comboBox_TextChanged(object sender, EventArgs e)
        {
            if (this.DataGridView != null && this.DataGridView.IsCurrentCellInEditMode)
                this.DataGridView.NotifyCurrentCellDirty(true);
        }

        // 输入的值不在列表中时，先加入列表
        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            string text = formattedValue as string;
            // Added before the base parse, which rejects a value missing from Items and raises
            // DataError.
            if (!string.IsNullOrEmpty(text) && !this.Items.Contains(text))
                this.Items.Add(text);
            return base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }
    }
}
