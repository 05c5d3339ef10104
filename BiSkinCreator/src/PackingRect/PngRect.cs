namespace BiSkinCreator.PackingRect
{
    /// <summary>
    /// A slice's place in the sheet: start point and size.
    /// </summary>
    public class PngRect
    {
        /// <summary>
        /// Stays at (0,0) until a packing sets it.
        /// </summary>
        private Point startP = new Point(0, 0);
        private int width;
        private int height;

        public PngRect(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public Point getStartP()
        {
            return startP;
        }

        public void setStartP(Point p)
        {
            startP = p;
        }

        /// <summary>
        /// The stop point is exclusive. For example, start (10,5) with size 20x8 gives (30,13), the
        /// first point outside.
        /// </summary>
        public Point getStopP()
        {
            return new Point(startP.getX() + width, startP.getY() + height);
        }

        public int getWidth()
        {
            return width;
        }

        public int getHeight()
        {
            return height;
        }

        // 点在 [start, stop) 内
        public bool contains(Point p)
        {
            return p.getX() >= startP.getX() && p.getX() < startP.getX() + width
                && p.getY() >= startP.getY() && p.getY() < startP.getY() + height;
        }
    }
}
