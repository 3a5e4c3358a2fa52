/*
 * Dialog that edits the stock and waste length for each rebar size, kept as JSON in
 * Table.setup.RebarLengthStr. The constructor fills the grid from that string. Save checks every
 * non-blank row and stops at the first bad one. If all rows pass, it writes the rows back as JSON,
 * re-parses them with Table.StringToRebarLength, saves the settings and closes. Exit closes
 * without storing anything.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Etable
{
    /// <summary>
    /// 断料优化设置：每种规格的原材长度和废料长度（Table.setup.RebarLengthStr → has_yccd / has_flcd）。
    /// 保存后下一次优化计算即按新值进行
    /// </summary>
    public class OptimizingSetForm : Form
    {
        private IContainer components = null;
        private DataGridView dgvLength;
        private DataGridViewTextBoxColumn colSize;
        private DataGridViewTextBoxColumn colStock;
        private DataGridViewTextBoxColumn colWaste;
        private Label label1;
        private Button btnSave;
        private Button btnExit;

        public OptimizingSetForm()
        {
            InitializeComponent();
            // Brings in the default lengths when none are set yet.
            Table.StringToRebarLength(Table.setup.RebarLengthStr);
            // Each entry is one grid row: size, stock length, waste length, in the order Save
            // writes them.
            List<string[]> rows = new JavaScriptSerializer().Deserialize<List<string[]>>(Table.setup.RebarLengthStr);
            foreach (string[] row in rows) dgvLength.Rows.Add(row);
        }

        private void OptimizingSetForm_Load(object sender, EventArgs e)
        {
            this.Location = new Point(CommonSetup.FormLocationX + 60, CommonSetup.FormLocationY + 60);
            if (Table.setup.FanTi)
            {
                this.Text = Strings.StrConv(this.Text, VbStrConv.TraditionalChinese, 0);
                CommonSetup.ChangeLanguage(this);
            }
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // EndEdit commits the cell being typed in before the rows are read.
            dgvLength.EndEdit();
            List<string[]> rows = new List<string[]>();
            // Sizes are compared after trimming and case-sensitively, so "C12" and "c12" count as
            // two sizes.
            HashSet<string> sizes = new HashSet<string>();
            foreach (DataGridViewRow row in dgvLength.Rows)
            {
                if (row.IsNewRow) continue;
                string size = row.Cells[0].Value?.ToString().Trim() ?? "";
                string stock = row.Cells[1].Value?.ToString().Trim() ?? "";
                string waste = row.Cells[2].Value?.ToString().Trim() ?? "";
                // Rows left fully blank are skipped rather than rejected.
                if (size == "" && stock == "" && waste == "") continue;
                // The optimiser reads both lengths as whole numbers, one pair per size.
                string error = size == "" ? "规格不能为空" : !sizes.Add(size) ? "规格 " + size + " 重复"
                    : !int.TryParse(stock, out int s) || s <= 0 ? "原材长度必须是正整数"
                    : !int.TryParse(waste, out int w) || w < 0 ? "废料长度必须是整数" : "";
                // E.g. stock "0" fails the positive test and waste "-5" fails the non-negative
                // test; on the first failure nothing is saved.
                if (error != "")
                {
                    // Selecting the row's first cell shows the user which row failed.
                    dgvLength.CurrentCell = row.Cells[0];
                    MessageBox.Show(error, "提示", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }
                // The lengths are kept as the trimmed strings typed, already checked as integers.
                rows.Add(new string[] { size, stock, waste });
            }
            JavaScriptSerializer json = new JavaScriptSerializer();
            json.MaxJsonLength = Int32.MaxValue;
            Table.setup.RebarLengthStr = json.Serialize(rows);
            // Re-parsing makes the optimiser use the new lengths at once, and SaveSetup then
            // writes them to disk.
            Table.StringToRebarLength(Table.setup.RebarLengthStr);
            Table.SaveSetup();
            this.Close();
        }

        private void btnExit_Click(object sender, EventArgs e)
        {
            // Edits made in the grid are discarded.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.dgvLength = new DataGridView();
            this.colSize = new DataGridViewTextBoxColumn();
            this.colStock = new DataGridViewTextBoxColumn();
            this.colWaste = new DataGridViewTextBoxColumn();
            this.label1 = new Label();
            this.btnSave = new Button();
            this.btnExit = new Button();
            ((ISupportInitialize)(this.dgvLength)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvLength
            // 
            this.dgvLength.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvLength.BackgroundColor = SystemColors.Window;
            this.dgvLength.Columns.AddRange(new DataGridViewColumn[] { this.colSize, this.colStock, this.colWaste });
            this.dgvLength.Location = new Point(12, 12);
            this.dgvLength.Name = "dgvLength";
            this.dgvLength.RowHeadersWidth = 25;
            this.dgvLength.RowTemplate.Height = 23;
            this.dgvLength.Size = new Size(330, 300);
            this.dgvLength.TabIndex = 0;
            // 
            // colSize
            // 
            this.colSize.HeaderText = "规格";
            this.colSize.Name = "colSize";
            this.colSize.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colSize.Width = 80;
            // 
            // colStock
            // 
            this.colStock.HeaderText = "原材长度";
            this.colStock.Name = "colStock";
            this.colStock.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colStock.Width = 100;
            // 
            // colWaste
            // 
            this.colWaste.HeaderText = "废料长度";
            this.colWaste.Name = "colWaste";
            this.colWaste.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.colWaste.Width = 100;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Blue;
            this.label1.Location = new Point(12, 320);
            this.label1.Name = "label1";
            this.label1.Size = new Size(330, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "余料短于废料长度计为废料，否则为可再用的余料";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnSave.Location = new Point(186, 340);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(75, 26);
            this.btnSave.TabIndex = 2;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnExit
            // 
            this.btnExit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnExit.Location = new Point(267, 340);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new Size(75, 26);
            this.btnExit.TabIndex = 3;
            this.btnExit.Text = "退出";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new EventHandler(this.btnExit_Click);
            // 
            // OptimizingSetForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(354, 378);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgvLength);
            this.MinimizeBox = false;
            this.Name = "OptimizingSetForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "断料优化设置";
            this.Load += new EventHandler(this.OptimizingSetForm_Load);
            ((ISupportInitialize)(this.dgvLength)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
