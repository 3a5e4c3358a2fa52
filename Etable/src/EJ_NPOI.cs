/*
 * Builds Excel workbooks through an NPOI_Edit helper, and reads spreadsheets back into Table
 * files. Each export method follows the same order: CreateBook and SetFileBase, then CreateSheet,
 * PrintSetup and cell or picture writes for each sheet, and, unless it returns early, Save
 * followed by opening the output folder. gangjinmingxibiao turns each DataTable into a sheet of
 * ordinary rows (with shape data drawn as bitmaps) and full-width merged text or image rows, and
 * can append a statistics sheet. The two static importers share the workbook that OpenTap loads
 * into wk, scan every sheet, rebuild a DataTable row by row and store each result with
 * E_Table.Save.
 */
using DrawShape;
using NPOI.HSSF.UserModel;
using NPOI.POIFS.FileSystem;
using NPOI.SS.UserModel;
using NPOI.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using static Etable.Dgv;
using static Etable.DgvGJ;

namespace Etable
{
    public class EJ_NPOI
    {
        /// <summary>
        /// Shared writer for every export method; each one begins with CreateBook, so a call
        /// discards whatever the previous export had built, and the mySheet width calls are made
        /// right after the matching CreateSheet.
        /// </summary>
        private NPOI_Edit editor = new NPOI_Edit();
        /// <summary>
        /// Workbook opened by OpenTap; being static, it is the common input of GetTableFromExcel
        /// and GetGfyExcel and stays set until the next successful open.
        /// </summary>
        private static IWorkbook wk;

        /// <summary>
        /// 导出 钢筋明细表
        /// </summary>
        /// <param name="list_table"> 表格集合 </param>
        /// <param name="list_fileName"> 文件名称集合 </param>
        /// <param name="list_colName"> 列名 </param>
        /// <param name="list_colHead"> 列头 </param>
        /// <param name="list_colWidth"> 列宽 </param>
        /// <param name="arrL"> 统计界面 对象组 </param>
        /// <param name="list_txxx"> 图幅信息 </param>
        public void gangjinmingxibiao(List<DataTable> list_table, List<string> list_fileName, List<string> list_colName,
            List<string> list_colHead, List<int> list_colWidth, ArrayList arrL, List<string> list_txxx)
        {
            editor.CreateBook();//创建 虚拟 工作簿
            editor.SetFileBase(editor.myBook);//设置 公共虚拟工作簿
            // Declared outside the table loop, so after the loop they hold the last table's
            // values, and those build the saved file name.
            string ly = "", pm = "", bz = "";
            for (int tableIndex = 0; tableIndex < list_table.Count; tableIndex++)
            {
                // Both separators split the name and empty pieces are dropped, so "A》B》C" gives
                // ly=A, pm=B, bz=C, while "A》B》C》D" gives bz="CD"; fewer than three pieces makes
                // the indexing throw.
                string[] fileName = list_fileName[tableIndex].Split(new string[] { "ˇ", "》" }, StringSplitOptions.RemoveEmptyEntries);
                ly = fileName[0];
                pm = fileName[1];
                bz = fileName[2] + (fileName.Length > 3 ? fileName[3] : "");

                editor.CreateSheet(pm + "》" + bz);                                           //创建表单，以顺序区分同名单元
                // Only the first two underscore-separated parts are used, so "L_R_X" passes "L"
                // and "R" as the footer texts; with no underscore the second one is empty.
                string[] foot = PrintSetup.Foote.Split('_');                              //拆分页脚
                editor.PrintSetup(2, 2, -1, -1, PaperSize.A4_TRANSVERSE_PAPERSIZE, false, foot[0], foot.Length > 1 ? foot[1] : "",
                    "钢筋($./轴钢筋编码$/全部$/支$)共&P页 页脚位置" + (PrintSetup.PrintTime ? "($,$,LT $日 $年 TDATE)" : ""));            //设置 打印参数     
                // colMaxAdd is the last column index; colMarkAdd and mergeLastCol stay 0 when the
                // "Length" column or the 补棒 lookup name is absent.
                int colMaxAdd = list_colName.Count - 1, colMarkAdd = 0, mergeLastCol = 0; //动态单元格列 获取DataTable列号码
                List<int> list_hideCol = new List<int>();
                for (int i = 0; i <= colMaxAdd; i++)
                {
                    string colName = list_colName[i];
                    // The 补棒 column marks the right edge of every full-width merge on this sheet,
                    // and the listed names are written normally but hidden once the rows are done.
                    if (colName == "Length") colMarkAdd = i; else if (colName == Form_zh.zh["补棒"]) mergeLastCol = i;
                    else if (colName == "钢筋净长" || colName == "钢筋总长" || colName == "弯钩长度下"
                        || colName == "弯钩长度上" || colName == "图形编号" || colName == "钢筋级别" || colName == "分批信息F"
                        || colName == "分批信息G")
                        list_hideCol.Add(i);
                }
                //添加 项目说明文字
                editor.SetCellValue(0, 0, PrintSetup.Title.Split('_')[0], 30, NPOI_Font.Microsoft_YaHei);
                // Title spans columns 0 through mergeLastCol.
                editor.MergedCells(0, 0, 0, mergeLastCol);
                //分别将 【图纸比例】 和 【打印日期】 单独放置一行
                IRow rowAdd0 = editor.SetCellValue(1, 0, "图纸比例: " + ly, 30, NPOI_Font.Microsoft_YaHei);
                // The second row is split at the Length column: the scale text fills the cells
                // left of it, and the date and layer text fill the rest up to mergeLastCol.
                editor.MergedCells(1, 1, 0, colMarkAdd - 1);
                editor.SetCellValue(rowAdd0, colMarkAdd, "制表日期: " + pm + "构件层：" + bz, NPOI_Font.Microsoft_YaHei);
                editor.MergedCells(1, 1, colMarkAdd, mergeLastCol);
                //添加 标题行
                IRow rowAdd1 = editor.CreateRow(2, 33);
                for (int i = 0; i <= colMaxAdd; i++)
                {
                    // The header 钢筋入模高度 is widened with this table's entry from list_txxx, so
                    // list_txxx needs one entry per table.
                    editor.SetCellValue(rowAdd1, i, list_colHead[i] == "钢筋入模高度" ? "钢筋入模高度参照面(或中心线位置)" + list_txxx[tableIndex] : list_colHead[i], NPOI_Font.Microsoft_YaHei);
                }
                DataTable dt = list_table[tableIndex];

                //在指定列后 插入 钢筋级别 和 图形编号 两列
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    if (dt.Columns[i].ColumnName == Form_zh.zh["切号"])
                    {
                        // Both columns are inserted at i+1, so the second insert pushes the first
                        // one right and the order becomes 切号, 图形编号, 钢筋级别; the break stops after
                        // the first match. These columns are added to the caller's own DataTable.
                        dt.Columns.Add("钢筋级别").SetOrdinal(i + 1);
                        dt.Columns.Add("图形编号").SetOrdinal(i + 1);
                        break;
                    }
                }
                //插入图片日志 注意:必须先提取图片数据,然后才能生成cell.Value.将图片转成字符串.改写原datatable行
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // Rows with more than one character in 全称 and a byte array in 字段2 get 全称
                    // replaced by the shape's text and 图形编号 filled from it; this has to happen
                    // before the cell loop, which reads these columns by name.
                    string st_tjqPT = dt.Rows[i][Form_zh.zh["全称"]].ToString();
                    if (st_tjqPT.Length > 1 && dt.Rows[i][Form_zh.zh["字段2"]] is byte[])
                    {
                        JTU jtu = JTU.ReadData(dt.Rows[i][Form_zh.zh["字段2"]], 0, 0, 190, 45, 1f);
                        dt.Rows[i][Form_zh.zh["全称"]] = jtu.GetStr();
                        dt.Rows[i]["图形编号"] = jtu.GetBJJG();
                    }
                }

                //添加 钢筋表格数据
                int rowIndex = 0, rowI = 3;
                // rowI is the sheet row being written and rises by one per DataRow; rowIndex
                // counts only picture rows and restarts for each table.
                foreach (DataRow dr in dt.Rows)
                {
                    IRow detailRow = editor.CreateRow(rowI, 33);
                    //获取 数据记录的 合并数据 以及 格式
                    string st1 = dr[Form_zh.zh["名称"]]?.ToString() ?? "";//注意，不再是钢筋图片
                    // A DBNull cell converts to an empty string, while a byte array converts to
                    // its type name, so any row with shape bytes in 字段2 has a mergeInfo longer
                    // than 2 and never takes the merged-row branch.
                    string mergeInfo = dr[Form_zh.zh["字段2"]]?.ToString() + dr[Form_zh.zh["补棒"]]?.ToString();//获取 合并信息以及合并说明
                    RowProp row_prop;
                    if (dr["修饰"] is byte[])
                        row_prop = RowProp.Read((byte[])dr["修饰"], rowIndex);
                    else row_prop = null;
                    // A row becomes one merged block when its combined merge text is under 2
                    // characters and either its RowProp sets Merge or 名称 holds more than 100
                    // characters, which is taken as encoded image data.
                    if (mergeInfo.Length < 2 && ((row_prop != null && row_prop.Merge)
                        || st1.Length > 100))
                    {        //创建 空白 行
                        // Every cell up to colMaxAdd is created first, so the merge below covers
                        // existing cells.
                        for (int j = 0; j <= colMaxAdd; j++) { editor.CreateCell(detailRow, j); }
                        if (st1.Length > 100)
                        {

                            try
                            {
                                Bitmap bm = null;//判断是否为 GZip Base64字符
                                // Because st1 is longer than 100 characters here, both Substring
                                // calls are in range; the 7-character prefix "Chart1ˇ" marks
                                // Base64 shape data that DgvGJ.Draw paints on a transparent
                                // 730-pixel-wide canvas.
                                if (st1.Substring(0, 7) == "Chart1ˇ")
                                {
                                    // The canvas is at least 45 pixels high, or the row's RowH
                                    // when that is larger.
                                    bm = new Bitmap(730, Math.Max(row_prop.RowH, 45));
                                    Graphics graph = Graphics.FromImage(bm);
                                    graph.Clear(Color.Transparent);
                                    DgvGJ.Draw(graph, Convert.FromBase64String(st1.Substring(7)), 730, 0, 2, "", "", row_prop.RowH);
                                    graph.Dispose();
                                }
                                else
                                {
                                    // Text with this prefix is decompressed into a Base64 string
                                    // before conversion; other text goes straight to
                                    // Base64ToBitmap.
                                    if (st1.Substring(0, 11) == "H4sIAAAAAAA") st1 = Dgv.GZipDecompressString(st1);
                                    bm = Dgv.Base64ToBitmap(st1);
                                    // White becomes transparent so the cell background shows
                                    // through the picture.
                                    bm.MakeTransparent(Color.White);
                                }
                                // The picture is anchored from column 0 of this row to the column
                                // after mergeLastCol on the next row, so it fills the merged
                                // block; if it cannot be added the whole export returns and
                                // nothing is saved.
                                if (bm == null || !editor.AddPieChart(bm, 50, 2, 0, 0, 0, rowI, mergeLastCol + 1, rowI + 1)) return;
                                // IRow.Height is in twentieths of a point and pixels are divided
                                // by 1.33 to give points, so a 90-pixel bitmap gives 90*20/1.33 ≈
                                // 1353.
                                detailRow.Height = (short)(bm.Height * 20 / 1.33);
                            }
                            catch (Exception ex)
                            {
                                // The error is reported and the loop goes on, so the row is still
                                // merged and counted, only without its picture.
                                MessageBox.Show(bz + "报表块号:" + (rowI - 2).ToString() + "图片打印异常," +
                                    "可能未按要求修改过文件结构格式,以至于信息错乱.\n" + ex.Message +
                                    "\n异常方法在\n文件:" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName +
                                    "\n 方法: " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                            }
                        }
                        else
                        {

                            editor.SetCellValue(rowI, 0, st1, "居左");
                            // Plain merged text is left-aligned and takes its height from the
                            // row's RowProp.
                            detailRow.Height = (short)(row_prop.RowH * 20 / 1.33);
                        }
                        editor.MergedCells(rowI, rowI, 0, mergeLastCol);
                        rowI++;
                    }
                    else
                    {
                        // Columns are walked by list_colHead.Count, with list_colName read at the
                        // same index, so both lists must line up.
                        bool print_tjqPT = false;
                        for (int j = 0; j < list_colHead.Count; j++)
                        {
                            editor.CreateCell(detailRow, j);
                            //输入 表格内容 判断单元格列 是否为图片列
                            if (list_colName[j] == Form_zh.zh["字段2"])
                            {
                                if (dr[Form_zh.zh["字段2"]] is byte[])
                                {
                                    // At least 45 pixels: a RowH of 30 gives 45, a RowH of 80
                                    // gives 80.
                                    int rowHeight = Math.Max((row_prop != null ? row_prop.RowH : 0), 45);
                                    Bitmap bm = GetJTBm(dr[Form_zh.zh["字段2"]] as byte[], rowHeight);
                                    if (!editor.AddPieChart(bm, 0, 0, 0, 0, j, rowI, j + 1, rowI + 1)) return;
                                    detailRow.Height = (short)(rowHeight * 20 / 1.33);//设置行高
                                    print_tjqPT = true;
                                }
                            }
                            else
                            {
                                //按类型 输入 表格栏目内容
                                string style = "左";
                                // Right alignment is used for lengths, counts and total length;
                                // 图形编号 and 钢筋直径 get the 国标图形编号 style, and every other column is
                                // left-aligned.
                                switch (list_colName[j])
                                {
                                    case "钢筋级别112": style = "居中"; break;
                                    case "图形编号":
                                    case "钢筋直径": style = "国标图形编号"; break;
                                    case "钢筋长度":
                                    case "钢筋根数":
                                    case "钢筋总长": style = "居右"; break;
                                    default: break;
                                }
                                editor.SetCellValue(rowI, j, dr[list_colName[j]]?.ToString() ?? "", style);
                            }
                        }
                        //打印时 添加序号--只有图片行 才能有序号
                        if (PrintSetup.PrintIndex & print_tjqPT)                           //--打印编号开关为true &  是图片行才可以
                        {
                            // The number goes in the column just past the last header column, so
                            // with 12 headers it lands in column 12.
                            rowIndex++;
                            editor.SetCellValue(detailRow, list_colHead.Count, rowIndex.ToString(), "中");
                        }
                        rowI++;
                    }
                }
                //设置 excel列宽                                          
                for (int i = 0; i < list_colWidth.Count; i++)
                {
                    // Pixel widths are scaled to NPOI's width units: 36 per pixel for the picture
                    // column and 32.5 for the others, so a width of 100 gives 3600 or 3250.
                    if (list_colName[i] == Form_zh.zh["字段2"])
                        editor.mySheet.SetColumnWidth(i, list_colWidth[i] * 36);  //设置excel单元格宽度                                        
                    else editor.mySheet.SetColumnWidth(i, (int)(list_colWidth[i] * 32.5));
                }
                // Width for the extra serial-number column added above.
                if (PrintSetup.PrintIndex)
                    editor.mySheet.SetColumnWidth(list_colWidth.Count, 1100);            //序号列宽设置                
                // Hidden columns keep their data in the file and just do not show or print.
                for (int i = 0; i < list_hideCol.Count; i++)  //隐藏不需要的列 
                    editor.mySheet.SetColumnHidden(list_hideCol[i], true);
            }
            // arrL[0] decides the closing sheet: a Bitmap becomes a picture sheet, and anything
            // else is cast to DataGridView and written by Excel.
            if (arrL != null)
            {
                //添加 统计界面 如 钢筋统计表,绘制截面信息或构件统计信息
                if (arrL[0] is Bitmap)
                {
                    // Rows 1 to 10 are created 55 high; if arrL has a second item, it is written
                    // as text in row 5, which is made 4000 high.
                    editor.CreateSheet("钢筋统计");
                    Bitmap bm = (Bitmap)arrL[0];//添加 图片附签                      
                    //比较设置行高时要注意打印合并后表格高度能够满足   
                    //此处转换1厘米受到打印A4纸边框约束 
                    for (int i = 1; i < 11; i++)
                    {
                        IRow row = editor.CreateRow(i, 55);
                        if (i == 5 && arrL.Count > 1)
                        {
                            row.Height = 4000;
                            editor.SetCellValue(row, 1, (string)arrL[1], "左");
                        }
                    }
                    // Narrow columns 0 and 2 frame a wide column 1 that carries the picture.
                    editor.mySheet.SetColumnWidth(0, 300); editor.mySheet.SetColumnWidth(1, 23000); editor.mySheet.SetColumnWidth(2, 300);
                    // The anchor runs from cell (column 1, row 1) to (column 2, row 11), so the
                    // image covers column 1 across rows 1 to 10.
                    editor.AddPieChart((Bitmap)arrL[0], 0, 0, 0, 0, 1, 1, 2, 11);//从单元(1,1)开始粘贴图片,图片将填充到合并块内

                    editor.PrintSetup(PaperSize.A4_TRANSVERSE_PAPERSIZE, false, 0.5, 0.5, 0.5, 0.5, 0.5, 0.5);//设置打印参数 方便图片填充到单元格                                                          
                }
                else { editor.CreateSheet("构件统计"); Excel((DataGridView)arrL[0]); }
            }
            // With ly=A, pm=B, bz=C and one table the name is "A##B##C钢筋汇总表##" followed by today
            // as eight yyyyMMdd digits; bz is left out when there are several tables and no
            // picture sheet.
            string fileSave = ly + "##" + pm;
            if (list_table.Count == 1 || (arrL != null && arrL[0] is Bitmap)) fileSave += "##" + bz;
            fileSave += "钢筋汇总表##" + DateTime.Now.ToString("yyyyMMdd");
            if (Table.setup.ToExcelCreateFolder)
            {
                // An empty result from the dialog cancels the export without saving.
                fileSave = Saveas(Table.setup.ExcelPath, "选择您要保存的路径", "钢筋明细表(*.xls)|*.xls", fileSave);
                // Keeps the folder with its trailing backslash, so "C:\x\y.xls" stores "C:\x\" as
                // the next starting path.
                if (fileSave.Length > 0) Table.setup.ExcelPath = fileSave.Substring(0, fileSave.LastIndexOf('\\') + 1);//截取最后一个目录,并保留'\'符号
                else return;
            }
            else
            {
                // Otherwise the file always goes to a fixed folder under the program directory,
                // created if missing, with the .xls extension added here.
                Table.setup.ExcelPath = Application.StartupPath + @"\钢筋明细\";//自动保存路径
                if (!Directory.Exists(Table.setup.ExcelPath))                           //确保已经创建 自动保存路径
                    Directory.CreateDirectory(Table.setup.ExcelPath);//创建该路径                    
                fileSave = Table.setup.ExcelPath + fileSave + ".xls";
            }
            editor.Save(fileSave);                        //保存到指定的文件夹
            // Opens the output folder, not the workbook.
            System.Diagnostics.Process.Start(Table.setup.ExcelPath);     //弹窗显示 表格数据
        }
        //对导出表格的 统计数据进行处理
        private Bitmap GetJTBm(byte[] data, int rowHeight)
        {
            // The shape is drawn 180 pixels wide on a white canvas and copied to a new Bitmap so
            // the canvas and its Graphics can be disposed; white is then made transparent.
            JTU jtu = JTU.ReadData(data, 0, 0, 180, rowHeight, 1f);
            System.Drawing.Image img = new Bitmap(180, rowHeight);
            Graphics graphics = Graphics.FromImage(img);
            graphics.Clear(Color.White);
            jtu.DrawJT(graphics);
            Bitmap bmp = new Bitmap(img);
            graphics.Dispose(); img.Dispose();
            bmp.MakeTransparent(Color.White);
            return bmp;
        }
        //将构件工程量 导出到excel表格
        private void Excel(DataGridView dgv)
        {
            // Column count of the grid sets the title merge width and the column that holds the
            // date.
            int excelColCount = dgv.ColumnCount;    //excel中的有效数据 需要设置单元格式
            //创建单元格数据1: 改为不需要统计数据图片
            editor.SetCellValue(0, 0, Table.setup.StatisticsPosition, 30, NPOI_Font.Microsoft_YaHei); //设置表格标题
            editor.MergedCells(0, 0, 0, excelColCount - 1);                            //设置标题单元格上下左右合并  
            // The date goes in the last column of row 1.
            editor.SetCellValue(1, excelColCount - 1, "日期: " + DateTime.Now.ToString("yyyy年MMMdd"), 20, NPOI_Font.Microsoft_YaHei);
            //创建单元格数据3 设置表单的列标题(含隐藏列) 
            IRow detailRow = editor.CreateRow(2, 30);                                  //创建 详情表头
            for (int i = 0; i < dgv.ColumnCount; i++)
            {
                editor.SetCellValue(detailRow, i, dgv.Columns[i].HeaderText, NPOI_Font.Microsoft_YaHei);          //创建excel工作表第3行                
                // Grid pixel widths are scaled by 37 into NPOI width units, so a 100-pixel column
                // becomes 3700.
                editor.mySheet.SetColumnWidth(i, dgv.Columns[i].Width * 37);             //设置excel单元格宽度 
            }
            //创建单元格数据4 输入 表格内容
            for (int i = 0; i < dgv.RowCount; i++)
            {
                // Data starts at row 3 below title, date and header rows; the summary text is then
                // written at row RowCount+3, the first row after the data.
                IRow dataRow = editor.CreateRow(i + 3, 25);
                for (int j = 0; j < dgv.ColumnCount; j++)
                {
                    string st = dgv[j, i].Value?.ToString() ?? "";
                    // Only plain decimal numbers are right-aligned: "-12.5" and "7" match, but
                    // "1e3", "12." and "1,000" are centred as text.
                    if (Regex.IsMatch(st, @"^-?\d+(\.\d+)?$"))//是否是数字类型
                        editor.SetCellValue(dataRow, j, st, "右");
                    else editor.SetCellValue(dataRow, j, st, "中");
                }
            }
            //创建单元格数据5 设置表格尾部简单说明
            editor.SetCellValue(dgv.RowCount + 3, 0, Table.setup.StatisticsWeigh, 20, NPOI_Font.Microsoft_YaHei);
            //设置 打印参数
            editor.PrintSetup(PaperSize.A4_TRANSVERSE_PAPERSIZE, true, 0.5, 0.5, 0.5, 0.5, 0.5, 0.5);//设置打印参数 方便图片填充到单元格
        }

        //=========================================================================================
        /// <summary>
        /// 将DataGridView数据信息 导出到excel(保存地址为扩展属性单元格)
        /// </summary>
        /// <param name="dgv">导出excel的 数据表格</param>
        /// <param name="fileName">excel保存路径</param>
        /// <param name="biaoti">excel表格说明(在第一单元格的 文本内容)</param>
        /// <param name="beizhu">excel表格备注(在最后一个单元格的 文本内容)</param>
        /// <param name="biaoming">excel表单名称(表格底部显示的类似表单名称)</param>
        /// <param name="ziti">excel字体类型</param>
        /// <param name="landscape">excel是否为横向打印</param>
        public void DataGridViewToExcel(string fileName, DataGridView dgv, string biaoti, string beizhu, string biaoming, string ziti, bool landscape)
        {
            // Single-sheet grid export: one new workbook and sheet, footer print setup, then the
            // grid is written by NPOI_Edit.DataGridViewToExcel.
            editor.CreateBook();//创建 虚拟 工作簿
            editor.SetFileBase(editor.myBook);//设置 公共虚拟工作簿    
            editor.CreateSheet(biaoming);//创建单元格数据2 创建表单 

            editor.PrintSetup(2, 2, -1, -1, PaperSize.A4_TRANSVERSE_PAPERSIZE, landscape, "", "", "报表块号($./Table表序号$/所有$/条$)共&P页" + (PrintSetup.PrintTime ? "($,$,LT $日 $年 TDATE)" : "")); // 添加页脚信息   

            editor.DataGridViewToExcel(dgv, biaoti, beizhu, ziti);
            editor.Save(fileName);
            // fileName must contain a backslash, since the folder to open is the text before the
            // last one.
            System.Diagnostics.Process.Start(fileName.Substring(0, fileName.LastIndexOf('\\')));//弹窗显示 表格数据
        }
        /// <summary>
        /// 通过链表形式将多个DataGridView整合到一个excel的不同工作簿中
        /// </summary>
        /// <param name="fileName"> excel保存目录 </param>
        /// <param name="dgv"> 导出excel的 数据表格集合 </param>
        /// <param name="biaoti"> 表格说明(在第一单元格的 文本内容) </param>
        /// <param name="beizhu"> 表格备注(在最后一个单元格的 文本内容) </param>
        /// <param name="biaoming"> excel表单名称(表格底部显示的类似表单名称) </param>
        /// <param name="ziti"> excel字体类型 </param>
        /// <param name="landscape"> 设置excel是否为 横向打印 </param>
        public void sDataGridViewToExcel(string fileName, DataGridView[] dgv, string[] biaoti, string[] beizhu, string[] biaoming, string[] ziti, bool[] landscape)
        {
            editor.CreateBook(); editor.SetFileBase(editor.myBook);//设置 公共虚拟工作簿
            // All the arrays are read by the same index, so each needs at least dgv.Length
            // entries; one sheet is made per grid.
            for (int i = 0; i < dgv.Length; i++)
            {
                // Each sheet uses the margin overload of PrintSetup rather than the footer
                // overload used in the single-grid export.
                editor.CreateSheet(biaoming[i]);
                editor.PrintSetup(PaperSize.A4_TRANSVERSE_PAPERSIZE, landscape[i], 0.5, 0.5, 0.5, 0.5, 0.5, 0.5);//设置打印参数                                                          
                editor.DataGridViewToExcel(dgv[i], biaoti[i], beizhu[i], ziti[i]);//添加 表格内容
            }
            editor.Save(fileName);//保存到指定的文件夹
            System.Diagnostics.Process.Start(fileName.Substring(0, fileName.LastIndexOf('\\')));//弹窗显示 表格数据
        }
        /// <summary>
        /// 通过链表形式将多个DataTable整合到一个excel的不同工作簿中
        /// </summary>
        /// <param name="fileName"> excel保存目录 </param>
        /// <param name="dt"> DataTable集合 </param>
        /// <param name="H_text"> excel标题集合 </param>
        /// <param name="coiWidth"> excel列宽集合 </param>
        /// <param name="rowHeight"> excel行高集合 </param>
        /// <param name="biaoti"> 标题集合 </param>
        /// <param name="beizhu"> 备注集合 </param>
        /// <param name="biaoming"> 表名集合 </param>
        /// <param name="ziti"> 字体 集合 </param>
        /// <param name="landscape"> 是否为横向打印 集合 </param>
        public void sDataTableToExcel(string fileName, List<DataTable> dt, List<string[]> H_text, List<int[]> coiWidth, List<int> rowHeight,
            List<string> biaoti, List<string> beizhu, List<string> biaoming, List<string> ziti, List<bool> landscape)
        {
            editor.CreateBook(); editor.SetFileBase(editor.myBook);//设置 公共虚拟工作簿               
            // As with the grid version, every list is read at index i and needs at least dt.Count
            // entries.
            for (int i = 0; i < dt.Count; i++)
            {
                editor.CreateSheet(biaoming[i]);
                editor.PrintSetup(2, 2, -1, -1, PaperSize.A4_TRANSVERSE_PAPERSIZE, landscape[i], "", "",
                    "报表块号($./Table表序号$/所有$/条$)共&P页 页脚位置" + (PrintSetup.PrintTime ? "($,$,LT $日 $年 TDATE)" : ""));//设置打印参数                                                          
                // Column titles, widths and row height come from the matching entries for each
                // table.
                editor.DataTableToExcel(dt[i], H_text[i], coiWidth[i], rowHeight[i], biaoti[i], beizhu[i], ziti[i]);//添加 表格内容
            }
            editor.Save(fileName);//保存到指定的文件夹
            System.Diagnostics.Process.Start(fileName.Substring(0, fileName.LastIndexOf('\\')));//弹窗显示 表格数据
        }
        /// <summary>
        /// 将DataTable数据信息 导出到excel
        /// </summary>
        /// <param name="fileName"> excel保存路径 </param>
        /// <param name="dt"> 导出excel的 DataTable </param>
        /// <param name="H_text"> excel标题集合 </param>
        /// <param name="coiWidth">excel列宽集合</param>
        /// <param name="rowHeight">excel行高集合</param>
        /// <param name="biaoti"> excel表格说明(在第一单元格的 文本内容) </param>
        /// <param name="beizhu"> excel表格备注(在最后一个单元格的 文本内容) </param>
        /// <param name="biaoming"> excel表单名称(表格底部显示的类似表单名称) </param>
        /// <param name="ziti"> excel字体类型 </param>
        /// <param name="landscape"> 设置excel是否为 横向打印 </param>
        public void DataTableToExcel(string fileName, DataTable dt, string[] H_text, int[] coiWidth, int rowHeight,
            string biaoti, string beizhu, string biaoming, string ziti, bool landscape)
        {
            // Single-table form of sDataTableToExcel, using the same footer print setup.
            editor.CreateBook();//创建 虚拟 工作簿
            editor.SetFileBase(editor.myBook);//设置 公共虚拟工作簿  
            editor.CreateSheet(biaoming); editor.PrintSetup(2, 2, -1, -1, PaperSize.A4_TRANSVERSE_PAPERSIZE, landscape, "", "",
                "报表块号($./Table表序号$/所有$/条$)共&P页 页脚位置" + (PrintSetup.PrintTime ? "($,$,LT $日 $年 TDATE)" : ""));//设置打印参数                                                          
            editor.DataTableToExcel(dt, H_text, coiWidth, rowHeight, biaoti, beizhu, ziti);//添加 表格内容                                                        
            editor.Save(fileName);
            // Opens the folder before the last backslash of fileName.
            System.Diagnostics.Process.Start(fileName.Substring(0, fileName.LastIndexOf('\\')));//弹窗显示 表格数据
        }

        //打开一个excel对象,从一个 Excel表格中获取构件参数信息
        private static bool OpenTap()
        {
            // An empty path from the dialog means the user cancelled.
            string filePath = Open("", "选择导入excel的excel表格", "Excel files|*.xls;*.xlsx||");
            if (filePath == "") return false;
            try
            {
                string fileExt = Path.GetExtension(filePath).ToLower();//获取文件类型                                    
                // .xlsx files go to XSSFWorkbook by path; anything else is read as the older
                // binary format from a file stream.
                if (fileExt == ".xlsx") wk = new XSSFWorkbook(filePath);
                else wk = new HSSFWorkbook(File.OpenRead(filePath));//里面存储文件流,以便释放对文件访问
            }
            catch (Exception ex)
            {
                // An IOException gets a message asking the user to close the file; other errors
                // show the message and the method name.
                if (ex is IOException)
                    MessageBox.Show("不能够导入被其他程序占用的excel文件.\n请检查并关闭该表格", "open error");
                else MessageBox.Show(ex.Message + "\n异常方法在\n文件:"
                    + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName
                    + "\n 方法: " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                // On any failure wk keeps its previous value, and callers stop because false is
                // returned.
                return false;
            }
            return true;
        }
        /// <summary>
        /// 材料表中 读取构件信息,并保存到数据库
        /// </summary>
        /// <param name="savePath"> 数据保存地址 </param>
        public static bool GetTableFromExcel(string savePath)
        {
            // OpenTap must succeed first, since everything below reads wk.
            if (!OpenTap()) return false;
            int sheetNum = wk.NumberOfSheets;//一个excel中工作区为一个sheet
            int Count = 0;
            //逐一读取工作簿中数据
            for (int sheetIndex = 0; sheetIndex < sheetNum; sheetIndex++)
            {
                ISheet sheet = wk.GetSheetAt(sheetIndex);
                // Row 2 is the header row used to locate columns; sheets without it are skipped.
                IRow rowS = sheet.GetRow(2); if (rowS == null) continue;//第3行属性头
                int cellCount = rowS.LastCellNum, rowCount = sheet.LastRowNum;//第1行标题
                // LastRowNum is zero-based, so a sheet needs data rows after the header; sheets
                // named 附件 are never imported.
                if (cellCount < 10 || rowCount < 4 || sheet.SheetName == "附件") continue;
                E_Table et = new E_Table(); Hashtable ht = new Hashtable();
                string txt = "";
                // The first header cell containing "层名:" supplies the key:value text parsed after
                // the rows; a sheet without it is skipped.
                for (int i = 0; i < cellCount; i++) if ((rowS.GetCell(i)?.ToString() ?? "").Contains("层名:"))
                    { txt = rowS.GetCell(i).StringCellValue; break; }
                if (txt == "") continue;
                //==========================================从模板中获取表属性======================================
                DataTable dt = CreateDataTable();
                // Titles and target columns pair up by index: title j is looked up in the header
                // and its cells go to columns[j]; "Buzzhu" appears twice, so a non-empty 钢筋编号
                // overwrites the 序号 written earlier.
                string[] title = { "序号", "钢筋图片", "钢筋编号", "构件名称", "钢筋直径", "钢筋长度", "根数", "构件数量", "钢筋总长", "归类名称", "弯钩长度上", "弯钩长度下" };
                string[] columns = { "Buzzhu", Form_zh.zh["字段2"], "Buzzhu", Form_zh.zh["名称"], Form_zh.zh["配点"], "Length", Form_zh.zh["根数"], null, null };
                int[] col_index = new int[title.Length];
                // The first ten titles are searched by substring; a title not found leaves its
                // index at 0, so that field reads column 0.
                for (int i = 0; i < title.Length - 2; i++)
                    for (int j = 0; j < cellCount; j++)
                        if ((sheet.GetRow(2).GetCell(j)?.ToString() ?? "").Contains(title[i]))
                        { col_index[i] = j; break; }

                //从第三行开始读取.row0.1.2是 总标题行,属性行,表头行;row3是数据开始行
                for (int i = 3; i <= rowCount; i++)
                {
                    // A DataRow is added for every sheet row from 3 to LastRowNum, blank ones
                    // included, so DataTable row k is sheet row k+3; the picture pass below relies
                    // on this.
                    IRow row = sheet.GetRow(i);
                    DataRow dr = dt.NewRow();
                    if (row != null)
                    { //如果对某一列不需要读取数据,则不需要定义该列为需要读取的字符串数组中,同时该字符串字段的顺序号需要与对应列的数据类型一致.
                        int rowHeight = 0;
                        // Only the first nine titles are read, which matches the nine entries in
                        // columns.
                        for (int j = 0; j < title.Length - 3; j++)
                        {
                            if ((row.GetCell(col_index[j])?.ToString() ?? "") != "")
                            {
                                string cellText = (row.GetCell(col_index[j])?.ToString() ?? "");
                                if (j == 1)
                                {//处理 钢筋图片 列
                                    if (cellText.Contains("Chart1ˇ"))//去掉转图片前后的 特殊符号
                                    {
                                        try
                                        {
                                            JTU jtu = JTU.ReadData(cellText, 0, 0, 190, 45, 1f);
                                            // The shape text is parsed and stored as bytes in
                                            // column 1, and its height kept for the row-height
                                            // check.
                                            dr[j] = JTU.WriteData(jtu);
                                            rowHeight = jtu.GetJTHeight();
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("报表块号:" + (i - 2).ToString() + "图片读取异常," +
                                                "可能未按要求修改过文件结构格式,以至于信息错乱.\n" + ex.Message +
                                                "\n异常方法在\n文件:" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName +
                                                "\n 方法: " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                                        }
                                    }
                                }
                                else
                                {
                                    // For index 4 (title 钢筋直径, stored in 配点) each line counts 20
                                    // pixels of height, so three lines give 60.
                                    if (columns[j] != null) dr[columns[j]] = cellText;
                                    //支持多行文本打印 钢筋编号(如General Beam System|系统框架梁 W4G-5-1)
                                    if (j == 4) rowHeight = Math.Max(rowHeight, cellText.Split('\n').Length * 20);
                                }
                            }
                        }//若行高超出默认值,则将行属性存储在修饰列中
                        // Heights above the 45-pixel default are stored with 2 pixels added, for
                        // example 60 becomes 62.
                        if (rowHeight > 45)
                        {
                            RowProp rp = new RowProp();
                            rp.RowH = rowHeight + 2;
                            dr["修饰"] = rp.Save();
                        }
                    }
                    dt.Rows.Add(dr);
                }
                //行属性信息存于修饰列;名称列用于存储 附件图片信息或合并信息
                bool exExcel = false;
                // Rows without a 配点 value are not rebar data: with Buzzhu text they become merged
                // text rows (Classify 2), and otherwise they mark the sheet for a scan of embedded
                // pictures.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    if ((dt.Rows[i][Form_zh.zh["配点"]]?.ToString() ?? "") == "")
                    {
                        if ((dt.Rows[i]["Buzzhu"]?.ToString() ?? "") != "")
                        {
                            dt.Rows[i][Form_zh.zh["名称"]] = dt.Rows[i]["Buzzhu"];//保存附加信息
                            RowProp rp = new RowProp();
                            rp.Merge = true; rp.Classify = 2;         //设置为 合并文件
                            dt.Rows[i]["修饰"] = rp.Save();      //保存行属性信息
                            dt.Rows[i]["Buzzhu"] = null;
                        }
                        else { exExcel = true; }//其余数据表示附加图片,需要提取图片信息
                    }
                }//提取图片数据                
                // Only pictures anchored in column 0 are read, and each goes to DataTable row
                // Row1-3 as Base64 text in 名称, marked as a merged picture (Classify 3).
                if (exExcel)
                {
                    List<PicturesInfo> list = new List<PicturesInfo>();
                    // Any other sheet type throws, which ends the whole import.
                    if (sheet is HSSFSheet) list = ReadExcelImageFrom2003((HSSFSheet)sheet, 0);//excel 2003
                    else if (sheet is XSSFSheet) list = ReadExcelImageFrom2007((XSSFSheet)sheet, 0);//excel 2007
                    else throw new Exception("表格内嵌文件获取异常,excel表格格式错误");
                    for (int i = 0; i < list.Count; i++)
                    {
                        int index = list[i].MinRow - 3;
                        Bitmap bm = ToImage(list[i].PictureData);
                        dt.Rows[index][Form_zh.zh["名称"]] = Dgv.BitmapToBase64(bm);
                        RowProp rp = new RowProp();
                        rp.Merge = true; rp.Classify = 3;        //设置为 合并图片
                        dt.Rows[index]["修饰"] = rp.Save(); //保存行属性信息
                    }
                }
                //解析 模板数据
                string[] tx_kj = txt.Split('&');
                // The text before the first '&' is skipped; each later "key:value" part fills ht,
                // so "层名:X&层ID:7&排序号:2" gives 层ID=7 and 排序号=2. A repeated key makes Hashtable.Add
                // throw.
                for (int i = 1; i < tx_kj.Length; i++)
                {
                    string[] hj = tx_kj[i].Split(new char[] { ':' });
                    if (hj.Length > 1) ht.Add(hj[0], hj[1]);
                }
                // savePath needs at least two parts; a third part is kept only when there are four
                // or more, so "a》b》c》d" gives "a》b》c》Sheet" and "a》b》c" gives "a》b》Sheet".
                string[] pathParts = savePath.Split('》');//lsh|》分部|》构件名称|》模型名称
                et.UniqueID = ht["层ID"]?.ToString() ?? "";
                et.FileTree = pathParts[0] + "》" + pathParts[1] + "》"
                    + (pathParts.Length > 3 ? pathParts[2] + "》" : "") + sheet.SheetName;
                et.TableOrderID = ht["排序号"]?.ToString() ?? "";
                et.SameCount = ht["构件数量"]?.ToString() ?? "";
                et.Version = "8788788";
                et.dt = dt;
                // Each sheet is saved as its own .Table file under the Table数据 folder of the
                // program directory, named by FileTree.
                E_Table.Save(Application.StartupPath + @"\Table数据\" + et.FileTree + ".Table", et, null, "");
                Count++;
            }
            // The message reports how many sheets were converted; false means none were.
            if (Count > 0)
            {
                MessageBox.Show("成功转换 " + Count.ToString() + "个Excel到Table\n如需要添加表格,可以利用 爱喝牛奶#k*x 工具合并Table",
                         "转换成功");
                return true;
            }
            else
            {
                MessageBox.Show("转换失败,未在excel表格中获得构件信息\n" +
                    "请检查是否未按照要求准备excel表格", "转换失败");
                return false;
            }
        }
        private static Bitmap ToImage(byte[] photo)
        {
            // The stream stays open because GDI+ needs it for the lifetime of an image created
            // from it.
            MemoryStream ms = new MemoryStream(photo);
            return (Bitmap)Image.FromStream(ms, true);
        }
        private static List<PicturesInfo> ReadExcelImageFrom2003(HSSFSheet sheet, int col)
        {
            List<PicturesInfo> list = new List<PicturesInfo>();
            // Only the top-level shapes of the sheet's drawing are checked; a sheet without a
            // drawing yields an empty list.
            if (sheet.DrawingPatriarch is HSSFShapeContainer drawing)
            {
                IList<HSSFShape> shapes = drawing.Children;
                foreach (HSSFShape shape in shapes)
                {
                    if (shape is HSSFPicture picture)
                    {
                        try
                        {
                            HSSFClientAnchor anchor = (HSSFClientAnchor)picture.Anchor;
                            // The anchor row is stored with each picture so callers can map it
                            // back to a data row.
                            if (anchor.Col1 == col)
                                list.Add(new PicturesInfo(anchor.Row1, anchor.Col1, picture.PictureData.Data));
                        }
                        catch (Exception ex) { MessageBox.Show(ex.Message + "\n异常方法在\n文件:" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "\n 方法: " + System.Reflection.MethodBase.GetCurrentMethod().Name); }
                    }
                }
            }
            return list;
        }
        private static List<PicturesInfo> ReadExcelImageFrom2007(XSSFSheet sheet, int col)
        {
            List<PicturesInfo> list = new List<PicturesInfo>();
            // Pictures live in drawing parts related to the sheet, so each related part is checked
            // for being an XSSFDrawing.
            foreach (NPOI.POIXMLDocumentPart part in sheet.GetRelations())
            {
                if (part is XSSFDrawing drawing)
                {
                    List<XSSFShape> shapes = drawing.GetShapes();
                    foreach (XSSFShape shape in shapes)
                    {
                        if (shape is XSSFPicture picture)
                        {
                            try
                            {
                                // An error on one picture is shown and the rest are still read.
                                if (picture.ClientAnchor.Col1 == col)
                                    list.Add(new PicturesInfo(picture.ClientAnchor.Row1, picture.ClientAnchor.Col1, picture.PictureData.Data));
                            }
                            catch (Exception ex) { MessageBox.Show(ex.Message + "\n异常方法在\n文件:" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "\n 方法: " + System.Reflection.MethodBase.GetCurrentMethod().Name); }
                        }
                    }
                }
            }
            return list;
        }
        private static string GetCellText(ICell cell)
        {
            // Converts any cell to display text: a missing or blank cell gives an empty string,
            // and string cells return their value directly.
            if (cell == null)
                return string.Empty;
            switch (cell.CellType)
            {
                case CellType.Blank:
                    return string.Empty;
                case CellType.Boolean:
                    return cell.BooleanCellValue.ToString();
                case CellType.Error:
                    return cell.ErrorCellValue.ToString();
                case CellType.Formula:
                    try
                    {//导出数据时,Excel中可能设置了公式，这样会遇到问题，所以，要对带公式的单元格进行判断。
                        // EvaluateInCell replaces the formula with its computed value in the cell
                        // itself before the text is read.
                        HSSFFormulaEvaluator eva = new HSSFFormulaEvaluator(cell.Sheet.Workbook);
                        eva.EvaluateInCell(cell);
                        return cell.ToString();
                    }
                    catch
                    {
                        // If evaluation throws, the cached numeric value is used instead.
                        double result = cell.NumericCellValue;
                        return result.ToString();
                    }
                case CellType.String:
                    return cell.StringCellValue;
                case CellType.Numeric:
                default:
                    return cell.ToString();
            }
        }
        /// <summary>
        /// 读取 广联达 平法筹划 标准格式的excel表格 获取钢筋明细信息
        /// </summary>
        /// <param name="savePath"> 导出模板保存地址 </param>
        public static bool GetGfyExcel(string savePath)
        {
            // Uses the same wk workbook, but looks for a different fixed layout: header on row 5
            // and data from row 6.
            if (!OpenTap()) return false;
            int sheetNum = wk.NumberOfSheets;//一个excel中工作区为一个sheet
            int Count = 0;
            //逐一读取工作簿中数据
            for (int sheetIndex = 0; sheetIndex < sheetNum; sheetIndex++)
            {
                ISheet sheet = wk.GetSheetAt(sheetIndex);
                IRow row5 = sheet.GetRow(5); if (row5 == null) continue;//第6行属性头
                int cellCount = row5.LastCellNum, rowCount = sheet.LastRowNum;//第1行标题
                // Sheets with fewer than 27 header cells or a LastRowNum under 10 are taken not to
                // be in this layout.
                if (cellCount < 27 || rowCount < 10) continue;//控制 非广联达格式的 excel表格
                E_Table et = new E_Table();
                DataTable dt = CreateDataTable();
                //从第7行开始读取.row0...5是 总标题行,属性行,表头行;row6是数据开始行
                string[] title = { "行号", "钢筋图片", "钢筋级别及图号(必填)", "钢筋编号(必填)", "根数(根)", "规格/直径(mm)", "钢筋特征", "单根长度(mm)", "钢筋总长(mm)", "重量(kg)", "备注", "弯曲操作等级" };
                // Titles and columns pair up by index, and a null entry means the field is located
                // but not stored.
                string[] columns = { null, Form_zh.zh["字段2"], Form_zh.zh["切号"], "Buzzhu", Form_zh.zh["根数"], Form_zh.zh["配点"], Form_zh.zh["补棒"], "Length", null, "Weight" };
                int[] col_index = new int[title.Length];
                for (int i = 0; i < title.Length - 2; i++)
                    for (int j = 0; j < cellCount; j++)
                    {//如果第j列存在数据,则进行 判断
                        if ((sheet.GetRow(5).GetCell(j)?.ToString() ?? "") != "")
                        {
                            if (sheet.GetRow(5).GetCell(j).ToString().Contains(title[i]))
                            { col_index[i] = j; break; }
                        }
                    }
                // A picture column not found in the header leaves its index at 0, and the sheet is
                // skipped.
                if (col_index[1] == 0) continue;
                for (int i = 6; i <= rowCount; i++)
                {
                    IRow row = sheet.GetRow(i);
                    // Only rows with text in column 25 become DataRows, so the DataTable rows do
                    // not line up with sheet rows here.
                    if (row != null && (row.GetCell(25)?.ToString() ?? "") != "")
                    {
                        DataRow dr = dt.NewRow();
                        for (int j = 0; j < title.Length - 2; j++)//j按照列扫描
                        {
                            if ((row.GetCell(col_index[j])?.ToString() ?? "") != "")
                            {//如果对某一列不需要读取数据,则不需要定义该列为需要读取的字符串数组中,同时该字符串字段的顺序号需要与对应列的数据类型一致.
                                string cellText = (row.GetCell(col_index[j])?.ToString() ?? "");
                                if (j == 1)
                                {//处理 钢筋图片 列
                                    if (cellText.Contains("Chart1ˇ"))//去掉转图片前后的 特殊符号
                                    {
                                        try
                                        {
                                            JTU jtu = JTU.ReadData(cellText, 0, 0, 190, 45, 1f);
                                            dr[j] = JTU.WriteData(jtu);
                                            // Shapes taller than the 45-pixel default get their
                                            // height plus 2 stored as a RowProp in 修饰.
                                            if (jtu.GetJTHeight() > 45)
                                            {
                                                RowProp rp = new RowProp();
                                                rp.RowH = jtu.GetJTHeight() + 2;
                                                dr["修饰"] = rp.Save();
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            MessageBox.Show("报表块号:" + (i - 2).ToString() + "图片读取异常," +
                                                "可能未按要求修改过文件结构格式,以至于信息错乱.\n" + ex.Message +
                                                "\n异常方法在\n文件:" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName +
                                                "\n 方法: " + System.Reflection.MethodBase.GetCurrentMethod().Name);
                                        }
                                    }
                                }
                                else if (columns[j] != null) dr[columns[j]] = cellText;
                            }
                        }
                        dt.Rows.Add(dr);
                    }
                }
                IRow row4 = sheet.GetRow(4);//获取 构件名，编号
                // The file name comes from cell 22 of row 4: "$" is removed and characters not
                // allowed in file names become '_', so "KL$1/2" becomes "KL1_2".
                string name = row4.GetCell(22).StringCellValue;
                name = name.Replace("$", "");
                foreach (char c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
                et.FileTree = "广联达板";
                et.dt = dt;
                et.Version = "9876594";
                // Unlike GetTableFromExcel, the file goes straight into savePath, named after that
                // cell.
                E_Table.Save(savePath + "\\" + name + ".Table", et, null, "");
                Count++;
            }
            if (Count > 0)
            {
                MessageBox.Show("成功转换 " + Count.ToString() + "个广联达平法筹划Excel到Table\n" +
                    "如需要添加表格,可以利用 爱喝牛奶#k*x 工具合并Table",
                         "转换成功");
                return true;
            }
            else
            {
                MessageBox.Show("转换失败,未检测获得广联达平法筹划格式的正规excel表格数据\n" +
                    "请检查是否按要求准备excel表格", "转换失败");
                return false;
            }
        }
    }
}
