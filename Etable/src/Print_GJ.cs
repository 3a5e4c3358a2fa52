using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using liaopai;

namespace Etable
{
    /// <summary>
    /// Print of a component table: the title parts from its FileTree, header and footer, pages, and the cover
    /// drawn from the statistics table dgv3. Printed on its own it prints the cover.
    /// </summary>
    public class Print_GJ : Print_Base
    {
        /// <summary>
        /// 封面统计表
        /// </summary>
        public static DataGridView dgv3;
        /// <summary>
        /// 卡片模板的元素（LaPai_*）
        /// </summary>
        public static ArrayList Fm_list;
        /// <summary>
        /// 卡片模板的尺寸
        /// </summary>
        public static LaPai_Size Lp_xy;
        /// <summary>
        /// 打印的图片（Base64，或 "Chart1ˇ" + Base64 图形数据）；目录打印时为各行文字
        /// </summary>
        public static List<string> entries = new List<string>();
        /// <summary>
        /// 图片标题；目录打印时为右侧文字
        /// </summary>
        public static List<string> captions = new List<string>();
        /// <summary>
        /// 图片高度
        /// </summary>
        public static List<int> heights = new List<int>();

        /// <summary>
        /// 单号、联次（部位）、品名（构件）、工程、项目名称
        /// </summary>
        public string B_dh = "", B_lc = "", B_lb = "", B_bh = "", B_xmmc = "";
        /// <summary>
        /// 表头：标题、单号标签、部位标签
        /// </summary>
        public string _bt = "", _dh = "", _bw = "";
        /// <summary>
        /// 页脚签名标签
        /// </summary>
        public string shy = "", fyy = "";
        /// <summary>
        /// 签名图片（null = 无）
        /// </summary>
        public Image shyqm = null, fyyqm = null;
        public int intLeft, intRight;
        public Pen pen;
        /// <summary>
        /// 卡片矩形框
        /// </summary>
        public Pen pen_x;
        /// <summary>
        /// 印证文件水印
        /// </summary>
        public bool isStamp = false;
        public string tmpFont = "宋体";
        /// <summary>
        /// 简图宽度
        /// </summary>
        public int jtuW;
        /// <summary>
        /// -1 = 一次打印的开始（先打封面）
        /// </summary>
        public int currentPage = -1;
        public int pageCount = 0;
        public List<PrintData> printDatas;

        public Print_GJ()
        {
            Color color = ColorTranslator.FromHtml(PrintSetup.BorderColor);
            pen = new Pen(color, 0.5f);
            pen_x = new Pen(color, 1f);
            // The shape column (筋简图) of the component table, 190 wide unless set otherwise.
            jtuW = DgvGJ.columnProps != null && DgvGJ.columnProps.Count > (int)列名.筋简图 ? DgvGJ.columnProps[(int)列名.筋简图].Width : 190;
            intLeft = paperLeft;
            intRight = paperWidth - paperRight;
        }

        ///<summary>
        ///提取打印数据：封面
        ///</summary>
        public override void ExtractData()
        {
            GetTitle();
            GetHeaderFoote();
        }

        ///<summary>
        ///打印封面
        ///</summary>
        public override void DocumentPrintPage(object sender, PrintPageEventArgs e)
        {
            if (isPrint && moveLeft_ > 0) e.Graphics.TranslateTransform(-moveLeft_, -moveTop_);
            DrawCustomCover(e.Graphics);
            e.HasMorePages = false;
            SetHardMargin();
            isPrint = true;
        }

        /// <summary>
        /// 标题：FileTree 的第一段为工程，最后一段为构件，其间为部位；单号为表的编号
        /// </summary>
        public void GetTitle()
        {
            E_Table et = dgv1.e_Table;
            string[] parts = et.FileTree.Split(new string[] { "》", "_", "\\", "/" }, StringSplitOptions.RemoveEmptyEntries);
            B_bh = parts.Length > 0 ? parts[0] : "";
            B_lb = parts.Length > 1 ? parts[parts.Length - 1] : "";
            B_lc = parts.Length > 2 ? string.Join("-", parts, 1, parts.Length - 2) : "";
            B_dh = et.TableOrderID;
            B_xmmc = et.ProjectName.Length > 0 ? et.ProjectName : B_bh;
            documentName = (B_dh + " " + B_lb).Trim();
        }

        /// <summary>
        /// 页眉页脚的文字
        /// </summary>
        public void GetHeaderFoote()
        {
            if (Table.setup.English)
            {
                _bt = "Rebar Schedule";
                _dh = "No.: ";
                _bw = "Part: ";
                shy = "Checked by:";
                fyy = "Made by:";
            }
            else if (Table.setup.FanTi)
            {
                _bt = "鋼筋配料表";
                _dh = "編號: ";
                _bw = "部位: ";
                shy = "審核:";
                fyy = "製表:";
            }
            else
            {
                _bt = "钢筋配料表";
                _dh = "编号: ";
                _bw = "部位: ";
                shy = "审核:";
                fyy = "制表:";
            }
        }

        /// <summary>
        /// 分页之后的页数
        /// </summary>
        public void SetPages()
        {
            pageCount = printDatas.Count;
        }

        /// <summary>
        /// 读取卡片模板（.lpt）
        /// </summary>
        public void OpenFile(string path)
        {
            Fm_list = LaPai_File.Read(path, out Lp_xy);
        }

        /// <summary>
        /// 封面的图像（按纸张大小，每英寸 100 点）
        /// </summary>
        public Bitmap GetCoverBitmap()
        {
            GetTitle();
            GetHeaderFoote();
            Bitmap bitmap = new Bitmap(paperWidth, paperHeigh);
            bitmap.SetResolution(100, 100);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                DrawCustomCover(g);
            }
            return bitmap;
        }

        /// <summary>
        /// 封面：标题、分割线、工程与构件、统计表 dgv3、异径套筒、落款
        /// </summary>
        public void DrawCustomCover(Graphics g)
        {
            int left = paperLeft + 40;
            int right = paperWidth - paperRight - 40;
            int x1 = paperWidth / 2;
            int bottom = paperHeigh - paperBottom;
            StringFormat center = new StringFormat { Alignment = StringAlignment.Center };
            StringFormat far = new StringFormat { Alignment = StringAlignment.Far };

            int y = paperTop + 100;
            g.DrawString(PrintSetup.Title, new Font("宋体", 26, FontStyle.Bold), solidBrush, x1, y, center);
            y += 70;
            g.DrawLine(pen, left, y, right, y);
            g.DrawString(PrintSetup.Separator, new Font("宋体", 9), solidBrush, right, y + 4, far);
            y += 50;

            Font font = new Font("宋体", 14);
            if (B_bh.Length > 0)
            {
                g.DrawString((Table.setup.English ? "Project name: " : (Table.setup.FanTi ? "項目名稱: " : "工程名称: ")) + B_bh, font, solidBrush, left + 40, y);
                y += 35;
            }
            g.DrawString(_dh + B_dh, font, solidBrush, left + 40, y);
            y += 35;
            g.DrawString(_bw + B_lc + " 单位> " + B_lb, font, solidBrush, left + 40, y);
            y += 60;

            if (dgv3 != null) y = DrawCoverTable(g, left, right, y, bottom - 120);

            if (Table.setup.NotAlikeDiamBushing != null)
            {
                Font small = new Font("宋体", 10.5f);
                int w = (right - left) / 4;
                foreach (string[] items in Table.setup.NotAlikeDiamBushing)
                {
                    if (y + 25 > bottom - 120) break;
                    for (int i = 0; i < items.Length && i < 4; i++) g.DrawString(items[i], small, solidBrush, left + w * i, y);
                    y += 25;
                }
            }

            if (PrintSetup.PrintCover2)
            {
                string[] lines = PrintSetup.CompanyInfo.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
                int yy = bottom - 60 - 25 * lines.Length;
                foreach (string line in lines)
                {
                    g.DrawString(line, font, solidBrush, right, yy, far);
                    yy += 25;
                }
                g.DrawString(time.Trim(), font, solidBrush, right, yy, far);
            }
            g.DrawString(PrintSetup.Foote.Trim(), new Font("宋体", 12), solidBrush, x1, bottom - 20, center);
        }

        /// <summary>
        /// 封面统计表：表头行和各行，列宽按 dgv3 的列宽占满 left..right，画到 limit 为止
        /// </summary>
        int DrawCoverTable(Graphics g, int left, int right, int y, int limit)
        {
            List<DataGridViewColumn> cols = new List<DataGridViewColumn>();
            int total = 0;
            foreach (DataGridViewColumn c in dgv3.Columns)
            {
                if (!c.Visible) continue;
                cols.Add(c);
                total += c.Width;
            }
            if (cols.Count == 0) return y;
            int[] x = new int[cols.Count + 1];
            x[0] = left;
            int sum = 0;
            for (int i = 0; i < cols.Count; i++)
            {
                sum += cols[i].Width;
                x[i + 1] = left + (int)((long)(right - left) * sum / total);
            }

            Font head = dgv3.ColumnHeadersDefaultCellStyle.Font ?? new Font("宋体", 12);
            Font body = new Font("宋体", 10.5f);
            int top = y;
            int h = 32;
            g.DrawLine(pen, left, y, right, y);
            for (int i = 0; i < cols.Count; i++)
                g.DrawString(cols[i].HeaderText, head, solidBrush, new RectangleF(x[i], y, x[i + 1] - x[i], h), strFormat);
            y += h;
            g.DrawLine(pen, left, y, right, y);
            h = 28;
            foreach (DataGridViewRow row in dgv3.Rows)
            {
                if (row.IsNewRow || !row.Visible) continue;
                if (y + h > limit) break;
                for (int i = 0; i < cols.Count; i++)
                    g.DrawString(row.Cells[cols[i].Index].Value?.ToString() ?? "", body, solidBrush, new RectangleF(x[i], y, x[i + 1] - x[i], h), strFormat);
                y += h;
                g.DrawLine(pen, left, y, right, y);
            }
            for (int i = 0; i <= cols.Count; i++) g.DrawLine(pen, x[i], top, x[i], y);
            return y + 20;
        }
    }
}
