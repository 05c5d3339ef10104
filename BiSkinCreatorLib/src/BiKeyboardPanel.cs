/*
 * A panel that shows a keyboard layout made from the KEY categories of the keyboard form's file.
 * InitKeybord clears the old keys and sizes and centres the panel in its parent. It then creates a
 * BiKeyLable for each KEY item, places each one by its VIEW_RECT, and only after that wires their
 * events. Painting draws the PANEL background and foreground styles and every key onto an
 * off-screen bitmap, and the container then draws its candidate and list panels on top. The parent
 * must be a BiKeyBoardCantainer, and nothing is drawn until a proxy is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;



namespace BiSkinCreatorLib
{
    /// <summary>
    /// 代表键盘区域
    /// </summary>
    public class BiKeyboardPanel : Panel
    {
        BiKeyLable[] _arrKeys;  // 当前重建图片时，当前键盘的所有键的控件
        /// <summary>
        /// Null until InitKeybord and again after Clean; Paint draws nothing while it is null.
        /// </summary>
        BiIniOPProxy _proxy;       
        public BiKeyboardPanel()
        {
            Paint += new PaintEventHandler(BiKeyboardPanel_Paint);
            MouseMove += new MouseEventHandler(BiKeyboardPanel_MouseMove);
        }

        /// <summary>
        /// Moving the pointer over a key shows its label even if it was hidden.
        /// </summary>
        void BiKeyboardPanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (_arrKeys == null)
            { return; }

            foreach (BiKeyLable keyLabel in _arrKeys)
            {
                if (keyLabel.Bounds.Contains(e.Location))
                {
                    keyLabel.Show();
                }                
            }
        }

        private void BiKeyboardPanel_Paint(object sender, PaintEventArgs e)
        {
            if (_proxy == null) { return; }
            DrawStyles(e.Graphics);
        }

        void DrawStyles(Graphics g)
        {
            // All layers are drawn onto one bitmap the size of the panel and copied to the screen
            // with a single DrawImage call.
            Bitmap bmp = new Bitmap(Width, Height);
            Graphics bmpG = Graphics.FromImage(bmp);
            
            BiAttrForm attrForm = _proxy.attrForm;
            BiKeyboardForm kbd = _proxy.keyboardForm;
            
            // Expects a "PANEL" category with BACK_STYLE and FORE_STYLE attributes in the keyboard
            // file.
            BiConfCategoryItem category = kbd.refFileItem.categoryList["PANEL"];
            // Bounds are in parent coordinates, so the origin is reset to get a rectangle local to
            // the panel.
            Rectangle drawRect = Bounds;
            drawRect.X = drawRect.Y = 0;

            string panelStyleVal = category.attrList["BACK_STYLE"].ToRawString();
            // The background style goes first (true) and the foreground over it (false), then each
            // key on top.
            BiKeyLable.DrawStyle(drawRect, bmpG, attrForm, panelStyleVal, true);
            panelStyleVal = category.attrList["FORE_STYLE"].ToRawString();
            BiKeyLable.DrawStyle(drawRect, bmpG, attrForm, panelStyleVal, false);

            foreach (BiKeyLable keyLabel in _arrKeys) { keyLabel.DrawStyles(bmpG); }

            g.DrawImage(bmp, drawRect);
            bmpG.Dispose();
            bmp.Dispose();

            // The candidate and list panels are drawn on the screen graphics after the bitmap, so
            // they appear above the keys.
            keyBoardCantainer.DrawCandAndList(g, this);
        }

        public void InitKeybord(BiIniOPProxy proxy, Size size)
        {
            // Clean also drops the proxy, so the new one is stored afterwards.
            Clean();
            SetKeyboardSize(size);

            _proxy = proxy;            
            
            BiConfFileItem file = _proxy.keyboardForm.refFileItem;
            List<BiConfCategoryItem> keyItems = file.GetCatItemList("KEY");
            _arrKeys = new BiKeyLable[keyItems.Count];

            int i = 0;
            foreach (BiConfCategoryItem item in keyItems)
            {
                _arrKeys[i] = new BiKeyLable(this, item);
                i++;
            }

            // Labels are positioned before their event handlers are attached.
            RelpaceControls();
            foreach (BiKeyLable lbl in _arrKeys)
            {
                lbl.InitEventHandlers();
            }
            Refresh();
        }

        /// <summary>
        /// Rebuilds the whole keyboard with the current proxy and size.
        /// </summary>
        public void KeyNumberChanged()
        {
            InitKeybord(_proxy, Size);
        }

        public void SelectKey(BiConfCategoryItem key)
        {
            if (key == null) { return; }

            // Handles are hidden on every key, then shown only on the key whose Tag is the given
            // category.
            foreach (BiKeyLable keyLabel in _arrKeys)
            {
                keyLabel.ShowHandles(false);

                if (keyLabel.Tag as BiConfCategoryItem == key)
                {
                    keyLabel.Show();
                    keyLabel.ShowHandles(true);
                }
            }
        }

        public void UpdateKeyRect(int iIndex)
        {
            if (_arrKeys == null || iIndex >= _arrKeys.Length)
            { return; }
            _arrKeys[iIndex].UpdateRect();
        }

        public void RefreshKey(int iIndex)
        {
            if (_arrKeys == null || iIndex >= _arrKeys.Length)
            { return; }
            _arrKeys[iIndex].Refresh();
        }

        public void Clean()
        {
            // With no keys built there is nothing to remove.
            if (_arrKeys == null) { return; }
            _proxy = null;
            // The key labels and their handle controls are removed together and released; the
            // list and candidate panels are kept for the next keyboard.
            foreach (Control c in Controls.Cast<Control>().ToArray())
            {
                if (!(c is BiListPanel || c is BiCandPanel)) { c.Dispose(); }
            }
            // After disposal the collection is emptied, including the kept list and candidate
            // panels.
            Controls.Clear();

            _arrKeys = null;
            Refresh();
        }

        public BiIniOPProxy proxy
        {
            get { return _proxy; }
        }

        /// <summary>
        /// 给设置好的当前键盘的Size变化的界面位置
        /// </summary>
        public void SetKeyboardSize(Size size)
        {
            // Only the parent's size is used, so the origin is 0,0; for a parent of 800x600 and a
            // keyboard of 600x200, the location is (100, 350).
            Rectangle parentRect = new Rectangle();
            parentRect.Size = Parent.Bounds.Size;

            Point loc = new Point();
            loc.X = parentRect.X + (parentRect.Width - size.Width) / 2;
            loc.Y = parentRect.Y + parentRect.Height - size.Height - 50;

            Location = loc;
            Size = size;
        }

        private void RelpaceControls()
        {
            for (int i = 0; i < _arrKeys.Length; i++)
            {
                BiConfCategoryItem item = (BiConfCategoryItem)(_arrKeys[i].Tag);
                if (item != null)
                {
                    // Each key's bounds come from the VIEW_RECT attribute of its category.
                    Rectangle rect = ((BiAttrRect)item.attrList["VIEW_RECT"]).ToRect();

                    // TabIndex mirrors the array position that UpdateKeyRect and RefreshKey index
                    // by.
                    _arrKeys[i].TabIndex = i;
                    _arrKeys[i].Bounds = rect;
                    _arrKeys[i].BringToFront();
                }
            }
        }

        /// <summary>
        /// Returns null when the panel is not hosted in a BiKeyBoardCantainer.
        /// </summary>
        private BiKeyBoardCantainer keyBoardCantainer
        {
            get { return Parent as BiKeyBoardCantainer; }
        }
    }
}
