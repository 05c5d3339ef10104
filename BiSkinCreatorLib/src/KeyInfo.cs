/*
 * Plain data holder for one key: foreground and background style indexes, view and touch
 * rectangles, seven named strings and stat_style.
 */
using System.Drawing;

namespace BiSkinCreatorLib
{
    public class KeyInfo
    {

        public int foreStyleIndex;
        public int backStyleIndex;
        public Rectangle rectView;
        public Rectangle rectTouch;

        public string up;
        public string down;
        public string left;
        public string right;
        public string center;
        public string show;
        public string hold;

        public string stat_style;
    }
}
