/*
 * Makes a Windows Forms control editable on its parent. A click selects the control and shows
 * eight resize handle labels, and Ctrl-click adds it to the current selection. Arrow keys and
 * Ctrl+Shift left-drag move every selected sibling BiKeyLable's bound control together, and the
 * ControlSizeChanged methods resize from a handle. A zero-size TextBox that takes focus on click
 * carries the arrow keys. Every move and resize returns early unless _bSelect is set, and
 * positions are clamped inside the parent.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace BiSkinCreatorLib
{
    public class BiBoundControl
    {
        /// <summary>
        /// Smallest width and height that mouse resizing in ControlSizeChanged can produce; a
        /// smaller result is raised to this.
        /// </summary>
        const int MIN_SIZE = 10;
        const int BOX_SIZE = 7;

        TextBox _textbox;
        Control _refCtrl;
        /// <summary>
        /// One flag per handle index 0 to 7, and a false entry keeps that handle hidden. It needs
        /// at least eight entries, because ShowHandles reads indexes 0 to 7.
        /// </summary>
        bool[] _arrEnableFlag;
        /// <summary>
        /// Set only through ShowHandlesAndSelect; while it is false, every ControlMove and
        /// ControlSizeChanged call returns at once.
        /// </summary>
        bool _bSelect = false;
        bool _bCanMoveByMouse = true;
        /// <summary>
        /// Press point in the control's own coordinates, recorded on MouseDown and used as the drag
        /// origin for every selected sibling.
        /// </summary>
        Point _oPointClicked;
        /// <summary>
        /// Eight handle labels, built on the first ShowHandles call; the index order matches the
        /// handle numbers used in ControlSizeChanged.
        /// </summary>
        Label[] _arrHandles;

        /// <summary>
        /// With bCanMoveByMouse false, dragging is off and a click does not focus the arrow-key
        /// textbox.
        /// </summary>
        public BiBoundControl(Control moveControl, bool[] arrEnableFlag, bool bCanMoveByMouse = true)
        {
            Initialize(moveControl, arrEnableFlag);
            _bCanMoveByMouse = bCanMoveByMouse;
        }

        public BiBoundControl(Control moveControl)
        {
            bool[] arrEnableFlag = new bool[8];
            for(int i = 0; i < arrEnableFlag.Length; ++i)
            { 
                arrEnableFlag[i]=true;
            }
            Initialize(moveControl, arrEnableFlag);
        }

        public Control refCtrl
        {
            get
            {
                return _refCtrl;
            }
        }

        /// <summary>
        /// Runs once, and later calls return early. The textbox is created here too, so _refCtrl
        /// must already have a parent when handles are first shown.
        /// </summary>
        private void InitHandles()
        {
            if (_arrHandles != null)
            {
                return;
            }
            _arrHandles = new Label[8];
            for (int i = 0; i < 8; i++)
            {
                _arrHandles[i] = new BiHandleLabel(i, this);
            }
            CreateTextBox();
        }

        /// <summary>
        /// Keys.Left, Up, Right and Down are consecutive enum values, so the range test keeps only
        /// arrows. Every sibling BiKeyLable gets the key, and unselected ones ignore it.
        /// </summary>
        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode < Keys.Left || e.KeyCode > Keys.Down)//不是方向键
            {
                return;
            }
            foreach (Control ctrl in _refCtrl.Parent.Controls)
            {
                if (ctrl is BiKeyLable)
                {
                    BiKeyLable key = ctrl as BiKeyLable;
                    key.boundCtrl.ControlMove(e.KeyCode);
                }
            }
        }


        /// <summary>
        /// MouseDown precedes Click in Windows Forms, so ShowHandles has already built _textbox by
        /// the time it is focused here. Without Ctrl, every sibling's bound control is deselected
        /// and then this one is reselected; with Ctrl, the existing selection is kept.
        /// </summary>
        private void Control_Click(Object sender, EventArgs e)
        {
            if (_bCanMoveByMouse)
            {
                _textbox.Focus();
            }
            _refCtrl = sender as Control;
            bool bCtrlDown = (Control.ModifierKeys & Keys.Control) == Keys.Control;
            if (!bCtrlDown)
            {
                foreach (Control ctrl in _refCtrl.Parent.Controls)
                {
                    BiKeyLable key = ctrl as BiKeyLable;
                    if (key != null)
                    {
                        key.boundCtrl.ShowHandlesAndSelect(false);
                    }
                }
            }
            ShowHandlesAndSelect(true);
        }

        /// <summary>
        /// Hides the handles while the button is down. MouseUp shows them again and makes the
        /// control visible, undoing any hiding ControlLocality did during a drag.
        /// </summary>
        private void Control_MouseDown(object sender, MouseEventArgs e)
        {
            _oPointClicked = e.Location;
            ShowHandles(false);
        }

        private void Control_MouseUp(object sender, MouseEventArgs e)
        {
            ShowHandles(true);
            _refCtrl.Visible = true;
        }

        /// <summary>
        /// Dragging needs Ctrl+Shift plus the left button, on an element whose mouse moving is on;
        /// all selected sibling labels move by the same offset from the press point.
        /// </summary>
        private void Control_MouseMove(object sender, MouseEventArgs e)
        {
            bool bCtrlShiftDown = (Control.ModifierKeys & Keys.Control) == Keys.Control && (Control.ModifierKeys & Keys.Shift) == Keys.Shift;
            if (bCtrlShiftDown && e.Button == MouseButtons.Left && _bCanMoveByMouse)
            {
                // Each sibling receives this control's press point, and ControlMove skips the
                // unselected ones.
                foreach (Control ctrl in _refCtrl.Parent.Controls)
                {
                    if (ctrl is BiKeyLable)
                    {
                        BiKeyLable key = ctrl as BiKeyLable;
                        key.boundCtrl.ControlMove(_oPointClicked, e.Location);
                    }
                }
            }
        }

        /// <summary>
        /// A zero-size tab-stop TextBox on the same parent, used only to take focus and receive
        /// arrow keys for textBox_KeyDown.
        /// </summary>
        private void CreateTextBox()
        {
            _textbox = new TextBox();
            _textbox.CreateControl();
            _textbox.Width = 0;
            _textbox.Height = 0;
            _textbox.TabStop = true;
            _textbox.KeyDown += textBox_KeyDown;
            _textbox.Parent = _refCtrl.Parent;
        }

        /// <summary>
        /// Pushes the control back inside the parent's Width and Height, and hides it whenever a
        /// correction was needed. Example: with parent width 100, a control of width 30 at Left 80
        /// becomes Left 70 and invisible. Callers make it visible again.
        /// </summary>
        private void ControlLocality()
        {
            if (_refCtrl.Location.X < 0)
            {
                _refCtrl.Visible = false;
                _refCtrl.Left = 0;
            }
            if (_refCtrl.Location.Y < 0)
            {
                _refCtrl.Visible = false;
                _refCtrl.Top = 0;
            }
            if (_refCtrl.Location.X + _refCtrl.Width > _refCtrl.Parent.Width)
            {
                _refCtrl.Visible = false;
                _refCtrl.Left = _refCtrl.Parent.Width - _refCtrl.Width;
            }
            if (_refCtrl.Location.Y + _refCtrl.Height > _refCtrl.Parent.Height)
            {
                _refCtrl.Visible = false;
                _refCtrl.Top = _refCtrl.Parent.Height - _refCtrl.Height;
            }
        }

        /// <summary>
        /// A disabled handle stays hidden whatever bVisible is. Shown handles are brought to the
        /// front so the control does not cover them.
        /// </summary>
        internal void ShowHandles(bool bVisible)
        {
            InitHandles();
            for (int i = 0; i < 8; ++i)
            {
                bool bShow = _arrEnableFlag[i] ? bVisible : false;
                _arrHandles[i].Visible = bShow;
                if (bShow)
                {
                    _arrHandles[i].BringToFront();
                }
            }
        }

        public void ShowHandlesAndSelect(bool bVisible)
        {
            ShowHandles(bVisible);
            _bSelect = bVisible;
        }

        /// <summary>
        /// Only hooks the four mouse events; handles and the textbox are built later, on the first
        /// ShowHandles call.
        /// </summary>
        void Initialize(Control moveControl, bool[] arrEnableFlag)
        {
            _arrEnableFlag = arrEnableFlag;
            _refCtrl = moveControl;
            _refCtrl.MouseDown += Control_MouseDown;
            _refCtrl.MouseUp += Control_MouseUp;
            _refCtrl.MouseMove += Control_MouseMove;
            _refCtrl.Click += Control_Click;
        }

        /// <summary>
        /// Moves one pixel per arrow key, then clamps with ControlLocality and forces the control
        /// visible again. Delete removes the handles, the control and the textbox from their
        /// parents.
        /// </summary>
        void ControlMove(Keys keyCode)
        {
            if (!_bSelect)
            {
                return;
            }
            switch (keyCode)
            {
                case Keys.Left:
                    _refCtrl.Left -= 1;
                    break;
                case Keys.Up:
                    _refCtrl.Top -= 1;
                    break;
                case Keys.Right:
                    _refCtrl.Left += 1;
                    break;
                case Keys.Down:
                    _refCtrl.Top += 1;
                    break;
                case Keys.Delete:
                    {
                        for (int i = 0; i < 8; ++i)
                            _refCtrl.Parent.Controls.Remove(_arrHandles[i]);
                        _refCtrl.Parent.Controls.Remove(_refCtrl);
                        _textbox.Parent.Controls.Remove(_textbox);
                        break;
                    }
            }
            if (keyCode >= Keys.Left && keyCode <= Keys.Down) 
            {
                ControlLocality();
                _refCtrl.Visible = true;
            }
        }

        /// <summary>
        /// Shifts the control by the drag offset, then clamps it to the parent's client area.
        /// Example: press at (5,5) and mouse now at (8,4), with Left 20 and Top 20, gives Left 23
        /// and Top 19. A negative position becomes 0, and one past the far edge becomes client size
        /// minus control size.
        /// </summary>
        void ControlMove(Point oldPt, Point newPt)
        {
            if (!_bSelect)
            {
                return;
            }
            int x = _refCtrl.Left + (newPt.X - oldPt.X);
            int y = _refCtrl.Top + (newPt.Y - oldPt.Y);
            int cxMove = _refCtrl.Width;
            int cyMove = _refCtrl.Height;

            x = x < 0 ? 0 : (x + cxMove) > _refCtrl.Parent.ClientRectangle.Width ? _refCtrl.Parent.ClientRectangle.Width - cxMove : x;
            y = y < 0 ? 0 : (y + cyMove) > _refCtrl.Parent.ClientRectangle.Height ? _refCtrl.Parent.ClientRectangle.Height - cyMove : y;

            _refCtrl.Left = x;
            _refCtrl.Top = y;
            ControlLocality();
        }

        /// <summary>
        /// Only edge handles respond: 3 is the left edge, 4 the right, 1 the top and 6 the bottom.
        /// Moving the left or top edge shifts Left or Top and changes Width or Height the other
        /// way, so the opposite edge stays put.
        /// </summary>
        public void ControlSizeChanged(int handleIndex, Keys keyCode)
        {
            if (!_bSelect)
            {
                return;
            }
            switch (keyCode)
            {
                case Keys.Left:
                    if (handleIndex == 3)
                    {
                        refCtrl.Left -= 1;
                        refCtrl.Width += 1;
                    }
                    else if (handleIndex == 4)
                    {
                        refCtrl.Width -= 1;
                    }
                    break;
                case Keys.Up:
                    if (handleIndex == 1)
                    {
                        refCtrl.Top -= 1;
                        refCtrl.Height += 1;
                    }
                    else if (handleIndex == 6)
                    {
                        refCtrl.Height -= 1;
                    }
                    break;
                case Keys.Right:
                    if (handleIndex == 3)
                    {
                        refCtrl.Left += 1;
                        refCtrl.Width -= 1;
                    }
                    else if (handleIndex == 4)
                    {
                        refCtrl.Width += 1;
                    }
                    break;
                case Keys.Down:
                    if (handleIndex == 1)
                    {
                        refCtrl.Top += 1;
                        refCtrl.Height -= 1;
                    }
                    else if (handleIndex == 6)
                    {
                        refCtrl.Height += 1;
                    }
                    break;
            }
        }

        /// <summary>
        /// Handles run 0 top-left, 1 top, 2 top-right, 3 left, 4 right, 5 bottom-left, 6 bottom, 7
        /// bottom-right. Left and top handles subtract the mouse offset from the size and recompute
        /// x or y from the fixed right or bottom edge; the others add it.
        /// </summary>
        public void ControlSizeChanged(int handleIndex, Point oldPt, Point newPt)
        {
            if (!_bSelect)
            {
                return;
            }
            Rectangle rectNow = refCtrl.Bounds;
            int x = rectNow.Left;
            int y = rectNow.Top;
            int cx = rectNow.Width;
            int cy = rectNow.Height;
            switch (handleIndex)
            {
                case 0:
                    cx -= newPt.X - oldPt.X;
                    cy -= newPt.Y - oldPt.Y;
                    // Example: with bounds (50,50,40,40), dragging handle 0 by (35,0) makes cx 5,
                    // raised to 10. x becomes 90 minus 10, which is 80, and y stays 50.
                    cx = cx > MIN_SIZE ? cx : MIN_SIZE;
                    cy = cy > MIN_SIZE ? cy : MIN_SIZE;
                    x = rectNow.Right - cx;
                    y = rectNow.Bottom - cy;
                    break;
                case 1:
                    cy -= newPt.Y - oldPt.Y;
                    cy = cy > MIN_SIZE ? cy : MIN_SIZE;
                    y = rectNow.Bottom - cy;
                    break;
                case 2:
                    cx += newPt.X - oldPt.X;
                    cy -= newPt.Y - oldPt.Y;
                    cx = cx > MIN_SIZE ? cx : MIN_SIZE;
                    cy = cy > MIN_SIZE ? cy : MIN_SIZE;
                    y = rectNow.Bottom - cy;
                    break;
                case 3:
                    cx -= newPt.X - oldPt.X;
                    cx = cx > MIN_SIZE ? cx : MIN_SIZE;
                    x = rectNow.Right - cx;
                    break;
                case 4:
                    cx += newPt.X - oldPt.X;
                    cx = cx > MIN_SIZE ? cx : MIN_SIZE;
                    break;
                case 5:
                    cx -= newPt.X - oldPt.X;
                    cy += newPt.Y - oldPt.Y;
                    cx = cx > MIN_SIZE ? cx : MIN_SIZE;
                    cy = cy > MIN_SIZE ? cy : MIN_SIZE;
                    x = rectNow.Right - cx;
                    break;
                case 6:
                    cy = cy + newPt.Y - oldPt.Y;
                    cy = cy > MIN_SIZE ? cy : MIN_SIZE;
                    break;
                case 7:
                    cx += newPt.X - oldPt.X;
                    cy += newPt.Y - oldPt.Y;
                    cx = cx > MIN_SIZE ? cx : MIN_SIZE;
                    cy = cy > MIN_SIZE ? cy : MIN_SIZE;
                    break;
            }

            // A negative x or y is raised to 0 without changing cx or cy, so the opposite edge
            // moves in that case.
            x = x < 0 ? 0 : x;
            y = y < 0 ? 0 : y;

            refCtrl.SetBounds(x, y, cx, cy);
        }
    }
}
