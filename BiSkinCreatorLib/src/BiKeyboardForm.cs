/*
 * A form that hosts the keyboard preview container and keeps it in step with the attribute editor
 * reached through refOpProxy. When a file is selected, it rebuilds the keyboard and loads the
 * candidate-window layout file named by the CAND category. Cell edits refresh a single key for KEY
 * rows and rebuild everything otherwise. It also adds right-click menus: one on the category list
 * to inherit a category from gen.ini or reset it, and one on KEY grid column headers to batch-edit
 * one attribute across all keys. refOpProxy must be set before any of this, because attrForm reads
 * through it.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;

namespace BiSkinCreatorLib {
    public class BiKeyboardForm : Form {
        private System.ComponentModel.IContainer components = null;
        private BiKeyBoardCantainer _panKeyboards;

        protected BiConfFileItem _refFileItem;
        protected BiConfFileItem _candFileItem;

        protected BiIniOPProxy _refOpProxy;

        public BiKeyboardForm() {
            InitializeComponent();
            this.SizeChanged += new EventHandler(OnSizeChanged);
        }

        private void InitializeComponent() {
            this._panKeyboards = new BiKeyBoardCantainer();
            this.SuspendLayout();
            // 
            // _panKeyboards
            // 
            this._panKeyboards.BorderStyle = BorderStyle.FixedSingle;
            this._panKeyboards.Location = new Point(13, 12);
            this._panKeyboards.Name = "_panKeyboards";
            this._panKeyboards.Size = new Size(977, 670);
            this._panKeyboards.TabIndex = 2;
            // 
            // BiKeyboardForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(990, 681);
            this.Controls.Add(this._panKeyboards);
            this.Name = "BiKeyboardForm";
            this.Text = "BiKeyboardForm";
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Setting the proxy hooks this form's handlers onto its attribute form's grid and category
        /// list.
        /// </summary>
        public BiIniOPProxy refOpProxy {
            get { return _refOpProxy; }
            set { _refOpProxy = value;
            _refOpProxy.attrForm.dgvCats.ColumnHeaderMouseClick+=new DataGridViewCellMouseEventHandler(dgvCats_ColumnHeaderMouseClick);
            _refOpProxy.attrForm.refLbCategory .MouseDown+=new MouseEventHandler(refLbCategory_MouseClick);
            }
        }
        /// <summary>
        /// The first loaded config file whose lowercased name contains gen.ini, or null. It is
        /// searched again on each access.
        /// </summary>
        public BiConfFileItem GenFileItem {
            get {
                foreach (BiConfFileItem conf in this.attrForm.confMgr.confFileList) {
                    if (conf.fileName.ToLower().Contains("gen.ini"))
                        return conf;
                }
                return null;
            }
        }
	
        /// <summary>
        /// Runs on MouseDown. The gen.ini file is loaded on demand, and the category must exist
        /// there under the same name.
        /// </summary>
        private void refLbCategory_MouseClick(object sender,MouseEventArgs e){
            BiConfCategoryItem confCat = refOpProxy.attrForm.refLbCategory.SelectedItem as BiConfCategoryItem;
            // Only a right click on a selected category opens the menu, and only when gen.ini
            // exists and marks that category as belonging to a subfile.
            if (e.Button != MouseButtons.Right || confCat == null || this.GenFileItem == null) return;
            if (this.GenFileItem.categoryList == null) { this.GenFileItem.LoadConfFile(); }
            var genConfCat = this.GenFileItem.categoryList[confCat.categoryName];
            if (genConfCat.belongTo == BiBelongTo.eSubFile) {
                var menu = new ContextMenuStrip();
                // The single menu item either inherits the category from gen.ini, while it is
                // still default, or removes that link. OnLBCategoryMenuClick checks belongTo again
                // to decide which.
                if (confCat.belongTo == BiBelongTo.eDefualt)
                    menu.Items.Add("从gen.in继承");
                else
                    menu.Items.Add("删除");
                menu.Items[0].Click += OnLBCategoryMenuClick;
                menu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
        }
        private void OnLBCategoryMenuClick(object sender , EventArgs e)
        {
            BiConfCategoryItem confCat = refOpProxy.attrForm.refLbCategory.SelectedItem as BiConfCategoryItem;
            // Inheriting copies each gen.ini attribute's raw value into the attribute of the same
            // name here, which must exist, and marks it eGen. Resetting puts every attribute back
            // to the marker and eDefualt.
            if (confCat.belongTo == BiBelongTo.eDefualt) {
                confCat.belongTo = BiBelongTo.eSubFile;
                BiConfCategoryItem genConfCat = this.GenFileItem.categoryList[confCat.categoryName];
                foreach (var attrPair in genConfCat.attrList) {
                    confCat.attrList[attrPair.Key].belongTo = BiBelongTo.eGen;
                    confCat.attrList[attrPair.Key].Value = attrPair.Value.ToRawString();
                }
            } else {
                confCat.belongTo = BiBelongTo.eDefualt;
                foreach (BiAttrType attr in confCat.attrList.Values) {
                    attr.Value = BiAttrType.s_strINVALID;
                    attr.belongTo = BiBelongTo.eDefualt;
                }
            }
            // The category selection index is saved before the selected file's info is refreshed
            // and put back afterwards.
            int iTmpIndex = refOpProxy.attrForm.refLbCategory.SelectedIndex;
            refOpProxy.attrForm.lbFileList.UpdateInfo(refOpProxy.attrForm.lbFileList.SelectedIndex);
            refOpProxy.attrForm.refLbCategory.SelectedIndex = iTmpIndex;

        }
        private void dgvCats_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            // Column 0 is excluded. The grid's Tag must hold the shown BiXmlCategoryItem, and each
            // column's Tag its BiXmlAttrItem.
            if (e.ColumnIndex > 0 && e.Button == MouseButtons.Right
                && (this.attrForm.dgvCats.Tag as BiXmlCategoryItem)._strCategoryname == "KEY") {
                var menu = new ContextMenuStrip();
                menu.Items.Add("编辑");
                menu.Items[0].Click += new EventHandler(OnBatchEditMenuClick);
                BiXmlAttrItem attrItem = this.attrForm.dgvCats.Columns[e.ColumnIndex].Tag as BiXmlAttrItem;
                menu.Items[0].Tag = attrItem;
                menu.Show(Cursor.Position.X, Cursor.Position.Y);
            }
        }

        private void OnBatchEditMenuClick(object sender, EventArgs e) {
            ToolStripItem menuItem = sender as ToolStripItem;
            BiXmlAttrItem attrItem = menuItem.Tag as BiXmlAttrItem;
            // The editor receives every KEY category of the current file plus the clicked column's
            // attribute name, and runs modally.
            var editor = new BiAttrBatchEditor(this.refFileItem.GetCatItemList("KEY"),
                attrItem.strAttrName, this.attrForm);
            editor.ShowDialog();
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public void OnFileSelectionChanged(BiConfFileItem fileItem) {
            _panKeyboards.keyPan.Clean();
            _refFileItem = fileItem;
            //初始化候选窗口对应config文件
            this.InitCandFileItem();
            _panKeyboards.InitKeyboard();
        }

        public BiConfFileItem refFileItem {
            get { return _refFileItem; }

        }
        public BiConfFileItem candFileItem {
            get { return _candFileItem; }
        }

        public BiAttrForm attrForm {
            get { return _refOpProxy.attrForm; }
        }
        public void OnStyleListChanged(BiAttrForm attrForm) {

        }

        public void OnFileClean() {
            _panKeyboards.keyPan.Clean();
        }

        public void OnRowHeaderMouseClick(BiConfCategoryItem key) {
            this._panKeyboards.keyPan.SelectKey(key);
        }

        /// <summary>
        /// Only KEY rows get an in-place update, and the key rectangle is recomputed only when
        /// VIEW_RECT changed. An edit in any other category rebuilds the whole view through
        /// OnFileSelectionChanged, as added and deleted rows do.
        /// </summary>
        public void OnCellValueChanged(
            int iIndex, BiConfCategoryItem catItem, BiAttrType attr) {
            if (catItem.xmlCategoryItem._strCategoryname ==
                "KEY") {
                if (attr.typeInfo.strAttrName == "VIEW_RECT") {
                    _panKeyboards.keyPan.UpdateKeyRect(iIndex);
                }
                _panKeyboards.keyPan.RefreshKey(iIndex);
            } else {
                this.OnFileSelectionChanged(_refFileItem);
            }

        }
        public void OnUserAddedRow(BiConfCategoryItem catItem) {
            this.OnFileSelectionChanged(_refFileItem);
        }
        public void OnUserDeletedRow(BiConfCategoryItem catItem) {
            this.OnFileSelectionChanged(_refFileItem);
        }
	
        private void OnSizeChanged(object sender,EventArgs e){
            Rectangle tmpBounds = this.ClientRectangle;
            // The keyboard container fills the form's client area from the origin.
            tmpBounds.X = tmpBounds.Y = 0;
            this._panKeyboards.Bounds =tmpBounds;
        }

        /// <summary>
        /// init the candfileitem.while if the cand don't contain valid layout_name attr,
        /// then candFileItem will be null 
        /// </summary>
        private void InitCandFileItem() {
            // Reset first, so any early return leaves no candidate file.
            _candFileItem = null;
            BiConfCategoryItem catItem;

            if (_refFileItem.categoryList.ContainsKey("CAND")) {
                catItem = _refFileItem.categoryList["CAND"];
                if (catItem.attrList.ContainsKey("LAYOUT_NAME")) {
                    // The as-cast expects LAYOUT_NAME to be a BiAttrExternal.
                    var attrEx = catItem.attrList["LAYOUT_NAME"] as BiAttrExternal;
                    if (attrEx.ToRawString().Contains(BiAttrType.s_strINVALID))
                        return;
                    string file = attrEx.ToRawString();
                    // The path is the current file's folder, then the LAYOUT_NAME value, then the
                    // attribute's description text. For example, skin\main.ini with the value cand
                    // and the description .ini gives skin\cand.ini.
                    file = Path.GetDirectoryName(_refFileItem.fileName) + @"\" + file
                                + attrEx.typeInfo.strDescVal.strDesc;
                    // A missing file is reported in a message box and leaves candFileItem null.
                    if (!File.Exists(file)) {
                        MessageBox.Show(file + "不存在");
                        return;
                    }
                    // The layout file is loaded with the attribute form's style list, so its style
                    // attributes can resolve names.
                    _candFileItem = new BiConfFileItem(this.attrForm.styleList);
                    _candFileItem.fileName = file;
                    _candFileItem.LoadConfFile();
                }
            }
        }
    } //BiKeyboardForm
}
