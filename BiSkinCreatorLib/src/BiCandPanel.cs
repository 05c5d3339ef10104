/*
 * Renders a preview of a candidate window. SetCand reads the CAND category and every category
 * whose name starts with ICON, and turns each icon's attributes into a rectangle and a pair of
 * style numbers. DrawCand then paints the cached result. SetCand must run before DrawCand, because
 * GetBitmap reads _arrRects, _arrStyles and _attrForm. The picture is built once into _candImg and
 * reused until the next SetCand disposes it, so size or config changes appear only after SetCand.
 * Styles are drawn through BiKeyLable.DrawStyle, which receives each style number as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;

namespace BiSkinCreatorLib {
    class BiCandPanel : Panel {
        /// <summary>
        /// Config file whose categories are read. It may be null, and then no icons are produced.
        /// </summary>
        private BiConfFileItem _item;
        /// <summary>
        /// ICON categories in the order categoryList enumerates them. Each index matches the same
        /// index in _arrRects and _arrStyles.
        /// </summary>
        private List<BiConfCategoryItem> _iconItems;
        // icon的定位，空间所在的父控件是一个用于放置候选窗口的panel
        // _anchors:相对panel的anchor
        // _arrRects:候选窗口的各个矩形的表示

        private Point[] _anchors;
        private BiAttrForm _attrForm;
        /// <summary>
        /// Each icon's rectangle in panel coordinates. _arrStyles holds the (back, fore) style
        /// numbers drawn into it.
        /// </summary>
        private Rectangle[] _arrRects;
        private KeyValuePair<int, int>[] _arrStyles;
        /// <summary>
        /// Back and fore style of the CAND category, 0 when missing or set to the marker.
        /// _backStyle is drawn over the whole panel before any icon.
        /// </summary>
        private int _backStyle;
        private int _foreStyle;

        /// <summary>
        /// Cached rendering, sized to the panel when it was first built. Null means it is rebuilt
        /// on the next draw.
        /// </summary>
        private Bitmap _candImg;

        public BiCandPanel() {
            this.BackColor = Color.Transparent;
        }
        /// <summary>
        /// Paints the cached image into g at this.Bounds, the panel's place in its parent, using
        /// the whole bitmap as the source.
        /// </summary>
        public void DrawCand(Graphics g) {
            Image bitmap = GetBitmap();
            g.DrawImage(bitmap,
                this.Bounds,
                new Rectangle(0, 0, this.Width, this.Height),
                GraphicsUnit.Pixel);

        }
        /// <summary>
        /// Builds the image lazily: first the panel background with _backStyle, then each icon's
        /// back style followed by its fore style inside its rectangle.
        /// </summary>
        private Bitmap GetBitmap() {
            if (_candImg != null) {
                return _candImg;
            }
            _candImg = new Bitmap(this.Width, this.Height);
            Graphics g = Graphics.FromImage(_candImg);
            BiKeyLable.DrawStyle(this,
                g, _attrForm, _backStyle + "", true);

            // Drawn last to first, so the first icon ends on top.
            for (int i = _arrRects.Length - 1; i >= 0; i--) {
                BiKeyLable.DrawStyle(_arrRects[i],
                    g, _attrForm, _arrStyles[i].Key + "", true);
                BiKeyLable.DrawStyle(_arrRects[i],
                    g, _attrForm, _arrStyles[i].Value + "", false);
            }
            g.Dispose();
            return _candImg;
        }

        /// <summary>
        /// 根据CAND及其对应的各个ICON的config信息将绘制数据创建，并置入到_arrRects和_arrStyles中，这个函数被调用的频率较高
        /// </summary>
        /// <param name="item"></param>
        public void SetCand(Size panelSize, BiConfFileItem item, BiAttrForm attrForm) {
            // Drops the old picture so the next draw rebuilds it with the new size and config.
            if (_candImg != null) _candImg.Dispose();
            _candImg = null;
            this.Controls.Clear();
            _item = item;
            _attrForm = attrForm;

            this.Size = panelSize;

            //生成候选窗口ICON相对候选窗口本身的定位点
            //9个点作用为0
            //      1        2
            //  3         4     5
            //6         7         8
            _anchors = new Point[9];
            _anchors[0] = new Point(0, 0);
            _anchors[1] = new Point(panelSize.Width / 2, 0);
            _anchors[2] = new Point(panelSize.Width, 0);

            _anchors[3] = new Point(0, panelSize.Height / 2);
            _anchors[4] = new Point(panelSize.Width / 2, panelSize.Height / 2);
            _anchors[5] = new Point(panelSize.Width, panelSize.Height / 2);

            _anchors[6] = new Point(0, panelSize.Height);
            _anchors[7] = new Point(panelSize.Width / 2, panelSize.Height);
            _anchors[8] = new Point(panelSize.Width, panelSize.Height);
            //刷新候选窗口ICON的配置
            this.RefreshIcons();
            BiConfCategoryItem iconItem;

            int backStyle;
            int foreStyle;
            int[] pos = new int[2];
            // The arrays are sized to all icon categories, so icons skipped below keep an empty
            // rectangle and styles (0, 0).
            this._arrRects = new Rectangle[this._iconItems.Count];
            _arrStyles = new KeyValuePair<int, int>[_iconItems.Count];

            string[] strs;
            int anchorType;
            Point anchor;
            Size size;
            
            //the first icon show have higher priority .io show be the last added
            for (int i = _iconItems.Count - 1; i >= 0; i--) {

                iconItem = _iconItems[i];
                string strStatePersist;
                // PERSIST defaults to 1. The values 0 and 2 leave this icon out of the layout, and
                // any other number keeps it. Non-numeric text throws from Convert.ToInt32.
                int state = 1;
                if (iconItem.attrList.ContainsKey("PERSIST"))
                {
                    strStatePersist = iconItem.attrList["PERSIST"].ToRawString();
                    if (!strStatePersist.Contains(BiAttrType.s_strINVALID))
                        state = Convert.ToInt32(strStatePersist);
                }
                if (state == 0 || state == 2) continue;

                //background
                string strBackStyle;
                // A missing key or a marker value gives 0. FORE_STYLE follows the same rule, and
                // POS falls back to (0, 0) the same way.
                if (!iconItem.attrList.ContainsKey("BACK_STYLE"))
                    backStyle = 0;
                else {
                    strBackStyle = iconItem.attrList["BACK_STYLE"].ToRawString();
                    if (!strBackStyle.Contains(BiAttrType.s_strINVALID))

                        backStyle = Convert.ToInt32(strBackStyle);
                    else
                        backStyle = 0;
                }


                //foreground
                string strForeStyle;
                if (!iconItem.attrList.ContainsKey("FORE_STYLE"))
                    foreStyle = 0;
                else {
                    strForeStyle = iconItem.attrList["FORE_STYLE"].ToRawString();
                    if (!strForeStyle.Contains(BiAttrType.s_strINVALID))
                        foreStyle = Convert.ToInt32(strForeStyle);
                    else
                        foreStyle = 0;
                }

                // POS is an "x,y" offset from the anchor, and only its first two parts are read.
                if (!iconItem.attrList.ContainsKey("POS")) {
                    pos[0] = 0; pos[1] = 0;
                } else {
                    var strCoord=iconItem.attrList["POS"].ToRawString();
                    if (!strCoord.Contains(BiAttrType.s_strINVALID)) {

                        strs = strCoord.Split(new char[] { ',' });
                        pos[0] = Convert.ToInt32(strs[0]);
                        pos[1] = Convert.ToInt32(strs[1]);
                    } else {
                        pos[0] = 0; pos[1] = 0;
                    }
                }

                //anchor
                string strAncorType;
                // ANCHOR_TYPE defaults to 1, the top-left corner. It must be 1 to 9 to index
                // _anchors.
                if (!iconItem.attrList.ContainsKey("ANCHOR_TYPE"))
                    anchorType = 1;
                else
				{
                    strAncorType = iconItem.attrList["ANCHOR_TYPE"].ToRawString();
                    if (!strAncorType.Contains(BiAttrType.s_strINVALID))
                        anchorType = Convert.ToInt32(strAncorType);
                    else
                        anchorType = 1;
                }

                anchor = _anchors[anchorType - 1];

                //size
                string strSize;
                // SIZE is "width,height"; a missing key or marker value gives an empty size.
                if (!iconItem.attrList.ContainsKey("SIZE"))
                    size = new Size(0,0);
                else
                {
                    strSize = iconItem.attrList["SIZE"].ToRawString();
                    if (!strSize.Contains(BiAttrType.s_strINVALID)) {
                        strs = strSize.Split(new char[] { ',' });
                        size = new Size(Convert.ToInt32(strs[0]), Convert.ToInt32(strs[1]));
                    } else
                        size = new Size(0, 0);
                }

                _arrStyles[i] = new KeyValuePair<int, int>(
                    backStyle, foreStyle
                    );
                // On a 200 by 100 panel, ANCHOR_TYPE 9 with POS "-40,-20" and SIZE "40,20" gives
                // the rectangle (160, 80, 40, 20) at the bottom-right corner.
                this._arrRects[i] = new Rectangle(
                    anchor.X + pos[0], anchor.Y + pos[1],
                    size.Width, size.Height
                    );
            }
        }

        /// <summary>
        /// 刷新候选窗口ICON的信息
        /// 因为config文件中对候选窗口的描述可能没有完整定义，这里使用默认值，默认值必须出现在非平台配置文件中
        /// </summary>
        private void RefreshIcons() {
            // Rebuilt on every call. With no file, or with no CAND category, the CAND styles keep
            // their previous values.
            _iconItems = new List<BiConfCategoryItem>();
            if (_item == null)
                return;

            BiConfCategoryItem catItem;
            //搜索以ICON开头CATEGORY,会将CATEGORY的name分为五大类,同时将这几大类加入_iconItems项中
            //用于第一手的记录CATEGORY的数据，需要的时候再通过BiAttrItem类的内容根据_xmlCategoryItem中的CATEGORY定义提取相应的数据
            foreach (var kpair in _item.categoryList) {
                var key = kpair.Key;
                //存储ICON的CATEGORY的信息
                //ICONxx其中xx的取值范围为DEFAULT, OFF, ON_CH, ON_EN, ON_NUM
                if (key.StartsWith("ICON")) {
                    catItem = kpair.Value;
                    _iconItems.Add(catItem);
                }
                //存储CAND的CATEGORY信息
                else if (key.Equals("CAND"))
                {
                    catItem = kpair.Value;
                    if (catItem.attrList.ContainsKey("BACK_STYLE"))
                    {
                        var strBackStyle = catItem.attrList["BACK_STYLE"].ToRawString();
                        if (!strBackStyle.Contains(BiAttrType.s_strINVALID))
                            this._backStyle = Convert.ToInt32(catItem.attrList["BACK_STYLE"].ToRawString());
                        else
                            this._backStyle = 0;
                            
                    }
                    else
                        this._backStyle = 0;
                    if (catItem.attrList.ContainsKey("FORE_STYLE"))
                    {
                        var strForeStyle = catItem.attrList["FORE_STYLE"].ToRawString();
                        if (!strForeStyle.Contains(BiAttrType.s_strINVALID))
                            this._foreStyle = Convert.ToInt32(strForeStyle);
                        else
                            this._foreStyle = 0;
                    }
                    else
                        this._foreStyle = 0;
                }
            }
        }
    }
}
