namespace BiSkinCreator
{
    partial class CssEditorForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CssEditorForm));
            this.dataGridViewCssStyles = new System.Windows.Forms.DataGridView();
            this.colStyleName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFontName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFontSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colFontWeight = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colClearType = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this.colNormalColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colHighLightColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBorderColor = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colBorderSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colNormalImg = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.colHighLightImg = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.contextMenuCssEditor = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.menuItemCssNewCss = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCssSaveCss = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCssDeleteStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemCssAddStyle = new System.Windows.Forms.ToolStripMenuItem();
            this.label1 = new System.Windows.Forms.Label();
            this.labelPreviewStyle = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnNewCssFile = new System.Windows.Forms.Button();
            this.btnLoadCssFile = new System.Windows.Forms.Button();
            this.btnSaveCssFile = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.textBoxPackedImgPath = new System.Windows.Forms.TextBox();
            this.btnBrowsePackedImg = new System.Windows.Forms.Button();
            this.listBoxSliceList = new System.Windows.Forms.ListBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            this.dataGridViewComboBoxColumn2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCssStyles)).BeginInit();
            this.contextMenuCssEditor.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridViewCssStyles
            // 
            this.dataGridViewCssStyles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridViewCssStyles.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewCssStyles.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colStyleName,
            this.colFontName,
            this.colFontSize,
            this.colFontWeight,
            this.colClearType,
            this.colNormalColor,
            this.colHighLightColor,
            this.colBorderColor,
            this.colBorderSize,
            this.colNormalImg,
            this.colHighLightImg});
            this.dataGridViewCssStyles.ContextMenuStrip = this.contextMenuCssEditor;
            this.dataGridViewCssStyles.Location = new System.Drawing.Point(273, 107);
            this.dataGridViewCssStyles.MultiSelect = false;
            this.dataGridViewCssStyles.Name = "dataGridViewCssStyles";
            this.dataGridViewCssStyles.RowTemplate.Height = 23;
            this.dataGridViewCssStyles.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridViewCssStyles.Size = new System.Drawing.Size(672, 411);
            this.dataGridViewCssStyles.TabIndex = 0;
            this.dataGridViewCssStyles.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridViewCssStyles_CellValueChanged);
            this.dataGridViewCssStyles.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewCssStyles_DataError);
            this.dataGridViewCssStyles.RowHeaderMouseDoubleClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this.dataGridViewCssStyles_RowHeaderMouseDoubleClick);
            this.dataGridViewCssStyles.RowsAdded += new System.Windows.Forms.DataGridViewRowsAddedEventHandler(this.dataGridViewCssStyles_RowsAdded);
            this.dataGridViewCssStyles.SelectionChanged += new System.EventHandler(this.dataGridViewCssStyles_SelectionChanged);
            this.dataGridViewCssStyles.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridViewCssStyles_UserAddedRow);
            // 
            // colStyleName
            // 
            this.colStyleName.HeaderText = "Style名称";
            this.colStyleName.Name = "colStyleName";
            this.colStyleName.Width = 80;
            // 
            // colFontName
            // 
            this.colFontName.HeaderText = "FONT_NAME";
            this.colFontName.Name = "colFontName";
            this.colFontName.Width = 80;
            // 
            // colFontSize
            // 
            this.colFontSize.HeaderText = "FONT_SIZE";
            this.colFontSize.Name = "colFontSize";
            this.colFontSize.Width = 80;
            // 
            // colFontWeight
            // 
            this.colFontWeight.HeaderText = "FONT_WEIGHT";
            this.colFontWeight.Name = "colFontWeight";
            this.colFontWeight.Width = 90;
            // 
            // colClearType
            // 
            this.colClearType.HeaderText = "FONT_CLEARTYPE";
            this.colClearType.Name = "colClearType";
            this.colClearType.Width = 60;
            // 
            // colNormalColor
            // 
            this.colNormalColor.HeaderText = "NM_COLOR";
            this.colNormalColor.Name = "colNormalColor";
            this.colNormalColor.Width = 110;
            // 
            // colHighLightColor
            // 
            this.colHighLightColor.HeaderText = "HL_COLOR";
            this.colHighLightColor.Name = "colHighLightColor";
            this.colHighLightColor.Width = 110;
            // 
            // colBorderColor
            // 
            this.colBorderColor.HeaderText = "BORDER_COLOR";
            this.colBorderColor.Name = "colBorderColor";
            this.colBorderColor.Width = 80;
            // 
            // colBorderSize
            // 
            this.colBorderSize.HeaderText = "BORDER_SIZE";
            this.colBorderSize.Name = "colBorderSize";
            // 
            // colNormalImg
            // 
            this.colNormalImg.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colNormalImg.HeaderText = "NM_IMG";
            this.colNormalImg.Name = "colNormalImg";
            this.colNormalImg.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // colHighLightImg
            // 
            this.colHighLightImg.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.colHighLightImg.HeaderText = "HL_IMG";
            this.colHighLightImg.Name = "colHighLightImg";
            this.colHighLightImg.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // contextMenuCssEditor
            // 
            this.contextMenuCssEditor.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuItemCssNewCss,
            this.menuItemCssSaveCss,
            this.menuItemCssDeleteStyle,
            this.menuItemCssAddStyle});
            this.contextMenuCssEditor.Name = "contextMenuCssEditor";
            this.contextMenuCssEditor.Size = new System.Drawing.Size(180, 92);
            // 
            // menuItemCssNewCss
            // 
            this.menuItemCssNewCss.Name = "menuItemCssNewCss";
            this.menuItemCssNewCss.Size = new System.Drawing.Size(179, 22);
            this.menuItemCssNewCss.Text = "新建css.css文件...";
            this.menuItemCssNewCss.Click += new System.EventHandler(this.menuItemCssNewCss_Click);
            // 
            // menuItemCssSaveCss
            // 
            this.menuItemCssSaveCss.Name = "menuItemCssSaveCss";
            this.menuItemCssSaveCss.Size = new System.Drawing.Size(179, 22);
            this.menuItemCssSaveCss.Text = "保存为css.css文件...";
            this.menuItemCssSaveCss.Click += new System.EventHandler(this.menuItemCssSaveCss_Click);
            // 
            // menuItemCssDeleteStyle
            // 
            this.menuItemCssDeleteStyle.Name = "menuItemCssDeleteStyle";
            this.menuItemCssDeleteStyle.Size = new System.Drawing.Size(179, 22);
            this.menuItemCssDeleteStyle.Text = "删除Style...";
            this.menuItemCssDeleteStyle.Click += new System.EventHandler(this.menuItemCssDeleteStyle_Click);
            // 
            // menuItemCssAddStyle
            // 
            this.menuItemCssAddStyle.Name = "menuItemCssAddStyle";
            this.menuItemCssAddStyle.Size = new System.Drawing.Size(179, 22);
            this.menuItemCssAddStyle.Text = "添加Style...";
            this.menuItemCssAddStyle.Click += new System.EventHandler(this.menuItemCssAddStyle_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(286, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(35, 12);
            this.label1.TabIndex = 2;
            this.label1.Text = "预览:";
            // 
            // labelPreviewStyle
            // 
            this.labelPreviewStyle.Location = new System.Drawing.Point(340, 20);
            this.labelPreviewStyle.Name = "labelPreviewStyle";
            this.labelPreviewStyle.Size = new System.Drawing.Size(180, 80);
            this.labelPreviewStyle.TabIndex = 3;
            this.labelPreviewStyle.Text = "";
            this.labelPreviewStyle.Paint += new System.Windows.Forms.PaintEventHandler(this.labelPreviewStyle_Paint);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.flowLayoutPanel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.flowLayoutPanel1.Controls.Add(this.btnNewCssFile);
            this.flowLayoutPanel1.Controls.Add(this.btnLoadCssFile);
            this.flowLayoutPanel1.Controls.Add(this.btnSaveCssFile);
            this.flowLayoutPanel1.Controls.Add(this.label3);
            this.flowLayoutPanel1.Controls.Add(this.textBoxPackedImgPath);
            this.flowLayoutPanel1.Controls.Add(this.btnBrowsePackedImg);
            this.flowLayoutPanel1.Controls.Add(this.listBoxSliceList);
            this.flowLayoutPanel1.Controls.Add(this.pictureBox1);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(8, 11);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(259, 507);
            this.flowLayoutPanel1.TabIndex = 4;
            // 
            // btnNewCssFile
            // 
            this.btnNewCssFile.Location = new System.Drawing.Point(3, 3);
            this.btnNewCssFile.Name = "btnNewCssFile";
            this.btnNewCssFile.Size = new System.Drawing.Size(75, 21);
            this.btnNewCssFile.TabIndex = 5;
            this.btnNewCssFile.Text = "新建css.css";
            this.btnNewCssFile.UseVisualStyleBackColor = true;
            this.btnNewCssFile.Click += new System.EventHandler(this.btnNewCssFile_Click);
            // 
            // btnLoadCssFile
            // 
            this.btnLoadCssFile.Location = new System.Drawing.Point(84, 3);
            this.btnLoadCssFile.Name = "btnLoadCssFile";
            this.btnLoadCssFile.Size = new System.Drawing.Size(75, 21);
            this.btnLoadCssFile.TabIndex = 5;
            this.btnLoadCssFile.Text = "加载css.css";
            this.btnLoadCssFile.UseVisualStyleBackColor = true;
            this.btnLoadCssFile.Click += new System.EventHandler(this.btnLoadCssFile_Click);
            // 
            // btnSaveCssFile
            // 
            this.btnSaveCssFile.Location = new System.Drawing.Point(165, 3);
            this.btnSaveCssFile.Name = "btnSaveCssFile";
            this.btnSaveCssFile.Size = new System.Drawing.Size(75, 21);
            this.btnSaveCssFile.TabIndex = 5;
            this.btnSaveCssFile.Text = "保存css.css";
            this.btnSaveCssFile.UseVisualStyleBackColor = true;
            this.btnSaveCssFile.Click += new System.EventHandler(this.btnSaveCssFile_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 27);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(107, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "加载图像切片文件:";
            // 
            // textBoxPackedImgPath
            // 
            this.textBoxPackedImgPath.Location = new System.Drawing.Point(3, 42);
            this.textBoxPackedImgPath.Name = "textBoxPackedImgPath";
            this.textBoxPackedImgPath.ReadOnly = true;
            this.textBoxPackedImgPath.Size = new System.Drawing.Size(174, 21);
            this.textBoxPackedImgPath.TabIndex = 1;
            // 
            // btnBrowsePackedImg
            // 
            this.btnBrowsePackedImg.Location = new System.Drawing.Point(183, 42);
            this.btnBrowsePackedImg.Name = "btnBrowsePackedImg";
            this.btnBrowsePackedImg.Size = new System.Drawing.Size(66, 21);
            this.btnBrowsePackedImg.TabIndex = 2;
            this.btnBrowsePackedImg.Text = "追加切片";
            this.btnBrowsePackedImg.UseVisualStyleBackColor = true;
            this.btnBrowsePackedImg.Click += new System.EventHandler(this.btnBrowsePackedImg_Click);
            // 
            // listBoxSliceList
            // 
            this.listBoxSliceList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listBoxSliceList.FormattingEnabled = true;
            this.listBoxSliceList.ItemHeight = 12;
            this.listBoxSliceList.Location = new System.Drawing.Point(3, 69);
            this.listBoxSliceList.Name = "listBoxSliceList";
            this.listBoxSliceList.Size = new System.Drawing.Size(245, 232);
            this.listBoxSliceList.TabIndex = 3;
            this.listBoxSliceList.SelectedIndexChanged += new System.EventHandler(this.listBoxSliceList_SelectedIndexChanged);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Location = new System.Drawing.Point(3, 307);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(245, 202);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // dataGridViewComboBoxColumn1
            // 
            this.dataGridViewComboBoxColumn1.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.dataGridViewComboBoxColumn1.HeaderText = "NM_IMG";
            this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
            this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // dataGridViewComboBoxColumn2
            // 
            this.dataGridViewComboBoxColumn2.DisplayStyle = System.Windows.Forms.DataGridViewComboBoxDisplayStyle.ComboBox;
            this.dataGridViewComboBoxColumn2.HeaderText = "HL_IMG";
            this.dataGridViewComboBoxColumn2.Name = "dataGridViewComboBoxColumn2";
            this.dataGridViewComboBoxColumn2.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            // 
            // CssEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(957, 529);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.dataGridViewCssStyles);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelPreviewStyle);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CssEditorForm";
            this.Text = "CssEditorForm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CssEditorForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewCssStyles)).EndInit();
            this.contextMenuCssEditor.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.DataGridView dataGridViewCssStyles;
        private System.Windows.Forms.ContextMenuStrip contextMenuCssEditor;
        private System.Windows.Forms.ToolStripMenuItem menuItemCssNewCss;
        private System.Windows.Forms.ToolStripMenuItem menuItemCssSaveCss;
        private System.Windows.Forms.ToolStripMenuItem menuItemCssDeleteStyle;
        private System.Windows.Forms.ToolStripMenuItem menuItemCssAddStyle;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelPreviewStyle;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxPackedImgPath;
        private System.Windows.Forms.Button btnBrowsePackedImg;
        private System.Windows.Forms.ListBox listBoxSliceList;
        private System.Windows.Forms.PictureBox pictureBox1;
        public System.Windows.Forms.Button btnNewCssFile;
        public System.Windows.Forms.Button btnLoadCssFile;
        private System.Windows.Forms.Button btnSaveCssFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn colStyleName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFontName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFontSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn colFontWeight;
        private System.Windows.Forms.DataGridViewCheckBoxColumn colClearType;
        private System.Windows.Forms.DataGridViewTextBoxColumn colNormalColor;
        private System.Windows.Forms.DataGridViewTextBoxColumn colHighLightColor;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBorderColor;
        private System.Windows.Forms.DataGridViewTextBoxColumn colBorderSize;
        private System.Windows.Forms.DataGridViewComboBoxColumn colNormalImg;
        private System.Windows.Forms.DataGridViewComboBoxColumn colHighLightImg;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
        private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn2;
    }
}
