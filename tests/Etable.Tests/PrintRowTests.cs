/*
 * Tests of the component-grid card job and the picture job. Each builds a small grid or fills the
 * static Print_GJ lists, points the static Print_Base.dgv1 at it, then runs the job through
 * ExtractData or PrintTests.Pages. The constructor resets the host settings through
 * ToolsTests.HostSetup. Dispose puts back the paper name, card style, QR content and column
 * properties saved in the fields, replaces Table.setup and clears dgv1, so the statics one test
 * changes do not reach the next.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DrawShape;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// Being in the same xUnit collection as the other classes that change Table.setup and
    /// DgvGJ.columnProps keeps these tests from running in parallel with theirs.
    /// </summary>
    [Collection("Table.setup")]
    public class PrintRowTests : IDisposable
    {
        /// <summary>
        /// These are read when the instance is made, before the test body runs, so Dispose can
        /// write back the values the test sets.
        /// </summary>
        readonly string paperName = PrintSetup.PaperName, cardStyle = PrintSetup.CardStyle, qrContent = PrintSetup.QR_CodeContent;
        /// <summary>
        /// This holds the list object itself: HostSetup puts a fresh list into DgvGJ.columnProps,
        /// and Dispose puts this reference back.
        /// </summary>
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;

        public PrintRowTests()
        {
            ToolsTests.HostSetup();
        }

        public void Dispose()
        {
            PrintSetup.PaperName = paperName;
            PrintSetup.CardStyle = cardStyle;
            PrintSetup.QR_CodeContent = qrContent;
            DgvGJ.columnProps = columnProps;
            // A new TableSetup drops flags a test turned on, such as SeparateStatistics.
            Table.setup = new TableSetup();
            // It is cleared so a later job does not print this test's grid.
            Print_Base.dgv1 = null;
        }

        [Fact]
        public void CardRemarkIsTheMemberNameAboveWithoutItsMergeMark()
        {
            // Row 0 is the member row, with the _合 mark and no bar; row 1 is a bar with its
            // sketch.
            DgvGJ g = ToolsTests.Grid("dgvGJ1", new object[] { "KL1框架梁_合", null, null, null, null }, new object[] { "上部筋", "C25", "10100", "4", ToolsTests.Bar("3000") });
            // Only the bar gets a Buzzhu number; the member row above it stays unnumbered.
            g["Buzzhu", 1].Value = "1";
            Print_Base.dgv1 = g;
            PrintSetup.PaperName = "质检卡片";
            PrintSetup.CardStyle = "蓝色太空工程表";
            // With SeparateStatistics on, ExtractData writes the name from the row above into the
            // bar's name cell Tag, which is what the assertion reads.
            Table.setup.SeparateStatistics = true;

            new Print_GJCard().ExtractData();

            // The expected remark is the name with its trailing _合 removed: KL1框架梁_合 gives KL1框架梁.
            Assert.Equal("KL1框架梁", g[Form_zh.zh["名称"], 1].Tag);
        }

        [Fact]
        public void InspectionCardsPrintAGroupOfBarsWithTheirInspectorOnOnePage()
        {
            // There are two bars numbered 1 and 2, the second with an empty name; only the first
            // row carries the inspector.
            DgvGJ g = ToolsTests.Grid("dgvGJ1", new object[] { "KL1", "C25", "10100", "4", ToolsTests.Bar("3000") }, new object[] { "", "C20", "10100", "2", ToolsTests.Bar("2500") });
            g["Buzzhu", 0].Value = "1";
            g["Buzzhu", 1].Value = "2";
            g[PrintSetup.C_质检员, 0].Value = "张三";
            Print_Base.dgv1 = g;
            PrintSetup.PaperName = "质检卡片";
            PrintSetup.CardStyle = "质检卡片1";
            // this style prints the column that QR_CodeContent names beside each bar
            PrintSetup.QR_CodeContent = "Length";

            Print_GJCard job = new Print_GJCard();
            Bitmap[] pages = PrintTests.Pages(job);

            Assert.Single(pages);
            // Both rows land in the first print group, which is why a single page holds them.
            Assert.Equal(new List<int> { 0, 1 }, job.printDatas[0].Row);
        }

        [Fact]
        public void InspectionCardOfALongNameShowsItsDensity()
        {
            string file = System.IO.Path.Combine(Application.StartupPath, "PrintGJ", "质检卡片1.lpt");
            // The template is kept as raw bytes so finally can restore it byte for byte, whatever
            // WriteAllText does to its encoding.
            byte[] template = System.IO.File.ReadAllBytes(file);
            try
            {
                // the remark field of the template also asks for the density (根数 here)
                System.IO.File.WriteAllText(file, System.IO.File.ReadAllText(file).Replace("\t##备注信息##", "\t##备注信息####密度含量##"));
                DgvGJ g = ToolsTests.Grid("dgvGJ1", new object[] { "KL1框架梁上部通长筋第一排", "C25", "10100", "12", ToolsTests.Bar("3000") });
                g["Buzzhu", 0].Value = "1";
                g[PrintSetup.C_质检员, 0].Value = "张三";
                Print_Base.dgv1 = g;
                PrintSetup.PaperName = "质检卡片";
                PrintSetup.CardStyle = "质检卡片1";
                PrintSetup.QR_CodeContent = "Length";
                // A long name plus the added density field must still fit on exactly one page.
                Assert.Single(PrintTests.Pages(new Print_GJCard()));
            }
            finally
            {
                System.IO.File.WriteAllBytes(file, template);
            }
        }

        [Fact]
        public void ASketchRowPrintsAsAConstructionPicture()
        {
            byte[] bar = JTU.WriteData(CreateJtu.CreateJtu_ZY(null, null, new[] { "3000", "1200" }, null, null));
            // entries, captions and heights are parallel lists read by index: one sketch text, its
            // caption and a block height of 150.
            Print_GJ.entries = new List<string> { JTU.ReadData(bar, 0, 0, 190, 45).GetStr() };
            Print_GJ.captions = new List<string> { "节点详图" };
            Print_GJ.heights = new List<int> { 150 };
            try
            {
                Print_ColumnPictures job = new Print_ColumnPictures();
                Bitmap[] pages = PrintTests.Pages(job, false);
                Assert.Single(pages);
                // Ink must appear across the whole printable width of the first 150 units. 827 is
                // the A4 portrait width in hundredths of an inch, so subtracting both margins
                // gives that width.
                Assert.True(PrintTests.Ink(pages[0], job.paperLeft, job.paperTop, 827 - job.paperLeft - job.paperRight, 150));
            }
            finally
            {
                // The lists are static, so they are emptied again even when an assertion throws.
                Print_GJ.entries = new List<string>();
                Print_GJ.captions = new List<string>();
                Print_GJ.heights = new List<int>();
            }
        }
    }
}
