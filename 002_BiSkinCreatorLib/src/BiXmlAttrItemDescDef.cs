namespace BiSkinCreatorLib {
    public class BiXmlAttrItemDescDef {
        private string _strDesc;
        public virtual string strDesc {
            get { return _strDesc; }
            set { _strDesc = value; }
        }
    }//BiXmlAttrItemDescDef
}
