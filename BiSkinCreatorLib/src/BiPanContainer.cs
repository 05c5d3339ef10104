/*
 * A panel that, on each resize, stretches its single child over the client area. With zero or
 * several children it leaves them alone.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace BiSkinCreatorLib {
    /// <summary>
    /// 负责跟随父控件的大小变化,调整子控件的布局
    /// </summary>
    public class BiPanContainer : Panel {
        public BiPanContainer() {
            this.SizeChanged += new EventHandler(BiPanContainer_SizeChanged);
        }
        void BiPanContainer_SizeChanged(object sender, EventArgs e) {
            if(Controls.Count == 1)
            {
                Control c = Controls[0];
                // The child fills the client area, inside any border.
                Rectangle rct = ClientRectangle;
                // Example: a 200x100 client area gives the child bounds (1, 0, 199, 100).
                rct.X = 1;
                rct.Y = 0;
                rct.Width -= 1;
                c.Bounds = rct;
            }
        }
    }
}
