/*
 * Dialog that edits TableSetup.LaeTable in a grid. The constructor makes one column per cell of
 * the longest row and copies every row in. OK rebuilds the table from the grid and drops blank
 * rows. It then replaces TableSetup.LaeTable and stores the same rows as JSON in
 * Table.setup.LaeTableStr. Cancel leaves both untouched.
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
    /// 锚固搭接表：编辑 TableSetup.LaeTable（第0行为标题：混凝土强度等级），确定后写回 Table.setup.LaeTableStr
    /// </summary>
    public class LaeForm : Form
    {
        private IContainer components = null;
        private DataGridView dgvLae;
        private Button btnOK;
        private Button btnCancel;
        private Label label1;

        public LaeForm()
        {
            InitializeComponent();
            int columns = 0;
            // The column count is the longest row's length, e.g. rows of 3 and 6 cells give 6
            // columns.
            foreach (string[] row in TableSetup.LaeTable) columns = Math.Max(columns, row.Length);
            for (int j = 0; j < columns; j++)
            {
                dgvLae.Columns.Add("c" + j, "");
                dgvLae.Columns[j].SortMode = DataGridViewColumnSortMode.NotSortable;
                // The first two columns are 150 wide and the rest 60.
                dgvLae.Columns[j].Width = j < 2 ? 150 : 60;
            }
            // A row shorter than the column count leaves its remaining cells empty.
            foreach (string[] row in TableSetup.LaeTable) dgvLae.Rows.Add(row);
            // Row 0 is highlighted as the title row only when at least one more row follows it.
            if (dgvLae.RowCount > 1)
            {
                dgvLae.Rows[0].DefaultCellStyle.BackColor = Color.FromArgb(250, 255, 180);
                dgvLae.Rows[0].DefaultCellStyle.Font = new Font(dgvLae.Font, FontStyle.Bold);
            }
        }

        private void LaeForm_Load(object sender, EventArgs e)
        {
            this.Location = new Point(CommonSetup.FormLocationX + 60, CommonSetup.FormLocationY + 60);
            if (Table.setup.FanTi)
            {
                this.Text = Strings.StrConv(this.Text, VbStrConv.TraditionalChinese, 0);
                CommonSetup.ChangeLanguage(this);
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // EndEdit commits the cell being typed in, so its value is read below.
            dgvLae.EndEdit();
            List<string[]> table = new List<string[]>();
            foreach (DataGridViewRow row in dgvLae.Rows)
            {
                if (row.IsNewRow) continue;
                // Every saved row has the full column count, so short rows come back padded with
                // "".
                string[] cells = new string[dgvLae.ColumnCount];
                bool empty = true;
                for (int j = 0; j < cells.Length; j++)
                {
                    cells[j] = row.Cells[j].Value?.ToString().Trim() ?? "";
                    if (cells[j].Length > 0) empty = false;
                }
                // Rows whose cells are all blank after trimming are dropped.
                if (!empty) table.Add(cells);
            }
            TableSetup.LaeTable = table;
            JavaScriptSerializer json = new JavaScriptSerializer();
            // The length limit is raised so a large table does not make Serialize throw.
            json.MaxJsonLength = Int32.MaxValue;
            Table.setup.LaeTableStr = json.Serialize(table);
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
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
            this.dgvLae = new DataGridView();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.label1 = new Label();
            ((ISupportInitialize)(this.dgvLae)).BeginInit();
            this.SuspendLayout();
            // 
            // dgvLae
            // 
            this.dgvLae.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.dgvLae.BackgroundColor = SystemColors.Window;
            this.dgvLae.ColumnHeadersVisible = false;
            this.dgvLae.Location = new Point(12, 12);
            this.dgvLae.Name = "dgvLae";
            this.dgvLae.RowHeadersWidth = 25;
            this.dgvLae.RowTemplate.Height = 23;
            this.dgvLae.Size = new Size(660, 300);
            this.dgvLae.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label1.AutoSize = true;
            this.label1.ForeColor = Color.Blue;
            this.label1.Location = new Point(12, 327);
            this.label1.Name = "label1";
            this.label1.Size = new Size(400, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "第一行为混凝土强度等级；每组直径写在该组的第一行，数值为锚固长度的倍数(d)";
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnOK.Location = new Point(516, 320);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 26);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(597, 320);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 26);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // LaeForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(684, 358);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.dgvLae);
            this.MinimizeBox = false;
            this.Name = "LaeForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "锚固搭接长度表";
            this.Load += new EventHandler(this.LaeForm_Load);
            ((ISupportInitialize)(this.dgvLae)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
