/*
 * A form for editing a folder of configuration files against a stylesheet of key styles. Picking a
 * folder clears the form, stores the folder in the registry and fills the folder box. The folder
 * box's change handler finds the stylesheet and lists the files. The stylesheet box's change
 * handler then loads the styles into the style list and notifies the operation proxy. Resizing the
 * form moves the save buttons and the category grid. The category grid's own resize handler then
 * lays out the remaining controls, so the two resize handlers run as a chain.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;

namespace BiSkinCreatorLib
{
	/// <summary>配置文件属性编辑窗体。</summary> 
	public class BiAttrForm : Form
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label _labResDir;
		private System.Windows.Forms.TextBox _edtCssFileName;
		private System.Windows.Forms.ListBox _lbStyleList;
		private System.Windows.Forms.Label _labConfDir;
		private System.Windows.Forms.TextBox _edtConfDir;
		private System.Windows.Forms.Button _btSelectConfDir;
		private System.Windows.Forms.Label label1;
		
		/// <summary>文件列表。</summary> 
		protected BiFileListbox _lbFileList;
		
		/// <summary>类型列表。</summary> 
		protected BiCategoryListBox _lbCategoryList;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label _labCat;
		private BiAttrDataGridView _dgAttrList;
		private System.Windows.Forms.Button _btAddFile;
		private System.Windows.Forms.Button _btSave;
		private System.Windows.Forms.DataGridViewComboBoxColumn dataGridViewComboBoxColumn1;
		private System.Windows.Forms.Button _btSaveAs;
		private System.Windows.Forms.DataGridViewTextBoxColumn 属性;
		private System.Windows.Forms.DataGridViewTextBoxColumn 值;
		private System.Windows.Forms.Label _labPrevview;
		
		/// <summary>编辑按钮。</summary> 
		protected Button _btEditCss;
		
		/// <summary>Style编辑器列表。</summary> 
		BiCategoryDataGridView _dgvCats;
		
		/// <summary>Style列表。</summary> 
		private List<BiCssStyle> _listStyles;
		
		/// <summary>键盘的图片切片列表。</summary> 
		private Dictionary<string, List<BiImgSlice>> _dictImgSlices;
		
		/// <summary>键盘的图片列表。</summary> 
		private Dictionary<string, Image> _dictImages;
		
		/// <summary>操作代理。</summary> 
		protected BiOperationProxy _refOpProxy;
		
		/// <summary>Style名称的集合。</summary> 
		private Dictionary<string, string> _styleList;
		
		/// <summary>清理使用资源。
		/// <para>重载的方法。</para></summary> 
		/// <param name="disposing">若为<code>true</code> ,则释放掉托管资源；否则 仅释放非托管资源。</param>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
				      components.Dispose() ;
				}
			}
			base.Dispose( disposing );
		}

		#region 自动生成的代码
		
		/// <summary>初始化控件。</summary> 
		private void InitializeComponent()
		{
			this._labResDir = new System.Windows.Forms.Label();
			this._edtCssFileName = new System.Windows.Forms.TextBox();
			this._lbStyleList = new System.Windows.Forms.ListBox();
			this._labConfDir = new System.Windows.Forms.Label();
			this._edtConfDir = new System.Windows.Forms.TextBox();
			this._btSelectConfDir = new System.Windows.Forms.Button();
			this.label1 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this._labCat = new System.Windows.Forms.Label();
			this._btAddFile = new System.Windows.Forms.Button();
			this._btSave = new System.Windows.Forms.Button();
			this._btSaveAs = new System.Windows.Forms.Button();
			this._labPrevview = new System.Windows.Forms.Label();
			this._dgAttrList = new BiSkinCreatorLib.BiAttrDataGridView();
			this.属性 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.值 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this._lbCategoryList = new BiSkinCreatorLib.BiCategoryListBox();
			this._lbFileList = new BiSkinCreatorLib.BiFileListbox();
			this.dataGridViewComboBoxColumn1 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this._btEditCss = new System.Windows.Forms.Button();
			this._dgvCats = new BiSkinCreatorLib.BiCategoryDataGridView();
			((System.ComponentModel.ISupportInitialize)(this._dgAttrList)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._dgvCats)).BeginInit();
			this.SuspendLayout();
			// 
			// _labResDir
			// 
			this._labResDir.AutoSize = true;
			this._labResDir.Location = new System.Drawing.Point(11, 12);
			this._labResDir.Name = "_labResDir";
			this._labResDir.Size = new System.Drawing.Size(59, 12);
			this._labResDir.TabIndex = 0;
			this._labResDir.Text = "Style文件";
			// 
			// _edtCssFileName
			// 
			this._edtCssFileName.Location = new System.Drawing.Point(90, 8);
			this._edtCssFileName.Name = "_edtCssFileName";
			this._edtCssFileName.Size = new System.Drawing.Size(322, 21);
			this._edtCssFileName.TabIndex = 1;
			this._edtCssFileName.TextChanged += new System.EventHandler(this.OnEdtCssFileName_TextChanged);
			// 
			// _lbStyleList
			// 
			this._lbStyleList.FormattingEnabled = true;
			this._lbStyleList.ItemHeight = 12;
			this._lbStyleList.Location = new System.Drawing.Point(7, 91);
			this._lbStyleList.Name = "_lbStyleList";
			this._lbStyleList.Size = new System.Drawing.Size(143, 136);
			this._lbStyleList.TabIndex = 3;
			// 
			// _labConfDir
			// 
			this._labConfDir.AutoSize = true;
			this._labConfDir.Location = new System.Drawing.Point(10, 42);
			this._labConfDir.Name = "_labConfDir";
			this._labConfDir.Size = new System.Drawing.Size(77, 12);
			this._labConfDir.TabIndex = 4;
			this._labConfDir.Text = "配置文件目录";
			// 
			// _edtConfDir
			// 
			this._edtConfDir.Location = new System.Drawing.Point(93, 38);
			this._edtConfDir.Name = "_edtConfDir";
			this._edtConfDir.Size = new System.Drawing.Size(319, 21);
			this._edtConfDir.TabIndex = 5;
			this._edtConfDir.TextChanged += new System.EventHandler(this.OnEdtConfDir_TextChanged);
			// 
			// _btSelectConfDir
			// 
			this._btSelectConfDir.Location = new System.Drawing.Point(418, 37);
			this._btSelectConfDir.Name = "_btSelectConfDir";
			this._btSelectConfDir.Size = new System.Drawing.Size(89, 23);
			this._btSelectConfDir.TabIndex = 6;
			this._btSelectConfDir.Text = "选择目录...";
			this._btSelectConfDir.UseVisualStyleBackColor = true;
			this._btSelectConfDir.Click += new System.EventHandler(this.OnBtSelectConfDir_Click);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(9, 69);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 12);
			this.label1.TabIndex = 7;
			this.label1.Text = "Style列表:";
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(158, 69);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(83, 12);
			this.label2.TabIndex = 10;
			this.label2.Text = "配置文件列表:";
			// 
			// _labCat
			// 
			this._labCat.AutoSize = true;
			this._labCat.Location = new System.Drawing.Point(303, 69);
			this._labCat.Name = "_labCat";
			this._labCat.Size = new System.Drawing.Size(59, 12);
			this._labCat.TabIndex = 11;
			this._labCat.Text = "主键列表:";
			// 
			// _btAddFile
			// 
			this._btAddFile.Enabled = false;
			this._btAddFile.Location = new System.Drawing.Point(239, 64);
			this._btAddFile.Name = "_btAddFile";
			this._btAddFile.Size = new System.Drawing.Size(57, 23);
			this._btAddFile.TabIndex = 13;
			this._btAddFile.Text = "添加...";
			this._btAddFile.UseVisualStyleBackColor = true;
			this._btAddFile.Click += new System.EventHandler(this.OnBtAddFile_Click);
			// 
			// _btSave
			// 
			this._btSave.Location = new System.Drawing.Point(418, 649);
			this._btSave.Name = "_btSave";
			this._btSave.Size = new System.Drawing.Size(89, 23);
			this._btSave.TabIndex = 15;
			this._btSave.Text = "保存";
			this._btSave.UseVisualStyleBackColor = true;
			this._btSave.Click += new System.EventHandler(this._btSave_Click);
			// 
			// _btSaveAs
			// 
			this._btSaveAs.Location = new System.Drawing.Point(317, 649);
			this._btSaveAs.Name = "_btSaveAs";
			this._btSaveAs.Size = new System.Drawing.Size(75, 23);
			this._btSaveAs.TabIndex = 16;
			this._btSaveAs.Text = "另存为";
			this._btSaveAs.UseVisualStyleBackColor = true;
			this._btSaveAs.Click += new System.EventHandler(this._btSaveAs_Click);
			// 
			// _labPrevview
			// 
			this._labPrevview.BackColor = System.Drawing.SystemColors.Control;
			this._labPrevview.ForeColor = System.Drawing.Color.Black;
			this._labPrevview.Location = new System.Drawing.Point(6, 234);
			this._labPrevview.Name = "_labPrevview";
			this._labPrevview.Size = new System.Drawing.Size(144, 125);
			this._labPrevview.TabIndex = 17;
			// 
			// _dgAttrList
			// 
			this._dgAttrList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._dgAttrList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.属性,
            this.值});
			this._dgAttrList.Location = new System.Drawing.Point(8, 365);
			this._dgAttrList.Name = "_dgAttrList";
			this._dgAttrList.RowTemplate.Height = 23;
			this._dgAttrList.Size = new System.Drawing.Size(505, 278);
			this._dgAttrList.TabIndex = 12;
			// 
			// 属性
			// 
			this.属性.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.属性.HeaderText = "属性";
			this.属性.MinimumWidth = 70;
			this.属性.Name = "属性";
			this.属性.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.属性.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			this.属性.Width = 250;
			// 
			// 值
			// 
			this.值.HeaderText = "值";
			this.值.MinimumWidth = 200;
			this.值.Name = "值";
			this.值.Width = 200;
			// 
			// _lbCategoryList
			// 
			this._lbCategoryList.FormattingEnabled = true;
			this._lbCategoryList.ItemHeight = 12;
			this._lbCategoryList.Location = new System.Drawing.Point(299, 91);
			this._lbCategoryList.Name = "_lbCategoryList";
			this._lbCategoryList.Size = new System.Drawing.Size(213, 268);
			this._lbCategoryList.TabIndex = 9;
			// 
			// _lbFileList
			// 
			this._lbFileList.FormattingEnabled = true;
			this._lbFileList.ItemHeight = 12;
			this._lbFileList.Location = new System.Drawing.Point(156, 91);
			this._lbFileList.Name = "_lbFileList";
			this._lbFileList.Size = new System.Drawing.Size(140, 268);
			this._lbFileList.strFileType = null;
			this._lbFileList.TabIndex = 8;
			// 
			// dataGridViewComboBoxColumn1
			// 
			this.dataGridViewComboBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
			this.dataGridViewComboBoxColumn1.HeaderText = "属性";
			this.dataGridViewComboBoxColumn1.MinimumWidth = 250;
			this.dataGridViewComboBoxColumn1.Name = "dataGridViewComboBoxColumn1";
			this.dataGridViewComboBoxColumn1.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			this.dataGridViewComboBoxColumn1.Width = 250;
			// 
			// _btEditCss
			// 
			this._btEditCss.Enabled = false;
			this._btEditCss.Location = new System.Drawing.Point(71, 63);
			this._btEditCss.Name = "_btEditCss";
			this._btEditCss.Size = new System.Drawing.Size(81, 23);
			this._btEditCss.TabIndex = 18;
			this._btEditCss.Text = "编辑...";
			this._btEditCss.UseVisualStyleBackColor = true;
			// 
			// _dgvCats
			// 
			this._dgvCats.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._dgvCats.Location = new System.Drawing.Point(8, 365);
			this._dgvCats.Name = "_dgvCats";
			this._dgvCats.RowTemplate.Height = 23;
			this._dgvCats.Size = new System.Drawing.Size(504, 278);
			this._dgvCats.TabIndex = 19;
			// 
			// BiAttrForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(517, 678);
			this.Controls.Add(this._dgvCats);
			this.Controls.Add(this._btEditCss);
			this.Controls.Add(this._labPrevview);
			this.Controls.Add(this._btSaveAs);
			this.Controls.Add(this._btSave);
			this.Controls.Add(this._btAddFile);
			this.Controls.Add(this._dgAttrList);
			this.Controls.Add(this._labCat);
			this.Controls.Add(this.label2);
			this.Controls.Add(this._lbCategoryList);
			this.Controls.Add(this._lbFileList);
			this.Controls.Add(this.label1);
			this.Controls.Add(this._btSelectConfDir);
			this.Controls.Add(this._edtConfDir);
			this.Controls.Add(this._labConfDir);
			this.Controls.Add(this._lbStyleList);
			this.Controls.Add(this._edtCssFileName);
			this.Controls.Add(this._labResDir);
			this.Name = "BiAttrForm";
			this.Text = "BiAttrForm";
			((System.ComponentModel.ISupportInitialize)(this._dgAttrList)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._dgvCats)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		
		/// <summary>列表。</summary> 
		public List<BiCssStyle> listStyles
		{
			get{ return _listStyles; }
		}
		
		/// <summary>获取键盘的图片切片列表。</summary> 
		public Dictionary<string, List<BiImgSlice>> dictImgSlices
		{
			get{ return _dictImgSlices; }
		}
		
		/// <summary>获取键盘的图片列表。</summary> 
		public Dictionary<string, Image> dictImages
		{
			get{ return _dictImages; }
		}
		
		/// <summary>Style名称的集合。</summary> 
		public Dictionary<string, string> styleList
		{get{return _styleList;}}
		
		/// <summary>配置管理器。</summary> 
		public BiConfMgr confMgr
		{get{return _confMgr;}}
		
		/// <summary>Style文件名的文本编辑框。</summary> 
		public TextBox edtCssFileName
		{
			get{ return _edtCssFileName; }
		}

		/// <summary>
		/// Shows a hidden child form owned by the parent, or restores a minimised one, and then
		/// brings it to the front. A null form is ignored.
		/// </summary>
		public static void ShowChildForm(Form childForm, Form parent)
		{
			if(childForm == null) return;
			if( !childForm.Visible)
			{
				childForm.Show(parent);
			}
			else if(childForm.WindowState==FormWindowState.Minimized)
			{
				childForm.WindowState = FormWindowState.Normal;
			}
			childForm.BringToFront();
		}

		/// <summary>配置管理器类。</summary> 
		protected BiConfMgr _confMgr = new BiConfMgr();
		
		/// <summary>构造函数。</summary> 
		/// <param name="strExt">文件扩展名。</param> 
		protected BiAttrForm(string strExt)
		{
			// Only this constructor hooks form resizing and records the save button's margins. The
			// other constructor keeps the designer layout.
			this.InitControls();
			this._lbFileList.strFileType = strExt;
			this.SizeChanged += new EventHandler(BiAttrForm_SizeChanged);
			this._lbStyleList.SelectedIndexChanged += new System.EventHandler(this._lbStyleList_SelectedIndexChanged);
			this._labPrevview.Paint += new PaintEventHandler(this._labPrevview_Paint);
			this._dgvCats.SizeChanged += new System.EventHandler(this._dgvCats_SizeChanged);
			new BiBoundControl(_dgvCats, new bool[]{false,true,false,false,false,false,false,false}, false);
			// Stores the save button's margin from the bottom-right corner, so resizing can keep
			// that margin. With the designer layout (client 517x678, button at 418,649 sized
			// 89x23) the margins are 10 and 6.
			this._spaceW = ClientSize.Width - this._btSave.Bounds.Right;
			this._spaceH = ClientSize.Height - this._btSave.Bounds.Bottom;
		}

		private void _dgvCats_SizeChanged(object sender, System.EventArgs e)
		{
			if(_dgvCats == sender as BiCategoryDataGridView)
			{
				// The attribute grid and the category grid share the same bounds, so both always
				// occupy the same area.
				_dgAttrList.Bounds = _dgvCats.Bounds;
				Rectangle r = _edtCssFileName.Bounds;
				r.Width = _btSave.Right - r.X;
				_edtCssFileName.Bounds = r;
				 
				r = _btSelectConfDir.Bounds;
				r.X = _btSave.Right - r.Width;
				_btSelectConfDir.Bounds = r;
				 
				r = _edtConfDir.Bounds;
				r.Width = _btSelectConfDir.Left - r.X;
				_edtConfDir.Bounds = r;
				 
				r = _lbCategoryList.Bounds;
				r.Width = _btSave.Right - r.X;
				r.Height = _dgvCats.Top - r.Top;
				_lbCategoryList.Bounds = r;
				 
				r = _lbFileList.Bounds;
				r.Height = _lbCategoryList.Height;
				_lbFileList.Bounds = r;
				 
				r = _labPrevview.Bounds;
				// The preview sits with its bottom on the category list's bottom. The style list
				// then fills the space above it, leaving a 10 px gap.
				r.Y = _lbCategoryList.Bottom - r.Height;
				_labPrevview.Bounds = r;
				 
				r = _lbStyleList.Bounds;
				r.Height = _labPrevview.Top - r.Y - 10;
				_lbStyleList.Bounds = r;
			}
		}

		private void _labPrevview_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if(_lbStyleList.SelectedItem != null)
			{
				BiCssStyle cs = (BiCssStyle)_lbStyleList.SelectedItem;
				// The label is painted in its own coordinates, so the rectangle keeps the label's
				// size but starts at 0,0.
				Rectangle r = _labPrevview.Bounds;
				r.X = r.Y = 0;
				BiKeyLable.DrawStyle(r, e.Graphics, this, cs, true);
			}
		}

		private void _lbStyleList_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Refresh forces an immediate repaint, so the preview redraws the newly selected
			// style.
			_labPrevview.Refresh();
		}

		/// <summary>构造函数。</summary> 
		/// <param name="strFile">要编辑的文件名。</param> 
		/// <param name="strCssFile">主题风格文件名。</param> 
		protected BiAttrForm(string strFile, string strCssFile)
		{
			InitControls();
			// This constructor works on a fixed file and stylesheet, so folder selection is
			// disabled. Setting the stylesheet text here loads its styles through the text-changed
			// handler.
			this._btSelectConfDir.Enabled = false;
			this._lbFileList.strFileType = System.IO.Path.GetExtension(strFile);
			this._lbStyleList.SelectedIndexChanged += new System.EventHandler(this._lbStyleList_SelectedIndexChanged);
			this._labPrevview.Paint += new PaintEventHandler(this._labPrevview_Paint);
			this._edtCssFileName.Text = strCssFile;
		}
		
		/// <summary>获取操作代理。</summary> 
		public BiOperationProxy refOpProxy
		{
			get{ return _refOpProxy; }
			set{
				_refOpProxy = value;
				// The proxy is pushed into both grids, so they share one proxy with the form.
				_dgAttrList.refOpProxy = _refOpProxy;
				_dgvCats.refOpProxy = _refOpProxy;
			}
		}
		
		/// <summary>主键列表的列表框对象。</summary> 
		public BiCategoryListBox refLbCategory
		{
			get{ return _lbCategoryList; }
		}
		 
		/// <summary>设置资源路径。</summary> 
		/// <param name="strDir">资源目录。</param> 
		public void SetResDir(string strDir)
		{
			this._edtCssFileName.Text = strDir;
		}
		 
		/// <summary>设置配置文件路径。</summary> 
		/// <param name="strDir">配置文件目录。</param> 
		public void SetConfDir(string strDir)
		{
			this._edtConfDir.Text = strDir;
		}
		
		/// <summary>获取配置文件的属性列表表格。</summary> 
		public BiAttrDataGridView dgAttrList{
			get{ return _dgAttrList; }
		}
		
		/// <summary>Style编辑器列表。</summary> 
		public BiCategoryDataGridView dgvCats
		{
			get{return _dgvCats;}
		}
		 
		/// <summary>获取配置文件的列表框对象。</summary> 
		public BiFileListbox lbFileList
		{
			get{ return _lbFileList; }
		}
		 
		/// <summary>选择文件。</summary> 
		/// <param name="strDir">文件目录。</param> 
		private string SelectCssFile(string strDir)
		{
			// Returns null when the user cancels the dialog.
			string strResult = null;
			OpenFileDialog openDialog = new OpenFileDialog();
			if(strDir != null)
			{
				openDialog.InitialDirectory = strDir;
			}
			openDialog.CheckFileExists = true;
			openDialog.Filter = "键盘配置文件(*.css)|*.css";
			openDialog.Multiselect = false;
			if(DialogResult.OK == openDialog.ShowDialog(this))
			{
				strResult = openDialog.FileName;
			}
			return strResult;
		}
		 
		/// <summary>选择配置目录的按钮单击事件。</summary> 
		private void OnBtSelectConfDir_Click(object sender, EventArgs e)
		{
			string strLastConfDir = null;
			BiRegistry reg = new BiRegistry();
			// The dialog starts from the last folder saved under the CONF_DIR registry value.
			// SelectFolder writes the chosen folder back to that value.
			strLastConfDir = reg.GetRegistData( s_strRegConfDir );
			SelectFolder(_edtConfDir, strLastConfDir);
		}
		 
		/// <summary>清理。</summary> 
		private void Clean()
		{
			this._edtCssFileName.Text = "";
			this._edtConfDir.Text = "";
			this._lbFileList.Clean();
			this._lbStyleList.Items.Clear();
			// Dropping the style list makes OnBtAddFile_Click do nothing until styles are loaded
			// again.
			this._listStyles = null;
		}
		 
		/// <summary>选择目录。</summary> 
		/// <param name="edit">编辑所在的文本编辑框。</param> 
		/// <param name="strInitPath">初始目录。</param> 
		private void SelectFolder(TextBox edit, String strInitPath)
		{
			FolderBrowserDialog browFloderDlg = new FolderBrowserDialog();
			browFloderDlg.ShowNewFolderButton = true;
			if(strInitPath == null)
			{
				// With no saved folder, browsing starts from the application's start-up directory.
				strInitPath = Application.StartupPath;
			}
			browFloderDlg.SelectedPath = strInitPath;
			if(browFloderDlg.ShowDialog(this)!=DialogResult.OK)
			{
				// On cancel the form keeps its current folder and styles.
				return ;
			}
			//清理环境。
			Clean();
			// Setting the folder text runs OnEdtConfDir_TextChanged. That handler fills the
			// stylesheet box and the file list, which in turn loads the styles, all before the
			// buttons below are checked.
			edit.Text = browFloderDlg.SelectedPath ;
			BiRegistry reg = new BiRegistry();
			reg.WTRegEdit(s_strRegConfDir, browFloderDlg.SelectedPath );
			// Editing is enabled only when a stylesheet was found. Adding files also needs a
			// gen.ini in the folder when the file type contains ".ini".
			this._btEditCss.Enabled = File.Exists(this._edtCssFileName.Text);
			this._btAddFile.Enabled = _btEditCss.Enabled && 
				(this._lbFileList.strFileType.Contains(".ini")?File.Exists(GetGenIniFile(edit.Text)):true);
		}
		 
		/// <summary>Style文件的文本编辑框的文本更改事件。</summary> 
		private void OnEdtCssFileName_TextChanged(object sender, EventArgs e)
		{
			if(_edtCssFileName.Text.Length > 0)
			{
				LoadStyles(_edtCssFileName.Text);
			}
		}
		 
		/// <summary>配置文件目录的文本编辑框的文本更改事件。</summary> 
		private void OnEdtConfDir_TextChanged(object sender, EventArgs e)
		{
			if(_edtConfDir.Text.Length > 0)
			{
				// GetCssFilePath can show a file dialog when several stylesheets are present. The
				// returned path then triggers LoadStyles.
				_edtCssFileName.Text = this.GetCssFilePath(_edtConfDir.Text);
				_lbFileList.LoadConfFiles(_edtConfDir.Text);
			}
		}
		 
		/// <summary>加载Style。</summary> 
		/// <param name="strCssFile">Style文件名。</param> 
		private void LoadStyles(string strCssFile)
		{
			if(strCssFile.Length == 0)
			{
				return ;
			}
			// The three out parameters replace the style list, the image slices and the images
			// together.
			BiCssStyle.LoadStyles(
				strCssFile,
				true,
				out this._listStyles, 
				out _dictImgSlices, 
				out _dictImages);
			UpdateStyle(this._listStyles);
		}
		 
		/// <summary>更新Style资源。</summary> 
		public void UpdateStyle(List<BiCssStyle> lstStyles)
		{
			if(_styleList == null)
				this._styleList = new Dictionary<string,string>();
			// The map is rebuilt on every load. It begins with key "-1" for the default style,
			// followed by each style name minus its first five characters, used as both key and
			// value. Dictionary.Add throws on a repeated key.
			_styleList.Clear();
			this._lbStyleList.Items.Clear();
			this._styleList.Add( (-1).ToString(), BiAttrStyle.s_strDefStyle );
			foreach(BiCssStyle cs in _listStyles)
			{
				this._lbStyleList.Items.Add( cs );
				string strSymbol = cs.styleName.Substring(5);
				this._styleList.Add(strSymbol, strSymbol);
			}
			// Styles loaded before a proxy is set, as by the second constructor, tell no proxy.
			if(_refOpProxy != null)
				this._refOpProxy.OnStyleListChanged(this);
		}		

		/// <summary>添加文件的按钮单击事件。</summary> 
		private void OnBtAddFile_Click(object sender, EventArgs e)
		{
			// With no styles loaded, adding a file is ignored.
			if(_listStyles == null)
			{
				return ;
			}
			BiAddForm form = new BiAddForm();
			form._cbCategoryList.Visible = false;
			if( DialogResult.OK == form.ShowDialog(this))
			{
				if( form._edtFile.Text != "")
				{
					string strFileFull = form._edtFile.Text;
					if(_edtConfDir.Text != "")
					{
						// A relative name typed in the dialog is joined to the folder with a
						// backslash. For example, folder C:\k and name a.ini give C:\k\a.ini. An
						// empty name adds nothing.
						strFileFull = _edtConfDir.Text+"\\"+strFileFull;
					}
					_lbFileList.AddNewFile(strFileFull);
				}
			}
		}

		private void _btSave_Click(object sender, System.EventArgs e)
		{
			_lbFileList.Save();
		}
		
		/// <summary>初始化控件</summary> 
		private void InitControls()
		{
			InitializeComponent();
			// Both paths are read-only, so they change only through code and the folder dialog,
			// which keeps the load chain in step.
			this._edtCssFileName.ReadOnly = true;
			this._edtConfDir.ReadOnly = true;
		}
		 
		/// <summary>获取Style文件的路径。</summary> 
		/// <param name="strConfDir">配置文件目录。</param> 
		private string GetCssFilePath(string strConfDir)
		{
			string strResult = null;
			// The stylesheet is looked for in a "res" subfolder. Failing that, it is looked for in
			// a "res" folder beside this one. For example, C:\skin\conf first tries
			// C:\skin\conf\res. If that is missing, stripping two segments gives C:\skin, and
			// C:\skin\res is tried.
			strConfDir += "\\res";
			if(!Directory.Exists(strConfDir))
			{
				strConfDir = strConfDir.Substring(0, strConfDir.LastIndexOfAny(new char[] { '\\', '/' }));
				strConfDir = strConfDir.Substring(0, strConfDir.LastIndexOfAny(new char[] { '\\', '/' }));
				strConfDir += "\\res";
			}
			if(Directory.Exists(strConfDir))
			{
				string[] arrFiles = Directory.GetFiles(strConfDir, "*.css");
				// With exactly one stylesheet it is taken directly, and with several the user
				// chooses. With none, or no folder, the result is null.
				if(arrFiles.Length == 1)
				{
					strResult = arrFiles[0];
				}
				else if(arrFiles.Length > 0)
				{
					strResult = SelectCssFile(strConfDir);
				}
			}
			return strResult;
		}
		 
		/// <summary>获取gen.ini文件。</summary> 
		/// <param name="strFolder">文件所在文件夹。</param> 
		private string GetGenIniFile(string strFolder)
		{
			return strFolder+@"\gen.ini";
		}
		
		private int _spaceW;
		
		private int _spaceH;
		
		private void BiAttrForm_SizeChanged(object sender, EventArgs e)
		{
			Rectangle r = this._btSave.Bounds;
			
			// Keeps the save button at its recorded margins. For example, widening the client to
			// 617 gives X = 617 - 89 - 10 = 518.
			r.X = ClientSize.Width - r.Width - _spaceW;
			r.Y = ClientSize.Height - r.Height - _spaceH;
			this._btSave.Bounds = r;
			 
			r = this._btSaveAs.Bounds;
			Rectangle rr = this._btSave.Bounds;
			// Save-as sits 10 px left of save, on the same row.
			r.X = rr.X - r.Width - 10;
			r.Y = _btSave.Bounds.Y;
			this._btSaveAs.Bounds = r;
			
			r = this._dgvCats.Bounds;
			r.Width = this._btSave.Right - r.X;
			// The category grid stretches to save's right edge and stops 10 px above it. Its size
			// change then lays out the rest of the form.
			r.Height = this._btSave.Top - r.Y - 10;
			this._dgvCats.Bounds = r;
		}

		private void _btSaveAs_Click(object sender, System.EventArgs e)
		{
			_lbFileList.SaveAs();
		}
		
		/// <summary>注册表中配置目录。</summary> 
		private static string s_strRegConfDir = "CONF_DIR";
	}
}
