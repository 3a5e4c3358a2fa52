/*
 * Turns a list of imported items into rows of the detail grid. Bitmaps and text go straight into a
 * row. Other items are parsed into a RowData, their size and lengths are normalized, and a JTU
 * shape is built from points, from a TableSetup.jiantu0 row, or from the DrawShape.CreateJtu
 * builders; its cells are written and Length_WeightCompute runs on the row. CanUseAngleShape
 * decides whether a single straight length may be looked up by its two end angles. After the loop,
 * some program names trigger a save and a command, and the grid scrolls to the first written row.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using DrawShape;

namespace Etable
{
	public partial class DgvGJ : Dgv
	{
		/// <summary>
		/// Fills grid rows from arrL, one item per row. Bitmaps and plain strings are written
		/// directly; Hashtable, ArrayList and string[] items are parsed into RowData and written as
		/// a bar row. A combined two-size entry takes two rows. With curRow == -1 rows are
		/// appended; otherwise they overwrite from curRow onward, and those rows must already
		/// exist (one per item; the second row of a two-size entry is inserted).
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void ArrayListToDetailTable(IList arrL, int curRow, string fjsj = "")
		{
			// isUpdate is cleared before any row is written and is not set back anywhere in this
			// method.
			isUpdate = false;
			int rowIndex;
			int firstRow = 0;
			int item = 0;
			for (; item < arrL.Count; item++)
			{
				if (curRow == -1)
				{
					base.Rows.Add();
					// After Rows.Add the new row is taken to be second from last, which holds
					// while the grid keeps its new-row placeholder at the end. For example, 4 data
					// rows plus the placeholder give 5; after Add there are 6 and the added row is
					// index 4.
					rowIndex = base.RowCount - 2;
				}
				else
				{
					// In overwrite mode item k lands on curRow + k. curRow is raised when a
					// two-size entry inserts a row, so later items shift down with it.
					rowIndex = curRow + item;
				}
				if (item == 0)
				{
					// firstRow keeps the first target row and is used for scrolling after the loop.
					firstRow = rowIndex;
				}
				// Each item has its own try block. A failure shows a message and the loop goes on
				// to the next item; rows already written stay as they are.
				try
				{
					if (arrL[item] is Bitmap)
					{
						DrawPictureToList(rowIndex, (Bitmap)arrL[item]);
						continue;
					}
					if (arrL[item] is string)
					{
						base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40266), rowIndex].Value = (string)arrL[item];
						continue;
					}
					// The GetRowData overload is chosen by the item's runtime type. The Array
					// branch expects a string[]; any other array type fails the cast and is
					// reported by the catch below.
					RowData rowData = new RowData();
					if (arrL[item] is Hashtable)
					{
						rowData.GetRowData(rowData, (Hashtable)arrL[item]);
					}
					else if (arrL[item] is ArrayList)
					{
						rowData.GetRowData((ArrayList)arrL[item]);
					}
					else if (arrL[item] is Array)
					{
						rowData.GetRowData((string[])arrL[item], "");
					}
					else
					{
						// An unsupported item only shows a message. In append mode the row already
						// added for it stays blank.
						MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40278), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40310), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						continue;
					}
					if (rowData.Tu != null)
					{
						DrawPictureToList(rowIndex, rowData.Tu);
						continue;
					}
					// Tu1 is byte data. Element [1] of the Draw result, plus 5, becomes the row
					// height, and the bytes are stored as Base64 text after a fixed prefix.
					if (rowData.Tu1 != null)
					{
						base.Rows[rowIndex].Height = Draw(null, rowData.Tu1, 0, 0, 0, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40318), "", 60)[1] + 5;
						base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40326), rowIndex].Value = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40338) + Convert.ToBase64String(rowData.Tu1);
						SetRowStyle(rowIndex, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40356), null);
						continue;
					}
					// The fjsj argument applies only to the first item of the list.
					if (item == 0 && fjsj != null && fjsj != "")
					{
						rowData.FJSJ = fjsj;
					}
					// An item with an empty JB and a JBZJ shorter than two characters writes
					// nothing, and its target row is left untouched.
					if (rowData.JB.Length == 0 && rowData.JBZJ.Length < 2)
					{
						continue;
					}
					// A missing SL only warns; the row is still built.
					if (rowData.SL.Length == 0)
					{
						MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40372), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40392), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					}
					// Null JT entries become empty strings so the later Length reads and Regex
					// calls on them get a string.
					if (rowData.JT != null && rowData.JT.Length != 0)
					{
						for (int j = 0; j < rowData.JT.Length; j++)
						{
							if (rowData.JT[j] == null)
							{
								rowData.JT[j] = "";
							}
						}
					}

					// -1 marks an angle as not set. jtuTable is declared outside the pass loop, so
					// a table row found on the first pass is reused on the second.
					int ZD_Angle = -1;
					int YD_Angle = -1;
					DataRow[] jtuTable = null;
					int passes = 1;

					string[] sizes = null;
					string[] FHCD = null;
					string[] FHYD = null;
					string[] FHJT = null;
					string[] FHCD2 = null;

					// BH is saved here because the first pass may rewrite it, and the second pass
					// has to start from the same code.
					string BJ_UsedTo_EZJ = rowData.BH;

					string size = rowData.JBZJ;
					// A combined entry holds two sizes split on '/', and SplitNumber splits SL
					// into one count per size; the first size is processed first.
					if (size.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40400)))
					{
						passes = 2;
						sizes = size.Split('/');
						FHCD = SplitNumber(rowData.SL);
						// A second size that starts below 'A', such as a digit, takes the first
						// character of the first size. For "A12/10" the second size becomes "A10".
						if (sizes[1][0] < 'A')
						{
							sizes[1] = sizes[0][0] + sizes[1];
						}
						if (rowData.ZD != null)
						{
							// These clones are taken before the first pass rewrites ZD, YD and CD
							// in place with Eval. The second pass must start from the unevaluated
							// copies. The names cross over (ZD goes to FHCD2, YD to FHJT, CD to
							// FHYD), and the restore after the second pass keeps that order.
							FHCD2 = (string[])rowData.ZD.Clone();
						}
						if (rowData.YD != null)
						{
							FHJT = (string[])rowData.YD.Clone();
						}
						if (rowData.CD != null)
						{
							FHYD = (string[])rowData.CD.Clone();
						}

						// ZJ is the numeric diameter that the Eval substitutions below use, so it
						// has to be set before the pass loop.
						rowData.JBZJ = sizes[0];
						rowData.ZJ = TextToNum(sizes[0], 0);
						rowData.SL = FHCD[0];
					}
					else
					{
						rowData.ZJ = TextToNum(rowData.JBZJ, 0);
					}

					int pass = 0;
					for (; passes > pass; pass++)
					{
						// The second pass restores the saved code and arrays and switches to the
						// second size and count. GJM is cleared so the name appears only on the
						// first row.
						if (pass == 1)
						{
							rowData.GJM = "";
							rowData.BH = BJ_UsedTo_EZJ;
							rowData.ZD = FHCD2;
							rowData.YD = FHJT;
							rowData.CD = FHYD;
							rowData.JBZJ = sizes[1];
							rowData.ZJ = TextToNum(sizes[1], 0);
							rowData.SL = FHCD[1];
							// A second count equal to this fixed text means there is no second
							// bar, and no extra row is made.
							if (rowData.SL == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40406))
							{
								break;
							}
							if (curRow == -1)
							{
								base.Rows.Add();
							}
							else
							{
								// Overwriting: the second bar gets a row of its own below the
								// first, and the later items move down one row.
								base.Rows.Insert(rowIndex + 1, 1);
								curRow++;
							}
							// In both modes rowIndex moves to the row just made for the second
							// bar.
							rowIndex++;
						}
						if (rowData.ZD != null && rowData.ZD.Length > 1)
						{
							// Index 0 is skipped because element 0 holds the hook or angle value
							// that is read into ZD_Angle below. Only the later elements are lengths that
							// may need evaluating against the diameter.
							for (int i = 1; i < rowData.ZD.Length; i++)
							{
								// An entry containing the marker gets the diameter substituted in
								// and is replaced by the Eval result.
								if (rowData.ZD[i] != null && rowData.ZD[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40412)))
								{
									rowData.ZD[i] = Eval(rowData.ZD[i].Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40418), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40426) + rowData.ZJ.ToString()).Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40432), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40438) + rowData.ZJ.ToString()), -1);
								}
							}
						}
						if (rowData.YD != null && rowData.YD.Length > 1)
						{
							for (int i = 1; i < rowData.YD.Length; i++)
							{
								if (rowData.YD[i] != null && rowData.YD[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40444)))
								{
									rowData.YD[i] = Eval(rowData.YD[i].Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40450), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40458) + rowData.ZJ.ToString()).Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40464), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40470) + rowData.ZJ.ToString()), -1);
								}
							}
						}
						// CD is read without null checks, so it must be a non-null array of
						// non-null strings here. Unlike ZD and YD, all of its entries, index 0
						// included, are evaluated.
						for (int i = 0; i < rowData.CD.Length; i++)
						{
							if (rowData.CD[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40476)))
							{
								// The two markers are handled differently. One is replaced by the
								// bare diameter; the other by a prefix plus the diameter.
								rowData.CD[i] = Eval(rowData.CD[i].Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40484), rowData.ZJ.ToString()), -1);
							}
							else if (rowData.CD[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40490)))
							{
								rowData.CD[i] = Eval(rowData.CD[i].Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40496), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40502) + rowData.ZJ.ToString()), -1);
							}
						}
						JTU jTU = null;
						bool fromStoredCode = false;
						bool noShape = false;
						int num6;
						// With point data in ZB, the shape is built from the points alone and all
						// of the code and table logic below is skipped. The last argument is 1 or
						// 0 depending on LX.
						if (rowData.ZB != null)
						{
							jTU = DrawShape.CreateJtu.CreateJtu_point(rowData.CD, rowData.ZB, rowData.JT, rowData.HD, false, null, (rowData.LX == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40508)) ? 1f : 0f);
						}
						else
						{
							// This applies when the size starts with 'A', the RoundSteelHook
							// setting is on and there are no bends. JBZJ must be non-empty here,
							// because its first character is read.
							if (rowData.JBZJ[0] == 'A' && Table.setup.RoundSteelHook && (rowData.JT == null || rowData.JT.Length == 0 || (rowData.JT.Length == 1 && rowData.JT[0] == "")))
							{
								if (rowData.BH.Length == 0 && rowData.CD.Length == 1)
								{
									// With no code and a single length, Steelreinforcementchaifeng
									// may supply a code and new lengths; a null result leaves both
									// unchanged.
									ArrayList arrayList = Steelreinforcementchaifeng(rowData.ZD, rowData.YD, rowData.CD);
									if (arrayList != null)
									{
										rowData.BH = (string)arrayList[0];
										rowData.CD = (string[])arrayList[1];
									}
								}
								if (rowData.BH.Length > 3)
								{
									// The last four characters of BH are read as two two-digit
									// codes, left then right. For BH "1203", startCode = 12 and endCode =
									// 3. Only the listed pairs, or pairs with both codes under 5,
									// are rewritten; any other pair leaves BH unchanged.
									int length = rowData.BH.Length;
									int startCode = TextToInt(rowData.BH.Substring(length - 4, 2));
									int endCode = TextToInt(rowData.BH.Substring(length - 2));
									if (startCode == 0 && endCode == 1)
									{
										rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40514);
									}
									else if (startCode == 1 && endCode == 0)
									{
										rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40526);
									}
									else if (startCode == 11 && endCode == 0)
									{
										rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40538);
									}
									else if (startCode == 0 && endCode == 11)
									{
										rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40550);
									}
									else if (startCode == 12 && endCode == 0)
									{
										rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40562);
									}
									else if (startCode == 0 && endCode == 12)
									{
										rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40574);
									}
									else if (startCode < 5 && endCode < 5)
									{
										rowData.BH = GetPX(startCode) + GetPX(endCode);
									}
								}
							}
							// The matched text is removed from BZ, and its first two characters
							// and last character are dropped. A 10-character match therefore
							// leaves the 7 characters from index 2. Inner text that starts with a
							// fixed three-character prefix is read as a comma list of angles for
							// JD.
							if (rowData.BZ.Length > 7 && System.Text.RegularExpressions.Regex.IsMatch(rowData.BZ, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40586)))
							{
								string value = System.Text.RegularExpressions.Regex.Match(rowData.BZ, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40604)).Value;
								rowData.BZ = rowData.BZ.Replace(value, "");
								value = value.Substring(2, value.Length - 3);
								if (value.Length > 3 && value.Substring(0, 3) == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40622))
								{
									string[] angles = value.Substring(3).Split(',');
									rowData.JD = new float[angles.Length];
									for (int i = 0; i < angles.Length; i++)
									{
										rowData.JD[i] = TextToInt(angles[i]);
									}
								}
								else
								{
									// Each comma part is routed by its marker to one of four
									// slots, with its first three characters removed. Slots 1 and
									// 3 also get a suffix appended.
									string[] parts = value.Split(',');
									string[] slots = new string[4] { "", "", "", "" };
									for (int i = 0; i < parts.Length; i++)
									{
										if (parts[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40632)))
										{
											parts[i] = parts[i].Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40640), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40648));
										}
										if (parts[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40654)))
										{
											slots[0] = parts[i].Substring(3);
										}
										else if (parts[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40664)))
										{
											slots[1] = parts[i].Substring(3) + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40674);
										}
										else if (parts[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40680)))
										{
											slots[2] = parts[i].Substring(3);
										}
										else if (parts[i].Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40690)))
										{
											slots[3] = parts[i].Substring(3) + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40700);
										}
									}
									// When there are bends, the slot texts are put at the front of
									// BZ. Otherwise they go into WZ: the first entry comes from
									// slot 0, else slot 2, else a fixed default; the second comes
									// from slot 1, else slot 3.
									if (rowData.JT != null && rowData.JT.Length != 0 && rowData.JT[0].Length > 0)
									{
										if (slots[1] != "" && slots[3] != "" && slots[1] != slots[3])
										{
											rowData.BZ = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40706) + slots[1] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40712) + slots[3] + rowData.BZ;
										}
										else
										{
											rowData.BZ = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40718) + Round(TextToInt(slots[0]), 5).ToString() + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40726) + slots[1] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40732) + rowData.BZ;
										}
									}
									else
									{
										rowData.WZ = new string[2]
										{
											VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40738),
											""
										};
										if (slots[0] != "")
										{
											rowData.WZ[0] = slots[0];
										}
										else if (slots[2] != "")
										{
											rowData.WZ[0] = slots[2];
										}
										rowData.WZ[1] = ((slots[1] == "") ? slots[3] : slots[1]);
										if (slots[1] != "" && slots[3] != "" && slots[1] != slots[3])
										{
											rowData.BZ = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40744) + slots[1] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40750) + slots[3] + rowData.BZ;
										}
									}
								}
							}
							if (rowData.JT != null && rowData.JT.Length != 0)
							{
								// For this program and a code under four characters, extra JT
								// entries are split off as end hooks. For example, with 3 lengths
								// and 4 bends, ZD becomes [JT0] if it was null, YD becomes [JT3],
								// and JT becomes [JT1, JT2].
								if (Start.set.ProgramName == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40756) && rowData.BH.Length < 4)
								{
									if (rowData.CD.Length > 1 && rowData.JT.Length > rowData.CD.Length)
									{
										if (rowData.ZD == null && rowData.JT[0].Length > 0)
										{
											rowData.ZD = new string[1];
											rowData.ZD[0] = rowData.JT[0];
										}
										// YD takes the last bend only when it is null or its first
										// entry equals this fixed text.
										if (rowData.JT[rowData.JT.Length - 1].Length > 0 && (rowData.YD == null || rowData.YD[0] == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40772)))
										{
											if (rowData.YD == null)
											{
												rowData.YD = new string[1];
											}
											rowData.YD[0] = rowData.JT[rowData.JT.Length - 1];
										}
										string[] innerBends = new string[rowData.CD.Length - 1];
										for (int i = 0; i < innerBends.Length; i++)
										{
											innerBends[i] = rowData.JT[i + 1];
										}
										rowData.JT = new string[innerBends.Length];
										for (int i = 0; i < innerBends.Length; i++)
										{
											rowData.JT[i] = innerBends[i];
										}
									}
									for (int i = 0; i < rowData.JT.Length; i++)
									{
										// A bend matching the pattern has its first character
										// moved to the end, so "abc" would become "bca".
										if (System.Text.RegularExpressions.Regex.IsMatch(rowData.JT[i], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40778)))
										{
											rowData.JT[i] = rowData.JT[i].Substring(1) + rowData.JT[i][0];
										}
									}
								}
								for (int i = 0; i < rowData.JT.Length; i++)
								{
									if (rowData.JT[i] == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40814))
									{
										rowData.JT[i] = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40822);
									}
								}
							}
							if (rowData.BH.Length < 4)
							{
								// The angles are set only for codes shorter than four characters.
								// Otherwise they stay at -1, and the code rewrite further down is
								// skipped.
								ZD_Angle = ((rowData.ZD != null && rowData.ZD[0] != null) ? (System.Text.RegularExpressions.Regex.IsMatch(rowData.ZD[0], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40828)) ? TextToInt(rowData.ZD[0]) : 0) : 0);
								YD_Angle = ((rowData.YD != null && rowData.YD[0] != null) ? (System.Text.RegularExpressions.Regex.IsMatch(rowData.YD[0], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40842)) ? TextToInt(rowData.YD[0]) : 0) : 0);
							}
							// The lookup runs only when no table row was found yet, so the second
							// pass of a two-size entry reuses the first pass's row.
							if (jtuTable == null)
							{
								// Some long codes are swapped for fixed codes before the lookup.
								// Which one depends on a marker in the code, the LaGouWang5d
								// setting, and how the two lengths compare; for equal lengths the
								// choice turns on whether the first is above 300.
								if (rowData.BH.Length > 3)
								{
									if (rowData.BH.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40856)) && !Table.setup.LaGouWang5d)
									{
										rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40868);
									}
									else if (rowData.BH.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40882)) && rowData.CD.Length == 2)
									{
										if (rowData.CD[0] == rowData.CD[1])
										{
											if (TextToInt(rowData.CD[0]) > 300)
											{
												rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40894);
											}
											else
											{
												rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40908);
											}
										}
										else if (TextToInt(rowData.CD[0]) < TextToInt(rowData.CD[1]))
										{
											rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40922);
										}
									}
									else if (rowData.BH.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40936)) && rowData.CD.Length == 2 && TextToInt(rowData.CD[0]) > TextToInt(rowData.CD[1]))
									{
										rowData.BH = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40948);
									}
									jtuTable = TableSetup.jiantu0.Select(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40962) + rowData.BH + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(40996));
								}
								else if (rowData.CD.Length == 1 && CanUseAngleShape(rowData.ZD, rowData.YD, rowData.JT, ZD_Angle, YD_Angle))
								{
									// A single straight length is looked up by its two end angles,
									// each formatted with its own format string.
									jtuTable = TableSetup.jiantu0.Select(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41002) + ZD_Angle.ToString(nvstagehole) + YD_Angle.ToString(zxstagehole) + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41036));
								}
							}
							// The angles of 90 or more are used in the lookup above and are only
							// then zeroed for the code built further down. Moving this reset
							// earlier would change which table row is found.
							if (ZD_Angle >= 90)
							{
								ZD_Angle = 0;
							}
							if (YD_Angle >= 90)
							{
								YD_Angle = 0;
							}
							if (jtuTable != null && jtuTable.Length != 0)
							{
								// On the first pass a long code takes the table row's stored code,
								// unless the code is five characters long. On the second pass the
								// else branch below runs even for long codes.
								if (rowData.BH.Length > 3 && pass == 0)
								{
									if (rowData.JT != null && rowData.JT.Length != 0 && System.Text.RegularExpressions.Regex.IsMatch(rowData.JT[0], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41042)))
									{
										rowData.JT[0] = rowData.JT[0].Substring(1) + rowData.JT[0][0];
									}
									if (rowData.BH.Length != 5)
									{
										rowData.BH = jtuTable[0][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41066)].ToString();
									}
									fromStoredCode = true;
								}
								else
								{
									// The ZD and YD entries after index 0 are joined around CD
									// into one segment list, and single-entry ends become hooks.
									// For example, ZD ["90","100"], CD ["500"] and YD ["90"] give
									// CD ["100","500"], and a missing JT becomes ["", null, "90"].
									List<string> segments = new List<string>();
									string[] endHooks = new string[2]
									{
										"",
										""
									};
									if (rowData.ZD != null)
									{
										if (rowData.ZD.Length > 1)
										{
											for (int i = 1; i < rowData.ZD.Length; i++)
											{
												segments.Add(rowData.ZD[i]);
											}
										}
										else
										{
											endHooks[0] = rowData.ZD[0];
										}
									}
									segments.AddRange(rowData.CD);
									if (rowData.YD != null)
									{
										if (rowData.YD.Length > 1)
										{
											for (int i = 1; i < rowData.YD.Length; i++)
											{
												segments.Add(rowData.YD[i]);
											}
										}
										else
										{
											endHooks[1] = rowData.YD[0];
										}
									}
									if (segments.Count > 1)
									{
										rowData.CD = segments.ToArray();
									}
									if (rowData.JT == null || rowData.JT.Length == 0)
									{
										if (endHooks[0].Length > 0 || endHooks[1].Length > 0)
										{
											rowData.JT = new string[rowData.CD.Length + 1];
											rowData.JT[0] = endHooks[0];
											rowData.JT[rowData.CD.Length] = endHooks[1];
										}
									}
								}
								// The table row supplies the stored shape, and CreateFromJTK fills
								// it with the lengths, bends and WZ texts.
								jTU = DrawShape.CreateJtu.CreateFromJTK(jtuTable[0][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41084)], rowData.CD, rowData.JT, rowData.WZ);
							}
							else if (rowData.BH.Length > 3)
							{
								// With no table row, the last four characters of the code give the
								// two end codes. A four-character code is then prefixed with the
								// segment count, capped at 8: 3 segments and "0102" give "30102".
								int length = rowData.BH.Length;
								jTU = DrawShape.CreateJtu.CreateJTU_ZY_null(TextToInt(rowData.BH.Substring(length - 4, 2)), TextToInt(rowData.BH.Substring(length - 2)));
								if (jTU != null)
								{
									jTU = DrawShape.CreateJtu.CreateFromJTK(jTU, rowData.CD, rowData.JT, rowData.WZ);
									if (length == 4)
									{
										rowData.BH = Math.Min(rowData.CD.Length, 8) + rowData.BH;
									}
								}
								else
								{
									// With noShape set, no shape is built and the code is not
									// rebuilt, so no shape cell is written for this row.
									noShape = true;
								}
							}
							if (!noShape)
							{
								if (jTU == null)
								{
									// Segments shorter than 20 at either end are treated as hook
									// pieces rather than straight lengths. JT must be non-null
									// here, since its Length is read. bendWindow holds the window
									// [start, end) of JT entries that stay as inner bends. The
									// first and last entries become ZD or YD when their segment
									// was removed.
									if (rowData.CD.Length > 1 && (TextToInt(rowData.CD[0]) < 20 || TextToInt(rowData.CD[rowData.CD.Length - 1]) < 20))
									{
										List<string> longSegments = new List<string>();
										int[] bendWindow = new int[2] { 0, rowData.JT.Length };
										for (int i = 0; i < rowData.CD.Length; i++)
										{
											// A short segment at index 0, or anywhere but the last
											// index, advances the window start; only a short last
											// segment pulls the end back. For example, CD
											// ["10","500","300"] with 4 bends gives CD
											// ["500","300"], window [1,4], ZD [JT0] and JT [JT1,
											// JT2, JT3].
											if (TextToInt(rowData.CD[i]) > 19)
											{
												longSegments.Add(rowData.CD[i]);
											}
											else if (i == 0 || i != rowData.CD.Length - 1)
											{
												bendWindow[0]++;
											}
											else
											{
												bendWindow[1]--;
											}
										}
										rowData.CD = longSegments.ToArray();
										if (bendWindow[0] > 0)
										{
											rowData.ZD = new string[1] { rowData.JT[0] };
										}
										if (bendWindow[1] < rowData.JT.Length)
										{
											rowData.YD = new string[1] { rowData.JT[rowData.JT.Length - 1] };
										}
										List<string> innerBends = new List<string>();
										for (int i = bendWindow[0]; i < bendWindow[1]; i++)
										{
											innerBends.Add(rowData.JT[i]);
										}
										rowData.JT = ((innerBends.Count <= 0) ? null : innerBends.ToArray());
									}
									// Only shapes with more than three segments are passed to
									// ModifySteelreinforcement. Its result replaces CD and JT only when it
									// returns exactly two arrays.
									if (rowData.CD.Length > 3)
									{
										List<string[]> modified = ModifySteelreinforcement(rowData.CD, rowData.JT);
										if (modified.Count == 2)
										{
											rowData.CD = modified[0];
											rowData.JT = modified[1];
										}
									}
									// When JT holds this value, an end hook exists and WZ is
									// unset, WZ gets a fixed prefix plus the total length passed
									// through Round with 10. For example, 480 and 320 give
									// Round(800, 10).
									if (rowData.JT != null && rowData.JT.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41114)) && (rowData.ZD != null || (rowData.YD != null && rowData.YD[0] != VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41122))) && rowData.WZ == null)
									{
										num6 = 0;
										for (int i = 0; i < rowData.CD.Length; i++)
										{
											num6 += TextToInt(rowData.CD[i]);
										}
										rowData.WZ = new string[1] { VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41128) + Round(num6, 10).ToString() };
									}
									jTU = DrawShape.CreateJtu.CreateJtu_ZY(rowData.ZD, rowData.YD, rowData.CD, rowData.JT, rowData.WZ);
								}
								// The code is rebuilt from the angles. Its count is 1, plus the
								// extra ZD entries when the left angle is above 0, plus the extra
								// YD entries when the right angle is above 0, capped at 7,
								// followed by both formatted angles. For example, a left angle
								// above 0 with a three-entry ZD and a right angle of 0 gives a
								// count of 3.
								if (rowData.BH.Length != 5 && ZD_Angle > -1)
								{
									rowData.BH = Math.Min(((ZD_Angle > 0) ? rowData.ZD.Length - 1 : 0) + ((YD_Angle > 0) ? rowData.YD.Length - 1 : 0) + 1, 7) + ZD_Angle.ToString(nvstagehole) + YD_Angle.ToString(zxstagehole);
								}
							}
						}
						// The size text is converted only after ZJ has been taken from it, so this
						// changes the displayed size alone.
						if (Table.setup.GJFHChange)
						{
							rowData.JBZJ = ChangeA(rowData.JBZJ);
						}
						base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41138), rowIndex].Value = rowData.GJM;
						// An empty code writes a fixed fallback text instead.
						base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41150), rowIndex].Value = rowData.BH != "" ? rowData.BH : VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41158);
						if (jTU != null)
						{
							// A shape taken from a stored code (fromStoredCode) keeps its own mark. Other
							// shapes take the value already in the grid cell.
							if (!fromStoredCode)
							{
								jTU.Bianhao = base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41172), rowIndex].Value.ToString();
							}
							// Three LX values become the shape's description text. A fourth makes
							// the line dotted and is then cleared, so it is not written anywhere.
							if (rowData.LX == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41180) || rowData.LX == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41186) || rowData.LX == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41192))
							{
								jTU.Shuoming = rowData.LX;
							}
							else if (rowData.LX == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41198))
							{
								jTU.SetLineDotted();
								rowData.LX = "";
							}
							if (rowData.JD != null)
							{
								JTU.SetSteelAngle(jTU, rowData.JD);
							}
							// The shape is written as serialized data, and GetBJJG's result is
							// kept in another cell's Tag.
							base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41204), rowIndex].Value = JTU.WriteData(jTU);
							base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41216), rowIndex].Tag = jTU.GetBJJG();
							num6 = jTU.GetJTHeight();
							// Only shapes taller than 45 resize the row. Above zoom 1 the height
							// is scaled: 60 at zoom 1.5 gives Round(90, 1).
							if (num6 > 45)
							{
								base.Rows[rowIndex].Height = ((Dgv.fZoom > 1f) ? Round(num6 * Dgv.fZoom, 1) : num6);
								SetRowStyle(rowIndex, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41228), null);
							}
						}
						base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41236), rowIndex].Value = rowData.JBZJ;
						base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41248), rowIndex].Value = rowData.SL;
						base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41260), rowIndex].Value = rowData.BZ;
						if (rowData.FJSJ.Length > 0)
						{
							base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41268), rowIndex].Value = rowData.FJSJ;
						}
						// Runs once per written bar row, after all of its cells are set.
						Length_WeightCompute(rowIndex, 0, false);
					}
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41280) + MethodBase.GetCurrentMethod().DeclaringType.FullName + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41286) + MethodBase.GetCurrentMethod().Name);
				}
			}
			// Runs once after the whole list, and only when the list had items and the program
			// name is one of the two listed.
			if (arrL.Count > 0 && (Start.set.ProgramName == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41292) || Start.set.ProgramName == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41308)))
			{
				E_Table.Save("", e_Table, this, "");
				SetCommand(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41326));
			}
			// If the first row is empty in one column but has a value in another, scrolling starts
			// one row lower.
			if ((base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41338), firstRow].Value?.ToString() ?? "") == "" && (base[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41350), firstRow].Value?.ToString() ?? "") != "")
			{
				firstRow++;
			}
			// With an empty list firstRow stays 0, so the grid scrolls to the top.
			base.FirstDisplayedScrollingRowIndex = firstRow;
		}

		/// <summary>
		/// Applies three checks in turn, and each check runs only if the one before it passed. The
		/// first requires JT to have two entries, or both angles under 3, or both angles from 18 to
		/// 89. The second requires ZD to have fewer than three entries, or its angle to be above 4
		/// with its last entry matching a pattern; the third checks YD the same way. The result is
		/// true only when all three pass, so angles 0 and 0 with null ends give 3 and true.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool CanUseAngleShape(string[] zd, string[] yd, string[] jt, int zdAngle, int ydAngle)
		{
			int passed = 0;
			if ((jt != null && jt.Length == 2) || (zdAngle < 3 && ydAngle < 3) || (zdAngle > 17 && zdAngle < 90 && ydAngle > 17 && ydAngle < 90))
			{
				passed++;
			}
			if (passed > 0 && ((zd == null || zd.Length < 3) || (zdAngle > 4 && System.Text.RegularExpressions.Regex.IsMatch(zd[zd.Length - 1], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41362)))))
			{
				passed++;
			}
			if (passed > 1 && ((yd == null || yd.Length < 3) || (ydAngle > 4 && System.Text.RegularExpressions.Regex.IsMatch(yd[yd.Length - 1], VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(41376)))))
			{
				passed++;
			}
			return passed > 2;
		}
	}
}
