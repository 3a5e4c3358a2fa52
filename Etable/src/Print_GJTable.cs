/*
 * Prints the rows of dgv1 as a ruled table spread over pages. ExtractData runs first: it reads the
 * title, header and footer data and orders the column settings. It sets the table's left and right
 * edges from the widths of the printed columns, then, unless paging is turned off, builds
 * printDatas as lists of row indexes per page. DocumentPrintPage is then called once per page and
 * uses currentPage as its cursor. A negative value means an optional cover page comes first. Each
 * page gets the title when needed, the header row, an optional watermark, the rows and the footer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawShape;

namespace Etable
{
	public class Print_GJTable : Print_GJ
	{
		/// <summary>
		/// Filled from PrintSetup.Separator split on commas; a sketch cell gets a top border only
		/// when its text contains one of these.
		/// </summary>
		string[] separators = null;
		RectangleF rect;
		/// <summary>
		/// All column settings in display order, hidden ones included; Visible 0 and 2 are skipped
		/// when drawing, while 1 and 3 take up width.
		/// </summary>
		List<ColumnProp> columns;
		Font font = new Font("宋体", 9f);
		/// <summary>
		/// Settings of the row being drawn, decoded from the bytes in DefaultColumns[3]; null when
		/// that cell holds no byte array.
		/// </summary>
		RowProp rowProp;

		///<summary>
		///提取打印数据
		///</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void ExtractData()
		{
			GetTitle();
			GetHeaderFoote();

			separators = PrintSetup.Separator.Split(',');
			columns = DgvGJ.columnProps.OrderBy(p => p.DisplayIndex).ToList();
			int tabWidth = 0;//打印数据表的宽度

			foreach (ColumnProp cp in columns)
			{
				// Widths 100, 200 and 50 with Visible 1, 3 and 0 give a table width of 300, since
				// the third column is not printed.
				if (cp.Visible == 1 || cp.Visible == 3) tabWidth += cp.Width;
				cp.Text = dgv1.Columns[cp.Name].HeaderText;
			}

			if (PrintSetup.HorizontalCenter)
			{
				// Centred: a paper width of 827 and a table width of 300 give intLeft 263 and
				// intRight 563, with integer division.
				intLeft = (paperWidth - tabWidth) / 2;
				intRight = intLeft + tabWidth;
			}
			else
			{
				intLeft = paperLeft;
				intRight = tabWidth + paperLeft;
			}

			// With paging off, the method returns here and printDatas is not rebuilt.
			if (PrintSetup.SetPages == "不设置分页打印") return;
			SetPagingBound();//指定分页
			SetPages();//分页
		}

		///<summary>
		///逐页打印内容
		///</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DocumentPrintPage(object sender, PrintPageEventArgs e)
		{
			// A cover is printed only while currentPage is negative and dgv3 holds more than one
			// row; with paging on, the next call moves on to page 0.
			if (dgv3 != null && dgv3.RowCount > 1 && currentPage < 0)
			{
				DrawCustomCover(e.Graphics);
				if (PrintSetup.SetPages == "不设置分页打印") e.HasMorePages = false;
				else
				{
					currentPage = 0;
					e.HasMorePages = true;
				}
			}
			else
			{
				if (printDatas == null) return;
				if (currentPage < 0) currentPage = 0;

				int y_temp = paperTop;
				// The title goes on the first numbered page, on every page when PrintTitle is set,
				// or when the cursor has run past the built pages.
				if (currentPage >= printDatas.Count || printDatas[currentPage].Page == 1 || PrintSetup.PrintTitle) y_temp = DrawTitle(e, y_temp);

				y_temp = DrawHeaderRow(e, y_temp);

				if (isStamp)
				{
					// Three silver watermark strings are drawn at a 15 degree slant, and the
					// rotation is then undone so the rows below are drawn upright on top of them.
					e.Graphics.RotateTransform(-15.0f); //旋转图形
					int x = paperWidth / 2 - 70;
					int y = paperHeigh / 2 - 200;
					for (int i = 0; i < 3; i++) e.Graphics.DrawString("印证文件", new Font("微软雅黑", 48), new SolidBrush(Color.Silver), x - 66 * i, y + 250 * i, strFormat);
					e.Graphics.RotateTransform(15.0f); //方向恢复 
				}

				if (currentPage < printDatas.Count)
				{
					List<int> rows = printDatas[currentPage].Row;
					for (int ij = 0; ij < rows.Count; ij++)
					{
						int row = rows[ij];
						// The row height is taken through ControlHeight so that it matches the
						// sizes used when the pages were split.
						int heigh = ControlHeight(dgv1.Rows[row].Height, dgv1[Form_zh.zh["字段2"], row].Value?.ToString() ?? "", dgv1[Form_zh.zh["名称"], row].Value?.ToString() ?? "");
						int tem_left = intLeft;
						if (dgv1[DgvGJ.DefaultColumns[3], row].Value is byte[])
							rowProp = RowProp.Read((byte[])dgv1[DgvGJ.DefaultColumns[3], row].Value, dgv1.Rows[row].HeaderCell.Value);
						else rowProp = null;

						// The background colour is an HTML colour string; it is skipped on stamped
						// copies and when the string is shorter than 2 characters.
						if (!isStamp && rowProp != null && rowProp.Color.Length > 1)
						{
							rect = new RectangleF(tem_left, y_temp, intRight - tem_left, heigh);
							e.Graphics.FillRectangle(new SolidBrush(ColorTranslator.FromHtml(rowProp.Color)), rect);
						}

						string yulan = dgv1[Form_zh.zh["名称"], row].Value?.ToString() ?? "";
						// This is the merged row: the sketch text is shorter than 2 and either
						// Merge is set or the name has 2 or more characters. One item spans the
						// whole table with no column dividers; the right edge is drawn after the
						// branch.
						if ((dgv1[Form_zh.zh["字段2"], row].Value?.ToString() ?? "").Length < 2 && ((rowProp != null && rowProp.Merge) || yulan.Length > 1))
						{
							// A default RowProp supplies the font size and alignment for merged
							// rows that carry no settings.
							if (rowProp == null) rowProp = new RowProp();

							// A name over 100 characters holds embedded content. With the
							// "Chart1ˇ" prefix, the rest is base64 chart data; otherwise the whole
							// string is a base64 bitmap centred on the paper.
							if (yulan.Length > 100)
							{
								if (yulan.Substring(0, 7) == "Chart1ˇ")
								{
									DgvGJ.Draw(e.Graphics, Convert.FromBase64String(yulan.Substring(7)), paperWidth, 0, y_temp + 2, "", "", heigh);
								}
								else
								{
									using (Bitmap image = Dgv.Base64ToBitmap(yulan))
										e.Graphics.DrawImage(image, (paperWidth - image.Width) / 2, y_temp + 1, image.Width, image.Height);
								}
							}
							else if (yulan.Length > 0)
							{
								Font font = new Font(tmpFont, rowProp.FontSize, FontStyle.Regular);
								int ll = intLeft + 30;
								// "CenterPice" centres the text on the paper's midline; any other
								// value starts it 30 units right of the table edge, both 10 units
								// below the row top.
								if (rowProp.FontAlign == "CenterPice")
								{
									ll = paperWidth / 2;
									StringFormat sf = new StringFormat();
									sf.Alignment = StringAlignment.Center;
									e.Graphics.DrawString(yulan, font, Brushes.Black, ll, y_temp + 10, sf);
								}
								else
									e.Graphics.DrawString(yulan, font, Brushes.Black, ll, y_temp + 10, StringFormat.GenericDefault);
							}
							e.Graphics.DrawLine(pen, intLeft, y_temp, intLeft, y_temp + heigh);
							e.Graphics.DrawLine(pen, intLeft, y_temp, intRight, y_temp);
							e.Graphics.DrawLine(pen, intLeft, y_temp + heigh, intRight, y_temp + heigh);
						}
						else
						{
							// This is the normal row: the visible columns are drawn left to right,
							// each one moving tem_left on by its width.
							for (int ci = 0; ci < columns.Count; ci++)
							{
								if (columns[ci].Visible == 0 || columns[ci].Visible == 2) continue;
								string txt = dgv1[columns[ci].Name, row].Value?.ToString() ?? "";
								if (txt.Length > 0)
								{
									// The sketch column draws through JTU from the cell value.
									// Other columns print text only when Visible is 1, so Visible
									// 3 columns keep their width and lines but stay blank.
									if (columns[ci].Name == Form_zh.zh["字段2"])
									{
										try
										{
											// This cell draws the sketch from its bytes in place of
											// its text; a failure shows a message box and printing
											// goes on.
											JTU.ReadData(dgv1[Form_zh.zh["字段2"], row].Value, tem_left, y_temp, jtuW, heigh).DrawJT(e.Graphics);
											if (rowProp != null && rowProp.Brackets > 0)
											{
												Point p0 = new Point(tem_left + 4, y_temp);
												Point p1 = new Point(tem_left + 4, y_temp + heigh / 2);
												Point[] bracket;

												// Brackets 1 draws a tick at mid-height and then a
												// line down to the bottom, 3 draws a line from the
												// top to mid-height ending in a tick, and any other
												// positive value draws one full-height line.
												bracket = rowProp.Brackets == 1 ? new Point[] { new Point(p1.X + 4, p1.Y - 4), p1, new Point(tem_left + 4, y_temp + heigh) } :
													(rowProp.Brackets == 3 ? new Point[] { p0, p1, new Point(p1.X + 4, p1.Y + 4) } : new Point[] { p0, new Point(tem_left + 4, y_temp + heigh) });

												e.Graphics.DrawLines(new Pen(Color.OrangeRed, 1.5f), bracket);
											}
										}
										catch (Exception me)
										{
											MessageBox.Show(me.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + " --> " + MethodBase.GetCurrentMethod().Name);
										}
									}
									else if (columns[ci].Visible == 1)
									{
										rect = new RectangleF(tem_left, y_temp + 2, columns[ci].Width, heigh);
										e.Graphics.DrawString(txt, columns[ci].font, solidBrush, rect, strFormat);
									}
								}
								// Other columns always get a top border. A sketch cell gets one
								// only when B_lb holds that marker, when Separator is shorter than
								// 2 characters, or when its text contains a separator. Otherwise
								// it joins visually with the cell above.
								if (columns[ci].Name != Form_zh.zh["字段2"] || B_lb.Contains("扯艹校对单> ") || PrintSetup.Separator.Length < 2)
								{
									e.Graphics.DrawLine(pen, tem_left, y_temp, tem_left + columns[ci].Width, y_temp);
								}
								else if (txt.Length > 0)
								{
									for (int i = 0; i < separators.Length; i++)
									{
										if (txt.Contains(separators[i]))
										{
											e.Graphics.DrawLine(pen, tem_left, y_temp, tem_left + columns[ci].Width, y_temp);
											break;
										}
									}
								}
								e.Graphics.DrawLine(pen, tem_left, y_temp, tem_left, y_temp + heigh);
								tem_left += columns[ci].Width;
							}
							// Shows the row's header-cell value in grey just right of the table
							// when PrintIndex is set.
							if (PrintSetup.PrintIndex) e.Graphics.DrawString(dgv1.Rows[row].HeaderCell.Value.ToString(), font, new SolidBrush(Color.Gray), intRight + 3, y_temp + 16);
						}
						e.Graphics.DrawLine(pen, intRight, y_temp, intRight, y_temp + heigh);
						y_temp += heigh;
					}
					// Closes the page with a line under the last row, then draws the footer using
					// the page's own number.
					e.Graphics.DrawLine(pen, intLeft, y_temp, intRight, y_temp);
					DrawFoot(e, printDatas[currentPage].Page);
				}

				currentPage++;
				if (currentPage < printDatas.Count)
				{
					e.HasMorePages = true;
				}
				else
				{
					// After the last page the cursor goes back to -1, so a later print run starts
					// again with the cover check.
					SetHardMargin();
					currentPage = -1;
					e.HasMorePages = false;
					// For "全部打印", the first completed run only sets isPrint; a completion with
					// isPrint already set sends dgv1 the "打印预览" command.
					if (PrintSetup.PrintSubject == "全部打印")
					{
						if (isPrint) dgv1.SetCommand("打印预览");
						else isPrint = true;
					}
				}
			}
		}

		#region 打印时处理印章、页眉
		///<summary>
		///打印表头
		///</summary>
		int DrawTitle(PrintPageEventArgs e, int outTop)
		{
			// The logo and the title text are placed around the paper's horizontal centre x1.
			int x1 = paperWidth / 2;
			//画logo
			Font font1 = new Font("宋体", 22, FontStyle.Bold);
			string logo = Application.StartupPath + @"\ico\EGIrisloGo.Jpg";
			if (File.Exists(logo)) e.Graphics.DrawImage(new Bitmap(new MemoryStream(File.ReadAllBytes(logo))), x1 - 140, outTop + 5, 40, 40);
			e.Graphics.DrawString(_bt, font1, solidBrush, new PointF(x1 + 30, outTop + 30), strFormat);

			font1 = new Font("宋体", 12, FontStyle.Regular);
			//工程名称
			if (B_bh.Length > 1) e.Graphics.DrawString((Table.setup.English ? "Project name: " : (Table.setup.FanTi ? "項目名稱: " : "工程名称: ")) + B_bh, font1, solidBrush, intRight - 130, outTop + 15);
			// This line is shown only when a steel level and a concrete strength of more than 2
			// characters are set; the last six characters of the combined string are cut off.
			if (PrintSetup.PrintLaeValue && dgv1.e_Table.SteelLevel.Length > 0 && dgv1.e_Table.ConcreteStrength.Length > 2)
			{
				string wj = dgv1.e_Table.SteelLevel + "(" + dgv1.e_Table.ConcreteStrength + ")" + Dgv.GetLab(dgv1.e_Table.SteelLevel, dgv1.e_Table.ConcreteStrength);
				e.Graphics.DrawString(wj.Substring(0, wj.Length - 6), font1, solidBrush, intRight - 182, outTop + 35);
			}
			outTop += 60;

			font1 = new Font("宋体", 14, FontStyle.Regular);
			//委托单编号，报告编号
			e.Graphics.DrawString(_dh + B_dh, font1, solidBrush, intLeft + 30, outTop);
			e.Graphics.DrawString(_bw + B_lc + " 单位> " + B_lb, font1, solidBrush, x1 - 30, outTop);
			if (currentPage < 0) currentPage = 0;
			return outTop += 25;
		}

		///<summary>
		///打印表头
		///</summary>
		int DrawHeaderRow(PrintPageEventArgs e, int outTop)
		{
			// The header band has a fixed height of 45 units, with a divider to the left of each
			// printed column and lines on all four sides.
			int heigh = 45;
			int tem_left = intLeft;
			for (int ci = 0; ci < columns.Count; ci++)
			{
				if (columns[ci].Visible == 0 || columns[ci].Visible == 2) continue;
				rect = new RectangleF(tem_left, outTop + 2, columns[ci].Width, heigh);
				using (Font font = new Font("宋体", 10.5f)) e.Graphics.DrawString(columns[ci].Text, font, solidBrush, rect, strFormat);
				e.Graphics.DrawLine(pen, tem_left, outTop, tem_left, outTop + heigh);
				tem_left += columns[ci].Width;
			}
			e.Graphics.DrawLine(pen, intRight, outTop, intRight, outTop + heigh);
			e.Graphics.DrawLine(pen, intLeft, outTop, intRight, outTop);
			e.Graphics.DrawLine(pen, intLeft, outTop + heigh, intRight, outTop + heigh);
			return outTop += heigh;
		}

		///<summary>
		///打印底部
		///</summary>
		void DrawFoot(PrintPageEventArgs e, int index)
		{
			Font font1 = new Font("宋体", 12, FontStyle.Regular);
			// The footer sits 5 units below the top of the bottom margin band intBottom.
			int outTop = paperHeigh - intBottom + 5;

			if (shy != "")
			{
				e.Graphics.DrawString(shy, font1, solidBrush, intLeft + 25, outTop);
				// The signature image is placed after the name, allowing about 18 units per
				// character, and is raised 10 units to line up with the text.
				if (shyqm != null) e.Graphics.DrawImage(shyqm, intLeft + 25 + shy.Length * 18, outTop - 10, 100, 40);
			}
			if (fyy != "")
			{
				e.Graphics.DrawString(fyy, font1, solidBrush, intLeft + 210, outTop);
				if (fyyqm != null) e.Graphics.DrawImage(fyyqm, intLeft + 210 + fyy.Length * 18, outTop - 10, 100, 40);
			}
			string pageText = "第" + index.ToString() + "页 / 共" + pageCount.ToString() + "页";
			if (Table.setup.English) pageText = "Page " + index.ToString() + " of " + pageCount.ToString() + " Pages";
			else if (Table.setup.FanTi) pageText = "第" + index.ToString() + "頁 / 共" + pageCount.ToString() + "頁";
			// When the print time is added, the page text starts 250 units left of the table edge
			// instead of 150, to make room.
			e.Graphics.DrawString(pageText + (PrintSetup.PrintTime ? time : ""), font1, solidBrush, intRight - (PrintSetup.PrintTime ? 250 : 150), outTop);
		}
		#endregion

		#region 分页分成多张连续打印
		//逻辑：纸张高度 = 一张纸的高度。判断此页是表头，还是中间行？
		///<summary>
		///指定分页剖分为不同打印页
		///</summary>
		void SetPagingBound()
		{
			// Each entry holds the indexes of one page's rows and a page number that starts at 1.
			printDatas = new List<PrintData>();
			int i = 0;
			while (i < dgv1.RowCount - 1)
			{
				int outTop = 0;
				// The first page, or every page when PrintTitle is set, reserves 129 units for the
				// title and header; other pages reserve 44 for the header alone.
				if (printDatas.Count == 0 || PrintSetup.PrintTitle) outTop = paperTop + 129;
				else outTop = paperTop + 44;
				// Rows are capped at 935 units, or at the room left below the title on a shorter
				// paper, so that one row always fits on a single page.
				if (dgv1.Rows[i].Height > Math.Min(935, paperHeigh - paperBottom - outTop))
				{
					// This changes the grid row's own height, not just the printed height.
					dgv1.Rows[i].Height = Math.Min(935, paperHeigh - paperBottom - outTop);
				}

				PrintData page = new PrintData();
				page.Row = new List<int>();
				while (!dgv1.Rows[i].Visible) { i++; }
				int heigh = ControlHeight(dgv1.Rows[i].Height, dgv1[Form_zh.zh["字段2"], i].Value?.ToString() ?? "", dgv1[Form_zh.zh["名称"], i].Value?.ToString() ?? "");//表格编辑行高度必须为15
				// Rows are added while they fit. With SelectionRows, unselected rows are skipped
				// but the index still moves on, so they take no space.
				while (outTop + heigh <= paperHeigh - paperBottom && i < dgv1.RowCount - 1)
				{
					if (dgv1.Rows[i].Visible)
					{
						if (!PrintSetup.SelectionRows || dgv1.Rows[i].Selected)
						{
							page.Row.Add(i);
							outTop += heigh;//页面打印高度累加
						}
					}
					i++;
					while (!dgv1.Rows[i].Visible) { i++; }
					heigh = ControlHeight(dgv1.Rows[i].Height, dgv1[Form_zh.zh["字段2"], i].Value?.ToString() ?? "", dgv1[Form_zh.zh["名称"], i].Value?.ToString() ?? "");//表格编辑行高度必须为15
					// A curve block that would not fit ends the page early, so the block starts on
					// the next page.
					if (IsNeedPage(i, outTop)) break;
				}
				page.Page = printDatas.Count + 1;
				printDatas.Add(page);
			}
		}

		int ControlHeight(int h, string shapeText, string nameText)
		{
			// Zoom 1 and embedded-content rows keep their height; other heights are divided by
			// Dgv.fZoom and passed through Dgv.Round.
			if (Dgv.fZoom == 1 || (shapeText.Length < 2 && nameText.Length > 100)) return h;
			else return Dgv.Round(h / Dgv.fZoom, 1);
		}

		//检查是否为分页处=是否【附加曲线】以及新起页面记录;黑色-分页位置
		bool IsNeedPage(int row, int outTop)
		{
			// Only does anything when PagingPrint is set; otherwise a page breaks only when the
			// next row no longer fits.
			bool need = false;
			if (PrintSetup.PagingPrint)
			{
				// A name of over 100 characters marks a curve row; its height plus the rows
				// up to the next curve are kept together as one block.
				if ((dgv1[Form_zh.zh["名称"], row].Value?.ToString() ?? "").Length > 100)//如果当前行是曲线
				{
					int heigh = ControlHeight(dgv1.Rows[row].Height, dgv1[Form_zh.zh["字段2"], row].Value?.ToString() ?? "", dgv1[Form_zh.zh["名称"], row].Value?.ToString() ?? "");
					// The block runs from this curve row up to the next row with a name over 100
					// characters, or to the end of the grid.
					for (int i = row + 1; i < dgv1.RowCount - 1; i++)
					{
						if ((dgv1[Form_zh.zh["名称"], i].Value?.ToString() ?? "").Length > 100)
						{
							break;//不是原来的曲线，形成链接关系。
						}
						heigh += ControlHeight(dgv1.Rows[i].Height, dgv1[Form_zh.zh["字段2"], i].Value?.ToString() ?? "", dgv1[Form_zh.zh["名称"], i].Value?.ToString() ?? "");
					}
					if (outTop + heigh > paperHeigh - paperBottom) need = true;
				}
			}
			return need;
		}
		#endregion
	}
}
