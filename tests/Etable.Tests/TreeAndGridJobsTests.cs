/*
 * Drives tree and component-grid jobs through real DgvGJ and Tvw controls, reaching private
 * handlers such as the grid's context-menu click by reflection with a menu item carrying the
 * looked-up label. The constructor prepares the host through ToolsTests.HostSetup, and most tests
 * build their own grid with Grid, which gives every row the same code, count, length and bar so
 * only name and size vary. Dispose puts back the static column list captured when the instance was
 * made, resets Table.setup and clears the shared copied-row list, since these statics outlive a
 * test; the Table.setup collection keeps such tests from running in parallel.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// Tree and component-grid jobs as the window reaches them: a new building's unit, a copied
    /// project, the open table's detail workbook, Enter on a note row, marks and note rows in the
    /// row properties, picture rows.
    /// </summary>
    [Collection("Table.setup")]
    public class TreeAndGridJobsTests : IDisposable
    {
        /// <summary>
        /// The tests address cells by these looked-up texts, so they rely on the grid's columns
        /// carrying exactly these names.
        /// </summary>
        static readonly string Name = Form_zh.zh["名称"], Size = Form_zh.zh["配点"], Count = Form_zh.zh["根数"], Shape = Form_zh.zh["字段2"], Code = Form_zh.zh["切号"];
        /// <summary>
        /// Captured once per test instance so Dispose can restore the static list even if a test
        /// replaced it.
        /// </summary>
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;

        public TreeAndGridJobsTests()
        {
            // xUnit builds a new instance for each test, so this runs before every test's grid is
            // made.
            ToolsTests.HostSetup();
        }

        public void Dispose()
        {
            // Restoring here rather than in each test body means a failed assertion still leaves
            // the next test with the original columns, a fresh setup and no copied rows.
            DgvGJ.columnProps = columnProps;
            Table.setup = new TableSetup();
            Dgv.lisCopyRows.Clear();
        }

        /// <summary>A grid with its columns; each row is 名称 and 规格, numbered from 1, code 10000, 4 bars of 3000.</summary>
        static DgvGJ Grid(params string[][] rows)
        {
            // CreateTable must run before any cell is written, because the indexer below finds
            // columns by name.
            DgvGJ g = new DgvGJ();
            g.CreateTable();
            foreach (string[] r in rows)
            {
                // Rows.Add returns the new index, so Buzzhu gets 1 for the first row, 2 for the
                // second, and so on.
                int i = g.Rows.Add();
                g[Name, i].Value = r[0];
                g["Buzzhu", i].Value = (i + 1).ToString();
                g[Size, i].Value = r[1];
                g[Code, i].Value = "10000";
                g[Count, i].Value = "4";
                g["Length", i].Value = "3000";
                // ToolsTests.Bar builds the bar for the same 3000 length written in the Length
                // column.
                g[Shape, i].Value = ToolsTests.Bar("3000");
            }
            return g;
        }

        /// <summary>
        /// Imitates a right-click choice on a row: the current row is set and the column cleared to
        /// -1, then the private ContextMenu_click is invoked with an item whose text is the
        /// looked-up label for key.
        /// </summary>
        static void Menu(DgvGJ g, string key, int row)
        {
            g.intCurrentRow = row;
            g.intCurrentColumn = -1;
            typeof(DgvGJ).GetMethod("ContextMenu_click", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(g, new object[] { g, new ToolStripItemClickedEventArgs(new ToolStripMenuItem(Form_zh.zh[key])) });
        }

        static RowProp Prop(DgvGJ g, int row)
        {
            // Row properties live as bytes in the fourth default column; RowProp.Read turns them
            // back into a RowProp for the given row.
            return RowProp.Read((byte[])g[DgvGJ.DefaultColumns[3], row].Value, row);
        }

        [Fact]
        public void ANewBuildingGetsOneUnitWithTheDefaultSettings()
        {
            // A random six-character suffix keeps the project folder from colliding with leftovers
            // of another run.
            string project = "栋号测试" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string root = Application.StartupPath + @"\set\BOOKSTRUCTURE\";
            // The static path is saved here and restored in finally, because the new unit is
            // expected under DgvGJ.dgvPath.
            string dgvPath = DgvGJ.dgvPath;
            Directory.CreateDirectory(root + project);
            DgvGJ.dgvPath = root;
            DgvGJ g = new DgvGJ();
            g.CreateTable();
            // Gives onSetCommand a subscriber, as the main window does, before the tree drives
            // this grid.
            g.onSetCommand += c => { };
            Tvw tvw = new Tvw { dgv1 = g, dgv2 = new DgvGJ() };
            tvw.SelectedNode = tvw.Nodes.Add(project, project);
            try
            {
                // Adding a building under the selected project yields exactly one building node,
                // numbered 1, holding the single unit 》0 with its file on disk.
                tvw.FormAdds("新增栋号");
                TreeNode building = tvw.Nodes[0].Nodes.Cast<TreeNode>().Single();
                Assert.Equal("新增栋号1", building.Text);
                Assert.Equal(new[] { "》0" }, building.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.True(File.Exists(root + project + @"\新增栋号1\》0.UNIDATA"));
            }
            finally
            {
                Directory.Delete(root + project, true);
                DgvGJ.dgvPath = dgvPath;
            }
        }

        [Fact]
        public void AProjectCopiedFromItsMenuPastesBesideItself()
        {
            string project = "复制测试" + Guid.NewGuid().ToString("N").Substring(0, 6);
            string root = Application.StartupPath + @"\set\BOOKSTRUCTURE\";
            // The unit is saved to disk first because the paste works from the project folder;
            // FileTree joins project, sequence and unit with underscores.
            E_Table.Save(root + project + @"\S1\》0.UNIDATA", new E_Table { FileTree = project + "_S1_》0" }, null, "");
            Tvw tvw = new Tvw { dgv1 = new DgvGJ(), dgv2 = new DgvGJ() };
            TreeNode node = tvw.Nodes.Add(project, project);
            node.Nodes.Add("S1", "S1").Nodes.Add("》0", "》0");
            MethodInfo click = typeof(Tvw).GetMethod("tvwMY_MenuItemClicked", BindingFlags.Instance | BindingFlags.NonPublic);
            try
            {
                // Both steps click with the project selected, so the paste lands beside the
                // project that was copied.
                foreach (string item in new[] { "复制名称", "粘贴节点" })
                {
                    tvw.SelectedNode = node;
                    click.Invoke(tvw, new object[] { tvw, new ToolStripItemClickedEventArgs(new ToolStripMenuItem(item)) });
                }
                // The copy takes the project name with （复制） appended, and its sequence and unit
                // are duplicated on disk and in the tree.
                Assert.True(File.Exists(root + project + @"（复制）\S1\》0.UNIDATA"));
                Assert.Equal(new[] { project, project + "（复制）" }, tvw.Nodes.Cast<TreeNode>().Select(n => n.Text));
                Assert.Equal("》0", tvw.Nodes[1].Nodes[0].Nodes[0].Text);
            }
            finally
            {
                Directory.Delete(root + project, true);
                // Checked first so a paste that made no folder does not make cleanup throw.
                if (Directory.Exists(root + project + "（复制）")) Directory.Delete(root + project + "（复制）", true);
            }
        }

        [Fact]
        public void TheOpenTableGoesToTheDetailWorkbookUnderItsProjectAndSequence()
        {
            DgvGJ g = Grid(new[] { "KL1", "C25" });
            // With FileTree P1_S1_》3 the project is P1, the sequence S1 and the unit 》3, from
            // which the workbook and sheet names below are built.
            g.e_Table.FileTree = "P1_S1_》3";
            string unit = Path.Combine(Path.GetTempPath(), "etable-grid-" + Guid.NewGuid().ToString("N") + ".UNIDATA");
            E_Table.Save(unit, g.e_Table, g, "");
            Tvw tvw = new Tvw { dgv1 = g, dgv2 = new DgvGJ() };
            string folder = Path.Combine(Application.StartupPath, "钢筋明细");
            try
            {
                try
                {
                    tvw.ToExcel(g, null);
                }
                catch (Win32Exception)
                {
                    // Mono opens no folder after the workbook is written.
                }
                // For P1_S1_》3 the file is P1##S1##3钢筋汇总表## plus today's yyyyMMdd and .xls, the 》
                // dropped from the unit, while the sheet keeps it as S1》3; the test assumes the
                // export ran on the same day.
                string file = Path.Combine(folder, "P1##S1##3钢筋汇总表##" + DateTime.Now.ToString("yyyyMMdd") + ".xls");
                using (FileStream fs = File.OpenRead(file))
                {
                    NPOI.SS.UserModel.ISheet sheet = new HSSFWorkbook(fs).GetSheet("S1》3");
                    // Row 1 holds the project after the scale label, and row 3 starts with the
                    // first grid row's name.
                    Assert.Equal("图纸比例: P1", sheet.GetRow(1).GetCell(0).ToString());
                    Assert.Equal("KL1", sheet.GetRow(3).GetCell(0).ToString());
                }
            }
            finally
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
                File.Delete(unit);
            }
        }

        [Fact]
        public void EnterGoesFromCodeToNameToTheNextRowAndFromANoteRowToTheNextRowsCode()
        {
            // Row 0 becomes a note row: its shape is cleared and SetRowStyle is called with 重置 and
            // size 14.
            DgvGJ g = Grid(new[] { "说明", "" }, new[] { "KL1", "C25" }, new[] { "KL2", "C25" });
            g[Shape, 0].Value = null;
            g.SetRowStyle(0, "重置", 14);
            // The grid is hosted in a shown form so CurrentCell and the Enter moves act on a
            // laid-out grid.
            using (Form f = new Form())
            {
                g.Dock = DockStyle.Fill;
                f.Controls.Add(g);
                f.Show();
                g.CurrentCell = g[Code, 1];
                // From the code column of row 1, Enter moves to the name column of the same row;
                // the next Enter reaches the code column of row 2.
                g.Keys_Enter();
                Assert.Equal(new[] { Name, "1" }, new[] { g.CurrentCell.OwningColumn.Name, g.CurrentCell.RowIndex.ToString() });
                g.Keys_Enter();
                Assert.Equal(new[] { Code, "2" }, new[] { g.CurrentCell.OwningColumn.Name, g.CurrentCell.RowIndex.ToString() });

                g.CurrentCell = g[Size, 0];
                // On the note row the move to the next row's code completes through the message
                // loop, so DoEvents is pumped for up to five seconds until the current row leaves
                // 0.
                g.Keys_Enter();
                DateTime end = DateTime.Now.AddSeconds(5);
                while (g.CurrentCell.RowIndex == 0 && DateTime.Now < end) Application.DoEvents();
                Assert.Equal(new[] { Code, "1" }, new[] { g.CurrentCell.OwningColumn.Name, g.CurrentCell.RowIndex.ToString() });
            }
        }

        [Fact]
        public void MarksNotesAndRowColoursAreKeptInTheRowProperties()
        {
            DgvGJ g = Grid(new[] { "KL1", "C14" }, new[] { "KL1", "C12" });
            // Marking works on the selected row; the mark stores Table.setup.MarkColor in the row
            // properties.
            g.Rows[0].Selected = true;
            Menu(g, "标记", 0);
            Assert.Equal(Table.setup.MarkColor, Prop(g, 0).Color);

            // A summary of the table keeps the mark of its bar.
            DgvGJ to = Grid();
            // Merging g's table into an empty grid keeps C14 and C12 as separate rows, and only
            // the marked C14 row takes the mark colour as its back colour.
            to.MergeSameData(g.DgvGJToDataTable());
            Assert.Equal(new[] { "C14", "C12" }, new[] { to[Size, 0].Value, to[Size, 1].Value });
            Assert.Equal(ColorTranslator.FromHtml(Table.setup.MarkColor), to.Rows[0].DefaultCellStyle.BackColor);
            Assert.NotEqual(ColorTranslator.FromHtml(Table.setup.MarkColor), to.Rows[1].DefaultCellStyle.BackColor);

            // Inserting a note row before row 1 pushes the C12 row to index 2; the new row is
            // read-only, merged and uses the setup font size.
            Menu(g, "前插说明行", 1);
            Assert.True(g.Rows[1].ReadOnly);
            Assert.True(Prop(g, 1).Merge);
            Assert.Equal(Table.setup.FontSize, Prop(g, 1).FontSize);
            Assert.Equal("C12", g[Size, 2].Value);
        }

        [Fact]
        public void APictureRowHoldsItsPictureInTheNameColumn()
        {
            DgvGJ g = Grid(new[] { "", "" });
            using (Bitmap pic = new Bitmap(40, 20))
            {
                // DrawPictureToList stores the picture as a Base64 string in the name column, so
                // the source bitmap can be disposed right after and the check below reads only the
                // stored string.
                typeof(DgvGJ).GetMethod("DrawPictureToList", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g, new object[] { 0, pic });
            }
            using (Bitmap back = Dgv.Base64ToBitmap((string)g[Name, 0].Value))
                Assert.Equal(new System.Drawing.Size(40, 20), back.Size);
            // A 40 by 20 picture leaves row 0 at a height of 23.
            Assert.Equal(23, g.Rows[0].Height);
        }
    }
}
