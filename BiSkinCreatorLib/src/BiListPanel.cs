/*
 * Builds a preview of a list category. SetList reads the category's style, cell size, count,
 * orientation, values and padding attributes, lays out one cell rectangle per entry and returns
 * the panel size those imply. DrawList paints a bitmap onto a caller's Graphics; the bitmap holds
 * the back style, each cell's style and each value's text. It is built once and cached until the
 * next SetList. SetList must run before DrawList, since the rectangles and the form exist only
 * after it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BiSkinCreatorLib {
	class BiListPanel : Panel {
		private BiConfCategoryItem _listItem;
		private BiConfAttrList _attrList;
		private BiAttrForm _attrForm;

		/// <summary>
		/// Style numbers, passed as strings to BiKeyLable.DrawStyle.
		/// </summary>
		private int _backStyle;
		private int _cellStyle;
		private int _foreStyle;

		private Size _cellSize;
		private int _listNum;
		/// <summary>
		/// 0 stacks the cells vertically; any other value lays them out horizontally.
		/// </summary>
		private int _listOrder;
		private string[] _values;
		/// <summary>
		/// Left, top, right, bottom: computePanelSize adds [0]+[2] to the width and [1]+[3] to the
		/// height, and the cells start at ([0], [1]).
		/// </summary>
		private int[] _padding = new int[4];

		public BiListPanel() {
			this.LocationChanged += new EventHandler(BiListPanel_LocationChanged);
			this.BackColor = Color.Transparent;
		}

		private void BiListPanel_LocationChanged(object sender, EventArgs e) {
		}

		private Rectangle[] rects;
		private Bitmap _listImg;
		private Bitmap GetBitMap() {
			// The cached image keeps the size it had when built, so a later resize does not redraw
			// it until SetList clears it.
			if (_listImg != null) return _listImg;

            _listImg = new Bitmap(Width, Height);
            Graphics g = Graphics.FromImage(_listImg);
            BiKeyLable.DrawStyle(this, g, _attrForm, _backStyle + "", true);

			for (int i = 0; i < rects.Length; ++i) {
                BiKeyLable.DrawStyle(rects[i], g, _attrForm, _cellStyle + "", true);

				// When there are fewer values than cells, the remaining cells stay blank.
				string s = i < _values.Length ? _values[i] : "";
                using (Font font = new Font("", 12))
                using (SolidBrush brush = new SolidBrush(Color.Gray))
                    g.DrawString(s, font, brush, new PointF(rects[i].X + rects[i].Width / 3, rects[i].Y + rects[i].Height/4));
			}
			g.Dispose();

			return _listImg;
		}

		public void DrawList(Graphics g) {
			if (Width > 0 && Height > 0) {
				Image img = GetBitMap();
				g.DrawImage(img, Bounds, new Rectangle(0, 0, Width, Height), GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Example: vertical order, cell 40x20, 5 entries, padding 2,3,4,5 gives width 40+2+4 = 46
		/// and height 20*5+3+5 = 108.
		/// </summary>
		private Size computePanelSize() {
			Size s = new Size();
			int w = 0, h = 0;
			if (_listOrder == 0) {
				w = _cellSize.Width + _padding[0] + _padding[2];
				h = _cellSize.Height * _listNum + _padding[1] + _padding[3];
			}
			else {
				w = _cellSize.Width * _listNum + _padding[0] + _padding[2];
				h = _cellSize.Height + _padding[1] + _padding[3];
			}
			s.Width = w;
			s.Height = h;
			return s;
		}

		public Size SetList(BiConfCategoryItem item, BiAttrForm attrForm) {
            // Drops the old image so the next DrawList rebuilds it from the new attributes.
            if (_listImg != null) _listImg.Dispose();
            _listImg = null;
			Controls.Clear();

			_listItem = item;
			_attrList = _listItem.attrList;
			_attrForm = attrForm;

			// Must come before the layout loop, which reads _listNum, _cellSize and _padding.
			Size s = RefreshParams();

			int x = _padding[0], y = _padding[1];
			rects = new Rectangle[_listNum];
			for (int i = 0; i < _listNum; ++i) {
				// Vertically each cell sits one cell height below the last; horizontally, one cell
				// width to the right.
				rects[i] = new Rectangle(x, y, _cellSize.Width, _cellSize.Height);
				if (_listOrder == 0) y += _cellSize.Height;
				else x += _cellSize.Width;
			}

			return s;
		}

		/// <summary>
		/// An attribute missing from the list keeps the field's previous value. An invalid marker
		/// gives a default: 0, horizontal order for LIST_ORDER, five empty entries for VALUES, zero
		/// padding. Non-numeric text makes Convert.ToInt32 throw.
		/// </summary>
		private Size RefreshParams() {
			if (_attrList.ContainsKey("BACK_STYLE")) {
				string s = _attrList["BACK_STYLE"].ToRawString();
				if (s.Contains(BiAttrType.s_strINVALID)) _backStyle = 0;
				else _backStyle = Convert.ToInt32(s);
			}

			if (_attrList.ContainsKey("CELL_STYLE")) {
				string s = _attrList["CELL_STYLE"].ToRawString();
				if (s.Contains(BiAttrType.s_strINVALID)) _cellStyle = 0;
				else _cellStyle = Convert.ToInt32(s);
			}

			if (_attrList.ContainsKey("FORE_STYLE")) {
				string s = _attrList["FORE_STYLE"].ToRawString();
				if (s.Contains(BiAttrType.s_strINVALID)) _foreStyle = 0;
				else _foreStyle = Convert.ToInt32(s);
			}

			if (_attrList.ContainsKey("CELL_SIZE")) {
				string s = _attrList["CELL_SIZE"].ToRawString();
				if (s.Contains(BiAttrType.s_strINVALID)) _cellSize = new Size(0, 0);
				else {
					// Expects "width,height", for example "40,20".
					string[] ss = s.Split(new char[] { ',' });
					_cellSize = new Size(Convert.ToInt32(ss[0]), Convert.ToInt32(ss[1]));
				}
			}

			if (_attrList.ContainsKey("LIST_NUM")) {
				string s = _attrList["LIST_NUM"].ToRawString();
				if (s.Contains(BiAttrType.s_strINVALID)) _listNum = 0;
				else _listNum = Convert.ToInt32(s);
			}

			if (_attrList.ContainsKey("LIST_ORDER")) {
				string s = _attrList["LIST_ORDER"].ToRawString();
				if (s.Contains(BiAttrType.s_strINVALID)) _listOrder = 1;
				else _listOrder = Convert.ToInt32(s);
			}

			if (_attrList.ContainsKey("VALUES")) {
				string s = _attrList["VALUES"].ToRawString();
				if (s.Contains(BiAttrType.s_strINVALID)) _values = new string[5];
				else _values = s.Split(new char[]{' '});
			}

			if (_attrList.ContainsKey("PADDING")) {
				string s = _attrList["PADDING"].ToRawString();
				if (s.Contains(BiAttrType.s_strINVALID)) {
					_padding[0] = 0;
					_padding[1] = 0;
					_padding[2] = 0;
					_padding[3] = 0;
				}
				else {
					string[] ss = s.Split(new char[] { ',' });
					_padding[0] = Convert.ToInt32(ss[0]);
					_padding[1] = Convert.ToInt32(ss[1]);
					_padding[2] = Convert.ToInt32(ss[2]);
					_padding[3] = Convert.ToInt32(ss[3]);
				}
			}
			return computePanelSize();
		}
	}
}
