using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Etable
{
    public partial class Form_zh
    {
        /// <summary>
        /// 菜单: the jobs that have no opener in the tree or the grids
        /// </summary>
        void CreateMenu()
        {
            // Ctrl+S is a real shortcut here, so it saves from anywhere in the window. A false
            // return means no unit file exists, and the user is told to pick a unit.
            ToolStripMenuItem save = Item("保存", () => { if (!SaveTable()) NoTable(); });
            save.ShortcutKeys = Keys.Control | Keys.S;
            menuStrip1.Items.Add(Menu("工程",
                Item("新增工程", () => tvw.FormAdds("新增工程")),
                Item("新增顺序", () => tvw.FormAdds("新增顺序")),
                Item("新增分组", () => tvw.FormAdds("新增分组")),
                Item("新增栋号", () => tvw.FormAdds("新增栋号")),
                Item("新增楼层", () => tvw.FormAdds("新增楼层")),
                new ToolStripSeparator(),
                save,
                new ToolStripSeparator(),
                Item("退出", Close)));

            ToolStripMenuItem undo = Item("撤销", dgv1.Undo);
            // Only the key text is shown. The menu does not bind Ctrl+Z or Ctrl+Y, so those keys
            // go to whichever control has focus.
            undo.ShortcutKeyDisplayString = "Ctrl+Z";
            ToolStripMenuItem redo = Item("恢复", dgv1.Redo);
            redo.ShortcutKeyDisplayString = "Ctrl+Y";
            menuStrip1.Items.Add(Menu("编辑", undo, redo, new ToolStripSeparator(),
                Item("编号计重", () => dgv1.Number_Weight())));

            menuStrip1.Items.Add(Menu("工具",
                Item("常用文字", () => new CommonText { dgvGJ1 = dgv1 }.Show(this)),
                Item("汇总", () => new huizongForm { dgv1 = dgv1, dgv2 = dgv2 }.Show(this)),
                Item("简易计算", () => new SimpleCompute { dgvGJ1 = dgv1 }.Show(this))));

            // Exporting the component table saves it first, so the file on disk matches the grid.
            menuStrip1.Items.Add(Menu("Excel",
                Item("导出构件钢筋表", () => { if (SaveTable()) tvw.ToExcel(dgv1, null); else NoTable(); }),
                Item("导出节点钢筋表", () => { if (tvw.SelectedNode != null) tvw.ToExcel(null, null); else NoNode(); }),
                Item("导出顺序表", () => { if (tvw.SelectedNode != null) tvw.TreeViewToExcel(); else NoNode(); }),
                new ToolStripSeparator(),
                Item("导入材料表Excel", () => { if (File.Exists(dgv1.e_Table.OwnFile())) EJ_NPOI.GetTableFromExcel(dgv1.e_Table.FileTree); else NoTable(); }),
                Item("导入广联达Excel", () => EJ_NPOI.GetGfyExcel(Application.StartupPath + @"\Table数据"))));

            menuStrip1.Items.Add(Menu("打印",
                Item("打印钢筋表", () => { if (dgv1.PrintCheckData()) new Print_GJTable().PrintDialog(); }),
                Item("打印料牌", () => { if (dgv1.PrintCheckData()) new Print_GJCard().PrintDialog(); }),
                Item("打印目录", PrintIndex),
                Item("打印构造图", PrintPictures),
                new ToolStripSeparator(),
                Item("打印选项", () => { using (PrintSetupForm f = new PrintSetupForm()) f.ShowDialog(this); }),
                Item("封面", () => new TableCoverForm().Show(this))));

            ToolStripMenuItem zoom = Menu("显示比例");
            // Six levels from 100% to 150%. For example, i = 3 gives k = 1.3, shown as "130%".
            for (int i = 0; i <= 5; i++)
            {
                // k is declared inside the loop, so each Click handler captures its own factor.
                float k = 1 + i * 0.1f;
                ToolStripMenuItem z = Item((100 + i * 10) + "%", null);
                // 100% starts checked, matching Dgv.fZoom = 1f set in the constructor.
                z.Checked = i == 0;
                z.Click += (s, e) =>
                {
                    // Only the clicked level stays checked, so the levels act as one choice.
                    foreach (ToolStripMenuItem m in zoom.DropDownItems) m.Checked = m == s;
                    Dgv.fZoom = k;
                    dgv1.ShowZoom();
                    dgv2.ShowZoom();
                };
                zoom.DropDownItems.Add(z);
            }
            ToolStripMenuItem checks = Item("显示勾选框", null);
            checks.CheckOnClick = true;
            checks.Checked = Table.setup.Checks;
            // One click sets both the stored setting and the tree's checkboxes.
            checks.Click += (s, e) => Table.setup.Checks = tvw.CheckBoxes = checks.Checked;
            ToolStripMenuItem hideTree = Item("隐藏项目树", null);
            hideTree.CheckOnClick = true;
            hideTree.Checked = CommonSetup.HideFileTree;
            // The stored setting and the collapsed panel are kept equal.
            hideTree.Click += (s, e) => CommonSetup.HideFileTree = splitMain.Panel1Collapsed = hideTree.Checked;
            menuStrip1.Items.Add(Menu("设置",
                Item("表格设置", () => new TableSetupForm { dgvGJ1 = dgv1, dgvGJ2 = dgv2 }.Show(this)),
                new ToolStripSeparator(),
                zoom, checks, hideTree));
        }

        static ToolStripMenuItem Menu(string text, params ToolStripItem[] items)
        {
            ToolStripMenuItem menu = new ToolStripMenuItem(text);
            menu.DropDownItems.AddRange(items);
            return menu;
        }

        /// <summary>
        /// With a null action no handler is attached, and the caller wires its own Click.
        /// </summary>
        static ToolStripMenuItem Item(string text, Action click)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            if (click != null) item.Click += (s, e) => click();
            return item;
        }

        static void NoTable()
        {
            MessageBox.Show("请先在项目树中选择构件单元", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        static void NoNode()
        {
            MessageBox.Show("请先在项目树中选择节点", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// 目录: the member names of the table (column 构件名称, text rows) with their row numbers
        /// </summary>
        void PrintIndex()
        {
            // These static lists are shared with the print classes, so they are rebuilt on every
            // call.
            Print_GJ.entries.Clear();
            Print_GJ.captions.Clear();
            // The grid's last row is always left out.
            for (int r = 0; r < dgv1.RowCount - 1; r++)
            {
                string name = dgv1[zh["名称"], r].Value as string ?? "";
                // Texts over 100 characters are picture data, printed by PrintPictures. Both
                // methods must use the same limit.
                if (name.Length == 0 || name.Length > 100) continue;
                Print_GJ.entries.Add(name);
                Print_GJ.captions.Add(dgv1.Rows[r].HeaderCell.Value?.ToString() ?? "");
            }
            new Print_Index().PrintDialog();
        }

        /// <summary>
        /// 构造图: the picture rows of the table (image data in column 构件名称), captioned with their remark
        /// </summary>
        void PrintPictures()
        {
            // entries, captions and heights stay parallel: index i of each describes one row.
            Print_GJ.entries.Clear();
            Print_GJ.captions.Clear();
            Print_GJ.heights.Clear();
            for (int r = 0; r < dgv1.RowCount - 1; r++)
            {
                string data = dgv1[zh["名称"], r].Value as string ?? "";
                if (data.Length <= 100) continue;
                Print_GJ.entries.Add(data);
                Print_GJ.captions.Add(dgv1[zh["补棒"], r].Value?.ToString() ?? "");
                Print_GJ.heights.Add(dgv1.Rows[r].Height);
            }
            // With no picture rows the print dialog is never opened.
            if (Print_GJ.entries.Count == 0)
            {
                MessageBox.Show("当前构件单元没有构造图", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            new Print_ColumnPictures().PrintDialog();
        }

        /// <summary>
        /// 繁体: the window's controls and menu texts
        /// </summary>
        void ChangeLanguage()
        {
            CommonSetup.ChangeLanguage(this);
            foreach (ToolStripMenuItem menu in menuStrip1.Items) ChangeLanguage(menu);
        }

        static void ChangeLanguage(ToolStripMenuItem menu)
        {
            // Submenus are converted recursively. Separators are not menu items, so they are
            // skipped.
            menu.Text = Strings.StrConv(menu.Text, VbStrConv.TraditionalChinese, 0);
            foreach (ToolStripItem item in menu.DropDownItems)
            {
                if (item is ToolStripMenuItem m) ChangeLanguage(m);
            }
        }
    }
}
