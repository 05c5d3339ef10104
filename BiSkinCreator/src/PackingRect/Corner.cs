/*
 * Pairs a point with a rectangle, both set once in the constructor and returned by value through
 * getters, since they are structs.
 */
using System.Drawing;

namespace BiSkinCreator.PackingRect
{
    public class Corner
    {
        private Point point;
        private Rectangle rect;
        public Corner(Point p, Rectangle r)
        {
            point = p;
            rect = r;
        }
        public Point getPoint()
        {
            return point;
        }
        public Rectangle getRect()
        {
            return rect;
        }
    }
}
