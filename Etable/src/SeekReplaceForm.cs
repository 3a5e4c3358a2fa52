/*
 * Provides a find-and-replace dialog over a DataGridView passed in by the caller, with search and
 * replace history kept as semicolon-joined strings in Table.setup. Ordinary cells are matched by
 * substring on their text. Cells in the column named Form_zh.zh["字段2"] hold byte arrays that
 * JTU.ReadData decodes into a shape, and these are matched by whole entry against the shape's
 * GetJT labels or GetCD lengths. Search keeps its resume position in fields between clicks, so
 * each press of the search button continues after the previous hit. A shape replacement is written
 * back with JTU.WriteData and then recomputed through the DgvGJ grid captured in Load.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using DrawShape;

namespace Etable
{
    /// <summary>
    /// Top-most dialog that edits the grid it was given in place; it holds no copy of the data.
    /// </summary>
    public class SeekReplaceForm : Form
    {
        /// <summary>
        /// Grid being searched and edited; assigned once in the constructor.
        /// </summary>
        DataGridView dataGridView;
        /// <summary>
        /// Same grid cast to DgvGJ, set in Load only when the grid's name contains "dgvGJ"; shape
        /// replacements need it to recompute the row.
        /// </summary>
        DgvGJ dgvGJ;
        /// <summary>
        /// Row where the next search resumes; it is advanced past each hit and reset to 0 after a
        /// column or the whole range is exhausted.
        /// </summary>
        int startRow;
        int startColumn;
        /// <summary>
        /// Exclusive upper bound of the column range; it is recomputed on every search click.
        /// </summary>
        int endColumn;
        /// <summary>
        /// Suffix added to both sides when comparing or rewriting GetCD length entries.
        /// </summary>
        string lengthMark;

        private IContainer components = null;
        private Label lblSeek;
        private ComboBox cboSeek;
        private Button btnSeek;
        private ComboBox cboReplace;
        private Label lblReplace;
        private Button btnReplace;
        private Label label1;
        private Button btnReplaceAll;
        private CheckBox chkCurrentColumn;

        /// <summary>
        /// Load and the buttons read dgv.CurrentCell, so the grid is expected to have a current
        /// cell while this form is used.
        /// </summary>
        public SeekReplaceForm(DataGridView dgv)
        {
            InitializeComponent();

            startRow = 0;
            startColumn = 0;
            endColumn = 0;
            lengthMark = "";

            dataGridView = dgv;
        }

        private void SeekReplaceForm_Load(object sender, EventArgs e)
        {
            // Replaces the icon the designer loaded from resources with a file under the
            // application's Data folder.
            this.Icon = new Icon(System.Windows.Forms.Application.StartupPath + @"\Data\window.ico");  //圖示設定

            int width = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Width;
            int height = System.Windows.Forms.SystemInformation.PrimaryMonitorSize.Height;
            // X follows the shared form position plus 30 pixels; Y centres the dialog vertically
            // on the primary monitor, e.g. 1080 high and 223 tall gives 428.
            this.Location = new System.Drawing.Point(CommonSetup.FormLocationX + 30, height / 2 - this.Height / 2);

            if (Table.setup.Seek.Length > 0)
            {
                // Stored history may begin with ";" because the Validating handlers prepend it, so
                // empty pieces are skipped below.
                string[] seeks = Table.setup.Seek.Split(';');
                for (int x = 0; x < seeks.Length; x++)
                {
                    if (seeks[x].Length > 0) cboSeek.Items.Add(seeks[x]);
                }
            }
            // Prefills the search box with the current cell's text, except for the "Buzzhu"
            // column.
            if (dataGridView.CurrentCell.Value != null && dataGridView.Columns[dataGridView.CurrentCell.ColumnIndex].Name != "Buzzhu") cboSeek.Text = dataGridView.CurrentCell.Value.ToString();

            if (Table.setup.Replace.Length > 0)
            {
                string[] replaces = Table.setup.Replace.Split(';');
                for (int x = 0; x < replaces.Length; x++)
                {
                    if (replaces[x].Length > 0) cboReplace.Items.Add(replaces[x]);
                }
            }

            // 是簷圖內的搜尋取代
            if (dataGridView.Name.Contains("dgvGJ"))
            {
                dgvGJ = (DgvGJ)dataGridView;
            }

            if (Table.setup.FanTi)
            {
                // When FanTi is set, the title and each top-level control's text are converted to
                // Traditional Chinese before ChangeLanguage runs on that control.
                this.Text = Microsoft.VisualBasic.Strings.StrConv(this.Text, Microsoft.VisualBasic.VbStrConv.TraditionalChinese, 0);
                foreach (Control ctl in this.Controls)
                {
                    ctl.Text = Microsoft.VisualBasic.Strings.StrConv(ctl.Text, Microsoft.VisualBasic.VbStrConv.TraditionalChinese, 0);
                    CommonSetup.ChangeLanguage(ctl);
                }
            }
        }

        // 開始找
        private void btnSeek_Click(object sender, EventArgs e)
        {
            // Trimming here means a blank-only entry is rejected; the replace buttons do not trim.
            cboSeek.Text = cboSeek.Text.Trim();
            if (cboSeek.Text.Length == 0) MessageBox.Show("搜尋字串不可空白", "搜尋", MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
            {
                label1.Text = "";
                if (chkCurrentColumn.Checked)
                {
                    // With the checkbox on, the range is just the current column; with it off, the
                    // range runs from the stored startColumn up to the last column.
                    startColumn = dataGridView.CurrentCell.ColumnIndex;
                    endColumn = dataGridView.CurrentCell.ColumnIndex + 1;
                }
                else endColumn = dataGridView.ColumnCount;

                for (int i = startColumn; i < endColumn; i++) // 行
                {
                    if (dataGridView.Columns[i].Visible == false)
                    {
                        // Hidden columns are skipped unless they are the last one in the range,
                        // which instead reports that the column is hidden.
                        if (i + 1 < endColumn) continue;
                        else label1.Text = "此行已隱藏";
                    }
                    // Example: on a hit at column 2, row 1 of five rows, the cell is selected and
                    // the next click resumes at column 2, row 2.
                    for (int y = startRow; y < dataGridView.RowCount; y++)
                    {
                        // Hidden rows, for example those removed by a filter, are never matched.
                        if (dataGridView.Rows[y].Visible == false) continue;

                        if (IsFound(i, y, cboSeek.Text))  //找到
                        {
                            dataGridView.CurrentCell = dataGridView[i, y];
                            // A hit on the last row leaves the resume position unchanged.
                            if ((y) < dataGridView.RowCount - 1)
                            {
                                startRow = y + 1;
                                startColumn = i;
                            }
                            return;
                        }
                        else
                        {
                            // Reaching the last row of the last column without a hit resets the
                            // position to the start and reports completion.
                            if (y >= dataGridView.RowCount - 1 && i >= endColumn - 1)
                            {
                                startRow = 0;
                                startColumn = 0;
                                label1.Text = "已搜尋完畢";
                            }
                        }
                    }
                    // Each following column is scanned from its first row.
                    startRow = 0;
                }
            }
        }

        // 拆字法
        private bool IsFound(int column, int row, string seek)
        {
            // Shape column: a non-byte[] value there never matches, not even by its text.
            if (dataGridView.Columns[column].Name == Form_zh.zh["字段2"])
            {
                if (dataGridView[column, row].Value is byte[])
                {
                    JTU shape = JTU.ReadData(dataGridView[column, row].Value, 0, 0, 190, 45, 1f);
                    // The seek text must be a substring of this letter set, e.g. "A" or "CB"; a
                    // label then matches only if it equals the seek text exactly.
                    if ("GFEDCBAabchelmsruvx".Contains(seek))   // 中文
                    {
                        string[] labels = shape.GetJT();
                        for (int n = 0; n < labels.Length; n++)
                        {
                            if (labels[n] == seek) return true;
                        }
                    }
                    else if (Regex.IsMatch(seek, @"^[1-9]\d*\D*$"))   // 數字+英文一個字
                    {
                        string[] lengths = shape.GetCD();
                        for (int n = 0; n < lengths.Length; n++)
                        {
                            if (lengths[n] == seek + lengthMark) return true;
                        }
                    }
                }
            }
            else if (dataGridView[column, row].Value != null && dataGridView[column, row].Value.ToString().Contains(seek)) return true;

            return false;
        }

        // 取代
        private void btnReplace_Click(object sender, EventArgs e)
        {
            // Both boxes must be non-empty; an empty seek would make Contains true for every text
            // cell.
            if (CheckInput() == false) return;
            // Acts only on the current cell, regardless of any previous search position.
            if (dataGridView.CurrentCell.Visible == false) return;

            if (DoReplace(dataGridView.CurrentCell.ColumnIndex, dataGridView.CurrentCell.RowIndex, cboSeek.Text, cboReplace.Text) == false)
                MessageBox.Show("找不到字串來取代", "搜尋", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // 全部取代
        private void btnReplaceAll_Click(object sender, EventArgs e)
        {
            if (CheckInput() == false) return;
            if (dataGridView.CurrentCell.Visible == false) return;

            int column = dataGridView.CurrentCell.ColumnIndex;
            int lastRow = 0;
            int count = 0;
            // Only the current column is processed, and the grid's last row is excluded; count is
            // the number of rows changed, not the number of occurrences.
            for (int k = 0; k < (dataGridView.RowCount - 1); k++)
            {
                if (dataGridView.Rows[k].Visible == false) continue;

                if (DoReplace(column, k, cboSeek.Text, cboReplace.Text))
                {
                    count++;
                    lastRow = k;
                }
            }
            if (count > 0)
            {
                // The last changed row becomes current, so the user sees where the edits ended.
                dataGridView.CurrentCell = dataGridView[column, lastRow];
                label1.Text = "共取代 " + count.ToString() + " 行.";
            }
            else MessageBox.Show("找不到字串來取代", "搜尋", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        // 執行取代
        private bool DoReplace(int column, int row, string seek, string replacement)
        {
            bool replaced = false;
            if (dataGridView.Columns[column].Name == Form_zh.zh["字段2"])
            {
                if (dataGridView[column, row].Value is byte[])
                {
                    JTU shape = JTU.ReadData(dataGridView[column, row].Value, 0, 0, 190, 45, 1f);
                    // Label replacement happens only when the seek text and the replacement are
                    // both substrings of this letter set.
                    string shapeLetters = "ABCDEFGmaelchsruvx";  //因為會換字卡積,所以有換字才取代
                    if (shapeLetters.Contains(replacement) && shapeLetters.Contains(seek))   // 中文
                    {
                        string[] labels = shape.GetJT();
                        // Every label equal to the seek text is replaced, not just the first one.
                        for (int n = 0; n < labels.Length; n++)
                        {
                            if (labels[n] == seek)
                            {
                                labels[n] = replacement;
                                replaced = true;
                            }
                        }
                        if (replaced)
                        {
                            shape.SetJT(labels);
                            dataGridView[column, row].Value = JTU.WriteData(shape);
                        }
                    }
                    else if (Regex.IsMatch(seek, @"^[1-9]\d*\D*$") && Regex.IsMatch(replacement, @"^[1-9]\d*\D*$"))   // 數字+英文一個字
                    {
                        string[] lengths = shape.GetCD();
                        for (int n = 0; n < lengths.Length; n++)
                        {
                            if (lengths[n] == seek + lengthMark)
                            {
                                lengths[n] = replacement + lengthMark;
                                replaced = true;
                            }
                        }
                        if (replaced)
                        {
                            shape.SetCD(lengths);
                            dataGridView[column, row].Value = JTU.WriteData(shape);
                        }
                    }

                    // After a shape edit, the row's length and weight values are recomputed via
                    // the DgvGJ grid captured in Load.
                    if (replaced) dgvGJ.Length_WeightCompute(row, 0, true);
                }
            }
            else if (dataGridView[column, row].Value != null && dataGridView[column, row].Value.ToString().Contains(seek))
            {
                // Replaces every occurrence in the cell and stores the result back as a string.
                dataGridView[column, row].Value = dataGridView[column, row].Value.ToString().Replace(seek, replacement);
                replaced = true;
            }
            return replaced;
        }

        // 檢查
        private Boolean CheckInput()
        {
            // Not trimmed, so a blank-only replacement passes and can be used to insert spaces.
            if (cboSeek.Text.Length == 0)
            {
                MessageBox.Show("搜尋字串不可空白", "搜尋", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (cboReplace.Text.Length == 0)
            {
                MessageBox.Show("取代字串不可空白", "搜尋", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }

        // 存入歷史
        private void cboSeek_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (cboSeek.Text.Length > 0)
            {
                // Whole entries are compared, so "12" is stored after "120".
                if (Array.IndexOf(Table.setup.Seek.Split(';'), cboSeek.Text) < 0)
                {
                    // Appends in the order values are first entered; Load shows them in that order
                    // the next time it opens.
                    Table.setup.Seek += ";" + cboSeek.Text;
                }
            }
        }

        /// <summary>
        /// Same history rule as the search box, kept in Table.setup.Replace.
        /// </summary>
        private void cboReplace_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (cboReplace.Text.Length > 0)
            {
                if (Array.IndexOf(Table.setup.Replace.Split(';'), cboReplace.Text) < 0)
                {
                    Table.setup.Replace += ";" + cboReplace.Text;
                }
            }
        }

        /// <summary>
        /// Releases designer components, then the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls and wires Click, Validating and Load handlers; the current-column
        /// checkbox starts checked, so by default searches and replacements stay in the current
        /// column.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SeekReplaceForm));
            this.lblSeek = new Label();
            this.cboSeek = new ComboBox();
            this.btnSeek = new Button();
            this.cboReplace = new ComboBox();
            this.lblReplace = new Label();
            this.btnReplace = new Button();
            this.label1 = new Label();
            this.btnReplaceAll = new Button();
            this.chkCurrentColumn = new CheckBox();
            this.SuspendLayout();
            // 
            // lblSeek
            // 
            this.lblSeek.AutoSize = true;
            this.lblSeek.Location = new Point(36, 42);
            this.lblSeek.Name = "lblSeek";
            this.lblSeek.Size = new Size(53, 12);
            this.lblSeek.TabIndex = 0;
            this.lblSeek.Text = "搜尋字串";
            // 
            // cboSeek
            // 
            this.cboSeek.FormattingEnabled = true;
            this.cboSeek.Location = new Point(95, 39);
            this.cboSeek.Name = "cboSeek";
            this.cboSeek.Size = new Size(159, 20);
            this.cboSeek.TabIndex = 1;
            this.cboSeek.Validating += new CancelEventHandler(this.cboSeek_Validating);
            // 
            // btnSeek
            // 
            this.btnSeek.Location = new Point(67, 124);
            this.btnSeek.Name = "btnSeek";
            this.btnSeek.Size = new Size(70, 26);
            this.btnSeek.TabIndex = 2;
            this.btnSeek.Text = "搜尋";
            this.btnSeek.UseVisualStyleBackColor = true;
            this.btnSeek.Click += new EventHandler(this.btnSeek_Click);
            // 
            // cboReplace
            // 
            this.cboReplace.FormattingEnabled = true;
            this.cboReplace.Location = new Point(95, 75);
            this.cboReplace.Name = "cboReplace";
            this.cboReplace.Size = new Size(159, 20);
            this.cboReplace.TabIndex = 4;
            this.cboReplace.Validating += new CancelEventHandler(this.cboReplace_Validating);
            // 
            // lblReplace
            // 
            this.lblReplace.AutoSize = true;
            this.lblReplace.Location = new Point(36, 78);
            this.lblReplace.Name = "lblReplace";
            this.lblReplace.Size = new Size(53, 12);
            this.lblReplace.TabIndex = 3;
            this.lblReplace.Text = "取代字串";
            // 
            // btnReplace
            // 
            this.btnReplace.Location = new Point(143, 124);
            this.btnReplace.Name = "btnReplace";
            this.btnReplace.Size = new Size(70, 26);
            this.btnReplace.TabIndex = 5;
            this.btnReplace.Text = "取代";
            this.btnReplace.UseVisualStyleBackColor = true;
            this.btnReplace.Click += new EventHandler(this.btnReplace_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(96, 99);
            this.label1.Name = "label1";
            this.label1.Size = new Size(17, 12);
            this.label1.TabIndex = 6;
            this.label1.Text = "";
            // 
            // btnReplaceAll
            // 
            this.btnReplaceAll.Location = new Point(219, 124);
            this.btnReplaceAll.Name = "btnReplaceAll";
            this.btnReplaceAll.Size = new Size(70, 26);
            this.btnReplaceAll.TabIndex = 7;
            this.btnReplaceAll.Text = "全部取代";
            this.btnReplaceAll.UseVisualStyleBackColor = true;
            this.btnReplaceAll.Click += new EventHandler(this.btnReplaceAll_Click);
            // 
            // chkCurrentColumn
            // 
            this.chkCurrentColumn.AutoSize = true;
            this.chkCurrentColumn.Checked = true;
            this.chkCurrentColumn.CheckState = CheckState.Checked;
            this.chkCurrentColumn.Location = new Point(15, 129);
            this.chkCurrentColumn.Name = "chkCurrentColumn";
            this.chkCurrentColumn.Size = new Size(48, 16);
            this.chkCurrentColumn.TabIndex = 8;
            this.chkCurrentColumn.Text = "本行";
            this.chkCurrentColumn.UseVisualStyleBackColor = true;
            // 
            // SeekReplaceForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(311, 184);
            this.Controls.Add(this.chkCurrentColumn);
            this.Controls.Add(this.btnReplaceAll);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnReplace);
            this.Controls.Add(this.cboReplace);
            this.Controls.Add(this.lblReplace);
            this.Controls.Add(this.btnSeek);
            this.Controls.Add(this.cboSeek);
            this.Controls.Add(this.lblSeek);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SeekReplaceForm";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "搜尋取代";
            this.TopMost = true;
            this.Load += new EventHandler(this.SeekReplaceForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
