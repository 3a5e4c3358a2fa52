using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DrawShape;

namespace Etable
{
    public partial class DgvGJ : Dgv
    {
        /// <summary>钢筋DataTable of all rows (DgvGJToDataTable(int, int, string) over the data rows)</summary>
        public DataTable DgvGJToDataTable()
        {
            return DgvGJToDataTable(0, RowCount - 1, "");
        }

        /// <summary>
        /// 构件分组: (heading, DataTable) pairs, one per member group of the table (GetGroupRows), or
        /// one pair with an empty heading for the whole table when it has no group heading.
        /// </summary>
        public ArrayList GetGJTableArrayLiat(string kind)
        {
            System.Collections.Generic.List<int> groups = GetGroupRows();
            if (groups.Count > 0) return GroupsToDataTables(groups, kind);
            return new ArrayList { "", DgvGJToDataTable(0, RowCount - 1, kind) };
        }

        /// <summary>
        /// 重量统计 of a detail table (columns as CreateDataTable): one row per 规格 in grade and size
        /// order, with the pieces (根数 times the sets after '*') and the weight, then the total
        /// (labelled kind, or 合计). Every row carries the title.
        /// </summary>
        public DataTable WeightStatistics(string title, DataTable detail, string kind)
        {
            DataTable t = new DataTable();
            t.Columns.Add("构件", typeof(string));
            t.Columns.Add("规格", typeof(string));
            t.Columns.Add("根数", typeof(int));
            t.Columns.Add("重量", typeof(double));
            string size = Form_zh.zh["配点"], count = Form_zh.zh["根数"];
            var groups = detail.Rows.Cast<DataRow>()
                .Where(r => (r[size]?.ToString() ?? "").Length > 1)
                .GroupBy(r => r[size].ToString())
                .OrderBy(g => g.Key[0]).ThenBy(g => TextToNum(g.Key, 0));
            int pieces = 0;
            double weight = 0;
            foreach (var g in groups)
            {
                int n = 0;
                double w = 0;
                foreach (DataRow r in g)
                {
                    string[] gs = gsjs(r[count]?.ToString() ?? "");
                    n += TextToInt(gs[0]) * (gs[2].Length > 0 ? TextToInt(gs[2]) : 1);
                    w += TextToNum(r["Weight"], 0);
                }
                t.Rows.Add(title, g.Key, n, Math.Round(w, 2));
                pieces += n;
                weight += w;
            }
            if (t.Rows.Count > 0) t.Rows.Add(title, kind.Length > 0 ? kind : "合计", pieces, Math.Round(weight, 2));
            return t;
        }

        /// <summary>封面统计: the statistics into the cover grid, its first column headed kind when given.</summary>
        public void ToCover(DataTable statistics, DataGridView cover, string kind)
        {
            cover.Columns.Clear();
            cover.AllowUserToAddRows = false;
            foreach (DataColumn c in statistics.Columns) cover.Columns.Add(c.ColumnName, c.ColumnName);
            if (kind.Length > 0 && cover.ColumnCount > 0) cover.Columns[0].HeaderText = kind;
            foreach (DataRow r in statistics.Rows)
                cover.Rows.Add(r.ItemArray.Select(v => v is double d ? d.ToString(CultureInfo.InvariantCulture) : v).ToArray());
        }

        /// <summary>
        /// 画图 of a stored sketch (the cell bytes of JTU): fitted into width × height (width 0: only
        /// the height counts) and centred in width, at (x, y), with text under it when given. g null
        /// only measures. Returns {width, height} of what is (or would be) drawn.
        /// </summary>
        public static int[] Draw(Graphics g, byte[] data, int width, int x, int y, string text, string paperName, int height)
        {
            const float fill = 100000f;
            SizeF s = JTU.ReadData(data, 0, 0, width > 0 ? width : fill, height, fill).GetJTSize();
            int w = (int)Math.Ceiling(s.Width), h = (int)Math.Ceiling(s.Height);
            int left = width > 0 ? x + (width - w) / 2 : x;
            if (g != null) JTU.ReadData(data, left, y, w, h, fill).DrawJT(g);
            if (text.Length > 0)
            {
                using (Font font = new Font("宋体", 10.5f))
                {
                    Size ts = TextRenderer.MeasureText(text, font);
                    if (g != null) g.DrawString(text, font, Brushes.Black, left + (w - ts.Width) / 2f, y + h);
                    w = Math.Max(w, ts.Width);
                    h += ts.Height;
                }
            }
            return new int[] { w, h };
        }
    }
}
