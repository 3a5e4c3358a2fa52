using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// Prints that run over the component grid (DgvGJ), through the pages the program makes. They set
    /// DgvGJ.columnProps, which the settings tests share.
    /// </summary>
    [Collection("Table.setup")]
    public class PrintGridTests : IDisposable
    {
        readonly string paperName = PrintSetup.PaperName, cardStyle = PrintSetup.CardStyle, qrContent = PrintSetup.QR_CodeContent;
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;

        public void Dispose()
        {
            PrintSetup.PaperName = paperName;
            PrintSetup.CardStyle = cardStyle;
            PrintSetup.QR_CodeContent = qrContent;
            DgvGJ.columnProps = columnProps;
            Print_Base.dgv1 = null;
        }

        static DgvGJ Grid(string[] columns, object[][] rows)
        {
            DgvGJ grid = new DgvGJ();
            foreach (string c in columns) grid.Columns.Add(c, c);
            foreach (object[] r in rows) grid.Rows.Add(r);
            grid.e_Table.FileTree = "示例工程》1号楼》KL1 框架梁";
            grid.e_Table.TableOrderID = "D-001";
            return grid;
        }

        [Fact]
        public void RebarTableOfThreeBarsPrintsItsRowsOnOnePage()
        {
            string[] print = { "Code", "Name", "Length", "Count" };
            DgvGJ.columnProps = print.Select((n, i) => new ColumnProp
            {
                Name = n, Text = n, Text1 = n, Text2 = n, font = new Font("宋体", 10.5f), Width = 120, DisplayIndex = i, Visible = 1
            }).ToList();
            DgvGJ grid = Grid(print.Concat(new[] { "XTUx", "SJUx", "PropertiesList", "YULAN", "전투표", "pointsData" }).ToArray(), new[]
            {
                new object[] { "1", "C25", "6000", "4" },
                new object[] { "2", "C20", "4500", "6" },
                new object[] { "3", "A8", "1600", "30" },
            });
            for (int i = 0; i < 3; i++) grid.Rows[i].HeaderCell.Value = (i + 1).ToString();
            Print_Base.dgv1 = grid;

            Print_GJTable job = new Print_GJTable();
            Bitmap[] pages = PrintTests.Pages(job);
            Assert.Single(pages);
            Assert.Equal(1, job.pageCount);
            Assert.Equal(-1, job.currentPage);

            // Title (60 + 25) and header row (45), then each bar at its row's height, nothing after the third.
            int top = job.paperTop + 60 + 25 + 45;
            int nameLeft = job.intLeft + 120;
            for (int i = 0; i < 3; i++)
            {
                int h = grid.Rows[i].Height;
                Assert.True(PrintTests.Ink(pages[0], nameLeft + 10, top + 3, 100, h - 6), "row " + i);
                top += h;
            }
            Assert.False(PrintTests.Ink(pages[0], nameLeft + 10, top + 3, 100, 40));
            // The order number from the table goes into the title line.
            Assert.Equal("D-001", job.B_dh);
            Assert.Equal("KL1 框架梁", job.B_lb);
        }

        [Fact]
        public void CardQrCodeReadsBackAsTheCardsText()
        {
            // The card template is read from beside the program, where the test puts a copy.
            string style = "测试卡片" + Guid.NewGuid().ToString("N");
            string dir = Path.Combine(Application.StartupPath, "PrintGJ");
            bool madeDir = !Directory.Exists(dir);
            Directory.CreateDirectory(dir);
            string template = Path.Combine(dir, style + ".lpt");
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrintGJ", "蓝色太空工程表.lpt"), template);
            try
            {
                Print_Base.dgv1 = Grid(new[] { "userID", "userName", "Count", "pointsData" }, new[] { new object[] { "P-001", "3", "12", null } });
                PrintSetup.PaperName = "质检卡片";
                PrintSetup.CardStyle = style;
                PrintSetup.QR_CodeContent = "##会计代号##";

                Print_GJCard job = new Print_GJCard();
                Bitmap[] pages = PrintTests.Pages(job);
                Assert.Single(pages);
                Assert.Equal(new Size(380, 240), pages[0].Size);

                // The page's card drawn four times as large, so each module of the code is whole pixels; the
                // ##二维码## field of the template is 100 × 100 at (270, 70).
                Bitmap card = new Bitmap(380 * 4, 240 * 4);
                using (Graphics g = Graphics.FromImage(card))
                {
                    g.Clear(Color.White);
                    g.ScaleTransform(4, 4);
                    g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                    job.DrawCard(g, 0, 0, 0);
                }
                Bitmap code = card.Clone(new Rectangle(260 * 4, 60 * 4, 120 * 4, 120 * 4), card.PixelFormat);
                ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
                reader.Options.PossibleFormats = new List<ZXing.BarcodeFormat> { ZXing.BarcodeFormat.QR_CODE };
                reader.Options.TryHarder = true;
                ZXing.Result result = reader.Decode(code);
                Assert.NotNull(result);
                Assert.Equal("\n【订号】D-001\n【联次】1号楼\n【编号】KL1 框架梁", result.Text);
            }
            finally
            {
                File.Delete(template);
                if (madeDir) Directory.Delete(dir);
            }
        }
    }
}
