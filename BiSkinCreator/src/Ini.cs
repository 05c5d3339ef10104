/*
 * Parses an INI-style text file into an in-memory map of sections to key/value pairs, then serves
 * reads, writes and deletes against that map. Load fills a temporary dictionary while it scans the
 * lines and assigns it to listMainKey only after the whole file has been read, so a read that
 * throws leaves earlier data in place. Nothing here writes changes back to disk.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace BiSkinCreator
{
    public class Ini
    {
        private class MainKey
        {
            public Dictionary<string, string> subKeys = new Dictionary<string, string>(); // 子键和子键值
        }
        Dictionary<string, MainKey> listMainKey; // 分组子键组成的字典

        public Ini(string path)
        {
            // With a null path nothing is loaded and listMainKey stays null until Load is called.
            if (path != null)
                Load(path);
        }
        public bool Load(string path) // 读取配置文件，文件必须存在并且能被正确的读取
        {
            Dictionary<string, MainKey> tempMainKey = new Dictionary<string, MainKey>(); // 临时的子键+子键值字典 用来接收读入的数据
            // The true argument detects the encoding from a byte order mark, falling back to
            // UTF-8.
            using (StreamReader sr = new StreamReader(path, true))
            {
                string text;
                string mainKey = null;
                MainKey tSubKey = null;

                while (!sr.EndOfStream)	// 判断是否文件末尾
                {
                    text = sr.ReadLine(); // 读入一行ini文件数据
                    // Trim removes every leading and trailing bracket, so "[Skin]" gives "Skin"
                    // and "[[a]]" gives "a".
                    if (text != null && text.StartsWith("[") && text.EndsWith("]"))	// 判断是否此行为[mainKey],以[]为标志
                    {
                        // A repeated header replaces the earlier section wholesale: "[a] x=1 [a]
                        // y=2" leaves section a with only y.
                        if (tSubKey != null)
                            tempMainKey[mainKey] = tSubKey; // 设置上一个mainKey的值为tSubKey

                        tSubKey = new MainKey();	// 定义MainKey的值
                        mainKey = text.Trim("[]".ToCharArray()); // 去掉数据首末的[]只留中间的为GroupKet
                    }
                    else if (text != null && text.Contains("=") && tSubKey != null) // 此行为子键及其值
                    {
                        string[] stringList = text.Split("=".ToCharArray(), 2); // stringList[0]为子键 [1]为子键的值
                        // Only the first '=' separates key from value, so a value may contain '='.
                        // A line with no '=', such as a comment, is skipped.
                        tSubKey.subKeys[stringList[0].Trim()] = stringList[1].Trim(); // 字典 键=值
                    }
                }
                // The final section is stored here, since no later header triggers the save.
                if (tSubKey != null)
                    tempMainKey[mainKey] = tSubKey; // 设置最后一个mainKey的值为tSubKey

                listMainKey = tempMainKey; // 把读取的ini数据交给listMainKey
                return true;
            }
        }
        // mainkey 主键或Section
        public string[] GetMainkeyNames() // 获取所有的主键的名字
        {
            return CollectionToStringArray(listMainKey.Keys);
        }
        // subkey 子键或Key
        public string[] GetSubkeyNames(string mainkey) // 获取指定的主键下所有子键名字
        {
            // Throws KeyNotFoundException for an unknown section, unlike GetKeyValue.
            return CollectionToStringArray(listMainKey[mainkey].subKeys.Keys);
        }
        public bool TestKeyExist(string mainkey, string subkey) // 检测key是否存在
        {
            return listMainKey.ContainsKey(mainkey) && listMainKey[mainkey].subKeys.ContainsKey(subkey);
        }
        // SET GET 函数
        public string GetKeyValue(string mainkey, string subkey) // 获取指定子键的值
        {
            if (TestKeyExist(mainkey, subkey))
                return listMainKey[mainkey].subKeys[subkey];
            // Missing keys return "", so GetKeyValueLong on a missing key throws FormatException.
            return "";
        }
        public long GetKeyValueLong(string mainkey, string subkey)
        {
            return long.Parse(GetKeyValue(mainkey, subkey));
        }
        public string SetKeyValue(string mainkey, string subkey, string val) // 设置指定的子键的值
        {
            // The section must already exist or the indexer throws; an absent subkey is created,
            // and val is returned.
            return listMainKey[mainkey].subKeys[subkey] = val;
        }
        public string SetKeyValueLong(string mainkey, string subkey, long val)
        {
            return listMainKey[mainkey].subKeys[subkey] = val.ToString();
        }
        // 删除指定子键
        public string DeleteKey(string mainkey, string subkey)
        {
            // Removing an absent subkey does nothing, but the section must exist.
            listMainKey[mainkey].subKeys.Remove(subkey);
            return subkey;
        }
        // 把集合转换为一个strng数组
        protected string[] CollectionToStringArray(System.Collections.ICollection collection)
        {
            string[] stringArray = new string[collection.Count];
            int i = 0;
            // Each item is cast to string, which throws InvalidCastException for non-string items.
            foreach (string item in collection)
            {
                stringArray[i++] = item;
            }
            return stringArray;
        }
    }
}
