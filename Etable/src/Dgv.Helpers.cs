using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace Etable
{
    public partial class Dgv
    {
        #region 数值
        /// <summary>取整: the first whole number in the text ("C12" gives 12); null, DBNull or no number give 0.</summary>
        public static int TextToInt(object value)
        {
            Match m = Regex.Match(value?.ToString() ?? "", @"-?\d+");
            return m.Success && int.TryParse(m.Value, out int n) ? n : 0;
        }

        /// <summary>取数: the first number in the text ("C12" gives 12, "100%" gives 100); no number gives defaultValue.</summary>
        public static double TextToNum(object value, double defaultValue)
        {
            Match m = Regex.Match(value?.ToString() ?? "", @"-?\d+(\.\d+)?");
            return m.Success ? double.Parse(m.Value, CultureInfo.InvariantCulture) : defaultValue;
        }

        /// <summary>ColumnProp.Visible code: 0 hidden, any other shown.</summary>
        public static bool NumToBool(int value)
        {
            return value != 0;
        }

        /// <summary>1 when the text is a number, else 0.</summary>
        public static int IsNumeric(string text)
        {
            return double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? 1 : 0;
        }

        /// <summary>四舍五入 to the nearest multiple of step (Round(6, 5) = 5, Round(7.5, 5) = 10).</summary>
        public static int Round(double value, int step)
        {
            if (step <= 0) step = 1;
            return (int)(Math.Round(value / step, MidpointRounding.AwayFromZero) * step);
        }

        /// <summary>
        /// 算式求值: + - * / and brackets; letters and spaces are ignored ("EvalAB" markers). digits
        /// rounds the result (-1 none). Text that is no arithmetic comes back unchanged.
        /// </summary>
        public static string Eval(string expression, int digits)
        {
            string s = Regex.Replace(expression ?? "", @"[\sA-Za-z]", "");
            int p = 0;
            try
            {
                double v = EvalSum(s, ref p);
                if (p != s.Length || double.IsNaN(v) || double.IsInfinity(v)) return expression;
                if (digits >= 0) v = Math.Round(v, digits, MidpointRounding.AwayFromZero);
                return v.ToString(CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                return expression;
            }
        }

        static double EvalSum(string s, ref int p)
        {
            double v = EvalProduct(s, ref p);
            while (p < s.Length && (s[p] == '+' || s[p] == '-'))
            {
                char op = s[p++];
                double r = EvalProduct(s, ref p);
                v = op == '+' ? v + r : v - r;
            }
            return v;
        }

        static double EvalProduct(string s, ref int p)
        {
            double v = EvalFactor(s, ref p);
            while (p < s.Length && (s[p] == '*' || s[p] == '/'))
            {
                char op = s[p++];
                double r = EvalFactor(s, ref p);
                v = op == '*' ? v * r : v / r;
            }
            return v;
        }

        static double EvalFactor(string s, ref int p)
        {
            if (p < s.Length && (s[p] == '-' || s[p] == '+'))
            {
                char sign = s[p++];
                double f = EvalFactor(s, ref p);
                return sign == '-' ? -f : f;
            }
            if (p < s.Length && s[p] == '(')
            {
                p++;
                double v = EvalSum(s, ref p);
                if (p >= s.Length || s[p] != ')') throw new FormatException();
                p++;
                return v;
            }
            int start = p;
            while (p < s.Length && (char.IsDigit(s[p]) || s[p] == '.')) p++;
            return double.Parse(s.Substring(start, p - start), NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 根数计算: "6*4" gives {"6", "*", "4"} (bars, operator, sets); without '*' the last two
        /// are "". Each part is evaluated ("3+3" gives "6").
        /// </summary>
        public static string[] gsjs(string formula)
        {
            string[] parts = { "", "", "" };
            int i = formula.IndexOfAny(new char[] { '*', '×' });
            parts[0] = Eval(i < 0 ? formula : formula.Substring(0, i), -1);
            if (i >= 0)
            {
                parts[1] = formula[i].ToString();
                parts[2] = Eval(formula.Substring(i + 1), -1);
            }
            return parts;
        }

        /// <summary>
        /// 尺寸运算: every "a op b" of two numbers in the text is worked out, left to right, where
        /// op is one of the characters of op; the rest of the text is kept ("100*2,90;300,0").
        /// </summary>
        public static string sizeyunsuan(string expression, string op)
        {
            string ops = string.Concat(op.Select(c => "\\" + c));
            Regex r = new Regex(@"(?<![\d.])-?\d+(\.\d+)?\s*[" + ops + @"]\s*\d+(\.\d+)?");
            for (Match m = r.Match(expression); m.Success; m = r.Match(expression))
            {
                string v = Eval(m.Value, -1);
                if (v == m.Value) break;
                expression = expression.Substring(0, m.Index) + v + expression.Substring(m.Index + m.Length);
            }
            return expression;
        }
        #endregion

        #region 钢筋
        /// <summary>
        /// 弯曲扣减 for an angle, in diameters: the Ysltzz value of that angle in Wqjd, linear
        /// between the listed angles (from 0 at 0°), the last value above them.
        /// </summary>
        public static double GetKoujian(int angle)
        {
            string[] angles = Table.setup.Wqjd;
            double[] values = Table.setup.Ysltzz;
            int n = Math.Min(angles.Length, values.Length);
            if (angle <= 0 || n == 0) return 0;
            double a0 = 0, v0 = 0;
            for (int i = 0; i < n; i++)
            {
                double a1 = TextToInt(angles[i]);
                if (angle <= a1) return v0 + (values[i] - v0) * (angle - a0) / (a1 - a0);
                a0 = a1;
                v0 = values[i];
            }
            return v0;
        }

        /// <summary>
        /// 长度单位系数: mm per unit (mm 1, cm 10, m 1000) into Table.setup.Coefficient.
        /// </summary>
        public static void Coefficient(string lengthUnit)
        {
            Table.setup.Coefficient = lengthUnit == "m" ? 1000 : lengthUnit == "cm" ? 10 : 1;
        }

        /// <summary>
        /// 锚固/搭接长度: the TableSetup.LaeTable factor for the steel and concrete grades and the
        /// bar's diameter (the number after its first letter) times that diameter; a coefficient
        /// above 0 is a percentage ("120%") for the lap. 0 when the table has no value.
        /// </summary>
        public static int GetLae_Lie(string steelGrade, string concreteGrade, string barName, float coefficient)
        {
            double d = barName.Length > 1 ? TextToNum(barName.Substring(1), 0) : 0;
            double k = TextToNum(LaeValue(steelGrade, concreteGrade, barName, d), 0);
            if (d <= 0 || k <= 0) return 0;
            double v = k * d;
            if (coefficient > 0) v = v * coefficient / 100;
            return Round(v, 1);
        }

        /// <summary>锚固长度 printed with the table, e.g. "40d" (smallest diameter group); "" when not in the table.</summary>
        public static string GetLab(string steelGrade, string concreteGrade)
        {
            string k = LaeValue(steelGrade, concreteGrade, "", 0);
            return k == "" ? "" : k + "d";
        }

        /// <summary>
        /// LaeTable: row 0 holds the concrete grades from column 2; column 1 the steel grade,
        /// column 0 the diameters of a group ("6~12", "14,16,18"), written on one row of it.
        /// </summary>
        static string LaeValue(string steelGrade, string concreteGrade, string barName, double d)
        {
            List<string[]> t = TableSetup.LaeTable;
            if (t == null || t.Count < 2) return "";
            int concrete = TextToInt(concreteGrade), col = 2;
            for (int j = 2; j < t[0].Length; j++) if (TextToInt(t[0][j]) <= concrete) col = j;
            List<int> rows = Enumerable.Range(1, t.Count - 1).Where(r => steelGrade != "" && t[r][1].Contains(steelGrade)).ToList();
            if (rows.Count == 0)
            {
                string level = barName.StartsWith("A") ? "(I级" : barName.StartsWith("B") ? "(II级" : "(III级";
                rows = Enumerable.Range(1, t.Count - 1).Where(r => t[r][1].Contains(level)).ToList();
            }
            if (rows.Count == 0) return "";
            int best = rows[0];
            double bestMin = double.MinValue;
            foreach (int r in rows)
            {
                double min = GroupMinDiameter(t, r);
                if (min <= d && min > bestMin)
                {
                    best = r;
                    bestMin = min;
                }
            }
            return col < t[best].Length ? t[best][col] : "";
        }

        static double GroupMinDiameter(List<string[]> t, int row)
        {
            for (int i = row; i >= 1; i--) if (Regex.IsMatch(t[i][0], @"\d")) return TextToNum(t[i][0], 0);
            for (int i = row + 1; i < t.Count; i++) if (Regex.IsMatch(t[i][0], @"\d")) return TextToNum(t[i][0], 0);
            return 0;
        }

        /// <summary>规格直径 of a bolt/hole grade ("M20" gives 20).</summary>
        public static float gjzj(string grade)
        {
            return (float)TextToNum(grade, 0);
        }

        /// <summary>公式规格系数 of a hole grade: holes per end, fewer for larger holes (up to M14 4, up to M18 3, else 2).</summary>
        public static float gjgs(string grade)
        {
            float d = gjzj(grade);
            return d <= 14 ? 4 : d <= 18 ? 3 : 2;
        }
        #endregion

        #region 文件
        /// <summary>复制文件夹 with its sub-folders; filter is a file pattern, "" for all files.</summary>
        public static void CopyDirectory(string sourceDir, string destDir, string filter)
        {
            Directory.CreateDirectory(destDir);
            foreach (string f in Directory.GetFiles(sourceDir, filter == "" ? "*" : filter))
                File.Copy(f, Path.Combine(destDir, Path.GetFileName(f)), true);
            foreach (string d in Directory.GetDirectories(sourceDir))
                CopyDirectory(d, Path.Combine(destDir, Path.GetFileName(d)), filter);
        }

        /// <summary>查找文件 matching pattern in dir and its sub-folders, each folder's files first, in name order.</summary>
        public static void FindFiles(string dir, string pattern, List<string> result)
        {
            if (!Directory.Exists(dir)) return;
            result.AddRange(Directory.GetFiles(dir, pattern).OrderBy(f => f, StringComparer.Ordinal));
            foreach (string d in Directory.GetDirectories(dir).OrderBy(f => f, StringComparer.Ordinal)) FindFiles(d, pattern, result);
        }

        /// <summary>打开文件对话框; "" when cancelled.</summary>
        public static string Open(string initialDir, string title, string filter)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.InitialDirectory = initialDir;
                dlg.Title = title;
                dlg.Filter = filter;
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : "";
            }
        }

        /// <summary>另存为对话框; "" when cancelled.</summary>
        public static string Saveas(string initialDir, string title, string filter, string fileName)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.InitialDirectory = initialDir;
                dlg.Title = title;
                dlg.Filter = filter;
                dlg.FileName = fileName;
                return dlg.ShowDialog() == DialogResult.OK ? dlg.FileName : "";
            }
        }
        #endregion

        #region 表格数据
        /// <summary>Rows of table added to dgv, by column position (the columns exist).</summary>
        public static void DataTableToDataGridView(DataTable table, DataGridView dgv)
        {
            int n = Math.Min(table.Columns.Count, dgv.ColumnCount);
            foreach (DataRow dr in table.Rows)
            {
                int row = dgv.Rows.Add();
                for (int j = 0; j < n; j++) dgv[j, row].Value = dr[j] == DBNull.Value ? null : dr[j];
            }
        }

        /// <summary>Cell texts of the grid rows as JSON (a list of string arrays).</summary>
        public static string DataGridViewToJson(DataGridView dgv)
        {
            List<string[]> rows = new List<string[]>();
            foreach (DataGridViewRow r in dgv.Rows)
            {
                if (r.IsNewRow) continue;
                rows.Add(r.Cells.Cast<DataGridViewCell>().Select(c => c.Value?.ToString() ?? "").ToArray());
            }
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = Int32.MaxValue;
            return js.Serialize(rows);
        }

        /// <summary>Rows from DataGridViewToJson into the grid: mode 0 replaces the rows, any other mode appends.</summary>
        public static void JsonToDataGridView(DataGridView dgv, string json, int mode)
        {
            if (string.IsNullOrEmpty(json)) return;
            JavaScriptSerializer js = new JavaScriptSerializer();
            js.MaxJsonLength = Int32.MaxValue;
            List<string[]> rows = js.Deserialize<List<string[]>>(json);
            if (mode == 0) dgv.Rows.Clear();
            foreach (string[] values in rows)
            {
                int row = dgv.Rows.Add();
                for (int j = 0; j < values.Length && j < dgv.ColumnCount; j++) dgv[j, row].Value = values[j];
            }
        }
        #endregion

        #region 图片
        /// <summary>GZip + Base64 text ("H4sI…") to the text it holds.</summary>
        public static string GZipDecompressString(string base64)
        {
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64)))
            using (GZipStream gz = new GZipStream(ms, CompressionMode.Decompress))
            using (StreamReader sr = new StreamReader(gz, Encoding.UTF8))
                return sr.ReadToEnd();
        }

        /// <summary>PNG as Base64 text.</summary>
        public static string BitmapToBase64(Bitmap bitmap)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        public static Bitmap Base64ToBitmap(string base64)
        {
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64)))
            using (Image image = Image.FromStream(ms))
                return new Bitmap(image);
        }

        /// <summary>缩放 to fit maxWidth × maxHeight, keeping the proportions; a picture that fits is returned as it is.</summary>
        public static Bitmap ZoomPicture(Bitmap bitmap, int maxWidth, int maxHeight)
        {
            double scale = Math.Min((double)maxWidth / bitmap.Width, (double)maxHeight / bitmap.Height);
            if (scale >= 1) return bitmap;
            Bitmap result = new Bitmap(Math.Max(1, (int)(bitmap.Width * scale)), Math.Max(1, (int)(bitmap.Height * scale)));
            using (Graphics g = Graphics.FromImage(result))
            {
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.DrawImage(bitmap, 0, 0, result.Width, result.Height);
            }
            return result;
        }

        /// <summary>转单色: every pixel that is not near white becomes black, near white becomes white; transparency is kept.</summary>
        public static Bitmap SolidColor(Bitmap bitmap)
        {
            Bitmap result = new Bitmap(bitmap.Width, bitmap.Height);
            for (int y = 0; y < bitmap.Height; y++)
            {
                for (int x = 0; x < bitmap.Width; x++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    int v = c.R >= 200 && c.G >= 200 && c.B >= 200 ? 255 : 0;
                    result.SetPixel(x, y, Color.FromArgb(c.A, v, v, v));
                }
            }
            return result;
        }
        #endregion
    }
}
