/*
 * A plain List of BiXmlFileItem entries with no added members.
 */
using System.Collections.Generic;


namespace BiSkinCreatorLib {
    public class BiXmlFileList : List<BiXmlFileItem> {
    }
}
