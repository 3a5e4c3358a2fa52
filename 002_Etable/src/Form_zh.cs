using System;
using System.Drawing;
using System.Windows.Forms;

namespace Etable
{
    /// <summary>
    /// The main window: the project tree on the left, the component grid and the statistics grid on the right.
    /// </summary>
    public partial class Form_zh : Form
    {
        private MenuStrip menuStrip1;
        private SplitContainer splitMain;
        private SplitContainer splitGrids;

        public Form_zh()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            menuStrip1 = new MenuStrip();
            splitMain = new SplitContainer();
            splitGrids = new SplitContainer();
            splitMain.Dock = DockStyle.Fill;
            splitMain.SplitterDistance = 260;
            splitGrids.Dock = DockStyle.Fill;
            splitGrids.Orientation = Orientation.Horizontal;
            splitGrids.SplitterDistance = 420;
            splitMain.Panel2.Controls.Add(splitGrids);
            Controls.Add(splitMain);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            ClientSize = new Size(1200, 760);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Etable";
        }
    }
}
