using System.Windows.Forms;

namespace BiSkinCreatorLib
{
    partial class BiAddForm
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        public TextBox _edtFile;
        public Button _btCancel;
        public Button _btOK;
        public ComboBox _cbCategoryList;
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
            this._edtFile = new System.Windows.Forms.TextBox();
            this._btCancel = new System.Windows.Forms.Button();
            this._btOK = new System.Windows.Forms.Button();
            this._cbCategoryList = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _edtFile
            // 
            this._edtFile.Location = new System.Drawing.Point(12, 17);
            this._edtFile.Name = "_edtFile";
            this._edtFile.Size = new System.Drawing.Size(189, 21);
            this._edtFile.TabIndex = 1;
            // 
            // _btCancel
            // 
            this._btCancel.Location = new System.Drawing.Point(12, 45);
            this._btCancel.Name = "_btCancel";
            this._btCancel.Size = new System.Drawing.Size(75, 23);
            this._btCancel.TabIndex = 2;
            this._btCancel.Text = "取消";
            this._btCancel.UseVisualStyleBackColor = true;
            this._btCancel.Click += new System.EventHandler(this._btCancel_Click);
            // 
            // _btOK
            // 
            this._btOK.Location = new System.Drawing.Point(126, 45);
            this._btOK.Name = "_btOK";
            this._btOK.Size = new System.Drawing.Size(75, 23);
            this._btOK.TabIndex = 3;
            this._btOK.Text = "确定";
            this._btOK.UseVisualStyleBackColor = true;
            this._btOK.Click += new System.EventHandler(this._btOK_Click);
            // 
            // _cbCategoryList
            // 
            this._cbCategoryList.FormattingEnabled = true;
            this._cbCategoryList.Location = new System.Drawing.Point(12, 18);
            this._cbCategoryList.Name = "_cbCategoryList";
            this._cbCategoryList.Size = new System.Drawing.Size(189, 20);
            this._cbCategoryList.TabIndex = 4;
            // 
            // BiAddForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(213, 90);
            this.Controls.Add(this._cbCategoryList);
            this.Controls.Add(this._btOK);
            this.Controls.Add(this._btCancel);
            this.Controls.Add(this._edtFile);
            this.Name = "BiAddForm";
            this.Text = "BiAddForm";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
