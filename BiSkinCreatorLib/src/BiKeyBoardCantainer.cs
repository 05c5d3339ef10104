/*
 * A panel that hosts a keyboard panel, plus a list panel and a candidate panel built from the
 * parent keyboard form's file item. InitKeyboard sizes the keyboard from PANEL/SIZE and then sets
 * up the candidate and list panels. Each panel's TYPE decides whether it sits inside the keyboard
 * or on this container above it. The list's category is kept in the keyboard panel's Tag and the
 * candidate's in its own Tag; position code reads them back from there. A panel with no parent is
 * skipped by positioning and drawing.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing;

namespace BiSkinCreatorLib
{
	/// <summary>键盘容器。包含键盘视图及列表视图；</summary>
	public class BiKeyBoardCantainer:Panel
	{
		/// <summary>列表类型。</summary>
		int _listType;
		/// <summary>候选类型。</summary>
		int _candType;
		/// <summary>键盘面板。</summary>
		BiKeyboardPanel _keyPan = new BiKeyboardPanel();
		/// <summary>列表面板。</summary>
		BiListPanel _listPan = new BiListPanel();
		/// <summary>候选面板。</summary>
		BiCandPanel _candPan = new BiCandPanel();

		/// <summary>默认构造函数。</summary>
		public BiKeyBoardCantainer()
		{
			_keyPan.Location = new Point(0, 0);
			_keyPan.Size = this.Size;
			_keyPan.Show();
			this.Controls.Add(_keyPan);
			this.SizeChanged+=new EventHandler(BiKeyBoardCantainer_SizeChanged);
		}
		/// <summary>键盘面板。</summary>
		public BiKeyboardPanel keyPan
		{
			get{ return _keyPan;}
		}
		/// <summary>绘制消息响应函数。</summary>
		/// <param name="e">绘图参数。</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// DrawCandAndList draws only the panels whose parent is the given control. This
			// container therefore paints only panels placed above the keyboard.
			DrawCandAndList(e.Graphics, this);
		}
		/// <summary>绘制候选和列表。</summary>
		/// <param name="g">绘图图面对象。</param>
		/// <param name="p">父视图。</param>
		public void DrawCandAndList(Graphics g, Control p)
		{
			if(_listPan.Parent == p)
			{
				_listPan.DrawList(g);
			}
			if(_candPan.Parent == p)
			{
				_candPan.DrawCand(g);
			}
		}
		/// <summary>设置键盘。</summary>
		public void InitKeyboard()
		{
			// Detaching both panels first means a file without LIST or CAND data leaves that panel
			// hidden and unpositioned.
			this._listPan.Parent = null;
			this._candPan.Parent = null;
			BiKeyboardForm form = this.Parent as BiKeyboardForm;
			Size sz = new Size();
			// The parent must be a BiKeyboardForm. The PANEL/SIZE point gives the width in X and
			// the height in Y.
			BiAttrPoint pt = (BiAttrPoint)form.refFileItem.categoryList["PANEL"].attrList["SIZE"];
			sz.Width = pt.ToPoint().X;
			sz.Height = pt.ToPoint().Y;
			keyPan.InitKeybord(form.refOpProxy, sz);
			this.Tag = form.refFileItem;
			InitCand(form.refFileItem);
			InitList(form.refFileItem);
		}

		void BiKeyBoardCantainer_SizeChanged(object sender, EventArgs e)
		{
			// Resizes the keyboard first, because both panel positions depend on the keyboard's
			// bounds.
			_keyPan.SetKeyboardSize(_keyPan.Size);
			SetCandPosition();
			SetLisPosition();
		}
		private void InitList(BiConfFileItem item)
		{
			if(!item.categoryList.ContainsKey("LIST"))
			{
				return ;
			}
			BiConfCategoryItem cat = item.categoryList["LIST"];
			BiKeyboardForm form = this.Parent as BiKeyboardForm;
			Size sz = _listPan.SetList(cat, form.attrForm);
			this.keyPan.Tag = cat;
			_listType = 0;
			// A TYPE holding the invalid marker counts as 0. Any other value must parse as an
			// integer. Types below 2 go inside the keyboard, and others go on this container.
			BiAttrType type = cat.attrList["TYPE"];
			if(! type.ToRawString().Contains(BiAttrType.s_strINVALID))
			{
				_listType = int.Parse(type.ToRawString());
			}
			_listPan.Size = sz;
			if(this._listType < 2)
			{
				_listPan.Parent = _keyPan;
			}
			else
			{
				_listPan.Parent = this;
			}
			SetLisPosition();
			_listPan.BackColor = System.Drawing.Color.Transparent;
			_listPan.Refresh();
		}
		private void InitCand(BiConfFileItem item)
		{
			_candPan.BorderStyle = BorderStyle.FixedSingle;
			BiKeyboardForm form = this.Parent as BiKeyboardForm;
			// Without a candidate file the panel keeps the null parent set in InitKeyboard.
			if(form.candFileItem == null){return;}
			BiConfCategoryItem cat = item.categoryList["CAND"];
			this._candPan.Tag = cat;
			BiAttrRect r = cat.attrList["VIEW_RECT"] as BiAttrRect;
			Rectangle rr = r.ToRect();
			_candPan.SetCand(rr.Size, form.candFileItem, form.attrForm );
			_candType = 0;
			BiAttrType type = cat.attrList["TYPE"];
			if(! type.ToRawString().Contains(BiAttrType.s_strINVALID))
			{
				_candType = int.Parse(type.ToRawString());
			}
			// Types 0, 1 and 3 sit inside the keyboard. Types 2 and 4 sit above it on this
			// container.
			if(_candType == 0 || _candType == 1 || _candType == 3)
			{
				_candPan.Parent = keyPan;
			}
			else
			{
				_candPan.Parent = this;
			}
			_candPan.BackColor = System.Drawing.Color.Transparent;
			_candPan.Refresh();
			
			SetCandPosition();
		}
		private void SetLisPosition()
		{
			if(_listPan.Parent == null){return;}
			BiConfCategoryItem cat = this._keyPan.Tag as BiConfCategoryItem;
			BiAttrPoint apt = cat.attrList["POS"] as BiAttrPoint;
			Point pos = apt.ToPoint();
			Size sz = _listPan.Size;
			// A list on the container is placed at the keyboard's left and stacked above it. For
			// example, a keyboard top of 200 with a list height of 40 gives Y 160. With a 30 px
			// candidate panel also above the keyboard, Y is 130.
			if(this._listType >= 2)
			{
				pos.X = this._keyPan.Left;
				pos.Y = this._keyPan.Top;
				if(_candPan.Parent != null && _candType == 2 | _candType == 4)
				{
					pos.Y -= this._candPan.Height;
				}
				pos.Y -= sz.Height;

			}
			_listPan.Bounds =new Rectangle(pos, sz);
		}
		private void SetCandPosition()
		{
			if(_candPan.Parent == null){return;}
			BiConfCategoryItem cat = this._candPan.Tag as BiConfCategoryItem;
			BiAttrRect r = cat.attrList["VIEW_RECT"] as BiAttrRect;
			Rectangle rr = r.ToRect();
			// Above the keyboard, the VIEW_RECT X is taken from the keyboard's left. For example,
			// left 10, X 4, top 200 and height 30 give position 6,170.
			if(_candType == 2 || _candType == 4)
			{
				rr.X = this._keyPan.Left - rr.X;
				rr.Y = this._keyPan.Top - rr.Height;
			}
			_candPan.BackColor = System.Drawing.Color.Transparent;
			_candPan.Bounds = rr;
			_candPan.Refresh();
		}
	}
}
