/*
 * Drives the print jobs offscreen and checks the pages they draw. Pages optionally runs a job's
 * ExtractData, hooks DocumentPrintPage to its PrintDocument once, swaps in a
 * PreviewPrintController and calls Print, so each page comes back as a preview image. Rasterize
 * turns each image into a white-backed bitmap, and Ink looks for dark pixels inside a rectangle.
 * The facts print a plain grid, the index and the picture lists, round-trip the .printsetup file
 * through PrintSetup and its form, and fill the cover's sample data. Those that change Print_GJ's
 * static lists or the settings file restore them in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using liaopai;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// The Print collection keeps xUnit from running these facts at the same time as other classes
    /// placed in that collection.
    /// </summary>
    [Collection("Print")]
    public class PrintTests
    {
        /// <summary>
        /// The job's pages as the program makes them (ExtractData first where given, then PrintPage →
        /// DocumentPrintPage), drawn into a preview instead of a printer.
        /// </summary>
        internal static Bitmap[] Pages(Print_Base job, bool extract = true)
        {
            // Callers pass false for jobs whose data are set beforehand, or to print a second run
            // from what the first left behind.
            if (extract) job.ExtractData();
            // Removing the handler before adding it leaves exactly one handler when Pages is
            // called twice on the same job; two handlers would run the page routine twice for each
            // page.
            job.printDocument.PrintPage -= job.DocumentPrintPage;
            job.printDocument.PrintPage += job.DocumentPrintPage;
            // The preview controller keeps every page as an image instead of sending it to a
            // printer.
            PreviewPrintController preview = new PreviewPrintController();
            job.printDocument.PrintController = preview;
            // Print keeps raising PrintPage until the job's handler reports no more pages, so the
            // page count is the job's own.
            job.printDocument.Print();
            return preview.GetPreviewPageInfo().Select(p => Rasterize(p)).ToArray();
        }

        static Bitmap Rasterize(PreviewPageInfo p)
        {
            // PhysicalSize is in hundredths of an inch, so an A4 portrait page becomes 827 × 1169
            // pixels. That is one pixel per page unit, which Ink's coordinates rely on.
            Bitmap bm = new Bitmap(p.PhysicalSize.Width, p.PhysicalSize.Height);
            using (Graphics g = Graphics.FromImage(bm))
            {
                // The bitmap is cleared to white first, so transparent parts of the preview image
                // read as no ink.
                g.Clear(Color.White);
                g.DrawImage(p.Image, 0, 0, bm.Width, bm.Height);
            }
            return bm;
        }

        /// <summary>
        /// Whether anything is drawn (not near white) inside the rectangle (page units, hundredths of an inch).
        /// </summary>
        internal static bool Ink(Bitmap page, int x, int y, int w, int h)
        {
            // Both ranges are clipped to the bitmap, so only the part of a rectangle that lies on
            // the page is checked; a rectangle wholly off the page gives false.
            for (int i = Math.Max(0, x); i < Math.Min(page.Width, x + w); i++)
                for (int j = Math.Max(0, y); j < Math.Min(page.Height, y + h); j++)
                    {
                        Color c = page.GetPixel(i, j);
                        // A pixel counts as ink when R + G + B is under 600 out of 765. For
                        // example, grey 180,180,180 sums to 540 and counts, while 210,210,210 sums
                        // to 630 and does not.
                        if (c.R + c.G + c.B < 600) return true;
                    }
            return false;
        }

        [Fact]
        public void GridLongerThanOnePagePrintsOnTwo()
        {
            // Sixty two-column rows are more than one portrait page holds, so the grid must run
            // onto a second page.
            DataGridView dgv = new DataGridView();
            dgv.Columns.Add("a", "编号");
            dgv.Columns.Add("b", "名称");
            for (int i = 0; i < 60; i++) dgv.Rows.Add(i.ToString(), "第" + i + "行");
            Print_Dgv job = new Print_Dgv { dgv = dgv, BiaoTi = "优化结果" };
            // category is static; it is emptied here so a value left by another test does not
            // reach this job.
            Print_Base.category = "";

            Bitmap[] pages = Pages(job);
            Assert.Equal(2, pages.Length);
            // Both pages carry the grid's left border; the next run starts again at the first row.
            Assert.All(pages, p => Assert.True(Ink(p, job.paperLeft - 1, 200, 3, 100)));
            // A second run without ExtractData gives the same two pages, so the job starts again
            // from the first row after finishing.
            Assert.Equal(2, Pages(job, false).Length);
        }

        [Fact]
        public void IndexFillsTwoColumnsAPageThenGoesOn()
        {
            Print_Index job = new Print_Index();
            // There are 80 entries, and every tenth has a caption, so there are too many for one
            // page's two columns.
            Print_GJ.entries = Enumerable.Range(1, 80).Select(i => "检测项目 " + i).ToList();
            Print_GJ.captions = Enumerable.Range(1, 80).Select(i => i % 10 == 0 ? "合格" : "").ToList();
            try
            {
                // ExtractData reads only the title of the grid; the pages come from the lists.
                Bitmap[] pages = Pages(job, false);
                Assert.Equal(2, pages.Length);
                // This x lies just right of the middle of the printable width: the left margin,
                // plus half of 827 minus both margins, plus 10.
                int right = job.paperLeft + (827 - job.paperLeft - job.paperRight) / 2 + 10;
                // The first page uses its right column as well; the second has text in the left
                // column only.
                Assert.True(Ink(pages[0], right, 100, 300, 900));
                Assert.True(Ink(pages[1], job.paperLeft, 100, 300, 200));
                Assert.False(Ink(pages[1], right, 100, 300, 900));
                // A second run with the same lists still gives two pages, so the index resets its
                // position after a run.
                Assert.Equal(2, Pages(job, false).Length);
            }
            finally
            {
                Print_GJ.entries = new List<string>();
                Print_GJ.captions = new List<string>();
            }
        }

        [Fact]
        public void PicturesStackUntilThePageIsFullAndTheRunEndsReadyToPrint()
        {
            Print_ColumnPictures job = new Print_ColumnPictures();
            // The picture is solid dark blue, 300 × 400, so any pixel inside it counts as ink.
            Bitmap picture = new Bitmap(300, 400);
            using (Graphics g = Graphics.FromImage(picture)) g.Clear(Color.DarkBlue);
            // Three copies of the same picture go in as base64 text, the form the picture job
            // reads from entries.
            Print_GJ.entries = Enumerable.Repeat(Dgv.BitmapToBase64(picture), 3).ToList();
            Print_GJ.captions = new List<string> { "图一", "图二", "图三" };
            Print_GJ.heights = new List<int> { 400, 400, 400 };
            try
            {
                // isPrint is false before any run; the last assertion checks that the run sets it.
                Assert.False(job.isPrint);
                Bitmap[] pages = Pages(job, false);
                // A block takes the picture and its caption plus 60; the third picture no longer fits.
                Assert.Equal(2, pages.Length);
                // This is the centre line of a picture centred across the page: (paperWidth − 300)
                // / 2 is its left edge, plus 150 for half its width.
                int x = (job.paperWidth - 300) / 2 + 150;
                // The probe sits where the second picture falls on page one; page two holds only
                // the third picture, so nothing is drawn there.
                Assert.True(Ink(pages[0], x, job.paperTop + 460 + 100, 5, 5));
                Assert.False(Ink(pages[1], x, job.paperTop + 460 + 100, 5, 5));
                Assert.True(job.isPrint);
            }
            finally
            {
                Print_GJ.entries = new List<string>();
                Print_GJ.captions = new List<string>();
                Print_GJ.heights = new List<int>();
            }
        }

        [Fact]
        public void PrintSettingsOfSeveralLinesComeBackWhole()
        {
            string file = System.IO.Path.Combine(Application.StartupPath, ".printsetup");
            // null marks that no settings file existed, so finally deletes the file instead of
            // rewriting it.
            byte[] before = System.IO.File.Exists(file) ? System.IO.File.ReadAllBytes(file) : null;
            string company = PrintSetup.CompanyInfo;
            bool time = PrintSetup.PrintTime;
            try
            {
                // The CRLF inside the value is what the save and read must carry through whole.
                PrintSetup.CompanyInfo = "示例公司\r\n电话: 1300";
                PrintSetup.PrintTime = false;
                PrintSetup.SaveSetup();
                // Both values are changed before the read, so the assertions pass only if
                // ReadSetup brings them back from the file.
                PrintSetup.CompanyInfo = "";
                PrintSetup.PrintTime = true;
                PrintSetup.ReadSetup();
                Assert.Equal("示例公司\r\n电话: 1300", PrintSetup.CompanyInfo);
                Assert.False(PrintSetup.PrintTime);
            }
            finally
            {
                PrintSetup.CompanyInfo = company;
                PrintSetup.PrintTime = time;
                if (before == null) System.IO.File.Delete(file);
                else System.IO.File.WriteAllBytes(file, before);
            }
        }

        [Fact]
        public void PrintOptionsOkStoresTheSettingsAndTheirFileGivesThemBack()
        {
            string file = System.IO.Path.Combine(Application.StartupPath, ".printsetup");
            byte[] before = System.IO.File.Exists(file) ? System.IO.File.ReadAllBytes(file) : null;
            string paper = PrintSetup.PaperName, layout = PrintSetup.CardLayout, company = PrintSetup.CompanyInfo;
            try
            {
                using (PrintSetupForm form = new PrintSetupForm())
                {
                    // The form is shown so its load code fills the boxes before they are read or
                    // changed.
                    form.Show();
                    ComboBox paperBox = ToolsTests.Find<ComboBox>(form, "PaperName");
                    Assert.Equal(paper, paperBox.Text);
                    // The card style list must include the 质检卡片1 template that the row tests use.
                    Assert.Contains("质检卡片1", ToolsTests.Find<ComboBox>(form, "CardStyle").Items.Cast<string>());
                    paperBox.Text = "质检卡片";
                    ToolsTests.Find<TextBox>(form, "CardLayout").Text = "2x3 0x0";
                    ToolsTests.Find<TextBox>(form, "CompanyInfo").Text = "示例公司\r\n电话: 1300";
                    // PerformClick runs the OK handler as a real click would; the stored settings
                    // are checked after the form is disposed.
                    ToolsTests.Find<Button>(form, "btnOK").PerformClick();
                    Assert.Equal(DialogResult.OK, form.DialogResult);
                }
                Assert.Equal(new[] { "质检卡片", "2x3 0x0", "示例公司\r\n电话: 1300" }, new[] { PrintSetup.PaperName, PrintSetup.CardLayout, PrintSetup.CompanyInfo });
                // as at the next start
                PrintSetup.PaperName = PrintSetup.CardLayout = PrintSetup.CompanyInfo = "x";
                PrintSetup.ReadSetup();
                Assert.Equal(new[] { "质检卡片", "2x3 0x0", "示例公司\r\n电话: 1300" }, new[] { PrintSetup.PaperName, PrintSetup.CardLayout, PrintSetup.CompanyInfo });
            }
            finally
            {
                PrintSetup.PaperName = paper;
                PrintSetup.CardLayout = layout;
                PrintSetup.CompanyInfo = company;
                if (before == null) System.IO.File.Delete(file);
                else System.IO.File.WriteAllBytes(file, before);
            }
        }

        [Fact]
        public void CoverSampleDataComesFromTheOpenUnitsPlaceInTheTree()
        {
            // The FileTree mixes underscore and 》 separators; the expected values below show how
            // SetExampleData splits it.
            DgvGJ grid = new DgvGJ();
            grid.e_Table.FileTree = "工程A_1号楼_》0";
            grid.e_Table.TableOrderID = "D-1";
            Print_Base.dgv1 = grid;
            // ExampleData is nulled so the first SetExampleData call builds it fresh.
            CoverForm.ExampleData = null;
            try
            {
                bool made = false;
                // Answering confirms any dialog with OK; the empty list shows that neither call
                // opened one.
                Assert.Empty(ToolsTests.Answering(() => made = PrintSetup.SetExampleData("原价预算") && PrintSetup.SetExampleData("工程结算"), d => DialogResult.OK));
                Assert.True(made);
                // asked for a second time, the entries already there are kept
                Assert.True(PrintSetup.SetExampleData("原价预算") && PrintSetup.SetExampleData("工程结算"));
                // The code comes from TableOrderID, and the next three values from the FileTree
                // split at the underscores. The last two values are not in the grid at all.
                Assert.Equal(new object[] { "D-1", "工程A", "1号楼", "》0", "审核人", "888888.88" }, new[] { "编码__CodeNumber", "编制__Editor",
                    "编制单位__OutfitEditor", "所属区域__InArea", "审核__Checker", "总价汇总__TotalPrice" }.Select(k => CoverForm.ExampleData[k]));
            }
            finally
            {
                CoverForm.ExampleData = null;
                // dgv1 is static, so the grid is detached even if an assertion fails.
                Print_Base.dgv1 = null;
            }
        }
    }
}
