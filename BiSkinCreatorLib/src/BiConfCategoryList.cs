using System.Collections.Generic;

namespace BiSkinCreatorLib {
    public class BiConfCategoryList : Dictionary<string, BiConfCategoryItem> {
    }
}
