/*
 * Drives the component grid DgvGJ on the host's real columns. It checks column building, cut, copy
 * and paste through the menu and keys, undo and redo, merging, shape drawing and painting, and
 * batch rows. Grid fills rows with a fixed straight bar. Menu and Key call the grid's private
 * handlers by reflection with made-up event arguments, after setting the current row and column
 * they read. The constructor swaps in Form_zh.DgvGJColumns and default settings, and clears the
 * static clipboard Dgv.lisCopyRows. Dispose puts back the column list captured before the swap.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawShape;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// The component grid (DgvGJ) on the columns the host gives it (Form_zh.DgvGJColumns).
    /// </summary>
    /// <summary>
    /// Print jobs (PrintTests, and PrintGridTests in Table.setup) make PrintDocuments, whose printer
    /// list Mono loads into a shared table without a lock: the Print collection runs on its own.
    /// </summary>
    [CollectionDefinition("Print", DisableParallelization = true)]
    public class PrintCollection
    {
    }

    /// <summary>
    /// Sharing the "Table.setup" collection makes xUnit run these tests one at a time with the
    /// other classes that rewrite Table.setup and DgvGJ.columnProps.
    /// </summary>
    [Collection("Table.setup")]
    public class DgvGJTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this holds the list that was in
        /// place before the swap, ready for Dispose.
        /// </summary>
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;
        /// <summary>
        /// Column names are looked up through Form_zh.zh by their Chinese keys, so the tests follow
        /// whatever text the host maps them to.
        /// </summary>
        static readonly string Shape = Form_zh.zh["字段2"], Size = Form_zh.zh["配点"], Count = Form_zh.zh["根数"], Code = Form_zh.zh["切号"];

        public DgvGJTests()
        {
            DgvGJ.columnProps = Form_zh.DgvGJColumns();
            Table.setup = new TableSetup();
            // A uniquely named file that does not exist yields the default settings without
            // touching any real settings file.
            Table.ReadSetup(Path.Combine(Path.GetTempPath(), "etable-none-" + Guid.NewGuid().ToString("N") + ".txt"));
            // The clipboard is static and shared by every grid, so rows left from another test
            // would change what is pasted.
            Dgv.lisCopyRows.Clear();
        }

        public void Dispose()
        {
            DgvGJ.columnProps = columnProps;
            Table.setup = new TableSetup();
            Dgv.lisCopyRows.Clear();
        }

        static byte[] Bar(params string[] lengths)
        {
            // Returns the serialised shape bytes. The same lengths give equal bytes, which lets
            // the asserts compare shapes with Assert.Equal.
            return JTU.WriteData(CreateJtu.CreateJtu_ZY(new[] { "-180" }, null, lengths, null, null));
        }

        /// <summary>A grid with its columns; each row is 名称, 编号, 规格, 图号, 根数, 下料长度, with a straight 3000 bar.</summary>
        static DgvGJ Grid(params string[][] rows)
        {
            DgvGJ g = new DgvGJ();
            // The columns must exist before rows are added and cells are addressed by name.
            g.CreateTable();
            foreach (string[] r in rows)
            {
                int i = g.Rows.Add();
                g[0, i].Value = r[0];
                g["Buzzhu", i].Value = r[1];
                g[Size, i].Value = r[2];
                g[Code, i].Value = r[3];
                g[Count, i].Value = r[4];
                g["Length", i].Value = r[5];
                // Each row gets the same straight 3000 bar, whatever r[5] holds.
                g[Shape, i].Value = Bar("3000");
            }
            return g;
        }

        static string[] Column(DgvGJ g, string name)
        {
            // RowCount - 1 leaves out the new-row placeholder at the bottom.
            return Enumerable.Range(0, g.RowCount - 1).Select(r => g[name, r].Value?.ToString() ?? "").ToArray();
        }

        static void Menu(DgvGJ g, string key, int row, int column)
        {
            g.intCurrentRow = row;
            g.intCurrentColumn = column;
            // The item carries the same localised text as the real menu entry, and the handler
            // reads the current row and column set just above.
            typeof(DgvGJ).GetMethod("ContextMenu_click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(g, new object[] { g, new ToolStripItemClickedEventArgs(new ToolStripMenuItem(Form_zh.zh[key])) });
        }

        static void Key(DgvGJ g, Keys keys)
        {
            typeof(DgvGJ).GetMethod("Dh_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(g, new object[] { g, new KeyEventArgs(keys) });
        }

        [Fact]
        public void CreateTableBuildsTheColumnsFromColumnProps()
        {
            DgvGJ g = Grid();
            // Both the grid and CreateDataTable take their columns, in order, from columnProps.
            Assert.Equal(DgvGJ.columnProps.Select(p => p.Name), g.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
            Assert.Equal(DgvGJ.columnProps.Select(p => p.Name), DgvGJ.CreateDataTable().Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The 列名 enum gives positions: 筋简图 is the shape column and 公式集 is the count column.
            Assert.Equal(Shape, g.Columns[(int)列名.筋简图].Name);
            Assert.Equal(Count, g.Columns[(int)列名.公式集].Name);
            // The defaults of Table.SetColumnProp: the last two columns hidden.
            Assert.Equal(190, g.Columns[Shape].Width);
            Assert.False(g.Columns[10].Visible);
            Assert.False(g.Columns[DgvGJ.DefaultColumns[3]].Visible);
            Assert.Equal("下料mm長", g.Columns["Length"].HeaderText);
        }

        [Fact]
        public void RowsAreCopiedCutAndPastedThroughTheMenuAndTheKeys()
        {
            // The Buzzhu values 1, 2 and 3 tag the rows so that moves can be traced.
            DgvGJ g = Grid(new[] { "KL1", "1", "C12", "31203", "4", "" }, new[] { "KL1", "2", "C14", "31203", "6", "" }, new[] { "KL2", "3", "A8", "20101", "9", "" });

            g.Rows[1].Selected = true;
            // Cut removes selected row 1 (tag 2) and keeps it on the clipboard, leaving 1 and 3.
            Menu(g, "剪切", 1, -1);
            Assert.Equal(new[] { "1", "3" }, Column(g, "Buzzhu"));
            g.ClearSelection();
            g.Rows[0].Selected = true;
            // Paste-replace overwrites the selected row 0 with the cut row, including its size and
            // its shape bytes, giving 2 and 3.
            Menu(g, "粘贴替换", 0, -1);
            Assert.Equal(new[] { "2", "3" }, Column(g, "Buzzhu"));
            Assert.Equal(new[] { "C14", "A8" }, Column(g, Size));
            Assert.Equal(Bar("3000"), g[Shape, 0].Value);

            g.ClearSelection();
            g.CurrentCell = g[0, 1];
            g.Rows[1].Selected = true;
            Key(g, Keys.Control | Keys.C);
            g.ClearSelection();
            g.CurrentCell = g[0, 0];
            g.Rows[0].Selected = true;
            // Ctrl+C took row 1 (tag 3), and Ctrl+V over row 0 gives 3 and 3. Delete then removes
            // the selected row 0, leaving the row with count 9.
            Key(g, Keys.Control | Keys.V);
            Assert.Equal(new[] { "3", "3" }, Column(g, "Buzzhu"));
            Key(g, Keys.Delete);
            Assert.Equal(new[] { "3" }, Column(g, "Buzzhu"));
            Assert.Equal(new[] { "9" }, Column(g, Count));
        }

        [Fact]
        public void UndoRestoresWhatSaveTempKeptAndRedoAppliesTheChangeAgain()
        {
            DgvGJ g = Grid(new[] { "KL1", "1", "C12", "31203", "4", "" }, new[] { "KL1", "2", "C14", "31203", "6", "" });

            // A whole-table state: a row removed comes back.
            g.SaveTemp(0);
            g.Rows.RemoveAt(0);
            g[Count, 0].Value = "8";
            // Ctrl+Z brings back the whole-table snapshot: the removed row, the original counts
            // and the shape bytes. Ctrl+Y reapplies the change, leaving only tag 2 with count 8.
            Key(g, Keys.Control | Keys.Z);
            Assert.Equal(new[] { "1", "2" }, Column(g, "Buzzhu"));
            Assert.Equal(new[] { "4", "6" }, Column(g, Count));
            Assert.Equal(Bar("3000"), g[Shape, 1].Value);
            Key(g, Keys.Control | Keys.Y);
            Assert.Equal(new[] { "2" }, Column(g, "Buzzhu"));
            Assert.Equal(new[] { "8" }, Column(g, Count));

            // A one-row state (mode 1) puts back the current row only.
            Key(g, Keys.Control | Keys.Z);
            g.intCurrentRow = 1;
            // The mode 1 snapshot covers row 1 only. The edit to row 0 that follows survives Undo
            // (count 5), while row 1's count and back colour are restored.
            g.SaveTemp(1);
            g[Count, 1].Value = "7";
            g.Rows[1].DefaultCellStyle.BackColor = Color.Yellow;
            g[Count, 0].Value = "5";
            g.Undo();
            Assert.Equal(new[] { "5", "6" }, Column(g, Count));
            Assert.NotEqual(Color.Yellow, g.Rows[1].DefaultCellStyle.BackColor);
            g.Redo();
            Assert.Equal(new[] { "5", "7" }, Column(g, Count));
            Assert.Equal(Color.Yellow, g.Rows[1].DefaultCellStyle.BackColor);
            // Nothing more to redo; a new state drops what could be redone.
            g.Redo();
            g.Undo();
            g.SaveTemp(0);
            g.Redo();
            Assert.Equal(new[] { "5", "6" }, Column(g, Count));
        }

        [Fact]
        public void MergeSameDataSumsTheCountsOfTheSameBar()
        {
            DgvGJ from = Grid(
                new[] { "KL1", "1", "C12", "31203", "4", "3000" },
                new[] { "KL1", "2", "C14", "31203", "5", "3000" },
                new[] { "KL2", "3", "C12", "31203", "6", "3000" });
            // One DataTable row per grid row, without the placeholder.
            DataTable dt = from.DgvGJToDataTable();
            Assert.Equal(3, dt.Rows.Count);

            DgvGJ to = Grid();
            // Expected: C14 first with 5, then the two C12 rows of KL1 and KL2 summed 4+6 = 10
            // under "KL1,KL2". The rows are numbered 1 and 2 in their headers.
            to.MergeSameData(dt);
            // Thicker bars first; the same bar of two members once, with both names.
            Assert.Equal(new[] { "C14", "C12" }, Column(to, Size));
            Assert.Equal(new[] { "5", "10" }, Column(to, Count));
            Assert.Equal(new[] { "KL1", "KL1,KL2" }, Column(to, to.Columns[0].Name));
            Assert.Equal(new[] { "3000", "3000" }, Column(to, "Length"));
            Assert.Equal(new[] { "31203", "31203" }, Column(to, Code));
            Assert.Equal(Bar("3000"), to[Shape, 0].Value);
            Assert.Equal(new[] { "1", "2" }, Enumerable.Range(0, 2).Select(r => to.Rows[r].HeaderCell.Value?.ToString()));
        }

        [Fact]
        public void MergeByLayerTakesBarsWithoutARemark()
        {
            // In the 按层 mode, the two C12 rows with different Buzzhu values still merge into one:
            // 4+5 = 9.
            Table.setup.MergeMode = "按层";
            DgvGJ from = Grid(new[] { "KL1", "1", "C12", "31203", "4", "3000" }, new[] { "KL1", "2", "C12", "31203", "5", "3000" });
            DgvGJ to = Grid();
            to.MergeSameData(from.DgvGJToDataTable());
            Assert.Equal(new[] { "9" }, Column(to, Count));
        }

        [Fact]
        public void DrawReportsTheSizeOfAStoredShapeAndDrawsItThere()
        {
            // A two-segment shape of 3000 and 1200.
            byte[] data = JTU.WriteData(CreateJtu.CreateJtu_ZY(null, null, new[] { "3000", "1200" }, null, null));
            // With a null Graphics, Draw only measures and returns {width, height}. The asserts
            // show that the last argument, 60, bounds the height.
            int[] size = DgvGJ.Draw(null, data, 0, 0, 0, "", "", 60);
            Assert.True(size[1] > 50 && size[1] <= 61, "height " + size[1]);
            Assert.True(size[0] > 20, "width " + size[0]);
            // A width limit of half the measured width gives a width of at most that half plus one
            // pixel.
            Assert.True(DgvGJ.Draw(null, data, size[0] / 2, 0, 0, "", "", 60)[0] <= size[0] / 2 + 1);

            using (Bitmap bm = new Bitmap(size[0] + 60, size[1] + 60))
            using (Graphics g = Graphics.FromImage(bm))
            {
                g.Clear(Color.White);
                // Drawing at (30, 30) returns the same size as measuring.
                Assert.Equal(size, DgvGJ.Draw(g, data, 0, 30, 30, "", "", 60));
                Assert.True(PrintTests.Ink(bm, 30, 30, size[0], size[1]));
                Assert.False(PrintTests.Ink(bm, 0, 0, bm.Width, 28));
                // The lower strip starts 2 px below the shape, leaving room for anti-aliasing at
                // the edge.
                Assert.False(PrintTests.Ink(bm, 0, 32 + size[1], bm.Width, 28));
            }
            // A caption goes under the shape and counts in the height.
            Assert.True(DgvGJ.Draw(null, data, 0, 0, 0, "图一", "", 60)[1] > size[1]);
        }

        [Fact]
        public void TheGridPaintsItsSketchesAndMergedRows()
        {
            // The second row is a note row: long text, with its shape removed below.
            DgvGJ g = Grid(new[] { "KL1", "1", "C12", "31203", "4", "" }, new[] { "说明说明说明说明说明", "", "", "", "", "" });
            g[Shape, 1].Value = null;
            g.SetRowStyle(1, "重置", 14);
            using (Form f = new Form { ClientSize = new System.Drawing.Size(1000, 300) })
            {
                g.Dock = DockStyle.Fill;
                f.Controls.Add(g);
                // The grid must be shown on a form so that the cell rectangles and painting are
                // real.
                f.Show();
                using (Bitmap bm = new Bitmap(f.ClientSize.Width, f.ClientSize.Height))
                {
                    g.DrawToBitmap(bm, new Rectangle(0, 0, bm.Width, bm.Height));
                    Rectangle sketch = g.GetCellDisplayRectangle(g.Columns[Shape].Index, 0, false);
                    // The inset of 4 px keeps the grid lines out of the check for ink.
                    Assert.True(PrintTests.Ink(bm, sketch.X + 4, sketch.Y + 4, sketch.Width - 8, sketch.Height - 8));
                    // The note row's text runs on past its first column.
                    Rectangle first = g.GetCellDisplayRectangle(0, 1, false);
                    // The note text must show to the right of the first cell, but not in the top
                    // 10 px of that band.
                    Assert.True(PrintTests.Ink(bm, first.Right + 2, first.Y + 2, 60, first.Height - 4));
                    Assert.False(PrintTests.Ink(bm, first.Right + 2, first.Y + 2, 60, 10));
                }
            }
        }

        [Fact]
        public void BatchSetRowsFormOneBatchThatRowSetupFormStyles()
        {
            DgvGJ g = Grid(new[] { "KL1", "1", "C12", "31203", "4", "" }, new[] { "KL1", "2", "C14", "31203", "6", "" },
                new[] { "KL1", "3", "A8", "20101", "9", "" }, new[] { "KL1", "4", "A8", "20101", "2", "" });
            // Three rows are selected for the batch. The batch numbers go into each row's RowProp
            // bytes in DefaultColumns[3], as 1, 2 and 3. Row 3 has no bytes, which counts as 0.
            for (int i = 0; i < 3; i++) g.Rows[i].Selected = true;
            Menu(g, "批量设置", 0, -1);
            int[] brackets = Enumerable.Range(0, 4).Select(r => g[DgvGJ.DefaultColumns[3], r].Value is byte[] b ? RowProp.Read(b, r).Brackets : 0).ToArray();
            Assert.Equal(new[] { 1, 2, 3, 0 }, brackets);

            g.intCurrentRow = 1;
            RowSetupForm form = new RowSetupForm { dgv = g };
            // From current row 1, BatchRows returns the whole batch: 0, 1 and 2.
            Assert.Equal(new[] { 0, 1, 2 }, form.BatchRows());
            // Apply colours every row of the batch: row 2 stores the HTML colour, row 0 keeps its
            // bracket number, and row 3 outside the batch is untouched.
            form.Apply(Color.LightBlue, 0, false);
            Assert.Equal(ColorTranslator.ToHtml(Color.LightBlue), RowProp.Read((byte[])g[DgvGJ.DefaultColumns[3], 2].Value, 2).Color);
            Assert.Equal(1, RowProp.Read((byte[])g[DgvGJ.DefaultColumns[3], 0].Value, 0).Brackets);
            Assert.NotEqual(Color.LightBlue, g.Rows[3].DefaultCellStyle.BackColor);
        }
    }
}
