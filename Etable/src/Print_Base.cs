using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Etable
{
    /// <summary>
    /// A print job over printDocument: ExtractData gathers what is printed, DocumentPrintPage draws one page.
    /// Page coordinates are hundredths of an inch from the paper's corner. A preview draws from that corner,
    /// a printer from the edge of its printable area, so once a pass has ended (isPrint) the pages are shifted
    /// back by the hard margins that SetHardMargin keeps.
    /// </summary>
    public abstract class Print_Base
    {
        /// <summary>
        /// 当前打印的表格
        /// </summary>
        public static DgvGJ dgv1;
        /// <summary>
        /// 打印类别（"" = 普通）
        /// </summary>
        public static string category = "";

        public PrintDocument printDocument;
        /// <summary>
        /// 预览之后为 true：此后的打印要扣除硬边距
        /// </summary>
        public bool isPrint = false;
        public int moveLeft_ = 0;
        public int moveTop_ = 0;
        /// <summary>
        /// 纸张与页边距。paperBottom 为正文的下界，intBottom 为页脚行的位置，都从纸张下边量起
        /// </summary>
        public int paperLeft, paperTop, paperRight, paperBottom, paperWidth, paperHeigh;
        public int intBottom;
        public StringFormat strFormat = new StringFormat();
        public SolidBrush solidBrush = new SolidBrush(Color.Black);
        public string documentName = "";
        /// <summary>
        /// 打印时间
        /// </summary>
        public string time;

        /// <summary>
        /// 页脚行的高度（签名图片高 40，自页脚行上 10 起）
        /// </summary>
        const int footHeight = 30;

        protected Print_Base()
        {
            printDocument = new PrintDocument();
            // A printer that is no longer installed is left out, so the default printer prints.
            foreach (string name in PrinterSettings.InstalledPrinters)
            {
                if (name == PrintSetup.PrinterName) printDocument.PrinterSettings.PrinterName = name;
            }
            // A paper of its own size (Custom) lets the jobs change its width and height.
            printDocument.DefaultPageSettings.PaperSize = new PaperSize(PrintSetup.PaperName, PrintSetup.PaperWidth, PrintSetup.PaperHeight);
            paperWidth = PrintSetup.PaperWidth;
            paperHeigh = PrintSetup.PaperHeight;
            // The margins are set in millimetres.
            paperLeft = Hundredths(PrintSetup.PaperLeft);
            paperTop = Hundredths(PrintSetup.PaperTop);
            paperRight = Hundredths(PrintSetup.PaperRight);
            intBottom = Hundredths(PrintSetup.PaperBottom) + footHeight;
            paperBottom = intBottom + 10;

            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;
            time = " " + DateTime.Now.ToString("yyyy-MM-dd HH:mm");
        }

        static int Hundredths(int mm)
        {
            return Dgv.Round(mm * 100 / 25.4, 1);
        }

        ///<summary>
        ///提取打印数据
        ///</summary>
        public abstract void ExtractData();

        ///<summary>
        ///逐页打印内容
        ///</summary>
        public abstract void DocumentPrintPage(object sender, PrintPageEventArgs e);

        /// <summary>
        /// 打印预览，可在预览中打印
        /// </summary>
        public void PrintDialog()
        {
            isPrint = false;
            ExtractData();
            printDocument.DocumentName = documentName;
            printDocument.PrintPage -= PrintPage;
            printDocument.PrintPage += PrintPage;
            using (PrintPreviewDialog preview = new PrintPreviewDialog())
            {
                preview.Document = printDocument;
                preview.UseAntiAlias = true;
                preview.WindowState = FormWindowState.Maximized;
                // Mono's preview has a ToolBar whose print button only writes to the console; .NET's has a
                // ToolStrip whose button prints.
                foreach (Control c in preview.Controls)
                {
                    if (c is ToolBar bar) bar.ButtonClick += PreviewButtonClick;
                }
                preview.ShowDialog();
            }
        }

        /// <summary>
        /// The preview's print button (Mono's toolbar button of Tag 0) sends the pages to the printer. The preview
        /// leaves printDocument on its preview controller, so a printing one is put back first.
        /// </summary>
        void PreviewButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (!(e.Button.Tag is int tag) || tag != 0) return;
            printDocument.PrintController = new StandardPrintController();
            printDocument.Print();
        }

        /// <summary>
        /// 预览中直接画页；打印机上先把页画成图再印出，因为 Mono 在打印机上放错文字的位置、丢掉框中的文字
        /// </summary>
        void PrintPage(object sender, PrintPageEventArgs e)
        {
            if (printDocument.PrintController.IsPreview)
            {
                DocumentPrintPage(sender, e);
                return;
            }
            Rectangle page = e.PageBounds;
            using (Bitmap bitmap = new Bitmap(page.Width * 2, page.Height * 2))
            {
                bitmap.SetResolution(200, 200);
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    g.Clear(Color.White);
                    g.ScaleTransform(2, 2);
                    PrintPageEventArgs pe = new PrintPageEventArgs(g, e.MarginBounds, page, e.PageSettings);
                    DocumentPrintPage(sender, pe);
                    e.HasMorePages = pe.HasMorePages;
                    e.Cancel = pe.Cancel;
                }
                e.Graphics.DrawImage(bitmap, new Rectangle(0, 0, page.Width, page.Height));
            }
        }

        /// <summary>
        /// 取打印机的硬边距
        /// </summary>
        public void SetHardMargin()
        {
            moveLeft_ = (int)printDocument.DefaultPageSettings.HardMarginX;
            moveTop_ = (int)printDocument.DefaultPageSettings.HardMarginY;
        }
    }
}
