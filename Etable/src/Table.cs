/*
 * Persists the shared static TableSetup to a UTF-8 text file of "Name=value" lines and restores
 * it, using reflection over the setup object's public properties. Structured data such as the
 * weight table, rebar lengths, anchorage table, steel content and column layout has no direct text
 * form, so SaveSetup first packs each into a string property (mostly JSON or comma lists) before
 * writing. ReadSetup does the reverse: it assigns each property from its matching line, then
 * rebuilds the structures from those strings. Every rebuild helper falls back to built-in defaults
 * when its string is shorter than a fixed threshold, so a missing file or empty value still yields
 * usable tables.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Web.Script.Serialization;
using System.Text.RegularExpressions;
using Control = System.Windows.Forms.Control;
using Point = System.Drawing.Point;
using Microsoft.VisualBasic;

namespace Etable
{
    public partial class Table
    {
        public static TableSetup setup;
        static Type setupType;

        /// <summary>
        /// Caches the runtime type of the shared setup instance so both save and read reflect over
        /// the same property list.
        /// </summary>
        static Table()
        {
            setup = new TableSetup();
            setupType = setup.GetType();
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        public static void SaveSetup()
        {
            SaveSetup(Application.StartupPath + "\\setup.txt");
        }
        /// <summary>
        /// 保存设置
        /// </summary>
        /// <param name="filePath"></param>
        public static void SaveSetup(string filePath)
        {
            // An empty path falls back to setup.txt in the application startup folder, the same
            // file the parameterless overload uses.
            if (filePath == "") filePath = Application.StartupPath + "\\setup.txt";
            // These two calls refresh WeightStr and the three column strings from live state;
            // without them the file would hold whatever strings were last loaded.
            DataTableToWeightStr(setup.WeightTable);
            GetColumnProp();
            JavaScriptSerializer ser = new JavaScriptSerializer();
            ser.MaxJsonLength = Int32.MaxValue;
            // LaeTable and SteelContent are static members of TableSetup, not instance properties,
            // so the property loop below would miss them unless they are first copied into
            // instance string properties as JSON.
            setup.LaeTableStr = ser.Serialize(TableSetup.LaeTable);
            setup.SteelContentStr= ser.Serialize(TableSetup.SteelContent);
            // Opens with append set to false, so each save replaces the whole file.
            StreamWriter sw = new StreamWriter(filePath, false, Encoding.UTF8);
            foreach (PropertyInfo p in setupType.GetProperties())
            {
                // A null property value is written as "Name=" with nothing after it; on read such
                // a line is skipped and the property keeps its current value.
                sw.WriteLine(p.Name + "=" + (p.GetValue(setup, null)?.ToString()));
            }
            sw.Close();
        }
        /// <summary>
        /// 读取设置
        /// </summary>
        public static void ReadSetup()
        {
            ReadSetup(Application.StartupPath + "\\setup.txt");
        }
        /// <summary>
        /// 读取设置
        /// </summary>
        /// <param name="filePath">文件路径</param>
        public static void ReadSetup(string filePath)
        {
            try
            {
                if (filePath == "") filePath = Application.StartupPath + "\\setup.txt";
                if (File.Exists(filePath))
                {
                    List<string> txtStr = new List<string>();
                    using (StreamReader sr = new StreamReader(filePath, Encoding.UTF8))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            // Blank lines are dropped so they never reach the key parsing below.
                            if (line != "") txtStr.Add(line);
                        }
                        sr.Close();
                        sr.Dispose();
                    }
                    if (txtStr.Count > 0)
                    {
                        // For each property, every line is scanned; the first line whose key
                        // matches wins because of the break.
                        foreach (PropertyInfo p in setupType.GetProperties())
                        {
                            foreach (string line in txtStr)
                            {
                                int index = line.IndexOf('=');
                                // Requires a non-empty key and at least one character after the
                                // first '='. Splitting at the first '=' keeps any later '=' inside
                                // the value, so JSON values survive intact.
                                if (index > 0 && line.Length > index + 1)
                                {
                                    if (p.Name == line.Substring(0, index))
                                    {
                                        // Convert.ChangeType turns the text into the property's
                                        // type, for example "True" into a bool or "12" into an
                                        // int; a value that cannot convert throws and ends in the
                                        // catch below.
                                        p.SetValue(setup, Convert.ChangeType(line.Substring(index + 1), p.PropertyType), null);
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
                // Rebuilding runs even when the file does not exist, so the helpers produce their
                // defaults from the strings the setup object already holds.
                StringToWeightTable(setup.WeightStr);
                SetColumnProp();
                string[] arr;
                arr = setup.ElongationAdjVal.Split(',');
                // Applied only when the comma list has exactly 7 entries; any other count leaves
                // Ysltzz unchanged. The group list below is space-separated and needs exactly 6
                // entries.
                if (arr.Length == 7) { for (int i = 0; i < arr.Length; i++) setup.Ysltzz[i] = Dgv.TextToNum(arr[i], 0); }
                arr = setup.ElongationGroups.Split(' ');
                if (arr.Length == 6) { for (int i = 0; i < arr.Length; i++) setup.Yslxs[i] = Dgv.TextToNum(arr[i], 0); }
                StringToRebarLength(setup.RebarLengthStr);
                GJFHChangeArr(setup.GJFHChangeStr);
                StringToLaeTable(setup.LaeTableStr);
                SetSteelContent(setup.SteelContentStr);
                // Column captions are converted to Traditional Chinese with the VisualBasic
                // StrConv helper only after SetColumnProp has applied the stored layout.
                if (setup.FanTi)
                {
                    for (int i = 0; i < DgvGJ.columnProps.Count; i++)
                    {
                        DgvGJ.columnProps[i].Text = Strings.StrConv(DgvGJ.columnProps[i].Text, VbStrConv.TraditionalChinese);
                        DgvGJ.columnProps[i].Text1 = Strings.StrConv(DgvGJ.columnProps[i].Text1, VbStrConv.TraditionalChinese);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or rebuilding is reported in a message box naming this
                // class and method, and the rest of the rebuild steps are skipped.
                MessageBox.Show("读取数据时出错。\n" + ex.Message + "\n类：" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "\n方法：" + MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// 把字符串转成钢筋长度的哈希数组
        /// </summary>
        /// <param name="RebarLengthStr"></param>
        public static void StringToRebarLength(string RebarLengthStr)
        {
            List<string[]> rows;
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = Int32.MaxValue;
            // Fewer than 50 characters is treated as no saved data: the default rows are used and
            // written back as JSON, so the next save stores them.
            if (RebarLengthStr.Length < 50)
            {
                rows = new List<string[]>();//初始化数据
                rows.Add(new string[] { "016", "8200", "640" });
                rows.Add(new string[] { "018", "9215", "698" });
                rows.Add(new string[] { "020", "10230", "760" });
                rows.Add(new string[] { "022", "11245", "819" });
                rows.Add(new string[] { "025", "12775", "910" });
                rows.Add(new string[] { "028", "14305", "1005" });
                rows.Add(new string[] { "032", "16348", "1128" });
                rows.Add(new string[] { "036", "18390", "1232" });
                rows.Add(new string[] { "040", "20432", "1368" });
                rows.Add(new string[] { "A6", "5640", "450" });
                rows.Add(new string[] { "A8", "7520", "610" });
                setup.RebarLengthStr = js.Serialize(rows);//序列化
            }
            else
            {
                rows = js.Deserialize<List<string[]>>(RebarLengthStr);//反序列化
            }
            // Both lookups are recreated on every call and keyed by the first column.
            // Hashtable.Add throws on a repeated key, so duplicate first-column entries in the
            // JSON abort the rebuild.
            setup.has_yccd = new Hashtable();
            setup.has_flcd = new Hashtable();
            for (int i = 0; i < rows.Count; i++)
            {
                setup.has_yccd.Add(rows[i][0], rows[i][1]);
                setup.has_flcd.Add(rows[i][0], rows[i][2]);
            }
        }
        /// <summary>
        /// 把字符串转成DataTable
        /// </summary>
        /// <param name="str"></param>
        public static void StringToWeightTable(string str)
        {
            DataTable dt = new DataTable();
            // Columns are added without a type, so they hold strings; the numeric defaults below
            // are stored as their text form.
            string[] colStr = new string[] { "直径", "面积", "理论重量", "图纸编号", "单件数量", "件数", "搭接", "自定义长度" };
            for (int i = 0; i < colStr.Length; i++) dt.Columns.Add(colStr[i]);
            // Input under 100 characters is treated as no saved data and replaced by 19 default
            // rows.
            if (str.Length < 100)
            {
                dt.Rows.Add(4, 0.099, 18.8, 5, 3, 1, 0, 9000);
                dt.Rows.Add(5, 0.154, 15, 5, 3, 1, 0, 9000);
                dt.Rows.Add(6, 0.222, 12.5, 5, 3, 1, 0, 9000);
                dt.Rows.Add(6.5, 0.26, 11.5, 5, 3, 1, 0, 9000);
                dt.Rows.Add(7, 0.302, 10.7, 5, 3, 1, 0, 9000);
                dt.Rows.Add(8, 0.395, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(9, 0.5, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(10, 0.617, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(12, 0.888, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(14, 1.21, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(16, 1.58, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(18, 2, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(20, 2.47, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(22, 2.98, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(25, 3.85, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(28, 4.83, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(32, 6.31, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(36, 7.99, 10, 5, 3, 1, 0, 9000);
                dt.Rows.Add(40, 9.87, 10, 5, 3, 1, 0, 9000);
            }
            else
            {
                JavaScriptSerializer json = new JavaScriptSerializer();
                json.MaxJsonLength = Int32.MaxValue;
                List<string[]> rows = json.Deserialize<List<string[]>>(str);
                // Each string array fills one row cell by cell; an array longer than the 8 columns
                // throws.
                for (int i = 0; i < rows.Count; i++) dt.Rows.Add(rows[i]);
            }
            // The table is adopted only if the diameter in row index 6 is below 13; with the
            // defaults that row holds 9, so it passes. Otherwise the previous WeightTable stays.
            // The table needs at least 7 rows for this check.
            if (Dgv.TextToInt(dt.Rows[6]["直径"]) < 13)
                setup.WeightTable = dt;
        }
        /// <summary>
        /// 把重量表DataTable转成字符串
        /// </summary>
        /// <param name="table"></param>
        static void DataTableToWeightStr(DataTable table)
        {
            // Every cell is stored via ToString, producing the list-of-string-arrays JSON shape
            // that StringToWeightTable deserializes.
            List<string[]> rows = new List<string[]>();
            for (int i = 0; i < table.Rows.Count; i++)
            {
                string[] cells = new string[table.Columns.Count];
                for (int j = 0; j < cells.Length; j++) cells[j] = table.Rows[i][j].ToString();
                rows.Add(cells);
            }
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = Int32.MaxValue;
            setup.WeightStr = js.Serialize(rows);
        }
        /// <summary>
        /// 把字符串切割成数组
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        static int[] StrToIntArray(string text)
        {
            // An empty string still splits into one element, so the result always has at least one
            // entry.
            string[] s = text.Split(',');
            int[] n = new int[s.Length];
            for (int i = 0; i < s.Length; i++) n[i] = Dgv.TextToInt(s[i]);
            return n;
        }
        /// <summary>
        /// 设置行配筋列标题属性
        /// </summary>
        public static void SetColumnProp()
        {
            int len = DgvGJ.columnProps.Count;
            int[] width = StrToIntArray(setup.ColumnWidthsStr);
            // Stored widths are used only when the string is at least 36 characters and holds one
            // value per column; otherwise the 19 built-in widths apply.
            if (setup.ColumnWidthsStr.Length < 36 || width.Length != len) width = new int[] { 100, 190, 50, 45, 80, 55, 50, 60, 160, 60, 60, 60, 60, 60, 60, 60, 60, 60, 60 };
            int[] display = StrToIntArray(setup.ColumnDisplayIndexsStr);
            // Display order falls back to the defaults, which show column 1 at position 3 and
            // shift columns 2 and 3 left by one.
            if (setup.ColumnDisplayIndexsStr.Length < 25 || display.Length != len) display = new int[] { 0, 3, 1, 2, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16, 17, 18 };
            int[] vis = StrToIntArray(setup.ColumnVisiblesStr);
            if (setup.ColumnWidthsStr.Length < 36 || vis.Length != len) vis = new int[] { 1, 1, 2, 1, 1, 1, 1, 1, 1, 2, 0, 0, 0, 0, 0, 0, 0, 0, 0 };
            for (int i = 0; i < len; i++)
            {
                // Width, display index and visibility are copied by position, so index i in each
                // list always belongs to columnProps[i].
                DgvGJ.columnProps[i].Width = width[i];
                DgvGJ.columnProps[i].DisplayIndex = display[i];
                DgvGJ.columnProps[i].Visible = vis[i];
            }
        }
        /// <summary>
        /// 把行配筋列标题属性转换成字符串
        /// </summary>
        static void GetColumnProp()
        {
            // Inverse of SetColumnProp: reads each column's width, display index and visibility
            // into parallel arrays and joins them with commas, the form StrToIntArray splits on
            // read.
            int len = DgvGJ.columnProps.Count;
            int[] width = new int[len], display = new int[len], vis = new int[len];
            for (int i = 0; i < len; i++)
            {
                width[i] = DgvGJ.columnProps[i].Width;
                display[i] = DgvGJ.columnProps[i].DisplayIndex;
                vis[i] = DgvGJ.columnProps[i].Visible;
            }
            setup.ColumnWidthsStr = string.Join(",", width);
            setup.ColumnDisplayIndexsStr = string.Join(",", display);
            setup.ColumnVisiblesStr = string.Join(",", vis);
        }
        /// <summary>
        /// 改变特殊箍筋到TableSetup.GJFHChangeArr
        /// </summary>
        /// <param name="str"></param>
        public static void GJFHChangeArr(string str)
        {
            // Strings of two characters or fewer leave GJFHChangeArr unchanged, as does a string
            // with no match.
            if (str.Length > 2)
            {
                // Matches "name[name]*count"; for "A8[B10]*2" the three groups are "A8", "B10" and
                // "*2", keeping the asterisk in the third. Only the first match is used.
                string pattern = @"(?<1>[\d\w]+)\[(?<2>[\d\w]+)\](?<3>\*\d+)";
                if (Regex.IsMatch(str, pattern))
                {
                    Match m = Regex.Match(str, pattern);
                    TableSetup.GJFHChangeArr[0] = m.Groups["1"].Value;
                    TableSetup.GJFHChangeArr[1] = m.Groups["2"].Value;
                    TableSetup.GJFHChangeArr[2] = m.Groups["3"].Value;
                }
            }
        }
        /// <summary>
        /// 把锚固搭接字符串转成表格
        /// </summary>
        /// <param name="str"></param>
        public static void StringToLaeTable(string str)
        {
            JavaScriptSerializer json = new JavaScriptSerializer();
            json.MaxJsonLength = Int32.MaxValue;
            // The threshold here is 200 characters; shorter input rebuilds the default table,
            // whose first row holds column headings and whose rows each have 7 cells.
            if (str.Length > 200) TableSetup.LaeTable = json.Deserialize<List<string[]>>(str);
            else
            {
                TableSetup.LaeTable = new List<string[]>();
                TableSetup.LaeTable.Add(new string[] { "强度等级(N/mm²)", "混凝土种类", "C20", "C25", "C30", "C35", "C40" });
                TableSetup.LaeTable.Add(new string[] { "直径(mm)", "HPB300(I级钢)", "30", "25", "20", "20", "20" });
                TableSetup.LaeTable.Add(new string[] { "", "HRB335(II级钢)", "35", "30", "25", "25", "25" });
                TableSetup.LaeTable.Add(new string[] { "6~12", "HRB400/500(III级钢)", "45", "40", "30", "30", "30" });
                TableSetup.LaeTable.Add(new string[] { "14,16,18", "HRB335(II级钢)", "40", "35", "30", "25", "25" });
                TableSetup.LaeTable.Add(new string[] { "", "HRB400/500(III级钢)", "50", "45", "35", "30", "30" });
                TableSetup.LaeTable.Add(new string[] { "20,22", "HRB335(II级钢)", "50", "45", "40", "35", "35" });
                TableSetup.LaeTable.Add(new string[] { "", "HRB400/500(III级钢)", "60", "55", "45", "40", "35" });
                TableSetup.LaeTable.Add(new string[] { "25", "HRB335(II级钢)", "55", "50", "50", "45", "40" });
                TableSetup.LaeTable.Add(new string[] { "", "HRB400/500(III级钢)", "70", "65", "55", "50", "45" });
            }
        }
        /// <summary>
        /// 把钢筋含量字符串转成表格
        /// </summary>
        /// <param name="str"></param>
        public static void SetSteelContent(string str)
        {
            // Below 50 characters the 11 default entries are used; otherwise the JSON object is
            // read as string-to-string pairs.
            if (str.Length < 50)
            {
                TableSetup.SteelContent = new Dictionary<string, string>
                {
                    { "柱", "20" }, { "柱构造筋", "20" }, { "柱插筋", "20" },
                    { "梁", "150" }, { "梁下部筋", "90" }, { "梁上部筋", "60" },
                    { "板面筋", "110" }, { "板下部筋", "100" }, { "板温度筋", "40" },
                    { "梁箍筋", "70" }, { "墙", "20" },
                };
            }
            else
            {
                TableSetup.SteelContent = new JavaScriptSerializer().Deserialize<Dictionary<string, string>>(str);
            }
        }
    }
}
