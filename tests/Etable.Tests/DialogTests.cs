/*
 * Opens the real setting dialogs and drives them like a user: it finds controls by name, edits
 * grid cells and clicks buttons. It then checks the static tables, the settings object and the
 * settings file. Dispose resets the settings and rebuilds the default LaeTable.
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
    public class DialogTests : IDisposable
    {
        public void Dispose()
        {
            Table.setup = new TableSetup();
            // The empty string gives the default table, which has 10 rows with C30 at row 0, cell
            // 4.
            Table.StringToLaeTable("");
        }

        static T Find<T>(Form form, string name) where T : Control
        {
            // Single fails unless exactly one control in the form's tree has the name.
            return (T)form.Controls.Find(name, true).Single();
        }

        [Fact]
        public void LaeFormEditOfACellIsInTheTableAndItsSettingAfterOk()
        {
            Table.setup = new TableSetup();
            Table.StringToLaeTable("");
            LaeForm form = new LaeForm();
            // The grid is filled only once the form is shown.
            form.Show();
            DataGridView grid = Find<DataGridView>(form, "dgvLae");
            Assert.Equal("C30", grid[4, 0].Value);
            grid[4, 3].Value = "33";
            // OK writes the grid back into the static LaeTable and into Table.setup.LaeTableStr.
            Find<Button>(form, "btnOK").PerformClick();

            Assert.Equal(DialogResult.OK, form.DialogResult);
            Assert.Equal("33", TableSetup.LaeTable[3][4]);
            Assert.Equal("HRB400/500(III级钢)", TableSetup.LaeTable[3][1]);
            // The setting reads back into the same table.
            TableSetup.LaeTable = null;
            // Parsing the stored string again must yield the same 10 rows, including the edit.
            Table.StringToLaeTable(Table.setup.LaeTableStr);
            Assert.Equal(10, TableSetup.LaeTable.Count);
            Assert.Equal("33", TableSetup.LaeTable[3][4]);
        }

        [Fact]
        public void OptimizingSetFormStockLengthsReachTheOptimiserAndTheSettingsFile()
        {
            Table.setup = new TableSetup();
            Table.StringToWeightTable("");
            // The save writes the settings file, which includes the column widths, so a column
            // list must be in place.
            DgvGJ.columnProps = Enumerable.Range(0, 12).Select(i => new ColumnProp { Name = "c" + i, Text = "列" + i, Text1 = "列" + i }).ToList();
            // The form saves to setup.txt next to the executable, so any existing file is kept
            // here and restored afterwards.
            string file = Path.Combine(Application.StartupPath, "setup.txt");
            byte[] before = File.Exists(file) ? File.ReadAllBytes(file) : null;
            try
            {
                OptimizingSetForm form = new OptimizingSetForm();
                form.Show();
                DataGridView grid = Find<DataGridView>(form, "dgvLength");
                Assert.Equal("025", grid[0, 4].Value);
                // The stock length for 025 is changed, and a new grade C12 is added with 9000 and
                // 500. The asserts show the third column going to has_flcd.
                grid[1, 4].Value = "12000";
                grid.Rows.Add("C12", "9000", "500");
                Find<Button>(form, "btnSave").PerformClick();

                Assert.Equal("12000", Table.setup.has_yccd["025"]);
                // The untouched has_flcd value for 025 stays 910.
                Assert.Equal("910", Table.setup.has_flcd["025"]);
                Assert.Equal("9000", Table.setup.has_yccd["C12"]);
                Assert.Equal("500", Table.setup.has_flcd["C12"]);
                Assert.Contains("RebarLengthStr=" + Table.setup.RebarLengthStr, File.ReadAllLines(file));
                // Saving also closes and disposes the form.
                Assert.True(form.IsDisposed);
            }
            finally
            {
                if (before == null) File.Delete(file);
                else File.WriteAllBytes(file, before);
            }
        }

        [Fact]
        public void RowSetupFormSetsTheHeightOfTheSelectedRows()
        {
            Table.setup = new TableSetup();
            DgvGJ.columnProps = Form_zh.DgvGJColumns();
            DgvGJ g = new DgvGJ();
            g.CreateTable();
            for (int i = 0; i < 3; i++) g[DgvGJ.DefaultColumns[1], g.Rows.Add()].Value = (i + 1).ToString();
            // Every data row starts with one height, which the asserts later expect back as 45.
            g.SetRowHeight(0, g.RowCount - 2);
            g.Rows[0].Selected = true;
            g.Rows[2].Selected = true;
            g.intCurrentRow = 2;

            // As the menu 批量 opens it.
            RowSetupForm form = new RowSetupForm { dgv = g };
            form.Show();
            Find<NumericUpDown>(form, "numHeight").Value = 80;
            Find<Button>(form, "btnOK").PerformClick();

            Assert.Equal(DialogResult.OK, form.DialogResult);
            // Only the selected rows 0 and 2 become 80. Row 2's RowProp records 80, and unselected
            // row 1 gets no RowProp bytes.
            Assert.Equal(new[] { 80, 45, 80 }, Enumerable.Range(0, 3).Select(r => g.Rows[r].Height));
            Assert.Equal(80, RowProp.Read((byte[])g[DgvGJ.DefaultColumns[3], 2].Value, 2).RowH);
            Assert.Null(g[DgvGJ.DefaultColumns[3], 1].Value);
            // The old heights were kept for undo first.
            g.Undo();
            // Undo restores the 45 recorded before the change.
            Assert.Equal(45, g.Rows[2].Height);
        }
    }
}
