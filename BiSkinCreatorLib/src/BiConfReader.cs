/*
 * Parses an INI-style text file into a two-level dictionary: section name to key list, and key to
 * raw value plus description. Every line is trimmed and blank lines are skipped. A line starting
 * with ';' is held as the description of the next section or key, and only the last such line is
 * kept. A duplicate section or key, or a line without a usable '=', is reported in a message box
 * and reading goes on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;  //messagebox


namespace BiSkinCreatorLib
{
    /// <summary>
    /// The value text after '=', and the ';' line that came just before the key, or null if there
    /// was none.
    /// </summary>
    public class BiRawAttr
    {
        public string strVal;
        public string strDesc;
    }

    public class BiConfAttrSubKeyList : Dictionary<string, BiRawAttr>{
        /// <summary>
        /// The ';' line just before the section header, with the ';' kept, or null.
        /// </summary>
        public string strDesc;
    };

    public class BiConfMainKeyList : Dictionary<string, BiConfAttrSubKeyList>{};

    public class BiConfReader
    {
        public static BiConfMainKeyList Load(string strFile)
        {
            BiConfMainKeyList cMainList = new BiConfMainKeyList();
            using (StreamReader rd = new StreamReader(strFile))
            {
                BiConfAttrSubKeyList cSubKeyList = null;
                string strComment = null;
                string strPreSubKeyName = null;
                while (!rd.EndOfStream)
                {
                    // ReadLine cannot return null here because EndOfStream was checked first.
                    string strLine = rd.ReadLine().Trim();
                    if (strLine.Trim() == "")
                    {
                        continue;
                    }
                    if (strLine[0] == ';') //readComment
                    {
                        // A later comment line replaces an earlier one, so of several consecutive
                        // ';' lines only the last becomes a description.
                        strComment = strLine.Trim();
                        continue;
                    }
                    else
                    {
                        strLine = strLine.Trim();
                        if (strLine.StartsWith("[") && strLine.EndsWith("]")) //create a new category
                        {
                            // Trim strips every leading and trailing bracket, so "[PANEL]" and
                            // "[[PANEL]]" both give "PANEL".
                            strLine = strLine.Trim("[]".ToCharArray()).Trim();
                            cSubKeyList = new BiConfAttrSubKeyList();
                            cSubKeyList.strDesc = strComment;
                            strComment = null;

                            try
                            {
                                // Set before Add, so it names the section even when Add fails as a
                                // duplicate; it is used only in the '=' error message.
                                strPreSubKeyName = strLine;
                                cMainList.Add(strLine, cSubKeyList);
                            }
                            catch (ArgumentException e)
                            {
                                string strE = e.Message + "重复项是:" + strLine;
                                System.Windows.Forms.MessageBox.Show(strE);
                            }

                            continue;
                        }
                        try
                        {
                            int iPos = strLine.IndexOf('=');
                            // -1 means no '=' and 0 means an empty key; both are reported. The
                            // pending comment is not cleared and passes to the next key.
                            if(iPos <=0){
                                MessageBox.Show("你是否在以下语句中使用了全角的 '='?\r\n["+ strPreSubKeyName +"]\r\n" + strLine);
                                continue;
                            }
                            BiRawAttr rawAttr = new BiRawAttr();
                            // Splits at the first '=', so "KEY_NUM = 12" gives key "KEY_NUM" and
                            // value "12", and a value may itself contain '='.
                            string strAttrKey = strLine.Substring(0, iPos).Trim();
                            rawAttr.strVal = strLine.Substring(iPos + 1).Trim();
                            rawAttr.strDesc = strComment;
                            strComment = null;
                            // A key before any section belongs to none and is skipped.
                            if (cSubKeyList != null)
                                cSubKeyList.Add(strAttrKey, rawAttr);
                        }
                        catch (ArgumentException e)
                        {
                            string strE = e.Message + "\r\n重复项是:" + strLine;
                            System.Windows.Forms.MessageBox.Show(strE);
                        }
                    }
                }
            }
            return cMainList;
        }
    }
}
