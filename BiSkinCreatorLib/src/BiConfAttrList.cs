using System.Collections.Generic;

namespace BiSkinCreatorLib {
    public class BiConfAttrList : Dictionary<string, BiAttrType> {
    }
}
