/*
 * Holds application-wide settings as static members and saves them as name/value text lines.
 * SaveSetup and ReadSetup use reflection over the public properties found through refObject and
 * type, so only properties are written and restored, and plain public fields such as date, Tag,
 * IPV4 or p6 are not. PublicSetup reads or updates one key at a time in a second file, and
 * CopySetup uses it to record a path after copying a directory. The other methods copy files
 * depending on their modification times, convert control captions to traditional Chinese, delete
 * files in a folder built from a tree label, and download a URL into a local file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Net;
using System.Collections.Generic;
using Microsoft.VisualBasic;
using System.Net.NetworkInformation;

namespace Etable
{
    public class CommonSetup
    {
        /// <summary>
        /// These defaults (origin 0,0, size 1366 by 720, splitter at 260, file tree shown) stay in
        /// effect when the setup file is missing or has no non-empty line for a property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int _FormLocationX = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int _FormLocationY = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int _FormSizeWidth = 1366;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int _FormSizeHeight = 720;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int _SplitterDistance1 = 260;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static bool _HideFileTree = false;

        public static int date = 0;
        /// <summary>
        /// Each property here wraps a private static field; because these are properties and not
        /// fields, type.GetProperties returns them and SaveSetup and ReadSetup persist them.
        /// </summary>
        public static int FormLocationX
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _FormLocationX;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _FormLocationX = value;
            }
        }
        
        public static int FormLocationY
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _FormLocationY;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _FormLocationY = value;
            }
        }
        
        public static int FormSizeWidth
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _FormSizeWidth;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _FormSizeWidth = value;
            }
        }
        
        public static int FormSizeHeight
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _FormSizeHeight;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _FormSizeHeight = value;
            }
        }
        
        public static int SplitterDistance1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _SplitterDistance1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _SplitterDistance1 = value;
            }
        }
        
        public static bool HideFileTree
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _HideFileTree;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _HideFileTree = value;
            }
        }

        public static int syts
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _syts;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _syts = value;
            }
        }

        public static double recordDate
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _recordDate;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _recordDate = value;
            }
        }
        
        /// <summary>
        /// Tag, IPV4, IPstr64, Host, p3 and p6 are public fields, so GetProperties does not return
        /// them and their values are never written to or read from the setup file.
        /// </summary>
        public static int Tag = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static int _syts = 0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static double _recordDate = 0d;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string _ful = "";
        public static string ful
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _ful;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _ful = value;
            }
        }
        public static string IPV4 = "";
        public static string IPstr64 = "";
        public static string Host = "";
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string _p1 = "";
        public static string p1
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _p1;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _p1 = value;
            }
        }
        
        public static string p2
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _p2;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _p2 = value;
            }
        }
        
        /// <summary>
        /// The initializer runs once, when the type is first used, and because p3 is a field it is
        /// never reloaded from the setup file.
        /// </summary>
        public static string p3 = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22144);
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string _p2 = "";
        public static string p4
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _p4;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _p4 = value;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string _p4 = "";
        public static string p5
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _p5;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _p5 = value;
            }
        }
        
        public static string p6 = "";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string _p5 = "";
        public static string p7
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _p7;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _p7 = value;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string _p7 = "";
        public static string P_Name
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _P_Name;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _P_Name = value;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string _P_Name = "";
        public static string Addr
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return _Addr;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                _Addr = value;
            }
        }
        
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static string _Addr = "";
        /// <summary>
        /// The path is fixed at type initialization from the startup folder plus a suffix string,
        /// so both SaveSetup and ReadSetup always use the same file.
        /// </summary>
        private static string setupFile = Application.StartupPath + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22160);
        
        /// <summary>
        /// Overwrites the setup file with one line per public property, including statics, because
        /// GetProperties with no flags returns public instance and static members. Each line is the
        /// name, the string from C2euxADYtV(20960), then the value. A null string value
        /// concatenates as empty text, and ReadSetup later skips empty values, so that property
        /// keeps its default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveSetup()
        {
            StreamWriter streamWriter = new StreamWriter(setupFile, false, Encoding.UTF8);
            foreach (PropertyInfo propertyInfo in type.GetProperties())
            {
                streamWriter.WriteLine(propertyInfo.Name + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20960) + propertyInfo.GetValue(refObject, null));
            }
            streamWriter.Close();
        }

        /// <summary>
        /// Rebuilds settings from the setup file; when the file is missing, the method returns
        /// before any of the later steps run, including the p6 and ful handling.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadSetup()
        {
            if (!File.Exists(setupFile))
                return;
            List<string> list = new List<string>();
            using (StreamReader streamReader = new StreamReader(setupFile, Encoding.UTF8))
            {
                string item;
                while ((item = streamReader.ReadLine()) != null)
                {
                    // Blank lines are dropped here, so they never reach the matching loop below.
                    if (item != "")
                        list.Add(item);
                }
                streamReader.Close();
                streamReader.Dispose();
            }
            if (list.Count > 0)
            {
                // For each property, the lines are scanned in file order and the first line whose
                // text before its first '=' equals the property name wins, because of the break;
                // later duplicates are ignored. Lines with no '=' or a leading '=' give index -1
                // or 0 and are skipped.
                PropertyInfo[] propertyInfos = type.GetProperties();
                foreach (PropertyInfo propertyInfo in propertyInfos)
                {
                    foreach (string line in list)
                    {
                        int index = line.IndexOf('=');
                        if (index > 0)
                        {
                            if (propertyInfo.Name == line.Substring(0, index))
                            {
                                // Because index equals the name length here, this takes everything
                                // after the first '='; a value that itself contains '=' is kept
                                // whole. For example, "FormSizeWidth=1024" gives index 13, value
                                // "1024", which ChangeType turns into the int 1024.
                                string value = line.Substring(propertyInfo.Name.Length + 1);
                                // An empty value leaves the current value unchanged, while a value
                                // that cannot be converted, such as letters for an int property,
                                // makes ChangeType throw, and nothing here catches it.
                                if (value.Length > 0)
                                    propertyInfo.SetValue(refObject, Convert.ChangeType(value, propertyInfo.PropertyType), null);
                                break;
                            }
                        }
                    }
                }
            }
            p6 = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20966) + "862014";
            // DateTime.Day is the day of the month, from 1 to 31, so ful matches only when it was
            // stored together with today's day number.
            date = DateTime.Now.Day;
            if (ful != VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20972) + date.ToString())
            {
                ful = "";
                if (syts == 6 && date % 2 == 0 && File.Exists(Application.StartupPath + Start.@set.Mes[6]))
                    Start.@set.testing = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20982);
            }
            // The prefix is added after the comparison above, so p6 ends up with two prefixes in
            // front of "862014".
            p6 = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21008) + p6;
            // Start.CheckHosts runs only when syts is 8 or 16 and above.
            if (syts == 8 || syts > 15)
                Start.CheckHosts();
        }

        /// <summary>
        /// Looks up or writes one key in a separate key/value file, where arrStr[0] is the key.
        /// With one element the call reads and returns the text after the first '=' of the first
        /// matching line, or "" when there is no file or no match, so a missing key and an empty
        /// value look the same. With two or more elements, arrStr[1] is the new value and the
        /// return is always "".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string PublicSetup(string[] arrStr)
        {
            string setupFilePath = Application.StartupPath + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21014);
            List<string> list = new List<string>();
            bool found = false;
            if (File.Exists(setupFilePath))
            {
                using (StreamReader streamReader = new StreamReader(setupFilePath, Encoding.UTF8))
                {
                    string item;
                    while ((item = streamReader.ReadLine()) != null)
                    {
                        if (item != "")
                            list.Add(item);
                    }
                    streamReader.Close();
                    streamReader.Dispose();
                }
                if (list.Count > 0)
                {
                    for (int i = 0; i < list.Count; i++)
                    {
                        int index = list[i].IndexOf('=');
                        if (index > 0)
                        {
                            // Only the first line whose key matches is replaced, and the break
                            // leaves any later duplicates untouched.
                            if (arrStr[0] == list[i].Substring(0, index))
                            {
                                if (arrStr.Length == 1)
                                {
                                    return list[i].Substring(index + 1);
                                }
                                list[i] = arrStr[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21054) + arrStr[1];
                                found = true;
                                break;
                            }
                        }
                    }
                }
            }
            // A write rewrites the whole file from the list. A new key is appended at the end, and
            // blank lines from the old file are not kept. For example, a file holding "a=1" and a
            // call with {"a","2"} rewrites that line as "a", the separator string, then "2".
            if (arrStr.Length > 1)
            {
                if (!found)
                    list.Add(arrStr[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21060) + arrStr[1]);
                StreamWriter streamWriter = new StreamWriter(setupFilePath, false, Encoding.UTF8);
                foreach (string line in list)
                    streamWriter.WriteLine(line);
                streamWriter.Close();
            }
            return "";
        }

        /// <summary>
        /// Both arguments are appended to the startup folder. The copy runs only when the source
        /// directory exists and the destination does not, so an existing destination keeps its
        /// contents. The new path is stored in Table.setup.SetupPath and in the key/value file even
        /// when nothing was copied.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CopySetup(string oriPath, string curPath)
        {
            string fromDir = Application.StartupPath + oriPath;
            string toDir = Application.StartupPath + curPath;
            if (Directory.Exists(fromDir) && !Directory.Exists(toDir))
            {
                Directory.CreateDirectory(toDir);
                Dgv.CopyDirectory(fromDir, toDir, "");
            }
            Table.setup.SetupPath = curPath;
            PublicSetup(new string[] { VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21066), curPath });
        }

        /// <summary>
        /// Walks the child controls, converting captions with StrConv to traditional Chinese. It
        /// recurses only into tab controls, tab pages, group boxes, split containers and
        /// Panel-derived controls, so children of other control types stay unconverted. A
        /// container's own caption is converted before its children are visited.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ChangeLanguage(Control parent)
        {
            foreach (Control control in parent.Controls)
            {
                if (control.Text.Length > 0)
                {
                    // Text boxes and combo boxes are skipped, and so are controls whose caption
                    // contains the marker string; empty captions were excluded just above.
                    if (!(control is TextBox) && !(control is ComboBox) && !control.Text.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21094)))
                        control.Text = Strings.StrConv(control.Text, VbStrConv.TraditionalChinese, 0);
                }
                if (control is TabControl || control is GroupBox || control is TabPage || control is SplitContainer || control is Panel)
                    ChangeLanguage(control);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void EjisuanVersionChange()
        {
            string text = Application.StartupPath + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21100);
            string text2 = text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21114);
            // Targets such as text3, text5 and text7 are used exactly as returned and are not
            // joined to the startup folder. A relative result would therefore resolve against the
            // current directory.
            string text3 = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21140);
            bool flag = false;
            if (File.Exists(text2) && File.Exists(text3))
            {
                FileInfo fileInfo = new FileInfo(text2);
                FileInfo fileInfo2 = new FileInfo(text3);
                // For example, a source written at 10:05 and a target written at 10:00 set the
                // flag. Equal times do not set it.
                if (fileInfo.LastWriteTime > fileInfo2.LastWriteTime)
                {
                    flag = true;
                }
            }
            else if (!File.Exists(text3))
            {
                flag = true;
            }
            if (flag)
            {
                try
                {
                    if (File.Exists(text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21188)))
                        File.Copy(text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21214), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21240), true);
                    string text4 = text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21288);
                    string text5 = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21316);
                    // Unlike the overwrite copy above, these two copies happen only when the
                    // destination does not exist yet, so existing destination files are not
                    // replaced.
                    if (!File.Exists(text5) && File.Exists(text4))
                        File.Copy(text4, text5, true);
                    string text6 = text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21366);
                    string text7 = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21384);
                    if (!File.Exists(text7) && File.Exists(text6))
                        File.Copy(text6, text7, true);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21424), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21486), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            // The flag is reset so the second group is decided only by comparing text8 with text9.
            flag = false;
            string text8 = text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21494);
            string text9 = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21518);
            if (File.Exists(text8) && File.Exists(text9))
            {
                FileInfo fileInfo3 = new FileInfo(text8);
                FileInfo fileInfo4 = new FileInfo(text9);
                if (fileInfo3.LastWriteTime > fileInfo4.LastWriteTime)
                {
                    flag = true;
                }
            }
            else if (!File.Exists(text9))
            {
                flag = true;
            }
            if (flag)
            {
                try
                {
                    // Each of these four copies overwrites its destination, while the last copy in
                    // this group runs only when the destination is absent.
                    if (File.Exists(text8))
                        File.Copy(text8, text9, true);
                    if (File.Exists(text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21564)))
                        File.Copy(text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21586), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21608), true);
                    if (File.Exists(text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21652)))
                        File.Copy(text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21672), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21692), true);
                    if (File.Exists(text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21734)))
                        File.Copy(text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21756), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21778), true);
                    string text10 = text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21822);
                    string text11 = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21848);
                    if (!File.Exists(text11) && File.Exists(text10))
                        File.Copy(text10, text11, true);
                }
                catch (Exception)
                {
                    // This handler shows a fixed message and drops the exception text, unlike the
                    // first group, which includes ex.Message.
                    MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21896), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21956), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
            }
            string text12 = text + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21964);
            if (File.Exists(text12))
            {
                string text13 = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(21982);
                if (File.Exists(text13))
                {
                    if (new FileInfo(text12).LastWriteTime > new FileInfo(text13).LastWriteTime)
                        File.Copy(text12, text13, true);
                }
                else
                    File.Copy(text12, text13, true);
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void CleanFile(string LblFileTree)
        {
            try
            {
                string[] parts = LblFileTree.Split(new char[] { '》' });
                if (parts.Length < 3)
                    return;
                string folder = Application.StartupPath + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22022) + parts[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22036) + parts[1] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22042) + ((parts.Length > 3) ? (parts[2] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22048)) : "");
                if (Directory.Exists(folder))
                {
                    // GetFiles lists only the top level of the folder, so subfolders are left
                    // alone.
                    string[] files = Directory.GetFiles(folder);
                    foreach (string file in files)
                    {
                        // A file with the first suffix is deleted only when no companion exists at
                        // the name formed by the Replace call. A file with the second suffix is
                        // always deleted.
                        if (file.EndsWith(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22054)))
                        {
                            if (!File.Exists(file.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22066), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22078))))
                                File.Delete(file);
                        }
                        else if (file.EndsWith(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22090)))
                            File.Delete(file);
                    }
                }
            }
            catch
            {
            }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool DownUpdate(string filename, string url)
        {
            try
            {
                // A random number from 1 to 99 is appended after the string from
                // C2euxADYtV(22104), since Next excludes its upper bound of 100.
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22104) + new Random().Next(1, 100).ToString());
                // The file and the response are released even when a read fails partway.
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                using (Stream responseStream = httpWebResponse.GetResponseStream())
                using (Stream fs = new FileStream(filename, FileMode.Create))
                {
                    // The copy loop reads 1024-byte blocks until Read returns 0. FileMode.Create
                    // truncates an existing file, so a failure during the read leaves a partly
                    // written file behind.
                    byte[] bArr = new byte[1024];
                    int size = responseStream.Read(bArr, 0, bArr.Length);
                    while (size > 0)
                    {
                        fs.Write(bArr, 0, size);
                        size = responseStream.Read(bArr, 0, bArr.Length);
                    }
                    fs.Close();
                    responseStream.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22114) + ex.Message + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22132) + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22138) + System.Reflection.MethodBase.GetCurrentMethod().Name);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// This instance only serves as the reflection target for GetValue and SetValue; for the
        /// static properties its value is ignored. Both fields are set when the type is
        /// initialized, before any method body runs, so their position at the end does not matter.
        /// </summary>
        private static CommonSetup refObject = new CommonSetup();
        private static Type type = refObject.GetType();
    }
}
