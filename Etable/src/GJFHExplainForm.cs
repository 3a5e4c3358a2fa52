/*
 * Dialog that edits the text kept in Table.setup.GJFHExplain. The constructor loads the current
 * text into the box. OK trims it, writes it back and returns DialogResult.OK, while Cancel closes
 * without changing it. On load the dialog is placed 60 pixels right of and below the stored
 * main-window position, and with FanTi set its title is converted to Traditional Chinese.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Etable
{
    /// <summary>
    /// 钢筋规范说明（Table.setup.GJFHExplain），导出钢筋表时写在“钢筋规范: ”之后
    /// </summary>
    public class GJFHExplainForm : Form
    {
        private IContainer components = null;
        private Label label1;
        private TextBox txtGJFHExplain;
        private Button btnOK;
        private Button btnCancel;

        public GJFHExplainForm()
        {
            InitializeComponent();
            txtGJFHExplain.Text = Table.setup.GJFHExplain;
        }

        private void GJFHExplainForm_Load(object sender, EventArgs e)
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
            // An empty or all-blank entry is stored as "".
            Table.setup.GJFHExplain = txtGJFHExplain.Text.Trim();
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
            this.label1 = new Label();
            this.txtGJFHExplain = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(300, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "钢筋规范（导出钢筋表时写在每个构件的说明中）：";
            // 
            // txtGJFHExplain
            // 
            this.txtGJFHExplain.Location = new Point(12, 36);
            this.txtGJFHExplain.Name = "txtGJFHExplain";
            this.txtGJFHExplain.Size = new Size(440, 21);
            this.txtGJFHExplain.TabIndex = 1;
            // 
            // btnOK
            // 
            this.btnOK.Location = new Point(296, 70);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(75, 26);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(377, 70);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(75, 26);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // GJFHExplainForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(464, 108);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.txtGJFHExplain);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GJFHExplainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.Manual;
            this.Text = "钢筋规范说明";
            this.Load += new EventHandler(this.GJFHExplainForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
