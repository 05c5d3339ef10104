using System.Windows.Forms;
using System.Drawing;
using System;

namespace BiSkinCreatorLib
{
    partial class BiAttrBatchEditor
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel _checkKeys;
        private Panel _attrPanel;
        private Button _btnOK;
        private Button _btnCancel;
        private Label _lblAttrName;
        private TableLayoutPanel _editPanel;
        private DataGridView _gvKeys;
        private CheckBox _headerCheckBox = new CheckBox();

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this._checkKeys = new System.Windows.Forms.TableLayoutPanel();
            this._attrPanel = new System.Windows.Forms.Panel();
            this._editPanel = new System.Windows.Forms.TableLayoutPanel();
            this._lblAttrName = new System.Windows.Forms.Label();
            this._btnCancel = new System.Windows.Forms.Button();
            this._btnOK = new System.Windows.Forms.Button();
            this._gvKeys = new System.Windows.Forms.DataGridView();
            this._attrPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gvKeys)).BeginInit();
            this.SuspendLayout();
            // 
            // _checkKeys
            // 
            this._checkKeys.AutoSize = true;
            this._checkKeys.ColumnCount = 5;
            this._checkKeys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._checkKeys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._checkKeys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._checkKeys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._checkKeys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._checkKeys.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._checkKeys.Dock = System.Windows.Forms.DockStyle.Top;
            this._checkKeys.Location = new System.Drawing.Point(0, 0);
            this._checkKeys.Name = "_checkKeys";
            this._checkKeys.RowCount = 1;
            this._checkKeys.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._checkKeys.Size = new System.Drawing.Size(542, 0);
            this._checkKeys.TabIndex = 0;
            // 
            // _attrPanel
            // 
            this._attrPanel.Controls.Add(this._editPanel);
            this._attrPanel.Controls.Add(this._lblAttrName);
            this._attrPanel.Controls.Add(this._btnCancel);
            this._attrPanel.Controls.Add(this._btnOK);
            this._attrPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this._attrPanel.Location = new System.Drawing.Point(215, 0);
            this._attrPanel.Name = "_attrPanel";
            this._attrPanel.Size = new System.Drawing.Size(327, 279);
            this._attrPanel.TabIndex = 2;
            // 
            // _editPanel
            // 
            this._editPanel.ColumnCount = 4;
            this._editPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._editPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._editPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._editPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._editPanel.Location = new System.Drawing.Point(46, 55);
            this._editPanel.Name = "_editPanel";
            this._editPanel.RowCount = 1;
            this._editPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._editPanel.Size = new System.Drawing.Size(221, 174);
            this._editPanel.TabIndex = 5;
            // 
            // _lblAttrName
            // 
            this._lblAttrName.AutoSize = true;
            this._lblAttrName.Location = new System.Drawing.Point(49, 27);
            this._lblAttrName.Name = "_lblAttrName";
            this._lblAttrName.Size = new System.Drawing.Size(41, 12);
            this._lblAttrName.TabIndex = 4;
            this._lblAttrName.Text = "label1";
            // 
            // _btnCancel
            // 
            this._btnCancel.Location = new System.Drawing.Point(192, 238);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(75, 23);
            this._btnCancel.TabIndex = 1;
            this._btnCancel.Text = "退  出";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _btnOK
            // 
            this._btnOK.Location = new System.Drawing.Point(59, 238);
            this._btnOK.Name = "_btnOK";
            this._btnOK.Size = new System.Drawing.Size(75, 23);
            this._btnOK.TabIndex = 0;
            this._btnOK.Text = "保  存";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this._btnOK_Click);
            // 
            // _gvKeys
            // 
            this._gvKeys.AllowUserToAddRows = false;
            this._gvKeys.AllowUserToDeleteRows = false;
            this._gvKeys.AllowUserToResizeColumns = false;
            this._gvKeys.AllowUserToResizeRows = false;
            this._gvKeys.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._gvKeys.Dock = System.Windows.Forms.DockStyle.Left;
            this._gvKeys.Location = new System.Drawing.Point(0, 0);
            this._gvKeys.Name = "_gvKeys";
            this._gvKeys.ReadOnly = true;
            this._gvKeys.RowTemplate.Height = 23;
            this._gvKeys.Size = new System.Drawing.Size(204, 279);
            this._gvKeys.TabIndex = 3;
            this._gvKeys.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this._gvKeys_CellPainting);
            // 
            // BiAttrBatchEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 279);
            this.Controls.Add(this._gvKeys);
            this.Controls.Add(this._attrPanel);
            this.Controls.Add(this._checkKeys);
            this.Name = "BiAttrBatchEditor";
            this.Text = "BiAttrBatchEditor";
            this._attrPanel.ResumeLayout(false);
            this._attrPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._gvKeys)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
