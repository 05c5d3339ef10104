/*
 * Reads a style settings file into a list of styles, one per STYLE section, filling each object's
 * font, colour, border and image slice fields. LoadStyles first works out a res folder from the
 * file path, then walks the sections through BiIni. For image keys it loads each named tile file
 * once through BiImgSlice.LoadSlices and caches the slices, and optionally the full images, by
 * tile name. The three outputs are set only after every section has been read. Only penBorder
 * among the drawing objects is created in this file; font and brush are not set here.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;


namespace BiSkinCreatorLib
{
    /// <summary>
    /// One STYLE section from a style settings file, with its colours, font and image slices.
    /// </summary>
    public class BiCssStyle
    {
        /// <summary>
        /// Holds the whole section name, such as "STYLE3", prefix included.
        /// </summary>
        public string styleName = "";
        public int fontSize;
        public int fontWeight;
        public int fontClearType;
        public string fontName = "";
        public Color colorNormal = Color.Empty;
        public Color colorHighLight = Color.Empty;
        public Color colorBorder = Color.Empty;
        /// <summary>
        /// Stays -1 when the section has no image key; otherwise it holds the 1-based index taken
        /// from the NM_IMG or HL_IMG value.
        /// </summary>
        public int imgIndexNormal = -1;
        public int imgIndexHighLight = -1;
        public int borderSize;

        /// <summary>
        /// The tile name from the first part of the image value, which is also the key into the
        /// slice dictionary.
        /// </summary>
        public string refSliceNameNormal;
        public string refSliceNameHighLight;

        public BiImgSlice sliceNormal;
        public BiImgSlice sliceHighLight;
        
        public Font font;
        public Brush brush;
        public Pen penBorder;

        public override string ToString()
        {
            // Cuts the leading "STYLE"; names shorter than five characters throw.
            return styleName.Substring(5);
        }

        /// <summary>
        /// On any failure it shows a message and ends the process, so callers never see partly
        /// filled outputs.
        /// </summary>
        public static void LoadStyles(string path, bool getImage, out List<BiCssStyle> styleListOut, out Dictionary<string, List<BiImgSlice>> dictImgSlicesOut, out Dictionary<string, Image> dictImagesOut)
        {
            // The catch block ends in Exit, which the compiler does not treat as leaving the
            // method, so the out parameters must be assigned here first.
            styleListOut = null;
            dictImgSlicesOut = null;
            dictImagesOut = null;

            try
            {
                // res is looked for two levels above the file's folder, when those folders exist.
                string resDir = path.Substring(0, path.LastIndexOfAny(new char[] { '\\', '/' }));//去掉包含文件名的路径
                if (Directory.Exists(resDir))
                {
                    resDir = resDir.Substring(0, resDir.LastIndexOfAny(new char[] { '\\', '/' }));//一定要有res文件夹
                }
                if (Directory.Exists(resDir))
                {
                    resDir = resDir.Substring(0, resDir.LastIndexOfAny(new char[] { '\\', '/' }) + 1);//配置文件做特殊处理,指向res文件夹
                }
                // Example: for "C:\a\skin\cfg\x.ini" where the folders exist, the steps give
                // "C:\a\skin\cfg", then "C:\a\skin", then "C:\a\", and finally "C:\a\res\".
                resDir += @"res\";


                Dictionary<string, List<BiImgSlice>> dictImgSlices = new Dictionary<string, List<BiImgSlice>>();
                Dictionary<string, Image> dictImages = new Dictionary<string, Image>();

                List<BiCssStyle> list = new List<BiCssStyle>();
                dictImagesOut = null;

                // Keeps the trailing separator, so a tile name can be appended directly; the
                // example above gives "C:\a\skin\cfg\".
                string dirPath = path.Substring(0, path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                BiIni ini = new BiIni(path);
                string[] MainKeys = ini.GetMainkeyNames();

                foreach (string strMainKey in MainKeys)
                {
                    string[] SubKeys = ini.GetSubkeyNames(strMainKey);
                    switch (strMainKey)
                    {
                        case "GLOBAL":
                            ini.GetKeyValueLong(strMainKey, "STYLE_NUM");
                            break;
                        default:
                            // Sections other than GLOBAL whose names do not start with STYLE are
                            // skipped. Each STYLE section becomes one object, and the list keeps
                            // file order.
                            if (!strMainKey.StartsWith("STYLE"))
                            {
                                continue;
                            }
                            BiCssStyle style = new BiCssStyle();
                            style.styleName = strMainKey;
                            foreach (string strSubKey in SubKeys)
                            {
                                // Only the subkey names listed below are read. A field whose key
                                // is absent keeps its initial value, such as 0, an empty string or
                                // Color.Empty.
                                switch (strSubKey)
                                {
                                    case "FONT_NAME":
                                        style.fontName = ini.GetKeyValue(strMainKey, "FONT_NAME");
                                        break;
                                    case "FONT_SIZE":
                                        // Non-numeric text throws FormatException here, which
                                        // reaches the catch and ends the process.
                                        style.fontSize = int.Parse(ini.GetKeyValue(strMainKey, "FONT_SIZE"));
                                        break;
                                    case "FONT_WEIGHT":
                                        style.fontWeight = int.Parse(ini.GetKeyValue(strMainKey, "FONT_WEIGHT"));
                                        break;
                                    case "FONT_CLEARTYPE":
                                        style.fontClearType = int.Parse(ini.GetKeyValue(strMainKey, "FONT_CLEARTYPE"));
                                        break;
                                    case "NM_COLOR":
                                        // The hex value is read as a 32-bit ARGB pattern, so
                                        // "FF102030" gives alpha FF, red 10, green 20 and blue 30.
                                        // Six digits such as "102030" leave alpha at 0.
                                        style.colorNormal = Color.FromArgb(
                                            int.Parse(ini.GetKeyValue(strMainKey, "NM_COLOR"),
                                            System.Globalization.NumberStyles.HexNumber));
                                        break;
                                    case "HL_COLOR":
                                        style.colorHighLight = Color.FromArgb(
                                            int.Parse(ini.GetKeyValue(strMainKey, "HL_COLOR"),
                                            System.Globalization.NumberStyles.HexNumber));
                                        break;
                                    case "BORDER_COLOR":
                                        style.colorBorder = Color.FromArgb(
                                            int.Parse(ini.GetKeyValue(strMainKey, "BORDER_COLOR"),
                                            System.Globalization.NumberStyles.HexNumber));
                                        break;
                                    case "BORDER_SIZE":
                                        style.borderSize = int.Parse(ini.GetKeyValue(strMainKey, "BORDER_SIZE"));
                                        break;
                                    case "NM_IMG":
                                        {
                                            // Value is "name,index"; the index counts from 1, so 1
                                            // picks the first slice.
                                            string[] strImgInfoNm = ini.GetKeyValue(strMainKey, "NM_IMG").Split(",".ToCharArray());
                                            string tmpName = null;
                                            // Each tile file is loaded once and shared by all
                                            // styles; the file's own folder is tried before res.
                                            if (!dictImgSlices.ContainsKey(strImgInfoNm[0]))
                                            {
                                                int useAlpha = 0;
                                                Image fullImg = null;
                                                string strTilePath = dirPath + strImgInfoNm[0] + ".til";
                                                if (!File.Exists(strTilePath))
                                                {
                                                    strTilePath = resDir + strImgInfoNm[0] + ".til";
                                                }
                                                // The slice list is cached under the tile name, so a
                                                // later style naming the same tile reuses it. The
                                                // full image is kept only when getImage is true.
                                                dictImgSlices[strImgInfoNm[0]] = BiImgSlice.LoadSlices(strTilePath, getImage, out useAlpha, out tmpName, out fullImg);
                                                if (getImage)
                                                {
                                                    dictImages[strImgInfoNm[0]] = fullImg;
                                                }
                                            }

                                            // Assigns imgIndexNormal and uses it in the same
                                            // expression, so "bg,2" stores 2 and takes element 1.
                                            // An index of 0, an index past the list, or a value
                                            // with no comma throws and exits.
                                            style.sliceNormal = dictImgSlices[strImgInfoNm[0]][(style.imgIndexNormal = int.Parse(strImgInfoNm[1])) - 1];


                                            style.refSliceNameNormal = strImgInfoNm[0];
                                        }
                                        break;
                                    case "HL_IMG":
                                        {
                                            // Same steps as NM_IMG, filling the highlight fields
                                            // and sharing the same tile cache.
                                            string[] strImgInfoHl = ini.GetKeyValue(strMainKey, "HL_IMG").Split(",".ToCharArray());
                                            string tmpName = null;
                                            if (!dictImgSlices.ContainsKey(strImgInfoHl[0]))
                                            {
                                                int useAlpha = 0;
                                                Image fullImg = null;
                                                string strTilePath = dirPath + strImgInfoHl[0] + ".til";
                                                if (!File.Exists(strTilePath))
                                                {
                                                    strTilePath = resDir + strImgInfoHl[0] + ".til";
                                                }
                                                dictImgSlices[strImgInfoHl[0]] = BiImgSlice.LoadSlices(strTilePath, getImage, out useAlpha, out tmpName, out fullImg);
                                                if (getImage)
                                                {
                                                    dictImages[strImgInfoHl[0]] = fullImg;
                                                }
                                            }

                                            // As above, "bg,1" stores 1 and takes the first slice
                                            // of tile "bg".
                                            style.sliceHighLight = dictImgSlices[strImgInfoHl[0]][(style.imgIndexHighLight = int.Parse(strImgInfoHl[1])) - 1];

                                            style.refSliceNameHighLight = strImgInfoHl[0];
                                        }
                                        break;
                                }
                            }
                            // Created for every style; when no BORDER_COLOR is given, it uses
                            // Color.Empty.
                            style.penBorder = new Pen(style.colorBorder);
                            list.Add(style);
                            break;
                    }
                }
                // Assigned only here, after the loop, so a failure part way through never hands
                // out a partial list.
                styleListOut = list;
                dictImgSlicesOut = dictImgSlices;
                // When getImage is false, dictImagesOut stays null even though the slices are
                // returned.
                if (getImage)
                {
                    dictImagesOut = dictImages;
                }

            }
            catch (Exception e)
            {
                MessageBox.Show(path + "\n" + e.Message + "\n点击确定后程序将退出!");
                System.Environment.Exit(1);
            }
        }
    }
}
