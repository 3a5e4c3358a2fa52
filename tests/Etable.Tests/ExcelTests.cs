/*
 * Drives EJ_NPOI's Excel export and import paths and NPOI_Edit's readers against real .xls and
 * .xlsx files. Every workbook produced is reopened with NPOI to check its cells, merged regions,
 * pictures and print setup. Each test instance gets its own temporary folder and runs HostSetup
 * from ToolsTests. Dispose closes every open form, deletes the folder, and restores the static
 * DgvGJ.columnProps and Table.setup. Imports that show dialogs run under Answering, with Choose
 * filling in the open-file dialog and acknowledging message boxes. Exports and imports that write
 * beside the application remove their folders in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawShape;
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
        /// <summary>
        /// The list reference is captured at construction so Dispose can put it back if a test
        /// replaces DgvGJ.columnProps.
        /// </summary>
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;
        /// <summary>
        /// A GUID suffix gives each test instance a folder of its own.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "etable-excel-" + Guid.NewGuid().ToString("N"));

        public ExcelTests()
        {
            Directory.CreateDirectory(dir);
            HostSetup();
        }

        public void Dispose()
        {
            // The open forms are copied to a list first, because disposing a form removes it from
            // Application.OpenForms while that collection would still be enumerated.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            Directory.Delete(dir, true);
            DgvGJ.columnProps = columnProps;
            // A fresh TableSetup discards whatever settings a test left in the static Table.setup.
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
                // Only Win32Exception is swallowed, so any other failure of the export still fails
                // the test; the workbook is checked afterwards.
                act();
            }
            catch (Win32Exception)
            {
            }
        }

        static HSSFWorkbook Book(string file)
        {
            // The stream is closed as soon as the workbook has been read, so the file can be
            // deleted later.
            using (FileStream fs = File.OpenRead(file)) return new HSSFWorkbook(fs);
        }

        static string Text(ISheet sheet, int row, int col)
        {
            // A missing row or cell reads as an empty string, so absent and blank cells compare
            // the same.
            return sheet.GetRow(row)?.GetCell(col)?.ToString() ?? "";
        }

        [Fact]
        public void DetailListWorkbookHasTheTitleTheVisibleColumnsTheSketchesAndTheNoteRows()
        {
            // Grid and Bar come from ToolsTests; the third row holds only a note in its first
            // cell.
            DgvGJ g = Grid("dgvGJ1", new object[] { "KL1", "C25", "31203", "4", Bar("3000") }, new object[] { "KL2", "C20", "31203", "2", Bar("2500") },
                new object[] { "说明：钢筋保护层 25", null, null, null, null });
            // Row 2 is styled to merge, which the export must turn into one merged region across
            // all exported columns.
            g.SetRowStyle(2, "合并", null);
            E_Table t = new E_Table { FileTree = "工程A》1号楼》KL1", UniqueID = "KL1" };
            E_Table.Save(Path.Combine(dir, "KL1.UNIDATA"), t, g, "");
            // The lists Tvw.ToExcel builds from the columns: the exported ones in display order.
            List<ColumnProp> cols = DgvGJ.columnProps.OrderBy(c => c.DisplayIndex).Where(c => c.Visible == 1 || c.Visible == 3).ToList();
            List<string> names = cols.Select(c => c.Name).ToList();
            string today = DateTime.Now.ToString("yyyyMMdd");
            // The export writes into 钢筋明细 beside the application. The file is named from the tree
            // path joined with ## plus today's date, so the test rebuilds that name to open it.
            string file = Path.Combine(Application.StartupPath, "钢筋明细", "工程A##1号楼##KL1钢筋汇总表##" + today + ".xls");
            try
            {
                Export(() => new EJ_NPOI().gangjinmingxibiao(new List<DataTable> { t.dt }, new List<string> { t.FileTree }, names,
                    cols.Select(c => g.Columns[c.Name].HeaderText).ToList(), cols.Select(c => c.Width).ToList(), null, new List<string> { "构件名称: KL1" }));

                HSSFWorkbook book = Book(file);
                // The sheet name is the tree path without its first level: 工程A》1号楼》KL1 gives
                // 1号楼》KL1.
                ISheet sheet = book.GetSheet("1号楼》KL1");
                // Row 1 carries the first tree level in column 0 and the date line in the Length
                // column.
                Assert.Equal("图纸比例: 工程A", Text(sheet, 1, 0));
                Assert.StartsWith("制表日期: 1号楼构件层：KL1", Text(sheet, 1, names.IndexOf("Length")));
                // Row 2 holds the header texts of the exported columns in display order.
                Assert.Equal(new[] { "构件名称", "规格", "钢筋简图", "图号", "双线", "根数", "下料mm長", "备注" }, names.Select((n, i) => Text(sheet, 2, i)));
                int size = names.IndexOf(Size), count = names.IndexOf(Count);
                // Bar rows begin at row 3, and columns are found by name so the check does not
                // depend on display order.
                Assert.Equal(new[] { "KL1", "C25", "4" }, new[] { Text(sheet, 3, 0), Text(sheet, 3, size), Text(sheet, 3, count) });
                Assert.Equal(new[] { "KL2", "C20", "2" }, new[] { Text(sheet, 4, 0), Text(sheet, 4, size), Text(sheet, 4, count) });
                Assert.Equal("说明：钢筋保护层 25", Text(sheet, 5, 0));
                // The note in row 5 must be merged across columns 0 to names.Count - 1.
                Assert.Contains(sheet.MergedRegions, r => r.FirstRow == 5 && r.LastRow == 5 && r.FirstColumn == 0 && r.LastColumn == names.Count - 1);
                // One picture for each sketch, in the sketch column of its row; the index column after the table.
                List<HSSFPicture> pictures = ((HSSFPatriarch)sheet.DrawingPatriarch).Children.OfType<HSSFPicture>().ToList();
                // Pictures are anchored only at rows 3 and 4; the note row has no sketch.
                Assert.Equal(new[] { 3, 4 }, pictures.Select(p => ((HSSFClientAnchor)p.Anchor).Row1).OrderBy(r => r));
                Assert.All(pictures, p => Assert.Equal(names.IndexOf(Shape), ((HSSFClientAnchor)p.Anchor).Col1));
                // The column just past the table, names.Count, numbers the bar rows 1 and 2.
                Assert.Equal(new[] { "1", "2" }, new[] { Text(sheet, 3, names.Count), Text(sheet, 4, names.Count) });
            }
            finally
            {
                // This folder lies beside the application rather than in the temporary folder, so
                // it is removed here even when an assertion fails.
                Directory.Delete(Path.Combine(Application.StartupPath, "钢筋明细"), true);
            }
        }

        [Fact]
        public void GridAndTableGoToSheetsWithTitleHeadersRowsAndNote()
        {
            DgvTY g = new DgvTY();
            g.NewTable(new[] { "规格", "长度", "内部" }, new[] { "规格", "长度", "内部" }, new[] { 60, 80, 40 }, 25);
            // The hidden third column must come out with an empty header cell.
            g.Columns[2].Visible = false;
            g.Rows.Add("C25", "3000", "x");
            g.Rows.Add("C20", "2500", "y");
            string file = dir + "\\表格.xls";
            // The title 下料单, the note 合计 2 行 and the sheet name 下料 all show up in the workbook,
            // and the final true comes out as a landscape print setup.
            Export(() => new EJ_NPOI().DataGridViewToExcel(file, g, "下料单", "合计 2 行", "下料", "English11", true));
            ISheet sheet = Book(file).GetSheet("下料");
            // The layout is title at row 0, headers at row 2, data from row 3, and the note
            // directly after the last data row.
            Assert.Equal("下料单", Text(sheet, 0, 0));
            Assert.Equal(new[] { "规格", "长度", "" }, new[] { Text(sheet, 2, 0), Text(sheet, 2, 1), Text(sheet, 2, 2) });
            Assert.Equal(new[] { "C25", "3000", "C20", "2500" }, new[] { Text(sheet, 3, 0), Text(sheet, 3, 1), Text(sheet, 4, 0), Text(sheet, 4, 1) });
            Assert.Equal("合计 2 行", Text(sheet, 5, 0));
            Assert.True(sheet.PrintSetup.Landscape);

            DataTable dt = new DataTable();
            dt.Columns.Add("名称");
            dt.Columns.Add("件数");
            dt.Rows.Add("KL1", "2");
            string file2 = dir + "\\工程.xls";
            // The headers 构件 and 数量 come from the array rather than from the DataTable's own
            // column names.
            Export(() => new EJ_NPOI().DataTableToExcel(file2, dt, new[] { "构件", "数量" }, new[] { 100, 60 }, 25, "工程表", "", "顺序", "English11", false));
            sheet = Book(file2).GetSheet("顺序");
            Assert.Equal(new[] { "工程表", "构件", "数量", "KL1", "2" }, new[] { Text(sheet, 0, 0), Text(sheet, 2, 0), Text(sheet, 2, 1), Text(sheet, 3, 0), Text(sheet, 3, 1) });
        }

        /// <summary>
        /// Yields every descendant control depth first, each parent before its children.
        /// </summary>
        static IEnumerable<Control> All(Control c)
        {
            foreach (Control x in c.Controls)
            {
                yield return x;
                foreach (Control y in All(x)) yield return y;
            }
        }

        /// <summary>The open-file dialog takes the file and is accepted; message boxes are answered OK.</summary>
        static DialogResult Choose(Form dialog, string file)
        {
            // A dialog without an Open button is taken to be a message box and answered OK.
            if (!All(dialog).OfType<Button>().Any(b => b.Text == "Open")) return DialogResult.OK;
            // The file name goes into the last ComboBox found; the exact type match skips any
            // controls derived from ComboBox.
            All(dialog).Where(c => c.GetType() == typeof(ComboBox)).Last().Text = file;
            All(dialog).OfType<Button>().First(b => b.Text == "Open").PerformClick();
            return DialogResult.None;
        }

        static void Cells(IRow row, params string[] values)
        {
            // A null entry leaves that cell uncreated, so a row can have gaps.
            for (int i = 0; i < values.Length; i++) if (values[i] != null) row.CreateCell(i).SetCellValue(values[i]);
        }

        static void Write(IWorkbook book, string file)
        {
            using (FileStream fs = File.Create(file)) book.Write(fs);
        }

        [Fact]
        public void MaterialTableImportMakesATableFileWithBarsAndNoteRows()
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("KL1");
            Cells(sheet.CreateRow(0), "钢筋材料表");
            // Row 2 is the header row. Its last cell holds &-separated key:value pairs, whose KL1,
            // 3 and 2 come back as the table's UniqueID, TableOrderID and SameCount.
            Cells(sheet.CreateRow(2), "序号", "钢筋图片", "钢筋编号", "构件名称", "钢筋直径", "钢筋长度", "根数", "构件数量", "钢筋总长", "归类名称", "层名:1层&层ID:KL1&排序号:3&构件数量:2");
            // The picture cell holds a shape's GetStr text, from which the import rebuilds the
            // sketch.
            Cells(sheet.CreateRow(3), "1", JTU.ReadData(Bar("3000"), 0, 0, 190, 45).GetStr(), "1", "KL1", "C25", "3000", "4", "2", "24000");
            Cells(sheet.CreateRow(4), "2", null, "2", null, "C20", "2500", "2", "2", "10000");
            // A row with text only in its first cell becomes a merged note row.
            Cells(sheet.CreateRow(5), "说明：钢筋保护层 25");
            string source = Path.Combine(dir, "材料表.xls");
            Write(book, source);
            // The import saves into Table数据 beside the application, which the finally block
            // removes.
            string saved = Path.Combine(Application.StartupPath, "Table数据");
            try
            {
                bool ok = false;
                // Answering collects the texts of the dialogs shown during the import, and they
                // must include 转换成功.
                List<string> asked = Answering(() => ok = EJ_NPOI.GetTableFromExcel("工程A》1号楼》梁》模型"), d => Choose(d, source));

                Assert.True(ok);
                Assert.Contains("转换成功", asked);
                // The file takes the given tree path with its last level, 模型, replaced by KL1.
                E_Table t = E_Table.Read(Path.Combine(saved, "工程A》1号楼》梁》KL1.Table"), "", null);
                Assert.Equal(new[] { "工程A》1号楼》梁》KL1", "KL1", "3", "2" }, new[] { t.FileTree, t.UniqueID, t.TableOrderID, t.SameCount });
                DataRow bar = t.dt.Rows[0];
                // Columns map by header: 构件名称 goes to Name0, 钢筋编号 to Buzzhu, 钢筋直径 to Size, 钢筋长度 to
                // Length, and 根数 to Count.
                Assert.Equal(new[] { "KL1", "1", "C25", "3000", "4" }, new[] { bar[Name0], bar["Buzzhu"], bar[Size], bar["Length"], bar[Count] });
                Assert.Equal(new[] { "3000" }, JTU.ReadData(bar[Shape], 0, 0, 190, 45).GetCD());
                Assert.Equal(new[] { "2", "C20", "2" }, new[] { t.dt.Rows[1]["Buzzhu"], t.dt.Rows[1][Size], t.dt.Rows[1][Count] });
                DataRow note = t.dt.Rows[2];
                Assert.Equal("说明：钢筋保护层 25", note[Name0]);
                // The note row keeps its text in the name column and leaves Buzzhu null, and its
                // 修饰 bytes read back with Merge set.
                Assert.Equal(DBNull.Value, note["Buzzhu"]);
                Assert.True(RowProp.Read((byte[])note["修饰"], 2).Merge);
            }
            finally
            {
                if (Directory.Exists(saved)) Directory.Delete(saved, true);
            }
        }

        [Fact]
        public void GlodonImportMakesATableFileWithTheBarsOfTheSheet()
        {
            HSSFWorkbook book = new HSSFWorkbook();
            ISheet sheet = book.CreateSheet("板");
            IRow names = sheet.CreateRow(4);
            // Row 4, column 22 carries the member name, and its leading $ is dropped in the file
            // name B-1.Table.
            names.CreateCell(22).SetCellValue("$B-1");
            string[] head = new string[27];
            string[] title = { "行号", "钢筋图片", "钢筋级别及图号(必填)", "钢筋编号(必填)", "根数(根)", "规格/直径(mm)", "钢筋特征", "单根长度(mm)", "钢筋总长(mm)", "重量(kg)" };
            // The ten titled headers are padded with 列n names out to 27 columns.
            for (int i = 0; i < head.Length; i++) head[i] = i < title.Length ? title[i] : "列" + i;
            Cells(sheet.CreateRow(5), head);
            // Rows 6 to 10 exist, but only row 6 has values and the √ in column 25; the table gets
            // a single row, so the empty rows are passed over.
            for (int r = 6; r <= 10; r++)
            {
                string[] row = new string[27];
                // Concat pads the ten values to 27 cells so that index 25 exists.
                if (r == 6) row = new[] { "1", JTU.ReadData(Bar("3000"), 0, 0, 190, 45).GetStr(), "C1", "1", "8", "C12", "底筋", "3000", "24000", "21.3" }.Concat(new string[17]).ToArray();
                row[25] = r == 6 ? "√" : null;
                Cells(sheet.CreateRow(r), row);
            }
            string source = Path.Combine(dir, "广联达.xls");
            Write(book, source);

            bool ok = false;
            Answering(() => ok = EJ_NPOI.GetGfyExcel(dir), d => Choose(d, source));

            Assert.True(ok);
            E_Table t = E_Table.Read(Path.Combine(dir, "B-1.Table"), "", null);
            // FileTree becomes 广联达 followed by the sheet name 板.
            Assert.Equal("广联达板", t.FileTree);
            Assert.Equal(1, t.dt.Rows.Count);
            DataRow bar = t.dt.Rows[0];
            // 钢筋级别及图号 maps to Code, 钢筋特征 to Remark and 重量 to Weight; the total length column is
            // not checked.
            Assert.Equal(new[] { "C1", "1", "8", "C12", "底筋", "3000", "21.3" }, new[] { bar[Code], bar["Buzzhu"], bar[Count], bar[Size], bar[Remark], bar["Length"], bar["Weight"] });
            Assert.Equal(new[] { "3000" }, JTU.ReadData(bar[Shape], 0, 0, 190, 45).GetCD());
        }

        [Fact]
        public void ReadersGiveTheCellsOfXlsAndXlsxAndThePicturesOfAWorkbook()
        {
            HSSFWorkbook xls = new HSSFWorkbook();
            ISheet s1 = xls.CreateSheet("甲");
            Cells(s1.CreateRow(0), "规格", "长度", "备注");
            IRow r1 = s1.CreateRow(1);
            r1.CreateCell(0).SetCellValue("C25");
            r1.CreateCell(1).SetCellValue(3000);
            r1.CreateCell(2);
            System.Drawing.Bitmap bm = new System.Drawing.Bitmap(20, 10);
            using (MemoryStream ms = new MemoryStream())
            {
                bm.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                int pic = xls.AddPicture(ms.ToArray(), PictureType.PNG);
                ((HSSFPatriarch)s1.CreateDrawingPatriarch()).CreatePicture(new HSSFClientAnchor(0, 0, 0, 0, 3, 0, 4, 2), pic);
            }
            string xlsFile = Path.Combine(dir, "a.xls");
            Write(xls, xlsFile);
            NPOI.XSSF.UserModel.XSSFWorkbook xlsx = new NPOI.XSSF.UserModel.XSSFWorkbook();
            Cells(xlsx.CreateSheet("乙").CreateRow(0), "名称", "KL1");
            string xlsxFile = Path.Combine(dir, "b.xlsx");
            Write(xlsx, xlsxFile);

            DataTable t = NPOI_Edit.ExcelToDataTable(xlsFile);
            // ExcelToDataTable names its columns by letter, A, B, C, rather than from the header
            // row.
            Assert.Equal(new[] { "A", "B", "C" }, t.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // The number 3000 reads back as the string "3000", and the cell created without a
            // value reads back as "NOT NULL".
            Assert.Equal(new object[] { "C25", "3000", "NOT NULL" }, t.Rows[1].ItemArray);

            // ExcelToDataSet names its table after the sheet.
            DataSet ds = NPOI_Edit.ExcelToDataSet(xlsFile, out string msg);
            Assert.Equal("甲", ds.Tables[0].TableName);
            Assert.Equal("3000", ds.Tables[0].Rows[1][1]);
            ds = NPOI_Edit.ExcelToDataSet(xlsxFile, out msg);
            Assert.Equal(new object[] { "名称", "KL1" }, ds.Tables["乙"].Rows[0].ItemArray);
            // A missing file gives null and a non-empty message rather than an exception.
            Assert.Null(NPOI_Edit.ExcelToDataSet(Path.Combine(dir, "none.xls"), out msg));
            Assert.NotEqual("", msg);

            List<string> pictures = new List<string>();
            // The one picture is saved as picture_0.png in dir, and its path is added to the list.
            Assert.True(new NPOI_Edit().ExcelToImage(xlsFile, dir, ref pictures));
            Assert.Equal(new[] { Path.Combine(dir, "picture_0.png") }, pictures);
            Assert.True(File.Exists(pictures[0]));
        }

        [Fact]
        public void ReadersTakeAWiderLaterRowAPostcodeAndAnErrorCell()
        {
            HSSFWorkbook xls = new HSSFWorkbook();
            ISheet s = xls.CreateSheet("甲");
            // The header row has a single cell while the next row has four, and both readers must
            // still return all four.
            Cells(s.CreateRow(0), "规格");
            IRow r = s.CreateRow(1);
            Cells(r, "C25");
            ICellStyle zip = xls.CreateCellStyle();
            // This data format makes ExcelToDataSet show 1234 as 01234, while ExcelToDataTable
            // gives plain 1234.
            zip.DataFormat = 188;
            r.CreateCell(1).SetCellValue(1234);
            r.GetCell(1).CellStyle = zip;
            r.CreateCell(2).SetCellErrorValue(FormulaError.DIV0.Code);
            // Column 2 holds a stored error value, and column 3 a formula that evaluates to the
            // same division error.
            r.CreateCell(3).SetCellFormula("1/0");
            xls.GetCreationHelper().CreateFormulaEvaluator().EvaluateAll();
            string file = Path.Combine(dir, "c.xls");
            Write(xls, file);

            // ExcelToDataTable gives both error cells as 7, the numeric code of FormulaError.DIV0.
            Assert.Equal(new object[] { "C25", "1234", "7", "7" }, NPOI_Edit.ExcelToDataTable(file).Rows[1].ItemArray);
            DataSet ds = NPOI_Edit.ExcelToDataSet(file, out string msg);
            // ExcelToDataSet shows the stored error as #DIV/0! text and the formula cell as
            // DBNull.
            Assert.Equal(new object[] { "C25", "01234", "#DIV/0!", DBNull.Value }, ds.Tables["甲"].Rows[1].ItemArray);
        }
    }
}
