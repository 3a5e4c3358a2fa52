/*
 * Prints card-style pages from the rows of the shared grid Print_Base.dgv1, using a template whose
 * drawable elements sit in Fm_list. ExtractData loads the template named by PrintSetup.CardStyle,
 * copies header text down onto later rows' cell Tags, and groups row indices into printDatas.
 * There are three layouts: quality card "质检卡片1" with variable page heights (SetQualityPages),
 * other quality cards with one row per page, and grid layouts matching "NxM" in CardLayout
 * (SetCardPages). DocumentPrintPage then runs once per page, using currentPage as its cursor into
 * printDatas, and draws through DrawCard or qualityPrint. Both resolve placeholder text through
 * zifubianliangjiexi, and both reset currentPage to 0 after the last page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DrawShape;
using liaopai;
using Cards;
using com.google.zxing.common;
using com.google.zxing;
using System.Drawing.Imaging;

namespace Etable
{
    public class Print_GJCard : Print_GJ
    {
        /// <summary>
        /// Grid column count parsed from CardLayout by SetCardPages. It stays at its earlier value,
        /// 1 at first, when the layout lacks the offset pair the regex requires.
        /// </summary>
        private int cardColumns = 1;
        private int cardRows = 1;
        /// <summary>
        /// Number of grid rows a page can hold; it is set to cardColumns * cardRows in the same
        /// step that parses them.
        /// </summary>
        private int cardsPerPage = 1;
        /// <summary>
        /// Y position where quality-card entries start: 10 below the template field containing
        /// "##备注信息##". Set by SetQualityPages.
        /// </summary>
        private int remarkTop = 0;
        /// <summary>
        /// Height of the "##统计##" template field. qualityPrint draws the statistics block only when
        /// this exceeds 50, and SetQualityPages adds it to each page height.
        /// </summary>
        private int statisticsHeight = 0;
        private bool hasCompanyInfo = false;
        private bool hasDensity = false;
        /// <summary>
        /// Centered in both directions by DrawCard before any field is drawn; DrawSingle_Text lays
        /// its text out with it.
        /// </summary>
        private StringFormat strFormat_SunSty = new StringFormat();
        /// <summary>
        /// Shared by the vertical text fields; its Alignment is overwritten by each field before
        /// drawing, so later users get the last field's alignment.
        /// </summary>
        private StringFormat strFormat_str = new StringFormat();
        /// <summary>
        /// Text after the last '=' of a row's printModeFlag in the special merge mode;
        /// zifubianliangjiexi returns it for "##统计##". When a row has no such text, it keeps the
        /// previous card's value.
        /// </summary>
        private string strPath = "";
        /// <summary>
        /// Builds printDatas for the chosen layout and resets the page cursor; DocumentPrintPage
        /// relies on both.
        /// </summary>
        public override void ExtractData()
        {
            try
            {
                // Loads the template file named after CardStyle from the PrintGJ folder under the
                // startup path. Everything below reads Fm_list afterwards.
                OpenFile(Application.StartupPath + @"\PrintGJ\" + PrintSetup.CardStyle + ".lpt");

                // Only when the template has a "##备注信息##" vertical field: rows with an empty
                // printModeFlag and module text of 2 to 99 characters act as headers. Their text
                // is stored in the userName cell Tag of each following non-header row, which
                // zifubianliangjiexi returns for "##备注信息##". Example: header "ABC_合2" is cut at
                // "_合" to "ABC".
                if (Table.setup.SeparateStatistics)
                {
                    for (int a = 0; a < Fm_list.Count; a++)
                    {
                        if (Fm_list[a] is LaPai_String1)
                        {
                            if (((LaPai_String1)Fm_list[a]).Text == "##备注信息##")
                            {
                                string lastModule = "";
                                // Like every row loop in this class, this stops one short of
                                // RowCount.
                                for (int j = 0; j < Print_Base.dgv1.RowCount - 1; j++)
                                {
                                    string moduleText = Print_Base.dgv1[PrintSetup.module, j].Value?.ToString() ?? "";
                                    if ((Print_Base.dgv1[PrintSetup.printModeFlag, j].Value?.ToString() ?? "") == "" && moduleText.Length > 1 && moduleText.Length < 100)
                                    {
                                        int suffixIndex = moduleText.IndexOf("_合");
                                        // The text is cut only when "_合" is found after index 0. A
                                        // header that starts with "_合" is kept whole.
                                        if (suffixIndex > 0) { moduleText = moduleText.Substring(0, suffixIndex); } //如果有 '_合' ，删除
                                        lastModule = moduleText;
                                    }
                                    else
                                    {
                                        // Rows before the first header get no Tag, because
                                        // lastModule is still empty there.
                                        if (lastModule.Length > 1) Print_Base.dgv1[PrintSetup.userName, j].Tag = lastModule;
                                    }
                                }
                                // Only the first matching template field triggers the copy, so it
                                // runs once per call.
                                break;
                            }
                        }
                    }
                }

                #region 转四色为单色
                // On "生产计划卡" paper, each template image is replaced by the result of
                // Dgv.SolidColor before anything is drawn.
                if (PrintSetup.PaperName == "生产计划卡")//生产计划卡工艺明细单
                {
                    for (int i = 0; i < Fm_list.Count; i++)
                    {
                        if (Fm_list[i] is LaPai_Image)
                        {
                            LaPai_Image img = (LaPai_Image)Fm_list[i];
                            if (img.Image != null)
                                img.Image = Dgv.SolidColor((Bitmap)img.Image);
                        }
                    }
                }
                #endregion

                #region 清除标题前的文本+小结 如“”工程工序流水单“”ID123455888
                GetTitle();
                // A trailing "+ID" with digits is removed from B_lb only when the match is longer
                // than 4 characters, so at least two digits are needed. "Name+ID12" becomes
                // "Name", while "Name+ID5" stays. Replace drops every copy of the matched text,
                // not only the trailing one.
                Match match = Regex.Match(B_lb, @"\+ID\d+$");
                if (match.Value.Length > 4) B_lb = B_lb.Replace(match.Value, "");
                #endregion

                if (PrintSetup.PaperName == "质检卡片")
                {
                    if (PrintSetup.CardStyle == "质检卡片1")
                    {
                        // The group heights computed here drive the first page's paper size;
                        // qualityPrint sets the size of each later page.
                        SetQualityPages();
                        printDocument.DefaultPageSettings.Landscape = false;
                        // The first page's height comes from the first group's Height, which
                        // SetQualityPages computed.
                        printDocument.DefaultPageSettings.PaperSize = new PaperSize("", (int)Lp_xy.width, printDatas[0].Height);
                    }
                    else
                    {
                        // One page per row that has a userID, is selected when SelectionRows is
                        // on, and, for "按工艺卡片" styles, has userCol text longer than one character.
                        // Page numbers count from 1.
                        printDatas = new List<PrintData>();
                        for (int i = 0; i < Print_Base.dgv1.RowCount - 1; i++)
                        {
                            if ((Print_Base.dgv1[PrintSetup.userID, i].Value?.ToString() ?? "") != "")
                            {
                                if (!PrintSetup.SelectionRows || Print_Base.dgv1.Rows[i].Selected) //设置标签列打印
                                {
                                    if (!PrintSetup.CardStyle.StartsWith("按工艺卡片") || (PrintSetup.CardStyle.StartsWith("按工艺卡片") && (Print_Base.dgv1[PrintSetup.userCol, i].Value?.ToString() ?? "").Length > 1))
                                    {
                                        PrintData pd = new PrintData
                                        {
                                            Row = new List<int> { i },
                                            Page = printDatas.Count + 1
                                        };
                                        printDatas.Add(pd);
                                    }

                                }
                            }
                        }

                        //设置纸张大小
                        if (PrintSetup.PaperVertical)
                            printDocument.DefaultPageSettings.PaperSize = new PaperSize("", (int)Lp_xy.height, (int)Lp_xy.width);
                        else
                            printDocument.DefaultPageSettings.PaperSize = new PaperSize("", (int)Lp_xy.width, (int)Lp_xy.height);
                    }

                }
                else if (Regex.IsMatch(PrintSetup.CardLayout, "\\d+x\\d"))
                {
                    // Reached only when CardLayout contains digits, an 'x' and a digit; other
                    // layouts keep whatever printDatas already held.
                    SetCardPages();
                }
                // Runs for every layout, after printDatas is filled.
                SetPages();

                // Resets the cursor so the first DocumentPrintPage call draws group 0.
                currentPage = 0;
            }
            catch (Exception err)
            {
                // Errors are shown with the class and method name and are not rethrown; printDatas
                // is left as far as it got.
                MessageBox.Show("数据读取发生错误！" + err.Message + "\n" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// PrintPage handler. It draws the group at currentPage, advances the cursor, and tells the
        /// print system whether another page follows.
        /// </summary>
        public override void DocumentPrintPage(object sender, PrintPageEventArgs e)
        {
            if (PrintSetup.PaperName == "质检卡片")
            {
                if (PrintSetup.CardStyle == "质检卡片1")
                {
                    // qualityPrint advances currentPage and sets HasMorePages itself, so the
                    // return skips the shared tail below.
                    if (printDatas.Count > 0)
                        qualityPrint(e);
                    return;
                }
                if (currentPage < printDatas.Count)
                {
                    // With isPrint set, the card is shifted 15 right and 10 up. This handler sets
                    // isPrint when a full pass ends.
                    if (isPrint)
                        DrawCard(e.Graphics, 15, -10, printDatas[currentPage].Row[0]);
                    else DrawCard(e.Graphics, 0, 0, printDatas[currentPage].Row[0]);
                }
            }
            else if (Regex.IsMatch(PrintSetup.CardLayout, "\\d+x\\d"))
            {
                if (currentPage < printDatas.Count)
                {
                    // Counts cards placed on this page; its value matches i.
                    int cardIndex = 0;
                    List<int> Row = printDatas[currentPage].Row;
                    for (int i = 0; i < Row.Count; i++)
                    {
                        // Cards fill left to right, then top to bottom. With 3 columns the fifth
                        // card (cardIndex = 4) lands in column 1, row 1.
                        DrawCard(e.Graphics, paperLeft + (int)Lp_xy.width * (cardIndex % cardColumns), paperTop + (int)Lp_xy.height * (cardIndex / cardColumns), Row[i]);
                        cardIndex++;
                    }
                }
                // Footer at the bottom right: page number over pageCount, followed by the print
                // time.
                if (currentPage < printDatas.Count) e.Graphics.DrawString("序号:" + printDatas[currentPage].Page.ToString() + "/" + pageCount.ToString() + "   打印时间: " + time, new Font("微软雅黑", 9), solidBrush, paperWidth - 230, paperHeigh - intBottom + 8);
            }

            // Shared tail for the one-row-per-page and grid layouts.
            currentPage++;
            if (currentPage < printDatas.Count)
            {
                e.HasMorePages = true;
            }
            else
            {
                // After the last page the cursor returns to 0, so the same document can be printed
                // again from the start.
                SetHardMargin();
                isPrint = true;
                currentPage = 0;
                e.HasMorePages = false;
            }
        }
        /// <summary>
        /// Draws one variable-height quality card: template text fields, then one entry per row of
        /// the group, then optional statistics and company info. The next page's paper size comes
        /// from that group's Height.
        /// </summary>
        private void qualityPrint(PrintPageEventArgs e)
        {
            // pageCount is set by SetPages; groups past it draw nothing but still advance the
            // cursor.
            if (currentPage < pageCount)
            {
                List<int> Row = printDatas[currentPage].Row;
                for (int i = 0; i < Fm_list.Count; i++)
                {
                    if (Fm_list[i] is LaPai_String1)
                    {
                        LaPai_String1 field = (LaPai_String1)Fm_list[i];
                        strFormat_str.Alignment = field.StringAlignment;
                        // The remark field is skipped because the row entries below fill that
                        // area, starting at remarkTop.
                        if (field.Text == "##备注信息##")
                            continue;
                        string value = zifubianliangjiexi(field.Text, Row[0]);
                        if (value.Length > 0)
                        {
                            if (field.Text == "##设备信息##")
                            {
                                // Long equipment text containing a bracket is cut to a short
                                // prefix; the newline case is described below.
                                if (value.Length > 10 && (value.Contains("【") || value.Contains("（") || value.Contains("利润】")))
                                {
                                    // With no newline at index 4 to 17, the cut falls before a '('
                                    // at 4 to 17, else before an '@' at 6 to 17, else after the
                                    // first '#', else after 16 characters. Example:
                                    // "Press12(x)【a】" has '(' at 7, so end = 6 and "Press12" is
                                    // kept.
                                    int hashIndex = value.IndexOf('#');
                                    int atIndex = value.IndexOf('@');
                                    int bracketIndex = value.IndexOf('(');
                                    int end = value.IndexOf('\n');
                                    // A newline at index 4 to 17 is the preferred cut point; end
                                    // is moved back one so the newline itself is dropped. For
                                    // example, "ABCDE\n…" gives end = 4 and keeps "ABCDE".
                                    if (end < 18 && end > 3) end--;
                                    else if (bracketIndex < 18 && bracketIndex > 3) end = bracketIndex - 1;
                                    else if (atIndex < 18 && atIndex > 5) end = atIndex - 1;
                                    else if (hashIndex > 0) end = hashIndex;
                                    else end = Math.Min(value.Length - 1, 15);

                                    // end is an inclusive end index, hence the + 1.
                                    value = value.Substring(0, end + 1).Replace("（", "");
                                }
                                else
                                {
                                    // Short or bracket-free equipment text only loses its "【尺寸】"
                                    // marker.
                                    value = value.Replace("【尺寸】", "");
                                }
                            }
                            e.Graphics.DrawString(value, field.Font, new SolidBrush(Color.Black), field.Spoint.X, field.Spoint.Y, strFormat_str);
                        }
                    }
                }
                // Entries are stacked downward from the remark position.
                int intTop = remarkTop;
                double totalCount = 0;
                for (int j = 0; j < Row.Count; j++)
                {
                    strFormat.Alignment = StringAlignment.Far;
                    // Entry number such as "1、", right-aligned so it ends at x = 30.
                    e.Graphics.DrawString(((j + 1)).ToString() + "、", new Font("微软雅黑", 10, FontStyle.Regular), solidBrush, 30, intTop, strFormat);
                    strFormat.Alignment = StringAlignment.Near;
                    string label = Print_Base.dgv1[PrintSetup.C_质检员, Row[j]].Value?.ToString() + "：" + Print_Base.dgv1[PrintSetup.userName, Row[j]].Value?.ToString();
                    e.Graphics.DrawString(label, new Font("微软雅黑", 14, FontStyle.Regular), solidBrush, 35, intTop, strFormat);
                    // Estimates where the label ends at 10 units per character; a 6-character
                    // label gives 32 + 60 = 92.
                    int colonX = 32 + (label.Length * 10);
                    e.Graphics.DrawString("：", new Font("微软雅黑", 9, FontStyle.Regular), solidBrush, colonX, intTop, strFormat);
                    #region 密度、含量
                    if (hasDensity)
                    {
                        // Density text comes from the userCount column and is drawn only when
                        // longer than one character.
                        string density = Print_Base.dgv1[PrintSetup.userCount, Row[j]].Value?.ToString() ?? "";
                        if (density.Length > 1)
                        {
                            // Counts how many 9-unit characters fit between the colon and x = 200,
                            // minus one, but at least one. With colonX = 92 that is 108 / 9 - 1 = 11.
                            int maxChars = Math.Max(1, (200 - colonX) / 9 - 1);
                            if (density.Length > maxChars)
                            {
                                // A long value is split at its brackets and drawn as two lines
                                // when the first two pieces each fit. Pieces after the second are
                                // not drawn. "AB（CD" draws "AB" above "CD".
                                string[] parts = density.Split(new string[] { "（", "【", "(" }, StringSplitOptions.RemoveEmptyEntries);
                                if ((parts.Length > 1) && (parts[0].Length < maxChars) && (parts[1].Length < maxChars))
                                {
                                    e.Graphics.DrawString(parts[0], new Font("微软雅黑", 9, FontStyle.Regular), solidBrush, colonX + 20, intTop - 8, strFormat);
                                    e.Graphics.DrawString(parts[1], new Font("微软雅黑", 9, FontStyle.Regular), solidBrush, colonX + 20, intTop + 5, strFormat);
                                }
                                else
                                {
                                    // Otherwise opening brackets are removed, and the text is
                                    // drawn on one line if it fits or on two lines if not.
                                    density = density.Replace("（", "").Replace("【", "");
                                    if (density.Length < maxChars)
                                        e.Graphics.DrawString(density, new Font("微软雅黑", 9, FontStyle.Regular), solidBrush, colonX + 20, intTop, strFormat);
                                    else
                                    {
                                        e.Graphics.DrawString(density.Substring(0, maxChars), new Font("微软雅黑", 9, FontStyle.Regular), solidBrush, colonX + 20, intTop - 8, strFormat);
                                        // The second line holds at most maxChars characters, and
                                        // anything past 2 * maxChars is not drawn.
                                        e.Graphics.DrawString(density.Substring(maxChars, Math.Min(maxChars, density.Length - maxChars)), new Font("微软雅黑", 9, FontStyle.Regular), solidBrush, colonX + 20, intTop + 5, strFormat);
                                    }
                                }
                            }
                            else
                            {
                                // Short values only lose a full-width closing bracket.
                                density = density.Replace("）", "");
                                e.Graphics.DrawString(density, new Font("微软雅黑", 9, FontStyle.Regular), solidBrush, colonX + 20, intTop, strFormat);
                            }
                        }
                    }
                    else
                    {
                        strFormat.Alignment = StringAlignment.Center;
                        // Without density data, a blank range is drawn centered at x = 200 to be
                        // filled in by hand.
                        e.Graphics.DrawString("（____~____）", new Font("微软雅黑", 9, FontStyle.Regular), solidBrush, 200, intTop, strFormat);
                    }
                    #endregion
                    // Together with the + 12 below, each row advances by its height plus 20, the
                    // same allowance SetQualityPages used for page height.
                    intTop += 8;

                    strFormat.Alignment = StringAlignment.Center;
                    // At zoom above 1, the on-screen row height is divided back to its unzoomed
                    // size. For example, 60 at zoom 1.5 gives 40 before Dgv.Round.
                    int rowHeight = (Dgv.fZoom > 1f) ? Dgv.Round(Print_Base.dgv1.Rows[Row[j]].Height / Dgv.fZoom, 1) : Print_Base.dgv1.Rows[Row[j]].Height;
                    // The QR_CodeContent cell text is centered at x = 200, halfway down the entry.
                    e.Graphics.DrawString(Print_Base.dgv1[PrintSetup.QR_CodeContent, Row[j]].Value?.ToString() ?? "", new Font("微软雅黑", 10, FontStyle.Regular), solidBrush, 200, intTop + (rowHeight / 2), strFormat);
                    try
                    {
                        // Draws the row's BarcodeContent value as an image at x = 5, scaled to
                        // jtuW by the row height. A failure is reported per row and the loop
                        // continues.
                        JTU jtu = JTU.ReadData(Print_Base.dgv1[PrintSetup.BarcodeContent, Row[j]].Value, 5, intTop, jtuW, rowHeight, 1f);
                        jtu.DrawJT(e.Graphics);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message + "\n" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                    // Sums the refundID column, converted by Dgv.TextToNum with default 0. The
                    // total is handed to the statistics QR code.
                    totalCount += Dgv.TextToNum(Print_Base.dgv1[PrintSetup.refundID, Row[j]].Value, 0);
                    intTop += rowHeight + 12;
                }

                if (statisticsHeight > 50)
                {
                    for (int k = 0; k < Fm_list.Count; k++)
                    {
                        if (Fm_list[k] is LaPai_String)
                        {
                            if (((LaPai_String)Fm_list[k]).Text == "##统计##")
                            {
                                // y is intTop - 12, which undoes the last row's + 12. Since the
                                // total is positive, DrawText ignores the field's own Y and draws
                                // at this y; a zero total falls back to the field Y.
                                DrawText(e.Graphics, (LaPai_String)Fm_list[k], 0, intTop - 12, Row[0], Math.Round(totalCount,2));
                                intTop += statisticsHeight - 8;
                            }
                        }
                    }
                }
                if (hasCompanyInfo)
                {
                    // Centered horizontally on the card width, using whatever alignment the last
                    // vertical field left on strFormat_str.
                    e.Graphics.DrawString(PrintSetup.CompanyInfo, new Font("微软雅黑", 9, FontStyle.Regular), new SolidBrush(Color.Black), (int)Lp_xy.width / 2, intTop, strFormat_str);
                }
            }
            currentPage++;
            if (currentPage < pageCount)
            {
                // The next page's height is set on the event's page settings before HasMorePages,
                // so each group prints on paper of its own length.
                e.PageSettings.PaperSize = new PaperSize("", (int)Lp_xy.width, printDatas[currentPage].Height);
                e.HasMorePages = true;
            }
            else
            {
                // Restores the default paper size to the first group's height, ready for the next
                // pass.
                printDocument.DefaultPageSettings.PaperSize = new PaperSize("", (int)Lp_xy.width, printDatas[0].Height);
                isPrint = true;
                currentPage = 0;
                e.HasMorePages = false;
            }
        }

        /// <summary>
        /// Splits qualifying rows into pages of up to cardsPerPage cards for the grid layout drawn
        /// by DocumentPrintPage.
        /// </summary>
        private void SetCardPages()
        {
            // The layout must read like "3x2 10x-5": 3 columns and 2 rows give 6 cards per page.
            // The row count is a single digit.
            if (Regex.IsMatch(PrintSetup.CardLayout, @"(?<reg1>\d+)x(?<reg2>\d) *(?<reg3>-?\d+)x(?<reg4>-?\d+)"))
            {
                Match match = Regex.Match(PrintSetup.CardLayout, @"(?'reg1'\d+)x(?'reg2'\d) *(?'reg3'-?\d+)x(?'reg4'-?\d+)");

                cardColumns = int.Parse(match.Groups["reg1"].Value);
                cardRows = int.Parse(match.Groups["reg2"].Value);
                cardsPerPage = cardColumns * cardRows;
            }
            printDatas = new List<PrintData>();
            // row advances only inside the inner loop, which walks rows until the page holds
            // cardsPerPage cards or the grid ends.
            for (int row = 0; row < Print_Base.dgv1.RowCount - 1; )
            {
                PrintData pd = new PrintData { Row = new List<int>() };
                for (int numRow = 0; numRow < cardsPerPage && row < Print_Base.dgv1.RowCount - 1; row++)
                {
                    // Hidden rows and rows without a userID are skipped. For "按工艺卡片" styles this
                    // path tests userName, while ExtractData's one-per-page path tests userCol.
                    if (Print_Base.dgv1.Rows[row].Visible && (Print_Base.dgv1[PrintSetup.userID, row].Value?.ToString() ?? "") != "")
                    {
                        if (!PrintSetup.SelectionRows || Print_Base.dgv1.Rows[row].Selected)
                        {
                            if (!PrintSetup.CardStyle.StartsWith("按工艺卡片") || (PrintSetup.CardStyle.StartsWith("按工艺卡片") && (Print_Base.dgv1[PrintSetup.userName, row].Value?.ToString() ?? "").Length > 1))
                            {
                                pd.Row.Add(row);
                                numRow++;
                            }
                        }
                    }
                }
                // A page is added even if none of the remaining rows qualified, so the last
                // PrintData can have no rows.
                pd.Page = printDatas.Count + 1;
                printDatas.Add(pd);
            }
        }
        /// <summary>
        /// Reads template markers into the quality-card fields, then groups rows into pages and
        /// computes each page's height.
        /// </summary>
        private void SetQualityPages()
        {
            for (int i = 0; i < Fm_list.Count; i++)
            {
                if (Fm_list[i] is LaPai_String)
                {
                    if (((LaPai_String)Fm_list[i]).Text.Contains("##备注信息##"))
                    {
                        // Entries start 10 below the remark field. Density is shown only when the
                        // same field text also contains "##密度含量".
                        remarkTop = (int)((LaPai_String)Fm_list[i]).Spoint.Y + 10;
                        if (((LaPai_String)Fm_list[i]).Text.Contains("##密度含量"))
                            hasDensity = true;
                    }
                    else if (((LaPai_String)Fm_list[i]).Text.Contains("##统计##"))
                        statisticsHeight = (int)((LaPai_String)Fm_list[i]).Heigth;
                }
                else if (Fm_list[i] is LaPai_String1)
                {
                    if (((LaPai_String1)Fm_list[i]).Text.Contains("##公司信息##"))
                        hasCompanyInfo = true;
                }
            }
            // A row whose userName is longer than one character starts a group. Following rows
            // with shorter userName text join it, and only rows with BarcodeContent are added and
            // counted toward the height.
            printDatas = new List<PrintData>();
            int n_row = 0;
            while (n_row < Print_Base.dgv1.RowCount - 1)
            {
                // Rows without a userID, or unselected when SelectionRows is on, are never
                // grouped.
                if ((Print_Base.dgv1[PrintSetup.userID, n_row].Value?.ToString() ?? "") == "" || (PrintSetup.SelectionRows && !Print_Base.dgv1.Rows[n_row].Selected)) //设置标签列打印
                {
                    n_row++;
                    continue;
                }
                if ((Print_Base.dgv1[PrintSetup.userName, n_row].Value?.ToString() ?? "").Length > 1)
                {
                    PrintData pd = new PrintData { Row = new List<int>() };
                    int height = 0;
                    // The starting row is always examined, so a group holds at least that row when
                    // it has a barcode.
                    do
                    {
                        if ((Print_Base.dgv1[PrintSetup.BarcodeContent, n_row].Value?.ToString() ?? "") != "")
                        {
                            // Each barcode row adds its unzoomed height plus 20, matching how far
                            // qualityPrint moves down per entry.
                            height += ((Dgv.fZoom > 1f) ? Dgv.Round(Print_Base.dgv1.Rows[n_row].Height / Dgv.fZoom, 1) : Print_Base.dgv1.Rows[n_row].Height) + 20;
                            pd.Row.Add(n_row);
                        }
                        n_row++;
                    }
                    while ((Print_Base.dgv1[PrintSetup.userName, n_row].Value?.ToString() ?? "").Length < 2 && n_row < Print_Base.dgv1.RowCount - 1);
                    pd.Page = printDatas.Count + 1;
                    // Page height = rows + remarkTop + statisticsHeight + 25 with company info +
                    // 15. Two 40-high rows give 120; with remarkTop 200, statistics 60 and company
                    // info, that is 120 + 200 + 60 + 25 + 15 = 420.
                    pd.Height = height + remarkTop + statisticsHeight + (hasCompanyInfo ? 25 : 0) + 15;
                    printDatas.Add(pd);
                }
                else
                    n_row++;
            }
        }

        /// <summary>
        /// Draws every template element for one grid row, offset by x and y. The grid layout calls
        /// it once per cell, and the other quality cards once per page.
        /// </summary>
        public void DrawCard(Graphics gra, int x, int y, int row)
        {
            strFormat_SunSty.LineAlignment = StringAlignment.Center;
            strFormat_SunSty.Alignment = StringAlignment.Center;

            #region 合并模式读取 文本解析
            // In this merge mode, the row's printModeFlag text supplies the title fields used by
            // the placeholders.
            if (Table.setup.MergeMode == "无工序rh5BQIywPzM63p3a0zPA")
            {
                string strFlow = Print_Base.dgv1[PrintSetup.printModeFlag, row].Value?.ToString() ?? "";
                int intHeb = strFlow.LastIndexOf('=');

                // "D1》L2》Name》Sub=path" gives B_dh "D1", B_lc "L2", B_lb "Name\nSub" and strPath
                // "path". The '=' must come after index 6. These shared fields keep their values
                // for the cards that follow.
                if (intHeb > 6)
                {
                    string[] parts = strFlow.Substring(0, intHeb).Split('》');
                    if (parts.Length > 2)
                    {
                        B_dh = parts[0];
                        B_lc = parts[1];
                        B_lb = parts[2] + (parts.Length > 3 ? "\n" + parts[3] : "");
                    }
                    if (strFlow.Length > intHeb + 1) strPath = strFlow.Substring(intHeb + 1);//地址
                }
            }
            #endregion

            for (int i = 0; i < Fm_list.Count; i++)
            {
                if (Fm_list[i] is LaPai_String)
                {
                    LaPai_String field = (LaPai_String)Fm_list[i];
                    // "##统计##" fields show the row's BarcodeContent image instead of text.
                    if (field.Text == "##统计##")
                    {
                        try
                        {
                            #region 条形码绘制
                            float zoom = 1.0f;
                            int JTU_height = (Dgv.fZoom > 1f) ? Dgv.Round(Print_Base.dgv1.Rows[row].Height / Dgv.fZoom, 1) : Print_Base.dgv1.Rows[row].Height;
                            // Fields wider than 190 scale the barcode by 1.2, so a row height of
                            // 40 becomes 48 and the width becomes jtuW * 1.2.
                            if (field.Width > 190)
                            {
                                zoom = 1.2f;
                                JTU_height = Dgv.Round(JTU_height * zoom, 1);
                            }
                            JTU entity = JTU.ReadData(Print_Base.dgv1[PrintSetup.BarcodeContent, row].Value, x + (int)field.Spoint.X, y + (int)field.Spoint.Y, Dgv.Round(jtuW * zoom, 1), JTU_height, zoom);
                            entity.DrawJT(gra);
                            #endregion
                        }
                        catch (Exception err)
                        {
                            MessageBox.Show(err.Message + "\n" + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if (field.Text == "##二维码##")
                        DrawText(gra, field, x, y, row);
                    else
                        DrawSingle_Text(gra, field, x, y, row);
                    continue;
                }
                if (Fm_list[i] is LaPai_String1)
                {
                    LaPai_String1 field = (LaPai_String1)Fm_list[i];
                    #region 绘制竖向的字符串
                    strFormat_str.Alignment = field.StringAlignment;
                    string value = zifubianliangjiexi(field.Text, row);
                    if (value.Length > 0)
                    {
                        // The remark keeps the field's font family and size but drops its style.
                        if (field.Text == "##备注信息##")
                            gra.DrawString(value, new Font(field.Font.FontFamily, field.Font.Size, FontStyle.Regular), new SolidBrush(Color.Black), x + field.Spoint.X, y + field.Spoint.Y, strFormat_str);
                        else
                            gra.DrawString(value, field.Font, new SolidBrush(Color.Black), x + field.Spoint.X, y + field.Spoint.Y, strFormat_str);
                    }
                    #endregion
                    continue;
                }
                else if (Fm_list[i] is LaPai_Image)
                {
                    LaPai_Image img = (LaPai_Image)Fm_list[i];
                    if (img.Image != null)
                        gra.DrawImage(img.Image, x + img.Spoint.X, y + img.Spoint.Y, img.Width, img.Heigth);
                    continue;
                }
                else if (Fm_list[i] is LaPai_Line)
                {
                    LaPai_Line line = (LaPai_Line)Fm_list[i];
                    gra.DrawLine(pen, x + line.Spoint.X, y + line.Spoint.Y, x + line.Epoint.X, y + line.Epoint.Y);
                    continue;
                }
                else if (Fm_list[i] is LaPai_Rectangle)
                {
                    LaPai_Rectangle rect = (LaPai_Rectangle)Fm_list[i];
                    // A rectangle is skipped only when PrintRectangle is on, the paper is "生产计划卡"
                    // and its height is at least 100.
                    if (false == PrintSetup.PrintRectangle || PrintSetup.PaperName != "生产计划卡" || rect.Heigth < 100)
                    {
                        gra.DrawRectangle(pen_x, x + rect.Spoint.X, y + rect.Spoint.Y, rect.Width, rect.Heigth);
                    }
                    continue;
                }
            }
        }

        private void SetCenterFormat()
        {
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;
            strFormat.Trimming = StringTrimming.EllipsisCharacter;
        }
        /// <summary>
        /// Copies refundUnit header text (2 to 19 characters, empty printModeFlag) into the 彩印 cell
        /// Tag of the following rows. DrawText puts that Tag into the QR text.
        /// </summary>
        private void JisuanDan()
        {
            SetCenterFormat();
            string lastUnit = "";
            for (int i = 0; i < Print_Base.dgv1.RowCount - 1; i++)
            {
                string unitText = Print_Base.dgv1[PrintSetup.refundUnit, i].Value?.ToString() ?? "";
                if ((Print_Base.dgv1[PrintSetup.printModeFlag, i].Value?.ToString() ?? "") == "" && unitText.Length > 1 && unitText.Length < 20)
                {
                    lastUnit = unitText;
                }
                else
                {
                    if (lastUnit != "")
                        Print_Base.dgv1[PrintSetup.彩印, i].Tag = lastUnit;
                }
            }
        }

        /// <summary>
        /// Builds the QR text from the placeholders found in PrintSetup.QR_CodeContent; each one
        /// found appends a labeled line. The text is encoded as a 60×60 QR code and stretched into
        /// the field's rectangle.
        /// </summary>
        private void DrawText(Graphics gra, LaPai_String field, int intX, int intY, int row, double countSum = 0)
        {
            string qrText = "";
            if (PrintSetup.QR_CodeContent.Contains("##彩印底图##"))
            {
                // A Tag set by JisuanDan takes priority over the 刀糊 image data.
                if (Print_Base.dgv1[PrintSetup.彩印, row].Tag != null)
                    qrText += "\n【发泡珠绒】" + Print_Base.dgv1[PrintSetup.彩印, row].Tag.ToString() + "\n";
                else if (Print_Base.dgv1[PrintSetup.刀糊, row].Value is byte[])
                {
                    // The image is read at a fixed size only to call GetBJJG; it is not drawn.
                    JTU jtuT = JTU.ReadData(Print_Base.dgv1[PrintSetup.刀糊, row].Value, 0, 0, 190, 45, 1f);
                    qrText += "\n【版径尺寸】" + jtuT.GetBJJG() + "\n";
                }
            }
            if (PrintSetup.QR_CodeContent.Contains("##公司信息##"))
                qrText += "\n【发自】" + PrintSetup.CompanyInfo;
            if (PrintSetup.QR_CodeContent.Contains("##生产进度跟踪(入口)##") || PrintSetup.QR_CodeContent.Contains("##生产进度跟踪(出口)##"))
                qrText += "\n【调令】" + B_xmmc;

            if (PrintSetup.QR_CodeContent.Contains("##会计代号##"))
                qrText += "\n【订号】" + B_dh + "\n【联次】" + B_lc + "\n【编号】" + B_lb;

            if (PrintSetup.QR_CodeContent.Contains("##流水明细##"))
                qrText += "\n【流水】" + Print_Base.dgv1[PrintSetup.userName, row].Value?.ToString();
            if (PrintSetup.QR_CodeContent.Contains("##地址##"))
                qrText += "\n【地址】" + Print_Base.dgv1[PrintSetup.refundID, row].Value?.ToString() + "\n";
            if (PrintSetup.QR_CodeContent.Contains("##质检人##"))
                qrText += "\n【质检】" + Print_Base.dgv1[PrintSetup.userCount, row].Value?.ToString() + "\n";

            // qualityPrint's positive total replaces the row's refundUnit value.
            if (PrintSetup.QR_CodeContent.Contains("##产品单价##"))
                qrText += "\n【金额】" + (countSum > 0 ? countSum : Print_Base.dgv1[PrintSetup.refundUnit, row].Value) + "\n";

            if (PrintSetup.QR_CodeContent.Contains("##自定义##"))
                qrText += "\n【自定义】" + Print_Base.dgv1[PrintSetup.remark, row].Value?.ToString();

            // Each appended piece starts with "\n【", so any placeholder found yields more than 2
            // characters.
            if (qrText.Length > 2)
            {
                MultiFormatWriter writer = new MultiFormatWriter();
                ByteMatrix bit = writer.encode(qrText, BarcodeFormat.QR_CODE, 60, 60);
                // With a positive countSum the field's Y is ignored, and intY alone places the
                // code; qualityPrint relies on this.
                RectangleF layoutRectangle = new RectangleF(intX + field.Spoint.X, intY + (countSum > 0 ? 0 : field.Spoint.Y), field.Width, field.Heigth);
                gra.DrawImage(ConvertTo(bit), layoutRectangle);
            }
        }

        /// <summary>
        /// Each matrix cell becomes one pixel: cells not equal to -1 become black, the rest white.
        /// DrawImage later stretches the small bitmap to the target rectangle.
        /// </summary>
        private static Bitmap ConvertTo(ByteMatrix mat)
        {
            int width = mat.Width;
            int height = mat.Height;
            Bitmap map = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            for (int x = 0; x < width; x++)
            {
                for (int y = 0; y < height; y++)
                {
                    map.SetPixel(x, y, mat.get_Renamed(x, y) != -1 ? System.Drawing.ColorTranslator.FromHtml("#000000") : System.Drawing.ColorTranslator.FromHtml("#FFFFFF"));
                }
            }
            return map;
        }

        private void DrawSingle_Text(Graphics gra, LaPai_String field, int intX, int intY, int row)
        {
            // The rename is stored on the template field itself, so later cards see the new text.
            if (field.Text == "##名称信息1##") field.Text = "##品名##"; else if (field.Text == "##名称信息2##") field.Text = "##订单号##";
            string value = zifubianliangjiexi(field.Text, row);
            if (value.Length > 0)
            {
                RectangleF layoutRectangle = new RectangleF(intX + field.Spoint.X, intY + field.Spoint.Y, field.Width, field.Heigth);
                // Font size is half the field height: 30 gives 15. Ordinary fields turn sizes
                // above 14 into 12, so 15 prints as 12 bold while 14 stays 14.
                int fzSize = (int)Math.Round(field.Heigth / 2f);
                Font font;
                if (field.Text == "##批号##")
                {
                    // Batch numbers keep the uncapped size.
                    font = new Font("微软雅黑", fzSize, FontStyle.Regular);
                }
                else if (field.Text == "##正文##" || field.Text == "##备注信息##")
                {
                    // Body and remark text use 9 pt above 20 characters, else 10 pt, then return
                    // without the bold path.
                    if (value.Length > 20) gra.DrawString(value, new Font("微软雅黑", 9, FontStyle.Regular), solidBrush, layoutRectangle, strFormat_SunSty);
                    else gra.DrawString(value, new Font("微软雅黑", 10, FontStyle.Regular), solidBrush, layoutRectangle, strFormat_SunSty); return;
                }
                else
                {
                    font = new Font("微软雅黑", (fzSize > 14 ? 12 : fzSize), FontStyle.Bold);
                }
                gra.DrawString(value, font, solidBrush, layoutRectangle, strFormat_SunSty);
            }
        }

        /// <summary>
        /// Replaces placeholder tokens with header fields or grid cell values for the given row.
        /// Text with no known token is returned unchanged.
        /// </summary>
        public string zifubianliangjiexi(string str, int row)
        {
            // The order-number token inside "<>" or "{}" becomes B_dh, leaving the brackets in
            // place. A bare token falls through to B_xmmc below.
            if (str.Contains("<##订单号##>") || str.Contains("{##订单号##}"))
                str = str.Replace("##订单号##", B_dh).Replace("{##订单号##}", B_dh);
            if (str.Contains("##订单号##"))
                str = str.Replace("##订单号##", B_xmmc);

            // The link-number token is replaced when bracketed with "<>" or when it is the whole
            // text.
            if (str.Contains("<##联次信息##>") || str == "##联次信息##")
                str = str.Replace("##联次信息##", B_lc).Replace("{##联次信息##}", B_lc);
            // From here on only the first matching branch applies. Tokens compared with == must be
            // the whole text, while Contains tokens may sit inside other text.
            if (str.Contains("##产品资料##"))
                str = str.Replace("##产品资料##", B_bh);
            else if (str.Contains("##品名##"))
                str = str.Replace("##品名##", B_lb);
            else if (str == "##批号##")
                str = Print_Base.dgv1[PrintSetup.userID, row].Value?.ToString() ?? "";
            else if (str == "##流水明细##")
                str = Print_Base.dgv1[PrintSetup.userName, row].Value?.ToString() ?? "";
            else if (str == "##数量##")
            { str = Print_Base.dgv1[PrintSetup.userCount, row].Tag?.ToString() ?? ""; if (str.Length > 5 && str.Contains("KP")) str = str.Replace("KP", "开片"); }
            else if (str == "##地址##")
                if (Table.setup.MergeMode != "无工序rh5BQIywPzM63p3a0zPA")
                    str = Print_Base.dgv1[PrintSetup.refundID, row].Value?.ToString() ?? "";
                else
                    str = "";
            else if (str == "##统计##")
                if (Table.setup.MergeMode == "无工序rh5BQIywPzM63p3a0zPA")
                    str = strPath;
                else
                    str = "";
            else if (str == "##名称信息1##")
                str = Print_Base.dgv1[PrintSetup.module, row].Value?.ToString() ?? "";
            else if (str == "##公司信息##" || str == "##长度##")
                str = PrintSetup.CompanyInfo;
            else if (str == "##备注信息##")
                str = Print_Base.dgv1[PrintSetup.userName, row].Tag?.ToString() ?? "";
            else if (str.Contains("##尺寸##"))
                str = str.Replace("##尺寸##", Print_Base.dgv1.Rows[row].HeaderCell.Value?.ToString() ?? "");
            else if (str.Contains("##产品名称##"))
                str = str.Replace("##产品名称##", Print_Base.dgv1[PrintSetup.refundUnit, row].Value?.ToString() ?? "");
            else if (str.Contains("##质检日期##"))
            {
                // The quality date comes from userName when the userCount text contains "（",
                // otherwise from userCount itself.
                str = str.Replace("##质检日期##", ((Print_Base.dgv1[PrintSetup.userCount, row].Value?.ToString() ?? "").Contains("（") ? Print_Base.dgv1[PrintSetup.userName, row].Value?.ToString() : Print_Base.dgv1[PrintSetup.userCount, row].Value?.ToString()) ?? "");
            }
            else if (str.Contains("##数量单位##"))
                str = str.Replace("##数量单位##", Print_Base.dgv1[PrintSetup.userName, row].Value?.ToString() ?? "");
            return str;
        }
    }
}
