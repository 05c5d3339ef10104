/*
 * Holds one configuration file as categories of typed attributes, checked against an XML schema
 * that the first fileName assignment looks up by extension. fileName must be set before anything
 * reads xmlCategoryItemList. LoadConfFile fills non-repeating categories with defaults and then
 * overlays the file's values, marked eSubFile. For .ini files other than gen.ini, it then fills
 * unset attributes from the static genIniMainKeyList, marked eGen. Save renumbers repeated
 * categories from 1 and writes only eSubFile categories and attributes as [name] and key=value
 * lines.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Windows.Forms;

namespace BiSkinCreatorLib
{
    public class BiConfFileItem
    {
        protected string _strFileName;
        protected BiConfCategoryList _categoryList;
        Dictionary<string, string> _styleList;
        BiXmlFileItem _xmlFileItem;
        /// <summary>
        /// Highest numeric suffix seen for each repeatable category name, starting at 0. It stays
        /// null when the schema has no repeatable category.
        /// </summary>
        protected Dictionary<string, int> _mapRepeatInfo;
        /// <summary>
        /// Parsed gen.ini shared by every instance. It must be set before loading a non-gen .ini,
        /// or before calling CreateDefFileEx for an .ini schema.
        /// </summary>
        static BiConfMainKeyList _genIniMainKeyList;

        public BiConfFileItem(Dictionary<string, string> styleList)
        {
            _styleList = styleList;
        }

        /// <summary>
        /// A null strNewFile saves over fileName, first copying any existing file to fileName plus
        /// .bak; a given path gets no backup. Does nothing if no category list was loaded or
        /// created.
        /// </summary>
        public void Save(string strNewFile, BiOperationProxy proxy)
        {
            if (categoryList == null)
            {
                return;
            }
            //1.update categoryItem
            string strNewText = "";
            List<BiXmlCategoryItem> listRepeatNeed = new List<BiXmlCategoryItem>();
            foreach (BiXmlCategoryItem xmlCatItem in xmlCategoryItemList.Values)
            {
                if (xmlCatItem._bRepeat)
                {
                    listRepeatNeed.Add(xmlCatItem);
                }
            }
            // Each repeated category's instances are renamed in list order, for example BTN3 and
            // BTN7 become BTN1 and BTN2, so the saved numbering has no gaps.
            foreach (BiXmlCategoryItem xmlItem in listRepeatNeed)
            {
                List<BiConfCategoryItem> catItemList = GetCatItemList(xmlItem);
                int n = 1;
                foreach (BiConfCategoryItem catItem in catItemList)
                {
                    string strNewCatName = xmlItem._strCategoryname + n.ToString();
                    catItem.categoryName = strNewCatName;
                    n++;
                }
            }
            // The list is keyed by the new names, in the same order.
            List<BiConfCategoryItem> catItems = new List<BiConfCategoryItem>(categoryList.Values);
            categoryList.Clear();
            foreach (BiConfCategoryItem catItem in catItems)
            {
                categoryList.Add(catItem.categoryName, catItem);
            }

            //2.output conf text
            foreach (BiConfCategoryItem catItem in categoryList.Values)
            {
                // Categories supplied only by defaults or gen.ini are left out of the output.
                if (catItem.belongTo != BiBelongTo.eSubFile)
                {
                    continue;
                }
                string strNewCategory = GeneratorCategory(catItem, proxy);
                strNewText += strNewCategory + "\r\n";
            }

            //3.sava file
            {
                string strBakFile = null;
                if (File.Exists(fileName) && strNewFile == null)
                {
                    strBakFile = fileName + ".bak";
                    string strText = File.ReadAllText(fileName);
                    File.WriteAllText(strBakFile, strText);
                }
                if (strNewFile == null)
                {
                    strNewFile = fileName;
                }
                using (StreamWriter sw = new StreamWriter(strNewFile, false, UnicodeEncoding.UTF8))
                {
                    sw.Write(strNewText);
                }
                string strShow = strNewFile + "已经保存.";
                if (strBakFile != null)
                {
                    strShow += "\r\n原文件已经备份为:" + strBakFile;
                }
                // Reports the written path, and the backup path if one was made, in a message box.
                MessageBox.Show(strShow);
            }
        }

        public override string ToString()
        {
            return Path.GetFileName(_strFileName);
        }

        public string fileName 
        {
            get
            {
                return _strFileName;
            }
            // Only the first assignment looks up the schema and sets up the repeat counters; later
            // assignments change the name alone.
            set
            {
                _strFileName = value;
                if (_xmlFileItem == null)
                {
                    _xmlFileItem = BiConfMgr.FindConfFile(Path.GetExtension(_strFileName));
                    InitRepeatInfo();
                }
            }
        }

        public Dictionary<string, string> styleList
        {
            get
            {
                return _styleList;
            }
        }

        public BiConfCategoryList categoryList
        {
            get
            {
                return _categoryList;
            }
        }

        public BiXmlFileItem xmlFileItem
        {
            get
            {
                return _xmlFileItem;
            }
        }

        public BiXmlCategoryItemList xmlCategoryItemList
        {
            get
            {
                return _xmlFileItem._xmlCategoryItemList;
            }
        }

        public List<BiConfCategoryItem> GetCatItemList(string categoryName)
        {
            BiXmlCategoryItem xmlCatItem = xmlCategoryItemList[categoryName];
            return GetCatItemList(xmlCatItem);
        }

        /// <summary>
        /// Matches by reference to the schema item, so BTN1 and BTN2 both belong to the BTN schema
        /// entry through GetCategoryItem's digit stripping.
        /// </summary>
        public List<BiConfCategoryItem> GetCatItemList(BiXmlCategoryItem xmlCatItem)
        {
            List<BiConfCategoryItem> list = new List<BiConfCategoryItem>();
            foreach (BiConfCategoryItem catItem in categoryList.Values)
            {
                if (catItem.xmlCategoryItem == xmlCatItem)
                {
                    list.Add(catItem);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the existing item when the name is already present, so repeated calls do not
        /// reset its values. A new item gets its schema entry by exact name or with trailing digits
        /// removed. It then updates the repeat counter and receives default attributes from
        /// styleLis.
        /// </summary>
        public BiConfCategoryItem AddCategoryItem(string categoryName, Dictionary<string, string> styleLis) 
        { 
            BiConfCategoryItem catItem = null;
            if (categoryList == null)
            {
                _categoryList = new BiConfCategoryList();
            }
            if (_categoryList.TryGetValue(categoryName, out catItem))
            {
                return catItem;
            }
            else
            {
                catItem = new BiConfCategoryItem();
                catItem.attrList = new BiConfAttrList();
                catItem.categoryName = categoryName;
                catItem.xmlCategoryItem = GetCategoryItem(xmlCategoryItemList, catItem.categoryName);
                _categoryList.Add(catItem.categoryName, catItem);
                UpdateRepeadInfo(catItem);
                catItem.CreateDefAttrItem(styleLis);
            }
            return catItem;
        }

        /// <summary>
        /// Runs once per instance, since a non-null categoryList means loading already happened.
        /// The order matters: defaults first, then the file, then gen.ini, which only fills
        /// attributes the file did not set.
        /// </summary>
        public void LoadConfFile()
        {
            if (categoryList != null)
            {
                return;
            }

            CreateDefFile();
            
            BiConfMainKeyList mainKeyList = BiConfReader.Load(fileName);
            IniConfFileFromFile(mainKeyList, BiBelongTo.eSubFile);

            // These are substring tests, so any name containing .ini but not gen.ini takes gen.ini
            // values.
            if (_strFileName.Contains(".ini")
                &&
                !fileName.Contains("gen.ini")
                )
            {
                IniConfFileFromFile(genIniMainKeyList, BiBelongTo.eGen);
            }
        }
        /// <summary>
        /// Creates only non-repeating categories; repeating ones appear when a file or a caller
        /// adds them.
        /// </summary>
        private void CreateDefFile()
        {
            if (categoryList != null)
            {
                return;
            }
            _categoryList = new BiConfCategoryList();

            foreach (BiXmlCategoryItem catItem in xmlCategoryItemList.Values)
            {
                if (!catItem._bRepeat)
                {
                    AddCategoryItem(catItem._strCategoryname, styleList);
                }
            }
        }
        /// <summary>
        /// For .ini schemas, PANEL is marked eSubFile so it is written on Save and can receive
        /// gen.ini values, which fill only eSubFile categories. This expects the schema to have a
        /// PANEL category.
        /// </summary>
        public void CreateDefFileEx()
        {
            CreateDefFile();
            if (_xmlFileItem._strExt == ".ini")
            {
                _categoryList["PANEL"].belongTo = BiBelongTo.eSubFile;
                IniConfFileFromFile(genIniMainKeyList, BiBelongTo.eGen);
            }
        }

        public Dictionary<string, int> mapRepeatInfo
        {
            get
            {
                return _mapRepeatInfo;
            }
        }

        /// <summary>
        /// Keys without a matching attribute are ignored, and an attribute already marked eSubFile
        /// is left alone, so gen.ini never overrides a value read from the file. Value and
        /// description are read back by the attribute's strAttrName, which must also be a key of
        /// subKeys.
        /// </summary>
        protected void SetAttrsValue(BiConfCategoryItem categoryItem, BiConfAttrSubKeyList subKeys, BiBelongTo belongTo)
        {
            foreach (KeyValuePair<string, BiRawAttr> kv in subKeys)
            {
                BiAttrType attrItem = null;
                if (categoryItem.attrList.TryGetValue(kv.Key, out attrItem))
                {
                    if (attrItem.belongTo == BiBelongTo.eSubFile)
                    {
                        continue;
                    }
                    // A value the attribute rejects falls back to its default, as in AddAttrItem.
                    try
                    {
                        attrItem.Value = subKeys[attrItem.typeInfo.strAttrName].strVal;
                    }
                    catch (ArgumentException)
                    {
                        attrItem.Value = attrItem.DefaultValue();
                    }
                    attrItem.strDesc = subKeys[attrItem.typeInfo.strAttrName].strDesc;
                    attrItem.belongTo = belongTo;
                }
            }
        }

        /// <summary>
        /// Tries the exact name first, then the name with trailing digits removed, so BTN12 falls
        /// back to BTN. Returns null when neither is in the schema.
        /// </summary>
        protected static BiXmlCategoryItem GetCategoryItem(BiXmlCategoryItemList xmlCategoryList, string str)
        {
            BiXmlCategoryItem xmlCatItem = null;
            xmlCategoryList.TryGetValue(str, out xmlCatItem);
            if (xmlCatItem == null)
            {
                char[] chars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
                str = str.TrimEnd(chars);
                xmlCategoryList.TryGetValue(str, out xmlCatItem);
            }
            return xmlCatItem;
        }

        /// <summary>
        /// The number is whatever follows the schema name: BTN12 under BTN gives 12, and the
        /// counter keeps the largest seen. A repeating category name with no numeric suffix makes
        /// int.Parse throw.
        /// </summary>
        protected void UpdateRepeadInfo(BiConfCategoryItem catItem)
        {
            if (!catItem.xmlCategoryItem._bRepeat)
            {
                return;
            }
            string strN = catItem.categoryName.Substring(catItem.xmlCategoryItem._strCategoryname.Length);
            int n = int.Parse(strN);
            if (n > _mapRepeatInfo[catItem.xmlCategoryItem._strCategoryname])
            {
                _mapRepeatInfo[catItem.xmlCategoryItem._strCategoryname] = n;
            }
        }

        /// <summary>
        /// Adds one counter per repeatable schema category, each starting at 0.
        /// </summary>
        protected void InitRepeatInfo()
        {
            foreach (BiXmlCategoryItem catItem in xmlCategoryItemList.Values)
            {
                if (catItem._bRepeat)
                {
                    if (_mapRepeatInfo == null)
                    {
                        _mapRepeatInfo = new Dictionary<string, int>();
                    }
                    _mapRepeatInfo.Add(catItem._strCategoryname, 0);
                }
            }
        }

        /// <summary>
        /// Names absent from the schema are skipped. The eSubFile pass marks each category it meets
        /// as eSubFile. An eGen pass leaves category ownership alone and sets attributes only on
        /// categories already marked eSubFile.
        /// </summary>
        private void IniConfFileFromFile(BiConfMainKeyList mainKeyList, BiBelongTo belongTo)
        {
            foreach (KeyValuePair<string, BiConfAttrSubKeyList> kv in mainKeyList)
            {
                BiXmlCategoryItem xmlCatItem = GetCategoryItem(xmlCategoryItemList, kv.Key);
                if (xmlCatItem != null)
                {
                    BiConfCategoryItem catItem = AddCategoryItem(kv.Key, _styleList);
                    if (kv.Value.strDesc != null)
                    {
                        catItem.strDesc = kv.Value.strDesc;
                    }
                    if (belongTo == BiBelongTo.eSubFile)
                    {
                        catItem.belongTo = belongTo;
                    }
                    if (catItem.belongTo == BiBelongTo.eSubFile)
                    {
                        SetAttrsValue(catItem, kv.Value, belongTo);
                    }
                }
            }
        }

        /// <summary>
        /// Writes an optional description line and [name], then an optional description line and a
        /// trimmed key=value for each kept attribute. It skips attributes not marked eSubFile,
        /// those whose raw text contains s_strINVALID, those proxy.IsSave rejects, and blank
        /// strings. Example: raw " 10 " for width writes width=10. strText starts null, which +=
        /// treats as empty.
        /// </summary>
        static string GeneratorCategory(BiConfCategoryItem catItem, BiOperationProxy proxy)
        {
            string strText = null;
            if (catItem.strDesc != null)
            {
                strText += catItem.strDesc + "\r\n";
            }
            strText += string.Format("[{0}]\r\n", catItem.categoryName);
            foreach (KeyValuePair<string, BiAttrType> kv in catItem.attrList)
            {
                if (kv.Value.belongTo != BiBelongTo.eSubFile)
                {
                    continue;
                }
                if (kv.Value.ToRawString().Contains(BiAttrType.s_strINVALID))
                {
                    continue;
                }
                if (!proxy.IsSave(catItem, kv.Value))
                {
                    continue;
                }
                bool bStr = kv.Value is BiAttrString;
                string strRaw = kv.Value.ToRawString().Trim();
                if(bStr && strRaw.Length == 0)
                {
                    continue;
                }
                if (kv.Value.strDesc != null)
                {
                    strText = strText + kv.Value.strDesc + "\r\n";
                }
                strText += string.Format("{0}={1}\r\n", kv.Key, strRaw);
            }
            return strText;
        }

        public static BiConfMainKeyList genIniMainKeyList
        {
            get
            {
                return _genIniMainKeyList;
            }
            set
            {
                _genIniMainKeyList = value;
            }
        }
    }
}
