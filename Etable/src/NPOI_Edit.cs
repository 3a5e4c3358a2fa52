/*
 * Builds .xls workbooks with NPOI and reads .xls and .xlsx files back into DataTables. CreateBook
 * must run first: it makes the workbook in myBook and the cell styles that SetCellStyle later
 * picks by string key. CreateSheet then sets mySheet, and every row, cell, merge, picture and
 * print call writes to that sheet until Save writes the workbook to disk. DataGridViewToExcel and
 * DataTableToExcel lay out a title in row 0, a print time in row 1, headers in row 2, data from
 * row 3 and a closing remark. The static readers and ExcelToImage open their own workbooks and
 * share no state with the instance.
 */
using NPOI.HPSF;
using NPOI.HSSF.Util;
using NPOI.POIFS.FileSystem;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Record.Chart;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;

using System.Windows.Forms;
using System.Drawing;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;

namespace Etable
{
    public class NPOI_Edit
    {
        /// <summary>
        /// Set only by CreateBook; every style, font, sheet and picture is created in this
        /// workbook.
        /// </summary>
        public HSSFWorkbook myBook;
        /// <summary>
        /// The current sheet; each CreateSheet call replaces it, so later writes go to the newest
        /// sheet only.
        /// </summary>
        public ISheet mySheet;
        public ICell myCell;

        /// <summary>
        /// Created once per workbook by CreateBook and chosen by key in SetCellStyle; they belong
        /// to myBook and cannot be reused with another workbook.
        /// </summary>
        ICellStyle Title_Set, Title2_Set, Title3_Set, English11_Set, English12_Set, English12n_Set, English14_Set, General_Set,
             English20_Set, English10_Set, English12Nb_Set, Left12_Set, Zwc1_Set;

        /// <summary>
        /// constructor
        /// </summary>
        public NPOI_Edit()
        {
        }

        /// <summary>
        /// 坐标行列从0开始
        /// </summary>
        public void CreateBook()
        {
            // Each call starts a fresh workbook and rebuilds every style, so a new workbook always
            // gets its own style objects.
            myBook = new HSSFWorkbook();
            // Arguments are font name, point size, bold, horizontal and vertical alignment, wrap
            // and border; for example this gives 14-point bold centred wrapped text with no
            // border.
            Title2_Set = CreateCellStyle("宋体", 14, true, HorizontalAlignment.Center, VerticalAlignment.Center, true, BorderStyle.None);//加粗标题
            Title3_Set = CreateCellStyle("宋体", 20, true, HorizontalAlignment.Center, VerticalAlignment.Center, true, BorderStyle.None);//加粗大标题
            Title_Set = CreateCellStyle("宋体", 10, false, HorizontalAlignment.Center, VerticalAlignment.Center, true, BorderStyle.Thin);//标准格式
            General_Set = CreateCellStyle("宋体", 12, false, HorizontalAlignment.Center, VerticalAlignment.Center, true, BorderStyle.Thin);//General
            English11_Set = CreateCellStyle("宋体", 12, false, HorizontalAlignment.Center, VerticalAlignment.Center, true, BorderStyle.Thin);//标准格式
            English12_Set = CreateCellStyle("宋体", 14, false, HorizontalAlignment.Center, VerticalAlignment.Center, true, BorderStyle.Thin);//标准格式
            English12n_Set = CreateCellStyle("宋体", 12, false, HorizontalAlignment.Center, VerticalAlignment.Center, true, BorderStyle.Thin);//标准格式
            English20_Set = CreateCellStyle("宋体", 12, false, HorizontalAlignment.Center, VerticalAlignment.Center, true, BorderStyle.Thin);//标准格式
            English12Nb_Set = CreateCellStyle("宋体", 12, false, HorizontalAlignment.Left, VerticalAlignment.Center, false, BorderStyle.None);//左对齐无边框
            Zwc1_Set = CreateCellStyle("宋体", 12, false, HorizontalAlignment.Left, VerticalAlignment.Center, true, BorderStyle.None);//左对齐无边框,换行
            Left12_Set = CreateCellStyle("宋体", 12, false, HorizontalAlignment.Right, VerticalAlignment.Center, false, BorderStyle.None);//右对齐无边框
            English10_Set = CreateCellStyle("宋体", 14, false, HorizontalAlignment.Left, VerticalAlignment.Center, false, BorderStyle.None);//左对齐无边框
            // The empty font name makes CreateCellStyle skip the font, alignment and wrap
            // settings, so this style sets only the thin borders.
            English14_Set = CreateCellStyle("", 12, false, HorizontalAlignment.Center, VerticalAlignment.Center, true, BorderStyle.Thin);//只有边框
        }

        /// <summary>
        /// 坐标行列从0开始
        /// </summary>
        /// <param name="sheetName"></param>
        public void CreateSheet(string sheetName)
        {
            // Needs CreateBook first, since myBook is null until then.
            mySheet = myBook.CreateSheet(sheetName);
        }

        /// <summary>
        /// 从0开始
        /// </summary>
        public IRow CreateRow(int row, int rowHeight)
        {
            // Row height is stored in twentieths of a point, so rowHeight is taken in points: 30
            // becomes 600. Values above 1638 go past the short range.
            IRow thisRow = mySheet.CreateRow(row);
            thisRow.Height = (short)(rowHeight * 20);
            return thisRow;
        }

        /// <summary>
        /// 行列值从0开始
        /// </summary>
        public IRow SetCellValue(int row, int column, string value, int rowHeight, string sty)
        {
            // Creates the row at this index, so it should not be used to add a cell to a row that
            // already holds other cells.
            IRow thisRow = mySheet.CreateRow(row);
            thisRow.Height = (short)(rowHeight * 20);
            ICell thisCell = thisRow.CreateCell(column);
            // Only "English12" writes a number here, so its value must parse as a double; an empty
            // string throws FormatException, unlike the IRow overload below, which skips empty
            // values.
            if (sty == "English12") thisCell.SetCellValue(double.Parse(value));
            else thisCell.SetCellValue(value);
            SetCellStyle(thisCell, sty);
            return thisRow;
        }

        public void SetCellValue(IRow myRow, int column, string value, string sty)
        {
            // An empty value still gets a styled cell, so borders show on blank table cells.
            ICell thisCell = myRow.CreateCell(column);
            if (value != "")
            {
                // "English12n" and "English12" write the value as a number, so it must parse as
                // one; the grid and table exports pass "English12" only for numeric text.
                if (sty == "English12n" || sty == "English12") thisCell.SetCellValue(double.Parse(value));
                else thisCell.SetCellValue(value);
            }
            SetCellStyle(thisCell, sty);
        }

        public void SetCellValue(int row, int column, string value, string sty)
        {
            // Writes into an existing cell: the row and the cell must already exist, for example
            // from CreateRow and CreateCell, or GetRow or GetCell returns null.
            ICell thisCell = mySheet.GetRow(row).GetCell(column);
            if (value != "")
            {
                // "English12np" writes a number with the left-aligned, borderless English12Nb
                // style; any other key writes the value as text.
                if (sty == "English12np") thisCell.SetCellValue(double.Parse(value));
                else thisCell.SetCellValue(value);
            }
            SetCellStyle(thisCell, sty);
        }

        public void CreateCell(IRow myRow, int column)
        {
            // Gives an empty cell the Zwc1 style: left-aligned, wrapping, no border.
            ICell thisCell = myRow.CreateCell(column);
            SetCellStyle(thisCell, "Zwc1");
        }

        private void SetCellStyle(ICell thisCell, string sty)
        {
            // "biaoti" maps to Title_Set, the 10-point bordered style, not to the bold Title2 or
            // Title3. An empty key counts as "General". A key with no branch, such as "Right",
            // leaves the cell with the style it was created with.
            if (sty == "biaoti") thisCell.CellStyle = Title_Set;
            else if (sty == "General" || sty == "") thisCell.CellStyle = General_Set;
            else if (sty == "English11") thisCell.CellStyle = English11_Set;
            else if (sty == "English12") thisCell.CellStyle = English12_Set;
            else if (sty == "English12n") thisCell.CellStyle = English12n_Set;
            else if (sty == "English14") thisCell.CellStyle = English14_Set;
            else if (sty == "English12np") thisCell.CellStyle = English12Nb_Set;
            else if (sty == "Zwc1") thisCell.CellStyle = Zwc1_Set;
            else if (sty == "English10") thisCell.CellStyle = English10_Set;
            else if (sty == "Left12") thisCell.CellStyle = Left12_Set;
            else if (sty == "English20") thisCell.CellStyle = English20_Set;
            else if (sty == "Title2") thisCell.CellStyle = Title2_Set;
            else if (sty == "Title3") thisCell.CellStyle = Title3_Set;
        }

        /// <summary>
        /// 从0开始
        /// </summary>
        public void MergedCells(int sRow, int eRow, int sCol, int eCol)
        {
            // Arguments are start row, end row, start column, end column, all inclusive; for
            // example (0, 0, 0, 4) joins A1 to E1.
            mySheet.AddMergedRegion(new CellRangeAddress(sRow, eRow, sCol, eCol));
        }

        /// <summary>
        /// Places a picture over the cell range from (col1, row1) to (col2, row2); dx1, dy1, dx2
        /// and dy2 are offsets inside those corner cells, in HSSF anchor units of 0 to 1023 across
        /// and 0 to 255 down. Returns false and shows a message box on any exception.
        /// </summary>
        public bool AddPieChart(Image image, int dx1, int dy1, int dx2, int dy2, int col1, int row1, int col2, int row2)
        {
            try
            {
                int index = 0;
                //将图片读到MemoryStream对象里
                using (MemoryStream ms = new MemoryStream())
                {
                    // The picture is always stored as PNG, whatever format the Image came from.
                    image.Save(ms, System.Drawing.Imaging.ImageFormat.Png);

                    byte[] bytes = new byte[ms.Length];
                    // Save leaves the stream position at the end, so it is rewound before the
                    // bytes are copied out.
                    ms.Seek(0, SeekOrigin.Begin);
                    ms.Read(bytes, 0, bytes.Length);
                    // AddPicture returns the workbook's picture index, which CreatePicture below
                    // needs to link the anchor to the stored bytes.
                    index = myBook.AddPicture(bytes, PictureType.PNG);
                }

                //NPOI中，正是通过HSSFPatriarch类来实现图片的插入
                HSSFPatriarch patriarch = (HSSFPatriarch)mySheet.CreateDrawingPatriarch();
                //前四个参数是图片在单元格的位置偏移量，是为了将图片显示在单元格的中间
                HSSFClientAnchor anchor = new HSSFClientAnchor(dx1, dy1, dx2, dy2, col1, row1, col2, row2);
                //生成图片
                HSSFPicture pict = (HSSFPicture)patriarch.CreatePicture(anchor, index);
            }
            catch (Exception ex)
            {
                // The message names row1 minus 2, so an anchor starting at row 5 reports row 3.
                System.Windows.Forms.MessageBox.Show("请检查第" + (row1 - 2).ToString() + "行是否有问题。\r" + ex.Message + "\r" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "\t" + MethodBase.GetCurrentMethod().Name);
                return false;
            }
            return true;
        }

        public void Save(string fileName)
        {
            // The folder is the text before the last backslash, so "D:\out\a.xls" gives "D:\out".
            // A name with no backslash makes LastIndexOf return -1 and Substring throw.
            string fPath = fileName.Substring(0, fileName.LastIndexOf('\\'));
            //缺的目录，自动创建
            if (!Directory.Exists(fPath)) Directory.CreateDirectory(fPath);
            // FileMode.Create overwrites any existing file. The stream is closed even if Write
            // throws.
            FileStream newxls = new FileStream(fileName, FileMode.Create);
            try { myBook.Write(newxls); } finally { newxls.Close(); }
        }

        /// <param name="fontN">字体:宋体</param>
        /// <param name="fontZ">字号:12</param>
        /// <param name="Bold">是否加粗:true</param>
        /// <param name="Hali">水平方向:居中</param>
        /// <param name="Vali">垂直方向:居中</param>
        /// <param name="WrapText">文本是否换行</param>
        /// <param name="LineStyle">边框线:单线</param>
        public ICellStyle CreateCellStyle(string fontN, short fontZ, bool Bold, HorizontalAlignment Hali, VerticalAlignment Vali, bool WrapText, BorderStyle LineStyle)
        {
            // Each call adds a new style, and when fontN is set a new font, to myBook, so styles
            // are built once in CreateBook and not per cell.
            ICellStyle ICS = myBook.CreateCellStyle();
            // Borders are set on all four sides together, or on none.
            if (LineStyle != BorderStyle.None)//大于0设置
            {
                ICS.BorderBottom = LineStyle;
                ICS.BorderLeft = LineStyle;
                ICS.BorderRight = LineStyle;
                ICS.BorderTop = LineStyle;
            }
            // Font, alignment, wrap and indent are set only inside this branch, so an empty font
            // name leaves all of them at the workbook defaults.
            if (fontN != "")
            {
                IFont IFnt = myBook.CreateFont();
                IFnt.FontHeightInPoints = fontZ;
                IFnt.FontName = fontN;
                IFnt.IsBold = Bold;
                ICS.Alignment = Hali;
                ICS.VerticalAlignment = Vali;
                ICS.WrapText = WrapText;
                ICS.Indention = 0;//应该是缩进
                ICS.SetFont(IFnt);
            }
            return ICS;
        }

        /// <summary>
        /// 设置文件描述信息XXXInformation（比如：DocumentSummaryInformation、SummaryInformation）
        /// 必须实例化，创建
        /// </summary>
        /// <param name="book"></param>
        public void SetFileBase(HSSFWorkbook book)
        {
            // Replaces both property sets on the given book with fixed values, and stamps the
            // creation time with the local clock when the method runs.
            DocumentSummaryInformation docInfo = PropertySetFactory.CreateDocumentSummaryInformation();
            docInfo.Company = "Sample Studio company"; book.DocumentSummaryInformation = docInfo;
            SummaryInformation sumInfo = PropertySetFactory.CreateSummaryInformation();
            sumInfo.Author = "Sample Studio";//作者
            sumInfo.ApplicationName = "Sample Studio";//如果不设置这个值，默认为Microsoft Excel-XLSX版
            sumInfo.LastAuthor = "Sample Studio";//最后编辑人
            sumInfo.Comments = "备注注意事项。";
            sumInfo.Title = "标题";
            sumInfo.Subject = "This Document";//主题
            sumInfo.CreateDateTime = DateTime.Now;//创建日期
            book.SummaryInformation = sumInfo;
        }

        #region //设置excel的页面、边距等的设置-重载函数

        //未改变参数默认为-1
        public void PrintSetup()
        {
            // Passing -1 for all four range values skips the repeating rows, since the check in the
            // full overload needs Srow + Scol > -2.
            PrintSetup(-1, -1, -1, -1, PaperSize.A4, false, "", "", "");
        }

        /// <summary>
        /// Keeps the caller's margins but passes -1 ranges and empty footer texts, so no rows
        /// repeat and the footer is blank.
        /// </summary>
        public void PrintSetup(PaperSize paperSize, bool landscape, double T, double B, double L, double R, double H, double F)
        {
            PrintSetup(-1, -1, -1, -1, paperSize, landscape, T, B, L, R, H, F, "", "", "");
        }

        /// <summary>
        /// Margins default to 0.5 top, 0.4 bottom, 0.3 left and right, 0.5 header and 0.3 footer,
        /// in inches as SetMargin takes them.
        /// </summary>
        public void PrintSetup(int Srow, int Erow, int Scol, int Ecol, PaperSize paperSize, bool landscape, string Ls, string Cs, string Rs)
        {
            PrintSetup(Srow, Erow, Scol, Ecol, paperSize, landscape, 0.5, 0.4, 0.3, 0.3, 0.5, 0.3, Ls, Cs, Rs);
        }

        /// <summary>
        /// Ls, Cs and Rs go to the left, centre and right footer parts; empty strings leave those
        /// parts blank.
        /// </summary>
        public void PrintSetup(int Srow, int Erow, int Scol, int Ecol, PaperSize paperSize, bool landscape, double T, double B, double L, double R, double H, double F, string Ls, string Cs, string Rs)
        {
            mySheet.DisplayGridlines = false;//隐藏网格线
            // Repeating rows are set when the start row and start column add to more than -2; for
            // example Srow 2 with Scol -1 gives 1, so the range starting at row 2 repeats on each
            // printed page.
            if (Srow + Scol > -2) mySheet.RepeatingRows = new CellRangeAddress(Srow, Erow, Scol, Ecol);//重复打印区域行从0开始
            mySheet.PrintSetup.PaperSize = (short)paperSize;//打印尺寸
            mySheet.PrintSetup.Landscape = landscape;//横向打印
            mySheet.PrintSetup.NoColor = true;//黑白打印
            mySheet.PrintSetup.FitWidth = 100;//宽度100%
            mySheet.PrintSetup.FitHeight = 100;//高度100%
            mySheet.FitToPage = false;//是否缩放至打印区域
            mySheet.SetMargin(MarginType.TopMargin, T);
            mySheet.SetMargin(MarginType.BottomMargin, B);
            mySheet.SetMargin(MarginType.LeftMargin, L);
            mySheet.SetMargin(MarginType.RightMargin, R);
            mySheet.SetMargin(MarginType.HeaderMargin, H);
            mySheet.SetMargin(MarginType.FooterMargin, F);
            mySheet.Footer.Left = Ls;
            mySheet.Footer.Center = Cs;
            mySheet.Footer.Right = Rs;
        }

        #endregion //设置excel的页面、边距等的设置-重载函数

        #region //DataGridView转换Excel-没有对应标题和公式处理

        /// <summary>
        /// DataGridView转换Excel-没有对应标题和公式处理
        /// </summary>
        /// <param name="biaoti">Excel标题名称</param>
        /// <param name="beizhu">Excel备注内容</param>
        /// <param name="ziti">Excel字体名称</param>
        public void DataGridViewToExcel(DataGridView dgv, string biaoti, string beizhu, string ziti)
        {
            // Counts hidden columns so the title merge spans only the visible ones; with 6 columns
            // and 1 hidden, the title covers columns 0 to 4.
            int hideCol = 0, colCount = 0;
            for (int i = 0; i < dgv.ColumnCount; i++)
            {
                if (dgv.Columns[i].Visible == false) hideCol++;
            }
            colCount = dgv.ColumnCount - hideCol;//可见列数
            // Row 0 is the title at 30 points in the "biaoti" style.
            this.SetCellValue(0, 0, biaoti, 30, "biaoti");//标题
            this.MergedCells(0, 0, 0, colCount - 1);
            // The print time goes in the last visible column of row 1. SetCellStyle has no "Right"
            // entry, so this cell keeps its default style.
            this.SetCellValue(1, colCount - 1, "打印时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"), 20, "Right");
            //表头列
            int n = 0;
            // Header row height comes from the grid's header height, taken as points.
            IRow hr = this.CreateRow(2, dgv.ColumnHeadersHeight);
            for (int j = 0; j < dgv.ColumnCount; j++)
            {
                if (dgv.Columns[j].Visible == true)
                {
                    // ziti is passed as a style key to SetCellStyle, such as "English11", not as a
                    // font name.
                    this.SetCellValue(hr, n, dgv.Columns[j].HeaderText, ziti);//dgv.Columns[j].HeaderText是表头值
                    // Grid column width times 35 gives the sheet width in 1/256 character units:
                    // 100 becomes 3500.
                    mySheet.SetColumnWidth(j, dgv.Columns[j].Width * 35);
                }
                // n advances for hidden columns too, so it always equals j: each visible column
                // lands at its grid index, and a hidden one leaves that sheet column empty.
                n = n + 1;
            }
            //dgv数据
            int or = 0;
            // Stops one short of RowCount, so the last grid row is never exported.
            for (int i = 0; i < dgv.RowCount - 1; i++)
            {
                if (dgv.Rows[i].Visible == true)//隐藏行不打印
                {
                    // Data starts at sheet row 3. Because `or` also advances for hidden rows, a
                    // hidden row leaves an empty gap at its position.
                    IRow myRow = this.CreateRow(or + 3, dgv.Rows[i].Height);
                    n = 0;
                    for (int j = 0; j < dgv.ColumnCount; j++)
                    {
                        if (dgv.Columns[j].Visible == true)
                        {
                            string v_text = dgv[j, i].Value?.ToString() ?? "";
                            // Matches unsigned decimals with no leading zeros: "12.5", "0" and
                            // "0.75" become numbers; "007", "-3", "1e5" and "1,000" stay text,
                            // which keeps codes such as "007" from losing their zeros.
                            if (System.Text.RegularExpressions.Regex.IsMatch(v_text, @"^([1-9][0-9]*|0)(\.[0-9]+)?$"))
                                this.SetCellValue(myRow, n, v_text, "English12");
                            else
                                this.SetCellValue(myRow, n, v_text, "Zwc1");
                        }
                        n = n + 1;
                    }
                }
                or = or + 1;
            }
            // `or` ends at RowCount - 1, so with 6 grid rows the data fills rows 3 to 7 and the
            // remark goes in row 8.
            this.SetCellValue(or + 3, 0, beizhu, 20, "Left12");//备注语句
        }

        #endregion //DataGridView转换Excel-没有对应标题和公式处理

        #region //DataTable转换Excel

        /// <summary>
        /// DataTable转换Excel
        /// </summary>
        public void DataTableToExcel(DataTable dt, string[] H_text, int[] coiWidth, int rowHeight, string biaoti, string beizhu, string ziti)
        {
            // H_text and coiWidth must each have at least one entry per DataTable column, since
            // both are indexed by column.
            int colCount = dt.Columns.Count; int rowCount = dt.Rows.Count;
            this.SetCellValue(0, 0, biaoti, 30, "biaoti");//标题
            this.MergedCells(0, 0, 0, colCount - 1);
            this.SetCellValue(1, colCount - 1, "打印时间：" + DateTime.Now.ToString("yyyy年MM月dd日 HH:mm:ss"), 20, "Right");
            IRow hr = this.CreateRow(2, rowHeight);
            for (int i = 0; i < colCount; i++)
            {
                this.SetCellValue(hr, i, H_text[i], ziti);//绑定表头           
                mySheet.SetColumnWidth(i, coiWidth[i] * 35);
            }
            //绑定dt数据
            for (int i = 0; i < rowCount; i++)
            {
                // Every row shares the one rowHeight, in points; table row i lands at sheet row i
                // + 3.
                IRow myRow = this.CreateRow(i + 3, rowHeight);
                for (int j = 0; j < colCount; j++)
                {
                    string v_text = dt.Rows[i][j]?.ToString() ?? "";
                    if (System.Text.RegularExpressions.Regex.IsMatch(v_text, @"^([1-9][0-9]*|0)(\.[0-9]+)?$"))
                        SetCellValue(myRow, j, v_text, "English12");
                    else
                        SetCellValue(myRow, j, v_text, "Zwc1");
                }
            }
            // With 10 table rows the data fills rows 3 to 12 and the remark goes in row 13.
            this.SetCellValue(rowCount + 3, 0, beizhu, 20, "Left12");//备注语句
        }

        #endregion //DataTable转换Excel

        #region //静态方法

        #region //Excel转换DataTable-完整版-ref out

        /// <summary>
        /// Excel转换DataTable-完整版-ref out
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public static DataTable ExcelToDataTable(string filePath)
        {
            // Reads only the first sheet of an .xls file through HSSF. Column names run "A", "B"
            // and on by character code, so a 27th column is named "[".
            DataTable dataTable = new DataTable();
            using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
            {
                HSSFWorkbook hssfworkbook = new HSSFWorkbook(fs);
                ISheet sheet = hssfworkbook.GetSheetAt(0);
                // The enumerator yields only rows that exist in the sheet, so a row with no record
                // produces no DataRow and the table's row numbers can drift from the sheet's.
                IEnumerator rows = sheet.GetRowEnumerator();
                int saveRowSignal = 0;

                while (rows.MoveNext())
                {
                    HSSFRow row = (HSSFRow)rows.Current;
                    // 在表第一行及更宽的行创建空列，否则将会报超出索引的异常
                    if (saveRowSignal == 0 || row.LastCellNum > dataTable.Columns.Count)
                    {
                        // Adds only the missing columns; a later, wider row extends the schema,
                        // and earlier rows keep nulls in the new columns.
                        for (int j = dataTable.Columns.Count; j < row.LastCellNum; j++)
                        {
                            dataTable.Columns.Add(Convert.ToChar(((int)'A') + j).ToString());
                        }
                        saveRowSignal++;
                    }
                    DataRow dataRow = dataTable.NewRow();

                    for (int j = 0; j < row.LastCellNum; j++)
                    {
                        ICell cell = row.GetCell(j);
                        if (cell == null)
                        {
                            // A missing cell is stored as DBNull; a Blank cell is different and
                            // gets the literal text below.
                            dataRow[j] = null;
                        }
                        else
                        {
                            //CellType(Unknown = -1,Numeric = 0,String = 1,Formula = 2,Blank = 3,Boolean = 4,Error = 5,)
                            switch (cell.CellType)
                            {
                                //BLANK:
                                case CellType.Blank:
                                    dataRow[j] = "NOT NULL";
                                    break;

                                //BOOLEAN:
                                case CellType.Boolean:
                                    dataRow[j] = cell.BooleanCellValue;
                                    break;

                                //NUMERIC:
                                case CellType.Numeric:
                                    // Numbers are stored as cell.ToString() text, so the value
                                    // keeps NPOI's text form rather than a double.
                                    dataRow[j] = cell.ToString();
                                    break;

                                //STRING:
                                case CellType.String:
                                    dataRow[j] = cell.StringCellValue;
                                    break;

                                case CellType.Error:
                                    dataRow[j] = cell.ErrorCellValue;
                                    break;

                                //FORMULA:
                                case CellType.Formula:
                                    try
                                    {
                                        // A formula with a text or error result makes
                                        // NumericCellValue throw, so the catch reads the error
                                        // code or the string instead.
                                        dataRow[j] = cell.NumericCellValue;
                                    }
                                    catch
                                    {
                                        dataRow[j] = cell.CachedFormulaResultType == CellType.Error ? (object)cell.ErrorCellValue : cell.StringCellValue;
                                    }
                                    break;

                                default:
                                    // Every named type has its own case, so only CellType.Unknown
                                    // reaches this line.
                                    dataRow[j] = "=" + cell.CellFormula;
                                    break;
                            }
                        }
                    }
                    dataTable.Rows.Add(dataRow);
                }
            }
            return dataTable;
        }

        #endregion //Excel转换DataTable-完整版-ref out

        #region //ExcelToDataSet-导入Excel到ds,重点代码

        /// <summary>
        /// Excel转换DataSet-ref out
        /// </summary>
        /// <param name="filePath">xls/xlsx正确</param>
        /// <returns></returns>
        public static DataSet ExcelToDataSet(string filePath, out string strMsg)
        {
            strMsg = "";
            DataSet ds = new DataSet();
            DataTable data = new DataTable();
            // The lower-cased extension picks the reader: ".xlsx" uses XSSF, ".xls" uses HSSF, and
            // any other extension returns an empty DataSet with no error text.
            string excelFileExtensionName = Path.GetExtension(filePath).ToLower(); //判断文件是否是excel文件，并且获取扩展名
            string excelFileFullName = Path.GetFileName(filePath).ToLower();      //获取文件名称
            try
            {
                ISheet sheet = null;
                int sheetCount = 0;//有几个Sheet
                using (FileStream fs = new FileStream(filePath, FileMode.Open, FileAccess.Read))
                {
                    if (excelFileExtensionName == ".xlsx")
                    {
                        XSSFWorkbook excelWorkbook = new XSSFWorkbook(fs);
                        sheetCount = excelWorkbook.NumberOfSheets;
                        for (int i = 0; i < sheetCount; i++)
                        {
                            string sheetName = excelWorkbook.GetSheetName(i);
                            sheet = excelWorkbook.GetSheet(sheetName);
                            if (sheet != null)
                            {
                                //2.3自己的方法把表转成Datatable
                                data = ExcelToDataTable(sheet, out strMsg);
                                // Tables take the trimmed sheet name. Two sheets whose names trim
                                // to the same text make Tables.Add throw, and the whole call then
                                // returns null with that exception's message.
                                if (data != null) { data.TableName = sheetName.Trim(); ds.Tables.Add(data); }
                                else { MessageBox.Show("查询不到数据\r" + strMsg); }
                            }
                        }
                    }
                    else if (excelFileExtensionName == ".xls")
                    {
                        HSSFWorkbook hssfworkbook = new HSSFWorkbook(fs);
                        sheetCount = hssfworkbook.NumberOfSheets;
                        for (int i = 0; i < sheetCount; i++)
                        {
                            string sheetName = hssfworkbook.GetSheetName(i);
                            sheet = hssfworkbook.GetSheet(sheetName);
                            if (sheet != null)
                            {
                                data = ExcelToDataTable(sheet, out strMsg);
                                if (data != null) { data.TableName = sheetName.Trim(); ds.Tables.Add(data); }
                                else { MessageBox.Show("查询不到数据\r" + strMsg); }
                            }
                        }
                    }
                }
                // Any exception while opening or reading, including a missing file, reaches the
                // catch and returns null with strMsg set.
                return ds;
            }
            catch (Exception ex)
            {
                strMsg = ex.Message;
                return null;
            }
        }

        /// <summary>
        /// 用作上面的方法,sheet转换DataTable
        /// </summary>
        /// <param name="sheet"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        private static DataTable ExcelToDataTable(ISheet sheet, out string msg)
        {
            msg = "";
            DataTable data = new DataTable();
            string thissheetname = sheet.SheetName;
            int startRow = 0;
            // LastRowNum is the last row index, so both loops below use <= to include it.
            int rowCount = sheet.LastRowNum;//正确
            int cellCount = 0;
            IRow headerRow = sheet.GetRow(0);
            //只能这样计算最大列，可以把每一行都是遍历一次才是最大列,如表头,内容从第二行开始，第二列开始有跳过的列
            for (int i = startRow; i <= rowCount; i++)
            {
                IRow row = sheet.GetRow(i);
                // The widest row sets the column count, because the first row can be narrower than
                // the data, for example a title or a row with leading empty columns.
                if (row != null && cellCount < row.LastCellNum)
                {
                    cellCount = row.LastCellNum;
                    headerRow = row;//headerRow要设置为有最大列的行
                }
            }

            try
            {
                // On a sheet with no rows headerRow stays null, and reading LastCellNum throws;
                // the catch turns that into a null table and a message.
                for (int c = 0; c < headerRow.LastCellNum; c++)
                {
                    //根据第一行(已经找到有最大列的一行)创建DataTable面架构。
                    data.Columns.Add(Convert.ToChar(((int)'A') + c).ToString());
                }
            }
            catch
            {
                msg = "数据转换错误\r工作表名：" + thissheetname + "\r转换类型：ExcelFileToDataTable";
                return null;
            }
            for (int i = startRow; i <= rowCount; i++)
            {
                IRow row = sheet.GetRow(i);
                // Every index up to LastRowNum gets a DataRow, and a missing row gives an all-null
                // one, so table row i always matches sheet row i, unlike the file-path reader
                // above.
                DataRow dataRow = data.NewRow();
                if (row != null)
                {
                    // Starts at FirstCellNum, so cells left of a row's first cell stay null.
                    for (int j = row.FirstCellNum; j < row.LastCellNum; j++)
                    {
                        if (row.GetCell(j) != null)
                        {
                            ICell cell = row.GetCell(j);
                            //CellType(Unknown = -1,Numeric = 0,String = 1,Formula = 2,Blank = 3,Boolean = 4,Error = 5,)
                            switch (cell.CellType)
                            {
                                //BLANK:
                                case CellType.Blank:
                                    dataRow[j] = "";
                                    break;

                                //NUMERIC:
                                case CellType.Numeric:
                                    var dataFormat = cell.CellStyle.DataFormat;
                                    // These format codes are treated as dates and stored as
                                    // DateTime; any other numeric format is stored as a double.
                                    if (dataFormat == 14 || dataFormat == 31 || dataFormat == 57 || dataFormat == 58)
                                    {
                                        //日期
                                        dataRow[j] = cell.DateCellValue;
                                    }
                                    else
                                    {
                                        //其他数字
                                        dataRow[j] = cell.NumericCellValue;
                                    }
                                    //特意处理一：原例子代码：如果遇到类似邮政编码这样的前面有0的情况，就不会得到正确的值，例如：
                                    //使用办法：
                                    /* 把对应列改成文本（对应列鼠标右击 -> 设置单元格格式 -> 文本） */
                                    if (cell.CellStyle.DataFormat == 177 || cell.CellStyle.DataFormat == 178 || cell.CellStyle.DataFormat == 188)
                                    {
                                        //邮编格式
                                        dataRow[j] = cell.NumericCellValue.ToString("00000");
                                    }
                                    break;

                                //STRING:
                                case CellType.String:
                                    dataRow[j] = cell.StringCellValue;
                                    break;

                                //FORMULA:
                                case CellType.Formula:
                                    try
                                    {
                                        dataRow[j] = cell.NumericCellValue;
                                        // The formula branch pads to six digits, so 123 becomes
                                        // "000123", one more digit than the plain numeric branch
                                        // gives.
                                        if (cell.CellStyle.DataFormat == 177 || cell.CellStyle.DataFormat == 178 || cell.CellStyle.DataFormat == 188)
                                        {
                                            //邮编格式
                                            dataRow[j] = cell.NumericCellValue.ToString("000000");
                                        }
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            // If the formula result is neither a number nor a
                                            // string, both reads throw and the cell is left
                                            // DBNull.
                                            dataRow[j] = cell.StringCellValue;
                                        }
                                        catch { }
                                    }
                                    break;

                                default:
                                    // Error and Boolean cells have no string value: their text is
                                    // taken, such as "#DIV/0!" or "TRUE".
                                    dataRow[j] = cell.ToString();
                                    break;
                            }
                        }
                    }
                }
                data.Rows.Add(dataRow);
            }
            return data;
        }

        #endregion //ExcelToDataSet-导入Excel到ds,重点代码

        /// <summary>
        /// 整体读取excel
        /// </summary>
        /// <param name="filepath"></param>
        /// <param name="savepath"></param>
        /// <param name="listPath"></param>
        /// <returns></returns>
        public bool ExcelToImage(string filepath, string savepath, ref List<String> listPath)
        {
            // Extracts pictures from an .xls file only; any exception, such as a missing savepath
            // folder, returns false, and paths saved before the failure stay in listPath.
            try
            {
                using (FileStream stream = File.OpenRead(filepath))
                {
                    HSSFWorkbook objWorkbook = new HSSFWorkbook(stream);

                    IList list = objWorkbook.GetAllPictures();

                    int i = 0;

                    foreach (HSSFPictureData pictureData in list)
                    {
                        // Only "jpeg" and "png" pictures are saved; other formats are skipped and
                        // not added to listPath.
                        string ext = pictureData.SuggestFileExtension();
                        string filenamepath = string.Empty;
                        if (ext.Equals("jpeg"))
                        {
                            Image image = Image.FromStream(new MemoryStream(pictureData.Data));

                            // i advances only for saved pictures, so names run picture_0,
                            // picture_1 and on without gaps, and a later call into the same folder
                            // replaces the earlier files.
                            filenamepath = Path.Combine(savepath, string.Format("picture_{0}.jpg", i++));

                            image.Save(filenamepath);
                        }
                        else if (ext.Equals("png"))
                        {
                            Image image = Image.FromStream(new MemoryStream(pictureData.Data));

                            filenamepath = Path.Combine(savepath, string.Format("picture_{0}.png", i++));

                            image.Save(filenamepath);
                        }
                        if (!string.IsNullOrEmpty(filenamepath))
                            listPath.Add(filenamepath);
                    }
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        #endregion //静态方法
    }
}
