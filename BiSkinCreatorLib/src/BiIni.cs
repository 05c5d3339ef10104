/*
 * Reads an INI-style text file into memory as sections of key/value strings and answers lookups
 * and edits on that copy; nothing here writes back to disk. Load replaces the whole table, so
 * every other method needs a completed Load first, either through a non-null constructor path or a
 * direct call.
 */
using System;
using System.Collections.Generic;
using System.IO;


namespace BiSkinCreatorLib {
    public class BiIni {
        /// <summary>
        /// Keys and values of one section; a repeated key keeps its last value.
        /// </summary>
        class MainKey {
            public Dictionary<string, string> subKeys = new Dictionary<string, string>();
        }

        private Dictionary<string, MainKey> listMainKey;
        public BiIni(string path) {
            if (path != null)
                this.Load(path);
        }
        /// <summary>
        /// Lines are trimmed, and "[name]" starts a section. Blank lines, lines without '=' and key
        /// lines before the first section are ignored. Only the text between the first and second
        /// '=' becomes the value, so "a=b=c" stores "b". A repeated section name replaces the
        /// earlier one, and a byte order mark sets the encoding when present.
        /// </summary>
        public bool Load(string path) {
            Dictionary<string, MainKey> sections = new Dictionary<string, MainKey>();
            using (StreamReader sr = new StreamReader(path, true)) {
                string line = null;
                MainKey section = null;//保存mainkey其对应的subkeys列表
                string strSectionName = null;//mainkey
                while (!sr.EndOfStream) {
                    line = sr.ReadLine();
                    line = line.Trim();
                    //取出[]包围的mainkey
                    if (line != null && line.StartsWith("[") && line.EndsWith("]")) {
                        if (section != null) {
                            sections[strSectionName] = section;
                        }
                        section = new MainKey();
                        // Trims bracket characters from both ends, so "[CAND]" gives "CAND".
                        strSectionName = line.Trim("[]".ToCharArray());
                    }
                    //取出mainkey下的subkeys
                    else if (line != null && line != "" && section != null) {
                        string[] keyValue = line.Split("=".ToCharArray());
                        if (keyValue.Length > 1)
                            section.subKeys[keyValue[0].Trim()] = keyValue[1].Trim();
                    }
                }
                if (section != null) {
                    sections[strSectionName] = section;
                }
                this.listMainKey = sections;
                return true;
            }
        }
        //返回所有的mainkeyName
        public string[] GetMainkeyNames() {
            return this.CollectionToStringArray(this.listMainKey.Keys);
        }
        public string[] GetSubkeyNames(string mainkey) {
            return this.CollectionToStringArray(this.listMainKey[mainkey].subKeys.Keys);
        }
        public bool TestKeyExist(string mainkey, string subkey) {
            return this.listMainKey.ContainsKey(mainkey) && this.listMainKey[mainkey].subKeys.ContainsKey(subkey);
        }
        public string GetKeyValue(string mainkey, string subkey) {
            if (this.TestKeyExist(mainkey, subkey)) {
                return this.listMainKey[mainkey].subKeys[subkey];
            }
            // A missing section or key reads as an empty string, which GetKeyValueLong then fails
            // to parse.
            return "";
        }
        public long GetKeyValueLong(string mainkey, string subkey) {
            return long.Parse(this.GetKeyValue(mainkey, subkey));
        }
        /// <summary>
        /// The section must exist, or the indexer throws KeyNotFoundException; a new key is added.
        /// </summary>
        public string SetKeyValue(string mainkey, string subkey, string val) {
            return this.listMainKey[mainkey].subKeys[subkey] = val;
        }
        public string SetKeyValueLong(string mainkey, string subkey, long val) {
            return this.listMainKey[mainkey].subKeys[subkey] = val.ToString();
        }
        /// <summary>
        /// Returns the given key name whether or not it was present.
        /// </summary>
        public string DeleteKey(string mainkey, string subkey) {
            this.listMainKey[mainkey].subKeys.Remove(subkey);
            return subkey;
        }

        //将collection集合转成stringArray,如果this.listMainKey中数据改变，返回的数据将不是最新的内容
        protected string[] CollectionToStringArray(System.Collections.ICollection collection) {
            string[] keyArray = new string[collection.Count];
            int index = 0;
            foreach (string key in collection) {
                keyArray[index++] = key;
            }
            return keyArray;
        }
    }
}
