using System;
using System.IO;
using System.Windows.Forms;

namespace BiSkinCreatorLib
{
    /// <summary>
    /// 配置文件列表：列出目录中某一类型的所有配置文件
    /// </summary>
    public class BiFileListbox : ListBox
    {
        string _strFileType;

        public BiFileListbox()
        {
            SelectedIndexChanged += new EventHandler(BiFileListbox_SelectedIndexChanged);
        }

        /// <summary>
        /// 列出的文件的扩展名，以'.'开头
        /// </summary>
        public string strFileType
        {
            get { return _strFileType; }
            set { _strFileType = value; }
        }

        protected BiAttrForm attrForm
        {
            get { return Parent as BiAttrForm; }
        }

        private void BiFileListbox_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateInfo(SelectedIndex);
        }

        /// <summary>
        /// Lists every file of strFileType in the folder; for ".ini" gen.ini of that folder gives
        /// the values the other files inherit.
        /// </summary>
        public void LoadConfFiles(string strDir)
        {
            Clean();
            if (_strFileType == ".ini")
            {
                string strGenFile = strDir + @"\gen.ini";
                BiConfFileItem.genIniMainKeyList = File.Exists(strGenFile) ? BiConfReader.Load(strGenFile) : new BiConfMainKeyList();
            }
            foreach (string strFile in Directory.GetFiles(strDir, "*" + _strFileType))
            {
                BiConfFileItem item = new BiConfFileItem(attrForm.styleList);
                item.fileName = strFile;
                AddFileItem(item);
            }
        }

        /// <summary>
        /// A file is read the first time it is shown; the category list and the proxy then show
        /// it.
        /// </summary>
        public void UpdateInfo(int index)
        {
            if (index < 0 || index >= Items.Count)
            {
                return;
            }
            BiConfFileItem item = (BiConfFileItem)Items[index];
            if (item.categoryList == null)
            {
                item.LoadConfFile();
                attrForm.refOpProxy.AfterLoad(item);
            }
            attrForm.refLbCategory.UpdateInfo(item);
            attrForm.refOpProxy.OnFileSelectionChanged(item);
        }

        public void Clean()
        {
            Items.Clear();
            attrForm.confMgr.confFileList.Clear();
            attrForm.refLbCategory.Clean();
            attrForm.refOpProxy.OnFileClean();
        }

        /// <summary>
        /// 新建一个配置文件：默认值加gen.ini的值，保存后才写入磁盘
        /// </summary>
        public void AddNewFile(string strFile)
        {
            BiConfFileItem item = new BiConfFileItem(attrForm.styleList);
            item.fileName = strFile;
            item.CreateDefFileEx();
            AddFileItem(item);
            SelectedIndex = Items.Count - 1;
        }

        public void Save()
        {
            BiConfFileItem item = SelectedItem as BiConfFileItem;
            if (item != null)
            {
                item.Save(null, attrForm.refOpProxy);
            }
        }

        public void SaveAs()
        {
            BiConfFileItem item = SelectedItem as BiConfFileItem;
            if (item == null)
            {
                return;
            }
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = string.Format("配置文件(*{0})|*{0}", _strFileType);
            dlg.DefaultExt = _strFileType;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                item.Save(dlg.FileName, attrForm.refOpProxy);
            }
        }

        private void AddFileItem(BiConfFileItem item)
        {
            Items.Add(item);
            attrForm.confMgr.confFileList.Add(item);
        }
    }
}
