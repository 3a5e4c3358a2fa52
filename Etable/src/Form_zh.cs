/*
 * Builds the main window and ties its parts together. The constructor reads the shared settings,
 * creates both grids and routes their commands to Command, and gives the tree both grids before
 * refreshing it. OnLoad places the splitters and OnShown starts dgv1's pipe server on a background
 * thread. Command handles saving, Excel export and printing. On closing, the window offers to save
 * a modified table, then stores the tree list, its own size and position and every settings group.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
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
        /// <summary>项目树</summary>
        public Tvw tvw;
        /// <summary>构件表</summary>
        public DgvGJ dgv1;
        /// <summary>统计表</summary>
        public DgvGJ dgv2;

        public Form_zh()
        {
            // The settings are read first because InitializeComponent reads CommonSetup for the
            // tree panel's visibility and the window's location and size.
            Start.set.ProgramName = "Etable";
            CommonSetup.ReadSetup();
            PrintSetup.ReadSetup();
            CommonSetup.EjisuanVersionChange();
            DgvGJ.columnProps = DgvGJColumns();
            Table.ReadSetup();
            Dgv.fZoom = 1f;
            DgvGJ.dgvPath = Application.StartupPath + @"\set\BOOKSTRUCTURE\";
            // Creates the structure folder under the program's set folder when it does not exist
            // yet.
            if (!Directory.Exists(DgvGJ.dgvPath)) Directory.CreateDirectory(DgvGJ.dgvPath);
            InitializeComponent();
            dgv1.onSetCommand += Command;
            dgv2.onSetCommand += Command;
            dgv1.CreateTable();
            dgv2.CreateTable();
            Print_Base.dgv1 = dgv1;
            // The tree works on both grids, so it gets both before RefreshTreeView runs.
            tvw.dgv1 = dgv1;
            tvw.dgv2 = dgv2;
            tvw.CheckBoxes = Table.setup.Checks;
            tvw.RefreshTreeView();
            // ChangeLanguage runs only when FanTi is set, and only after the tree and grids are
            // built.
            if (Table.setup.FanTi) ChangeLanguage();
        }

        private void InitializeComponent()
        {
            menuStrip1 = new MenuStrip();
            splitMain = new SplitContainer();
            splitGrids = new SplitContainer();
            tvw = new Tvw();
            dgv1 = new DgvGJ();
            dgv2 = new DgvGJ();
            tvw.Name = "tvw";
            tvw.Dock = DockStyle.Fill;
            dgv1.Name = "dgvGJ1";
            dgv1.Dock = DockStyle.Fill;
            dgv2.Name = "dgvGJ2";
            dgv2.Dock = DockStyle.Fill;
            splitMain.Dock = DockStyle.Fill;
            splitMain.Panel1.Controls.Add(tvw);
            splitMain.Panel2.Controls.Add(splitGrids);
            splitMain.Panel1Collapsed = CommonSetup.HideFileTree;
            splitGrids.Dock = DockStyle.Fill;
            splitGrids.Orientation = Orientation.Horizontal;
            splitGrids.Panel1.Controls.Add(dgv1);
            splitGrids.Panel2.Controls.Add(dgv2);
            CreateMenu();
            Controls.Add(splitMain);
            Controls.Add(menuStrip1);
            MainMenuStrip = menuStrip1;
            Icon = new Icon(Application.StartupPath + @"\Data\window.ico");
            StartPosition = FormStartPosition.Manual;
            Location = new Point(CommonSetup.FormLocationX, CommonSetup.FormLocationY);
            Size = new Size(CommonSetup.FormSizeWidth, CommonSetup.FormSizeHeight);
            Text = "Etable 钢筋配料表";
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            splitMain.SplitterDistance = CommonSetup.SplitterDistance1;
            // The component grid gets two thirds of the right pane's height, e.g. a 600-pixel pane
            // gives a splitter distance of 400.
            splitGrids.SplitterDistance = splitGrids.Height * 2 / 3;
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // IsBackground keeps the pipe server from holding the process open after the window
            // closes, and the UI thread is not blocked.
            new Thread(dgv1.StartPipeServer) { IsBackground = true }.Start();
        }

        /// <summary>
        /// 表格发出的命令 (DgvGJ.SetCommand); the hidden command words are not served here
        /// </summary>
        void Command(string command)
        {
            // Commands match by exact string, and any other command is ignored.
            if (command == "Save") SaveTable();
            else if (command == "ToExcel") tvw.ToExcel(null, new ArrayList { dgv2 });
            else if (command == "打印预览") BeginInvoke(new MethodInvoker(() => new Print_GJTable().PrintDialog()));
            else if (command == "打印构造图") PrintPictures();
        }

        /// <summary>
        /// 保存当前构件单元 to its own file; false when no unit file is open (none yet, or it was deleted)
        /// </summary>
        bool SaveTable()
        {
            string path = dgv1.e_Table.OwnFile();
            // Without an existing unit file nothing is written and isSave stays set.
            if (!File.Exists(path)) return false;
            E_Table.Save(path, dgv1.e_Table, dgv1, "");
            dgv1.isSave = false;
            return true;
        }

        /// <summary>
        /// Mono validates every child control when the window closes, the grids' hidden cell editors
        /// included, whose Validating reads the row being edited; Windows validates the active control
        /// only (Validate(true)), as here.
        /// </summary>
        public override bool ValidateChildren()
        {
            return Validate(true);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (dgv1.isSave)
            {
                DialogResult rtn = MessageBox.Show(dgv1.e_Table.FileTree + "有修改, 是否要保存?", "提示", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                // Cancel stops the close before anything is saved.
                if (rtn == DialogResult.Cancel)
                {
                    e.Cancel = true;
                    return;
                }
                // "No" skips only the table; the tree list and settings below are still saved.
                if (rtn == DialogResult.Yes) SaveTable();
            }
            tvw.SaveTreeList();
            // Bounds are stored only in the normal state, so a maximised or minimised size is
            // never kept.
            if (WindowState == FormWindowState.Normal)
            {
                CommonSetup.FormLocationX = Left;
                CommonSetup.FormLocationY = Top;
                CommonSetup.FormSizeWidth = Width;
                CommonSetup.FormSizeHeight = Height;
            }
            // The tree splitter is stored only while the tree panel is shown.
            if (!splitMain.Panel1Collapsed) CommonSetup.SplitterDistance1 = splitMain.SplitterDistance;
            Table.SaveSetup();
            PrintSetup.SaveSetup();
            CommonSetup.SaveSetup();
            base.OnFormClosing(e);
        }
    }
}
