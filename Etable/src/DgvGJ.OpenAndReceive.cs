/*
 * Manages the table files behind a DgvGJ grid and the row data sent to it. AddTable starts a new
 * table and gives it an order ID, which GetTableOrderID works out from the other table files under
 * the same top-level folder. Open and Open_ load saved tables into the grid, and Open also brings
 * the global length and rounding settings in line with the file. Incoming lists come either from
 * ArrayListToDgvGJ or from the named-pipe loop in StartPipeServer. Both store the list in the
 * shared static inout_arrL and then call Receive, which checks the table, writes the rows, saves
 * and clears the list. GetCoverTable builds a summary grid, and tongjibianjingtaotong groups its
 * statistics into rows of four.
 */
using Cards;
using Grand;
using liaopai;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DrawShape;

namespace Etable
{
	public partial class DgvGJ : Dgv
	{
		/// <summary>
		/// Sorts Table.setup.lisTJSM by Jietou, merges entries that share a Jietou by adding their
		/// Count values, and writes the results into NotAlikeDiamBushing as string rows of four
		/// cells. The merge changes Count on the same objects that lisTJSM holds.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void tongjibianjingtaotong()
		{
            List<StatisticsExplain> list = (from ss in Table.setup.lisTJSM
                                            orderby ss.Jietou
                                            select ss).ToList<StatisticsExplain>();
			// The loop walks from the end so that RemoveAt(k) never shifts an entry still to be
			// visited. For sorted Jietou A, A, B with counts 2, 3, 1: at k=2 B differs from A; at
			// k=1 the two A entries match, so index 0 becomes 5 and index 1 is removed, leaving
			// A:5 and B:1.
			int k = list.Count - 1;
			while (true)
			{
				if (k <= 0)
				{
					break;
				}
				if (list[k].Jietou == list[k - 1].Jietou)
				{
					list[k - 1].Count += list[k].Count;
					list.RemoveAt(k);
				}
				k--;
			}
			Table.setup.NotAlikeDiamBushing = new List<string[]>();
			// A last row with fewer than four entries keeps "" in its unused cells. For example,
			// six merged entries give two rows, and the second ends with two empty strings.
			for (int i = 0; i < list.Count; i += 4)
			{
				string[] entries = new string[] { "", "", "", "" };
				for (int j = 0; j < 4; j++)
				{
					if (i + j > list.Count - 1)
					{
						break;
					}
					entries[j] = list[i + j].Jietou + Pub.t(38378) + list[i + j].Count.ToString() + Pub.t(38384);
				}
				Table.setup.NotAlikeDiamBushing.Add(entries);
			}
		}

		/// <summary>
		/// Returns null when the built grid has no rows. Grouping runs only for one grid name, with
		/// the connect-count setting on and statistics present. In every other case any earlier
		/// NotAlikeDiamBushing is set to null, so stale groups are not carried over.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static DataGridView GetCoverTable(DgvGJ dgvGJ)
		{
			// lisTJSM is cleared first, so the count check after ToCover sees only entries added
			// during this call.
			Table.setup.lisTJSM = new List<StatisticsExplain>();
			DataTable dataTable = dgvGJ.WeightStatistics("", dgvGJ.DgvGJToDataTable(), (dgvGJ.Name == Pub.t(38390)) ? Pub.t(38416) : Pub.t(38406));
			DataGridView dataGridView = new DataGridView();
			dataGridView.ColumnHeadersDefaultCellStyle.Font = new Font(Pub.t(38426), 12f);
			dgvGJ.ToCover(dataTable, dataGridView, (dgvGJ.Name == Pub.t(38438)) ? Pub.t(38464) : Pub.t(38454));
			if (dgvGJ.Name == Pub.t(38474) && Table.setup.StatisticsConnectCount && Table.setup.lisTJSM.Count > 0)
			{
				dgvGJ.tongjibianjingtaotong();
			}
			else if (Table.setup.NotAlikeDiamBushing != null)
			{
				Table.setup.NotAlikeDiamBushing = null;
			}
			if (dataGridView.RowCount <= 0)
			{
				return null;
			}
			return dataGridView;
		}

		/// <summary>
		/// Replaces the grid's current table with a new E_Table. The component classification is
		/// stored only when that setting is on. The order ID is computed before the table is saved
		/// at once.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void AddTable(string fileTree, string componentClassify)
		{
			if (base.RowCount > 1)
			{
				base.Rows.Clear();
			}
			this.e_Table = new E_Table();
			this.e_Table.FileTree = fileTree.Replace(Pub.t(38490), Pub.t(38496));
			if (Table.setup.IsComponentClassify)
			{
				this.e_Table.ComponentClassify = componentClassify;//构件分类
			}
			this.e_Table.TableOrderID = this.GetTableOrderID(fileTree);
			E_Table.Save("", this.e_Table, this, "");
			this.SetCommand(Pub.t(38502));
		}

        //获取TableOrderID
        [MethodImpl(MethodImplOptions.NoInlining)]
		private string GetTableOrderID(string fileTree)
		{
			// Returns "" when there are no files, when no order ID can be derived, or when two
			// files clash. Otherwise it returns the next ID, built from the first row after
			// sorting.
			string result = "";

            //获取当前所有文件信息，读取表头编号信息
            List<string> files = new List<string>();
			// Only the folder before the first backslash of fileTree is searched, so tables in
			// sibling subfolders count too.
			Dgv.FindFiles(Application.StartupPath + Pub.t(38510) + fileTree.Split(new char[]
			{
				'\\'
			})[0], Pub.t(38524), files);
			if (files.Count > 0)
			{
				DataTable dataTable = new DataTable();
				dataTable.Columns.Add(Pub.t(38536), typeof(string));
				dataTable.Columns.Add(Pub.t(38546), typeof(string));
				dataTable.Columns.Add(Pub.t(38554), typeof(int));
				dataTable.Columns.Add(Pub.t(38562), typeof(string));
				dataTable.Columns.Add(Pub.t(38570), typeof(string));
				dataTable.Columns.Add(Pub.t(38578), typeof(string));
				int filesRead = 0;
				for (int i = 0; i < files.Count; i++)
				{
					//读文件内容
					E_Table e_Table = E_Table.Read(files[i], Pub.t(38592), null);
					// Only IDs longer than one character are parsed, and only those with a
					// non-empty number part become rows.
					if (e_Table.TableOrderID.Length > 1)
					{
						string[] idParts = this.GetTableOrderIDInformation(e_Table.TableOrderID);
						if (idParts[1] != "")
						{
							DataRow dataRow = dataTable.NewRow();
							dataRow[Pub.t(38604)] = e_Table.TableOrderID;   //TableOrderID
							dataRow[Pub.t(38614)] = idParts[0];
							dataRow[Pub.t(38622)] = idParts[1];
							dataRow[Pub.t(38630)] = idParts[2];
							dataRow[Pub.t(38638)] = idParts[3];   //TableOrderID数字格式串
							// When the marker is absent, IndexOf gives -1, so the name is taken
							// from index 3.
							int markerIndex = files[i].IndexOf(Pub.t(38646));
							dataRow[Pub.t(38656)] = files[i].Substring(markerIndex + 4);   //文件名称
							dataTable.Rows.Add(dataRow);
						}
					}
					filesRead++;
					// Stops after the fourth file if none so far has produced a usable ID, so
					// large folders without IDs are not fully read.
					if (filesRead > 3 && dataTable.Rows.Count < 1)
					{
						return "";
					}
				}
				if (dataTable.Rows.Count > 0)
				{
					//如果TableOrderID还是多个
                    if (dataTable.Rows.Count > 1)
					{
						// After sorting, equal values sit next to each other, so comparing each
						// row with the one before it finds any duplicate. Any duplicate aborts
						// with a message and "".
						dataTable.DefaultView.Sort = Pub.t(38670);
						DataTable dataTable2 = dataTable.DefaultView.ToTable();
						for (int j = 1; j < dataTable2.Rows.Count; j++)  //第一个不做比较
						{
							if (dataTable2.Rows[j][Pub.t(38688)].ToString() == dataTable2.Rows[j - 1][Pub.t(38698)].ToString())
							{
								MessageBox.Show(dataTable2.Rows[j][Pub.t(38708)].ToString() + Pub.t(38722) + dataTable2.Rows[j][Pub.t(38732)].ToString() + Pub.t(38742) + dataTable2.Rows[j - 1][Pub.t(38752)].ToString() + Pub.t(38766), Pub.t(38790), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
								return "";
							}
						}
					}
					dataTable.DefaultView.Sort = Pub.t(38798);
					DataTable dataTable3 = dataTable.DefaultView.ToTable();
					// The stored number is incremented by one and formatted with the stored format
					// string, which keeps its digit width. The other stored columns are placed
					// around it.
					int nextNumber = Dgv.TextToInt(dataTable3.Rows[0][Pub.t(38816)].ToString()) + 1;
					result = dataTable3.Rows[0][Pub.t(38824)].ToString() + nextNumber.ToString(dataTable3.Rows[0][Pub.t(38832)].ToString()) + dataTable3.Rows[0][Pub.t(38840)].ToString();
				}
			}
			return result;
		}

		/// <summary>
		/// Splits an order ID into four strings: a leading part, the number text, a trailing part,
		/// and a format string made of one repeated piece per character of the number. Callers
		/// treat an empty number as "not an ID".
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private string[] GetTableOrderIDInformation(string tableOrderID)
		{
			string[] info = new string[]
			{
				"",
				"",
				"",
				""
			};
			// In this form the number is normalised through TextToInt. The format is still built
			// from the original text length, so the width is kept.
			if (Regex.IsMatch(tableOrderID, Pub.t(38848)))
			{
				string[] parts = tableOrderID.Split(new string[]
				{
					Pub.t(38878)
				}, StringSplitOptions.RemoveEmptyEntries);
				string format = "";
				for (int i = 0; i < parts[1].Length; i++)
				{
					format += Pub.t(38884);
				}
				info[0] = parts[0] + Pub.t(38890);
				info[1] = Dgv.TextToInt(parts[1]).ToString();
				info[2] = "";
				info[3] = format;
			}
			else
			{
				Match match = Regex.Match(tableOrderID, Pub.t(38896));
				string prefix = match.Groups[Pub.t(39068)].Value;
				string number = match.Groups[Pub.t(39074)].Value;
				// When the pattern gives no leading part and the number is longer than nine
				// characters, the first four characters become the leading part. For example, a
				// 12-character ID splits into 4 characters and 8 characters.
				if (prefix == "" && number.Length > 9)
				{
					prefix = tableOrderID.Substring(0, 4);
					number = tableOrderID.Substring(4);
				}
				string format = "";
				for (int j = 0; j < number.Length; j++)
				{
					format += Pub.t(39080);
				}
				info[0] = prefix;
				info[1] = number;
				info[2] = match.Groups[Pub.t(39086)].Value + match.Groups[Pub.t(39092)].Value;
				info[3] = format;
			}
			return info;
		}

		/// <summary>
		/// Loads the table at dgvPath + fileTree into the grid. isUpdate is false while loading and
		/// set back to true at the end.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Open(string fileTree)
		{
            this.isUpdate = false;
			// FileTree is reset first. If the file is missing or reading fails, the table keeps
			// that reset value, which CheckTableState later refuses.
			this.e_Table.FileTree = Pub.t(39098);
			string path = DgvGJ.dgvPath + fileTree;
			if (base.RowCount > 1)
			{
				base.Rows.Clear();
			}
			if (File.Exists(path + Pub.t(39112)))
			{
				try
				{
					this.UpTable(fileTree);
                    this.checkBox1.Hide();
					this.e_Table = E_Table.Read(path + Pub.t(39124), Pub.t(39136), this);
					if (base.RowCount > 1)
					{
						// Restores the saved scroll position, clamped to the last row.
						base.FirstDisplayedScrollingRowIndex = Math.Min(base.RowCount - 1, this.e_Table.FirstRow);
						this.UpdateIndex();
						this.SetRowHeight(0, base.RowCount - 2);
						// The existing copy is deleted first because File.Copy without overwrite
						// throws when the target exists.
						if (File.Exists(path + Pub.t(39146)))
						{
							File.Delete(path + Pub.t(39158));
						}
						File.Copy(path + Pub.t(39170), path + Pub.t(39182));
					}
					if (this.e_Table.FileTree != Pub.t(39194))
					{
						this.e_Table.FileTree = fileTree.Replace(Pub.t(39208), Pub.t(39214));
						if (Start.set.ProgramName == Pub.t(39220) || Start.set.ProgramName == Pub.t(39236))
						{
							this.SetCommand(Pub.t(39254));
						}
					}
					// When unit, rounding or elongation differ and UpSetup is off, the user is
					// warned and the global settings stay. With UpSetup on, the file's settings,
					// and its weight table if any, are adopted. In both cases coefficients, the
					// header unit and all lengths are recomputed with the resulting unit.
					if (Table.setup.LengthUnit != this.e_Table.LengthUnit || Table.setup.XLCD_Round1 != this.e_Table.XLCD_Round || Table.setup.ElongationSubtract != this.e_Table.ElongationSubtract)
					{
						if (!Table.setup.UpSetup)  //两个提示
						{
							if (Table.setup.LengthUnit != this.e_Table.LengthUnit)
							{
								MessageBox.Show(Pub.t(39266), Pub.t(39386), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							}
							if (Table.setup.ElongationSubtract != this.e_Table.ElongationSubtract)
							{
								MessageBox.Show(Pub.t(39394), Pub.t(39500), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
							}
						}
						if (Table.setup.UpSetup)
						{
							Table.setup.LengthUnit = this.e_Table.LengthUnit;
							Table.setup.JTCD_Round = this.e_Table.JTCD_Round;
							Table.setup.XLCD_Round1 = this.e_Table.XLCD_Round;
							Table.setup.ElongationSubtract = this.e_Table.ElongationSubtract;
							if (this.e_Table.WeightTable != "")
							{
								Table.setup.WeightStr = this.e_Table.WeightTable;
								Table.StringToWeightTable(Table.setup.WeightStr);
							}
						}
						Dgv.Coefficient(Table.setup.LengthUnit);
						base.Columns[Pub.t(39508)].HeaderText = Regex.Replace(base.Columns[Pub.t(39520)].HeaderText, Pub.t(39532), Pub.t(39550) + Table.setup.LengthUnit + Pub.t(39556));
						JTU.SetDW(Table.setup.LengthUnit, Table.setup.JTCD_Round);
						this.Length_WeightCompute(0, base.RowCount - 2, false);
					}
				}
				catch (Exception ex)
				{
					if (base.RowCount > 5)
					{
						// A failure after more than five rows have loaded still binds the table to
						// fileTree.
						this.e_Table.FileTree = fileTree.Replace(Pub.t(39562), Pub.t(39568));
					}
					MessageBox.Show(ex.Message + Pub.t(39574) + MethodBase.GetCurrentMethod().DeclaringType.FullName + Pub.t(39580) + MethodBase.GetCurrentMethod().Name);
				}
			}
			this.SetCommand(Pub.t(39586));
			this.isUpdate = true;
		}

		/// <summary>
		/// Loads any file into this grid without changing FileTree. Returns this only when at least
		/// one data row was loaded, and null for a missing or empty file or after a reported error.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public DgvGJ Open_(string filePath)
		{
			this.isUpdate = false;
			if (base.RowCount > 1)
			{
				base.Rows.Clear();
			}
			if (File.Exists(filePath))
			{
				try
				{
					this.e_Table = E_Table.Read(filePath, Pub.t(39594), this);
					if (base.RowCount > 1)
					{
						this.UpdateIndex();
						for (int i = 0; i < base.RowCount - 1; i++)
						{
							string text;
							text = ((base[Pub.t(39604), i].Value == null) ? "" : base[Pub.t(39604), i].Value.ToString());
							if (text.Length > 1)
							{
								base[Pub.t(39616), i].Tag = base[Pub.t(39628), i].Value;
								JTU jtu = JTU.ReadData(base[Pub.t(39640), i].Value, 0f, 0f, 190f, 45f, 1f);
								// Height is the largest of the setup row height, the drawn JTU
								// height and 20 per text line, times the zoom. With RowHeight 25,
								// a JTU height of 40 and three lines, it is 60 × fZoom.
								base.Rows[i].Height = Dgv.Round(Math.Max((float)Table.setup.RowHeight, Math.Max((float)jtu.GetJTHeight(), (float)(base[Pub.t(39652), i].Value.ToString().Split(new char[]
								{
									'\n'
								}).Length * 20))) * Dgv.fZoom, 1);
								base.SetRowStyle(i, Pub.t(39664), null);
							}
						}
						return this;
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Pub.t(39672) + MethodBase.GetCurrentMethod().DeclaringType.FullName + Pub.t(39678) + MethodBase.GetCurrentMethod().Name);
				}
			}
			return null;
		}

		/// <summary>
		/// An empty list is ignored; otherwise it goes through the same shared path as pipe
		/// messages.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ArrayListToDgvGJ(ArrayList arrL)
		{
			if (arrL.Count > 0)
			{
				DgvGJ.inout_arrL = arrL;
				this.Receive();
			}
		}

		/// <summary>
		/// Runs forever, serving one blocking connection at a time, so it has to run off the UI
		/// thread. Invoke then moves Receive onto the grid's thread. An error is shown and the loop
		/// waits for the next client.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void StartPipeServer()
		{
			while (true)
			{
				try
				{
					using (NamedPipeServerStream namedPipeServerStream = new NamedPipeServerStream(CommonSetup.p3, PipeDirection.In, 3))
					{
						namedPipeServerStream.WaitForConnection();
						BinaryFormatter binaryFormatter = new BinaryFormatter();
						binaryFormatter.Binder = new DgvGJ.PipeBinder();
						DgvGJ.inout_arrL = (IList)binaryFormatter.Deserialize(namedPipeServerStream);
					}
					this.Invoke(new MethodInvoker(this.Receive));
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + Pub.t(39684) + MethodBase.GetCurrentMethod().DeclaringType.FullName + Pub.t(39690) + MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		/// <summary>
		/// The classes a pipe message holds (Receive, ArrayListToDetailTable, RowData.GetRowData); strings,
		/// numbers and their arrays are read without a binder. Any other class is refused.
		/// </summary>
		private sealed class PipeBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				foreach (Type type in new Type[] { typeof(ArrayList), typeof(Hashtable), typeof(Bitmap) })
				{
					// Matching uses the full type name and the simple assembly name only, so the
					// version is ignored.
					if (type.FullName == typeName && type.Assembly.GetName().Name == new AssemblyName(assemblyName).Name)
					{
						return type;
					}
				}
				throw new SerializationException(typeName);
			}
		}

		/// <summary>
		/// Applies inout_arrL to the grid. A leading string is a command that needs at least one
		/// data element. On an early return the list is not cleared.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Receive()
		{
			if (DgvGJ.inout_arrL != null && DgvGJ.inout_arrL.Count > 0)
			{
				try
				{
					if (!this.CheckTableState())
					{
						return;
					}
					if (Start.set.testing.Length != 9)
					{
						if (!this.hiMet.jcsfcs())
						{
							return;
						}
					}
					int row = -1;
					if (DgvGJ.inout_arrL[0] is string)
					{
						if (DgvGJ.inout_arrL.Count < 2)
						{
							return;
						}
						string command = (string)DgvGJ.inout_arrL[0];
						if (command == Pub.t(39696) || command == Pub.t(39714))
						{
							// The setup path comes from the first two FileTree segments split on
							// '》'. If another setup is active, the user can decline, or have it
							// copied to this table's path.
							string[] treeParts = this.e_Table.FileTree.Split('》');
							string setupPath = Pub.t(39732) + treeParts[0] + Pub.t(39746) + treeParts[1] + Pub.t(39752);
							if (Table.setup.SetupPath.Length > 10 && Table.setup.SetupPath != setupPath)
							{
								this.SetCommand(Pub.t(39764));
								DialogResult dialogResult = MessageBox.Show(Pub.t(39776), "", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
								if (dialogResult == DialogResult.No)
								{
									return;
								}
								CommonSetup.CopySetup(Table.setup.SetupPath, setupPath);
							}
						}
						DgvGJ.inout_arrL.RemoveAt(0);
						if (command == Pub.t(39828))
						{
							Hashtable hashtable = (Hashtable)DgvGJ.inout_arrL[0];
							string blockKey = (string)hashtable[Pub.t(39846)];
							if (blockKey != null && blockKey != "")
							{
								// 替换重复区块 returns a row to overwrite, -2 to abort, or -1 to fall
								// through and append the data.
								row = this.替换重复区块(DgvGJ.inout_arrL.Count, blockKey);
								if (row > -1)
								{
									this.ArrayListToDetailTable(DgvGJ.inout_arrL, row, "");
								}
								else if (row == -2)
								{
									return;
								}
							}
						}
					}
					if (row == -1)
					{
						this.ArrayListToDetailTable(DgvGJ.inout_arrL, -1, "");
					}
					E_Table.Save("", this.e_Table, this, "");
					DgvGJ.inout_arrL.Clear();
                    this.SetCommand(Pub.t(39856));
				}
				catch (Exception ex)
				{
					MessageBox.Show(Pub.t(39868) + ex.Message + Pub.t(39894) + MethodBase.GetCurrentMethod().DeclaringType.FullName + Pub.t(39900) + MethodBase.GetCurrentMethod().Name);
				}
			}
		}

		/// <summary>
		/// Refuses with a message when the grid is empty, FileTree still has its reset value, the
		/// table file is missing, or the table is locked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CheckTableState()
		{
			bool result = true;
			string path = DgvGJ.dgvPath + this.e_Table.FileTree.Replace(Pub.t(39906), Pub.t(39912));
            if (base.RowCount == 0 || this.e_Table.FileTree == Pub.t(39918) || !File.Exists(path + Pub.t(39932)))
			{
				MessageBox.Show(Pub.t(39944), Pub.t(40004), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				result = false;
			}
			else if (this.e_Table.Locks)
			{
				MessageBox.Show(Pub.t(40016), Pub.t(40044), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
				result = false;
			}
			return result;
		}
	}
}
