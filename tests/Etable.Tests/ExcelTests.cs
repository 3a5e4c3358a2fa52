using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Xunit;
using static Etable.Tests.ToolsTests;

namespace Etable.Tests
{
    /// <summary>
    /// Excel export and import (EJ_NPOI on NPOI_Edit): the workbooks are read back with NPOI.
    /// </summary>
    [Collection("Table.setup")]
    public class ExcelTests : IDisposable
    {
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;
        readonly string dir = Path.Combine(Path.GetTempPath(), "etable-excel-" + Guid.NewGuid().ToString("N"));

        public ExcelTests()
        {
            Directory.CreateDirectory(dir);
            HostSetup();
        }

        public void Dispose()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            Directory.Delete(dir, true);
            DgvGJ.columnProps = columnProps;
            Table.setup = new TableSetup();
        }

        /// <summary>
        /// An export, which ends by opening the folder of the file; under Mono with no program to
        /// open a folder that start fails after the workbook is written.
        /// </summary>
        static void Export(Action act)
        {
            try
            {
                act();
            }
            catch (Win32Exception)
            {
            }
        }

        static HSSFWorkbook Book(string file)
        {
            using (FileStream fs = File.OpenRead(file)) return new HSSFWorkbook(fs);
        }

        static string Text(ISheet sheet, int row, int col)
        {
            return sheet.GetRow(row)?.GetCell(col)?.ToString() ?? "";
        }

        [Fact]
        public void DetailListWorkbookHasTheTitleTheVisibleColumnsTheSketchesAndTheNoteRows()
        {
            DgvGJ g = Grid("dgvGJ1", new object[] { "KL1", "C25", "31203", "4", Bar("3000") }, new object[] { "KL2", "C20", "31203", "2", Bar("2500") },
                new object[] { "说明：钢筋保护层 25", null, null, null, null });
            g.SetRowStyle(2, "合并", null);
            E_Table t = new E_Table { FileTree = "工程A》1号楼》KL1", UniqueID = "KL1" };
            E_Table.Save(Path.Combine(dir, "KL1.UNIDATA"), t, g, "");
            // The lists Tvw.ToExcel builds from the columns: the exported ones in display order.
            List<ColumnProp> cols = DgvGJ.columnProps.OrderBy(c => c.DisplayIndex).Where(c => c.Visible == 1 || c.Visible == 3).ToList();
            List<string> names = cols.Select(c => c.Name).ToList();
            string today = DateTime.Now.ToString("yyyyMMdd");
            string file = Path.Combine(Application.StartupPath, "钢筋明细", "工程A##1号楼##KL1钢筋汇总表##" + today + ".xls");
            try
            {
                Export(() => new EJ_NPOI().gangjinmingxibiao(new List<DataTable> { t.dt }, new List<string> { t.FileTree }, names,
                    cols.Select(c => g.Columns[c.Name].HeaderText).ToList(), cols.Select(c => c.Width).ToList(), null, new List<string> { "构件名称: KL1" }));

                HSSFWorkbook book = Book(file);
                ISheet sheet = book.GetSheet("KL1");
                Assert.Equal("图纸比例: 工程A", Text(sheet, 1, 0));
                Assert.StartsWith("制表日期: 1号楼构件层：KL1", Text(sheet, 1, names.IndexOf("Length")));
                Assert.Equal(new[] { "构件名称", "规格", "钢筋简图", "图号", "双线", "根数", "下料mm長", "备注" }, names.Select((n, i) => Text(sheet, 2, i)));
                int size = names.IndexOf(Size), count = names.IndexOf(Count);
                Assert.Equal(new[] { "KL1", "C25", "4" }, new[] { Text(sheet, 3, 0), Text(sheet, 3, size), Text(sheet, 3, count) });
                Assert.Equal(new[] { "KL2", "C20", "2" }, new[] { Text(sheet, 4, 0), Text(sheet, 4, size), Text(sheet, 4, count) });
                Assert.Equal("说明：钢筋保护层 25", Text(sheet, 5, 0));
                Assert.Contains(sheet.MergedRegions, r => r.FirstRow == 5 && r.LastRow == 5 && r.FirstColumn == 0 && r.LastColumn == names.Count - 1);
                // One picture for each sketch, in the sketch column of its row; the index column after the table.
                List<HSSFPicture> pictures = ((HSSFPatriarch)sheet.DrawingPatriarch).Children.OfType<HSSFPicture>().ToList();
                Assert.Equal(new[] { 3, 4 }, pictures.Select(p => ((HSSFClientAnchor)p.Anchor).Row1).OrderBy(r => r));
                Assert.All(pictures, p => Assert.Equal(names.IndexOf(Shape), ((HSSFClientAnchor)p.Anchor).Col1));
                Assert.Equal(new[] { "1", "2" }, new[] { Text(sheet, 3, names.Count), Text(sheet, 4, names.Count) });
            }
            finally
            {
                Directory.Delete(Path.Combine(Application.StartupPath, "钢筋明细"), true);
            }
        }
    }
}
