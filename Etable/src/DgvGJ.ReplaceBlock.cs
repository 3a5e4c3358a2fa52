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
			int num = -1;
			int num2 = 0;
			// A preset rev_int row is tried first. If its column 0 equals blockKey, it is used as
			// the only match and the scan is skipped.
			bool flag = DgvGJ.rev_int > -1;
			if (flag)
			{
				bool flag2 = DgvGJ.rev_int < this.RowCount && string.Equals((base[0, DgvGJ.rev_int].Value != null) ? base[0, DgvGJ.rev_int].Value.ToString() : "", blockKey);
				if (flag2)
				{
					num = DgvGJ.rev_int;
					num2 = 1;
				}
			}
			bool flag3 = num == -1;
			if (flag3)
			{
				int num3 = 0;
				// The scan leaves out the last row. With several matches, num ends at the last one
				// and num2 counts them all.
				while (num3 < this.RowCount - 1)
				{
					bool flag4 = ((base[0, num3].Value != null) ? base[0, num3].Value.ToString() : "") != "";
					if (flag4)
					{
						bool flag5 = string.Equals((base[0, num3].Value != null) ? base[0, num3].Value.ToString() : "", blockKey);
						if (flag5)
						{
							num = num3;
							num2++;
						}
					}
					num3++;
				}
			}
			bool flag6 = num2 > 0;
			if (flag6)
			{
				string text = "";
				bool flag7 = DgvGJ.rev_int > -1;
				if (flag7)
				{
					text = yenOQmmt25JpWW1w8Q.C2euxADYtV(40056) + blockKey.Replace(yenOQmmt25JpWW1w8Q.C2euxADYtV(40072), "") + yenOQmmt25JpWW1w8Q.C2euxADYtV(40078);
				}
				else
				{
					bool flag8 = num2 > 1;
					if (flag8)
					{
						text = yenOQmmt25JpWW1w8Q.C2euxADYtV(40094) + num2.ToString() + yenOQmmt25JpWW1w8Q.C2euxADYtV(40102) + ((base.Rows[num].HeaderCell.Value != null) ? base.Rows[num].HeaderCell.Value.ToString() : "") + yenOQmmt25JpWW1w8Q.C2euxADYtV(40134) + blockKey.Replace(yenOQmmt25JpWW1w8Q.C2euxADYtV(40144), "") + yenOQmmt25JpWW1w8Q.C2euxADYtV(40150);
					}
					else
					{
						text = yenOQmmt25JpWW1w8Q.C2euxADYtV(40178) + blockKey.Replace(yenOQmmt25JpWW1w8Q.C2euxADYtV(40188), "") + yenOQmmt25JpWW1w8Q.C2euxADYtV(40194);
					}
				}
				this.SetCommand(yenOQmmt25JpWW1w8Q.C2euxADYtV(40224));
				// Scrolls to the matched row so it is visible while the dialog is open.
				this.FirstDisplayedScrollingRowIndex = num;
				DialogResult dialogResult = MessageBox.Show(text, yenOQmmt25JpWW1w8Q.C2euxADYtV(40236), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
				bool flag9 = dialogResult == DialogResult.Yes;
				if (flag9)
				{
					int num4 = 0;
					do
					{
						// Stops before the final row, so the last row is never removed.
						bool flag10 = num == this.RowCount - 1;
						if (flag10)
						{
							break;
						}
						base.Rows.RemoveAt(num);
						num4++;
					}
					while ((((base[0, num].Value != null) ? base[0, num].Value.ToString() : "") == "" && ((base[yenOQmmt25JpWW1w8Q.C2euxADYtV(40248), num].Value != null) ? base[yenOQmmt25JpWW1w8Q.C2euxADYtV(40248), num].Value.ToString() : "") == "") || (num4 < 2 && !((base[0, num].Value != null) ? base[0, num].Value.ToString() : "").Contains(yenOQmmt25JpWW1w8Q.C2euxADYtV(40260))));
					// Adds insertCount empty rows where the old block began.
					base.Rows.Insert(num, insertCount);
				}
				else
				{
					bool flag11 = dialogResult == DialogResult.No;
					if (flag11)
					{
						num = -1;
					}
					else
					{
						bool flag12 = dialogResult == DialogResult.Cancel;
						if (flag12)
						{
							num = -2;
						}
					}
				}
			}
			DgvGJ.rev_int = -1;
			return num;
		}
	}
}
