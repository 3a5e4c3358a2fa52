/*
 * Checks Dgv's static helpers and the base grid. Eval and Round are checked with worked numbers,
 * and TextToNum with fallbacks. Rows go through the static clipboard Dgv.lisCopyRows between two
 * grids. Also covered: totals of a selection, the file-tree walk and copy, and a JSON round trip.
 * Grids are DgvTY instances with two text columns, a and b.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Etable.Tests
{
    [Collection("Table.setup")]
    public class DgvTests
    {
        [Fact]
        public void EvalWorksOutArithmeticAndRounds()
        {
            // (1200+300)*2 = 3000, with -1 meaning no rounding. The "EvalAB " prefix is skipped,
            // so 3/-2 gives -1.5. 0.125 to two places gives 0.13, so halves round away from zero.
            // Text that cannot be worked out, or that divides by zero, comes back unchanged.
            Assert.Equal("3000", Dgv.Eval("(1200+300)*2", -1));
            Assert.Equal("-1.5", Dgv.Eval("EvalAB 3/-2", -1));
            Assert.Equal("3.33", Dgv.Eval("10/3", 2));
            Assert.Equal("0.13", Dgv.Eval("0.125", 2));
            Assert.Equal("12+", Dgv.Eval("12+", -1));
            Assert.Equal("5/0", Dgv.Eval("5/0", -1));
        }

        [Fact]
        public void RoundGoesToTheNearestMultipleOfTheStep()
        {
            // The value is divided by the step, rounded, and multiplied back. 6/5 = 1.2 gives 5.
            // 7.5/5 = 1.5 gives 10. 15/10 gives 20. -7.5/5 gives -10, so halves go away from zero.
            Assert.Equal(5, Dgv.Round(6, 5));
            Assert.Equal(10, Dgv.Round(7.5, 5));
            Assert.Equal(10, Dgv.Round(14, 10));
            Assert.Equal(20, Dgv.Round(15, 10));
            Assert.Equal(-10, Dgv.Round(-7.5, 5));
        }

        [Fact]
        public void TextToNumFallsBackOnEmptyOrNonNumericText()
        {
            // Empty text, non-numeric text and DBNull all give the fallback. "C12.5" gives 12.5
            // from its digits. TextToInt gives 0 for null and 400 for "HRB400".
            Assert.Equal(7, Dgv.TextToNum("", 7));
            Assert.Equal(7, Dgv.TextToNum("无", 7));
            Assert.Equal(7, Dgv.TextToNum(DBNull.Value, 7));
            Assert.Equal(12.5, Dgv.TextToNum("C12.5", 0));
            Assert.Equal(0, Dgv.TextToInt(null));
            Assert.Equal(400, Dgv.TextToInt("HRB400"));
        }

        static Dgv Grid(int rows)
        {
            Dgv g = new DgvTY();
            g.Columns.Add("a", "a");
            g.Columns.Add("b", "b");
            for (int i = 0; i < rows; i++) g.Rows.Add("a" + i, i.ToString());
            return g;
        }

        static string[] Column(Dgv g, int col)
        {
            return Enumerable.Range(0, g.RowCount - 1).Select(r => g[col, r].Value?.ToString() ?? "").ToArray();
        }

        [Fact]
        public void RowsCopiedInOneGridPasteIntoAnother()
        {
            Dgv from = Grid(3);
            from.Rows[0].Selected = true;
            from.Rows[2].Selected = true;
            // Selected rows 0 and 2 go to the static list, which is shared by every grid.
            from.CopyRows();
            Assert.Equal(2, Dgv.lisCopyRows.Count);

            Dgv to = Grid(2);
            to.intCurrentRow = 1;
            // Pasting at current row 1 overwrites rows 1 and 2, adding a row because the grid had
            // only two. It returns the rows written.
            Assert.Equal(new[] { 1, 2 }, to.PasteRows());
            Assert.Equal(new[] { "a0", "a0", "a2" }, Column(to, 0));

            to.intCurrentRow = 0;
            // Inserting at row 0 pushes the existing rows down below the two copies.
            Assert.Equal(new[] { 0, 1 }, to.InsertCopyRows());
            Assert.Equal(new[] { "a0", "a2", "a0", "a0", "a2" }, Column(to, 0));
            Assert.Equal(new[] { "0", "2", "0", "0", "2" }, Column(to, 1));
        }

        [Fact]
        public void SumCellsTotalsTheSelection()
        {
            Dgv g = Grid(3);
            g[1, 0].Selected = true;
            g[1, 1].Selected = true;
            g[1, 2].Selected = true;
            // A vertical selection of 0, 1 and 2 writes its total, 3, into the cell below it.
            g.SumCells();
            Assert.Equal("3", g[1, 3].Value);

            g.ClearSelection();
            g[0, 1].Value = "2.5";
            g[0, 1].Selected = true;
            g[1, 1].Selected = true;
            g.Columns.Add("c", "c");
            // A horizontal selection of 2.5 and 1 writes 3.5 into the next column to the right,
            // which the added column c provides.
            g.SumCells();
            Assert.Equal("3.5", g[2, 1].Value);
        }

        [Fact]
        public void FindFilesAndCopyDirectoryWalkTheTree()
        {
            string root = Path.Combine(Path.GetTempPath(), "etable-dgv-" + Guid.NewGuid().ToString("N"));
            try
            {
                Directory.CreateDirectory(Path.Combine(root, "src", "子", "孙"));
                File.WriteAllText(Path.Combine(root, "src", "a.UNIDATA"), "1");
                File.WriteAllText(Path.Combine(root, "src", "b.txt"), "2");
                File.WriteAllText(Path.Combine(root, "src", "子", "孙", "c.UNIDATA"), "3");

                List<string> found = new List<string>();
                // The walk is recursive and skips b.txt. A missing root adds nothing and throws
                // nothing, so the count stays 2.
                Dgv.FindFiles(Path.Combine(root, "src"), "*.UNIDATA", found);
                Assert.Equal(new[] { "a.UNIDATA", "c.UNIDATA" }, found.Select(Path.GetFileName));
                Dgv.FindFiles(Path.Combine(root, "none"), "*.UNIDATA", found);
                Assert.Equal(2, found.Count);

                // The copy takes every file, matching the pattern or not, and rebuilds the nested
                // folders.
                Dgv.CopyDirectory(Path.Combine(root, "src"), Path.Combine(root, "dst"), "");
                Assert.Equal("2", File.ReadAllText(Path.Combine(root, "dst", "b.txt")));
                Assert.Equal("3", File.ReadAllText(Path.Combine(root, "dst", "子", "孙", "c.UNIDATA")));
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void GridGoesToJsonAndBack()
        {
            Dgv g = Grid(2);
            g[1, 1].Value = "带\"引号\"";
            g[0, 0].Value = null;
            string json = Dgv.DataGridViewToJson(g);

            Dgv back = Grid(5);
            // The 5 existing rows are replaced by the 2 rows from the JSON. The quotes survive,
            // and the null cell shows as empty.
            Dgv.JsonToDataGridView(back, json, 0);
            Assert.Equal(new[] { "", "a1" }, Column(back, 0));
            Assert.Equal(new[] { "0", "带\"引号\"" }, Column(back, 1));
        }
    }
}
