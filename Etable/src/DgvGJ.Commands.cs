//----- DgvGJ class -----
using System;
using System.Data;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DrawShape;

namespace Etable
{
	public partial class DgvGJ : Dgv
	{
		///<summary>右键菜单click</summary>
		private void ContextMenu_click(object sender, ToolStripItemClickedEventArgs e)
		{
			// The menu is closed before any command runs, so the dialogs and message boxes opened
			// below appear without it.
			Ctm1.Close();					//关闭菜单
			string menuText = e.ClickedItem.Text;	//菜单名称
			// An intCurrentColumn of -1 selects the row-level commands. Any index of 0 or more
			// selects the cell-level commands in the second branch.
			if (intCurrentColumn == -1)
			{
				int row = intCurrentRow;
				if (menuText == Form_zh.zh["复制"])		//Ctrl+C一行或多行
				{
					CopyRows();
					// The teaching flag is set only when UniqueID starts with "^" and more than 20
					// rows are selected. For example, 21 rows of a "^" table set it and 20 rows
					// clear it. Insert-paste reads this flag later.
					if (e_Table.UniqueID.StartsWith("^") && SelectedRows.Count > 20) Table.setup.IsTeaching = true;
					else Table.setup.IsTeaching = false;
				}
				else if (menuText == Form_zh.zh["剪切"])  //Ctrl+X一行或多行
				{
					// Commands that change the grid call SaveTemp(0) before touching anything, so
					// the saved state is the one from before the edit. Copy, hide, sum and
					// batch-dialog do not call it.
					SaveTemp(0);
					CopyRows();
					RemoveRows();
				}
				else if (menuText == Form_zh.zh["粘贴替换"])    //Ctrl+V一行或多行
				{
					SaveTemp(0);
					// re[0] and re[1] bound the row range that is recalculated. A negative re[0]
					// skips both the recalculation and the height update.
					int[] re = PasteRows();         //粘贴
					if (re[0] >= 0)
					{
						for (int i = re[0]; i <= re[1]; i++)
						{
							// Reaching an index above RowCount - 2 ends the whole handler at that
							// point.
							if (i > RowCount - 2) return;
							this.Length_WeightCompute(i, 0, true);						//重算重量
						}
						SetRowHeight(re[0], re[1]);
					}
				}
				else if (menuText == Form_zh.zh["插入"])      //新插入一行
				{
					SaveTemp(0);
					// The number of blank rows inserted equals the number of selected rows, with
					// at least one. They go in at the position InsertIndex derives from the
					// current row, so three selected rows insert three.
					Rows.Insert(InsertIndex(intCurrentRow), Math.Max(SelectedRows.Count, 1));
				}
				else if (menuText == Form_zh.zh["插入粘贴"])      //插入粘贴
				{
					SaveTemp(0);
					int[] re = InsertCopyRows();         //粘贴
					if (re[0] >= 0)
					{
						// Name1_2 runs on every pasted row when either RetainGG or RetainGS is
						// off.
						if (!Table.setup.RetainGG || !Table.setup.RetainGS)
						{
							for (int i = re[0]; i <= re[1]; i++) Name1_2(i);
						}
						for (int i = re[0]; i <= re[1]; i++)
						{
							this.Length_WeightCompute(i, 0, true);						//重算重量
						}
						SetRowHeight(re[0], re[1]);
					}
					// When teaching mode is on and the id lacks the "^" prefix, the localized 临时
					// text is put in front of UniqueID.
					if (Table.setup.IsTeaching && !e_Table.UniqueID.StartsWith("^"))
					{
						e_Table.UniqueID = Form_zh.zh["临时"] + e_Table.UniqueID;
					}
					UpdateIndex();
				}
				else if (e.ClickedItem.Text == Form_zh.zh["隐藏"])     //隐藏一行或多行
				{
					for (int i = 0; i < SelectedRows.Count; i++)
					{
						SelectedRows[i].Visible = false;
						// Each hidden row is also marked through SetRowStyle. The checked
						// checkBox1 shown afterwards is the same box OtherPD places over the
						// column header.
						SetRowStyle(SelectedRows[i].Index, Form_zh.zh["隐藏"], null);
					}
					checkBox1.Location = new Point(25, 15);
					checkBox1.Checked = true;
					checkBox1.Show();
				}
				else if (menuText == Form_zh.zh["删除"])      //Delete一行或多行
				{
					SaveTemp(0);
					RemoveRows();
					UpdateIndex();
				}
				if (menuText == Form_zh.zh["标记"])
				{
					SaveTemp(0);
					Mark_Rows();    //标记一行或多行
				}
				else if (menuText == Form_zh.zh["调整捆扎根数"])
				{
					SaveTemp(0);
					SetRowsHeight();	//调整捆扎根数
				}
				else if (menuText == Form_zh.zh["前插说明行"])
				{
					SaveTemp(0);
					// The new row takes the current row's index, which pushes the current row
					// down. The new row is then locked read-only and reset to the setup font size.
					Rows.Insert(intCurrentRow, 1);		//前插说明行
					Rows[intCurrentRow].ReadOnly = true;
					SetRowStyle(intCurrentRow, "重置", Table.setup.FontSize);
				}
				else if (menuText == Form_zh.zh["单/双线切换"])
				{
					SaveTemp(0);
					foreach (DataGridViewRow selectedRow in SelectedRows)
					{
						// Only visible rows with shape bytes in 字段2 are toggled. The shape is
						// decoded at a fixed 190x45 size and scale 1, switched by SetLineDotted
						// and written back. The 补棒 Tag is refreshed from GetBJJG before the weight
						// is recalculated with false.
						if (selectedRow.Visible && Rows[selectedRow.Index].Cells[Form_zh.zh["字段2"]].Value is byte[])
						{
							DrawShape.JTU jtu = DrawShape.JTU.ReadData(Rows[selectedRow.Index].Cells[Form_zh.zh["字段2"]].Value, 0, 0, 190, 45, 1f);
							jtu.SetLineDotted();
							Rows[selectedRow.Index].Cells[Form_zh.zh["字段2"]].Value = DrawShape.JTU.WriteData(jtu);   //保存图形
							Rows[selectedRow.Index].Cells[Form_zh.zh["补棒"]].Tag = jtu.GetBJJG();
							this.Length_WeightCompute(selectedRow.Index, 0, false);
						}
					}
				}
				else if (menuText == Form_zh.zh["批量设置"])
				{
					SaveTemp(0);
					// Indexes are collected and sorted, so the batch marks follow grid order
					// rather than click order. Clearing Selected does not change the
					// already-enumerated list.
					List<int> ls = new List<int>();
					foreach (DataGridViewRow selectedRow in SelectedRows)
					{
						ls.Add(selectedRow.Index);
						Rows[selectedRow.Index].Selected = false;
					}
					// Rows 5, 6 and 7 get codes 1, 2 and 3 (start, middle, end). A single row gets
					// code 0. Two rows get only the start and end marks.
					if (ls.Count == 1) SetRowStyle(ls[0], Form_zh.zh["批量"], 0);
					else if (ls.Count > 1)
					{
						ls.Sort();
						SetRowStyle(ls[0], Form_zh.zh["批量开始"], 1);
						SetRowStyle(ls[ls.Count - 1], Form_zh.zh["批量结束"], 3);
						if (ls.Count > 2)
						{
							for (int i = 1; i < ls.Count - 1; i++) SetRowStyle(ls[i], Form_zh.zh["批量"], 2);
						}
					}
				}
				else if (e.ClickedItem.Text == Form_zh.zh["批量"])
				{
					RowSetupForm form = new RowSetupForm();
					// The dialog receives this grid through its dgv field before it is shown
					// modally.
					form.dgv = this;
					form.ShowDialog(this);
				}
			}
			else if (intCurrentColumn > -1)
			{
				if (menuText == Form_zh.zh["复制"])		//复制单元格
				{
					CopyCells(false);
				}
				else if (menuText == Form_zh.zh["合计"])	//单元格求合计
				{
					SumCells();
				}
				else if (menuText == Form_zh.zh["合计外径"])	//求外径纵向合计
				{
					SumColumn();
				}
				else if (menuText == Form_zh.zh["粘贴"])	//粘贴
				{
					SaveTemp(0);
					// Pasting on the last grid row first appends a row, so the pasted cells have a
					// row below the current one.
					if (intCurrentRow == RowCount - 1) Rows.Add();
					int[] result = PasteCells(0);
					// result[2] is a status from PasteCells. Only values 1 to 3 with a
					// non-negative result[0] trigger recalculation, and result[0] and result[1]
					// are passed to both calls.
					if ((result[2] == 1 || result[2] == 2 || result[2] == 3) && result[0] >= 0)
					{
						this.Length_WeightCompute(result[0], result[1], true);//重算重量
						SetRowHeight(result[0], result[1]);
					}
				}
				else if (menuText == Form_zh.zh["清除"])	//清除单元格内容
				{
					SaveTemp(0);
					DeleteCells();
				}
				else if (menuText == Form_zh.zh["删除列"])
				{
					DialogResult dr = MessageBox.Show(Form_zh.zh["删除该列"], "", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
					// The state is saved and the column removed only after a Yes answer.
					if (dr == DialogResult.Yes)
					{
						SaveTemp(0);
						DeleteColumn();
					}
				}
				else if (e.ClickedItem.Text == Form_zh.zh["派生"])	//填充派生
				{
					SaveTemp(0);
					IncreaseFilling();
				}
				else if (menuText == Form_zh.zh["查找替换"])	//查找替换
				{
					SaveTemp(0);
					SeekReplaceForm Form = new SeekReplaceForm(this);
					Form.Show(this);
				}
				else if (menuText == Form_zh.zh["修改数量"])		//修改数量
				{
					// The rows of all selected cells are selected first, because ChangeCount works
					// on SelectedRows.
					for (int i = 0; i < SelectedCells.Count; i++) Rows[SelectedCells[i].RowIndex].Selected = true;
					ChangeCount();
				}
				else if (menuText == Form_zh.zh["其他配点"] && Columns[intCurrentColumn].Name == Form_zh.zh["配点"] && Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value is byte[])
				{
					OtherPD();//查看其他配点
				}
				else if (menuText == Form_zh.zh["锁定"])//锁定当前行
				{
					// Locking needs a 切号 value that contains a comma, and its text before the
					// first '*' must convert through TextToInt to at least 2. Anything else shows
					// the error and leaves the row unchanged.
					bool error = true;
					if (intCurrentRow >= 0 && (Rows[intCurrentRow].Cells[Form_zh.zh["切号"]].Value?.ToString() ?? "").Contains(","))
						error = Dgv.TextToInt((Rows[intCurrentRow].Cells[Form_zh.zh["切号"]].Value?.ToString() ?? "").Split(new char[] { '*' })[0]) < 2;
					if (error)
					{
						MessageBox.Show(Form_zh.zh["锁定错误"], Form_zh.zh["锁定"], MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						return;
					}
					SaveTemp(0);
					SuoChiFenJie(intCurrentRow);
				}
			}
		}



		///<summary>修改数量</summary> 
		public void ChangeCount()
		{
			// Nothing happens without selected rows. An empty answer from the input box cancels
			// before any state is saved.
			if (SelectedRows.Count > 0)
			{
				//弹出设置数量对话框
				string newnumber = InputBox.ShowInputBox(Form_zh.zh["修改数量"], Form_zh.zh["原倍数是"], Form_zh.zh["设置倍数是"]);
				if (newnumber != "")
				{
					SaveTemp(0);
					foreach (DataGridViewRow r in SelectedRows)
					{
						// The last grid row, hidden rows and rows with an empty 切号 are skipped.
						if (r.Index == RowCount - 1) continue;
						if (r.Visible && !string.IsNullOrEmpty(Rows[r.Index].Cells[Form_zh.zh["切号"]].Value?.ToString()))
						{
							// Only the multiplier after '*' is replaced. With answer 3, "12345*2"
							// becomes "12345*3"; with answer "1", it becomes plain "12345".
							string[] cutParts = Rows[r.Index].Cells[Form_zh.zh["切号"]].Value.ToString().Split(new char[] { '*' });
							if (newnumber == "1") Rows[r.Index].Cells[Form_zh.zh["切号"]].Value = cutParts[0]; else Rows[r.Index].Cells[Form_zh.zh["切号"]].Value = cutParts[0] + "*" + newnumber;
							WeightCompute(r.Index, false);//计算重量
						}
					}
				}
			}
		}

		///<summary>查看其他配点</summary> 
		void OtherPD()
		{
			if (Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value == null) return;
			string pd = Rows[intCurrentRow].Cells[Form_zh.zh["配点"]].Value?.ToString() ?? "";
			// The grid is filtered to rows whose 字段2 bytes equal the current row's byte for byte
			// and whose 配点 text matches. The current row always passes, and the last grid row is
			// left alone.
			for (int i = 0; i < RowCount - 1; i++)
			{
				if (!(Rows[i].Cells[Form_zh.zh["字段2"]].Value != null && ((byte[])Rows[i].Cells[Form_zh.zh["字段2"]].Value).SequenceEqual((byte[])Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value)) || (Rows[i].Cells[Form_zh.zh["配点"]].Value?.ToString() ?? "") != pd)
					Rows[i].Visible = false;
				else Rows[i].Visible = true;
			}
			// Row index -1 gives the header cell of column 1, and checkBox1 is placed near that
			// header cell's bottom-right corner.
			selRange = GetCellDisplayRectangle(1, -1, false);
			checkBox1.Location = new Point(selRange.Left + selRange.Width - 15, selRange.Top + selRange.Height - 14);
			checkBox1.Checked = true;
			checkBox1.Show();
		}

		///<summary>标记一行或多行</summary> 
		void Mark_Rows()
		{
			// The direction of the toggle comes from the current row only. If that row already has
			// the mark color, every selected row reverts to BackgroundColor; otherwise every
			// selected row gets the mark color.
			bool f = Rows[intCurrentRow].DefaultCellStyle.BackColor == ColorTranslator.FromHtml(Table.setup.MarkColor) ? false : true;
			foreach (DataGridViewRow r in SelectedRows)
			{
				Rows[r.Index].DefaultCellStyle.BackColor = f ? ColorTranslator.FromHtml(Table.setup.MarkColor) : BackgroundColor;
				Rows[r.Index].Selected = false;
				SetRowStyle(r.Index, "颜色", null);
			}
		}

		///<summary>确定键</summary>
		public void Keys_Enter()
		{
			if (CurrentCell == null) return;
			// A locked table ignores Enter silently.
			if (e_Table.Locks) return;   //检查锁表(锁表不提示)
			isUpdate = true;             //检查修改
			intCurrentColumn = CurrentCell.ColumnIndex;
			intCurrentRow = CurrentCell.RowIndex;
			string colname = Columns[intCurrentColumn].Name;//列名
			string value;
			// With no shape editor open (jTU null) and RowProp bytes present, a merged row sends
			// focus to the next row's 切号, clamped to the last row. The move is deferred through
			// LoopRowsAsync.
			if (jTU == null && Rows[intCurrentRow].Cells[DefaultColumns[3]].Value is byte[])//是中断
			{
				rowProp = RowProp.Read((byte[])Rows[intCurrentRow].Cells[DefaultColumns[3]].Value, Rows[intCurrentRow].HeaderCell.Value);
				if (rowProp.Merge)//合并行
				{
					LoopRowsAsync(this, Rows[Math.Min(intCurrentRow + 1, RowCount - 1)].Cells[Form_zh.zh["切号"]]);
					return;
				}
			}
			if (colname == Form_zh.zh["切号"])//切号
			{
				if (Columns[Form_zh.zh["全称"]].Visible) CurrentCell = Rows[intCurrentRow].Cells[Form_zh.zh["全称"]];
				else CurrentCell = Rows[intCurrentRow].Cells[Form_zh.zh["名称"]];
				// oldCut stores the 切号 text as it is left, so txtEdit_Leave can tell whether it
				// changed.
				oldCut = Rows[intCurrentRow].Cells[Form_zh.zh["切号"]].Value?.ToString() ?? "";
				return;
			}
			if (colname == Form_zh.zh["全称"])//全称
			{
				CurrentCell = Rows[intCurrentRow].Cells[Form_zh.zh["双线"]];
				return;
			}
			// A 配点 value longer than one character opens the shape editor through 双线幅度居中对齐. A
			// shorter value jumps to 根数.
			if (colname == Form_zh.zh["双线"] || (colname == Form_zh.zh["配点"] && !tex.Visible))//双线
			{
				CurrentCell = Rows[intCurrentRow].Cells[Form_zh.zh["配点"]];
				value = Rows[intCurrentRow].Cells[Form_zh.zh["配点"]].Value?.ToString() ?? "";
				if (value.Length > 1)//单根配点几根
				{
					双线幅度居中对齐();
				}
				else
				{
					CurrentCell = Rows[intCurrentRow].Cells[Form_zh.zh["根数"]];
				}
				return;
			}
			if (colname == Form_zh.zh["名称"])//名称
			{
				// With LoopNameExplain on, or on the last rows, Enter stays on the same row at 配点.
				// Otherwise it moves to the next visible row's 全称 or 切号 and records that row's 切号
				// in oldCut.
				if (Table.setup.LoopNameExplain || intCurrentRow > Rows.Count - 2)	//循环名称/说明
					CurrentCell = Rows[intCurrentRow].Cells[Form_zh.zh["配点"]];
				else
				{
					int row = intCurrentRow + 1;
					while (!Rows[row].Visible) row++;
					if (Columns[Form_zh.zh["全称"]].Visible) CurrentCell = Rows[row].Cells[Form_zh.zh["全称"]];
					else CurrentCell = Rows[row].Cells[Form_zh.zh["切号"]];
					oldCut = Rows[row].Cells[Form_zh.zh["切号"]].Value?.ToString() ?? "";
				}
			}
			else if (colname == "配点")//配点
			{
				txtEdit_Leave();
			}
			else if (colname == "根数" && intCurrentRow < Rows.Count - 1)//根数
			{
				// intCurrentRow itself is advanced past hidden rows before the move.
				while (!Rows[intCurrentRow + 1].Visible) { intCurrentRow++; }
				if (Table.setup.LoopNameExplain) CurrentCell = Rows[intCurrentRow + 1].Cells[Form_zh.zh["配点"]];
				else CurrentCell = this[intCurrentColumn, intCurrentRow + 1];
			}
		}

		#region 双线幅度居中对齐开关
		void LoopRowsAsync(DataGridView dataGridView, DataGridViewCell dataGridViewCell)
		{
			// DoWork is empty, so the only effect is setting CurrentCell in RunWorkerCompleted.
			// When called from the UI thread, that runs there after the current key handling
			// returns.
			using (BackgroundWorker backgroundWorker = new BackgroundWorker())
			{
				void doWork(object sender, DoWorkEventArgs e)
				{
				}
				void workCompleted(object sender, RunWorkerCompletedEventArgs e)
				{
					dataGridView.CurrentCell = dataGridViewCell;
				}

				backgroundWorker.DoWork += doWork;
				backgroundWorker.RunWorkerCompleted += workCompleted;
				backgroundWorker.RunWorkerAsync();
			}
		}

		void 双线幅度居中对齐()
		{
			if (Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value is byte[])
			{
				// The editor's origin is column 1's display rectangle for the current row, and the
				// editor is sized by the 字段2 column width, the row height and fZoom.
				editLeft = GetCellDisplayRectangle(1, intCurrentRow, true).Left;
				editTop = GetCellDisplayRectangle(1, intCurrentRow, true).Top;
				tex.Tag = null;
				jTU = DrawShape.JTU.ReadData(Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value, editLeft, editTop, Columns[Form_zh.zh["字段2"]].Width, Rows[intCurrentRow].Height, fZoom);
				// Wait_Lw turns the 双线 text into left and right extensions. A positive left value
				// replaces the first CD entry only if it contains "-". A positive right value
				// replaces the last only if it contains "+". Both become 15 times the 配点 number,
				// so 配点 4 gives "60".
				int[] 双线伸长 = Wait_Lw(Rows[intCurrentRow].Cells[Form_zh.zh["双线"]].Value?.ToString() ?? "");
				if (双线伸长[0] > 0 || 双线伸长[1] > 0)
				{
					bool up = false;
					string[] cd = jTU.GetCD();
					string ptz = (15 * Dgv.TextToInt(Rows[intCurrentRow].Cells[Form_zh.zh["配点"]].Value)).ToString();
					//左线幅伸长								//原来是负数且第一个长度是负数
					if (双线伸长[0] > 0 && cd[0].Contains("-"))
					{
						cd[0] = ptz;
						up = true;
					}
					//右线幅伸长								//原来是正数且最后一个长度是正数
					if (双线伸长[1] > 0 && cd[cd.Length - 1].Contains("+"))
					{
						cd[cd.Length - 1] = ptz;
						up = true;
					}
					if (up)
					{
						jTU.SetCD(cd);
						Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value = DrawShape.JTU.WriteData(jTU);
						this.Length_WeightCompute(intCurrentRow, 0, true);
					}
				}
				//显示输入框
				jTU.KeyDown(tex);
			}
			// editRow is set even when the row has no shape bytes.
			editRow = intCurrentRow;
		}
		#endregion

		#region 配点编辑器离开事件
		void txtEdit_Leave()
		{
			//输入切号改变图形
			CurrentCell = Rows[intCurrentRow].Cells[Form_zh.zh["根数"]];
			// The 切号 text becomes a shape in one of three ways. Five characters look up jiantu0 by
			// 切号. Four characters build a shape from two two-digit numbers. A number from 1 to
			// jiantu1's row count picks that row one-based, so "3" takes index 2.
			string value = Rows[intCurrentRow].Cells[Form_zh.zh["切号"]].Value?.ToString() ?? "";
			byte[] shapeBytes = null;
			if (value.Length > 0)
			{
				//不是自动步距图改变，删除重复切号
				if (Table.setup.ChangeDiagram && Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value is byte[]
					&& !Regex.IsMatch(value, "[(](.+)[)]")) return;
				// When a five-character value equals oldCut, oldCut is swapped for the shape's
				// Bianhao if that differs. The comparison below can then detect a change.
				if (value.Length == 5 && string.Equals(oldCut, value))
				{
					DrawShape.JTU jtu = DrawShape.JTU.ReadData(Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value, 0, 0, 190, 45, 1f);
					if (jtu.Bianhao.Length == 5 && !string.Equals(oldCut, jtu.Bianhao)) oldCut = jtu.Bianhao;
				}
				if (!string.Equals(oldCut, value))//切号有改变
				{

					if (value.Length == 5)//2.0规格切号查找匹配图形
					{
						// Single quotes are doubled so the value stays inside the DataTable.Select
						// string literal.
						DataRow[] dr = TableSetup.jiantu0.Select("切号='" + value.Replace("'", "''") + "'");
						if (dr.Length > 0)
						{
							value = dr[0]["名称"]?.ToString() ?? "";
							shapeBytes = (byte[])dr[0]["图形二进制流"];
						}
					}
					else if (value.Length == 4)//4位切号生成图形
					{
						DrawShape.JTU jtu = DrawShape.CreateJtu.CreateJTU_ZY_null(Dgv.TextToInt(value.Substring(0, 2)), Dgv.TextToInt(value.Substring(2)));
						if (jtu != null)
						{
							shapeBytes = DrawShape.JTU.WriteData(jtu);
							string jg = jtu.GetBJJG();
							// The new value is prefixed with the count of ';'-separated GetBJJG
							// parts, capped at 7. Three parts and "1020" give "31020".
							value = Math.Min(jg.Split(new char[] { ';' }).Length, 7).ToString() + value;
						}
					}
					else if (Dgv.TextToInt(value) > 0 && Dgv.TextToInt(value) <= TableSetup.jiantu1.Rows.Count)//1.0规格切号查找匹配图形
					{
						int k = Dgv.TextToInt(value) - 1;
						value = TableSetup.jiantu1.Rows[k]["名称"]?.ToString() ?? "";
						shapeBytes = (byte[])TableSetup.jiantu1.Rows[k]["图形二进制流"];
					}
					if (shapeBytes != null)
					{
						// This path saves with SaveTemp(1), unlike the menu commands.
						SaveTemp(1);
						//将原间距保留到新形状，规格必须同
						string[] jfs = null;
						if (Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value is byte[])
						{
							DrawShape.JTU jtu = DrawShape.JTU.ReadData(Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value, 0, 0, 190, 45, 1f);
							jfs = jtu.GetCD();
						}
						if (jfs != null)
						{
							DrawShape.JTU newJtu = DrawShape.JTU.ReadData(shapeBytes, 0, 0, 190, 45, 1f);                               //新图形
							for (int i = 0; i < jfs.Length; i++)
							{
								// The old spacings are carried over through ChangDuPiPei only
								// while the old CD entries match "--". The loop stops at the first
								// entry that does not.
								if (!Regex.IsMatch(jfs[i], "[-][-]")) { break; }                             //间距正则
								newJtu.SetCD(ChangDuPiPei(oldCut, value, jfs, newJtu.GetCD()));    //间距匹配
							}
							shapeBytes = DrawShape.JTU.WriteData(newJtu);
						}
						Rows[intCurrentRow].Cells[Form_zh.zh["切号"]].Value = value;
						Rows[intCurrentRow].Cells[Form_zh.zh["字段2"]].Value = shapeBytes;
						this.Length_WeightCompute(intCurrentRow, 0, true);
					}
				}
				else return;//切号无变化
			}
			// Without a shape, focus returns to 切号. The error is shown only for a non-empty value.
			if (shapeBytes == null)
			{
				if (value.Length > 0) MessageBox.Show(Form_zh.zh["切号错误"], "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
				CurrentCell = Rows[intCurrentRow].Cells[Form_zh.zh["切号"]];
			}
		}
		#endregion
	}
}
