using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

// The forms share one X display and static state (MainForm.mainForm, the type info), so tests
// run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BiSkinCreator.Tests
{
    /// <summary>
    /// Helpers for driving the real forms: answering message boxes the way a user would, and a
    /// small skin folder (kbd/ beside res/) made in a temporary directory.
    /// </summary>
    static class TestUi
    {
        /// <summary>
        /// Runs act while a WinForms timer clicks the button named answer (or the only button) of
        /// every message box that opens; returns the texts the boxes showed.
        /// </summary>
        public static List<string> AnswerMessageBoxes(Action act, string answer = null)
        {
            List<string> texts = new List<string>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (!form.GetType().Name.Contains("MessageBox") || !form.Visible)
                        {
                            continue;
                        }
                        texts.Add(GetMessageText(form));
                        List<Button> buttons = AllControls(form).OfType<Button>().ToList();
                        Button button = buttons.FirstOrDefault(b => answer != null && b.Text.Replace("&", "") == answer) ?? buttons.First();
                        button.PerformClick();
                    }
                };
                timer.Start();
                act();
                timer.Stop();
            }
            return texts;
        }

        /// <summary>Runs act while every file dialog that opens is given path and accepted (or
        /// cancelled when it stays open). The dialogs open in path's folder: Mono's opens in the
        /// folder it remembers (~/.mono/mwf_config), or ~/Desktop when that is gone, and will not
        /// close while that folder does not exist.</summary>
        public static void AnswerFileDialogs(Action act, string path)
        {
            typeof(Form).Assembly.GetType("System.Windows.Forms.MWFConfig").GetMethod("SetValue")
                .Invoke(null, new object[] { "FileDialog", "LastFolder", Path.GetDirectoryName(path) });
            HashSet<Form> answered = new HashSet<Form>();
            using (Timer timer = new Timer())
            {
                timer.Interval = 50;
                timer.Tick += delegate
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.GetType().Name == "DialogForm").ToList())
                    {
                        List<Button> buttons = AllControls(form).OfType<Button>().ToList();
                        if (!answered.Add(form))
                        {
                            buttons.First(b => b.Text == "Cancel").PerformClick();
                            continue;
                        }
                        AllControls(form).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
                        buttons.First(b => b.Text == "Open" || b.Text == "Save").PerformClick();
                    }
                };
                timer.Start();
                act();
            }
        }

        // Mono's message box draws its text itself, from this field.
        static string GetMessageText(Form form)
        {
            System.Reflection.FieldInfo field = form.GetType().GetField("msgbox_text",
                System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            return field == null ? "" : (string)field.GetValue(form);
        }

        public static IEnumerable<Control> AllControls(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (Control child in AllControls(c))
                {
                    yield return child;
                }
            }
        }

        public static T Field<T>(object owner, string name)
        {
            Type type = owner.GetType();
            while (type != null)
            {
                System.Reflection.FieldInfo field = type.GetField(name,
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance);
                if (field != null)
                {
                    return (T)field.GetValue(owner);
                }
                type = type.BaseType;
            }
            throw new ArgumentException(name);
        }

        public static object Call(object owner, string name, params object[] args)
        {
            Type type = owner.GetType();
            while (type != null)
            {
                System.Reflection.MethodInfo method = type.GetMethods(
                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                if (method != null)
                {
                    return method.Invoke(owner, args);
                }
                type = type.BaseType;
            }
            throw new ArgumentException(name);
        }

        public static Color Pixel(Control c, int x, int y)
        {
            using (Bitmap bmp = new Bitmap(c.Width, c.Height))
            {
                c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
                return bmp.GetPixel(x, y);
            }
        }

        public static string TempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "biskin-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static readonly Color Red = Color.FromArgb(255, 255, 0, 0);
        public static readonly Color Green = Color.FromArgb(255, 0, 255, 0);
        public static readonly Color Blue = Color.FromArgb(255, 0, 0, 255);

        /// <summary>
        /// A skin folder: res/ with skin.css (STYLE1..3 on the slices red, green, blue of keys.til)
        /// and kbd/ with gen.ini, a.ini (two keys, a candidate bar from cand.cnd, a list) and b.ini.
        /// Returns the kbd folder.
        /// </summary>
        public static string MakeSkin()
        {
            string root = TempDir();
            string res = Path.Combine(root, "res");
            string kbd = Path.Combine(root, "kbd");
            Directory.CreateDirectory(res);
            Directory.CreateDirectory(kbd);

            using (Bitmap bmp = new Bitmap(60, 20, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Transparent);
                    g.FillRectangle(new SolidBrush(Red), 0, 0, 20, 20);
                    g.FillRectangle(new SolidBrush(Green), 20, 0, 30, 20);
                    g.FillRectangle(new SolidBrush(Blue), 50, 0, 10, 10);
                }
                bmp.Save(Path.Combine(res, "keys.png"), ImageFormat.Png);
            }
            File.WriteAllText(Path.Combine(res, "keys.til"),
                "[GLOBAL]\r\nUSE_ALPHA=1\r\n\r\n" +
                "[red]\r\nSOURCE_RECT=0,0,20,20\r\nINNER_RECT=5,5,10,10\r\nSCALE=1,1,1,1,1\r\n\r\n" +
                "[green]\r\nSOURCE_RECT=20,0,30,20\r\n\r\n" +
                "[blue]\r\nSOURCE_RECT=50,0,10,10\r\n");
            File.WriteAllText(Path.Combine(res, "skin.css"),
                "[GLOBAL]\r\nSTYLE_NUM=3\r\n\r\n" +
                "[STYLE1]\r\nFONT_NAME=simsun\r\nNM_COLOR=FF000000\r\nNM_IMG=keys,1\r\n\r\n" +
                "[STYLE2]\r\nNM_IMG=keys,2\r\n\r\n" +
                "[STYLE3]\r\nBORDER_SIZE=1\r\nBORDER_COLOR=FF0000FF\r\nNM_IMG=keys,3\r\n");
            File.WriteAllText(Path.Combine(kbd, "gen.ini"),
                "[PANEL]\r\nSIZE=300,120\r\nBACK_STYLE=2\r\nKEY_NUM=0\r\n\r\n" +
                "[LIST]\r\nPOS=0,0\r\nTYPE=0\r\nCELL_STYLE=1\r\nCELL_SIZE=30,20\r\nLIST_NUM=2\r\nLIST_ORDER=1\r\nVALUES=x y\r\n");
            File.WriteAllText(Path.Combine(kbd, "a.ini"),
                "; the panel\r\n[PANEL]\r\nSIZE=300,120\r\nBACK_STYLE=2\r\nFORE_STYLE=3\r\nKEY_NUM=2\r\n\r\n" +
                "[KEY1]\r\nVIEW_RECT=10,40,40,30\r\nBACK_STYLE=1\r\nSHOW=A\r\n\r\n" +
                "[KEY2]\r\nVIEW_RECT=60,40,40,30\r\nBACK_STYLE=1\r\nFORE_STYLE=3\r\nSHOW=B\r\n\r\n" +
                "[CAND]\r\nLAYOUT_NAME=cand\r\nVIEW_RECT=0,0,200,30\r\nTYPE=2\r\nBACK_STYLE=2\r\n\r\n" +
                "[LIST]\r\nPOS=200,80\r\nTYPE=0\r\nCELL_STYLE=1\r\nCELL_SIZE=30,20\r\nLIST_NUM=2\r\nLIST_ORDER=1\r\nVALUES=x y\r\n");
            File.WriteAllText(Path.Combine(kbd, "b.ini"),
                "[PANEL]\r\nSIZE=300,120\r\nKEY_NUM=1\r\n\r\n" +
                "[KEY1]\r\nVIEW_RECT=10,10,40,30\r\nSHOW=C\r\n");
            File.WriteAllText(Path.Combine(kbd, "cand.cnd"),
                "[CAND]\r\nICON_NUM=1\r\nBACK_STYLE=2\r\n\r\n" +
                "[ICON1]\r\nPERSIST=1\r\nBACK_STYLE=3\r\nPOS=5,5\r\nANCHOR_TYPE=1\r\nSIZE=20,20\r\n");
            return kbd;
        }
    }
}
