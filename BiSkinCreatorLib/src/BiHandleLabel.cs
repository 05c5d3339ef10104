/*
 * Eight small labels act as resize handles around one bound control, each placed at a fixed
 * fraction of the control's edges with a matching arrow cursor. The handles sit in the control's
 * parent and follow it whenever it moves or resizes. A left-button drag passes the handle index
 * together with the mouse-down point and the current point to ControlSizeChanged. That call goes
 * to every other BiKeyLable in the same parent and then to the bound control, so all keys change
 * together. Arrow keys do the same through a zero-size textbox that takes focus when the pointer
 * enters or leaves a handle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BiSkinCreatorLib
{
    /// <summary>
    /// 用于处理尺寸变化的控件
    /// </summary>
    class BiHandleLabel : Label
    {
        #region 类属性
        //any adjust should be less than 10, otherwise 'textbox' will be out of sight
        public static readonly int MIN_SIZE = 10; //手柄控件变小时小于这个值时,隐藏它
        /// <summary>
        /// ChangeBound centres each handle on its point with BOX_SIZE / 2 = 3 pixels of integer
        /// offset, so a 7-pixel box spans 3 pixels on each side.
        /// </summary>
        public static readonly int BOX_SIZE = 7; //每个手柄控件的宽高
       
        // 8个箭头指向的方向.
        public static readonly Cursor[] s_arrArrows = new Cursor[] 
        {
            Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE,
            Cursors.SizeWE, Cursors.SizeNESW, Cursors.SizeNS, Cursors.SizeNWSE 
        };
        // control's eight handles position
        public static readonly PointF[] s_ptScales = new PointF[] 
        { new PointF(0, 0), new PointF(0.5f, 0), new PointF(1, 0),
        new PointF(0, 0.5f), new PointF(1, 0.5f), new PointF(0, 1),
        new PointF(0.5f, 1), new PointF(1, 1) };
        #endregion //类属性

        /// <summary>
        /// The handle follows this control's LocationChanged and SizeChanged events, and resize
        /// calls go to it last.
        /// </summary>
        protected BiBoundControl _refBoundCtrl; //手柄控件是依附于某个特定ctrl.
        //这是鼠标down的时候,该refCtrl当前的bound.采用手柄缩放控件的时候,我们是基于鼠标mouseDown时候该对象的bound作为缩放前提的.
        private Rectangle _startRect;
        /// <summary>
        /// Pointer position at mouse-down, in this handle's own coordinates; each move passes it
        /// with the current position.
        /// </summary>
        private Point _startPt;
        /// <summary>
        /// Zero-size textbox that receives focus so that arrow keys reach textBox_KeyDown.
        /// </summary>
        private TextBox _textbox;

        /// <summary>
        /// iIndex must be 0 to 7 because it indexes both eight-entry tables; it is kept in
        /// TabIndex, which later serves as the handle index.
        /// </summary>
        internal BiHandleLabel(int iIndex, BiBoundControl refBoundCtrl)
        {
            _refBoundCtrl = refBoundCtrl;

            TabIndex = iIndex;
            Text = iIndex.ToString();
            FlatStyle = FlatStyle.Flat;
            BorderStyle = BorderStyle.FixedSingle;            

            BackColor = Color.White;
            Cursor = s_arrArrows[iIndex];

            MouseDown += new MouseEventHandler(handle_MouseDown);//只在手柄上才reset这个textbox
            MouseMove += new MouseEventHandler(handle_MouseMove);
            MouseUp += new MouseEventHandler(handle_MouseUp);
            MouseEnter += new EventHandler(BiHandleLabel_MouseEnter);
            MouseLeave += new EventHandler(BiHandleLabel_MouseLeave);
            // These subscriptions keep the handle attached to the control's moving edge.
            refBoundCtrl.refCtrl.LocationChanged += new EventHandler(refCtrl_LocationChanged);
            refBoundCtrl.refCtrl.SizeChanged += new EventHandler(refCtrl_SizeChanged);
            // only shows when the control is selected
            Visible = false;

            // Parent is set before CreateTextBox and ChangeBound: the textbox joins the same
            // container, and the handle bounds are in the control's parent coordinates.
            Parent = _refBoundCtrl.refCtrl.Parent;
                                    
            CreateTextBox();           
            ChangeBound();
        }

        /// <summary>
        /// Focusing the hidden textbox on leave as well as enter keeps arrow keys going to the last
        /// handle the pointer touched.
        /// </summary>
        private void BiHandleLabel_MouseLeave(object sender, EventArgs e)
        {
            _textbox.Focus();
        }

        private void BiHandleLabel_MouseEnter(object sender, EventArgs e)
        {
            _textbox.Focus();
        }

        private void refCtrl_SizeChanged(object sender, EventArgs e)
        {
            ChangeBound();
        }

        private void refCtrl_LocationChanged(object sender, EventArgs e)
        {
            ChangeBound();
        }

        private void handle_MouseDown(object sender, MouseEventArgs e)
        {            
            // Resizing adds the offset from this point to the live bounds; the offsets do not add
            // up because the handle moves with the edge it drags.
            _startRect = _refBoundCtrl.refCtrl.Bounds;//鼠标down的时候,那个refCtrl的Rect.            
            // e.X and e.Y are relative to this handle, not to the parent.
            _startPt = new Point(e.X, e.Y);
            // Handles stay shown while dragging: the offsets are read in this handle's own
            // coordinates, which Mono does not keep for a hidden control.
        }

        /// <summary>
        /// mouseMove的时候,我们凭借鼠标mouseDown的时候的bound,利用于指定手柄index的缩放
        /// </summary>
        private void handle_MouseMove(object sender, MouseEventArgs e)
        {
            //如果refCtrl 的父窗体发生了变化,且鼠标下来的时候当前不是refCtrl的父窗体,那么不能拖动尺柄
            if (Parent.Parent != null)
            {
                // The container's bounds and the pointer are both converted to screen coordinates;
                // a move with the pointer outside the container is ignored.
                Rectangle parentScreenRect = Parent.Parent.RectangleToScreen(Parent.Bounds);
                Point pt = PointToScreen(new Point(e.X, e.Y));
                if (!parentScreenRect.Contains(pt))
                { return; }
            }
            // Only a left-button drag resizes; plain hovering changes nothing.
            if (e.Button != MouseButtons.Left) { return; }

            // The same index and offsets go to every other key label in the parent, so all keys
            // are resized together.
            foreach (Control c in _refBoundCtrl.refCtrl.Parent.Controls)
            {
                if (c != _refBoundCtrl.refCtrl && c is BiKeyLable)
                {
                    BiKeyLable key = c as BiKeyLable;
                    key.boundCtrl.ControlSizeChanged(TabIndex, _startPt, e.Location);
                }
            }
            _refBoundCtrl.ControlSizeChanged(TabIndex,_startPt, e.Location);

        }

        private void handle_MouseUp(object sender, MouseEventArgs e)
        {
            // Handles are shown again once the drag ends.
            _refBoundCtrl.ShowHandles(true);//mouseUp的时候显示手柄.
        }
              
        /// <summary>
        /// 当refCtrl的大小改变的时候,我们调整本手柄在其中的位置,凭借的是本手柄对应的scale
        /// </summary>
        private void ChangeBound()//把改变手柄位置的代码抽来出来单独放在一个函数
        {
            int halfBoxSize = BOX_SIZE / 2;

            Rectangle conRect = _refBoundCtrl.refCtrl.Bounds;
            Point startLoc;
            startLoc = new Point();
            // For handle 4, scale (1, 0.5), on bounds X=100 Y=20 W=40 H=30: X = 100 + 40 - 3 = 137
            // and Y = 20 + 15 - 3 = 32.
            startLoc.X = conRect.X + (int)(s_ptScales[TabIndex].X * conRect.Width) - halfBoxSize;
            startLoc.Y = conRect.Y + (int)(s_ptScales[TabIndex].Y * conRect.Height) - halfBoxSize;
            SetBounds(startLoc.X, startLoc.Y, BOX_SIZE, BOX_SIZE);
            //基于scale设置每个手柄控件(控件的父窗体和_refCtrl相同)的bound,初始尺寸为手柄的框框尺寸,
            //显示的时候居中位置根据手柄个性设置不同位置,以_refCtrl的长/宽区分人.    
        }
        //用一个固定隐藏的textBox 接受输入，微调控件
        private void CreateTextBox()
        {
            // Width and height of zero keep the textbox out of sight while it can still hold
            // focus.
            _textbox = new TextBox();
            _textbox.Width = 0;
            _textbox.Height = 0; //显示不可见
            _textbox.TabStop = true;
            _textbox.KeyDown += new KeyEventHandler(textBox_KeyDown);

            // Creates the window handle at once so the textbox can take focus before it is first
            // shown.
            _textbox.CreateControl();
            _textbox.Parent = Parent;
        }

        private void textBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys.Left, Up, Right and Down are consecutive enum values, so this range admits only
            // the four arrow keys.
            if (e.KeyCode < Keys.Left || e.KeyCode > Keys.Down) { return; }

            // Arrow keys resize all key labels in the parent, as a drag does.
            foreach (Control c in _refBoundCtrl.refCtrl.Parent.Controls)
            {
                if (c != _refBoundCtrl.refCtrl && c is BiKeyLable)
                {
                    BiKeyLable key = c as BiKeyLable;
                    key.boundCtrl.ControlSizeChanged(TabIndex, e.KeyCode);
                }
            }

            _refBoundCtrl.ControlSizeChanged(TabIndex, e.KeyCode);        
        }
    }
}
