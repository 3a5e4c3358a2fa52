/*
 * Round-trip and engine checks for the settings file, the binary E_Table file, the JiSuan cutting
 * engine and the RowProp byte layout. Each test runs in its own temporary directory, made in the
 * constructor and deleted in Dispose. The constructor also installs twelve plain columns in the
 * static DgvGJ.columnProps, because saving the settings writes their widths. Dispose puts back a
 * fresh TableSetup. The class joins the "Table.setup" collection so that it never runs alongside
 * other classes that rewrite the same static state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Grand;
using Xunit;

namespace Etable.Tests
{
    [Collection("Table.setup")]
    public class CoreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so every test gets its own directory name.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "etable-core-" + Guid.NewGuid().ToString("N"));

        public CoreTests()
        {
            Directory.CreateDirectory(dir);
            // The columns are named c0 to c11 with matching texts; the settings round trip checks
            // the width of index 1, so the list must exist before SaveSetup runs.
            DgvGJ.columnProps = Enumerable.Range(0, 12).Select(i => new ColumnProp { Name = "c" + i, Text = "列" + i, Text1 = "列" + i }).ToList();
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
            Table.setup = new TableSetup();
        }

        [Fact]
        public void ChangedSettingsSurviveSaveThenRead()
        {
            string file = Path.Combine(dir, "setup.txt");
            Table.setup = new TableSetup();
            // Reading a file that does not exist must leave usable defaults. The later edits rely
            // on that: weight table row 8, LaeTable row 3 with at least five cells, and the "016"
            // stock length asserted after the read.
            Table.ReadSetup(Path.Combine(dir, "none.txt"));
            Table.setup.LengthUnit = "cm";
            Table.setup.XLCD_Round1 = 10;
            Table.setup.Lgtzxs = 1.25;
            Table.setup.TonShow = true;
            // These are kept as raw text and read back parsed into numbers: the comma list becomes
            // Ysltzz and the space list becomes Yslxs.
            Table.setup.ElongationAdjVal = "1,2,3,4,5,6,7";
            Table.setup.ElongationGroups = "1 2 3 4 5 6";
            Table.setup.WeightTable.Rows[8]["理论重量"] = "9.5";
            // LaeTable is static, not part of the setup instance, yet SaveSetup must still write
            // it.
            TableSetup.LaeTable[3][4] = "33";
            DgvGJ.columnProps[1].Width = 210;
            Table.SaveSetup(file);

            // Every value the save wrote is wiped first, so the asserts can only pass if ReadSetup
            // took the values from the file.
            Table.setup = new TableSetup();
            TableSetup.LaeTable = new List<string[]>();
            DgvGJ.columnProps[1].Width = 0;
            Table.ReadSetup(file);

            Assert.Equal("cm", Table.setup.LengthUnit);
            Assert.Equal(10, Table.setup.XLCD_Round1);
            Assert.Equal(1.25, Table.setup.Lgtzxs);
            Assert.True(Table.setup.TonShow);
            Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6, 7 }, Table.setup.Ysltzz);
            Assert.Equal(new double[] { 1, 2, 3, 4, 5, 6 }, Table.setup.Yslxs);
            Assert.Equal("9.5", Table.setup.WeightTable.Rows[8]["理论重量"]);
            Assert.Equal("33", TableSetup.LaeTable[3][4]);
            Assert.Equal(210, DgvGJ.columnProps[1].Width);
            // The test never set this value, so the default stock length for "016" must survive
            // the save and read unchanged.
            Assert.Equal("8200", Table.setup.has_yccd["016"]);

            // The special stirrup text, as the settings dialog passes it on.
            Table.GJFHChangeArr("A8[A6]*2");
            // The text splits into the outer spec, the bracketed spec and the trailing multiplier.
            Assert.Equal(new[] { "A8", "A6", "*2" }, TableSetup.GJFHChangeArr);
            // The static array is put back to three empty strings for later tests.
            TableSetup.GJFHChangeArr = new[] { "", "", "" };
        }

        static E_Table SampleTable()
        {
            // The sample covers every header field. Its DataTable mixes a string column, an object
            // column holding byte arrays, DBNull, empty strings and an empty array, which the file
            // format must keep apart.
            E_Table t = new E_Table
            {
                FileTree = "工程_顺序_单元",
                UniqueID = "KL1",
                TableOrderID = "G-01",
                SameCount = "2",
                Remind = "备注",
                Locks = true,
                FirstRow = 2,
            };
            t.dt = new DataTable();
            t.dt.Columns.Add("切号", typeof(string));
            t.dt.Columns.Add("字段2", typeof(object));
            t.dt.Columns.Add("根数", typeof(string));
            // 255 checks that the top of the byte range survives.
            t.dt.Rows.Add("31203", new byte[] { 1, 2, 255 }, "6*4");
            // DBNull in the object column and an empty string in a string column must come back as
            // DBNull and "" respectively.
            t.dt.Rows.Add("A8", DBNull.Value, "");
            // DBNull in a string column, and a zero-length array that must not turn into DBNull.
            t.dt.Rows.Add(DBNull.Value, new byte[0], "12");
            return t;
        }

        [Fact]
        public void E_TableWithHeaderAndRowsSurvivesSaveThenRead()
        {
            string file = Path.Combine(dir, "单元.UNIDATA");
            // With a path and no grid, Save writes t.dt as it stands.
            E_Table.Save(file, SampleTable(), null, "");
            E_Table t = E_Table.Read(file, "", null);

            Assert.Equal("工程_顺序_单元", t.FileTree);
            Assert.Equal("KL1", t.UniqueID);
            Assert.Equal("G-01", t.TableOrderID);
            Assert.Equal("2", t.SameCount);
            Assert.Equal("备注", t.Remind);
            Assert.True(t.Locks);
            Assert.Equal(2, t.FirstRow);
            // Column names and their order come back as saved.
            Assert.Equal(new[] { "切号", "字段2", "根数" }, t.dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(3, t.dt.Rows.Count);
            Assert.Equal("31203", t.dt.Rows[0]["切号"]);
            Assert.Equal(new byte[] { 1, 2, 255 }, t.dt.Rows[0]["字段2"]);
            Assert.Equal("6*4", t.dt.Rows[0]["根数"]);
            Assert.Equal(DBNull.Value, t.dt.Rows[1]["字段2"]);
            Assert.Equal("", t.dt.Rows[1]["根数"]);
            Assert.Equal(DBNull.Value, t.dt.Rows[2]["切号"]);
            Assert.Equal(new byte[0], t.dt.Rows[2]["字段2"]);
        }

        [Fact]
        public void E_TableSavesAGridToItsOwnFileAndReadsItIntoAnother()
        {
            // With an empty path, Save builds the file under dgvPath from FileTree split on '_'.
            // For example, 工程_顺序_单元 becomes dir/工程/顺序/单元.UNIDATA, the path read back below.
            DgvGJ.dgvPath = dir + Path.DirectorySeparatorChar;
            // The current length unit is stored with the table; it is asserted on the table that
            // is read back.
            Table.setup.LengthUnit = "m";
            DataGridView grid = new DataGridView();
            grid.Columns.Add("切号", "切号");
            grid.Columns.Add("字段2", "字段2");
            grid.Rows.Add("31203", new byte[] { 7 });
            grid.Rows.Add("A8", null);
            E_Table t = new E_Table { FileTree = "工程_顺序_单元", UniqueID = "KL2" };
            E_Table.Save("", t, grid, "");

            DataGridView other = new DataGridView();
            // The columns are in reverse order, so Read has to place cells by column name, not by
            // position.
            other.Columns.Add("字段2", "字段2");
            other.Columns.Add("切号", "切号");
            E_Table back = E_Table.Read(Path.Combine(dir, "工程", "顺序", "单元.UNIDATA"), "", other);

            Assert.Equal("KL2", back.UniqueID);
            Assert.Equal("m", back.LengthUnit);
            Assert.Equal(2, back.dt.Rows.Count);
            // Three rows: the two saved rows plus the grid's new-row placeholder.
            Assert.Equal(3, other.RowCount);
            Assert.Equal("31203", other["切号", 0].Value);
            Assert.Equal(new byte[] { 7 }, other["字段2", 0].Value);
            Assert.Equal("A8", other["切号", 1].Value);
            Assert.Null(other["字段2", 1].Value);
        }

        [Fact]
        public void E_TableReadOfAMissingOrBrokenFileGivesAnEmptyTable()
        {
            // A missing file gives a table whose dt is null, not an exception.
            Assert.Null(E_Table.Read(Path.Combine(dir, "none.UNIDATA"), "", null).dt);
            string broken = Path.Combine(dir, "broken.UNIDATA");
            // These bytes form no valid table, and the read must still return an empty table with
            // FileTree "".
            File.WriteAllBytes(broken, new byte[] { 11, 200, 1 });
            E_Table t = E_Table.Read(broken, "", null);
            Assert.Null(t.dt);
            Assert.Equal("", t.FileTree);
        }

        /// <summary>
        /// Builds the piece list for JiSuan: grade (规格), length (长度) and count (数量), each row given
        /// as text.
        /// </summary>
        static DataTable Pieces(params object[][] rows)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("规格");
            dt.Columns.Add("长度");
            dt.Columns.Add("数量");
            foreach (object[] r in rows) dt.Rows.Add(r);
            return dt;
        }

        [Fact]
        public void CuttingEngineCutsPiecesFromStockIntoPatterns()
        {
            // Four 3000 pieces and two 1500 pieces of C20, with the Hashtable mapping each grade
            // to a 9000 stock bar. The expected plan uses two bars: 3000*2 leaves 3000 over, and
            // 3000*2+1500*2 = 9000 leaves 0, so 15000 is cut from 18000.
            JiSuan js = new JiSuan(Pieces(new object[] { "C20", "3000", "4" }, new object[] { "C20", "1500", "2" }), new Hashtable { { "C20", "9000" } });
            js.KaiShiJiSuan();
            Assert.Equal(new[] { "3000*2 ×1 余3000", "3000*2+1500*2 ×1 余0" },
                js.JieGuo.Select(j => j.DuanLiao + " ×" + j.Count + " 余" + j.YuLiao));
            Assert.All(js.JieGuo, j => Assert.Equal(9000, j.Len));
        }

        [Fact]
        public void CuttingEngineTakesWholeBarsAndSkipsWhatHasNoStock()
        {
            // The 9000 pieces fill whole bars, giving one pattern ×3 with 0 left over. C25 has no
            // stock entry and the 12000 piece is longer than the stock bar, so neither yields a
            // pattern.
            JiSuan js = new JiSuan(Pieces(new object[] { "C20", "9000", "3" }, new object[] { "C25", "2000", "5" }, new object[] { "C20", "12000", "1" }),
                new Hashtable { { "C20", "9000" } });
            js.KaiShiJiSuan();
            JieGuoClass only = Assert.Single(js.JieGuo);
            Assert.Equal("9000", only.DuanLiao);
            Assert.Equal(3, only.Count);
            Assert.Equal(0, only.YuLiao);
        }

        [Fact]
        public void CuttingEnginePassesOverAGradeWithNothingLeftToCut()
        {
            // A count of "0" must produce no pattern for C20. C25 fits 4×2000 = 8000 into one 9000
            // bar, and JBZJ carries the grade.
            JiSuan js = new JiSuan(Pieces(new object[] { "C20", "3000", "0" }, new object[] { "C25", "2000", "4" }),
                new Hashtable { { "C20", "9000" }, { "C25", "9000" } });
            js.KaiShiJiSuan();
            JieGuoClass only = Assert.Single(js.JieGuo);
            Assert.Equal("C25 2000*4 ×1", only.JBZJ + " " + only.DuanLiao + " ×" + only.Count);
        }

        [Fact]
        public void CuttingListCloneKeepsTheMarksOfTheList()
        {
            // The 12000 piece cannot come from a 9000 bar. After the run, the list holds "" for
            // the 3000 row and "√" for the 12000 row.
            JiSuan js = new JiSuan(Pieces(new object[] { "C20", "3000", "4" }, new object[] { "C20", "12000", "1" }), new Hashtable { { "C20", "9000" } });
            js.KaiShiJiSuan();
            // The clone is thrown away; the assert checks that calling Clone leaves the marks on
            // the original list.
            js.GangJin.Clone();
            Assert.Equal(new[] { "", "√" }, js.GangJin.Select(c => c.IsCalc));
        }

        [Fact]
        public void RowPropSurvivesSaveThenRead()
        {
            // Every field gets a non-default value, so a field that Save or Read drops changes the
            // result.
            RowProp p = new RowProp { Color = "#FF0000", RowH = 60, Merge = true, FontSize = 12, ImageAlign = "MiddleCenter", FontAlign = "TopLeft", Classify = 3, Hide = true, Brackets = 2 };
            RowProp q = RowProp.Read(p.Save(), null);
            Assert.Equal(new object[] { "#FF0000", 60, true, 12, "MiddleCenter", "TopLeft", 3, true, 2 },
                new object[] { q.Color, q.RowH, q.Merge, q.FontSize, q.ImageAlign, q.FontAlign, q.Classify, q.Hide, q.Brackets });
        }

        /// <summary>
        /// Code page 936 is the Simplified Chinese (GBK) encoding, which the older text layout
        /// uses.
        /// </summary>
        static void WriteOldText(FStream fs, string s)
        {
            fs.WriteText(s, Encoding.GetEncoding(936));
        }

        [Fact]
        public void RowPropReadsTheOlderTextLayout()
        {
            FStream fs = new FStream();
            // A lead byte of 8 selects the older layout, which is followed by colour, height, a
            // bool, font size, the two alignments, classify, hide and one more int.
            fs.WriteByte(8);
            WriteOldText(fs, "Red");
            fs.WriteInt32(50);
            fs.WriteBool(false);
            fs.WriteInt32(10);
            WriteOldText(fs, "中间");
            WriteOldText(fs, "左下");
            fs.WriteInt32(2);
            fs.WriteBool(true);
            fs.WriteInt32(5);
            RowProp q = RowProp.Read(fs.ToArray(), null);
            // Brackets is expected to be 0 although 5 is written last, so this layout gives no
            // Brackets value. The Chinese alignment texts come back as they were written.
            Assert.Equal(new object[] { "Red", 50, 10, "中间", "左下", 2, true, 0 },
                new object[] { q.Color, q.RowH, q.FontSize, q.ImageAlign, q.FontAlign, q.Classify, q.Hide, q.Brackets });
        }
    }
}
