using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Etable
{
    /// <summary>
    /// 钢筋统计表：Tvw 填好并合计 dgv 后显示
    /// </summary>
    public class StatisticalForm : Form
    {
        public DgvTY dgv;

        public StatisticalForm()
        {
            dgv = new DgvTY();
            dgv.Dock = DockStyle.Fill;
            Controls.Add(dgv);
            ClientSize = new Size(900, 560);
            StartPosition = FormStartPosition.CenterParent;
            Text = "钢筋统计表";
            Load += StatisticalForm_Load;
        }

        private void StatisticalForm_Load(object sender, EventArgs e)
        {
            // With FanTi set, the title is converted to Traditional Chinese and the form goes to
            // CommonSetup.ChangeLanguage; otherwise the simplified text stays.
            if (Table.setup.FanTi)
            {
                this.Text = Strings.StrConv(this.Text, VbStrConv.TraditionalChinese, 0);
                CommonSetup.ChangeLanguage(this);
            }
        }
    }
}
