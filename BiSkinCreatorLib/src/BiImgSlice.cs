/*
 * Reads a text file of image slice definitions in INI form and returns one BiImgSlice per
 * bracketed section. A "[GLOBAL]" section supplies USE_ALPHA, and every other section begins a
 * slice whose SOURCE_RECT, INNER_RECT and SCALE lines fill its fields. The slice name set comes
 * from the file name without its extension. When requested, a PNG with that name in the same
 * folder is loaded. Any exception shows a message box and ends the process, so a caller only ever
 * receives a list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;


namespace BiSkinCreatorLib
{
    /// <summary>
    /// 图片切片示意图
    /// </summary>
    public class BiImgSlice
    {
        public string name;             // save the slices' name
        public Rectangle srcRect;       // the full array's rect, including frame
        public Rectangle innerRect;     // the location of pinture the slices' region
        /// <summary>
        /// Five flags from the SCALE line, each true for a nonzero value; stays null when there is
        /// no SCALE line with at least five values.
        /// </summary>
        public bool[] scales;            // 0~4 表示每条边是否参与拉伸

        //返回值.图片的path.切片数.0.切片值.切片值+1.切片值+2.……
        public static List<BiImgSlice> LoadSlices(string path, bool getImage, out int useAlpha, out string slicesName, out Image img)
        {
            // Slices are collected only when the next header or the end of the file closes them,
            // so the slice being filled is kept separately.
            List<BiImgSlice> slices = null;

            // The outputs are set before the try so that they are assigned on every path.
            useAlpha = 0;
            slicesName = null;
            img = null;
            try
            {
                // "C:\skin\btn.txt" gives "btn"; a path with no separator keeps the whole name,
                // and a name with no '.' throws, which ends the process.
                slicesName = path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                slicesName = slicesName.Substring(0, slicesName.LastIndexOf('.'));

                img = null;

                // true lets the reader pick the encoding from a byte order mark.
                using (System.IO.StreamReader reader = new System.IO.StreamReader(path, true))
                {
                    // -1 stays as the result when the file has no usable USE_ALPHA line.
                    useAlpha = -1;

                    string line = null;

                    BiImgSlice slice = null;

                    while (!reader.EndOfStream)
                    {
                        line = reader.ReadLine();
                        
                        // A bracketed line is either the global section or the start of a new
                        // slice.
                        if (line != null && line.StartsWith("[") && line.EndsWith("]"))
                        {
                            if (line == "[GLOBAL]")
                            {
                                // Scans forward to the USE_ALPHA line, stopping before the next
                                // section header so that it is read as usual.
                                while (!line.StartsWith("USE_ALPHA=") && !reader.EndOfStream && reader.Peek() != '[')
                                {
                                    // Keys within "[GLOBAL]" are skipped until USE_ALPHA is found.
                                    line = reader.ReadLine();
                                }
                                // If the scan stopped at a section boundary or at the end of the
                                // file, line is not a USE_ALPHA line and useAlpha stays -1; a
                                // non-numeric value throws.
                                if (line != null && line.StartsWith("USE_ALPHA="))
                                {
                                    useAlpha = int.Parse(line.Substring("USE_ALPHA=".Length));
                                }
                            }
                            else
                            {
                                if (slices == null) { slices = new List<BiImgSlice>(); }
                                // The previous slice is complete once a new header appears.
                                if (slice != null) { slices.Add(slice); }

                                slice = new BiImgSlice();
                                // "[btn_up]" becomes "btn_up".
                                slice.name = line.Substring(1, line.Length - 2);
                            }
                        }
                        else if (line != null && line != "" && slice != null)
                        {
                            string[] val = null;
                            // Tells the shared parsing step below which field the split values
                            // belong to; 0 means the key is not recognised and the line is
                            // ignored.
                            int iType = 0;//1.srcRect 2.innerRect 3.scales
                            
                            if (line.StartsWith("SOURCE_RECT="))
                            {
                                // Split on both comma and space; the empty entries that "1, 2"
                                // would leave are dropped.
                                val = line.Substring("SOURCE_RECT=".Length).Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                iType = 1;
                            }
                            else if (line.StartsWith("INNER_RECT="))
                            {
                                val = line.Substring("INNER_RECT=".Length).Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                iType = 2;
                            }
                            else if (line.StartsWith("SCALE="))
                            {
                                val = line.Substring("SCALE=".Length).Split(", ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                                iType = 3;
                            }
                            
                            if(iType == 1 || iType == 2)
                            {
                                // "SOURCE_RECT=0, 0, 32, 16" gives X=0, Y=0, Width=32, Height=16;
                                // with fewer than four values the field is left unchanged.
                                if (val.Length >= 4)
                                {
                                    Rectangle rect = new Rectangle();
                                    rect.X = int.Parse(val[0]);
                                    rect.Y = int.Parse(val[1]);
                                    rect.Width = int.Parse(val[2]);
                                    rect.Height = int.Parse(val[3]);
                                    
                                    if(iType == 1)
                                    {
                                        slice.srcRect = rect;
                                    }
                                    else
                                    {
                                        slice.innerRect = rect;
                                    }
                                }
                            }
                            else if(iType == 3)
                            {
                                // "SCALE=1,0,0,1,0" gives true, false, false, true, false; values
                                // after the fifth are ignored.
                                if (val.Length >= 5)
                                {
                                    bool[] scales = new bool[5];
                                    for (int i = 0; i < 5; i++)
                                    {
                                        scales[i] = int.Parse(val[i]) != 0;
                                    }
                                    slice.scales = scales;
                                }
                            }
                        }
                    }

                    // The list is non-null even for a file with no sections, and the last open
                    // slice is added here.
                    if (slices == null) { slices = new List<BiImgSlice>(); }
                    if (slice != null) { slices.Add(slice); }

                    // load image                    
                    
                    if (slices.Count > 0)
                    {
                        if (getImage)
                        {
                            // "C:\skin\btn.txt" gives "C:\skin\btn.png".
                            string imgPath = path.Substring(0, path.LastIndexOfAny(new char[] { '\\', '/' }) + 1) + slicesName + ".png";

                            // The stream stays open because GDI+ reads from it for as long as the
                            // image is used, and FileShare.ReadWrite allows other writers to keep
                            // the file open.
                            img = Image.FromStream(new System.IO.FileStream(imgPath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing file, a bad number or an unreadable image all end the process with
                // exit code 1.
                System.Windows.Forms.MessageBox.Show(ex.Message+"\n点击确定后程序将退出!");
                Environment.Exit(1);
            }

            return slices;
        }
    }
}
