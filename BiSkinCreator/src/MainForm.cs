/*
 * Runs the application's main window. The constructor embeds an attribute form for ".ini" files
 * and a keyboard form side by side in two bordered panels, links both to one ".ini" operation
 * proxy, and sizes the window to fit the embedded forms. Two SizeChanged handlers then keep the
 * panels filling the window: the keyboard panel follows the window, and the attribute panel
 * follows the keyboard panel. Menu items open cached modal tool dialogs, or a standalone attribute
 * editor for another configuration type. AttrForm adds to the base attribute form a lazily built
 * CSS editor dialog that can edit styles but not add or delete them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BiSkinCreatorLib;

namespace BiSkinCreator
{
    public class MainForm : Form
    {
        private IContainer components;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem mstripTool;
        private ToolStripMenuItem mitemExit;
        private ToolStripMenuItem mstripWindows;
        private ToolStripMenuItem mitemImgPacker;
        private ToolStripMenuItem mitemCssEditor;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem mstripHelp;
        private ToolStripMenuItem mitemAbout;
        private BiPanContainer _panAttr;
        private ToolStripMenuItem _editConfMenu;
        private BiPanContainer _panKeypoard;

        /// <summary>
        /// Set by the constructor to the instance being built, so it refers to the most recently
        /// constructed main window.
        /// </summary>
        public static MainForm mainForm;

        /// <summary>
        /// Cached dialog instances, reused on each menu click until ChildCloseNotify clears them.
        /// </summary>
        ImgPackerForm imgPackerForm;
		CssEditorForm cssEditorForm;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel sizes and client size set here are starting values; the constructor replaces
        /// them once the embedded forms have been measured.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
            this.menuStrip1 = new MenuStrip();
            this.mstripTool = new ToolStripMenuItem();
            this.mitemExit = new ToolStripMenuItem();
            this.mstripWindows = new ToolStripMenuItem();
            this.mitemImgPacker = new ToolStripMenuItem();
            this.mitemCssEditor = new ToolStripMenuItem();
            this._editConfMenu = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.mstripHelp = new ToolStripMenuItem();
            this.mitemAbout = new ToolStripMenuItem();
            this._panAttr = new BiPanContainer();
            this._panKeypoard = new BiPanContainer();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new ToolStripItem[] {
                this.mstripTool,
                this.mstripWindows,
                this.mstripHelp});
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(1249, 25);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mstripTool
            // 
            this.mstripTool.DropDownItems.AddRange(new ToolStripItem[] {
                this.mitemExit});
            this.mstripTool.Name = "mstripTool";
            this.mstripTool.Size = new Size(59, 21);
            this.mstripTool.Text = "工具(&T)";
            // 
            // mitemExit
            // 
            this.mitemExit.Name = "mitemExit";
            this.mitemExit.Size = new Size(116, 22);
            this.mitemExit.Text = "退出(&X)";
            this.mitemExit.Click += new EventHandler(this.mitemExit_Click);
            // 
            // mstripWindows
            // 
            this.mstripWindows.DropDownItems.AddRange(new ToolStripItem[] {
                this.mitemImgPacker,
                this.mitemCssEditor,
                this._editConfMenu,
                this.toolStripMenuItem1});
            this.mstripWindows.Name = "mstripWindows";
            this.mstripWindows.Size = new Size(64, 21);
            this.mstripWindows.Text = "窗口(&W)";
            // 
            // mitemImgPacker
            // 
            this.mitemImgPacker.Name = "mitemImgPacker";
            this.mitemImgPacker.Size = new Size(152, 22);
            this.mitemImgPacker.Text = "图片合并(&C)";
            this.mitemImgPacker.Click += new EventHandler(this.mitemImgPacker_Click);
            // 
            // mitemCssEditor
            // 
            this.mitemCssEditor.Name = "mitemCssEditor";
            this.mitemCssEditor.Size = new Size(152, 22);
            this.mitemCssEditor.Text = "CSS 编辑(&E)";
            this.mitemCssEditor.Click += new EventHandler(this.mitemCssEditor_Click);
            // 
            // _editConfMenu
            // 
            this._editConfMenu.Name = "_editConfMenu";
            this._editConfMenu.Size = new Size(152, 22);
            this._editConfMenu.Text = "编辑配置文件";
            this._editConfMenu.Click += new EventHandler(this.OnEditConfMenu_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new Size(149, 6);
            // 
            // mstripHelp
            // 
            this.mstripHelp.DropDownItems.AddRange(new ToolStripItem[] {
                this.mitemAbout});
            this.mstripHelp.Name = "mstripHelp";
            this.mstripHelp.Size = new Size(61, 21);
            this.mstripHelp.Text = "帮助(&H)";
            // 
            // mitemAbout
            // 
            this.mitemAbout.Name = "mitemAbout";
            this.mitemAbout.Size = new Size(152, 22);
            this.mitemAbout.Text = "关于(&A)";
            this.mitemAbout.Click += new EventHandler(this.mitemAbout_Click);
            // 
            // _panAttr
            // 
            this._panAttr.BorderStyle = BorderStyle.FixedSingle;
            this._panAttr.Location = new Point(12, 28);
            this._panAttr.Name = "_panAttr";
            this._panAttr.Size = new Size(533, 716);
            this._panAttr.TabIndex = 1;
            // 
            // _panKeypoard
            // 
            this._panKeypoard.BorderStyle = BorderStyle.FixedSingle;
            this._panKeypoard.Location = new Point(547, 28);
            this._panKeypoard.Name = "_panKeypoard";
            this._panKeypoard.Size = new Size(690, 716);
            this._panKeypoard.TabIndex = 2;
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(1249, 753);
            this.Controls.Add(this._panKeypoard);
            this.Controls.Add(this._panAttr);
            this.Controls.Add(this.menuStrip1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "BiSkinCreator";
            this.WindowState = FormWindowState.Maximized;
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void InitializeOtherControls()
        {
        }

        public MainForm()
        {
            InitializeComponent();
            InitializeOtherControls();

            mainForm = this;

            BiConfMgr.IniTypeInfo();

            // A form must have TopLevel set to false before it can be added to another control's
            // Controls collection; otherwise WinForms throws.
            BiAttrForm attrForm = new AttrForm(".ini");
            attrForm.TopLevel = false;
            attrForm.FormBorderStyle = FormBorderStyle.None;
            attrForm.Show();
            // The host panel takes the embedded form's own designed size, so the layout below is
            // driven by the forms rather than by the designer values.
            _panAttr.Size = attrForm.Size;

            BiKeyboardForm keyForm = new BiKeyboardForm();
            keyForm.TopLevel = false;
            keyForm.FormBorderStyle = FormBorderStyle.None;
            keyForm.Show();
            _panKeypoard.Size = keyForm.Size;

            // A direct cast, so this throws if the factory returns any other proxy type for
            // ".ini". The proxy and the attribute form reference each other after the next three
            // lines.
            BiIniOPProxy opProxy = (BiIniOPProxy)BiOperationProxy.CreateOpProxy(".ini");
            opProxy.attrForm = attrForm;
            opProxy.keyboardForm = keyForm;
            attrForm.refOpProxy = opProxy;

            // Both panels take the taller of the two heights so their bottom edges line up.
            int height = Math.Max(this._panAttr.Size.Height, this._panKeypoard.Size.Height);
            this._panAttr.Height = height;
            this._panKeypoard.Height = height;
            Rectangle rc = this._panKeypoard.Bounds;
            // The keyboard panel is moved to start one pixel right of the attribute panel's right
            // edge.
            rc.X = this._panAttr.Bounds.X + this._panAttr.Bounds.Width + 1;
            rc.Height = this._panAttr.Bounds.Height;
            this._panKeypoard.Bounds = rc;

            Size size = new Size();
            // Adds a 10 pixel margin on the right and at the bottom. Example: attribute panel at
            // (12, 28), 533 wide and 716 high, keyboard panel 690 wide gives a client area of
            // 533+690+12+10 = 1245 by 716+28+10 = 754.
            size.Width = this._panAttr.Size.Width + this._panKeypoard.Size.Width + this._panAttr.Bounds.X+10;
            size.Height = this._panAttr.Size.Height + this._panAttr.Bounds.Y + 10;
            this.ClientSize = size;
		    // Size includes the border and caption, so the window can't be shrunk below the layout
		    // just computed.
		    this.MinimumSize = this.Size;

            this._panAttr.Controls.Add(attrForm);
            this._panKeypoard.Controls.Add(keyForm);

            bool[] rightBoards = new bool[8] { false, false, false, true, false, false, false, false };
            BiBoundControl boundControl = new BiBoundControl(_panKeypoard, rightBoards, true);
            boundControl.ShowHandlesAndSelect(true);

            // The handlers are attached only after the initial layout, so the resizing above does
            // not run them.
            this._panKeypoard.SizeChanged += new EventHandler(_panKeypoard_SizeChanged);
            this.SizeChanged += new EventHandler(MainForm_SizeChanged);
        }

		private void _panKeypoard_SizeChanged(object sender, EventArgs e)
		{
			// The attribute panel copies the keyboard panel's height and stretches to 10 pixels
			// short of its left edge; for a keyboard panel with Left 547, the width becomes 537.
			this._panAttr.Height = this._panKeypoard.Height;
			this._panAttr.Width = this._panKeypoard.Left - 10;
		}

		private void MainForm_SizeChanged(object sender, EventArgs e)
		{
			// Setting the keyboard panel's height or width raises its SizeChanged, which re-enters
			// _panKeypoard_SizeChanged and resizes the attribute panel in turn. Example: a 1249 by
			// 753 client area with the attribute panel at (12, 28) and 533 wide gives a height of
			// 753-28-10 = 715 and a width of 1249-533-12-10 = 694.
			int height = this.ClientSize.Height - this._panAttr.Bounds.Y - 10;
			this._panKeypoard.Height = height;
			int width = this.ClientSize.Width - this._panAttr.Size.Width - this._panAttr.Bounds.X - 10;
			this._panKeypoard.Width = width;
		}

		/// <summary>
		/// Drops the cached reference for whichever tool dialog was closed, so the next menu click
		/// builds a new one; any other form is ignored.
		/// </summary>
		public void ChildCloseNotify(Form form)
        {
			if (form == imgPackerForm) {
				imgPackerForm = null;
				return;
			}

			if (form == cssEditorForm) {
				cssEditorForm = null;
				return;
			}
        }

        private void mitemExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        #region 动态窗口
		/// <summary>
		/// Creates the dialog only on first use. A form shown with ShowDialog is hidden rather than
		/// disposed when it closes, so the cached instance can be shown again with its state
		/// intact.
		/// </summary>
		void ShowImgPackerForm()
		{
			if (imgPackerForm == null) {
				imgPackerForm = new ImgPackerForm();
			}

			imgPackerForm.ShowDialog();
		}

		void ShowCssEditorForm()
		{
			if (cssEditorForm == null) {
				cssEditorForm = new CssEditorForm();
			}

			cssEditorForm.ShowDialog();
		}
        #endregion

        private void mitemImgPacker_Click(object sender, EventArgs e)
        {
            ShowImgPackerForm();
        }

		private void mitemCssEditor_Click(object sender, EventArgs e)
		{
			ShowCssEditorForm();
		}
        
        private void mitemAbout_Click(object sender, EventArgs e)
        {
            MessageBox.Show(this, "BiSkinCreator " + Properties.Resources.APP_VERSION, "关于BiSkinCreator", MessageBoxButtons.OK);
        }

        /// <summary>
        /// Offers each configuration extension other than .ini, .til and .css, then opens a modal
        /// attribute editor for the one the user picks. Every exit path disposes the forms it
        /// created.
        /// </summary>
        private void OnEditConfMenu_Click(object sender, EventArgs e)
        {
            BiAddForm addForm = new BiAddForm();
            addForm._edtFile.Visible = false;
            foreach (BiXmlFileItem fileItem in BiConfMgr.xmlFileList)
            {
                if (fileItem._strExt != ".ini" && fileItem._strExt != ".til" && fileItem._strExt != ".css")
                {
                    addForm._cbCategoryList.Items.Add(fileItem._strExt);
                }
            }

            // With no eligible extension, the picker dialog is never shown.
            if (addForm._cbCategoryList.Items.Count < 1)
            {
                MessageBox.Show("没有可用的配置文件信息");
                addForm.Dispose();
                return;
            }

            addForm._cbCategoryList.SelectedIndex = 0;
            // A drop-down list stops free text entry, so SelectedIndex stays a valid index that
            // was set to the first entry above.
            addForm._cbCategoryList.DropDownStyle = ComboBoxStyle.DropDownList;
            if (addForm.ShowDialog() != DialogResult.OK)
            {
                addForm.Dispose();
                return;
            }

            // The choice is read before Dispose, while the combo box is still usable.
            string strCategory = addForm._cbCategoryList.Items[addForm._cbCategoryList.SelectedIndex].ToString();
            addForm.Dispose();

            AttrForm attrForm = new AttrForm(strCategory);
            // The CSS button is hidden here, and this editor gets its own proxy for the chosen
            // extension instead of the ".ini" proxy built in the constructor.
            attrForm.btEditCss.Visible = false;

            attrForm.refOpProxy = BiOperationProxy.CreateOpProxy(strCategory);

            attrForm.ShowDialog();
            attrForm.Dispose();
        }
		    
    }


    /// <summary>
    /// An attribute form whose CSS button opens a CssEditorForm bound to this form's image and
    /// style data.
    /// </summary>
    public class AttrForm : BiAttrForm
    {
        private CssEditorForm _cssEditorForm;

        /// <summary>
        /// Only this constructor makes the CSS button visible; the file-based constructor leaves
        /// its visibility to the base class.
        /// </summary>
        public AttrForm(String strExt) : base(strExt)
        {
            InitEvents();
            this._btEditCss.Visible = true;
        }

        public AttrForm(String strFile, String strCssFile) : base(strFile, strCssFile)
        {
            InitEvents();
        }

        public Button btEditCss
        {
            get { return _btEditCss; }
        }

        private void InitEvents()
        {
            _btEditCss.Click += new EventHandler(_btEditCss_Click);
        }

		private void _cssEditorForm_FormClosed(object sender, FormClosedEventArgs e)
		{
			_cssEditorForm = null;
		}

        private void ShowCssEditorForm()
        {
            // The editor is built once and reused until its FormClosed handler clears the field,
            // so each reopening after a close starts from a fresh editor.
            if (_cssEditorForm == null) 
			{
				_cssEditorForm = new CssEditorForm();
                _cssEditorForm.attrForm = this;
				// 窗口关闭时，将_cssEditorForm指针置为null, 等待再次打开
				_cssEditorForm.FormClosed += new FormClosedEventHandler(_cssEditorForm_FormClosed);
				// 作为从属对话框，将新建、读取按钮置为不可用
				_cssEditorForm.btnLoadCssFile.Enabled = false;
				_cssEditorForm.btnNewCssFile.Enabled = false;
                // The editor is handed this form's image slices, packed images and style list
                // before LoadBiImgSliceInfo reads them.
                _cssEditorForm._dictBiImgSlice      = this.dictImgSlices;
                _cssEditorForm._dictImgPacked       = this.dictImages;
                _cssEditorForm._styleList = listStyles;
                // loadMode is true only while the slice info is loaded and is reset immediately
                // after.
                _cssEditorForm.loadMode = true;
                _cssEditorForm.LoadBiImgSliceInfo();
                _cssEditorForm.loadMode = false;
                // 只允许编辑style,不允许添加删除style
                _cssEditorForm.dataGridViewCssStyles.AllowUserToAddRows = false;
                _cssEditorForm.dataGridViewCssStyles.AllowUserToDeleteRows = false;
                // The three context menu items are looked up by name and disabled, so the style
                // grid can only edit existing styles, matching the row add/delete switches above.
                foreach (string strItem in new string[] { "menuItemCssNewCss", "menuItemCssAddStyle", "menuItemCssDeleteStyle" })
                {
                    _cssEditorForm.dataGridViewCssStyles.ContextMenuStrip.Items[strItem].Enabled = false;
                }

                _cssEditorForm.Text += "    此模式下只允许编辑style,不允许添加删除style!如果要添加删除style,请从菜单\"窗口\"->\"CSS编辑\" 打开此窗口";
			}
			_cssEditorForm.ShowDialog();
        }

        void _btEditCss_Click(object sender, EventArgs e)
        {
            // Does nothing until a style list exists, since the editor needs listStyles.
            if (listStyles == null) {
                return;
            }

            ShowCssEditorForm();
        }

        public void StyleUpdated()
        {
            // Skipped when no configuration file is loaded; otherwise the styles are applied again
            // and the selected file list entry is refreshed.
            if (_confMgr.confFileList.Count > 0) {
                base.UpdateStyle(listStyles);
                _lbFileList.UpdateInfo(_lbFileList.SelectedIndex);
            }
        }
    }

}
