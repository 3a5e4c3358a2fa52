/*
 * Finds the grid row whose first cell equals blockKey, asks the user with a Yes/No/Cancel box
 * whether to replace it, and on Yes deletes that block's rows and inserts insertCount empty rows
 * in their place. The static rev_int is a row hint. It is checked before any scan and reset to -1
 * when the method ends. Returns the insert row, -1 for no match or No, and -2 for Cancel.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Security.Permissions;
using System.Windows.Forms;
using VnrcoWU5AiP0Ok7JYK;

namespace Etable
{
	public partial class DgvGJ : Etable.Dgv
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		private int 替换重复区块(int insertCount, string blockKey)
		{
			int row = -1;
			int matchCount = 0;
			// The hint is used only if it is within RowCount and its first cell equals blockKey
			// exactly. Otherwise the full scan runs, and a null cell counts as "".
			if (DgvGJ.rev_int > -1)
			{
				if (DgvGJ.rev_int < this.RowCount && string.Equals((base[0, DgvGJ.rev_int].Value != null) ? base[0, DgvGJ.rev_int].Value.ToString() : "", blockKey))
				{
					row = DgvGJ.rev_int;
					matchCount = 1;
				}
			}
			if (row == -1)
			{
				int r = 0;
				// The scan leaves out the last row. With several matches, row ends at the last one
				// and matchCount counts them all.
				while (r < this.RowCount - 1)
				{
					if (((base[0, r].Value != null) ? base[0, r].Value.ToString() : "") != "")
					{
						if (string.Equals((base[0, r].Value != null) ? base[0, r].Value.ToString() : "", blockKey))
						{
							row = r;
							matchCount++;
						}
					}
					r++;
				}
			}
			if (matchCount > 0)
			{
				string message = "";
				// A hinted match gets one message form. On the scan path, several matches add the
				// count and the header of the last matching row.
				if (DgvGJ.rev_int > -1)
				{
					message = yenOQmmt25JpWW1w8Q.C2euxADYtV(40056) + blockKey.Replace(yenOQmmt25JpWW1w8Q.C2euxADYtV(40072), "") + yenOQmmt25JpWW1w8Q.C2euxADYtV(40078);
				}
				else
				{
					if (matchCount > 1)
					{
						message = yenOQmmt25JpWW1w8Q.C2euxADYtV(40094) + matchCount.ToString() + yenOQmmt25JpWW1w8Q.C2euxADYtV(40102) + ((base.Rows[row].HeaderCell.Value != null) ? base.Rows[row].HeaderCell.Value.ToString() : "") + yenOQmmt25JpWW1w8Q.C2euxADYtV(40134) + blockKey.Replace(yenOQmmt25JpWW1w8Q.C2euxADYtV(40144), "") + yenOQmmt25JpWW1w8Q.C2euxADYtV(40150);
					}
					else
					{
						message = yenOQmmt25JpWW1w8Q.C2euxADYtV(40178) + blockKey.Replace(yenOQmmt25JpWW1w8Q.C2euxADYtV(40188), "") + yenOQmmt25JpWW1w8Q.C2euxADYtV(40194);
					}
				}
				this.SetCommand(yenOQmmt25JpWW1w8Q.C2euxADYtV(40224));
				// Scrolls to the matched row before the dialog opens, so the user sees the block
				// in question.
				this.FirstDisplayedScrollingRowIndex = row;
				DialogResult dialogResult = MessageBox.Show(message, yenOQmmt25JpWW1w8Q.C2euxADYtV(40236), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
				if (dialogResult == DialogResult.Yes)
				{
					int removed = 0;
					// Each removal shifts the next row up to index row. Example: key at 5, rows
					// 6–7 blank in both checked columns, row 8 keyed: rows 5–7 go, removed=3. The
					// loop never deletes the grid's last row.
					do
					{
						if (row == this.RowCount - 1)
						{
							break;
						}
						base.Rows.RemoveAt(row);
						removed++;
					}
					while ((((base[0, row].Value != null) ? base[0, row].Value.ToString() : "") == "" && ((base[yenOQmmt25JpWW1w8Q.C2euxADYtV(40248), row].Value != null) ? base[yenOQmmt25JpWW1w8Q.C2euxADYtV(40248), row].Value.ToString() : "") == "") || (removed < 2 && !((base[0, row].Value != null) ? base[0, row].Value.ToString() : "").Contains(yenOQmmt25JpWW1w8Q.C2euxADYtV(40260))));
					base.Rows.Insert(row, insertCount);
				}
				else
				{
					if (dialogResult == DialogResult.No)
					{
						// The -1 and -2 returns let the caller tell No apart from Cancel.
						row = -1;
					}
					else
					{
						if (dialogResult == DialogResult.Cancel)
						{
							row = -2;
						}
					}
				}
			}
			DgvGJ.rev_int = -1;
			return row;
		}
	}
}
