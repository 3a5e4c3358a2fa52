/*
 * A dialog that filters rows taken from the grid dgv1 and merges them into the grid dgv2; the
 * caller must set both grids before OK is pressed. On OK it first writes a running label into a
 * cell Tag of each qualifying dgv1 row. It then asks dgv1 for a list that alternates heading
 * strings and DataTables. For each pair it adds a heading row to dgv2, prunes the table by the
 * chosen mode and passes what is left to dgv2.MergeSameData. The checkbox click handlers keep the
 * modes apart, and Table.setup carries the merge settings in and out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Etable;

public class huizongForm : Form
{
	internal Button OK;

	private CheckBox CheckBox1;

	private CheckBox CheckBox2;

	private CheckBox CheckBox3;

	private TextBox TextBox1;

	private CheckBox CheckBox4;

	private CheckBox CheckBox5;

	private Label Label1;

	private CheckBox CheckBox6;

	private CheckBox CheckBox7;

	private CheckBox CheckBox8;

	private IContainer components;

	public DgvGJ dgv1;

	public DgvGJ dgv2;

	[MethodImpl(MethodImplOptions.NoInlining)]
	public huizongForm()
	{
		// Load is hooked here, so the settings below are applied each time the form is shown,
		// after InitializeComponent has built the controls.
		base.Load += new EventHandler(huizongForm_Load);
		components = null;
		InitializeComponent();
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void huizongForm_Load(object sender, EventArgs e)
	{
		base.Icon = new Icon(Application.StartupPath + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19612));
		// Y centres the form on the primary monitor; for example, a 1080-pixel monitor and a
		// 285-pixel form give (1080 - 285) / 2 = 397.
		base.Location = new System.Drawing.Point(CommonSetup.FormLocationX + 30, (SystemInformation.PrimaryMonitorSize.Height - base.Height) / 2);
		CheckBox1.Checked = true;
		CheckBox7.Checked = Table.setup.SeparateStatistics;
		Table.setup.MergeMode = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19644);
		// MergeGG is written back only after an OK that merged something, so the last filter text
		// that worked is restored here.
		TextBox1.Text = Table.setup.MergeGG;
		ToolTip toolTip = new ToolTip();
		toolTip.SetToolTip(TextBox1, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19660));
		// Only the form's direct child controls are converted; controls nested inside them are not
		// visited.
		if (Table.setup.FanTi)
		{
			Text = Strings.StrConv(Text, VbStrConv.TraditionalChinese, 0);
			Control.ControlCollection controls = Controls;
			int count = controls.Count;
			for (int i = 0; i < count; i++)
			{
				Control control = controls[i];
				control.Text = Strings.StrConv(control.Text, VbStrConv.TraditionalChinese, 0);
				CommonSetup.ChangeLanguage(control);
			}
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void OK_Click(object sender, EventArgs e)
	{
		bool succ = false;
		Table.setup.SelectionRowsMerge = CheckBox6.Checked;
		// Merging the selection switches SeparateStatistics off in the settings, but CheckBox7
		// keeps its ticked state on screen.
		if (Table.setup.SelectionRowsMerge && Table.setup.SeparateStatistics)
		{
			Table.setup.SeparateStatistics = false;
		}
		string label = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19740);
		int sinceLabel = 0;
		// The last grid row is skipped. sinceLabel counts the qualifying rows tagged since the
		// label last changed.
		for (int i = 0; i < dgv1.RowCount - 1; i++)
		{
			if (Dgv.TextToInt(dgv1[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19752), i].Value) != 0 && (dgv1[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19762), i].Value?.ToString() ?? "").Length > 1)
			{
				// When the previous qualifying row set the label (sinceLabel == 1), the current
				// row can only replace it if one of the tested columns contains one of the listed
				// substrings; otherwise any row with text longer than one character starts a new
				// label.
				if ((dgv1[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19774), i].Value?.ToString() ?? "").Length > 1 && (!(sinceLabel == 1 && !dgv1[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19786), i].Value.ToString().Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19798)) && !dgv1[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19804), i].Value.ToString().Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19816))) || dgv1[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19822), i].Value.ToString().Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19834))))
				{
					// Only the first line of a multi-line cell becomes the label.
					label = dgv1[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19840), i].Value.ToString().Split('\n')[0];
					if (!label.Contains(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19852)))
					{
						label = label.Split('\n')[0];
					}
					sinceLabel = 0;
				}
				sinceLabel++;
				// Every qualifying row gets the current label, including the row that set it,
				// since the Tag is written after the reset.
				dgv1[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19858), i].Tag = label;
			}
		}
		ArrayList gJTableArrayLiat = dgv1.GetGJTableArrayLiat("");
		// Even indices hold headings and odd indices hold DataTables, so the loop steps by two and
		// reads index i + 1.
		for (int i = 0; i < gJTableArrayLiat.Count; i += 2)
		{
			if ((string)gJTableArrayLiat[i] != "")
			{
				dgv2.Rows.Add();
				// After Rows.Add, the new row sits at RowCount - 2, just above the grid's last
				// row.
				dgv2.SetRowStyle(dgv2.RowCount - 2, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19870), Table.setup.FontSize);
				dgv2[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19884), dgv2.RowCount - 2].Value = gJTableArrayLiat[i]?.ToString() ?? "";
			}
			DataTable dataTable = (DataTable)gJTableArrayLiat[i + 1];
			// Rows are walked backwards so RemoveAt never shifts a row that has not been visited
			// yet.
			for (int r = dataTable.Rows.Count - 1; r >= 0; r--)
			{
				if (dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19896)].ToString().Trim().Length < 2 || string.IsNullOrEmpty(dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19908)]?.ToString() ?? ""))
				{
					dataTable.Rows.RemoveAt(r);
				}
			}
			// Text in the box takes precedence over every checkbox, because a checked box does not
			// clear text typed after it.
			if (TextBox1.Text.Trim().Length > 0)
			{
				string typed = TextBox1.Text.Trim();
				Table.setup.MergeMode = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19918) + typed.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19924), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19930)).Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19938), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19944)) + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19952);
				bool filtered = false;
				if (Regex.IsMatch(typed, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19962)))
				{
					// The first character of the input is dropped and the rest is read as the
					// limit; rows at or below the limit are removed, so only larger values stay.
					int limit = Dgv.TextToInt(typed.Substring(1));
					for (int r = dataTable.Rows.Count - 1; r >= 0; r--)
					{
						if (Dgv.TextToInt(dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19978)]) <= limit)
						{
							dataTable.Rows.RemoveAt(r);
						}
					}
					filtered = true;
				}
				else if (Regex.IsMatch(typed, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19990)))
				{
					// This branch mirrors the one above: rows at or above the limit are removed.
					int limit = Dgv.TextToInt(typed.Substring(1));
					for (int r = dataTable.Rows.Count - 1; r >= 0; r--)
					{
						if (Dgv.TextToInt(dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20006)]) >= limit)
						{
							dataTable.Rows.RemoveAt(r);
						}
					}
					filtered = true;
				}
				else if (Regex.IsMatch(typed, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20018)))
				{
					// Both bounds are kept inclusive: with input 10-20, a row of 15 stays and rows
					// of 9 or 21 are removed.
					string[] bounds = typed.Split('-');
					int low = Dgv.TextToInt(bounds[0]);
					int high = Dgv.TextToInt(bounds[1]);
					for (int r = dataTable.Rows.Count - 1; r >= 0; r--)
					{
						if (Dgv.TextToInt(dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20042)]) > high || Dgv.TextToInt(dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20054)]) < low)
						{
							dataTable.Rows.RemoveAt(r);
						}
					}
					filtered = true;
				}
				if (!filtered)
				{
					// This test picks which token pattern is used and whether each cell loses its
					// first character before it is compared with the tokens.
					bool dropFirstChar = Regex.IsMatch(typed, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20066));
					List<string> tokens = new List<string>();
					string pattern = (dropFirstChar ? VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20154) : VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20114));
					Regex regex = new Regex(pattern);
					Match match = regex.Match(typed);
					while (match.Success)
					{
						tokens.Add(match.Value);
						match = match.NextMatch();
					}
					// If no token is found, filtered stays false and the warning below fires.
					if (tokens.Count > 0)
					{
						for (int r = dataTable.Rows.Count - 1; r >= 0; r--)
						{
							if (dropFirstChar)
							{
								// A row survives only if its cell text, minus its first character,
								// equals one of the matched tokens exactly.
								if (!tokens.Contains(dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20164)].ToString().Substring(1)))
								{
									dataTable.Rows.RemoveAt(r);
								}
								continue;
							}
							if (!tokens.Contains(dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20176)].ToString().Trim()))
							{
								dataTable.Rows.RemoveAt(r);
							}
						}
						filtered = true;
					}
				}
				// The break stops all remaining tables from being processed, but tables merged
				// earlier stay merged, and succ may already be true.
				if (!filtered)
				{
					MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20188), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20282), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					break;
				}
			}
			else if (CheckBox4.Checked)
			{
				Table.setup.MergeMode = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20294);
				for (int r = dataTable.Rows.Count - 1; r >= 0; r--)
				{
					// string.Contains is a substring test, so a multi-character cell value that
					// appears anywhere in the fixed string also causes the row to be removed.
					if ((dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20310)]?.ToString() ?? "") != "" && VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20322).Contains(dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20330)]?.ToString() ?? ""))
					{
						dataTable.Rows.RemoveAt(r);
					}
				}
			}
			else if (!(!CheckBox2.Checked && !CheckBox3.Checked) || CheckBox8.Checked)
			{
				Table.setup.MergeMode = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20342) + (CheckBox2.Checked ? VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20348) : "") + (CheckBox3.Checked ? VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20356) : "") + (CheckBox8.Checked ? VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20364) : "") + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20374);
				string allowed = ((CheckBox2.Checked ? VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20384) : "") + (CheckBox3.Checked ? VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20390) : "") + (CheckBox8.Checked ? VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20396) : ""));
				for (int r = dataTable.Rows.Count - 1; r >= 0; r--)
				{
					// A row is kept only if its cell is non-empty and appears as a substring of
					// the combined allowed text.
					if ((dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20402)]?.ToString() ?? "") == "" || !allowed.Contains(dataTable.Rows[r][VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20414)]?.ToString() ?? ""))
					{
						dataTable.Rows.RemoveAt(r);
					}
				}
			}
			else if (CheckBox5.Checked)
			{
				// CheckBox5 only records a mode and prunes nothing; with CheckBox1 or no box
				// checked, only the earlier short-key pruning applies.
				Table.setup.MergeMode = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20426);
			}
			// Empty tables are not merged; the first table that is merged marks the run as a
			// success.
			if (dataTable.Rows.Count > 0)
			{
				dgv2.MergeSameData(dataTable, "");
				succ = true;
			}
		}
		// If nothing was merged, the dialog stays open and the text is not saved.
		if (succ)
		{
			Table.setup.MergeGG = TextBox1.Text;
			Close();
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CheckBox1_Click(object sender, EventArgs e)
	{
		if (CheckBox1.Checked)
		{
			CheckBox4.Checked = false;
			CheckBox2.Checked = false;
			CheckBox3.Checked = false;
			CheckBox8.Checked = false;
			CheckBox5.Checked = false;
			TextBox1.Text = "";
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CheckBox4_Click(object sender, EventArgs e)
	{
		if (CheckBox4.Checked)
		{
			CheckBox1.Checked = false;
			CheckBox2.Checked = false;
			CheckBox3.Checked = false;
			CheckBox8.Checked = false;
			CheckBox5.Checked = false;
			TextBox1.Text = "";
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void MergeOption_Click(object sender, EventArgs e)
	{
		if (CheckBox2.Checked || CheckBox3.Checked || CheckBox8.Checked)
		{
			CheckBox1.Checked = false;
			CheckBox4.Checked = false;
			CheckBox5.Checked = false;
			TextBox1.Text = "";
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CheckBox5_Click(object sender, EventArgs e)
	{
		if (CheckBox5.Checked)
		{
			CheckBox1.Checked = false;
			CheckBox4.Checked = false;
			CheckBox2.Checked = false;
			CheckBox3.Checked = false;
			CheckBox8.Checked = false;
			TextBox1.Text = "";
		}
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private void CheckBox7_CheckedChanged(object sender, EventArgs e)
	{
		// This also runs when Load sets the box from the settings, writing the same value back.
		Table.setup.SeparateStatistics = CheckBox7.Checked;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	protected override void Dispose(bool disposing)
	{
		// The components container is never assigned after the constructor sets it to null, so
		// only the base dispose does work here.
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// TextBox1 forces upper case, so the filter patterns in OK_Click always see upper-case input;
	/// CheckBox6 has no handler and is read only when OK is pressed.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private void InitializeComponent()
	{
		ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(huizongForm));
		CheckBox1 = new CheckBox();
		CheckBox2 = new CheckBox();
		CheckBox3 = new CheckBox();
		TextBox1 = new TextBox();
		OK = new Button();
		CheckBox4 = new CheckBox();
		CheckBox5 = new CheckBox();
		Label1 = new Label();
		CheckBox6 = new CheckBox();
		CheckBox7 = new CheckBox();
		CheckBox8 = new CheckBox();
		SuspendLayout();
		CheckBox1.AutoSize = true;
		CheckBox1.Location = new System.Drawing.Point(68, 51);
		CheckBox1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20442);
		CheckBox1.Size = new System.Drawing.Size(72, 16);
		CheckBox1.TabIndex = 0;
		CheckBox1.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20472);
		CheckBox1.UseVisualStyleBackColor = true;
		CheckBox1.Click += new EventHandler(CheckBox1_Click);
		CheckBox2.AutoSize = true;
		CheckBox2.Location = new System.Drawing.Point(68, 95);
		CheckBox2.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20484);
		CheckBox2.Size = new System.Drawing.Size(72, 16);
		CheckBox2.TabIndex = 1;
		CheckBox2.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20514);
		CheckBox2.UseVisualStyleBackColor = true;
		CheckBox2.Click += new EventHandler(MergeOption_Click);
		CheckBox3.AutoSize = true;
		CheckBox3.Location = new System.Drawing.Point(68, 117);
		CheckBox3.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20526);
		CheckBox3.Size = new System.Drawing.Size(72, 16);
		CheckBox3.TabIndex = 2;
		CheckBox3.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20556);
		CheckBox3.UseVisualStyleBackColor = true;
		CheckBox3.Click += new EventHandler(MergeOption_Click);
		TextBox1.CharacterCasing = CharacterCasing.Upper;
		TextBox1.Font = new System.Drawing.Font(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20568), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
		TextBox1.Location = new System.Drawing.Point(85, 185);
		TextBox1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20580);
		TextBox1.Size = new System.Drawing.Size(65, 21);
		TextBox1.TabIndex = 4;
		TextBox1.TextAlign = HorizontalAlignment.Center;
		OK.ForeColor = Color.Blue;
		OK.Location = new System.Drawing.Point(60, 242);
		OK.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20600);
		OK.Size = new System.Drawing.Size(90, 26);
		OK.TabIndex = 9;
		OK.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20612);
		OK.UseVisualStyleBackColor = true;
		OK.Click += new EventHandler(OK_Click);
		CheckBox4.AutoSize = true;
		CheckBox4.Location = new System.Drawing.Point(68, 73);
		CheckBox4.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20624);
		CheckBox4.Size = new System.Drawing.Size(72, 16);
		CheckBox4.TabIndex = 10;
		CheckBox4.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20654);
		CheckBox4.UseVisualStyleBackColor = true;
		CheckBox4.Click += new EventHandler(CheckBox4_Click);
		CheckBox5.AutoSize = true;
		CheckBox5.Location = new System.Drawing.Point(68, 161);
		CheckBox5.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20666);
		CheckBox5.Size = new System.Drawing.Size(72, 16);
		CheckBox5.TabIndex = 11;
		CheckBox5.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20698);
		CheckBox5.UseVisualStyleBackColor = true;
		CheckBox5.Click += new EventHandler(CheckBox5_Click);
		Label1.AutoSize = true;
		Label1.Location = new System.Drawing.Point(41, 182);
		Label1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20710);
		Label1.Size = new System.Drawing.Size(41, 24);
		Label1.TabIndex = 12;
		Label1.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20726);
		CheckBox6.AutoSize = true;
		CheckBox6.Location = new System.Drawing.Point(68, 215);
		CheckBox6.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20748);
		CheckBox6.Size = new System.Drawing.Size(84, 16);
		CheckBox6.TabIndex = 13;
		CheckBox6.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20780);
		CheckBox6.UseVisualStyleBackColor = true;
		CheckBox7.AutoSize = true;
		CheckBox7.Location = new System.Drawing.Point(68, 30);
		CheckBox7.Margin = new Padding(2);
		CheckBox7.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20794);
		CheckBox7.Size = new System.Drawing.Size(72, 16);
		CheckBox7.TabIndex = 14;
		CheckBox7.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20840);
		CheckBox7.UseVisualStyleBackColor = true;
		CheckBox7.CheckedChanged += new EventHandler(CheckBox7_CheckedChanged);
		CheckBox8.AutoSize = true;
		CheckBox8.Location = new System.Drawing.Point(68, 139);
		CheckBox8.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20852);
		CheckBox8.Size = new System.Drawing.Size(84, 16);
		CheckBox8.TabIndex = 15;
		CheckBox8.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20884);
		CheckBox8.UseVisualStyleBackColor = true;
		CheckBox8.Click += new EventHandler(MergeOption_Click);
		AutoScaleDimensions = new SizeF(6f, 12f);
		AutoScaleMode = AutoScaleMode.Font;
		ClientSize = new System.Drawing.Size(202, 285);
		Controls.Add(CheckBox8);
		Controls.Add(CheckBox7);
		Controls.Add(CheckBox6);
		Controls.Add(Label1);
		Controls.Add(CheckBox5);
		Controls.Add(CheckBox4);
		Controls.Add(OK);
		Controls.Add(TextBox1);
		Controls.Add(CheckBox3);
		Controls.Add(CheckBox2);
		Controls.Add(CheckBox1);
		Icon = (Icon)componentResourceManager.GetObject(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20898));
		MaximizeBox = false;
		MinimizeBox = false;
		Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20922);
		StartPosition = FormStartPosition.CenterScreen;
		Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(20948);
		TopMost = true;
		ResumeLayout(false);
		PerformLayout();
	}
}
