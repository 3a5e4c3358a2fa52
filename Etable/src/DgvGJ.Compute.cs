using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DrawShape;

namespace Etable
{
    public partial class DgvGJ : Dgv
    {
        /// <summary>
        /// 长度重量计算 of rows startRow to endRow (endRow below startRow: startRow only): the length
        /// comes from the sketch's 加工结构串, the weight from 规格 and 根数 (RowCompute). markUnsaved marks an
        /// edit, so the table has unsaved changes.
        /// </summary>
        public void Length_WeightCompute(int startRow, int endRow, bool markUnsaved)
        {
            bool update = isUpdate;
            isUpdate = false;
            for (int r = startRow; r <= Math.Max(startRow, endRow) && r < RowCount; r++)
            {
                if (Rows[r].IsNewRow) continue;
                string bjjg;
                try
                {
                    RowCompute rc = ComputeRow(this[Form_zh.zh["字段2"], r].Value, this[Form_zh.zh["配点"], r].Value, this[Form_zh.zh["根数"], r].Value, out bjjg);
                    this[Form_zh.zh["补棒"], r].Tag = bjjg;
                    if (rc == null) continue;
                    this["Length", r].Value = rc.Length;
                    SetComputeResult(r, rc.Count, rc.Weigh, rc.Incremental);
                    if (rc.Height > Rows[r].Height) Rows[r].Height = rc.Height;
                }
                catch (Exception e)
                {
                    MessageBox.Show(Rows[r].HeaderCell.Value?.ToString() + "\r\n" + e.Message + "\r\n\r\n" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + System.Reflection.MethodBase.GetCurrentMethod().Name);
                }
            }
            isUpdate = update;
            if (markUnsaved) isSave = true;
        }

        /// <summary>长度重量计算 of every row of a saved table file, which is written back.</summary>
        public static void Length_WeightCompute(string filePath)
        {
            E_Table t = E_Table.Read(filePath, "", null);
            string shape = Form_zh.zh["字段2"], size = Form_zh.zh["配点"], count = Form_zh.zh["根数"];
            if (t.dt == null || !t.dt.Columns.Contains(shape) || !t.dt.Columns.Contains(size) || !t.dt.Columns.Contains(count)
                || !t.dt.Columns.Contains("Length") || !t.dt.Columns.Contains("Weight")) return;
            foreach (DataRow dr in t.dt.Rows)
            {
                string bjjg;
                RowCompute rc = ComputeRow(dr[shape], dr[size], dr[count], out bjjg);
                if (rc == null) continue;
                dr["Length"] = rc.Length;
                dr["Weight"] = rc.Weigh.ToString(CultureInfo.InvariantCulture);
            }
            t.LengthUnit = Table.setup.LengthUnit;
            t.XLCD_Round = Table.setup.XLCD_Round1;
            t.JTCD_Round = Table.setup.JTCD_Round;
            t.ElongationSubtract = Table.setup.ElongationSubtract;
            E_Table.Save(filePath, t, null, "");
        }

        /// <summary>
        /// A row's RowCompute, from its sketch bytes, 规格 ("C25") and 根数; null when the row has no
        /// sketch or no 规格. bjjg is the sketch's 加工结构串 ("" without a sketch).
        /// </summary>
        static RowCompute ComputeRow(object shape, object size, object count, out string bjjg)
        {
            bjjg = shape is byte[] ? JTU.ReadData(shape, 0, 0, 190, 45, 1f).GetBJJG() : "";
            string gg = size is string ? (string)size : "";
            if (bjjg.Length == 0 || gg.Length < 2) return null;
            return new RowCompute(bjjg, gg, count is string ? (string)count : "");
        }

        /// <summary>
        /// 重量计算 of one row from its length, 规格 and 根数. Rows without a 图号 are left alone unless
        /// no row of the table has one (allUnnumbered).
        /// </summary>
        public void WeightCompute(int row, bool allUnnumbered)
        {
            if (!allUnnumbered && (this[DefaultColumns[0], row].Value?.ToString() ?? "").Length == 0) return;
            string gg = this[DefaultColumns[4], row].Value?.ToString() ?? "";
            if (gg.Length < 2) return;
            bool update = isUpdate;
            isUpdate = false;
            RowCompute rc = new RowCompute(Table.setup.Coefficient, this[DefaultColumns[2], row].Value?.ToString() ?? "", gg, this[DefaultColumns[5], row].Value?.ToString() ?? "");
            SetComputeResult(row, rc.Count, rc.Weigh, rc.Incremental);
            isUpdate = update;
        }

        /// <summary>计算结果 into a row: the weight; the total pieces on the 根数 cell and the step of a
        /// tapered bar on the length cell, as their tags.</summary>
        void SetComputeResult(int row, int count, double weight, int incremental)
        {
            this[Form_zh.zh["根数"], row].Tag = count;
            this["Weight", row].Value = weight.ToString(CultureInfo.InvariantCulture);
            this["Length", row].Tag = incremental;
        }

        /// <summary>重量表 value of a diameter ("12", "6.5") in a column of Table.setup.WeightTable; 0 when either is not there.</summary>
        public static double GetWeightTableData(string diameter, string columnName)
        {
            DataTable t = Table.setup.WeightTable;
            if (t == null || !t.Columns.Contains(columnName)) return 0;
            double d = TextToNum(diameter, -1);
            foreach (DataRow dr in t.Rows)
            {
                if (TextToNum(dr["直径"], 0) == d) return TextToNum(dr[columnName], 0);
            }
            return 0;
        }

        /// <summary>最长长度 in a length text ("6000\n3000", "1000~1300"), in mm.</summary>
        public static int MaxLength(string lengths)
        {
            double max = 0;
            foreach (Match m in Regex.Matches(lengths, @"\d+(\.\d+)?"))
                max = Math.Max(max, double.Parse(m.Value, CultureInfo.InvariantCulture));
            return Round(max * Table.setup.Coefficient, 1);
        }

        /// <summary>
        /// 长度范围 of a diameter ("12"): its stock length (Table.setup.has_yccd) and its 自定义长度 in
        /// the weight table, in mm; 0 for one not given.
        /// </summary>
        public static int[] GetLengthRange(string spec)
        {
            double d = TextToNum(spec, -1);
            int[] range = { 0, (int)GetWeightTableData(spec, "自定义长度") };
            foreach (DictionaryEntry e in Table.setup.has_yccd)
            {
                if (TextToNum(e.Key, 0) == d) range[0] = TextToInt(e.Value);
            }
            return range;
        }

        /// <summary>
        /// 缩尺分解: a tapered row ("1000~1300" lengths) becomes one row per bar; the number of bars is
        /// the number before '*' in its 图号, and each bar takes its share of the row's 根数.
        /// </summary>
        void SuoChiFenJie(int row)
        {
            string code = this[Form_zh.zh["切号"], row].Value?.ToString() ?? "";
            int n = TextToInt(code.Split('*')[0]);
            object shape = this[Form_zh.zh["字段2"], row].Value;
            if (n < 2 || !(shape is byte[])) return;
            string[] cd = JTU.ReadData(shape, 0, 0, 190, 45, 1f).GetCD();
            if (!cd.Any(c => c.Contains("~"))) return;
            string[] gs = gsjs(this[Form_zh.zh["根数"], row].Value?.ToString() ?? "");
            int bars = TextToInt(gs[0]);
            Rows.Insert(row + 1, n - 1);
            for (int k = 0; k < n; k++)
            {
                int r = row + k;
                if (k > 0)
                {
                    CopyValues(Rows[row], r);
                    Rows[r].Height = Rows[row].Height;
                }
                string[] one = new string[cd.Length];
                for (int i = 0; i < cd.Length; i++)
                {
                    string[] ab = cd[i].Split('~');
                    if (ab.Length < 2) one[i] = cd[i];
                    else
                    {
                        double a = TextToNum(ab[0], 0), b = TextToNum(ab[1], 0);
                        one[i] = Math.Round(a + (b - a) * k / (n - 1)).ToString(CultureInfo.InvariantCulture);
                    }
                }
                JTU jtu = JTU.ReadData(shape, 0, 0, 190, 45, 1f);
                jtu.SetCD(one);
                this[Form_zh.zh["字段2"], r].Value = JTU.WriteData(jtu);
                this[Form_zh.zh["切号"], r].Value = jtu.Bianhao.Length > 0 ? jtu.Bianhao : code.Split(',').Last();
                int c = bars / n + (k < bars % n ? 1 : 0);
                this[Form_zh.zh["根数"], r].Value = c.ToString() + gs[1] + gs[2];
                Length_WeightCompute(r, 0, true);
            }
            UpdateIndex();
        }

        /// <summary>
        /// 间距匹配: the new shape's lengths, with the spacing entries ("--") of the old shape kept at
        /// their places when both codes have the same number of segments (the first digit).
        /// </summary>
        string[] ChangDuPiPei(string oldCut, string newCut, string[] oldLengths, string[] newLengths)
        {
            string[] r = (string[])newLengths.Clone();
            if (oldCut.Length > 0 && newCut.Length > 0 && oldCut[0] != newCut[0]) return r;
            for (int i = 0; i < Math.Min(oldLengths.Length, r.Length); i++)
            {
                if (Regex.IsMatch(oldLengths[i], "[-][-]")) r[i] = oldLengths[i];
            }
            return r;
        }

        /// <summary>
        /// 双线伸长 {left, right} from the 双线 text: numbers "a,b" (one number for both sides), or
        /// 左 / 右 / 双.
        /// </summary>
        int[] Wait_Lw(string doubleLine)
        {
            int[] r = { 0, 0 };
            MatchCollection m = Regex.Matches(doubleLine, @"\d+");
            if (m.Count > 0)
            {
                r[0] = int.Parse(m[0].Value);
                r[1] = m.Count > 1 ? int.Parse(m[1].Value) : r[0];
            }
            if (doubleLine.Contains("左") || doubleLine.Contains("双")) r[0] = Math.Max(r[0], 1);
            if (doubleLine.Contains("右") || doubleLine.Contains("双")) r[1] = Math.Max(r[1], 1);
            return r;
        }

        /// <summary>
        /// 全称 of a pasted row rebuilt from its 根数 and 规格 ("4" and "C25" give "4C25"); what the
        /// settings do not keep (RetainGS, RetainGG) is cleared first.
        /// </summary>
        void Name1_2(int row)
        {
            if (!Table.setup.RetainGS) this[Form_zh.zh["根数"], row].Value = null;
            if (!Table.setup.RetainGG) this[Form_zh.zh["配点"], row].Value = null;
            this[Form_zh.zh["全称"], row].Value = (this[Form_zh.zh["根数"], row].Value?.ToString() ?? "") + (this[Form_zh.zh["配点"], row].Value?.ToString() ?? "");
        }

        /// <summary>
        /// A bar name with 5-digit shape codes (segments, start hook, end hook): each code is written
        /// as the lower of itself and its mirror (hooks swapped), so a bar drawn from the other end
        /// gets the same name.
        /// </summary>
        string NormalizeBarName(string barName)
        {
            return Regex.Replace(barName, @"\d{5}", m =>
            {
                string v = m.Value, mirror = v.Substring(0, 1) + v.Substring(3, 2) + v.Substring(1, 2);
                return string.CompareOrdinal(v, mirror) <= 0 ? v : mirror;
            });
        }

        /// <summary>
        /// The segments "x,y" of a bar name, a segment with "#NN" written out NN times; mode 1 gives
        /// the x parts in reverse order (the bar read from its other end), the y parts in place.
        /// </summary>
        string[] BarSegments(string barName, int mode)
        {
            List<string> seg = new List<string>();
            foreach (string s in barName.Split(';'))
            {
                Match m = Regex.Match(s, @"#(\d+)");
                int times = m.Success ? int.Parse(m.Groups[1].Value) : 1;
                for (int k = 0; k < times; k++) seg.Add(m.Success ? s.Remove(m.Index, m.Length) : s);
            }
            if (mode != 1) return seg.ToArray();
            string[] x = seg.Select(s => s.Split(',')[0]).Reverse().ToArray();
            return seg.Select((s, i) => x[i] + (s.Contains(",") ? s.Substring(s.IndexOf(',')) : "")).ToArray();
        }
    }
}
