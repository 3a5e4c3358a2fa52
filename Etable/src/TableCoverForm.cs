/*
 * Shows a print preview of a table cover as the form's zoomed background image, taken from the
 * shared Print_GJ renderer. The bitmap is built once on load and rebuilt only after Button3
 * fetches a fresh cover table into the static Print_GJ.dgv3. Button4 closes the form and opens
 * printing. Button2 falls back through three cover templates before opening a CoverForm. The
 * checkbox reads and writes Table.setup.TonShow directly.
 */
using liaopai;
using Microsoft.VisualBasic;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace Etable
{
    public class TableCoverForm : Form
    {
        public TableCoverForm()
        {
            this.printGJ = new Print_GJ();
            this.components = null;
            this.InitializeComponent();
        }

        private void TableCoverForm_Load(object sender, EventArgs e)
        {
            base.Icon = new Icon(Application.StartupPath + "\\ico7.ico");
            int screenHeight = SystemInformation.PrimaryMonitorSize.Height;
            // Width follows screen height so the window keeps a portrait shape: a 1080-pixel
            // screen gives 1080 * 0.68 = 734.4 before Dgv.Round, and a height of 1050.
            base.Size = new Size(Dgv.Round(screenHeight * 0.68, 1), screenHeight - 30);
            base.Location = new Point(CommonSetup.FormLocationX + 260, CommonSetup.FormLocationY);
            base.BackgroundImage = this.printGJ.GetCoverBitmap();
            this.CheckBox1.Checked = Table.setup.TonShow;
            if (Table.setup.FanTi)
            {
                base.Text = Strings.StrConv(base.Text, VbStrConv.TraditionalChinese, 0);
                // Only the form's direct children are converted here; any deeper conversion is
                // left to CommonSetup.ChangeLanguage.
                foreach (Control control in this.Controls)
                {
                    control.Text = Strings.StrConv(control.Text, VbStrConv.TraditionalChinese, 0);
                    CommonSetup.ChangeLanguage(control);
                }
            }
        }

        private void Button3_Click(object sender, EventArgs e)
        {
            Print_GJ.dgv3 = DgvGJ.GetCoverTable(Print_Base.dgv1);
            // A null table or one with a single row leaves the current preview untouched.
            if (Print_GJ.dgv3 != null && Print_GJ.dgv3.RowCount > 1)
            {
                base.BackgroundImage = this.printGJ.GetCoverBitmap();
            }
        }

        private void Button4_Click(object sender, EventArgs e)
        {
            base.Close();
            this.printGJ.PrintDialog();
        }

        private void Button2_Click(object sender, EventArgs e)
        {
            if (PrintSetup.SetExampleData("封面实例"))
            {
                string path = "";
                // A style name shorter than two characters leaves path empty, so the setup-wide
                // style is tried next.
                if (Print_Base.dgv1.e_Table.CoverStyle.Length > 1)
                {
                    path = Application.StartupPath + "\\CoverTable\\" + Print_Base.dgv1.e_Table.CoverStyle + ".png";
                }
                // The order is table style, then PrintSetup style, then the fixed portrait
                // template; nothing opens if none exist.
                if (!File.Exists(path))
                {
                    path = Application.StartupPath + "\\CoverTable\\" + PrintSetup.CoverStyle + ".png";
                }
                if (!File.Exists(path))
                {
                    path = Application.StartupPath + "\\CoverTable\\封面竖版.png";
                }
                if (File.Exists(path))
                {
                    base.Close();
                    CoverForm coverForm = new CoverForm(path, 59f);
                    coverForm.TopMost = true;
                    coverForm.Show(base.Parent);
                }
            }
        }

        private void CheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // The setting is written immediately, with no cancel step.
            Table.setup.TonShow = this.CheckBox1.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.Button4 = new Button();
            this.Button3 = new Button();
            this.Button2 = new Button();
            this.CheckBox1 = new CheckBox();
            base.SuspendLayout();
            this.Button4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Button4.BackColor = SystemColors.ButtonFace;
            this.Button4.ForeColor = Color.Blue;
            this.Button4.Location = new Point(453, 2);
            this.Button4.Name = "Button4";
            this.Button4.Size = new Size(50, 26);
            this.Button4.TabIndex = 0;
            this.Button4.Text = "打印";
            this.Button4.UseVisualStyleBackColor = false;
            this.Button4.Click += this.Button4_Click;
            this.Button3.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Button3.BackColor = SystemColors.ButtonFace;
            this.Button3.ForeColor = Color.Blue;
            this.Button3.Location = new Point(397, 2);
            this.Button3.Name = "Button3";
            this.Button3.Size = new Size(50, 26);
            this.Button3.TabIndex = 1;
            this.Button3.Text = "关闭";
            this.Button3.UseVisualStyleBackColor = false;
            this.Button3.Click += this.Button3_Click;
            this.Button2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.Button2.BackColor = SystemColors.ButtonFace;
            this.Button2.ForeColor = Color.Blue;
            this.Button2.Location = new Point(341, 2);
            this.Button2.Name = "Button2";
            this.Button2.Size = new Size(50, 26);
            this.Button2.TabIndex = 2;
            this.Button2.Text = "封面";
            this.Button2.UseVisualStyleBackColor = false;
            this.Button2.Click += this.Button2_Click;
            this.CheckBox1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.CheckBox1.AutoSize = true;
            this.CheckBox1.Location = new Point(263, 8);
            this.CheckBox1.Name = "CheckBox1";
            this.CheckBox1.Size = new Size(72, 16);
            this.CheckBox1.TabIndex = 3;
            this.CheckBox1.Text = "签批套打";
            this.CheckBox1.UseVisualStyleBackColor = true;
            this.CheckBox1.CheckedChanged += this.CheckBox1_CheckedChanged;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.BackgroundImageLayout = ImageLayout.Zoom;
            base.ClientSize = new Size(533, 606);
            base.Controls.Add(this.CheckBox1);
            base.Controls.Add(this.Button2);
            base.Controls.Add(this.Button3);
            base.Controls.Add(this.Button4);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "TableCoverForm";
            base.StartPosition = FormStartPosition.Manual;
            this.Text = "封面打印";
            base.Load += this.TableCoverForm_Load;
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private Print_GJ printGJ;
        private IContainer components;
        private global::System.Windows.Forms.Button Button4;
        private global::System.Windows.Forms.Button Button3;
        private global::System.Windows.Forms.Button Button2;
        private global::System.Windows.Forms.CheckBox CheckBox1;
    }
}
