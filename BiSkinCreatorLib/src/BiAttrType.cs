/*
 * Typed attribute values for skin config categories: an abstract base holds one string value, and
 * each subclass validates it, converts it for display, and builds the grid cell or editor control
 * that shows it. CreateAttr picks the subclass from the definition's data type and seeds it with
 * that subclass's default. Writing Value runs BeforSetValue and then CheckValue, while ToString
 * runs BeforeToString. Any text that contains the "[None]" marker skips all of these hooks and is
 * stored and shown as it is. ToRawString returns the stored text unchanged, and the candidate
 * panel parses that form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace BiSkinCreatorLib {
    public abstract class BiAttrType {
        /// <summary>
        /// Marker for "no value". Any value that contains it bypasses conversion and validation,
        /// and ToPoint and ToRect return fixed fallbacks for it.
        /// </summary>
        public readonly static string s_strINVALID = @"[None]";
        /// <summary>
        /// Last cell made by CreateCell, exposed as refCell. CreateControl does not set it.
        /// </summary>
        protected DataGridViewCell _refCell;
        protected string _strDesc;

        protected BiXmlAttrItem _typeInfo;
        private BiBelongTo _belongTo;

        /// <summary>
        /// Subclasses return false to reject a value after BeforSetValue has converted it; the
        /// Value setter turns that into an ArgumentException.
        /// </summary>
        protected abstract bool CheckValue(string str);
        /// <summary>
        /// Stored text. It starts as the marker, and CreateAttr replaces it with DefaultValue().
        /// </summary>
        protected string _val = BiAttrType.s_strINVALID;

        protected BiAttrType(BiXmlAttrItem typeInfo) {
            _typeInfo = typeInfo;

        }

        public string strDesc {
            get { return _strDesc; }
            set { _strDesc = value; }
        }
        /// <summary>
        /// Write-only, so read the text back with ToRawString or ToString. For BiAttrEnum, "3:Bold"
        /// becomes "3" in BeforSetValue and passes the integer check. "x:Bold" throws
        /// ArgumentException before the assignment, so the old value stays.
        /// </summary>
        public string Value {
            set {
                string val = value;
                if (!val.Contains(s_strINVALID)) {
                    val = this.BeforSetValue(value);
                    if (!CheckValue(val))
                        throw new ArgumentException();
                }
                _val = val;
            }
        }

        /// <summary>
        /// this is used to decide how to save config value when input conf__value is none,
        /// when the belongTo_value==eDefault ,no config value will be saved
        /// when the belongTo_value==eGen,gen.ini value will be saved
        /// when the belongTo_value==eSubFile, subfile's config_value will be saved 
        /// </summary>
        public BiBelongTo belongTo {
            get {
                return _belongTo;
            }
            set {
                _belongTo = value;
            }
        }
        /// <summary>
        /// 获取属性的类型信息：整数，字符串，点，矩形，。。。。。
        /// </summary>
        public BiXmlAttrItem typeInfo {
            get { return _typeInfo; }
        }

        /// <summary>
        /// raw content of the config_value,for the BiAttrEnum and BiAttrRef,the Value_property is the true ToString() representing the string(normal string in html) displaying in the categoryGridView.
        /// </summary>
        /// <returns></returns>
        public string ToRawString() {
            return _val;
        }
        /// <summary>
        /// string representing 
        /// </summary>
        /// <returns></returns>
        public override string ToString() {
            // Marker values bypass BeforeToString, so the enum and style lookups only ever see
            // converted keys.
            if (_val.Contains(s_strINVALID))
                return _val;
            return this.BeforeToString(_val);
        }
        /// <summary>
        /// Tag carries this attribute with the cell, and the cell is also kept in _refCell for
        /// refCell.
        /// </summary>
        public virtual DataGridViewCell CreateCell() {
            DataGridViewTextBoxCell cell = new DataGridViewTextBoxCell();
            cell.Value = this.ToString();
            cell.Tag = this;
            _refCell = cell;
            return cell;
        }
        public virtual Control CreateControl() {
            TextBox txt = new TextBox();
            txt.Text = this.ToString();
            return txt;
        }
        /// <summary>
        /// Factory that picks the subclass from typeInfo.dataType, using BiAttrString for any type
        /// not listed. Only BiAttrStyle uses styleList. The new attribute gets its DefaultValue and
        /// belongs to eDefualt.
        /// </summary>
        public static BiAttrType CreateAttr(BiXmlAttrItem typeInfo, Dictionary<string, string> styleList) {

            BiAttrType attr = null;
            switch (typeInfo.dataType) {
                case BiType.eColor:
                    attr = new BiAttrColor(typeInfo);
                    break;
                case BiType.eInt:
                    attr = new BiAttrInt(typeInfo);
                    break;
                case BiType.eEnum:
                    attr = new BiAttrEnum(typeInfo);
                    break;
                case BiType.ePoint:
                    attr = new BiAttrPoint(typeInfo);
                    break;
                case BiType.eRect:
                    attr = new BiAttrRect(typeInfo);
                    break;
                case BiType.eScale:
                    attr = new BiAttrScale(typeInfo);
                    break;
                case BiType.eExternal:
                    attr = new BiAttrExternal(typeInfo);
                    break;
                case BiType.eStyle:
                    attr = new BiAttrStyle(typeInfo, styleList);
                    break;
                default:
                    attr = new BiAttrString(typeInfo);
                    break;
            }
            // Every default shown here contains the marker, so this assignment skips validation
            // and cannot throw.
            attr.Value = attr.DefaultValue();
            attr._belongTo = BiBelongTo.eDefualt;
            return attr;

        }//CreateAttr

        public virtual string DefaultValue() {
            return s_strINVALID;
        }


        public DataGridViewCell refCell {

            get { return _refCell; }
        }

        /// <summary>
        /// True only when str splits on commas into exactly num parts and each part parses with
        /// int.Parse. With num 2, "4,8" is true, while "4,8,1" or "4,x" is false.
        /// </summary>
        protected static bool IsInt(string str, int num) {
            bool state = true;
            try {
                string[] strList = str.Split(new char[] { ',' });
                if (strList.Length == num) {
                    for (int i = 0; i < num; i++) {
                        int.Parse(strList[i]);
                    }
                } else {
                    state = false;
                }
            } catch (Exception) {
                state = false;
            }
            return state;
        }
        /// <summary>
        /// Hook that converts incoming text before CheckValue sees it; the base leaves the text
        /// unchanged.
        /// </summary>
        protected virtual string BeforSetValue(string str) {
            return str;
        }
        /// <summary>
        /// Hook that maps stored text to display text for ToString; the base leaves the text
        /// unchanged.
        /// </summary>
        protected virtual string BeforeToString(string str) {
            return str;
        }
    }
    public class BiAttrString : BiAttrType {
        public BiAttrString(BiXmlAttrItem typeInfo)
            : base(typeInfo) {
        }
        protected override bool CheckValue(string str) {
            return true;
        }
    }//BiAttrString
    public class BiAttrColor : BiAttrType {
        public BiAttrColor(BiXmlAttrItem typeInfo)
            : base(typeInfo) {
        }
        /// <summary>
        /// Valid when "#" plus the text is accepted by ColorTranslator.FromHtml, so hex given
        /// without a leading # (such as FF8000) passes.
        /// </summary>
        protected override bool CheckValue(string str) {
            bool state = true;
            string strcolor = "#" + str;
            try {
                ColorTranslator.FromHtml(strcolor);
            } catch (Exception) {
                state = false;
            }
            return state;
        }
    }//B
    public class BiAttrInt : BiAttrType {
        public BiAttrInt(BiXmlAttrItem typeInfo)
            : base(typeInfo) {
        }
        /// <summary>
        /// Accepts any text that int.Parse accepts. BiAttrEnum and BiAttrStyle inherit this check
        /// and apply it to the key their BeforSetValue leaves.
        /// </summary>
        protected override bool CheckValue(string str) {
            bool state = true;
            try {
                int.Parse(str);
            } catch (Exception) {
                state = false;
            }
            return state;
        }
    }//BiAttrInt
    public class BiAttrEnum : BiAttrInt {
        public BiAttrEnum(BiXmlAttrItem typeInfo)
            : base(typeInfo) {
        }
        /// <summary>
        /// Keeps only the text before the first colon, so "2:Italic" stores "2". A value with no
        /// colon is kept whole.
        /// </summary>
        protected override string BeforSetValue(string str) {
            string[] strList = str.Split(new char[] { ':' });
            return strList[0];
        }
        /// <summary>
        /// The style default "-1:[None]" contains the marker, so it is stored and displayed
        /// unchanged.
        /// </summary>
        public override string DefaultValue() {
            return BiAttrStyle.s_strDefStyle;
        }
        /// <summary>
        /// Displays the text that strEnums maps the stored key to. The as-cast expects strDescVal
        /// to be a BiXmlAttrItemDescEnum.
        /// </summary>
        protected override string BeforeToString(string str) {
            BiXmlAttrItemDescEnum enumDesc = this.typeInfo.strDescVal as BiXmlAttrItemDescEnum;
            return enumDesc.strEnums[str];
        }
        /// <summary>
        /// The combo offers the enum display texts, and its Value is the display text from
        /// ToString, not the stored key.
        /// </summary>
        public override DataGridViewCell CreateCell() {
            DataGridViewComboBoxCell combCell = new DataGridViewComboBoxCell();
            BiXmlAttrItemDescEnum enumDesc = this.typeInfo.strDescVal as BiXmlAttrItemDescEnum;
            foreach (string strVal in enumDesc.strEnums.Values) {
                combCell.Items.Add(strVal);
            }
            // The no-value marker is offered too, so a fresh attribute's cell holds one of its items.
            if (_val.Contains(s_strINVALID)) {
                combCell.Items.Add(_val);
            }
            combCell.Value = this.ToString();
            combCell.Tag = this;
            _refCell = combCell;
            return combCell;
        }
        /// <summary>
        /// Unlike CreateCell, this does not add the marker to the items, though the text still
        /// shows it.
        /// </summary>
        public override Control CreateControl() {
            ComboBox comb = new ComboBox();
            BiXmlAttrItemDescEnum enumDesc = this.typeInfo.strDescVal as BiXmlAttrItemDescEnum;
            foreach (string strVal in enumDesc.strEnums.Values) {
                comb.Items.Add(strVal);
            }
            comb.Text = this.ToString();
            return comb;
        }
    }//BiAttr
    public class BiAttrPoint : BiAttrType {
        public BiAttrPoint(BiXmlAttrItem typeInfo)
            : base(typeInfo) {
        }
        /// <summary>
        /// Parses "x,y" from the stored text, so "12,30" gives (12, 30). A marker value gives (20,
        /// 20).
        /// </summary>
        public Point ToPoint() {
            if (this._val.Contains(s_strINVALID))
                return new Point(20, 20);
            string[] strs = this._val.Split(new char[] { ',' });
            Point point = new Point(int.Parse(strs[0]), int.Parse(strs[1]));
            return point;
        }
        protected override bool CheckValue(string str) {
            return IsInt(str, 2);
        }
    }//BiAttrPoint
    public class BiAttrRect : BiAttrType {
        public BiAttrRect(BiXmlAttrItem typeInfo)
            : base(typeInfo) {
        }
        /// <summary>
        /// Parses "x,y,width,height", for example "0,5,40,20". A marker value gives a 20 by 20
        /// rectangle at the origin.
        /// </summary>
        public Rectangle ToRect() {
            if (this._val.Contains(s_strINVALID))
                return new Rectangle(0, 0, 20, 20);
            string[] strs = this._val.Split(new char[] { ',' });
            Rectangle rect = new Rectangle(int.Parse(strs[0]), int.Parse(strs[1]),
                                           int.Parse(strs[2]), int.Parse(strs[3]));
            return rect;
        }
        protected override bool CheckValue(string str) {
            return IsInt(str, 4);
        }
    }//BiAttrRect
    public class BiAttrScale : BiAttrType {
        public BiAttrScale(BiXmlAttrItem typeInfo)
            : base(typeInfo) {
        }

        /// <summary>
        /// A scale value must be exactly five comma-separated integers.
        /// </summary>
        protected override bool CheckValue(string str) {
            return IsInt(str, 5);
        }
    }//Att
    /// <summary>
    /// Accepts any text, like BiAttrString. BiKeyboardForm appends this attribute's
    /// typeInfo.strDescVal.strDesc to the value when it builds a layout file path.
    /// </summary>
    public class BiAttrExternal : BiAttrString {
        public BiAttrExternal(BiXmlAttrItem typeInfo)
            : base(typeInfo) {
        }
    }
    /// <summary>
    /// this is stored as name:value, the name_property is the prarent attr_item of the BiAttrStyle
    /// </summary>
    public class BiAttrStyle : BiAttrInt {
        /// <summary>
        /// Because it contains the marker, BeforSetValue and the integer check are skipped and
        /// ToString shows it raw.
        /// </summary>
        public static string s_strDefStyle = "-1:" + s_strINVALID;
        /// <summary>
        /// Maps stored style keys to style display names. When it is null, the attribute behaves as
        /// a plain text attribute.
        /// </summary>
        protected Dictionary<string, string> _styleList;
        public BiAttrStyle(BiXmlAttrItem typeInfo,
            Dictionary<string, string> styleList)
            : base(typeInfo) {
            _styleList = styleList;
        }
        public override string DefaultValue() {
            return s_strDefStyle;
        }
        /// <summary>
        /// Same split as BiAttrEnum: "5:Title" stores the key "5", which must then parse as an
        /// integer.
        /// </summary>
        protected override string BeforSetValue(string str) {
            string[] strList = str.Split(new char[] { ':' });
            return strList[0];
        }
        /// <summary>
        /// Resolves the stored key to its style name. A key missing from _styleList makes the
        /// dictionary throw, and the handler then shows a message naming the key and ends the
        /// process with Environment.Exit(0).
        /// </summary>
        protected override string BeforeToString(string str) {
            if (_styleList == null)
                return base.BeforeToString(str);
            string strName = null;
            try {
                strName = _styleList[str];

            } catch (Exception) {
                MessageBox.Show("引用的style:" + str + "不存在.\n点击确定后程序将退出!");
                Environment.Exit(0);
            }
            return strName;
        }
        /// <summary>
        /// A null _styleList falls back to the BiAttrType text cell, because BiAttrInt overrides
        /// nothing here.
        /// </summary>
        public override DataGridViewCell CreateCell() {
            if (_styleList == null) {
                return base.CreateCell();
            }

            DataGridViewComboBoxCell combCell = new DataGridViewComboBoxCell();
            BiXmlAttrItemDescEnum enumDesc = (BiXmlAttrItemDescEnum)this.typeInfo.strDescVal;
            foreach (string strVal in _styleList.Values) {
                combCell.Items.Add(strVal);
            }
            combCell.Value = this.ToString();
            combCell.Tag = this;
            _refCell = combCell;
            return combCell;
        }
        public override Control CreateControl() {
            if (_styleList == null) {
                return base.CreateControl();
            }
            ComboBox comb = new ComboBox();
            BiXmlAttrItemDescEnum enumDesc = (BiXmlAttrItemDescEnum)this.typeInfo.strDescVal;
            foreach (string strVal in _styleList.Values) {
                comb.Items.Add(strVal);
            }
            comb.Text = this.ToString();
            return comb;
        }
    }//BiAttrStyle
}
