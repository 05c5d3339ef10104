namespace BiSkinCreator
{
    partial class ImgPackerForm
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
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnAddImg = new System.Windows.Forms.Button();
            this.btnOpenTil = new System.Windows.Forms.Button();
            this.btnPack = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.dataGridViewSlices = new System.Windows.Forms.DataGridView();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colInnerRect = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colScale = new BiSkinCreator.DataGridViewComboEditBoxColumn();
            this.panelSheet = new System.Windows.Forms.Panel();
            this.pictureBoxSheet = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSlices)).BeginInit();
            this.panelSheet.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSheet)).BeginInit();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.Controls.Add(this.btnAddImg);
            this.flowLayoutPanel1.Controls.Add(this.btnOpenTil);
            this.flowLayoutPanel1.Controls.Add(this.btnPack);
            this.flowLayoutPanel1.Controls.Add(this.btnSave);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(884, 29);
            this.flowLayoutPanel1.TabIndex = 0;
            // 
            // btnAddImg
            // 
            this.btnAddImg.Location = new System.Drawing.Point(3, 3);
            this.btnAddImg.Name = "btnAddImg";
            this.btnAddImg.Size = new System.Drawing.Size(90, 23);
            this.btnAddImg.TabIndex = 0;
            this.btnAddImg.Text = "添加图片...";
            this.btnAddImg.UseVisualStyleBackColor = true;
            this.btnAddImg.Click += new System.EventHandler(this.btnAddImg_Click);
            // 
            // btnOpenTil
            // 
            this.btnOpenTil.Location = new System.Drawing.Point(99, 3);
            this.btnOpenTil.Name = "btnOpenTil";
            this.btnOpenTil.Size = new System.Drawing.Size(90, 23);
            this.btnOpenTil.TabIndex = 1;
            this.btnOpenTil.Text = "打开til...";
            this.btnOpenTil.UseVisualStyleBackColor = true;
            this.btnOpenTil.Click += new System.EventHandler(this.btnOpenTil_Click);
            // 
            // btnPack
            // 
            this.btnPack.Location = new System.Drawing.Point(195, 3);
            this.btnPack.Name = "btnPack";
            this.btnPack.Size = new System.Drawing.Size(90, 23);
            this.btnPack.TabIndex = 2;
            this.btnPack.Text = "合并";
            this.btnPack.UseVisualStyleBackColor = true;
            this.btnPack.Click += new System.EventHandler(this.btnPack_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(291, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 23);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "保存...";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // dataGridViewSlices
            // 
            this.dataGridViewSlices.AllowUserToAddRows = false;
            this.dataGridViewSlices.AllowUserToDeleteRows = false;
            this.dataGridViewSlices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridViewSlices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colName,
            this.colSize,
            this.colInnerRect,
            this.colScale});
            this.dataGridViewSlices.Dock = System.Windows.Forms.DockStyle.Left;
            this.dataGridViewSlices.Location = new System.Drawing.Point(0, 29);
            this.dataGridViewSlices.MultiSelect = false;
            this.dataGridViewSlices.Name = "dataGridViewSlices";
            this.dataGridViewSlices.RowTemplate.Height = 23;
            this.dataGridViewSlices.Size = new System.Drawing.Size(440, 532);
            this.dataGridViewSlices.TabIndex = 1;
            this.dataGridViewSlices.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGridViewSlices_DataError);
            // 
            // colName
            // 
            this.colName.HeaderText = "名称";
            this.colName.Name = "colName";
            this.colName.Width = 100;
            // 
            // colSize
            // 
            this.colSize.HeaderText = "大小";
            this.colSize.Name = "colSize";
            this.colSize.ReadOnly = true;
            this.colSize.Width = 70;
            // 
            // colInnerRect
            // 
            this.colInnerRect.HeaderText = "INNER_RECT";
            this.colInnerRect.Name = "colInnerRect";
            this.colInnerRect.Width = 100;
            // 
            // colScale
            // 
            this.colScale.HeaderText = "SCALE";
            this.colScale.Items.AddRange(new object[] {
            "0,0,0,0,0",
            "1,1,1,1,1",
            "0,1,0,1,1",
            "1,0,1,0,1"});
            this.colScale.Name = "colScale";
            this.colScale.Width = 110;
            // 
            // panelSheet
            // 
            this.panelSheet.AutoScroll = true;
            this.panelSheet.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelSheet.Controls.Add(this.pictureBoxSheet);
            this.panelSheet.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelSheet.Location = new System.Drawing.Point(440, 29);
            this.panelSheet.Name = "panelSheet";
            this.panelSheet.Size = new System.Drawing.Size(444, 532);
            this.panelSheet.TabIndex = 2;
            // 
            // pictureBoxSheet
            // 
            this.pictureBoxSheet.Location = new System.Drawing.Point(0, 0);
            this.pictureBoxSheet.Name = "pictureBoxSheet";
            this.pictureBoxSheet.Size = new System.Drawing.Size(100, 100);
            this.pictureBoxSheet.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBoxSheet.TabIndex = 0;
            this.pictureBoxSheet.TabStop = false;
            // 
            // ImgPackerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(884, 561);
            this.Controls.Add(this.panelSheet);
            this.Controls.Add(this.dataGridViewSlices);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Name = "ImgPackerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "图片合并";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ImgPackerForm_FormClosed);
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridViewSlices)).EndInit();
            this.panelSheet.ResumeLayout(false);
            this.panelSheet.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxSheet)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.Button btnAddImg;
        private System.Windows.Forms.Button btnOpenTil;
        private System.Windows.Forms.Button btnPack;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.DataGridView dataGridViewSlices;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn colInnerRect;
        private BiSkinCreator.DataGridViewComboEditBoxColumn colScale;
        private System.Windows.Forms.Panel panelSheet;
        private System.Windows.Forms.PictureBox pictureBoxSheet;
    }
}
