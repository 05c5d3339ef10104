/*
 * Plain data holder that pairs a named slice image with its packing rectangle, a determined flag
 * and an item id.
 */
using System.Drawing;
using System.Windows.Forms;
using BiSkinCreator.PackingRect;

namespace BiSkinCreator
{
    public class ImgSliceInfo
    {
        public BiSkinCreator.PackingRect.PngRect rect;
        public string name;
        public Image img;
        public bool determined;

        public int item_id;
    }
}
