using System.Collections.Generic;
using System.Windows.Forms;

namespace BiSkinCreatorLib {
    /// <summary>
    /// 用于存储对candMgr中属性文件中cateogory原始内容的描述,
    /// 这里存储的数据请不要更改
    /// </summary>
    public class BiXmlAttrItemList : Dictionary<string, BiXmlAttrItem> {

    }//BiXmlAttrItemList
}
