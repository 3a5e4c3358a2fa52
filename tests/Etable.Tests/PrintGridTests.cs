using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawShape;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// Prints that run over the component grid (DgvGJ) on the columns the host gives it, through the pages
    /// the program makes. They set DgvGJ.columnProps and Table.setup, which the settings tests share.
    /// </summary>
    [Collection("Table.setup")]
    public class PrintGridTests : IDisposable
    {
        readonly string paperName = PrintSetup.PaperName, cardStyle = PrintSetup.CardStyle, qrContent = PrintSetup.QR_CodeContent, cardLayout = PrintSetup.CardLayout;
        readonly int paperWidth = PrintSetup.PaperWidth, paperHeight = PrintSetup.PaperHeight;
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;
        static readonly string Name = Form_zh.zh["名称"], Shape = Form_zh.zh["字段2"], Size = Form_zh.zh["配点"],
            Code = Form_zh.zh["切号"], Count = Form_zh.zh["根数"], Place = Form_zh.zh["全称"];

        public PrintGridTests()
        {
            ToolsTests.HostSetup();
        }

        public void Dispose()
        {
            PrintSetup.PaperName = paperName;
            PrintSetup.CardStyle = cardStyle;
            PrintSetup.QR_CodeContent = qrContent;
            PrintSetup.CardLayout = cardLayout;
            PrintSetup.PaperWidth = paperWidth;
            PrintSetup.PaperHeight = paperHeight;
            DgvGJ.columnProps = columnProps;
            Table.setup = new TableSetup();
            Print_Base.dgv1 = null;
        }

        /// <summary>
        /// A unit table as the program opens it: a note row (重置) naming the member, three bars with their
        /// sketches, a merged row with a sketch; row numbers and heights set as DgvGJ.Open sets them.
        /// </summary>
        static DgvGJ Grid()
        {
            DgvGJ g = new DgvGJ();
            g.CreateTable();
            g.e_Table.FileTree = "示例工程》1号楼》KL1 框架梁";
            g.e_Table.TableOrderID = "D-001";
            g.Rows.Add();
            g[Name, 0].Value = "KL1(2) 框架梁";
            g.SetRowStyle(0, "重置", 14);
            string[][] bars = { new[] { "上部通长筋", "1", "C25", "6000", "4" }, new[] { "下部筋", "2", "C20", "4500", "6" }, new[] { "侧面筋", "3", "C12", "3000", "8" } };
            foreach (string[] b in bars)
            {
                int i = g.Rows.Add();
                g[Name, i].Value = b[0];
                g["Buzzhu", i].Value = b[1];
                g[Size, i].Value = b[2];
                g[Code, i].Value = "10100";
                g["Length", i].Value = b[3];
                g[Count, i].Value = b[4];
                g[Count, i].Tag = b[4];
                g[Place, i].Value = "1轴/A-B";
                g[Shape, i].Value = JTU.WriteData(CreateJtu.CreateJtu_ZY(null, null, new[] { b[3] }, null, null));
            }
            // A merged row that holds a sketch as text (JTU.GetStr), shown large.
            int c = g.Rows.Add();
            g[Name, c].Value = JTU.ReadData(JTU.WriteData(CreateJtu.CreateJtu_ZY(null, null, new[] { "3000", "1200" }, null, null)), 0, 0, 190, 45).GetStr();
            g.Rows[c].Height = 150;
            g.SetRowStyle(c, "合并", null);
            g.UpdateIndex();
            g.SetRowHeight(0, g.RowCount - 2);
            return g;
        }

        /// <summary>Left edge of each printed column on the page, by name, in the order the table prints them.</summary>
        static Dictionary<string, int> ColumnLefts(int left)
        {
            Dictionary<string, int> x = new Dictionary<string, int>();
            foreach (ColumnProp cp in DgvGJ.columnProps.OrderBy(p => p.DisplayIndex).Where(p => p.Visible == 1 || p.Visible == 3))
            {
                x[cp.Name] = left;
                left += cp.Width;
            }
            return x;
        }

        [Fact]
        public void RebarTableOfThreeBarsPrintsTheirCellsSketchesAndMergedRows()
        {
            DgvGJ grid = Grid();
            Print_Base.dgv1 = grid;
            Print_GJTable job = new Print_GJTable();
            Bitmap[] pages = PrintTests.Pages(job);
            Assert.Single(pages);
            Assert.Equal(1, job.pageCount);
            Assert.Equal(-1, job.currentPage);
            Assert.Equal("D-001", job.B_dh);
            Assert.Equal("KL1 框架梁", job.B_lb);

            // Title (60 + 25) and header row (45), then each row at its height, nothing after the last.
            Dictionary<string, int> x = ColumnLefts(job.intLeft);
            int top = job.paperTop + 60 + 25 + 45;
            int h = grid.Rows[0].Height;
            // The note row is one band: its text runs on, no cell borders inside it.
            Assert.True(PrintTests.Ink(pages[0], job.intLeft + 30, top + 5, 100, h - 10));
            Assert.False(PrintTests.Ink(pages[0], x[Count] - 2, top + 3, 5, h - 6));
            top += h;
            for (int i = 1; i <= 3; i++)
            {
                h = grid.Rows[i].Height;
                Assert.True(PrintTests.Ink(pages[0], x[Count] - 2, top + 3, 5, h - 6), "border " + i);
                Assert.True(PrintTests.Ink(pages[0], x[Size] + 3, top + 3, 40, h - 6), "size " + i);
                // The sketch's bar line runs across the cell, where a text would not reach.
                Assert.True(PrintTests.Ink(pages[0], x[Shape] + 10, top + 3, 30, h - 6), "sketch " + i);
                top += h;
            }
            h = grid.Rows[4].Height;
            Assert.Equal(150, h);
            Assert.True(PrintTests.Ink(pages[0], job.intLeft + 10, top + 5, job.intRight - job.intLeft - 20, h - 10));
            top += h;
            Assert.False(PrintTests.Ink(pages[0], job.intLeft + 10, top + 3, 500, 40));
        }

        [Fact]
        public void TableOfNoBarsOrOfABarTallerThanALandscapePagePrints()
        {
            // A unit with no bars: one page with its title and header row.
            DgvGJ empty = new DgvGJ();
            empty.CreateTable();
            Print_Base.dgv1 = empty;
            Assert.Single(PrintTests.Pages(new Print_GJTable()));

            // On A4 landscape a bar of 800 is cut to the room below the title, on a page of its own.
            PrintSetup.PaperWidth = 1169;
            PrintSetup.PaperHeight = 827;
            DgvGJ grid = Grid();
            grid.Rows[2].Height = 800;
            Print_Base.dgv1 = grid;
            Print_GJTable job = new Print_GJTable();
            Assert.True(System.Threading.Tasks.Task.Run(() => job.ExtractData()).Wait(10000));
            Assert.Equal(new List<int> { 2 }, job.printDatas[1].Row);
            Assert.Equal(3, PrintTests.Pages(job, false).Length);
        }

        [Fact]
        public void CardFieldOfTheOrderNumberInBracketsShowsTheOrderNumber()
        {
            Print_Base.dgv1 = Grid();
            Print_GJCard job = new Print_GJCard();
            job.GetTitle();
            Assert.Equal("单号<D-001>", job.zifubianliangjiexi("单号<##订单号##>", 1));
        }

        [Fact]
        public void CardsOfA2x3LayoutFillAnA4PageTwoInARow()
        {
            Print_Base.dgv1 = Grid();
            PrintSetup.PaperName = "A4[210x297]";
            PrintSetup.CardStyle = "蓝色太空工程表";
            PrintSetup.CardLayout = "2x3 0x0";

            Print_GJCard job = new Print_GJCard();
            Bitmap[] pages = PrintTests.Pages(job);
            Assert.Single(pages);
            Assert.Equal(new System.Drawing.Size(827, 1169), pages[0].Size);
            // Cards of 380 × 240 from the margins: the second beside the first, the third below it, no fourth.
            int x = job.paperLeft, y = job.paperTop;
            Assert.True(PrintTests.Ink(pages[0], x + 10, y + 10, 300, 200));
            Assert.True(PrintTests.Ink(pages[0], x + 390, y + 10, 300, 200));
            Assert.True(PrintTests.Ink(pages[0], x + 10, y + 250, 300, 200));
            Assert.False(PrintTests.Ink(pages[0], x + 390, y + 250, 300, 200));
        }

        [Fact]
        public void PreviewsPrintButtonSendsTheCardsToThePrinter()
        {
            Print_Base.dgv1 = Grid();
            PrintSetup.PaperName = "A4[210x297]";
            PrintSetup.CardStyle = "蓝色太空工程表";
            PrintSetup.CardLayout = "2x3 0x0";
            // the output folder of the PDF queue (cups-pdf), the default printer
            DirectoryInfo pdf = new DirectoryInfo(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF"));
            DateTime start = DateTime.Now.AddSeconds(-1);

            // Mono's preview: its ToolBar's print button (Tag 0), clicked
            List<string> seen = ToolsTests.Answering(() => new Print_GJCard().PrintDialog(), f =>
            {
                ToolBar bar = f.Controls.OfType<ToolBar>().Single();
                ToolBarButton print = bar.Buttons.Cast<ToolBarButton>().Single(b => 0.Equals(b.Tag));
                typeof(ToolBar).GetMethod("OnButtonClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(bar, new object[] { new ToolBarButtonClickEventArgs(print) });
                return DialogResult.Cancel;
            });
            Assert.Single(seen);
            FileInfo[] made = null;
            for (int i = 0; i < 240 && (made == null || made.Length == 0); i++)
            {
                System.Threading.Thread.Sleep(250);
                pdf.Refresh();
                made = pdf.Exists ? pdf.GetFiles("*.pdf").Where(f => f.LastWriteTime >= start).ToArray() : null;
            }
            Assert.NotEmpty(made);
            foreach (FileInfo f in made) f.Delete();
        }

        [Fact]
        public void CardQrCodeReadsBackAsTheCardsText()
        {
            Print_Base.dgv1 = Grid();
            PrintSetup.PaperName = "质检卡片";
            PrintSetup.CardStyle = "蓝色太空工程表";
            PrintSetup.QR_CodeContent = "##会计代号##\r\n##流水明细##\r\n##地址##";
            // The member's name from the row above the bars goes on each card as its remark.
            Table.setup.SeparateStatistics = true;

            Print_GJCard job = new Print_GJCard();
            Bitmap[] pages = PrintTests.Pages(job);
            // One card for each numbered bar, of the template's size.
            Assert.Equal(3, pages.Length);
            Assert.Equal(new System.Drawing.Size(380, 240), pages[0].Size);

            // The second bar's card drawn four times as large, so each module of the code is whole pixels;
            // the ##二维码## field of the template is 100 × 100 at (270, 70).
            Bitmap card = new Bitmap(380 * 4, 240 * 4);
            using (Graphics g = Graphics.FromImage(card))
            {
                g.Clear(Color.White);
                g.ScaleTransform(4, 4);
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
                job.DrawCard(g, 0, 0, 2);
            }
            Bitmap code = card.Clone(new Rectangle(260 * 4, 60 * 4, 120 * 4, 120 * 4), card.PixelFormat);
            ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
            reader.Options.PossibleFormats = new List<ZXing.BarcodeFormat> { ZXing.BarcodeFormat.QR_CODE };
            reader.Options.TryHarder = true;
            ZXing.Result result = reader.Decode(code);
            Assert.NotNull(result);
            Assert.Equal("\n【订号】D-001\n【联次】1号楼\n【编号】KL1 框架梁\n【流水】下部筋\n【地址】1轴/A-B\n", result.Text);
            // The bar's sketch is drawn in the ##统计## field (10, 150, 180 × 45), the remark from (12, 210).
            Assert.True(PrintTests.Ink(pages[1], 10, 150, 180, 45));
            Assert.True(PrintTests.Ink(pages[1], 12, 208, 100, 25));
        }
    }
}
