/*
 * Maps string keys to BiXmlCategoryItem definitions and adds no members.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BiSkinCreatorLib {
    public class BiXmlCategoryItemList : Dictionary<string, BiXmlCategoryItem> {
    }
}
