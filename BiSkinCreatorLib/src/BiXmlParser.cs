/*
 * Parses an XML file that describes which categories and attributes each configuration file type
 * may contain, and keeps that description in plain classes. Load creates one BiXmlFileItem per
 * "file" element, keyed by its "ext" attribute. Each child of a file element is read as a category
 * with a "name" and an optional "repeat" flag. Each child of a category is read as an attribute,
 * whose child nodes give the name, the type and an optional description in that order. Enum
 * descriptions are split into separate entries. A malformed document shows a message and ends the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using System.Windows.Forms;



namespace BiSkinCreatorLib
{
    #region 解析xml 的数据结构
    /// <summary>
    /// 对指定属性项的描述类
    /// </summary>
    public class BiXmlAttrItemDescDef
    {  
        /// <summary>
        /// Holds the description text.
        /// </summary>
        protected string _strDesc;
        /// <summary>
        /// A stored literal backslash-n pair becomes a real newline, so the description can span
        /// lines.
        /// </summary>
        public virtual string strDesc
        {
            get { return _strDesc; }
            set
            {
                _strDesc = value.Replace("\\n", "\n");
            }
        }
    };

    /// <summary>
    /// 枚举类型描述
    /// </summary>
    public class BiXmlAttrItemDescEnum : BiXmlAttrItemDescDef
    {
        /// <summary>
        /// Maps the text before ':' of each entry to the whole entry.
        /// </summary>
        Dictionary<string, string> _strEnums;
        public override string strDesc
        {
            set
            {
                // Each assignment rebuilds the map, starting with the key "-1" mapped to the
                // default style.
                _strEnums = new Dictionary<string, string>();
                // 加入一个无意义值 
               _strEnums.Add((-1).ToString(), BiAttrStyle.s_strDefStyle);

                string[] strs = value.Split(';');
                foreach (string str in strs)
                {
                    string[] sstrs = str.Split(':');
                    // "0:None;1:Solid" adds "0" mapped to "0:None" and "1" mapped to "1:Solid"; an
                    // entry with no ':' is its own key, and a repeated key makes Dictionary.Add
                    // throw.
                    _strEnums.Add(sstrs[0], str);
                }
            }
        }

        public Dictionary<string, string> strEnums
        {
            get { return _strEnums; }
        }
    }

    public class BiXmlAttrItem
    {
        string _strAttrName;
        BiType _dataType;
        BiXmlAttrItemDescDef _strDescVal; //该属性的描述信息

        public override string ToString()
        {
            return _strAttrName;
        }

        public string strAttrName
        {
            get { return _strAttrName; }
            set { _strAttrName = value; }
        }
        public BiType dataType
        {
            get
            {
                return _dataType;
            }
            set { _dataType = value; }
        }
        /// <summary>
        /// The description class depends on dataType, so the type must be set before this setter
        /// runs.
        /// </summary>
        public string strDesc
        {
            set {
                switch (_dataType)
                {
                    case BiType.eEnum:
                        {
                            _strDescVal = new BiXmlAttrItemDescEnum();
                        } break;
                    default:
                        {
                            _strDescVal = new BiXmlAttrItemDescDef();    
                        }
                        break;
                }
                _strDescVal.strDesc = value;
            }
        }
        public BiXmlAttrItemDescDef strDescVal
        { get { return _strDescVal; } }
    }

    /// <summary>
    /// (Category, Attributes)
    /// </summary>
    public class BiXmlCategoryItem
    {
        public string _strCategoryname;
        /// <summary>
        /// 某category 下的所有属性
        /// </summary>
        public BiXmlAttrItemList _items;
        /// <summary>
        /// 该Category 下的配置项是否可以重复添加
        /// </summary>
        public bool _bRepeat;

        public override string ToString()
        {
            return _strCategoryname;
        }
    }

    /// <summary>
    /// 配置文件的描述
    /// </summary>
    public class BiXmlFileItem
    {
        public string _strExt;
        /// <summary>
        /// 该配置文件的所有Category
        /// </summary>
        public BiXmlCategoryItemList _xmlCategoryItemList = new BiXmlCategoryItemList();

        public override string ToString()
        {
            return _strExt;
        }
    }

    #endregion

    /// <summary>
    /// 解析属性xml文件
    /// </summary>
    class BiXmlParser
    {
        public BiXmlFileList Load(string strFile)
        {
            XmlDocument doc = new XmlDocument();
            // A null resolver stops the document from fetching external resources such as DTDs.
            doc.XmlResolver = null;
            string xml;
            try
            {
                // Only XmlException is caught below, so file read errors reach the caller.
                xml = System.IO.File.ReadAllText(strFile);
                doc.LoadXml(xml);
            }
            catch (XmlException xe)
            {
                MessageBox.Show(xe.Message + "\n无法加载" + strFile + "\n点击确定后程序将退出!");
                // The process exits with code 0 after the message.
                Environment.Exit(0);
            }
            
            BiXmlFileList lst = new BiXmlFileList();            

            // Matches "file" elements at any depth in the document.
            XmlNodeList nodes = doc.GetElementsByTagName("file");
            foreach (XmlNode node in nodes)
            {
                BiXmlFileItem item = new BiXmlFileItem();
                lst.Add(item);
                Parse(node, item);
            }
            return lst;
        }

        protected void Parse(XmlNode node, BiXmlFileItem xmlFileItem)
        {
            // The "ext" attribute is required; when it is missing, GetNamedItem returns null and
            // reading Value throws.
            xmlFileItem._strExt = node.Attributes.GetNamedItem("ext").Value;

            xmlFileItem._xmlCategoryItemList = new BiXmlCategoryItemList();            
            // Every child node of a file element is parsed as a category.
            foreach (XmlNode category in node.ChildNodes)
            {
                Parse(category, xmlFileItem._xmlCategoryItemList);
            }
        }

        protected void Parse(XmlNode category, BiXmlCategoryItemList lst)
        {
            BiXmlCategoryItem item = new BiXmlCategoryItem();
            item._bRepeat = false;
            item._strCategoryname = category.Attributes.GetNamedItem("name").Value;
            lst[item._strCategoryname] = item;

            XmlNode repeatNode = category.Attributes.GetNamedItem("repeat");
            if (repeatNode != null)
            {
                // bool.Parse accepts "true" or "false" in any letter case and throws on anything
                // else.
                item._bRepeat =  bool.Parse(repeatNode.Value);
            }

            item._items = new BiXmlAttrItemList();            
            foreach (XmlNode attr in category.ChildNodes)
            {
                Parse(attr, item._items);
            }            
        }

        protected void Parse(XmlNode attr, BiXmlAttrItemList lst)
        {
            BiXmlAttrItem item = new BiXmlAttrItem();
            
            XmlNodeList nodelst = attr.ChildNodes;
            // The first child's text is the attribute name and the second the type; a third, if
            // present, is the description.
            item.strAttrName = nodelst.Item(0).InnerText;
            lst.Add(item.strAttrName, item);

            // The type is set before the description because the strDesc setter chooses the
            // description class by type.
            item.dataType = GetTypeFromString(nodelst.Item(1).InnerText);
            // Only exactly three children give a description; any other count leaves it unset.
            if (nodelst.Count == 3)
            {
                item.strDesc = nodelst.Item(2).InnerText;
            }                         
        }

        /// <summary>
        /// 根据type的string 得到对应的enum
        /// </summary>
        protected BiType GetTypeFromString(string str)
        {
            // Matching is case-sensitive, and any unrecognised string, such as "Color", becomes
            // eString.
            BiType retVal;
            switch (str)
            {
                case "color":
                    retVal = BiType.eColor;
                    break;
                case "int":
                    retVal = BiType.eInt;
                    break;
                case "enum":
                    retVal = BiType.eEnum;
                    break;
                case "point":
                    retVal = BiType.ePoint;
                    break;
                case "rect":
                    retVal = BiType.eRect;
                    break;
                case "scale":
                    retVal = BiType.eScale;
                    break;
                case "external":
                    retVal = BiType.eExternal;
                    break;
                case "style":
                    retVal = BiType.eStyle;
                    break;
                default:
                    retVal = BiType.eString;
                    break;
            }
            return retVal;
        }
    }
}
