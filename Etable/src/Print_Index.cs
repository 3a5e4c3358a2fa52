/*
 * Prints a list of entries with captions in two columns per page, continuing across as many pages
 * as needed. ExtractData only loads the title data. DocumentPrintPage draws one page at a time and
 * keeps its place in list_index between calls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace Etable
{
    public class Print_Index : Print_GJ
	{
		Font list_font = new Font("宋体", 12, FontStyle.Regular);
		/// <summary>
		/// Position in entries carried from one page to the next; it is set back to 0 after the
		/// last page.
		/// </summary>
		int list_index = 0;

		///<summary>
		///提取打印数据
		///</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void ExtractData() {
			GetTitle();//表头数据
		}

		///<summary>
		///逐页打印内容
		///</summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public override void DocumentPrintPage(object sender, PrintPageEventArgs e)
		{
            // The page is shifted by the margin offsets only after a first complete run has set
            // isPrint and when moveLeft_ is positive.
            if (isPrint && moveLeft_ > 0) e.Graphics.TranslateTransform(-moveLeft_, -moveTop_);
			//打印表头
			using (Font font = new Font("宋体", 16, FontStyle.Bold)) e.Graphics.DrawString(B_dh + "  " + B_lc + "  " + B_lb, font, solidBrush, new Point(e.PageBounds.Width / 2 - 10, paperTop), strFormat);

			int left = paperLeft;
			int yy = paperTop + 20;
			// Each of the two columns is half the printable width; captions end 50 units short of
			// the column's right side.
			int w = (e.PageBounds.Width - paperLeft - paperRight) / 2;

			//打印检测项目
			for (int k = 0; k < 2; k++)
			{
				int y = yy;
				// Items are spaced 35 units apart; captions share their index with entries and so must
				// be at least as long.
				while (y <= paperHeigh - paperBottom && list_index < entries.Count)
				{
					e.Graphics.DrawString(entries[list_index], list_font, solidBrush, left, y);
					if (captions[list_index] != "")
					{	
						e.Graphics.DrawString(captions[list_index], list_font, solidBrush, left + w - 50, y + 10, strFormat);
					}
					y += 35;
					list_index++;
				}
				left += w;
				// The dividing line is drawn only after the first column.
				if (k < 1) e.Graphics.DrawLine(pen, left - 10, yy, left - 10, paperHeigh - intBottom);
			}

			if (list_index < entries.Count)
			{
				e.HasMorePages = true;
			}
			else
			{
				isPrint = true;
				list_index = 0;
				e.HasMorePages = false;
			}
		}
	}
}
