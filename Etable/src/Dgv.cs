using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Etable
{
    /// <summary>
    /// 表格基类 of DgvGJ and DgvTY: the right-click menu and overlay controls, the clicked cell,
    /// the row/cell commands of the menus, and shared static helpers (Dgv.Helpers.cs).
    /// </summary>
    public partial class Dgv : DataGridView
    {
        /// <summary>右键菜单, filled per click by the subclass</summary>
        public ContextMenuStrip Ctm1 = new ContextMenuStrip();
        /// <summary>单元格上的下拉框</summary>
        public ComboBox comboBox1 = new ComboBox();
        /// <summary>有隐藏行时显示; unchecking it shows the hidden rows again</summary>
        public CheckBox checkBox1 = new CheckBox();
        /// <summary>右击的行、列 (column -1 = row header)</summary>
        public int intCurrentRow = -1;
        public int intCurrentColumn = -1;
        /// <summary>false while rows are filled in bulk</summary>
        public bool isUpdate = false;
        /// <summary>筛选</summary>
        public bool isSift = true;
        /// <summary>最后一列是勾选列</summary>
        public bool isCheckBox = false;
        /// <summary>表格用途 ("iStandardPd" refuses row deletion)</summary>
        public string GouJian = "";
        /// <summary>DgvTY 列名、标题、未缩放列宽</summary>
        public string[] columnName;
        public string[] headerText;
        public int[] columnWidth;
        /// <summary>未缩放的表头高、行头宽、行高</summary>
        public int intColumnHeadersHeight = 35;
        public int intRowHeadersWidth = 40;
        public int intRowHeight = 25;

        /// <summary>缩放比例 1.0-1.5, shared by all grids</summary>
        public static float fZoom = 1f;
        /// <summary>复制的行 (DataGridViewRow copies with cell values and tags), shared so rows paste from one grid into another</summary>
        public static IList lisCopyRows = new List<DataGridViewRow>();

        public Dgv()
        {
            comboBox1.Visible = false;
            checkBox1.Visible = false;
            checkBox1.AutoSize = true;
            checkBox1.BackColor = Color.Transparent;
            checkBox1.CheckedChanged += checkBox1_CheckedChanged;
            Controls.Add(comboBox1);
            Controls.Add(checkBox1);
        }

        void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBox1.Checked) return;
            foreach (DataGridViewRow r in Rows)
            {
                if (!r.IsNewRow) r.Visible = true;
            }
            checkBox1.Hide();
        }

        /// <summary>Rows without the trailing new row.</summary>
        int DataRowCount
        {
            get { return AllowUserToAddRows && RowCount > 0 ? RowCount - 1 : RowCount; }
        }

        /// <summary>Selected rows in index order.</summary>
        List<int> SelectedRowIndexes()
        {
            return SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Index).OrderBy(i => i).ToList();
        }

        /// <summary>Selected rows in index order, or the clicked row when none is selected.</summary>
        List<int> TargetRows()
        {
            List<int> rows = SelectedRowIndexes();
            if (rows.Count == 0 && intCurrentRow >= 0 && intCurrentRow < DataRowCount) rows.Add(intCurrentRow);
            return rows;
        }

        List<DataGridViewCell> TargetCells()
        {
            return SelectedCells.Cast<DataGridViewCell>().Where(c => !Rows[c.RowIndex].IsNewRow).ToList();
        }

        /// <summary>Index of row, adding a row first when it is the new row or past the end.</summary>
        int EnsureRow(int row)
        {
            while (row >= DataRowCount) Rows.Add();
            return row;
        }

        /// <summary>Values and tags of from into row.</summary>
        protected void CopyValues(DataGridViewRow from, int row)
        {
            int n = Math.Min(ColumnCount, from.Cells.Count);
            for (int j = 0; j < n; j++)
            {
                this[j, row].Value = from.Cells[j].Value;
                this[j, row].Tag = from.Cells[j].Tag;
            }
        }

        #region 行操作
        /// <summary>复制行 into lisCopyRows</summary>
        public void CopyRows()
        {
            List<int> rows = TargetRows();
            if (rows.Count == 0) return;
            lisCopyRows.Clear();
            foreach (int i in rows)
            {
                DataGridViewRow r = (DataGridViewRow)Rows[i].Clone();
                for (int j = 0; j < ColumnCount; j++)
                {
                    r.Cells[j].Value = Rows[i].Cells[j].Value;
                    r.Cells[j].Tag = Rows[i].Cells[j].Tag;
                }
                r.Height = Rows[i].Height;
                lisCopyRows.Add(r);
            }
        }

        /// <summary>删除行</summary>
        public void RemoveRows()
        {
            List<int> rows = TargetRows();
            for (int i = rows.Count - 1; i >= 0; i--) Rows.RemoveAt(rows[i]);
        }

        /// <summary>
        /// 粘贴行: the copied rows overwrite the rows from the clicked one (the first selected
        /// one when the click is in the selection), adding rows at the end as needed.
        /// Returns {first, last}, or {-1, -1} when nothing was copied.
        /// </summary>
        public int[] PasteRows()
        {
            if (lisCopyRows.Count == 0 || intCurrentRow < 0) return new int[] { -1, -1 };
            int first = InsertIndex(intCurrentRow);
            for (int k = 0; k < lisCopyRows.Count; k++) CopyValues((DataGridViewRow)lisCopyRows[k], EnsureRow(first + k));
            return new int[] { first, first + lisCopyRows.Count - 1 };
        }

        /// <summary>插入位置: above the first selected row when row is in the selection, else above row.</summary>
        public int InsertIndex(int row)
        {
            List<int> rows = SelectedRowIndexes();
            if (rows.Contains(row)) row = rows[0];
            return Math.Max(0, Math.Min(row, DataRowCount));
        }

        /// <summary>插入复制行 at InsertIndex; returns {first, last}, or {-1, -1} when nothing was copied.</summary>
        public int[] InsertCopyRows()
        {
            if (lisCopyRows.Count == 0) return new int[] { -1, -1 };
            int first = InsertIndex(intCurrentRow);
            Rows.Insert(first, lisCopyRows.Count);
            for (int k = 0; k < lisCopyRows.Count; k++) CopyValues((DataGridViewRow)lisCopyRows[k], first + k);
            return new int[] { first, first + lisCopyRows.Count - 1 };
        }

        /// <summary>修改复制行高度: the selected rows take the height of the first copied row (of the clicked row when nothing is copied).</summary>
        public void SetRowsHeight()
        {
            int h = lisCopyRows.Count > 0 ? ((DataGridViewRow)lisCopyRows[0]).Height
                : intCurrentRow >= 0 && intCurrentRow < RowCount ? Rows[intCurrentRow].Height : RowTemplate.Height;
            foreach (int i in TargetRows()) Rows[i].Height = h;
        }

        /// <summary>
        /// 设定行格式, the display part: 颜色 (value Color or HTML text), 行高 (value height),
        /// 隐藏, 显示, 重置 (default style and height, value font size). DgvGJ stores the row
        /// properties as well.
        /// </summary>
        public virtual void SetRowStyle(int row, string option, object value)
        {
            DataGridViewRow r = Rows[row];
            if (option == "颜色")
            {
                if (value is Color color) r.DefaultCellStyle.BackColor = color;
                else if (value is string html && html.Length > 1) r.DefaultCellStyle.BackColor = ColorTranslator.FromHtml(html);
            }
            else if (option == "行高")
            {
                if (value != null) r.Height = TextToInt(value);
            }
            else if (option == "隐藏")
            {
                if (!r.IsNewRow) r.Visible = false;
            }
            else if (option == "显示") r.Visible = true;
            else if (option == "重置")
            {
                r.DefaultCellStyle = new DataGridViewCellStyle();
                r.Height = RowTemplate.Height;
                if (value is int size && size > 0) r.DefaultCellStyle.Font = new Font(Font.FontFamily, size);
            }
        }
        #endregion

        #region 单元格操作
        /// <summary>复制单元格 to the clipboard as tab/line text; cut clears them.</summary>
        public void CopyCells(bool cut)
        {
            List<DataGridViewCell> cells = TargetCells();
            if (cells.Count == 0) return;
            int r0 = cells.Min(c => c.RowIndex), r1 = cells.Max(c => c.RowIndex);
            int c0 = cells.Min(c => c.ColumnIndex), c1 = cells.Max(c => c.ColumnIndex);
            StringBuilder sb = new StringBuilder();
            for (int r = r0; r <= r1; r++)
            {
                if (r > r0) sb.Append("\r\n");
                for (int c = c0; c <= c1; c++)
                {
                    if (c > c0) sb.Append('\t');
                    if (this[c, r].Selected) sb.Append(this[c, r].Value?.ToString() ?? "");
                }
            }
            if (sb.Length > 0) Clipboard.SetText(sb.ToString());
            if (cut) foreach (DataGridViewCell c in cells) c.Value = null;
        }

        /// <summary>
        /// 粘贴 clipboard text from the clicked cell; mode 1 takes only its first column. Kind 1: one
        /// value, filled into every selected cell; 2: one column; 3: a block. Returns {first row,
        /// last row, kind}, or {-1, -1, 0} when nothing was pasted.
        /// </summary>
        public int[] PasteCells(int mode)
        {
            if (intCurrentRow < 0 || intCurrentColumn < 0 || !Clipboard.ContainsText()) return new int[] { -1, -1, 0 };
            List<string> lines = Clipboard.GetText().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None).ToList();
            if (lines.Count > 1 && lines[lines.Count - 1] == "") lines.RemoveAt(lines.Count - 1);
            string[][] values = lines.Select(l => mode == 1 ? new string[] { l.Split('\t')[0] } : l.Split('\t')).ToArray();
            if (values.Length == 1 && values[0].Length == 1)
            {
                List<DataGridViewCell> cells = TargetCells();
                if (cells.Count == 0) cells.Add(this[intCurrentColumn, EnsureRow(intCurrentRow)]);
                foreach (DataGridViewCell c in cells) c.Value = values[0][0];
                return new int[] { cells.Min(c => c.RowIndex), cells.Max(c => c.RowIndex), 1 };
            }
            for (int i = 0; i < values.Length; i++)
            {
                int row = EnsureRow(intCurrentRow + i);
                for (int j = 0; j < values[i].Length && intCurrentColumn + j < ColumnCount; j++) this[intCurrentColumn + j, row].Value = values[i][j];
            }
            return new int[] { intCurrentRow, intCurrentRow + values.Length - 1, values.All(v => v.Length == 1) ? 2 : 3 };
        }

        /// <summary>清除单元格</summary>
        public void DeleteCells()
        {
            foreach (DataGridViewCell c in TargetCells()) c.Value = null;
        }

        /// <summary>删除列: clears the clicked column in every row.</summary>
        public void DeleteColumn()
        {
            if (intCurrentColumn < 0 || intCurrentColumn >= ColumnCount) return;
            for (int i = 0; i < DataRowCount; i++) this[intCurrentColumn, i].Value = null;
        }

        /// <summary>
        /// 派生: the selected cells of the clicked column follow the first one, its last number
        /// counting up ("KL1" gives KL2, KL3…); text without a number is copied.
        /// </summary>
        public void IncreaseFilling()
        {
            List<DataGridViewCell> cells = TargetCells().Where(c => c.ColumnIndex == intCurrentColumn).OrderBy(c => c.RowIndex).ToList();
            if (cells.Count < 2) return;
            string seed = cells[0].Value?.ToString() ?? "";
            Match m = Regex.Match(seed, @"\d+(?=\D*$)");
            for (int k = 1; k < cells.Count; k++)
            {
                if (!m.Success) cells[k].Value = seed;
                else cells[k].Value = seed.Substring(0, m.Index) + (long.Parse(m.Value) + k).ToString().PadLeft(m.Length, '0') + seed.Substring(m.Index + m.Length);
            }
        }

        /// <summary>
        /// 合计: the selected cells are totalled; a selection within one row gets its total in the
        /// cell to the right, any other selection gets each column's total in the row below.
        /// </summary>
        public void SumCells()
        {
            List<DataGridViewCell> cells = TargetCells();
            if (cells.Count == 0) return;
            if (cells.Count > 1 && cells.All(c => c.RowIndex == cells[0].RowIndex))
            {
                int col = cells.Max(c => c.ColumnIndex) + 1;
                if (col < ColumnCount) this[col, cells[0].RowIndex].Value = cells.Sum(c => TextToNum(c.Value, 0)).ToString(CultureInfo.InvariantCulture);
                return;
            }
            int row = cells.Max(c => c.RowIndex) + 1;
            foreach (IGrouping<int, DataGridViewCell> g in cells.GroupBy(c => c.ColumnIndex))
                this[g.Key, EnsureRow(row)].Value = g.Sum(c => TextToNum(c.Value, 0)).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>合计列: the total of the clicked column, in a row added at the end.</summary>
        public void SumColumn()
        {
            if (intCurrentColumn < 0 || intCurrentColumn >= ColumnCount) return;
            double sum = 0;
            for (int i = 0; i < DataRowCount; i++) sum += TextToNum(this[intCurrentColumn, i].Value, 0);
            this[intCurrentColumn, EnsureRow(DataRowCount)].Value = sum.ToString(CultureInfo.InvariantCulture);
        }
        #endregion
    }
}
