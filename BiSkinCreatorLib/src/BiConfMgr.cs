using System;
using System.Collections.Generic;
using System.IO;

namespace BiSkinCreatorLib {
    /// <summary>
    /// Holds the type info of every settings kind, read once from the xml in the program's folder,
    /// and the files one editor lists.
    /// </summary>
    public class BiConfMgr {
        public static readonly string s_strTypeInfoFile = "TypeInfo.xml";
        private static BiXmlFileList _xmlFileList;
        private List<BiConfFileItem> _confFileList = new List<BiConfFileItem>();

        public static void IniTypeInfo() {
            _xmlFileList = new BiXmlParser().Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, s_strTypeInfoFile));
        }

        public static BiXmlFileList xmlFileList {
            get { return _xmlFileList; }
        }

        /// <summary>
        /// The description of the files with this extension, or null when none is known.
        /// </summary>
        public static BiXmlFileItem FindConfFile(string strExt) {
            foreach (BiXmlFileItem item in _xmlFileList) {
                if (item._strExt == strExt) {
                    return item;
                }
            }
            return null;
        }

        public List<BiConfFileItem> confFileList {
            get { return _confFileList; }
        }
    }
}
