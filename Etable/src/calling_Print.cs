/*
 * Prints images, charts and grid data through System.Drawing.Printing, and also defines a small
 * centred, always-on-top window that shows a single blue label. Print_ColumnPictures reads the
 * shared static lists Print_GJ.entries, captions and heights. Each entry is either a Base64 bitmap
 * or chart bytes after a "Chart1ˇ" prefix. Entries are either packed onto pages with a frame and
 * caption each, or sent to strip paper that is resized for every image. Print_Dgv draws a
 * DataGridView as a bordered table scaled to the page, repeating the header row on each page. In
 * both classes ExtractData must run first to set fonts, widths and paper. DocumentPrintPage is
 * then called once per page, keeping its place in an index field that it resets to 0 after the
 * last page so the next print starts over.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Drawing;
using System.Drawing.Printing;//打印需要引用的命名空间
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Web.Script.Serialization;

using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using NPOI.XSSF.Util;
using PaperSize = System.Drawing.Printing.PaperSize;

namespace Etable
{
    /// <summary>
    /// 进度条
    /// </summary>
    public class ProgressBarForm : Form
    {

        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
		private System.ComponentModel.IContainer components = null;
        private Label label1;

        public ProgressBarForm()
        {
            //
            // Windows 窗体设计器支持所必需的
            //
            InitializeComponent();
        }

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only managed components are released on an explicit Dispose; the base Form cleanup
            // runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgressBarForm));
            this.label1 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Blue;
            this.label1.Location = new System.Drawing.Point(50, 18);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(200, 16);
            this.label1.TabIndex = 0;
            this.label1.Text = "本软件是自由软件，您可以尽情传播。";
            // 
            // ProgressBarForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 55);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressBarForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "欢迎使用乐拍超级表格";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Walks Print_GJ.entries by ImageIndex across successive PrintPage calls, so the index and
    /// slice counter persist between pages of one print job.
    /// </summary>
    public class Print_ColumnPictures : Print_GJ
    {
        /// <summary>
        /// Caption font, created in the constructor and shared by both paper modes.
        /// </summary>
        private System.Drawing.Font HeadFont;
        private Int32 ImageIndex;
        private SizeF HeadSize;
        /// <summary>
        /// Number of 210-unit slices of the current image already printed in strip mode; it shifts
        /// the image upward by 210 per page.
        /// </summary>
        private int GaoduChanged;
        /// <summary>
        /// Strip length for the current image (image width plus margin); SetParameters uses it as
        /// one paper dimension.
        /// </summary>
        private int JingXiang;
        /// <summary>
        /// Height of the current image plus 50; it decides how many 210-unit slices a strip image
        /// needs.
        /// </summary>
        private int ImageHigh;
        public override void ExtractData()
        {
            #region ****打印设置****
            GetTitle();   //打印标题
            // The page suffix is fixed at page 1 here; the footer drawn on each page carries the
            // real page number.
            documentName += " 第1页";  //  按a4打印 先假设打印一页
            currentPage = 1;


            // In strip mode the paper has to match the first entry before printing begins, because
            // later pages are resized from inside PrintPage_Bangs.
            if (PrintSetup.PaperName == "纸条") SetParameters(0, null);  //按图片大小设置纸张
            #endregion
        }
        public override void DocumentPrintPage(Object sender, PrintPageEventArgs e)   //具体的打印文档中的内容及页面格式
        {
            #region ****打印内容****
            if (PrintSetup.PaperName == "纸条") PrintPage_Bangs(e);  //纸条处理
            else
            {
                // DingB is the running top edge for the next entry on this page; each entry
                // advances it by its height plus 60 (a 30-unit caption frame and a 30-unit gap).
                int DingB = paperTop;

                // The first entry on the page picks the branch, and every further entry packed
                // onto the same page is decoded the same way.
                if (Print_GJ.entries[ImageIndex].Substring(0, 7) == "Chart1ˇ")
                {
                    do
                    {
                        try
                        {
                            // Draw returns the drawn size; size[1] is the height, used to place
                            // the caption and frame and to advance DingB.
                            int[] size = DgvGJ.Draw(e.Graphics, Convert.FromBase64String(Print_GJ.entries[ImageIndex].Substring(7)), paperWidth, 0, DingB + 5, "", "", Print_GJ.heights[ImageIndex]);
                            HeadSize = e.Graphics.MeasureString(Print_GJ.captions[ImageIndex], HeadFont);
                            e.Graphics.DrawString(Print_GJ.captions[ImageIndex], HeadFont, solidBrush, (paperWidth / 2 - HeadSize.Width / 2), (DingB + size[1] + 10));
                            e.Graphics.DrawRectangle(pen, paperLeft, DingB, paperWidth - paperLeft * 2, size[1] + 30);
                            // Worked example: with DingB at 50 and a chart 400 high, the caption
                            // sits at 460, the frame spans 50–480 and DingB becomes 510.
                            DingB += (size[1] + 60);
                        }
                        catch (Exception ex) { MessageBox.Show("程序出错：" + ex.Message + "\r\n" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + System.Reflection.MethodBase.GetCurrentMethod().Name); }



                        ImageIndex += 1;
                        // The loop exits before reading heights at an index past the end;
                        // otherwise it continues only while the next entry's recorded height plus
                        // a 20 margin fits above paperHeigh − paperBottom.
                        if (ImageIndex >= Print_GJ.entries.Count) break;

                    } while (Print_GJ.heights[ImageIndex] + DingB + 20 < paperHeigh - paperBottom);  //新图片比页面还高时打印不出来


                }
                else
                {

                    // The first bitmap is decoded before the loop, and each later one at the
                    // loop's end, so the while condition can test the next bitmap's real height.
                    Bitmap objImage = Dgv.Base64ToBitmap(Print_GJ.entries[ImageIndex]);
                    do
                    {
                        try
                        {
                            // Any bitmap taller than 930 is replaced by Dgv.ZoomPicture(…, 720,
                            // 930) and the original is disposed, so one image cannot overrun the
                            // page.
                            if (objImage.Height > 930) { Bitmap zoomed = Dgv.ZoomPicture(objImage, 720, 930); objImage.Dispose(); objImage = zoomed; }  //做图片大小限制

                            // Images are centred horizontally on paperWidth; the frame below is
                            // drawn from paperLeft to paperWidth − paperLeft.
                            e.Graphics.DrawImage(objImage, (paperWidth - objImage.Width) / 2, DingB + 5, objImage.Width, objImage.Height);
                            HeadSize = e.Graphics.MeasureString(Print_GJ.captions[ImageIndex], HeadFont);
                            e.Graphics.DrawString(Print_GJ.captions[ImageIndex], HeadFont, solidBrush, (paperWidth / 2 - HeadSize.Width / 2), (DingB + objImage.Height + 5));
                            e.Graphics.DrawRectangle(pen, paperLeft, DingB, paperWidth - paperLeft * 2, objImage.Height + 30);

                            // With a printable limit of 1100 and DingB at 510, a second 400-high
                            // image fits (400 + 510 + 20 = 930), while a third would not (400 +
                            // 970 + 20 = 1390), so it moves to the next page.
                            DingB += (objImage.Height + 60);
                        }
                        catch (Exception exp) { MessageBox.Show(exp.Message + "\r\n" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + System.Reflection.MethodBase.GetCurrentMethod().Name); }
                        ImageIndex += 1;
                        if (ImageIndex >= Print_GJ.entries.Count) break;

                        // The finished bitmap is disposed before the next is decoded; the bitmap
                        // still held when the loop exits is disposed after it.
                        objImage.Dispose();
                        objImage = Dgv.Base64ToBitmap(Print_GJ.entries[ImageIndex]);
                    } while (objImage.Height + DingB + 20 < paperHeigh - paperBottom); //新图片比页面还高时打印不出来
                    objImage.Dispose();
                }


                //设置页页脚

                e.Graphics.DrawString(B_dh + "　" + B_lc + "　" + B_lb + "　页码：" + currentPage.ToString() + "　" + time, new Font("微软雅黑", 12), solidBrush, 100.0f, paperHeigh - intBottom + 5);



                //打印直到没有图片
                if (ImageIndex < Print_GJ.entries.Count)
                {
                    // The page counter feeds the footer on the following page.
                    currentPage += 1;
                    e.HasMorePages = true;
                }
                else
                {
                    // After the last page the margins, page counter and ImageIndex are reset, so
                    // printing the same document again starts from the first entry.
                    SetHardMargin();
                    isPrint = true;
                    ImageIndex = 0;
                    currentPage = 1;
                    e.HasMorePages = false;
                }



            }

            #endregion
        }

        /// <summary>
        /// Strip mode prints each image in 210-unit vertical slices, one slice per page, shifting
        /// the image up by 210 × GaoduChanged. For ImageHigh 700, (700 − 10) / 210 − 1 = 2, so
        /// slices 0, 1 and 2 are printed and slice 3 is the last. The caption goes on the last
        /// slice at 700 − 30 − 630 = 40, then the next image starts. Images under 250 high take a
        /// single page.
        /// </summary>
        private void PrintPage_Bangs(PrintPageEventArgs e)
        {
            // When no entries remain, nothing is drawn, but the index still advances and the job
            // ends on this page.
            if (ImageIndex < Print_GJ.entries.Count)   //前提是有图片，否则不往下打印了
            {

                try
                {
                    if (Print_GJ.entries[ImageIndex].Substring(0, 7) == "Chart1ˇ")
                    {
                        // Charts are drawn at a fixed height of 60 with the strip length JingXiang
                        // as the width.
                        DgvGJ.Draw(e.Graphics, Convert.FromBase64String(Print_GJ.entries[ImageIndex].Substring(7)), JingXiang, 20, 15 - 210 * GaoduChanged, "", PrintSetup.PaperName, 60);
                    }
                    else e.Graphics.DrawImage(Dgv.Base64ToBitmap(Print_GJ.entries[ImageIndex]), 15, 15 - 210 * GaoduChanged, JingXiang - 40, ImageHigh - 50);

                    //判断图片留白的位置要不要写标题
                    if (ImageHigh < 250 || GaoduChanged > (ImageHigh - 10) / 210 - 1)  //图片太小还是留白的A5页
                    {
                        HeadSize = e.Graphics.MeasureString(Print_GJ.captions[ImageIndex], HeadFont);
                        // A caption position above 15 is clamped to 15, so it never goes off the
                        // top of the slice.
                        float captionY = (ImageHigh - 30 - 210 * GaoduChanged);
                        e.Graphics.DrawString(Print_GJ.captions[ImageIndex], HeadFont, solidBrush, (JingXiang / 2 - HeadSize.Width / 2), (captionY < 15.0f ? 15.0f : captionY));

                    }
                }
                catch (Exception ex) { MessageBox.Show(ex.Message + "\r\n" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + System.Reflection.MethodBase.GetCurrentMethod().Name); }


            }


            //每页增大留白，图片越大，循环次数越少，留白次数越少。
            if (ImageHigh < 250 || GaoduChanged > (ImageHigh - 10) / 210 - 1)
            {
                // This is the same test that placed the caption, so the caption and the move to
                // the next image always happen on the same page.
                ImageIndex += 1;
                GaoduChanged = 0;
            }

            else GaoduChanged += 1;

            if (ImageIndex < Print_GJ.entries.Count)
            {
                //另一张图片的大小

                SetParameters(ImageIndex, e);  //设置打印页边距
                // The paper size for the next page is set through e.PageSettings before
                // HasMorePages is set, so each image gets a strip of its own length.
                e.HasMorePages = true;

            }
            else
            {
                isPrint = true;
                ImageIndex = 0;
                currentPage = 1;
                // The default page settings go back to the first entry's size, so a repeat print
                // starts with correct paper.
                SetParameters(0, null);       //最后打印一个A4纸

                e.HasMorePages = false;
            }

        }




        #region ****读取窗口中的设计****
        /// <summary>
        /// Measures the entry and sets JingXiang and ImageHigh, then sets the paper: one side is
        /// fixed at 236 and the other follows the image length. With evt it changes the next page
        /// of the running job; without it, printDocument's defaults.
        /// </summary>
        private void SetParameters(Int32 index, PrintPageEventArgs evt = null)  //取得图片的参数，以便根据图片大小。
        {
            if (Print_GJ.entries[ImageIndex].Substring(0, 7) == "Chart1ˇ")
            {
                // Only the returned size is used here; the width gets a margin of 70 and the
                // height a margin of 50.
                int[] size = DgvGJ.Draw(null, Convert.FromBase64String(Print_GJ.entries[ImageIndex].Substring(7)), 0, 0, 0, "", PrintSetup.PaperName, 60);
                JingXiang = size[0] + 70;
                ImageHigh = size[1] + 50;
            }
            else
            {
                // A bitmap 600 × 300 gives JingXiang 650 and ImageHigh 350.
                JingXiang = Dgv.Base64ToBitmap(Print_GJ.entries[index]).Width + 50;
                ImageHigh = Dgv.Base64ToBitmap(Print_GJ.entries[index]).Height + 50;
            }

            // For vertical paper JingXiang becomes the paper height; otherwise it is the width,
            // with 236 on the other side.
            if (PrintSetup.PaperVertical)     //竖向
            {
                if (evt != null) evt.PageSettings.PaperSize = new PaperSize("List1", 236, JingXiang);
                else printDocument.DefaultPageSettings.PaperSize = new PaperSize("List1", 236, JingXiang);
            }
            else
            {

                if (evt != null) evt.PageSettings.PaperSize = new PaperSize("List1", JingXiang, 236);
                else printDocument.DefaultPageSettings.PaperSize = new PaperSize("List1", JingXiang, 236);
            }
        }
        #endregion
        public Print_ColumnPictures()
        {
            if (HeadFont == null) HeadFont = new Font("宋体", 12, FontStyle.Regular);

            ImageIndex = 0;
            GaoduChanged = 0;
            // Starting strip values until SetParameters measures the first entry.
            JingXiang = 400;
            ImageHigh = 236;
        }
    }

    /// <summary>
    /// Draws a DataGridView as a table; fonts, column widths and orientation are computed once in
    /// ExtractData, and DocumentPrintPage then prints rows from RowIndex on each page.
    /// </summary>
    public class Print_Dgv : Print_Base
    {
        public DataGridView dgv;
        public string BiaoTi;
        public string RiQi;
        public string BeiZhu;
        public Font BiaoTiFont;
        public Font HeadFont;
        public Font DgvFont;
        /// <summary>
        /// One font per column, falling back to DgvFont where the column has no font of its own.
        /// </summary>
        private Font[] ColumnFonts;
        /// <summary>
        /// Printed column widths after scaling; their sum is kept in dgvWidtTotal.
        /// </summary>
        private Int32[] ColumnWidth;
        private Int32 dgvWidtTotal;
        private Int32 RowIndex; //记录当前要打印到的ROW索引
        private Pen pen;
        private Pen penGrey;
        private Pen penBlue;
        private Pen penRed;
        private Rectangle recBounds;
        /// <summary>
        /// ExtractData must run before DocumentPrintPage, since the per-page code reads
        /// ColumnWidth, ColumnFonts, pen and dgvWidtTotal set here.
        /// </summary>
        public override void ExtractData()
        {

            #region ****打印设置****
            if (BiaoTiFont == null) BiaoTiFont = new Font("宋体", 18, FontStyle.Bold);  //标题字体
            if (HeadFont == null) HeadFont = dgv.ColumnHeadersDefaultCellStyle.Font;
            if (DgvFont == null) DgvFont = dgv.DefaultCellStyle.Font;

            pen = new Pen(ColorTranslator.FromHtml(PrintSetup.BorderColor), 0.5f);//边框颜色和线粗细

            strFormat.Alignment = StringAlignment.Center; //将此 StringFormat 对象的水平对齐方式设置为居中 
            strFormat.LineAlignment = StringAlignment.Center;//将此 StringFormat 对象的垂直对齐方式设置为居中。
            strFormat.Trimming = StringTrimming.EllipsisCharacter; //指示如果一行文本延伸过一个格式化矩形的边缘，则对其标记省略号并修剪。在这种情况下，将在最接近的单词边界对文本进行裁剪。


            // The document name is the title cut to at most 15 characters.
            documentName = BiaoTi.Substring(0, Math.Min(15, BiaoTi.Length));


            // 827 × 1169 hundredths of an inch is A4 portrait; any other base size is overwritten
            // with it.
            if (paperWidth != 827 || paperHeigh != 1169)
            {
                printDocument.DefaultPageSettings.PaperSize.Width = 827;
                printDocument.DefaultPageSettings.PaperSize.Height = 1169;
            }
            #endregion

            #region ****设置列宽****
            ColumnWidth = new Int32[dgv.Columns.Count];
            ColumnFonts = new Font[dgv.Columns.Count];


            if (category == "50028") dgv.Columns[0].DefaultCellStyle.Font = new Font("微软雅黑", 12, FontStyle.Regular);  //姓名字体

            float printScale;
            for (int i = 0; i < dgv.Columns.Count; i++)   //循环取得列宽
            {
                // For category "40013" the num2 column is fixed at 255 wide whatever its on-screen
                // width.
                if (category == "40013" && dgv.Columns[i].Name == "num2") ColumnWidth[i] = 255;
                else ColumnWidth[i] = dgv.Columns[i].Width;

                dgvWidtTotal += ColumnWidth[i];
                ColumnFonts[i] = dgv.Columns[i].DefaultCellStyle.Font != null ? dgv.Columns[i].DefaultCellStyle.Font : DgvFont;  //如果本字段不设置打印的字体，那么将全部打印成默认的字体

            }
            // Tables narrower than 750 print unscaled in portrait; wider ones are scaled to a
            // total of 1050 in landscape. For a 700 total, paperLeft ≈ (827 − 700) / 2 ≈ 63. For a
            // 1400 total, scale 0.75 gives 1050 and paperLeft ≈ (1169 − 1050) / 2 ≈ 59.
            printScale = 1.0f;
            if (dgvWidtTotal < 750)   //根据打印的总列宽，用以确定A4打印的方向
            {
                printDocument.DefaultPageSettings.Landscape = false;
                paperLeft = Dgv.Round(827.0f - dgvWidtTotal * printScale, 1) / 2;//竖向打印
            }
            else
            {
                printScale = 1050.0f / dgvWidtTotal;
                printDocument.DefaultPageSettings.Landscape = true;
                paperLeft = Dgv.Round(1169.0f - dgvWidtTotal * printScale, 1) / 2;
            }
            // Widths are rounded one by one after scaling, so the total is rebuilt from the
            // rounded values, which are exactly what the rows draw.
            dgvWidtTotal = 0;  //清空后统计每一列的宽度，用以下一步累标准计每一列的打印宽度
            for (int j = 0; j < ColumnWidth.Length; j++)
            {
                ColumnWidth[j] = Dgv.Round(ColumnWidth[j] * printScale, 1);
                dgvWidtTotal += ColumnWidth[j];
            }
            #endregion
        }
        /// <summary>
        /// Each page repeats the header row and fills rows until the bottom margin is reached. The
        /// title and date appear only when RowIndex is 0.
        /// </summary>
        public override void DocumentPrintPage(Object sender, PrintPageEventArgs e)
        {
            #region ****表格数据打印****
            if (isPrint)
            {
                // The shift by the hardware margins is applied only after the first full print has
                // set isPrint.
                if (moveLeft_ > 0) e.Graphics.TranslateTransform(-moveLeft_, -moveTop_);
            }
            int recordX = paperLeft;            //页头左侧
            int recordY = paperTop + 10;
            int rowHeight;
            #region ****表头****
            if (RowIndex == 0)  //首页有标题日期等,第一行写标题日期和备注
            {
                e.Graphics.DrawString(BiaoTi, BiaoTiFont, solidBrush, new Point(e.PageBounds.Width / 2, recordY + 10), strFormat);
                // The date is drawn about 100 to the left of the table's right edge, and only when
                // it is longer than one character.
                if (RiQi.Length > 1) e.Graphics.DrawString(RiQi, DgvFont, solidBrush, new Point((dgvWidtTotal + recordX - 100), recordY + 15), strFormat);
                recordY += Dgv.Round(BiaoTiFont.Size + 5, 1);
            }

            // Header height is the larger of the grid's header height and the first row's height,
            // so a taller first row widens the header too.
            rowHeight = (category == "50028") ? 30 : Math.Max(dgv.ColumnHeadersHeight, dgv.Rows[RowIndex].Height);   //如果是姓名表格要先写打印的标准高度，否则默认的行高自动获取
            #region ****画表头****
            e.Graphics.DrawLine(pen, recordX, recordY, recordX, recordY + rowHeight);//左侧第一条表头的边线的竖线
            for (int i = 0; i <= dgv.Columns.Count - 1; i++)
            {
                e.Graphics.DrawLine(pen, recordX, recordY, recordX + ColumnWidth[i], recordY);//表头的上横线
                e.Graphics.DrawLine(pen, recordX + ColumnWidth[i], recordY, recordX + ColumnWidth[i], recordY + rowHeight);//每栏的竖线
                // The text box is shifted down 5 but keeps the grid header height, so its text may
                // sit slightly lower than the drawn cell.
                recBounds = new Rectangle(recordX, recordY + 5, ColumnWidth[i], dgv.ColumnHeadersHeight);//每一列表头的大小限制
                // Headers matching these words are drawn at 90% of the header font size.
                if (Regex.IsMatch(dgv.Columns[i].HeaderText, "主券|赠送券|号码|串号|生肖"))
                    using (Font font = new Font(HeadFont.Name, HeadFont.Size * 0.9f, FontStyle.Regular)) e.Graphics.DrawString(dgv.Columns[i].HeaderText, font, solidBrush, recBounds, strFormat);//表头的名字
                else e.Graphics.DrawString(dgv.Columns[i].HeaderText, HeadFont, solidBrush, recBounds, strFormat);//表头的名字

                recordX += ColumnWidth[i];   //下一个表头宽度
            }
            #endregion
            #endregion

            recordY += rowHeight;
            // rowHeight here is the height of the row just drawn, so the space check assumes the
            // next row is no taller. Rows run only up to index RowCount − 2, so index RowCount − 1
            // is never printed.
            while (recordY < e.PageBounds.Height - (intBottom + rowHeight) && RowIndex < dgv.RowCount - 1)  //打印内容
            {

                recordX = paperLeft; //每循环一次列表回归到一开始的位置
                // For category "50028" every body row is 35 high, whatever the grid rows' heights.
                rowHeight = (category == "50028") ? 35 : dgv.Rows[RowIndex].Height;//如果是姓名表格要先写打印的标准高度，否则默认的行高自动获取

                #region ****画表格内容****
                e.Graphics.DrawLine(pen, recordX, recordY, recordX, recordY + rowHeight);//画左侧第一条表格的边线的竖线
                for (int j = 0; j <= dgv.Columns.Count - 1; j++)
                {
                    #region ****先绘制矩形框****
                    e.Graphics.DrawLine(pen, recordX, recordY, recordX + ColumnWidth[j], recordY);
                    e.Graphics.DrawLine(pen, recordX + ColumnWidth[j], recordY, recordX + ColumnWidth[j], recordY + rowHeight);
                    #endregion

                    // Empty or null cells keep their borders but get no text.
                    if ((dgv[j, RowIndex].Value?.ToString() ?? "") != "")  //有内容才写入字符（单元格内容不为空）
                    {
                        #region ****画进度条****
                        bool SpecialColumn = false;  //特殊列：号码串号
                        // In category "40013" the num1 column becomes a bar diagram only when num2
                        // is longer than 3 characters and num3 is not "(new)".
                        if (category == "40013" && dgv.Columns[j].Name == "num1") SpecialColumn = ((dgv["num2", RowIndex].Value?.ToString() ?? "").Length > 3) && ((dgv["num3", RowIndex].Value?.ToString() ?? "") != "(新)");
                        if (SpecialColumn)
                        {
                            // The total length comes from t_eprice and is scaled by bili: 1/40, or
                            // 1/50 above 9000. So 8000 draws 200 units and 10000 draws 200 units.
                            int totalLength = Dgv.TextToInt(dgv["t_eprice", RowIndex].Value); //总长度
                            int drawnLength = 0;  //记录总共画了几格
                            // The bar starts 5 or 12 into the cell, depending on the same 9000
                            // threshold.
                            int lxMove_R = recordX + ((totalLength > 9000) ? 5 : 12);
                            int tagHight = recordY + 26;
                            int hy = 0;//控制每个标签名称是否要上下分行
                            float bili = 40.0f;  //绘图比例
                            if (totalLength > 9000) bili = 50.0f;
                            totalLength = Dgv.Round((totalLength / bili), 1);//前景画笔长度  本例使用全长的1/bili  进行绘图

                            // tagNameLength is read with ToString() without a null check, unlike
                            // the other cells read in this block.
                            string strTT = dgv["tagNameLength", RowIndex].Value.ToString();


                            //割段（一段一段），每一Splice是一个零件的相关信息，采用“零件名称*长度”格式，多个逐个用+号隔开。
                            string[] T_Name = strTT.Split(new Char[] { '+' });
                            // Each "+" piece is "value*count". For "1200*2" at bili 40, two
                            // 30-unit grey segments are drawn (each shortened by 3 to leave a
                            // gap), so the piece spans 60 units.
                            for (int jt = 0; jt < T_Name.Length; jt++)
                            {
                                int twidth = 0;
                                string[] subSplice = T_Name[jt].Split(new Char[] { '*' });
                                int K_Num = 1;
                                // Without "*count", the piece is drawn once.
                                if (subSplice.Length > 1) K_Num = Dgv.TextToInt(subSplice[1]);  //第二个是个数，默认为1个
                                for (int jk = 0; jk < K_Num; jk++)  //减少多个字符的中间写字符串的次数
                                {
                                    int thisTWidth = Dgv.Round(Dgv.TextToInt(subSplice[0]) / bili, 1);//前景画笔长度  本例使用全长的1/bili
                                    e.Graphics.DrawLine(penGrey, lxMove_R + twidth, tagHight, (lxMove_R + twidth + thisTWidth) - 3, tagHight);
                                    twidth += thisTWidth;
                                }

                                // The label is the raw piece text, centred over its span. It uses
                                // size 10 when the span is worth more than 3000 (twidth × bili),
                                // otherwise 9, and moves up 6 on odd hy values.
                                using (Font font = new Font("黑体", twidth * bili > 3000 ? 10 : 9)) e.Graphics.DrawString(T_Name[jt], font, solidBrush, lxMove_R + twidth / 2, tagHight - 9 - 6 * (hy % 2), strFormat);
                                // Only pieces worth under 1300 advance hy, so neighbouring short
                                // labels alternate height and do not overlap.
                                if (twidth * bili < 1300) hy += 1;
                                drawnLength += twidth;
                                lxMove_R += twidth;
                            }

                            // The tail covers whatever total length the parts did not use (totalLength -
                            // drawnLength); if the parts exceed the total, the tail runs backwards.
                            if (dgv["tagStatus", RowIndex].Value != null) e.Graphics.DrawLine(penBlue, lxMove_R, tagHight, (lxMove_R + totalLength - drawnLength + 2), tagHight);//画前景画笔 （零件长度）
                            if (dgv["sarmName", RowIndex].Value != null) e.Graphics.DrawLine(penRed, lxMove_R, tagHight, (lxMove_R + totalLength - drawnLength + 2), tagHight);//画前景画笔 （零件长度）
                        }
                        #endregion
                        else   //默认情况都打印数据
                        {
                            recBounds = new Rectangle(recordX, recordY, ColumnWidth[j], rowHeight);
                            // Cell text under these headers shrinks to 90% of the column font
                            // size, as the header does.
                            if (Regex.IsMatch(dgv.Columns[j].HeaderText, "主券|赠送券|号码|串号|异常原因"))
                                using (Font font = new Font(ColumnFonts[j].Name, ColumnFonts[j].Size * 0.9f, FontStyle.Regular)) e.Graphics.DrawString(dgv[j, RowIndex].Value.ToString(), font, solidBrush, recBounds, strFormat);
                            else e.Graphics.DrawString(dgv[j, RowIndex].Value.ToString(), ColumnFonts[j], solidBrush, recBounds, strFormat);
                        }


                    }
                    recordX += ColumnWidth[j];





                }
                #endregion

                recordY += rowHeight;
                RowIndex += 1;
            }
            //最后一行关闭边框
            e.Graphics.DrawLine(pen, paperLeft, recordY, recordX, recordY);



            // HasMorePages stays true while rows remain; the remark (BeiZhu) is written only on
            // the last page.
            if (RowIndex < dgv.RowCount - 1)
            {
                e.HasMorePages = true;
            }
            else
            {
                if (BeiZhu.Length > 1) e.Graphics.DrawString(BeiZhu, DgvFont, solidBrush, paperLeft + 10, recordY + 10);//写备注
                isPrint = true;
                // RowIndex is reset, so the next print starts again with the title page.
                RowIndex = 0;
                e.HasMorePages = false;
            }




            #endregion

        }
        /// <summary>
        /// The three pens are 5 wide for the bar diagrams; pen, the table border pen, is created in
        /// ExtractData from PrintSetup.BorderColor.
        /// </summary>
        public Print_Dgv()
        {
            BiaoTi = "";
            RiQi = "";
            BeiZhu = "";
            penGrey = new Pen(Color.DarkGray, 5);
            penBlue = new Pen(Color.Blue, 5);
            penRed = new Pen(Color.Red, 5);

            dgvWidtTotal = 0;
            RowIndex = 0;
        }
    }
}
