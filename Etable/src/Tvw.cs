/*
 * Shows a structure folder as a tree with the levels project, sequence, group and unit file
 * (.UNIDATA), and keeps the folders under set\BOOKSTRUCTURE in step when nodes are added, copied,
 * pasted, renamed, deleted or dropped. The tree comes from a plain folder scan, or, when a
 * FileTree list exists, from a folder scan sorted into the saved order; SaveTreeList writes that
 * order back. Clicking a unit node asks whether to save the open unit and then opens the clicked
 * one in dgv1. Context-menu items lead to statistics, Excel export and printing routines, which
 * walk the tree, read each unit file and merge the tables. Many helpers share fields such as
 * sRoot, sRoot0, dtAll and the three out lists, so a caller resets the field before calling the
 * helper that fills it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;      //DataTable
using System.Diagnostics;
using System.Drawing;
using System.IO;        //DirectoryInfo
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;      //StringBuilder
using System.Windows.Forms;
using Microsoft.VisualBasic.FileIO;

namespace Etable
{
    public class Tvw: TreeView
    {
        /// <summary>
        /// Grid of the unit that is open now. Its e_Table.FileTree names that unit and is read back
        /// with '_' turned into '\'. Its isSave flag decides whether the user is asked to save
        /// before another unit or node takes over.
        /// </summary>
        public DgvGJ dgv1;       //构件表
        /// <summary>
        /// Grid that DifferenceStatistics fills with the merged rows of all collected units before
        /// asking dgv1 to export them.
        /// </summary>
        public DgvGJ dgv2;       //统计表

        /// <summary>
        /// One shared context menu. Each right click clears and refills it, and
        /// tvwMY_MenuItemClicked picks the action by the item text.
        /// </summary>
        private ContextMenuStrip tvwMenuStrip = new ContextMenuStrip();       //Treeview右键菜单

        /// <summary>
        /// Root of all project folders. It ends with '\', so relative node paths are appended
        /// directly, and a scan strips this prefix to get each node's Name.
        /// </summary>
        private string sBookstructure = Application.StartupPath + @"\set\BOOKSTRUCTURE\";  //结构文件
        /// <summary>
        /// Text list of the saved node order. SaveTreeList writes one line per node, with parts
        /// joined by '&amp;', and ToTreeView reads it back to sort the scanned folders.
        /// </summary>
        private string sFileTree = Application.StartupPath + @"\set\FileTree";  //清单文件
        /// <summary>
        /// Copy buffer: [0] the copied node's level as text, [1] its absolute path without
        /// extension, [2] its text, [3] ".UNIDATA" for a unit or "" for a folder. A paste clears
        /// [1], and the menu handler skips pasting while [1] is empty.
        /// </summary>
        private string[] sCopy = new string[] { "", "", "", "" };    //被复制的树项
        /// <summary>
        /// ShowStatistics opens the statistics form only when this is true. The "集合工程数量" item sets
        /// it; the "钢筋求和" item clears it, so the grid is built for export without being shown.
        /// </summary>
        private bool httshow = false;   //钢筋求和表是否显示
        /// <summary>
        /// Grid of the latest StatisticalForm. BuildStatisticsTable and SumData write into it, and
        /// the "钢筋求和" item passes it to ToExcel.
        /// </summary>
        private DgvTY statisticsGrid;    //统计构件总数用的表格
        /// <summary>
        /// Filled by GetNodePath, which prepends node texts. Every caller sets it to "" first, or
        /// the new path would be joined to the old one.
        /// </summary>
        private string sRoot = "";  //节点的完整路径
        /// <summary>
        /// Filled by GetParentPath under the same rule as sRoot. When the node has a parent it ends
        /// with '\', e.g. "A\B\".
        /// </summary>
        private string sRoot0 = ""; //节点的上一级路径
        /// <summary>
        /// CollectUnitTables fills this list and the next two in step, one entry per unit, so the
        /// same index refers to the same unit in all three.
        /// </summary>
        private List<DataTable> boTableOut;     //查询的钢筋外部单信息
        private List<string> boPathOut;     //钢筋明细表排布
        private List<string> positionsOut;  //钢筋明细表参数
        /// <summary>
        /// Rows collected by SumRebarCount and FloorCollect. The caller sets a new empty table
        /// before each collection, because the first unit's table is copied in only while it has no
        /// rows.
        /// </summary>
        private DataTable dtAll;    //
        /// <summary>
        /// Rows of every unit collected by toExcelAll for the difference statistics.
        /// DifferenceStatistics replaces it and resets SumCount before each run.
        /// </summary>
        private DataTable SumTable; //
        /// <summary>
        /// Number of units added to SumTable so far. It gives each unit its letter label and stops
        /// the walk after 200.
        /// </summary>
        private int SumCount = 0;   //
        /// <summary>
        /// Sequence list built by TreeViewToExcel. NodeToTable adds one row per unit.
        /// </summary>
        private DataTable sequenceTable;   //
        /// <summary>
        /// Text of the floor node being collected. FloorCollect puts it in front of the labels it
        /// passes to WeightStatistics, and FloorStatistics joins it into StatisticsPosition.
        /// </summary>
        private string winText = "";
        /// <summary>
        /// Re-entry guard for tvwMY_AfterCheck. It is false while a check is being spread through
        /// the tree.
        /// </summary>
        private bool afterCheckEnabled = true;      //勾选事件是否可用

        /// <summary>
        /// Sets up look and behaviour and wires every handler. The eight images are added in pairs
        /// (normal, selected): 0/1 project, 2/3 sequence, 4/5 group, 6/7 unit. The code elsewhere
        /// picks an image as level * 2, or 6 for a unit, so this order must stay.
        /// </summary>
        public Tvw()
        {
            this.AllowDrop = true;                                //允许拖动
            this.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right; //与容器边界距离不变
            // Owner drawing is switched on, but tvwMY_DrawNode sets DrawDefault, so the system
            // still draws every node.
            this.DrawMode = TreeViewDrawMode.OwnerDrawAll;        //允许自行绘制节点
            this.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));//字体
            this.HideSelection = false;   //焦点离开树目录时是否不显示选择节点
            this.ItemHeight = 22;        //节点高度
            // A finished label edit goes to tvwMY_AfterLabelEdit, which renames the matching
            // folder or file.
            this.LabelEdit = true;        //编辑标签
            this.AfterCheck += new TreeViewEventHandler(this.tvwMY_AfterCheck);     //Check事件
            this.DrawNode += new DrawTreeNodeEventHandler(this.tvwMY_DrawNode);
            this.ItemDrag += new ItemDragEventHandler(this.tvwMY_ItemDrag);   //拖曳树节点
            this.DragDrop += new DragEventHandler(this.tvwMY_DragDrop);
            this.DragEnter += new DragEventHandler(this.tvwMY_DragEnter);
            this.MouseDown += new MouseEventHandler(this.tvwMY_MouseDown);
            this.AfterCollapse += new TreeViewEventHandler(this.tvwMY_AfterCollapse);
            this.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.tvwMY_NodeMouseClick);
            this.AfterLabelEdit += new NodeLabelEditEventHandler(this.tvwMY_AfterLabelEdit);
            tvwMenuStrip.ItemClicked += new ToolStripItemClickedEventHandler(this.tvwMY_MenuItemClicked);
            // The list is filled in the order the index comments give. Indexes, not keys, are used
            // everywhere else.
            this.ImageList = new ImageList();
            this.ImageList.Images.Add("sGCSJ", Properties.Resources.setultra);            //0往下的图标
            this.ImageList.Images.Add("sGCSJ1", Properties.Resources.set);                //1往下的图标
            this.ImageList.Images.Add("sTable0", Properties.Resources.table0);         //2
            this.ImageList.Images.Add("sTable1", Properties.Resources.table1);        //3
            this.ImageList.Images.Add("sLou0", Properties.Resources.lou0);            //4
            this.ImageList.Images.Add("sLou1", Properties.Resources.lou1);           //5
            this.ImageList.Images.Add("sZip0", Properties.Resources.zip0);                //6
            this.ImageList.Images.Add("sZip1", Properties.Resources.zip1);               //7
        }

        #region 方法
        /// <summary>
        /// 退出前刷新树形菜单
        /// </summary>
        public void RefreshTreeView()
        {
            // TreeViewInit clears and rebuilds every node, which loses the selection. The next
            // lines reopen the unit named by dgv1's FileTree and select its node again.
            TreeViewInit();
            string sNow = dgv1.e_Table.FileTree.Replace("\\》", "\\");     //替换路径同一目录下不能建立同一文件夹
            dgv1.Open(sNow);
            TreeNodeColor(sNow);
        }
        /// <summary>
        /// 树初始化
        /// </summary>
        private void TreeViewInit()
        {
            // A saved order list, in set or in set(testfiles), means the tree is built by
            // ToTreeView. Without one, the folders are scanned directly below.
            if (File.Exists(sFileTree) || File.Exists(Application.StartupPath + @"\set(testfiles)\FileTree"))
            {
                this.Nodes.Clear();
                ToTreeView();
                return;
            }
            // Each project folder becomes a level-0 node with images 0/1, and TvwTreeviewScan
            // fills in everything below it.
            DirectoryInfo localDirectoryInfo = new DirectoryInfo(sBookstructure);
            this.Nodes.Clear();
            foreach (DirectoryInfo item in localDirectoryInfo.GetDirectories())
            {
                TreeNode tvn = new TreeNode();
                tvn.Text = item.Name;
                // The node key is the path relative to the structure root.
                tvn.Name = item.FullName.Replace(sBookstructure, "");
                tvn.ToolTipText = item.Name;
                tvn.ImageIndex = 0;
                tvn.SelectedImageIndex = 1;
                this.Nodes.Add(tvn);
                TvwTreeviewScan(tvn, sBookstructure + tvn.Text);
            }
        }

        /// <summary>
        /// 树视图完成后，当前构件着色
        /// </summary>
        /// <param name="sName">当前树节点字符串</param>
        private void TreeNodeColor(string sName)
        {
            // Walks down from the root by splitting on '\'. The key at each step is the joined
            // path so far, e.g. for "A\B\C" it looks up "A", then "A\B", then "A\B\C". A key
            // ending in "》" is tried as a second choice. The deepest node found is selected. If
            // the root key is missing, nothing changes, and any exception is swallowed.
            try
            {
                string[] ary = sName.Split('\\');
                string key = ary[0];
                TreeNode node = Nodes[key];
                if (node == null) return;
                for (int i = 1; i < ary.Length; i++)
                {
                    key = key + "\\" + ary[i];
                    // Each key is looked up in the child collection, so a missing name leaves
                    // node unchanged instead of throwing.
                    if (node.Nodes[key] != null) node = node.Nodes[key];
                    else if (node.Nodes[key + "》"] != null) node = node.Nodes[key + "》"];
                }
                // If later parts had no match, the selection stops at the last node found.
                this.SelectedNode = node;
            }
            catch
            {
            }
        }

        /// <summary>
        /// 右击菜单初始化&生成
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_MouseDown(object sender, MouseEventArgs e)
        {
            // Only a right click on empty space is handled here; clicks on a node go to
            // tvwMY_NodeMouseClick. The menu offers only top-level additions. Clearing
            // SelectedNode makes the menu handler pass null to Adds, which creates the new folder
            // under the structure root.
            TreeNode node = new TreeNode();
            node = GetNodeAt(new Point(e.X, e.Y));
            if (node == null)
            {
                if (e.Button == MouseButtons.Right)
                {
                    tvwMenuStrip.Items.Clear();
                    string[] sItems = new string[] { "新增工程", "新增顺序", "新增分组" };
                    foreach (string s in sItems)
                    {
                        ToolStripMenuItem menuItem = new ToolStripMenuItem();
                        menuItem.Text = s;
                        tvwMenuStrip.Items.Add(menuItem);
                    }
                    tvwMenuStrip.Show(MousePosition.X, MousePosition.Y);
                    this.SelectedNode = null;
                }
            }
        }

        /// <summary>
        /// 鼠标点击树节点：打开构件单元，右击弹出菜单
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // The mouse position is read first, before the save prompt below may open a dialog,
            // and the menu is later shown at this point.
            int clickX = MousePosition.X;
            int clickY = MousePosition.Y;
            SelectedNode = e.Node;
            if (e.Node.Name.Contains(".UNIDATA"))     //用这个区分点击的是否是数据文件，文件夹下的结构文件UNIDB.UNIDATA也在其中
            {
                // FileTree is turned into a '\' path so it can be compared with the clicked node's
                // path. For example, "A_B_1" becomes "A\B\1", which equals sRoot for unit "1"
                // under "B" under "A", so clicking the open unit again does nothing.
                string sOld = dgv1.e_Table.FileTree.Replace("_", "\\");  //这个可检查是否保存
                sRoot = "";
                GetNodePath(this, e.Node);
                // A different unit was clicked. The user is asked to save only when there are
                // unsaved edits and the old unit file still exists. Then the old project and
                // sequence images are reset, the new ones are marked, and the clicked unit is
                // opened.
                if (sOld != sRoot)     //点击不是目前构件
                {
                    if (dgv1.isSave)
                    {
                        if (File.Exists(sBookstructure + sOld + ".UNIDATA"))   //看原建筑构件是否在初始目录中存在；新建文件在单击后保存会无目录返回错误
                        {
                            DialogResult rtn = MessageBox.Show(dgv1.e_Table.FileTree + "有修改, 是否要保存!", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                            if (rtn == DialogResult.Yes)
                            {
                                E_Table.Save(sBookstructure + sOld + ".UNIDATA", dgv1.e_Table, dgv1, "");
                            }
                        }
                    }
                    TreeNodeColor(sOld, sRoot);   //着色
                    dgv1.Open(sRoot);
                }
            }
            // The menu depends on depth: projects at level 0, sequences at level 1, then groups or
            // units at level 2 (told apart by ".UNIDATA" in the name), and units at level 3.
            if (e.Button == MouseButtons.Right)
            {
                tvwMenuStrip.Items.Clear();
                string[] sItems = null;
                if (e.Node.Level == 0) sItems = new string[] { "复制名称", "新增顺序", "新增分组", "新增栋号", "新增楼层", "粘贴节点", "删除节点", "打开文件夹", "重命名", "定位构件", "集合工程数量", "装饰处理" };
                else if (e.Node.Level == 1) sItems = new string[] { "复制名称", "新增顺序", "新增分组", "新增楼层", "打印预览", "打印选项", "打印构造图", "粘贴节点", "删除节点", "打开文件夹", "重命名", "集合顺序表", "顺序表转化", "剪切板编辑", "定位构件" };
                else if (e.Node.Level == 2)
                    if (e.Node.Name.Contains(".UNIDATA")) sItems = new string[] { "复制节点", "新增分组", "打印预览", "打印选项", "打印构造图", "粘贴节点", "删除节点", "打开文件夹", "重命名", "ToExcel", "插入张拉伸长值" };
                    else sItems = new string[] { "复制节点", "新增分组", "粘贴节点", "删除节点", "打开文件夹", "重命名" };
                else if (e.Node.Level == 3) sItems = new string[] { "复制节点", "重命名", "删除节点", "ToExcel", "插入张拉伸长值" };

                foreach (string s in sItems)
                {
                    if (s.Length > 1)
                    {
                        ToolStripMenuItem MenuItem0 = new ToolStripMenuItem();    //右击菜单添加子菜单
                        // Some entries get an icon. The text is what tvwMY_MenuItemClicked matches
                        // on, so renaming an entry here needs the same change there.
                        if (s == "复制节点") MenuItem0.Image = Properties.Resources.复制;
                        else if (s == "粘贴节点") MenuItem0.Image = Properties.Resources.粘贴;
                        else if (s == "删除节点") MenuItem0.Image = Properties.Resources.删除;
                        else if (s == "打开文件夹") MenuItem0.Image = Properties.Resources.打开文件夹;
                        else if (s == "新增栋号") MenuItem0.Image = Properties.Resources.新增栋号;
                        else if (s == "集合顺序表") MenuItem0.Image = Properties.Resources.统计;
                        else if (s == "打印构造图") MenuItem0.Image = Properties.Resources.打印预览;
                        MenuItem0.Text = s;
                        tvwMenuStrip.Items.Add(MenuItem0);
                    }
                }
                // Uses the position saved at the start of the handler.
                tvwMenuStrip.Show(clickX, clickY);
            }
        }

        /// <summary>
        /// 树合并
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_AfterCollapse(object sender, TreeViewEventArgs e)
        {
            // Resets a collapsed project or sequence to its closed image (0 or 2). Deeper nodes
            // keep their images, and NodeToTxt relies on level-2 images to tell groups from units.
            if (e.Node.Level == 0) e.Node.ImageIndex = 0;
            else if (e.Node.Level == 1) e.Node.ImageIndex = 2;
        }

        /// <summary>
        /// 节点重命名后，同步修改文件夹或文件名称
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_AfterLabelEdit(object sender, NodeLabelEditEventArgs e)
        {
            // A null Label means the text was left unchanged; an empty one is cancelled too. The
            // warning appears only if the node's own text is blank.
            if (e.Label == null || e.Label.Length == 0)
            {
                e.CancelEdit = true;
                if (e.Node.Text.Trim() == "") MessageBox.Show("名称不可为空！", "", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else
            {
                // The new text becomes a folder or file name, so path characters, the full-width
                // colon, brackets and the space are refused, and the edit is cancelled with a
                // message.
                if (e.Label.IndexOfAny(new char[] { '\\', '/', ':', '*', '?', '"', '>', '<', '|', '：', '[', ']', '{', '}', ' ' }) == -1)
                {
                    e.Node.EndEdit(false);
                    // sRoot is the node's current path from the root and sRoot0 its parent folder
                    // path. The move goes from the first to sRoot0 + the new label. For example,
                    // renaming "B" under "A" to "C" moves "A\B" to "A\C" under the structure root.
                    sRoot = "";
                    GetNodePath(this, e.Node);
                    sRoot0 = "";
                    GetParentPath(this, e.Node);
                    // newPath holds the new name in the same parent folder; sRoot0 already ends with '\'.
                    string newPath = sBookstructure + sRoot0 + e.Label;
                    if (e.Node.Name.Contains(".UNIDATA") == false)
                    {
                        // A name that is already taken cancels the edit, and the node keeps its
                        // old text.
                        if (!Directory.Exists(newPath))
                        {
                            Directory.Move(sBookstructure + sRoot, newPath);
                        }
                        else
                        {
                            MessageBox.Show("该名称已经存在，请采取其他名称", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.CancelEdit = true;
                        }
                    }
                    else
                    {
                        if (!File.Exists(newPath + ".UNIDATA"))
                        {
                            // The unit file is renamed, and the open table's FileTree is rebuilt
                            // with '_' separators. For example, sRoot0 "A\B\" and label "u2" give
                            // "A_B_u2". The table is then saved so the file stores its new name.
                            File.Move(sBookstructure + sRoot + ".UNIDATA", newPath + ".UNIDATA");
                            dgv1.e_Table.FileTree = sRoot0.Replace("\\", "_") + e.Label;   //直接复制目录会增加//，此处修正
                            dgv1.SetCommand("Save");
                        }
                        else
                        {
                            MessageBox.Show("该名称已经存在，请采取其他名称", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                            e.CancelEdit = true;
                        }
                    }
                }
                else
                {
                    e.CancelEdit = true;
                    MessageBox.Show("不要使用非法字符,路径名不能包含下列任何字符：\n \\ / : * ? \" <  > | ：[ ] { } ", "错误", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }
        /// <summary>
        /// 右击菜单项被点击后执行，根据返回文字来判断
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_MenuItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // Every action runs inside one try. Any exception is shown with the type and method
            // name, and the tree is left as the action left it.
            try
            {
                tvwMenuStrip.Close();
                if (e.ClickedItem.Text == "重命名")                 //重命名
                {
                    SelectedNode.BeginEdit();
                }
                else if (e.ClickedItem.Text == "显示勾选框")        //切换节点勾选框
                {
                    // Turns check boxes on or off and stores the state in Table.setup.Checks. The
                    // statistics and export routines read that flag to count only checked nodes.
                    if (CheckBoxes) CheckBoxes = false;
                    else CheckBoxes = true;
                    Table.setup.Checks = CheckBoxes;
                }
                else if (e.ClickedItem.Text == "打开文件夹")        //已有文件夹名称可打开
                {
                    OpenNodeFolder(SelectedNode);      //弹出文件夹
                }
                else if (e.ClickedItem.Text == "集合顺序表")        //保存树结构并刷新
                {
                    // Writes the current node order to the FileTree list, then rebuilds the tree
                    // from folders and that list.
                    SaveTreeList(0);
                    RefreshTreeView();
                }
                else if (e.ClickedItem.Text.Contains("新增"))       //加菜单
                {
                    // Every item whose text contains "新增" goes to Adds with that text; Adds works
                    // out the parent folder and node.
                    Adds(SelectedNode, e.ClickedItem.Text);
                }
                else if (e.ClickedItem.Text == "复制节点" || e.ClickedItem.Text == "复制名称")         //复制节点
                {
                    // Both copy items record the same buffer; nothing is copied on disk until a
                    // paste.
                    CopyNode(SelectedNode);
                }
                else if (e.ClickedItem.Text == "粘贴节点" && sCopy[1] != "")    //粘贴节点，如果没有复制节点此项不可用
                {
                    // Skipped while sCopy[1] is empty, which is true at start and after each
                    // paste.
                    PasteNode(SelectedNode);
                }
                else if (e.ClickedItem.Text == "删除节点")        //删除节点
                {
                    // After the removal, the node that is selected now is checked. If its path has
                    // a unit file, that unit is opened; otherwise the grid is emptied, disabled
                    // and marked as deleted.
                    DeleteNode(SelectedNode);           //删除文件夹
                    sRoot = "";
                    if (SelectedNode != null)
                    {
                        GetNodePath(this, SelectedNode);
                        if (!File.Exists(sBookstructure + sRoot + ".UNIDATA"))
                        {
                            dgv1.Rows.Clear();
                            dgv1.Enabled = false;
                            // A FileTree starting with '^' marks the grid as emptied after a
                            // delete; CollectUnitTables refuses to export a unit whose UniqueID starts with
                            // '^'.
                            dgv1.e_Table.FileTree = "^cc*删除文件夹后返回::清空此中数据://请重新选择构件单元cc";
                            dgv1.SetCommand("Save");
                        }
                        else
                        {
                            dgv1.Open(sRoot);
                        }
                    }
                }
                else if (e.ClickedItem.Text == "集合工程数量" || e.ClickedItem.Text == "打印统计汇总")        //钢筋统计
                {
                    httshow = true;
                    Table.setup.lisTJSM = new List<StatisticsExplain>();
                    string s = e.ClickedItem.Text.Substring(0, 2);
                    if (SelectedNode.Level == 0)  //level=0在最顶端
                        ProjectStatistics(s);
                    else if (SelectedNode.Level == 1)
                        FloorStatistics(s, "楼层");
                    else if (SelectedNode.Level == 2)
                        FloorStatistics(s, "栋号");
                }
                else if (e.ClickedItem.Text == "ToExcel")
                {
                    // Collects the units next to the selected node into SumTable and hands them to
                    // dgv2 for export.
                    DifferenceStatistics(SelectedNode.Level);
                }
                else if (e.ClickedItem.Text == "打印选项")
                {
                    using (PrintSetupForm f = new PrintSetupForm()) f.ShowDialog();
                }
                else if (e.ClickedItem.Text == "打印预览")
                {
                    new Print_GJTable().PrintDialog();
                }
                else if (e.ClickedItem.Text == "打印构造图")
                {
                    dgv1.SetCommand("打印构造图");
                }
                else if (e.ClickedItem.Text == "顺序表转化")
                {
                    TreeViewToExcel();
                }
                else if (e.ClickedItem.Text == "钢筋求和")        //钢筋求和
                {
                    // Builds the rebar sum grid without showing it (httshow is false), then
                    // exports that grid. The list holds the grid itself, not a DataTable.
                    Table.setup.lisTJSM = new List<StatisticsExplain>();
                    httshow = false;
                    FloorStatistics("钢筋求和", SelectedNode.Level == 2 ? "栋号" : "楼层");
                    ArrayList COLdgvs = new ArrayList();
                    COLdgvs.Add(statisticsGrid);    //不是datatable而是datagridview
                    ToExcel(null, COLdgvs);
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + MethodBase.GetCurrentMethod().Name);
            }
        }


        /// <summary>
        /// 右键菜单中，已有文件夹双击名称打开
        /// </summary>
        /// <param name="SelectedNode"></param>
        private void OpenNodeFolder(TreeNode SelectedNode)
        {
            // A unit node opens its parent's folder. If there is no node, or its folder does not
            // exist, the structure root opens instead.
            string str = "";
            if (SelectedNode != null)
            {
                if (SelectedNode.Name.Contains(".UNIDATA")) SelectedNode = SelectedNode.Parent;
                sRoot = "";
                GetNodePath(this, SelectedNode);
                str = sBookstructure + sRoot;
            }
            if (str == "" || !Directory.Exists(str)) Process.Start(sBookstructure);
            else Process.Start(str);
        }

        /// <summary>
        /// 删除节点
        /// </summary>
        /// <param name="SelectedNode"></param>
        private void DeleteNode(TreeNode SelectedNode)
        {
            // Asks first. The file or folder goes to the recycle bin, and the node is removed only
            // after that call returns.
            DialogResult result = MessageBox.Show("确认删除项目" + SelectedNode.Text + "吗？", "", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
            if (result == DialogResult.OK)
            {
                sRoot = "";                //删除当前节点文件夹
                GetNodePath(this, SelectedNode);
                // Guards against an empty path, which would target the structure root itself.
                if (sRoot.Length == 0) return;
                if (SelectedNode.Name.Contains(".UNIDATA"))
                {
                    FileSystem.DeleteFile(sBookstructure + sRoot + ".UNIDATA", UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                }
                else
                {
                    FileSystem.DeleteDirectory(sBookstructure + sRoot, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin);
                }
                SelectedNode.Remove();
            }
        }
        /// <summary>
        /// 新增节点功能：工程，顺序，分组等
        /// </summary>
        /// <param name="SelectedNode">选择树节点</param>
        /// <param name="itemText">菜单点击的文字内容</param>
        /// <param name="root">生成文件夹的父目录</param>
        /// <param name="imgint">图标编号</param>
        private void AddNewNode(TreeNode SelectedNode, string itemText, string root, int imgint)
        {
            // The folder and node name is the menu text plus the next free number. Under C5BIM two
            // of the texts are swapped for other words first.
            string sname = itemText;     //菜单新建名称填充名为默认值
            if (Start.set.ProgramName == "C5BIM")       //现浇钢筋系统修改中文
            {
                if (itemText == "新增顺序") sname = "新增区域";     //修正“中文”含义
                else if (itemText == "新增分组") sname = "新增部位";
            }
            // For example, if "新增分组1" and "新增分组2" exist under root, number is 3. The folder is
            // created before the node, and the node's Name holds that full path.
            int number = GetFolderIndex(root + sname);     //不与已有文件夹重复的自然数
            string name = root + sname + number.ToString();
            Directory.CreateDirectory(name);
            TreeNode node = new TreeNode();
            node.Text = sname + number.ToString();               //新生成树形菜单名称，
            node.Name = name;
            node.ImageIndex = imgint;
            node.SelectedImageIndex = imgint + 1;
            // A new project is added at the top and gets a first sequence at once through Adds,
            // which comes back here with "新增顺序".
            if (itemText == "新增工程")
            {
                Nodes.Add(node);
                Adds(node, "新增顺序");
            }
            else if (itemText == "新增顺序")
            {
                // If the open unit's FileTree has at least two parts split by '》', the folder
                // set\<part0>\<part1>》0 is copied into the new sequence as "》0". Then the user
                // picks: Yes adds the node and a first group under it; No adds it with unit files
                // through TvwTreeviewAdd.
                string[] tString = dgv1.e_Table.FileTree.Split(new char[] { '》' });
                if (tString.Length > 1)        //复制之前构件信息
                {
                    string oldpath = Application.StartupPath + @"\set\" + tString[0] + @"\" + tString[1] + "》0";
                    if (Directory.Exists(oldpath))
                    {
                        Directory.CreateDirectory(name + "\\》0");
                        Dgv.CopyDirectory(oldpath, name + "\\》0", "");
                    }
                }
                DialogResult rtn = MessageBox.Show("是否为当前构件分配正式区域?", "", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (rtn == DialogResult.Yes)
                {
                    (SelectedNode == null ? Nodes : SelectedNode.Nodes).Add(node);
                    this.SelectedNode = node;         //新选中树节点设置为新区域
                    Adds(node, "新增分组");
                }
                else TvwTreeviewAdd(SelectedNode, node);
            }
            else
            {
                TvwTreeviewAdd(SelectedNode, node);          //树中增加节点
            }
        }
        /// <summary>
        /// 树中增加节点
        /// </summary>
        /// <param name="SelectedNode">原有节点</param>
        /// <param name="node">期望添加节点</param>
        private void TvwTreeviewAdd(TreeNode SelectedNode, TreeNode node)
        {
            // Unsaved edits are offered for saving first, because the unit tables created below go
            // through dgv1.
            string sPath;
            if (dgv1.isSave)    //如果数据有变化，新节点添加前需要保存，否则当前数据会自动添加到新增节点下面
            {
                DialogResult rtn0 = MessageBox.Show(dgv1.e_Table.FileTree + "有修改, 是否要保存?", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (rtn0 == DialogResult.Yes) E_Table.Save(sBookstructure + dgv1.e_Table.FileTree.Replace("_", "\\") + ".UNIDATA", dgv1.e_Table, dgv1, "");
            }
            (SelectedNode == null ? Nodes : SelectedNode.Nodes).Add(node);
            // sPath prefixes the unit file with the names of the new node and all its ancestors.
            sRoot = "";
            GetNodePath(this, node);
            // The prefix for unit names is the node path with '\' turned into '_' plus a trailing
            // '_'. For example, "A\S1" gives "A_S1_".
            sPath = sRoot.Replace("\\", "_") + "_";    //加入文件名称
            // Outside C5BIM, with CreateTables on, five child unit nodes are added: four "》0" ones
            // built from templates 1 to 4, then "》1", which becomes the selection. Otherwise a
            // single "》0" unit is added and selected.
            if (Start.set.ProgramName != "C5BIM" && Table.setup.CreateTables)
            {         //C5BIM上不需要即时生成构件单元，其他情况新增项时直接生成构件单元
                AddUnitNode(node, sPath, "》0", "/1.UNIDB", false);
                AddUnitNode(node, sPath, "》0", "/2.UNIDB", false);
                AddUnitNode(node, sPath, "》0", "/3.UNIDB", false);
                AddUnitNode(node, sPath, "》0", "/4.UNIDB", false);
                AddUnitNode(node, sPath, "》1", "/1.UNIDB", true);
            }
            else AddUnitNode(node, sPath, "》0", "", true);
        }

        /// <summary>
        /// 在已有分组下新增一个构件单元
        /// </summary>
        /// <param name="SelectedNode"></param>
        /// <param name="itemText"></param>
        private void AddGroupUnit(TreeNode SelectedNode, string itemText)
        {
            // Acts only for "新增分组" at level 1 or deeper. sRoot is not cleared here; Adds clears it
            // before calling, and this method depends on that.
            int iLevel = SelectedNode.Level;
            if (itemText == "新增分组" && !(iLevel < 1))          //树层级不小于1,当前树项目目录下新增楼层，不添加脱节表
            {
                if (dgv1.isSave)    //如果数据有变化，新节点添加前需要保存，否则当前数据会自动添加到新增节点下面
                {
                    DialogResult rtn0 = MessageBox.Show(dgv1.e_Table.FileTree + "有修改, 是否要保存!", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if (rtn0 == DialogResult.Yes) E_Table.Save(sBookstructure + dgv1.e_Table.FileTree.Replace("_", "\\") + ".UNIDATA", dgv1.e_Table, dgv1, "");
                }
                if (SelectedNode.Name.Contains(".UNIDATA")) SelectedNode = SelectedNode.Parent;
                // A unit node is first replaced by its folder, so the new unit goes next to it.
                GetNodePath(this, SelectedNode);
                string root = sRoot + @"\";     //加入文件夹名称
                // The next free unit number; for example, with "》1.UNIDATA" present, this returns 2.
                string sPath0 = "》" + GetFileIndex(sBookstructure + root + "》").ToString();
                // For example, root "A\S1\" and sPath0 "》2" ask dgv1 for table "A\S1\》2", and the
                // new node becomes the selection.
                AddUnitNode(SelectedNode, root, sPath0, "", true);        //仅有一个构件单元
            }
        }
        /// <summary>
        /// 生成新增节点之下的构件单元
        /// </summary>
        /// <param name="SelectedNode">新增节点</param>
        /// <param name="root">父节点名称特征</param>
        /// <param name="sTbNo">构件单元名称</param>
        /// <param name="sTable">数据表范表路径</param>
        /// <param name="xzcdt">新节点是否成为选中节点</param>
        private void AddUnitNode(TreeNode SelectedNode, string root, string sTbNo, string sTable, bool xzcdt = true)
        {
            // The table is created through dgv1. The node's Name is read back from dgv1's FileTree
            // right after, with '_' turned into '\' and ".UNIDATA' added, which gives a full file
            // path; the node text is sTbNo.
            dgv1.AddTable(root + sTbNo, sTable);       //生成项目钢筋设定表
            TreeNode node = new TreeNode();
            node.Text = sTbNo;
            node.Name = sBookstructure + dgv1.e_Table.FileTree.Replace("_", "\\") + ".UNIDATA";
            node.ImageIndex = 6;
            node.SelectedImageIndex = 7;
            SelectedNode.Nodes.Add(node);
            if (xzcdt) this.SelectedNode = node;      //新节点将成为选中节点
        }

        /// <summary>
        /// 求不与已有文件夹重复的最小自然数
        /// </summary>
        /// <param name="pathPrefix"></param>
        /// <returns></returns>
        private int GetFolderIndex(string pathPrefix)
        {
            // Counts up from 1 until no folder with that suffix exists. For example, with "X1" and
            // "X2" present, "X" returns 3. The result is the first gap, not the largest number
            // plus one.
            int k1 = 0;
            string strPath = "";
            do
            {
                k1++;
                strPath = pathPrefix + k1.ToString();
            } while (Directory.Exists(strPath));
            return k1;
        }
        /// <summary>
        /// 求不与已有文件重复的最小自然数
        /// </summary>
        /// <param name="pathPrefix"></param>
        /// <returns></returns>
        private int GetFileIndex(string pathPrefix)
        {
            // Same search for unit files: with "》1.UNIDATA" present and "》2.UNIDATA" missing,
            // "…\》" returns 2.
            int k1 = 0;
            string strPath = "";
            do
            {
                k1++;
                strPath = pathPrefix + k1.ToString() + ".UNIDATA";
            } while (File.Exists(strPath));
            return k1;
        }

        /// <summary>
        /// 树形菜单右键点击新增节点
        /// </summary>
        /// <param name="itemText">菜单名称</param>
        public void FormAdds(string itemText)
        {
            // Entry point used from outside the tree. It moves the target to the right level
            // before calling Adds: "新增栋号" goes to the project; other items create a sequence first
            // when the target is a project.
            if (itemText == "新增工程")
            {
                Adds(null, itemText);
            }
            else
            {
                TreeNode node = SelectedNode;
                if (node == null)
                {
                    // With nothing selected, a sequence is created, and SelectedNode is read back.
                    // The creation path leaves it on the new sequence or on its new unit.
                    Adds(null, "新增顺序");    //自动生成1个新的构件顺序
                    node = SelectedNode;
                }
                int iLevel = node.Level;
                // Climbs to the level-0 ancestor, however deep the selection is, up to level 3.
                if (itemText == "新增栋号")
                {
                    if (iLevel == 3) node = node.Parent.Parent.Parent;
                    else if (iLevel == 2) node = node.Parent.Parent;
                    else if (iLevel == 1) node = node.Parent;
                }
                else
                {
                    // A project was selected, so a sequence is made first and the work goes on
                    // from the new selection.
                    if (iLevel == 0)
                    {
                        Adds(node, "新增顺序");      //自动生成1个新的构件顺序
                        node = SelectedNode;
                        iLevel = node.Level;
                    }
                    // A group goes under a level-1 node: one or two steps up from levels 2 and 3.
                    if (itemText == "新增分组")
                    {
                        if (iLevel == 3) node = node.Parent.Parent;
                        else if (iLevel == 2) node = node.Parent;
                    }
                    else if (itemText == "新增楼层")
                    {
                        if (iLevel == 3 || node.Name.Contains(".UNIDATA")) node = node.Parent;
                    }
                }
                Adds(node, itemText);
            }
        }
        /// <summary>
        /// 树形菜单右键点击新增节点
        /// </summary>
        /// <param name="SelectedNode">选择树节点</param>
        /// <param name="itemText">菜单名称</param>
        public void Adds(TreeNode SelectedNode, string itemText)
        {
            // root starts at the structure folder and gets the parent's relative path added.
            // imgint picks the image pair: 0 project, 2 sequence, 4 group.
            string root = sBookstructure;
            int imgint = 0;
            if (SelectedNode == null || itemText == "新增工程")      //复制当前构件单元属性，生成新顺序
            {
                AddNewNode(SelectedNode, itemText, root, imgint);
                return;
            }
            // Cleared because GetNodePath below, and in AddGroupUnit, prepends to it.
            sRoot = "";
            int iLevel = SelectedNode.Level;
            if (itemText == "新增分组" && !(iLevel < 1))          //树层级不小于1,当前树项目目录下新增楼层，不添加脱节表
            {
                AddGroupUnit(SelectedNode, itemText);
                return;
            }

            // A sequence goes under a project: a level-1 selection moves to its parent, and the
            // path is the project's text alone.
            if (itemText == "新增顺序")
            {
                if (iLevel == 1)        //位于分组位置(level=1)，则向上移动一层
                {
                    SelectedNode = SelectedNode.Parent;
                }
                root = root + SelectedNode.Text + "\\";     //加入工程路径
                imgint = 2;
            }
            else if (itemText == "新增分组")
            {
                if (iLevel == 2) SelectedNode = SelectedNode.Parent;
                GetNodePath(this, SelectedNode);     //获取节点的文件夹路径
                root = root + sRoot + @"\";     //加入工程路径
                imgint = 4;
            }
            else
            {
                // Other items, such as floors or buildings, create their folder inside the
                // selected node's folder.
                GetNodePath(this, SelectedNode);
                root = root + sRoot + @"\";
            }
            AddNewNode(SelectedNode, itemText, root, imgint);
        }
        /// <summary>
        /// 复制
        /// </summary>
        /// <param name="SelectedNode">选中的节点</param>
        private void CopyNode(TreeNode SelectedNode)
        {
            // Only records the source; the disk copy happens in PasteNode.
            sRoot = "";                //复制文件夹
            GetNodePath(this, SelectedNode);
            sCopy[0] = SelectedNode.Level.ToString() ?? "";
            sCopy[1] = sBookstructure + sRoot;
            sCopy[2] = SelectedNode.Text;
            // A file with the node's path plus ".UNIDATA" marks a unit; otherwise the node counts
            // as a folder.
            sCopy[3] = File.Exists(sCopy[1] + ".UNIDATA") ? ".UNIDATA" : "";
            // Unsaved edits are written first, so a copied unit file on disk holds the latest
            // data.
            if (dgv1.isSave)    //如果有修改先保存
            {
                E_Table.Save(sBookstructure + dgv1.e_Table.FileTree.Replace("_", "\\") + ".UNIDATA", dgv1.e_Table, dgv1, "");
                dgv1.isSave = false;
            }
        }

        /// <summary>
        /// 粘贴
        /// </summary>
        /// <param name="SelectedNode"></param>
        private void PasteNode(TreeNode SelectedNode)
        {
            // The copied node may be pasted at its own level (next to the target) or one level
            // deeper (inside the target). For example, a level-2 copy fits a level-1 or level-2
            // target, but not level 0 or 3.
            int iLevel = SelectedNode.Level;
            int ilevelSave = Dgv.TextToInt(sCopy[0]);        //sCopy没有赋值,sCopy[0]=""，可在复制中解决
            if (ilevelSave < iLevel || ilevelSave > iLevel + 1) { MessageBox.Show("级别不对"); return; }
            string newName = "";                  //新名称
            string sToPath = "";                 //粘贴目标路径
            sRoot = "";
            // For a folder, the destination is the target's parent when the levels match, or the
            // target itself when it is one level higher. For example, sRoot "A\S1" becomes "A\" or
            // "A\S1\".
            if (sCopy[3] == "")                 //复制的sCopy[3]是空，为文件夹节点；进行文件操作
            {
                GetNodePath(this, SelectedNode);
                if (ilevelSave == iLevel)
                {
                    int ind = sRoot.LastIndexOf("\\");
                    sRoot = sRoot.Substring(0, ind + 1);
                }
                else sRoot += @"\";
                // A "（复制）" suffix is always added at least once, then again while the name is
                // taken: "B" becomes "B（复制）", then "B（复制）（复制）".
                newName = GetNewFolderName(sBookstructure + sRoot, sCopy[2]);         //检验文件夹存在，得到目标文件夹名称
                sToPath = sBookstructure + sRoot + newName;
                Dgv.CopyDirectory(sCopy[1], sToPath, "");   //sCopy[1]复制的文件夹绝对路径
            }
            else                               //复制的sCopy[3]不是空，为.UNIDATA文件(构件单元)
            {
                // Units are not pasted at project level. A unit target is replaced by its folder,
                // and the file is copied there under a new name.
                if (iLevel < 1) return;        //不可粘贴到层级0，level=1为楼层或分区，0为工程
                if (SelectedNode.Name.Contains(".UNIDATA"))
                {
                    SelectedNode = SelectedNode.Parent;
                }
                GetNodePath(this, SelectedNode);
                newName = GetNewFileName(sBookstructure + sRoot + @"\", sCopy[2], sCopy[3]);
                sToPath = sBookstructure + sRoot + @"\" + newName + sCopy[3];    //目标路径
                File.Copy(sCopy[1] + sCopy[3], sToPath);       //sCopy[1]复制的文件夹绝对路径,复制=>粘贴
            }
            TreeNode newNode = new TreeNode();      //粘贴后树加节点
            newNode.Text = newName;
            newNode.Name = sToPath;
            // The image pair follows the target's level; units use pair 6/7 (3 * 2).
            int iCol = SelectedNode.Level;      //节点图片编号
            if (sCopy[3] != "") iCol = 3;
            newNode.ImageIndex = iCol * 2;
            newNode.SelectedImageIndex = iCol * 2 + 1;
            // A same-level folder paste attaches the new node to the target's parent, or keeps a
            // level-0 target as it is.
            if (sCopy[0] != "" & sCopy[3] == "" & ilevelSave == iLevel) SelectedNode = SelectedNode.Level == 0 ? SelectedNode : SelectedNode.Parent;  //文件操作且不是复制的顶层级；粘贴到树父级
            // A copied project goes back to the top level.
            if (sCopy[0] == "0") Nodes.Add(newNode);     //先加到顶层级
            else SelectedNode.Nodes.Add(newNode);       //加入父tree
            if (sCopy[3] == "")                    //不是末端构件，向下級別扫描
            {
                TvwTreeviewScan(newNode, sToPath);
            }
            // Clearing the path disables paste until the next copy.
            sCopy[1] = "";
        }

        /// <summary>
        /// 获取目标不重复的新名称
        /// </summary>
        /// <param name="path">根目录</param>
        /// <param name="sName">文件夹名称</param>
        /// <returns></returns>
        private string GetNewFolderName(string path, string sName)
        {
            // Keeps appending "（复制）" until no folder of that name exists under path.
            do
            {
                sName += "（复制）";
            } while (Directory.Exists(path + sName));
            return sName;
        }
        /// <summary>
        /// 获取目标不重复的新名称
        /// </summary>
        /// <param name="path"></param>
        /// <param name="sName"></param>
        /// <param name="ext"></param>
        /// <returns></returns>
        private string GetNewFileName(string path, string sName, string ext)
        {
            // Same rule for unit files, testing name + extension.
            do
            {
                sName += "（复制）";
            } while (File.Exists(path + sName + ext));
            return sName;
        }

        /// <summary>
        /// 树节点遍历(含文件夹)
        /// </summary>
        /// <param name="parentNode">根节点</param>
        /// <param name="path">根节点路径</param>
        /// <returns></returns>
        private bool TvwTreeviewScan(TreeNode parentNode, string path)
        {
            // Returns false for a missing folder or one with neither subfolders nor unit files;
            // otherwise it fills parentNode and returns true.
            if (!Directory.Exists(path))
            {
                return false;
            }
            DirectoryInfo localDirectoryInfo = new DirectoryInfo(path);
            // Subfolders are added before unit files, so units come after folders among a node's
            // children.
            if (localDirectoryInfo.GetDirectories().Length + localDirectoryInfo.GetFiles("*.UNIDATA").Length == 0)
            {
                return false;
            }
            int iLevel = parentNode.Level;
            int Index = -1;
            // Each child folder gets a Name relative to the structure root and images 2L+2 / 2L+3
            // for a parent at level L. For example, children of a project (L = 0) get 2/3.
            foreach (DirectoryInfo item in localDirectoryInfo.GetDirectories())
            {
                Index++;
                TreeNode tvn = new TreeNode();
                tvn.Text = item.Name;
                tvn.Name = item.FullName.Replace(sBookstructure, "");
                tvn.ToolTipText = item.Name;
                tvn.ImageIndex = iLevel * 2 + 2;
                tvn.SelectedImageIndex = iLevel * 2 + 3;
                parentNode.Nodes.Add(tvn);
                // Index points to tvn, because parentNode starts with no children in every call
                // made here.
                TvwTreeviewScan(parentNode.Nodes[Index], path + @"\" + item.Name);
            }
            foreach (FileInfo item in localDirectoryInfo.GetFiles("*.UNIDATA"))   //搜索文件夹下有构件文件(.UNIDATA)的文件
            {
                if (item.Name.ToLower().EndsWith(".unidata"))
                {
                    TreeNode node = new TreeNode();
                    // Cuts off the eight characters of ".UNIDATA" to get the node text.
                    node.Text = item.Name.Substring(0, item.Name.Length - 8);
                    node.Name = item.FullName.Replace(sBookstructure, "");
                    node.ToolTipText = node.Text;
                    node.Expand();
                    node.ImageIndex = 6;
                    node.SelectedImageIndex = 7;
                    parentNode.Nodes.Add(node);
                }
            }
            return true;
        }

        /// <summary>
        /// 节点着色
        /// </summary>
        /// <param name="oldPath">节点名称</param>
        /// <param name="newPath">得到新名称</param>
        private void TreeNodeColor(string oldPath, string newPath)
        {
            string[] oldParts = oldPath.Split(new char[] { '\\' });
            int[] aint = new int[oldParts.Length];
            string[] newParts = newPath.Split(new char[] { '\\' });
            int[] bint = new int[newParts.Length];

            try
            {
                // Stops before the last part, so an old path with a single part changes nothing.
                // Errors in this half are swallowed.
                for (int i = 0; i < oldParts.Length - 1; i++)
                {
                    if (i == 0)
                    {
                        aint[i] = -1;
                        //遍历所有树，找到对应行
                        for (int j = 0; j < Nodes.Count; j++)
                        {
                            if (Nodes[j].Text == oldParts[i])
                            {
                                Nodes[j].ImageIndex = 0;
                                aint[i] = j;
                                break;
                            }
                        }
                    }
                    else if (i == 1 && aint[0] > -1)
                    {
                        aint[i] = -1;
                        for (int j = 0; j < Nodes[aint[0]].Nodes.Count; j++)     //能包含下级节点的树个数
                        {
                            if (Nodes[aint[0]].Nodes[j].Text == oldParts[i])
                            {
                                Nodes[aint[0]].Nodes[j].ImageIndex = 2;
                                aint[i] = j;
                                break;
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            // The new path is walked over all its parts, but only parts 0 and 1 lead to a change.
            for (int i = 0; i < newParts.Length; i++)
            {
                if (i == 0)
                {
                    //遍历所有树，找到对应行
                    for (int j = 0; j < Nodes.Count; j++)
                    {
                        if (Nodes[j].Text == newParts[i])
                        {
                            Nodes[j].ImageIndex = 1;
                            bint[i] = j;
                            break;
                        }
                    }
                }
                else if (i == 1 && bint[0] > -1)
                {
                    for (int j = 0; j < Nodes[bint[0]].Nodes.Count; j++)
                    {
                        if (Nodes[bint[0]].Nodes[j].Text == newParts[i])
                        {
                            Nodes[bint[0]].Nodes[j].ImageIndex = 3;
                            bint[i] = j;
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 节点向上查找，得到含本节点的完整路径
        /// </summary>
        /// <param name="treeview"></param>
        /// <param name="CbxS"></param>
        private void GetNodePath(TreeView treeview, TreeNode node)
        {
            // Prepends this node's text, then recurses to the parent. For example, node "C" under
            // "B" under "A" gives "A\B\C" when sRoot started empty.
            TreeNode parent = new TreeNode();
            parent = node.Parent;
            if (parent == null)
            {
                sRoot = sRoot.Insert(0, node.Text);
            }
            else
            {
                sRoot = sRoot.Insert(0, @"\" + node.Text);
                GetNodePath(treeview, parent);
            }

        }
        /// <summary>
        /// 节点向上查找，得到父节点路径
        /// </summary>
        /// <param name="treeview"></param>
        /// <param name="node"></param>
        private void GetParentPath(TreeView treeview, TreeNode node)
        {
            // Prepends each ancestor's text with a trailing '\'. For node "C" under "B" under "A",
            // it gives "A\B\"; a root node leaves sRoot0 unchanged.
            TreeNode parent = new TreeNode();
            parent = node.Parent;
            if (parent != null)
            {
                sRoot0 = sRoot0.Insert(0, parent.Text + @"\");
                GetParentPath(treeview, parent);
            }
        }

        /// <summary>
        /// 主程钢筋数量统计
        /// </summary>
        /// <param name="dgvGJ">当前构件表格</param>
        /// <param name="arrL">钢筋定制顺序</param>
        public void ToExcel(DgvGJ dgvGJ, ArrayList arrL)
        {
            // Chooses the export columns from the grid's column settings, then builds the rebar
            // list workbook from one grid, from the selected node's units, or from each checked
            // sibling in turn.
            List<string> colHeadName = new List<string>();
            List<string> colName = new List<string>();
            List<int> colWidth = new List<int>();
            List<ColumnProp> dc = DgvGJ.columnProps.OrderBy(f => f.DisplayIndex).ToList();   //DisplayIndex:获取或设置DataGridViewColumn所显示的顺序
            foreach (ColumnProp col in dc)
            {
                // Only columns with Visible 1 or 3, plus the bar number, are exported, in display
                // order; two note columns are added after WGSX.
                if (col.Visible == 1 || col.Visible == 3 || col.Name == "Buzzhu")
                {
                    colName.Add(col.Name);
                    colHeadName.Add(dgv1.Columns[col.Name].HeaderText);
                    colWidth.Add(col.Width);
                }
                if (col.Name == "WGSX")
                {
                    colName.Add("JFA2");
                    colHeadName.Add("备注");
                    colWidth.Add(500);
                    colName.Add("JFA3");
                    colHeadName.Add("备注");
                    colWidth.Add(200);
                }
            }
            // In check mode with no grid, one workbook call is made per checked sibling of the
            // selection, or per checked project when the selection is at the top. The three lists
            // are reset before each call.
            EJ_NPOI ej0 = new EJ_NPOI();
            if (dgvGJ == null && Table.setup.Checks)       //勾选模式，按勾选节点逐个生成
            {
                TreeNodeCollection NodeS = SelectedNode.Parent?.Nodes ?? Nodes;
                foreach (TreeNode Node0 in NodeS)
                {
                    if (Node0.Checked)
                    {
                        boTableOut = new List<DataTable>();
                        boPathOut = new List<string>();
                        positionsOut = new List<string>();
                        CollectUnitTables(Node0);
                        ej0.gangjinmingxibiao(boTableOut, boPathOut, colName, colHeadName, colWidth, arrL, positionsOut);   //添加钢筋表
                    }
                }
            }
            else        //传来数据表在dgvGJ中，或选中树节点
            {
                // Otherwise a single call covers either the given grid's table or every unit under
                // the selected node.
                boTableOut = new List<DataTable>();
                boPathOut = new List<string>();
                positionsOut = new List<string>();
                if (dgvGJ != null)
                {
                    positionsOut.Add("构件名称: " + dgvGJ.e_Table.UniqueID + "　　图集号: " + dgvGJ.e_Table.TableOrderID + "　　同类构件数量: " + dgvGJ.e_Table.SameCount + "　　钢筋规范: " + Table.setup.GJFHExplain);
                    boTableOut.Add(dgvGJ.e_Table.dt);
                    // The label turns both '_' and '\' into '》', the same form CollectUnitTables
                    // uses.
                    boPathOut.Add(dgvGJ.e_Table.FileTree.Replace("_", "》").Replace("\\", "》"));
                }
                else
                {   //获取所有构件信息
                    CollectUnitTables(SelectedNode);
                }
                if (boTableOut.Count > 0) ej0.gangjinmingxibiao(boTableOut, boPathOut, colName, colHeadName, colWidth, arrL, positionsOut);   //添加钢筋表
            }
        }
        /// <summary>
        /// 收集节点下构件单元的钢筋表
        /// </summary>
        private void CollectUnitTables(TreeNode Node0)
        {
            // Depth-first walk. In check mode only checked children are entered. Folders recurse,
            // and units add one entry to each of the three lists.
            for (int i = 0; i < Node0.Nodes.Count; i++)
            {
                if (!Table.setup.Checks || Node0.Nodes[i].Checked)   //Checks 是否 生成单元可勾选
                {
                    if (Node0.Nodes[i].Name.Contains(".UNIDATA"))
                    {
                        sRoot = "";
                        GetNodePath(this, Node0.Nodes[i]);
                        // The unit is read from the path of the node just walked, so sRoot is
                        // reset before GetNodePath.
                        E_Table ET1 = E_Table.Read(sBookstructure + sRoot + ".UNIDATA", "钢筋统计转Excel出错", null);
                        if (ET1.dt != null)
                        {
                            if (ET1.UniqueID.StartsWith("^"))
                            {
                                MessageBox.Show("该构件有数据删除错误,请重新选择构件单元", "操作提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                // Leaves only this call; callers higher up in the recursion go on
                                // with their next children.
                                return;
                            }
                            boTableOut.Add(ET1.dt);
                            boPathOut.Add(sRoot.Replace("\\", "》"));
                            string description = @"构件名称: " + ET1.UniqueID;
                            description = description + @"　　图集号: " + ET1.TableOrderID;
                            description = description + @"　　同类构件数量: " + ET1.SameCount;
                            description = description + @"　　钢筋规范: " + Table.setup.GJFHExplain;
                            positionsOut.Add(description);
                        }
                    }
                    else CollectUnitTables(Node0.Nodes[i]);
                }
            }
        }

        /// <summary>
        /// 结构树形式转化成表
        /// </summary>
        public void TreeViewToExcel()
        {
            // Climbs at most four times to reach the project node, since nodes sit at levels 0 to
            // 3.
            TreeNode Node0 = SelectedNode;
            for (int i = 0; i < 4; i++)   //根据所选节点不同，找到层级为0的节点,
            {
                if (Node0.Parent != null)
                {
                    Node0 = Node0.Parent;
                }
            }
            if (Node0.Nodes.Count > 0)
            {
                // Nine columns, in the order of colName below. NodeToTable fills columns 0 to 6.
                sequenceTable = new DataTable();
                sequenceTable.Columns.Add("SNO", Type.GetType("System.Int32"));
                sequenceTable.Columns.Add("Unit", Type.GetType("System.String"));
                sequenceTable.Columns.Add("Strength", Type.GetType("System.String"));
                sequenceTable.Columns.Add("Member", Type.GetType("System.String"));
                sequenceTable.Columns.Add("DrawGroups", Type.GetType("System.String"));
                sequenceTable.Columns.Add("Remind", Type.GetType("System.String"));
                sequenceTable.Columns.Add("PrintCount", Type.GetType("System.String"));
                sequenceTable.Columns.Add("BH", Type.GetType("System.String"));
                sequenceTable.Columns.Add("Remark", Type.GetType("System.String"));
                for (int x = 0; x < Node0.Nodes.Count; x++) NodeToTable(Node0.Nodes[x]);
                // The table is only processed and saved when it has at least two rows.
                if (sequenceTable.Rows.Count > 1)
                {
                    // Repeated sequence names are blanked. For example, "S1, S1, S2" shows as "S1,
                    // , S2".
                    string lastUnit = sequenceTable.Rows[0][1].ToString();
                    for (int i = 1; i < sequenceTable.Rows.Count; i++)
                    {
                        if (sequenceTable.Rows[i][1].ToString() == lastUnit) sequenceTable.Rows[i][1] = "";  //与上一行相同则不重复显示
                        else lastUnit = sequenceTable.Rows[i][1].ToString();                          //把当前行数据转化成string返回给变量lastUnit
                    }
                    string sFilePath = Application.StartupPath + @"\cache\";       //生成文件默认路径
                    if (!Directory.Exists(sFilePath)) Directory.CreateDirectory(sFilePath);    //默认路径不存在，新建路径
                    string sFilePathName = Node0.Text;
                    // Saved in the cache folder as project name + date + ".xls".
                    string initialDirectory = sFilePath + sFilePathName + " " + DateTime.Now.ToString("yyyy-MM-dd") + ".xls";    //文件路径规定
                    string[] colName = { "SNO", "Unit", "Strength", "Member", "DrawGroups", "Remind", "PrintCount", "BH", "Remark" };
                    int[] colWidth = { 45, 120, 120, 80, 70, 80, 90, 80, 70 };
                    EJ_NPOI ej0 = new EJ_NPOI();
                    ej0.DataTableToExcel(initialDirectory, sequenceTable, colName, colWidth, 25, sFilePathName + "顺序表", "", sFilePathName, "LCB", false);      //保存
                }
            }
        }

        /// <summary>
        /// 组织成datatable，方便后续排序筛选
        /// </summary>
        /// <param name="Node0"></param>
        private void NodeToTable(TreeNode Node0)
        {
            // Depth-first walk; each unit adds one row, numbered from 1 in walk order.
            for (int i = 0; i < Node0.Nodes.Count; i++)
            {
                if (Node0.Nodes[i].Name.Contains(".UNIDATA"))
                {
                    sRoot = "";
                    GetNodePath(this, Node0.Nodes[i]);
                    string[] info = GetUnitInfo(sBookstructure + sRoot + ".UNIDATA");
                    DataRow nrow = sequenceTable.NewRow();
                    nrow[0] = sequenceTable.Rows.Count + 1;
                    string[] lit = sRoot.Split(new string[] { @"\" }, StringSplitOptions.RemoveEmptyEntries);
                    string sequenceName = lit[1];
                    string groupName = lit[2];
                    if (lit.Length > 3)
                    {
                        sequenceName = lit[1] + "." + lit[2];
                        groupName = lit[3];
                    }
                    nrow[1] = sequenceName;
                    nrow[2] = groupName;
                    nrow[3] = info[0] ?? "";
                    // info[1] is a total count, maybe followed by "＊" and a multiplier. It is
                    // shown in thousands with three decimals. For example, "2500" gives "2.500",
                    // and "2500＊3" gives "2.500(3". The 0.0001 is added before rounding.
                    if (info[1] != "" && info[1] != "0")
                    {
                        if (info[1].Contains("＊"))
                        {
                            string[] St = info[1].Split(new char[] { '＊' });
                            nrow[4] = Math.Round(int.Parse(St[0]) / 1000.0f + 0.0001, 3).ToString("0.000") + "(" + St[1];
                        }
                        else nrow[4] = Math.Round(int.Parse(info[1]) / 1000.0f + 0.0001, 3).ToString("0.000");
                    }
                    nrow[5] = info[2];
                    nrow[6] = info[3];
                    sequenceTable.Rows.Add(nrow);   //增加行
                }
                else NodeToTable(Node0.Nodes[i]);
            }
        }

        /// <summary>
        /// 读取构件单元信息
        /// </summary>
        /// <param name="sPath">构件单元文件路径</param>
        /// <returns></returns>
        private string[] GetUnitInfo(string sPath)
        {
            // Returns four texts: the drawing ID plus the number of rows, the total count with its
            // multiplier, the reminder and the print count. They stay "" where the file gives
            // nothing.
            string[] info = new string[] { "", "", "", "" };

            try
            {
                // The file is built from the shared sRoot, which NodeToTable sets just before;
                // sPath appears only in the error message.
                E_Table ET1 = E_Table.Read(sBookstructure + sRoot + ".UNIDATA", "钢筋统计转Excel出错", null);
                info[0] = ET1.TableOrderID;
                info[2] = ET1.Remind;
                info[3] = ET1.PrintCount;
                if (ET1.dt != null)
                {
                    int l = ET1.dt.Rows.Count;
                    if (l > 0)
                    {
                        double sGJ = 0.0d;  //总数量
                        // For example, rows with counts 10 and 15 and a weight, plus one with no
                        // weight, give sGJ = 25.
                        for (int i = 0; i < l; i++)
                        {
                            // Only rows with both a count and a weight add their count to the total.
                            if ((ET1.dt.Rows[i][Form_zh.zh["根数"]]?.ToString() ?? "") != "" && (ET1.dt.Rows[i]["Weight"]?.ToString() ?? "") != "")
                            {
                                sGJ += Dgv.TextToNum(ET1.dt.Rows[i][Form_zh.zh["根数"]], 0);
                            }
                        }
                        // For example, ID "X" with 12 rows gives "X，12种钢筋"; an empty ID gives
                        // "12种钢筋".
                        info[0] += (info[0] != "" ? "，" : "") + l + "种钢筋";
                        // A SameCount other than "1" is appended, e.g. 25 with "3" gives "25＊3".
                        info[1] = Math.Round(sGJ) + (ET1.SameCount != "1" ? "＊" + ET1.SameCount : "");   //总数量
                    }
                }
            }
            catch (Exception ce)
            {
                MessageBox.Show(sPath + "钢筋统计转Excel出错" + ce.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + MethodBase.GetCurrentMethod().Name);
            }
            return info;
        }

        /// <summary>
        /// 构件差异统计
        /// </summary>
        /// <param name="level">选中节点层级</param>
        private void DifferenceStatistics(int level)
        {
            // Resets the collected rows and the unit counter before the walk, so results from an
            // earlier run do not carry over.
            SumTable = new DataTable();
            SumCount = 0;
            // In check mode from a project, every project is walked until one walk hits the
            // 200-unit stop. Otherwise the walk covers the selected node's siblings.
            if (Table.setup.Checks)
            {
                if (level == 0)
                {
                    foreach (TreeNode Node1 in Nodes) if (!toExcelAll(Node1.Nodes)) break;
                }
                else toExcelAll(SelectedNode.Parent.Nodes);
            }
            else
            {
                toExcelAll(SelectedNode.Parent.Nodes);
            }
            if (SumTable.Rows.Count == 0) MessageBox.Show("未找到需要统计数据！", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            else
            {
                // Clears old rows before the merged data goes in. The number of units becomes
                // SameCount of dgv2.
                if (dgv2.RowCount > 1) dgv2.Rows.Clear();
                // Forces merge mode "0" before MergeSameData is called.
                Table.setup.MergeMode = "0";
                dgv2.MergeSameData(SumTable, "");
                dgv2.e_Table.SameCount = SumCount.ToString();
                dgv1.SetCommand("ToExcel");
            }
        }
        /// <summary>
        /// 遍历打开
        /// </summary>
        /// <param name="nodes"></param>
        /// <returns></returns>
        private bool toExcelAll(TreeNodeCollection nodes)
        {
            // Depth-first over checked (or all) nodes, adding each unit's rows to SumTable. It
            // returns false up the whole recursion once more than 200 units have been counted.
            int k = 0;
            for (; k < nodes.Count; k++)
            {
                if (!Table.setup.Checks || nodes[k].Checked)
                {
                    if (nodes[k].Name.Contains(".UNIDATA"))
                    {
                        sRoot = "";
                        GetNodePath(this, nodes[k]);
                        E_Table ET1 = E_Table.Read(sBookstructure + sRoot + ".UNIDATA", "构建差异化统计提取数据出错", null);
                        if (ET1.dt == null) continue;
                        // Checked before counting, so the stop happens on the 202nd unit with
                        // data.
                        if (SumCount > 200)
                        {
                            MessageBox.Show("统计构件数量大于200，请选择特定构件统计", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return false;
                        }
                        SumCount++;
                        string sPg;
                        // Units 1 to 26 get the letters A to Z (64 + n); later ones get ">n". For
                        // example, unit 3 becomes "..._C" and unit 27 "..._>27".
                        if (SumCount < 27) sPg = ET1.FileTree.Replace(@"》", @"\") + @"_" + (char)(64 + SumCount);
                        else sPg = ET1.FileTree.Replace(@"》", @"\") + @"_>" + SumCount.ToString();
                        AddBlockColumns(ET1.dt, sPg);
                        // The first unit's table is copied whole and sets SumTable's columns.
                        // Later rows are added with ImportRow, which matches columns by name.
                        if (SumTable.Rows.Count == 0)
                        {
                            SumTable = ET1.dt.Copy();
                        }
                        else
                        {
                            foreach (DataRow dr in ET1.dt.Rows)
                            {
                                SumTable.ImportRow(dr);
                            }
                        }
                    }
                    else if (!toExcelAll(nodes[k].Nodes)) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 表格添加2列信息
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="sPg"></param>
        private void AddBlockColumns(DataTable dt, string sPg)
        {
            // Adds a shape text column and a running number column. Rows with a zero count or no
            // byte[] shape data are removed; the kept rows get a carried-down member name and the
            // unit label.
            dt.Columns.Add("筋原图", Type.GetType("System.String"));
            dt.Columns.Add("画生箍", Type.GetType("System.String"));  //临时记录BH
            string sBm = "未设置";
            int k = 0;
            int gjH = 0;
            // Walks forward, stepping i back after each removal so the row that moves into the gap
            // is not skipped.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                if (Dgv.TextToInt(dt.Rows[i][Form_zh.zh["根数"]]) != 0 && dt.Rows[i][Form_zh.zh["字段2"]] is byte[])
                {
                    DrawShape.JTU jtu = DrawShape.JTU.ReadData(dt.Rows[i][Form_zh.zh["字段2"]], 0, 0, 190, 45, 1.0f);
                    dt.Rows[i]["筋原图"] = jtu.GetBJJG();
                    gjH++;
                    dt.Rows[i]["画生箍"] = gjH;
                    // A member name carries down to the unnamed rows below it; k skips a new
                    // name on the row right after the last one taken.
                    if (dt.Rows[i][Form_zh.zh["名称"]].ToString().Length > 1 && k != 1)
                    {
                        sBm = dt.Rows[i][Form_zh.zh["名称"]].ToString();
                        k = 0;
                    }
                    k++;
                    dt.Rows[i][Form_zh.zh["名称"]] = sBm;
                    dt.Rows[i][Form_zh.zh["全称"]] = sPg;
                }
                else
                {
                    // The i-- below keeps the loop on the same index after the removal.
                    dt.Rows.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// 楼栋统计表
        /// </summary>
        /// <param name="dt0"></param>
        /// <param name="xt"></param>
        /// <returns></returns>
        public DataTable TableToYHZH(DataTable dt0, string xt)
        {
            // The multiplier is the unit's same-member count, and 0 or text that is not a number
            // counts as 1. For example, "3" triples every count. One output row is made per input
            // row.
            int rowNO = Dgv.TextToInt(xt);
            if (rowNO == 0) rowNO = 1;
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("WGSX", typeof(string));
            dt1.Columns.Add("B1", typeof(string));
            dt1.Columns.Add("JFA0", typeof(string));
            dt1.Columns.Add("JFA1", typeof(string));
            for (int i = 0; i < dt0.Rows.Count; i++)
            {
                DataRow rw = dt1.NewRow();
                rw["WGSX"] = dt0.Rows[i][Form_zh.zh["名称"]];
                rw["B1"] = dt0.Rows[i][Form_zh.zh["配点"]];
                rw["JFA0"] = dt0.Rows[i]["Length"];
                rw["JFA1"] = Dgv.TextToInt(dt0.Rows[i][Form_zh.zh["根数"]]?.ToString() ?? "") * rowNO;
                dt1.Rows.Add(rw);
            }
            return dt1;
        }

        /// <summary>
        /// 统计数据
        /// </summary>
        /// <param name="dt0"></param>
        /// <param name="mode"></param>
        /// <param name="xt"></param>
        /// <param name="gjfl"></param>
        /// <returns></returns>
        public DataTable TableToTJSJ(DataTable dt0, string mode, string xt, string gjfl)
        {
            // Keeps rows with a name longer than one character. Counts and weights are multiplied
            // by the same-member count, with 0 read as 1.
            DataTable dt1 = new DataTable();
            try
            {
                // For example, xt "2" with a row of 10 bars and 5.5 weight gives 20 and 11.
                int rowNO = Dgv.TextToInt(xt);
                if (rowNO == 0) rowNO = 1;
                dt1.Columns.Add("B1", typeof(string));
                dt1.Columns.Add("JFA1", typeof(int));
                dt1.Columns.Add("JFA2", typeof(float));
                dt1.Columns.Add("JFA0", typeof(string));
                for (int i = 0; i < dt0.Rows.Count; i++)
                {
                    // Only rows with a name longer than one character are kept.
                    if (dt0.Rows[i][Form_zh.zh["名称"]].ToString().Length > 1)          //脱节行没有顺序信息
                        dt1.Rows.Add(new object[] { dt0.Rows[i][Form_zh.zh["配点"]], Dgv.TextToInt(dt0.Rows[i][Form_zh.zh["根数"]]?.ToString() ?? "") * rowNO, Dgv.TextToNum(dt0.Rows[i]["Weight"]?.ToString() ?? "", 0) * rowNO, dt0.Rows[i]["Length"] });
                }
                // In this mode a blank row is added that holds only the multiplier and the class
                // text. The callers here pass "按工程钢筋类型统计", so they get no such row.
                if (mode == "按顺序统计")       //添加空行
                {
                    dt1.Rows.Add(new object[] { });
                    dt1.Rows[dt1.Rows.Count - 1]["JFA1"] = rowNO;
                    dt1.Rows[dt1.Rows.Count - 1]["JFA0"] = gjfl;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + MethodBase.GetCurrentMethod().Name);
            }
            return dt1;
        }

        /// <summary>
        /// 钢筋号数量合计
        /// </summary>
        /// <param name="node"></param>
        /// <param name="sType"></param>
        private void SumRebarCount(TreeNode node, string sType = "统计")
        {
            // Same walk as the other collectors. Each unit's converted table is added to dtAll,
            // which the caller must have set to a new empty table.
            int k = 0;
            for (; k < node.Nodes.Count; k++)
            {
                if (!Table.setup.Checks || node.Nodes[k].Checked)
                {
                    if (node.Nodes[k].Name.Contains(".UNIDATA"))
                    {
                        sRoot = "";
                        GetNodePath(this, node.Nodes[k]);
                        DataTable dtms = null;
                        E_Table ET1 = E_Table.Read(sBookstructure + sRoot + ".UNIDATA", "构建差异化统计提取数据出错", null);
                        if (ET1.dt == null) continue;
                        // Sequence mode converts with TableToTJSJ; other modes use TableToYHZH,
                        // and only for tables with rows.
                        if (sType == "按顺序统计")
                        {
                            dtms = TableToTJSJ(ET1.dt, "按工程钢筋类型统计", ET1.SameCount, "");
                        }
                        else
                        {
                            if (ET1.dt.Rows.Count > 0) dtms = TableToYHZH(ET1.dt, ET1.SameCount);
                        }
                        if (dtms == null) continue;
                        // The first unit sets dtAll's columns by copy; later rows are imported.
                        if (dtAll.Rows.Count == 0)
                        {
                            dtAll = dtms.Copy();
                        }
                        else
                        {
                            foreach (DataRow dr in dtms.Rows)
                            {
                                dtAll.ImportRow(dr);
                            }
                        }
                    }
                    else SumRebarCount(node.Nodes[k], sType);
                }
            }
        }



        /// <summary>
        /// 工程统计
        /// </summary>
        /// <param name="sType">统计类型</param>
        private void ProjectStatistics(string sType = "统计")
        {
            // In check mode every checked project is collected and its name joined into
            // StatisticsPosition with "，". Otherwise only the selected node is used.
            Table.setup.StatisticsPosition = "";
            DataTable dtM = new DataTable();
            if (Table.setup.Checks)      //全部构件对象
            {
                foreach (TreeNode Node0 in Nodes)
                {
                    if (Node0.Checked)
                    {
                        if (dtM.Rows.Count == 0)
                        {
                            dtM = ProjectCollect(Node0, sType);
                        }
                        else
                        {
                            DataTable dtN = ProjectCollect(Node0, sType);
                            foreach (DataRow dr in dtN.Rows)
                            {
                                dtM.ImportRow(dr);
                            }
                        }
                        if (Table.setup.StatisticsPosition == "") Table.setup.StatisticsPosition = Node0.Text;
                        else Table.setup.StatisticsPosition += "，" + Node0.Text;
                    }
                }
            }
            else       //选中的构件对象
            {
                dtM = ProjectCollect(SelectedNode, sType);
                Table.setup.StatisticsPosition = SelectedNode.Text;
            }
            // Without rows, a message is shown. Sequence mode shows the statistics grid; every
            // other type goes to RebarOptimize.
            if (dtM.Rows.Count == 0)
            {
                MessageBox.Show("未找到需要统计数据！", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else if (sType == "按顺序统计") ShowStatistics(dtM, "bak");
            else RebarOptimize(dtM);
        }
        /// <summary>
        /// 第一级汇总
        /// </summary>
        /// <param name="node">工程节点</param>
        /// <param name="sType">统计类型</param>
        /// <returns></returns>
        private DataTable ProjectCollect(TreeNode node, string sType = "统计")
        {
            // Collects each (checked) child of the project into a new dtAll and adds the results
            // to one table. The weight-summary type passes each child through WeightStatistics
            // with a "project\child" label.
            DataTable dtM = new DataTable();
            for (int k = 0; k < node.Nodes.Count; k++)
            {
                if (!Table.setup.Checks || node.Nodes[k].Checked)       //Checks是否可勾选
                {
                    dtAll = new DataTable();
                    SumRebarCount(node.Nodes[k], sType);
                    if (dtAll.Rows.Count > 0)
                    {
                        DataTable dtms = null;
                        // Other types copy the collected rows through the default view.
                        if (sType == "按工程钢筋统计") dtms = dgv1.WeightStatistics(node.Text + @"\" + node.Nodes[k].Text, dtAll, "");        //计算求和，求重量
                        else dtms = dtAll.DefaultView.ToTable();
                        if (dtM.Rows.Count == 0)
                        {
                            dtM = dtms.Copy();
                        }
                        else
                        {
                            foreach (DataRow dr in dtms.Rows)
                            {
                                dtM.ImportRow(dr);
                            }
                        }
                    }
                }
            }
            return dtM;
        }

        /// <summary>
        /// 楼层统计
        /// </summary>
        /// <param name="sType">统计类型</param>
        /// <param name="sLevel">按栋号或楼层统计</param>
        private void FloorStatistics(string sType = "统计", string sLevel = "楼层")
        {
            // In check mode every checked sibling of the selection is collected; otherwise only
            // the selection. winText is set before each FloorCollect because it labels the rows.
            Table.setup.StatisticsPosition = "";
            DataTable dtM = new DataTable();
            // The selection's parent must exist here, since its siblings are read.
            TreeNodeCollection NodeS = SelectedNode.Parent.Nodes;
            if (Table.setup.Checks)
            {
                foreach (TreeNode Node1 in NodeS)
                {
                    if (Node1.Checked)
                    {
                        dtAll = new DataTable();
                        winText = Node1.Text;    //求某楼层信息，winText会影响到行信息
                        FloorCollect(Node1, sType);
                        if (dtM.Rows.Count == 0)
                        {
                            // The first collected table is used directly. A new dtAll is created
                            // before the next FloorCollect, so later imports do not change it.
                            dtM = dtAll;
                        }
                        else
                        {
                            foreach (DataRow dr in dtAll.Rows)
                            {
                                dtM.ImportRow(dr);
                            }
                        }
                        if (Table.setup.StatisticsPosition == "") Table.setup.StatisticsPosition = winText;
                        else Table.setup.StatisticsPosition += "，" + winText;
                    }
                }
            }
            else
            {
                dtAll = new DataTable();
                winText = SelectedNode.Text;
                FloorCollect(SelectedNode, sType);
                dtM = dtAll;
                Table.setup.StatisticsPosition = winText;
            }
            if (dtM.Rows.Count == 0)
            {
                MessageBox.Show("未找到需要统计数据！", "", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            else
            {
                // The parent's name is put in front of the position text; for buildings its '\'
                // characters are removed first.
                Table.setup.StatisticsPosition = (sLevel == "栋号" ? SelectedNode.Parent.Name.Replace(@"\", "") : SelectedNode.Parent.Name) + @"\" + Table.setup.StatisticsPosition;
                // "钢筋求和" builds the statistics grid for the given level; other types go to
                // RebarOptimize.
                if (sType == "钢筋求和") ShowStatistics(dtM, sLevel);
                else RebarOptimize(dtM);
            }
        }
        /// <summary>
        /// 楼层统计，单位工程钢筋类型统计
        /// </summary>
        /// <param name="node"></param>
        /// <param name="sType"></param>
        private void FloorCollect(TreeNode node, string sType = "统计")
        {
            // Depth-first. Units in weight-summary mode are converted with TableToTJSJ and summed
            // by WeightStatistics. Other modes use TableToYHZH. Every result is added to dtAll.
            for (int k = 0; k < node.Nodes.Count; k++)
            {
                if (!Table.setup.Checks || node.Nodes[k].Checked)
                {
                    if (node.Nodes[k].Name.Contains(".UNIDATA"))
                    {
                        sRoot = "";
                        GetNodePath(this, node.Nodes[k]);
                        DataTable dtms = null;
                        E_Table ET1 = E_Table.Read(sBookstructure + sRoot + ".UNIDATA", "构建差异化统计提取数据出错", null);
                        if (ET1.dt == null) continue;
                        if (sType == "按工程钢筋统计")
                        {
                            DataTable dtm = TableToTJSJ(ET1.dt, "按工程钢筋类型统计", ET1.SameCount, ET1.ComponentClassify);
                            if (dtm.Rows.Count > 0) dtms = dgv1.WeightStatistics((winText == node.Text ? node.Text : winText + @"\" + node.Text) + @"\" + node.Nodes[k].Text, dtm, "");
                            else continue;
                        }
                        else
                        {
                            if (ET1.dt.Rows.Count > 0) dtms = TableToYHZH(ET1.dt, ET1.SameCount);
                        }
                        if (dtms != null)
                        {
                            if (dtAll.Rows.Count == 0)
                            {
                                dtAll = dtms.Copy();
                            }
                            else
                            {
                                foreach (DataRow dr in dtms.Rows)
                                {
                                    dtAll.ImportRow(dr);
                                }
                            }
                        }
                    }
                    else FloorCollect(node.Nodes[k], sType);
                }
            }
        }

        /// <summary>
        /// 显示统计表
        /// </summary>
        /// <param name="dtM"></param>
        /// <param name="sType"></param>
        private void ShowStatistics(DataTable dtM, string sType)
        {
            // A new form is made on each call. Its grid becomes statisticsGrid before
            // BuildStatisticsTable and SumData write into it, and the form is shown only when
            // httshow is true.
            StatisticalForm frm = new StatisticalForm();
            statisticsGrid = frm.dgv;
            BuildStatisticsTable(dtM, sType);
            SumData(statisticsGrid);
            if (httshow) frm.Show(this);
        }

        /// <summary>
        /// 统计表列项目,统计按子栋归总工程量
        /// </summary>
        /// <param name="dtM"></param>
        /// <param name="sType"></param>
        private void BuildStatisticsTable(DataTable dtM, string sType)
        {
            // Needs WGSX and TXMMZ columns in dtM. The rows become one row per parent and total
            // item, and the columns one per bar type.
            DataView dv = dtM.DefaultView;
            DataTable dtName = dv.ToTable(true, new string[] { "WGSX" });    //父目录，不重复
            DataTable dtName2 = dv.ToTable(true, new string[] { "TXMMZ" });   //所有钢筋号，不重复
            DataTable dt = new DataTable();
            dt.Columns.Add("gj", typeof(string));
            dt.Columns.Add("gjbfh", typeof(string));          //钢筋级别字母标志
            dt.Columns.Add("gj0", typeof(float));           //钢筋直径
            // A bar type text is split into a grade letter and a diameter. For example, "C12"
            // gives 'C' and 12. Sorting by diameter, then grade, gives the column order.
            for (int j1 = 0; j1 < dtName2.Rows.Count; j1++) dt.Rows.Add(new object[] { dtName2.Rows[j1][0], dtName2.Rows[j1][0].ToString()[0], dtName2.Rows[j1][0].ToString().Substring(1) });
            dt.DefaultView.Sort = "gj0 asc,gjbfh asc";       //排序
            DataTable dtn = dt.DefaultView.ToTable();        //钢筋名称顺序
            //表头
            DataTable dt1 = new DataTable();
            dt1.Columns.Add("LH", typeof(string));   //楼号用String，可能有A-1或1-A
            if (sType == "楼层") dt1.Columns.Add(Start.set.ProgramName == "C5BIM" ? "BD" : "BRID", typeof(string));
            else if (sType == "栋号") dt1.Columns.Add("DH", typeof(string));
            else dt1.Columns.Add(Start.set.ProgramName == "C5BIM" ? "QY" : "GC", typeof(string));
            dt1.Columns.Add("GJZL", typeof(string));   //统计项目
            dt1.Columns.Add("WGSX", typeof(string));

            for (int i = 0; i < dtn.Rows.Count; i++) dt1.Columns.Add(dtn.Rows[i][0].ToString(), typeof(string));
            dt1.Columns.Add("BH", typeof(string));  //合计列
            if (sType == "" && Table.setup.IsComponentClassify) dt1.Columns.Add("GJFL", typeof(string));  //增加钢筋分类列
            // Each parent gets up to ten rows, one per total item 2 to 11. Each cell takes the
            // first dtM row whose columns 0 and 1 match the parent and bar type, read from dtM
            // column j0. So dtM's column order must follow TotalItems.
            for (int i = 0; i < dtName.Rows.Count; i++)  //每个父目录一个循环
            {
                string sName = dtName.Rows[i][0].ToString();
                for (int j0 = 2; j0 < 12; j0++)
                {
                    DataRow newRow = dt1.NewRow();
                    newRow[0] = dt1.Rows.Count + 1;
                    newRow[1] = sName;
                    newRow[2] = Table.setup.TotalItems[j0];   //统计项目
                    double total = 0;
                    for (int j1 = 0; j1 < dtn.Rows.Count; j1++)   //每个钢筋号
                    {
                        for (int j2 = 0; j2 < dtM.Rows.Count; j2++)
                        {
                            // Matching is by column position (0 = parent, 1 = bar type), not by
                            // name.
                            if (sName.Equals(dtM.Rows[j2][0].ToString()) && dtn.Rows[j1][0].ToString().Equals(dtM.Rows[j2][1].ToString()))
                            {
                                newRow[3] = dtM.Rows[j2]["WGSX"].ToString();
                                if (sType == "" && Table.setup.IsComponentClassify) newRow["GJFL"] = dtM.Rows[j2]["CJFL"].ToString();
                                double value;
                                // Item 2 is weight. It is multiplied by 1 + the bar type's factor
                                // and rounded to three decimals in tons mode, or one decimal
                                // otherwise. Other items are read as integers.
                                if (j0 == 2)        //重量
                                {
                                    double factor = 1.0d + DgvGJ.GetWeightTableData(dtM.Rows[j2][1].ToString().Substring(1), "乘");
                                    if (factor != 1) value = Dgv.TextToNum(dtM.Rows[j2][j0], 0) * factor;
                                    else value = Dgv.TextToNum(dtM.Rows[j2][j0], 0);
                                    if (Table.setup.TonShow) value = Math.Round(value, 3);
                                    else value = Dgv.Round(value, 1);
                                }
                                else value = Dgv.TextToInt(dtM.Rows[j2][j0]);
                                newRow[4 + j1] = value;
                                total += value;
                                break;
                            }
                        }
                    }
                    // Items that total zero over every bar type get no row.
                    if (total == 0) continue;
                    // Outside tons mode the weight total is shown in thousands, e.g. 2500 becomes
                    // 2.5.
                    if (j0 == 2 && !Table.setup.TonShow) total = Math.Round(total / 1000.0d, 3);
                    newRow["BH"] = total;    //合计
                    dt1.Rows.Add(newRow);
                }
            }
            statisticsGrid.Columns.Clear();
            int m = dt1.Columns.Count;
            // Widths are shared among the columns: 650 / m, or 980 / m above 14 columns, never
            // below 50. For example, m = 10 gives 65 and m = 20 gives 50.
            int w = 650 / m;
            if (m > 14) w = 980 / m;
            string[] headers = new string[m];      //定义表头
            int[] widths = new int[m];       //定义表单元格宽度
            for (int i = 0; i < m; i++)
            {
                headers[i] = dt1.Columns[i].ColumnName;
                widths[i] = Math.Max(50, w);
            }
            statisticsGrid.NewTable(headers, headers, widths, 30, 0, 0);
            statisticsGrid.Columns[0].Width = 45;
            if (sType == "") statisticsGrid.Columns[1].Width = 80; else statisticsGrid.Columns[1].Width = 150;
            statisticsGrid.Columns[2].Width = 65;
            statisticsGrid.Columns[3].Width = 45;
            statisticsGrid.Columns[statisticsGrid.ColumnCount - 1].Width = Math.Max(70, w);
            // Rows are sorted, then renumbered from 1 in the first grid column. Zero values are
            // left blank.
            dt1.DefaultView.Sort = "LH asc,GJZL desc";
            DataTable dt2 = dt1.DefaultView.ToTable();
            for (int i = 0; i < dt2.Rows.Count; i++)
            {
                statisticsGrid.Rows.Add();
                statisticsGrid[0, i].Value = i + 1;    //赋值
                for (int j = 1; j < dt2.Columns.Count; j++)
                {
                    if (dt2.Rows[i][j].ToString() != "0") statisticsGrid[j, i].Value = dt2.Rows[i][j];
                }
            }
        }
        /// <summary>
        /// 统计求和 楼层统计 钢筋求和
        /// </summary>
        /// <param name="dgv"></param>
        public void SumData(DataGridView dgv)
        {
            // Needs at least three rows. It removes rows with an empty first cell, except row 0
            // and the last row. Then it adds a blank row, one "约计" row per total item with a
            // non-zero sum, and optional bushing rows, and stores a summary text.
            if (dgv.RowCount < 3) return;
            //统计行
            for (int i = dgv.RowCount - 2; i > 0; i--)
            {
                if ((dgv[0, i].Value?.ToString() ?? "") == "")
                {
                    dgv.Rows.RemoveAt(i);  //移除空行
                }
            }
            List<double[]> totals = new List<double[]>();     //所有工程总量
            // One slot per summed column from column 4, plus a last slot for the item number. A
            // last column headed "备注" is left out. For example, 12 columns give 9 slots: columns 4
            // to 11 are summed and slot 8 holds the item.
            int slotCount = dgv.ColumnCount - 3;
            if (dgv.Columns[dgv.ColumnCount - 1].HeaderText == "备注")
                slotCount--;
            // The ten items are TotalItems[2] to TotalItems[11]; a row joins an item's sums when
            // its column 2 equals that item's name.
            for (int i = 0; i < 10; i++)
            {
                double[] sums = new double[slotCount];
                // Values that are not numbers in a matching cell make double.Parse throw. Blank
                // cells are skipped.
                for (int j = 0; j < sums.Length - 1; j++)
                {
                    double n = 0;
                    for (int j1 = 0; j1 < dgv.RowCount - 1; j1++)
                    {
                        if ((dgv[2, j1].Value?.ToString() ?? "") == Table.setup.TotalItems[i + 2]   //统计项目
                            && (dgv[j + 4, j1].Value?.ToString() ?? "") != "")
                        {
                            n += double.Parse(dgv[j + 4, j1].Value?.ToString() ?? "");
                        }
                    }
                    sums[j] = n;

                }
                if (sums.Sum() > 0)
                {
                    sums[sums.Length - 1] = i + 2;   //记录统计项目编号
                    totals.Add(sums);
                }
            }
            // The blank row separates the data from the total rows added next.
            dgv.Rows.Add();
            // The weight item starts the text again with a "Kg" suffix; other items are appended
            // with "，". sums[Length - 2] is the last summed column, which is the BH total. For
            // example, "钢筋总重1234Kg，X56".
            string summary = "";
            for (int i = 0; i < totals.Count; i++)
            {
                dgv.Rows.Add();
                // n is RowCount - 2: the last grid row is left out here, as in the sums above.
                int n = dgv.RowCount - 2;
                double[] sums = totals[i];
                string itemName = Table.setup.TotalItems[(int)sums[sums.Length - 1]];
                dgv[1, n].Value = itemName + "约计";
                for (int j = 0; j < sums.Length - 1; j++)
                {
                    if (sums[j] != 0) dgv[j + 4, n].Value = sums[j];
                }
                //为统计文字写入内存
                if (itemName == "钢筋总重") summary = itemName + sums[sums.Length - 2].ToString() + "Kg";
                else summary = summary + "，" + itemName + sums[sums.Length - 2].ToString();
            }
            // When connection counting is on and entries exist, dgv1 works out the bushings first.
            // Then each NotAlikeDiamBushing entry adds a row of four values from column 4.
            if (Table.setup.StatisticsConnectCount && Table.setup.lisTJSM.Count > 0)
            {
                if (dgv1 != null) dgv1.tongjibianjingtaotong();
                for (int i = 0; i < Table.setup.NotAlikeDiamBushing.Count; i++)
                {
                    dgv.Rows.Add();
                    for (int j = 0; j < 4; j++) dgv[4 + j, dgv.RowCount - 2].Value = Table.setup.NotAlikeDiamBushing[i][j];
                }
            }
            Table.setup.StatisticsWeigh = summary;
        }


        /// <summary>
        /// 钢筋优化
        /// </summary>
        /// <param name="dt"></param>
        private void RebarOptimize(DataTable dt)
        {
            // The columns follow TableToYHZH: 0 name, 1 bar type, 2 length, 3 count. Rows are
            // sorted by name, then type, so matching rows sit next to each other.
            dt.DefaultView.Sort = "WGSX asc,B1 asc";  //排序     NAME文件目录  GUIGE钢筋类目
            DataTable sorted = dt.DefaultView.ToTable();
            // Walks backwards, so removing row i or merging it into row i - 1 does not shift rows
            // still to be visited.
            for (int i = sorted.Rows.Count - 1; i >= 0; i--)       //删除行
            {
                if (sorted.Rows[i][0].ToString().Length == 0 || Dgv.TextToInt(sorted.Rows[i][3]) == 0)
                {
                    sorted.Rows.RemoveAt(i);
                }
                else if (i > 0)
                {
                    // Rows of the same name and type are merged into the row above, adding the
                    // counts. For example, (W1, B1, _, 3) and (W1, B1, _, 4) become one row with
                    // 7. A type containing ".5" is not merged; its count is replaced by its length
                    // text.
                    if (!sorted.Rows[i][1].ToString().Contains(".5"))
                    {
                        if (string.Equals(sorted.Rows[i][0]?.ToString() + sorted.Rows[i][1]?.ToString(), sorted.Rows[i - 1][0]?.ToString() + sorted.Rows[i - 1][1]?.ToString()))   //名称和规格相同
                        {
                            sorted.Rows[i - 1][3] = Dgv.TextToInt(sorted.Rows[i - 1][3]) + Dgv.TextToInt(sorted.Rows[i][3]);  //合计
                            sorted.Rows.RemoveAt(i);
                        }
                    }
                    else
                    {
                        sorted.Rows[i][3] = sorted.Rows[i][2].ToString();
                    }
                }
            }
            // The form gets the merged table and is shown as a child of the tree.
            OptimizingForm frm = new OptimizingForm();
            frm.dtSource = sorted;
            frm.Show(this);
        }
        #endregion

        #region 树形菜单文件拖拽移动
        /// <summary>
        /// 拖动
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_ItemDrag(object sender, ItemDragEventArgs e)
        {
            // A left-button drag starts a move carrying the TreeNode itself, which tvwMY_DragDrop
            // reads back.
            if (e.Button == MouseButtons.Left)
            {
                DoDragDrop(e.Item, DragDropEffects.Move);
            }
        }

        /// <summary>
        /// 树形菜单鼠标放下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_DragEnter(object sender, DragEventArgs e)
        {
            // Tree nodes and dropped files or folders are accepted; anything else shows the
            // no-drop cursor.
            if (e.Data.GetDataPresent("System.Windows.Forms.TreeNode") || e.Data.GetDataPresent(DataFormats.FileDrop))   //拖动项节点
            {
                e.Effect = DragDropEffects.Move;      //指定拖放目标的效果，这里确定为移动
            }
            else
            {
                e.Effect = DragDropEffects.None;   //拖放操作不发生
            }
        }

        /// <summary>
        /// 树形菜单鼠标处
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_DragDrop(object sender, DragEventArgs e)
        {

            // Drop coordinates are in screen space and are changed to tree coordinates to find the
            // target node.
            Point p = ((TreeView)sender).PointToClient(new Point(e.X, e.Y));
            TreeNode clickedNode = this.GetNodeAt(p);          //鼠标位置的节点
            TreeNode draggedNode = (TreeNode)e.Data.GetData("System.Windows.Forms.TreeNode");
            if (draggedNode != null)          //拖动到节点区域
            {
                TreeNode clone = (TreeNode)draggedNode.Clone();        //克隆当前选中节点
                // Only reordering among siblings is allowed. The clone is inserted before the
                // target, then the original is removed, so the target's Index is read while it is
                // still valid. Folders on disk are not moved; only the saved order changes.
                if (clickedNode == null || clickedNode.Parent != draggedNode.Parent) return;  //不是相同工程下
                if (draggedNode.Level == 0)       //顶层级节点；此处仅允许工程改变顺序
                {
                    Nodes.Insert(clickedNode.Index, clone);  //插入新节点
                }
                else
                {
                    clickedNode.Parent.Nodes.Insert(clickedNode.Index, clone);
                }
                this.SelectedNode = clone;    //当前点击节点选中
                // For example, dragging the third child onto the first puts the clone at index 0,
                // then removes the original.
                draggedNode.Remove();              //移除原节点

                // The new order goes to the FileTree list, so a rebuild keeps it.
                SaveTreeList(0);
            }
            else
            {
                // Each dropped path is a drawing, a folder or something else. A drawing or a
                // folder with a bad level ends the whole drop with a message.
                string[] paths = (string[])e.Data.GetData(DataFormats.FileDrop);   //获取拖动的文件或文件夹全路径

                if (paths != null)
                {
                    bool copied = false;
                    for (int i = 0; i < paths.Length; i++)
                    {
                        // The extension is compared in upper case, so ".dwg" counts as a drawing
                        // too; a path shorter than four characters would throw here.
                        if (paths[i].Substring(paths[i].Length - 4).ToUpper() == ".DWG")    //构造图
                        {
                            if (clickedNode != null && clickedNode.Level > 0)
                            {
                                string targetPath = "";
                                // fileName keeps its leading '\', so it can be added straight to a
                                // folder path.
                                string fileName = paths[i].Substring(paths[i].LastIndexOf('\\'));    //传输的文件名
                                bool isNewLou = false;
                                // The target folder is the node's path in the tree, as the node key
                                // differs between a scanned tree, a saved list and a new node.
                                sRoot = "";
                                if (clickedNode.Name.EndsWith(".UNIDATA"))
                                {
                                    GetNodePath(this, clickedNode.Parent);
                                    targetPath = sRoot + fileName;
                                    isNewLou = true;      //在已有节点上拖动,是
                                }
                                else
                                {
                                    GetNodePath(this, clickedNode);
                                    targetPath = sRoot + fileName;   //传输的最终文件名，在新加的文件夹名上拖动，否
                                }
                                bool overwritten = false;
                                // overwritten records that an existing drawing was replaced, so no second tree
                                // node is added for the same file.
                                if (File.Exists(sBookstructure + targetPath))
                                {
                                    overwritten = true;
                                    if (MessageBox.Show("图文件已经存在，是否要重复替换	！", "提示", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No) return;
                                }
                                File.Copy(paths[i], sBookstructure + targetPath, true);     //重写

                                if (!overwritten)        //不覆盖图
                                {
                                    TreeNode tvn = new TreeNode();
                                    // Drops the leading '\' and the four-character extension, e.g.
                                    // "\plan.dwg" becomes "plan".
                                    tvn.Text = fileName.Substring(1, fileName.Length - 5);
                                    tvn.Name = targetPath;
                                    tvn.ImageIndex = 6;
                                    tvn.SelectedImageIndex = 7;
                                    if (isNewLou) clickedNode.Parent.Nodes.Add(tvn);
                                    else clickedNode.Nodes.Add(tvn);
                                }
                            }
                            else
                            {
                                MessageBox.Show("不选中节点或节点选择有误，请改选之后重新拖动。", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }

                        }
                        else if (Directory.Exists(paths[i]))     //拖动文件夹
                        {

                            List<string> sLt = new List<string>();
                            // FindFiles lists the unit files under the dropped folder. The first
                            // one found decides how deep the folder structure is taken to be.
                            Dgv.FindFiles(paths[i], "*.UNIDATA", sLt);       //查找含有.UNIDATA文件的文件夹
                            if (sLt.Count > 0)    //含有 .UNIDATA
                            {
                                string relativePath = sLt[0].Replace(paths[i], "");
                                // partCount is the number of '\'-separated parts in the path of the
                                // first data file found, measured from the dropped folder; because
                                // the relative path starts with '\', it counts one more than the
                                // depth. For example, "\seq\grp\a.UNIDATA" gives 4.
                                int partCount = relativePath.Split(new char[] { '\\' }).Length;
                                // A dropped "set(testfiles)" folder of limited depth counts as a
                                // full set: each project folder in it is copied under the
                                // structure root.
                                if (paths[i].Substring(paths[i].LastIndexOf('\\') + 1) == "set(testfiles)" && partCount < 6)        //全清单文件夹，逐个拖入其中的工程
                                {
                                    DirectoryInfo drt = new DirectoryInfo(paths[i]);
                                    DirectoryInfo[] dirt = drt.GetDirectories();
                                    for (int j1 = 0; j1 < dirt.Length; j1++)
                                    {
                                        DirectoryAdds(dirt[j1].FullName, sBookstructure + dirt[j1].FullName.Substring(dirt[j1].FullName.LastIndexOf('\\') + 1), ref copied);
                                    }
                                }
                                else
                                {
                                    // More than four parts means the folder holds more levels than
                                    // project, sequence, group and unit.
                                    if (partCount > 4)
                                    {
                                        MessageBox.Show("全清单中的文件夹子目录不可超过工程-顺序-部位-构件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        return;
                                    }

                                    // A complete project (partCount == 4), or a sequence dropped on
                                    // empty space (partCount == 3), is copied straight under the
                                    // structure root.
                                    if (partCount == 4 || clickedNode == null && partCount == 3)
                                        DirectoryAdds(paths[i], sBookstructure + paths[i].Substring(paths[i].LastIndexOf('\\') + 1), ref copied);
                                    else if (clickedNode != null && partCount < 4 && clickedNode.Level < 2)     //拖到具体的工程或顺序节点
                                    {
                                        // A project target takes folders with units one or two
                                        // levels deep (partCount 2 or 3); a sequence target takes
                                        // folders with units directly inside (partCount 2). Other
                                        // cases get a level message.
                                        if (clickedNode.Level == 0 && (partCount == 3 || partCount == 2))
                                            DirectoryAdds(paths[i], sBookstructure + clickedNode.Text + @"\" + paths[i].Substring(paths[i].LastIndexOf('\\') + 1), ref copied);
                                        else if (clickedNode.Level == 1 && partCount == 2)
                                            DirectoryAdds(paths[i], sBookstructure + clickedNode.Parent.Text + @"\" + clickedNode.Text + @"\" + paths[i].Substring(paths[i].LastIndexOf('\\') + 1), ref copied);
                                        else MessageBox.Show("“" + paths[i].Substring(paths[i].LastIndexOf('\\') + 1) + "”中文件夹等级不符合“" + clickedNode.Name + "”", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    }
                                    else if (clickedNode != null && clickedNode.Level > 1)
                                    {
                                        MessageBox.Show("“" + clickedNode.Name + "”不是文件夹存放位置", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    }
                                    else
                                    {
                                        MessageBox.Show("“" + paths[i].Substring(paths[i].LastIndexOf('\\') + 1) + "”文件夹等级不符合当前工程", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                    }
                                }
                            }
                            else        //拖动的文件夹下不含有 .UNIDATA
                            {
                                MessageBox.Show("拖动的目录结构中文件夹下必须有构件数据文件，建议整个工程拖动", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }

                        }
                        else if (paths[i].Substring(paths[i].Length - 4) == ".DLL")
                        {
                            MessageBox.Show("请搜索更新dll文件，并下载到安装目录bin文件夹（建议直接替换原有数据文件），再重新启动软件", "操作提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            MessageBox.Show("软件运行时只接受.DWG(放入节点)及文件夹或文件", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            return;
                        }
                    }
                    // Only when something was copied: the current order is saved first, so after
                    // the rebuild the known nodes keep their places and the new folders come in
                    // ahead of them.
                    if (copied)
                    {
                        SaveTreeList(0);
                        RefreshTreeView();
                    }
                }
            }
        }
        /// <summary>
        /// 拖动文件夹
        /// </summary>
        /// <param name="sourceDir"></param>
        /// <param name="destDir"></param>
        /// <param name="copied"></param>
        private void DirectoryAdds(string sourceDir, string destDir, ref bool copied)
        {
            // Copies only into a name that is not taken, and sets copied for the caller. A taken
            // name gives a message and leaves copied unchanged.
            if (!Directory.Exists(destDir))   //已有文件夹无此命名
            {
                Dgv.CopyDirectory(sourceDir, destDir, "");
                copied = true;
            }
            else MessageBox.Show("树结构文件夹\"" + sourceDir.Substring(sourceDir.LastIndexOf('\\') + 1) + "\"命名重复", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        #endregion

        #region 树形菜单保存结构
        /// <summary>
        /// 存储树结构
        /// </summary>
        public void SaveTreeList(int n = 0)
        {
            // Writes the list from scratch. An empty tree deletes the file, so the next start
            // scans the folders instead.
            if (Nodes.Count > 0)      //TreeView中是否存在树节点
            {
                List<string> litb = new List<string>();
                NodeToTxt(Nodes, litb);
                // UTF-8 is also what ToTreeView reads with.
                StreamWriter sw = new StreamWriter(sFileTree, false, Encoding.UTF8);    //构件名称保存
                foreach (string s in litb) sw.WriteLine(s);
                sw.Close();
            }
            else if (File.Exists(sFileTree))
            {
                File.Delete(sFileTree);
            }
        }
        /// <summary>
        /// 树节点信息存储
        /// </summary>
        /// <param name="treeNodes"></param>
        /// <param name="lis"></param>
        public void NodeToTxt(TreeNodeCollection treeNodes, List<string> lis)
        {
            // Pre-order walk, so parents are written before children. Format: "P", "P&S", a unit
            // under a sequence "P&S&u&", a group "P&S&G", and a unit in a group "P&S&G&u&". A
            // trailing '&' marks a unit.
            foreach (TreeNode tn in treeNodes)
            {
                // Level-2 nodes are told apart by image: 6 means unit, 4 means group. A level-2
                // node with another image writes no line.
                if (tn.Level == 0)
                {
                    lis.Add(tn.Text);
                }
                else if (tn.Level == 1)
                {
                    lis.Add(tn.Parent.Text + "&" + tn.Text);
                }
                else if (tn.Level == 2 && tn.ImageIndex == 6)
                {
                    lis.Add(tn.Parent.Parent.Text + "&" + tn.Parent.Text + "&" + tn.Text + "&");
                }
                else if (tn.Level == 2 && tn.ImageIndex == 4)
                {
                    lis.Add(tn.Parent.Parent.Text + "&" + tn.Parent.Text + "&" + tn.Text);
                }
                else if (tn.Level == 3)
                {
                    lis.Add(tn.Parent.Parent.Parent.Text + "&" + tn.Parent.Parent.Text + "&" + tn.Parent.Text + "&" + tn.Text + "&");
                }
                else if (tn.Nodes.Count == 0)
                {
                    // Leaves below level 3 write nothing. One message is shown per level above 3,
                    // e.g. two for a level-5 leaf.
                    TreeNode tna = tn;
                    for (int i = tn.Level; i >= 0; i--)
                    {
                        if (i > 3)
                        {
                            MessageBox.Show("树节点层级太多\"" + tna.Text + "\"不列入保存列表", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else if (i > 0) tna = tna.Parent;
                    }
                }
                // Recursion follows each node's own line, keeping the pre-order.
                if (tn.Nodes.Count > 0)
                {
                    NodeToTxt(tn.Nodes, lis); //递归循环
                }
            }
        }

        /// <summary>
        /// 树节点信息存储
        /// </summary>
        /// <param name="treeNodes"></param>
        /// <param name="dt"></param>
        public void NodeToTable(TreeNodeCollection treeNodes, System.Data.DataTable dt)
        {
            // Same walk and level rules as NodeToTxt, but into DataTable columns 0 to 3, with
            // ".UNIDATA" added to unit names instead of a trailing '&'.
            foreach (TreeNode tn in treeNodes)
            {
                if (tn.Level == 0)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = tn.Text;
                    dt.Rows.Add(dr);
                }
                else if (tn.Level == 1)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = tn.Parent.Text;
                    dr[1] = tn.Text;
                    dt.Rows.Add(dr);
                }
                else if (tn.Level == 2 && tn.ImageIndex == 6)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = tn.Parent.Parent.Text;
                    dr[1] = tn.Parent.Text;
                    dr[2] = tn.Text + ".UNIDATA";
                    dt.Rows.Add(dr);
                }
                else if (tn.Level == 2 && tn.ImageIndex == 4)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = tn.Parent.Parent.Text;
                    dr[1] = tn.Parent.Text;
                    dr[2] = tn.Text ?? "";
                    dt.Rows.Add(dr);
                }
                else if (tn.Level == 3)
                {
                    DataRow dr = dt.NewRow();
                    dr[0] = tn.Parent.Parent.Parent.Text;
                    dr[1] = tn.Parent.Parent.Text;
                    dr[2] = tn.Parent.Text;
                    dr[3] = tn.Text + ".UNIDATA";
                    dt.Rows.Add(dr);
                }
                else if (tn.Nodes.Count == 0)
                {
                    DataRow dr = dt.NewRow();
                    TreeNode tna = tn;
                    for (int i = tn.Level; i >= 0; i--)
                    {
                        if (i > 3)
                        {
                            MessageBox.Show("树节点层级太多\"" + tna.Text + "\"不列入保存列表", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        }
                        else
                        {
                            dr[i] = tna.Text;
                            if (i > 0) tna = tna.Parent;
                        }
                    }
                }
                if (tn.Nodes.Count > 0)
                {
                    NodeToTable(tn.Nodes, dt);
                }
            }
        }
        #endregion

        #region 树形菜单读取
        /// <summary>
        /// 读取树形菜单
        /// </summary>
        public void ToTreeView()
        {
            try
            {
                // The folder scan gives one row per path and decides which nodes exist. The saved
                // list only decides their order.
                DataTable dtDirs = GetDirsAll();       //从文件夹获取表格
                // With fewer than two scanned rows, no nodes are added, and the tree stays empty
                // after the caller's clear.
                if (dtDirs.Rows.Count < 2) return;
                DataTable dtT1 = new DataTable();       //读取文件获得表格
                // Each non-empty line is split on '&' into up to four columns. For example,
                // "P&S&G&u&" gives "P", "S", "G", "u.UNIDATA".
                if (File.Exists(sFileTree))
                {
                    dtT1.Columns.Add("一", Type.GetType("System.String"));   //工程名称
                    dtT1.Columns.Add("二", Type.GetType("System.String"));   //顺序名称
                    dtT1.Columns.Add("三", Type.GetType("System.String"));   //部位名称
                    dtT1.Columns.Add("四", Type.GetType("System.String"));   //构件名称
                    using (StreamReader sr = new StreamReader(sFileTree, Encoding.UTF8))
                    {
                        string line;
                        while ((line = sr.ReadLine()) != null)
                        {
                            if (line != "")
                            {
                                // Parts beyond the fourth are dropped.
                                DataRow dr = dtT1.NewRow();
                                // A trailing '&' marks a unit, whose file name ends in ".UNIDATA".
                                string[] mz = (line.EndsWith("&") ? line.TrimEnd('&') + ".UNIDATA" : line).Split(new char[] { '&' });
                                for (int i = 0; i < Math.Min(mz.Length, 4); i++) dr[i] = mz[i];   //数组最大为4
                                dtT1.Rows.Add(dr);
                            }
                        }
                        sr.Close();
                        sr.Dispose();
                    }
                }
                else if (File.Exists(Application.StartupPath + @"\set(testfiles)\FileTree"))
                    dtT1 = (DataTable)BinaryDeserialize(Application.StartupPath + @"\set(testfiles)\FileTree", "");
                // Both tables are compared only when a saved list gave rows; otherwise the scan
                // keeps its own order.
                if (dtT1 != null && dtT1.Rows.Count > 0)   //实际工程文件树与文件夹对照
                {
                    for (int j = 0; j < dtDirs.Rows.Count; j++)  //dtDirs为文件夹扫描出的表格
                    {
                        DataRow dirRow = dtDirs.Rows[j];
                        string dirPath = (string)dirRow[0];                       //工程名称
                        if (!(dirRow[1] is System.DBNull)) dirPath = dirPath + "&" + (string)dirRow[1];      //顺序名称
                        if (!(dirRow[2] is System.DBNull)) dirPath = dirPath + "&" + (string)dirRow[2];      //部位名称
                        if (!(dirRow[3] is System.DBNull)) dirPath = dirPath + "&" + (string)dirRow[3];      //构建名称
                        for (int j1 = 0; j1 < dtT1.Rows.Count; j1++)  //读取文件获得的表格
                        {
                            DataRow savedRow = dtT1.Rows[j1];
                            string savedPath = (string)savedRow[0];
                            if (!(savedRow[1] is System.DBNull)) savedPath = savedPath + "&" + (string)savedRow[1];
                            if (!(savedRow[2] is System.DBNull)) savedPath = savedPath + "&" + (string)savedRow[2];
                            if (!(savedRow[3] is System.DBNull)) savedPath = savedPath + "&" + (string)savedRow[3];
                            if (dirPath == savedPath)      //实际工程文件树与扫描文件夹相同
                            {
                                dirRow[4] = j1;
                                break;
                            }
                        }
                    }
                    // Rows that matched a saved line get that line's index in column "44"
                    // (dirRow[4]), so sorting on it restores the saved order; rows that matched
                    // nothing keep an empty "44" and sort ahead of the matched rows.
                    dtDirs.DefaultView.Sort = "44 asc";
                }
                // Takes the rows in sorted order when a sort was set, or scan order otherwise.
                DataTable dtsx = dtDirs.DefaultView.ToTable();
                // Rows whose column "33" is exactly "." and that matched no saved line are
                // dropped; the walk goes backwards so removals do not skip rows.
                for (int j = dtsx.Rows.Count - 1; j >= 0; j--)
                {
                    if (dtsx.Rows[j]["33"].ToString() == "." && dtsx.Rows[j]["44"].ToString() == "")
                    {
                        dtsx.Rows.RemoveAt(j);
                    }
                }
                // Builds the nodes from the ordered rows into the tree's root collection.
                TableToNode(dtsx, Nodes);        //把TreeView和DataTable结合
            }
            catch (Exception e)
            {
                MessageBox.Show("树初始化" + e.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// 将表格数据转化成树形菜单
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="treeNodes"></param>
        public void TableToNode(DataTable dt, TreeNodeCollection treeNodes)
        {
            // Four passes, one per level, so every parent node exists before its children are
            // added.
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < dt.Rows.Count; j++)
                {
                    TreeNodeCollection nd = treeNodes;
                    DataRow dr = dt.Rows[j];
                    // A row shorter than this level adds nothing in this pass.
                    if (dr[i] is DBNull) continue;
                    string sn = (string)dr[i];                           //文件名称
                    string snm = (string)dr[0];                          //节点名称
                    // Goes down by key: node Names here are ancestor texts joined by '_'. For
                    // example, row (P, S, G, u.UNIDATA) at level 3 follows "P", "P_S", "P_S_G" and
                    // uses key "P_S_G_u.UNIDATA". A missing parent makes nd[snm] null, and the
                    // exception ends ToTreeView's try.
                    for (int k = 1; k <= i; k++)
                    {
                        nd = nd[snm].Nodes;
                        snm = snm + "_" + (string)dr[k];
                    }
                    // Rows repeat their ancestors, so a key that already exists is skipped instead
                    // of making a duplicate.
                    if (nd.ContainsKey(snm)) continue;
                    // A unit is shown without its extension, with images 6/7. Folders use the pair
                    // for their level.
                    if (sn.Contains(".UNIDATA"))
                    {
                        sn = sn.Split(new string[] { ".UNIDATA" }, StringSplitOptions.RemoveEmptyEntries)[0];
                        TreeNode tvn = new TreeNode();
                        tvn.Text = sn;
                        tvn.Name = snm;
                        tvn.ToolTipText = sn;
                        tvn.Expand();
                        tvn.ImageIndex = 6;
                        tvn.SelectedImageIndex = 7;
                        nd.Add(tvn);
                    }
                    else
                    {
                        TreeNode tvn = new TreeNode();
                        tvn.Text = sn;
                        tvn.Name = snm;
                        tvn.ToolTipText = sn;
                        tvn.Expand();
                        tvn.ImageIndex = i * 2;
                        tvn.SelectedImageIndex = i * 2 + 1;
                        nd.Add(tvn);
                    }
                }
            }
        }

        /// <summary>
        /// 从文件夹读取指定文件
        /// </summary>
        /// <returns></returns>
        public DataTable GetDirsAll()
        {
            // Columns "aa", "11", "22", "33" hold project, sequence, group and unit names. Int32
            // column "44" is left for the saved-order index that ToTreeView fills.
            DirectoryInfo di = new DirectoryInfo(sBookstructure);
            DataTable dt = new DataTable();
            dt.Columns.Add("aa", Type.GetType("System.String"));
            dt.Columns.Add("11", Type.GetType("System.String"));
            dt.Columns.Add("22", Type.GetType("System.String"));
            dt.Columns.Add("33", Type.GetType("System.String"));
            dt.Columns.Add("44", Type.GetType("System.Int32"));
            // Starts at -1 so that the structure root itself counts as level 0.
            GetDirs(ref dt, di, -1);
            return dt;
        }
        /// <summary>
        /// 递归视图转化成表格；树目录第0层记为工程
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="dir"></param>
        /// <param name="level"></param>
        public void GetDirs(ref DataTable dt, DirectoryInfo dir, int level)
        {
            // level is 0 for the root, 1 inside a project, 2 inside a sequence. Groups are listed
            // but not entered, so the scan stops there.
            level++;
            DirectoryInfo[] subDirs = dir.GetDirectories();   //返回当前目录下的子目录
            // A folder with no subfolders adds one row naming it and its ancestors up to the
            // project. For example, an empty sequence "S" in "P" gives (P, S).
            if (subDirs.Length == 0)     //是最终文件夹
            {
                DataRow dr = dt.NewRow();
                DirectoryInfo child = dir;
                for (int i = 0; i < level; i++)
                {
                    dr[level - 1 - i] = child.Name;
                    child = child.Parent;
                }
                dt.Rows.Add(dr);
            }
            else        //不是最底层级目录
            {
                for (int i = 0; i < subDirs.Length; i++)
                {
                    DirectoryInfo dirsub = subDirs[i];
                    // Unit files placed straight in a project folder only cause a warning; they
                    // get no row.
                    if (level == 0)     //;工程
                    {
                        FileInfo[] files = dirsub.GetFiles("*.UNIDATA");    //找到特定格式文件
                        if (files.Length != 0) MessageBox.Show("该工程\"" + files[0].Name + "\"被放在第二级文件，请重新选择：\r\n\"" + dirsub.Name + "\"", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        GetDirs(ref dt, subDirs[i], level);
                    }
                    else if (level == 1)     //;类目
                    {
                        // A sequence adds one row per unit file in it, or a bare (P, S) row when
                        // it has none. It is then scanned for groups, which can add the same (P,
                        // S) row again; TableToNode skips the repeat.
                        string wgsx = dirsub.Parent.Name;
                        string WGMC = dirsub.Name;
                        FileInfo[] files = dirsub.GetFiles("*.UNIDATA");    //含有.UNIDATA的文件集合
                        if (files.Length == 0)
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = wgsx;
                            dr[1] = WGMC;
                            dt.Rows.Add(dr);
                        }
                        else
                        {
                            for (int i1 = 0; i1 < files.Length; i1++)
                            {
                                if (files[i1].Name.ToLower().EndsWith(".unidata"))
                                {
                                    DataRow dr = dt.NewRow();
                                    dr[0] = wgsx;
                                    dr[1] = WGMC;
                                    dr[2] = files[i1].Name;
                                    dt.Rows.Add(dr);
                                }
                            }
                        }
                        // A sequence with subfolders reaches the level-2 branch; one without them
                        // adds a leaf row.
                        GetDirs(ref dt, subDirs[i], level);
                    }
                    else if (level == 2)    //构件层级 
                    {
                        // A group adds one row per unit file, or (P, S, G) when empty. Subfolders
                        // inside a group only cause a warning and are not read.
                        string wgsx = dirsub.Parent.Parent.Name;
                        string wgzl = dirsub.Parent.Name;
                        string WGMC = dirsub.Name;
                        DirectoryInfo[] fileFS = dirsub.GetDirectories();    //构件下的文件夹
                        // The message names the path but does not stop the scan.
                        if (fileFS.Length != 0) MessageBox.Show("工程\\顺序\\栋号\\楼层为构件终结层，该层不能包含文件夹\r\n\r\n该文件路径无法使用：" + wgsx + @"\" + wgzl + @"\" + WGMC + "，请移除", @"", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        FileInfo[] files = dirsub.GetFiles("*.UNIDATA");    //含有.UNIDATA的文件集合
                        if (files.Length == 0)      //为0路径结束
                        {
                            DataRow dr = dt.NewRow();
                            dr[0] = wgsx;
                            dr[1] = wgzl;
                            dr[2] = WGMC;
                            dt.Rows.Add(dr);
                        }
                        else        //构件路径后面的文件赋值给文件字段
                        {
                            for (int i1 = 0; i1 < files.Length; i1++)
                            {
                                if (files[i1].Name.ToLower().EndsWith(".unidata"))      //构件文件字段
                                {
                                    DataRow dr = dt.NewRow();
                                    dr[0] = wgsx;
                                    dr[1] = wgzl;
                                    dr[2] = WGMC;
                                    dr[3] = files[i1].Name;
                                    dt.Rows.Add(dr);
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region 序列化读取，funcs for Deserialize
        /// <summary>
        /// 存储文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="obj"></param>
        public void BinarySerialize(string fileName, object obj)
        {
            // Writes obj to fileName with BinaryFormatter, replacing any existing file. Errors are
            // shown, and the stream is closed in every case.
            FileStream fs = null; //序列化文件就是将对象写入到该文件中保存

            try
            {
                BinaryFormatter formatter = new BinaryFormatter(); //创建BinaryFormatter类型对象

                fs = new FileStream(fileName, FileMode.Create); //创建FileStream类型的流

                formatter.Serialize(fs, obj);  //调用Serialize方法进行序列化

            }
            catch (System.Exception ce)
            {
                MessageBox.Show(ce.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (fs != null) fs.Close(); //关闭流
            }
        }
        /// <summary>
        /// 读取文件
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public object BinaryDeserialize(string fileName, string errorText)
        {
            // Returns the read object, or null after showing errorText with the exception message.
            // ToTreeView casts the result to a DataTable.
            object obj = null; //声明obj类型为object

            FileStream fs = null;
            try
            {
                BinaryFormatter formatter = new BinaryFormatter(); //创建BinaryFormatter类型对象

                fs = new FileStream(fileName, FileMode.Open);//把文件存入到流

                // The stream is closed in finally whether or not reading throws.
                obj = formatter.Deserialize(fs);  //调用Deserialize方法反序列化

            }
            catch (System.Exception ce)
            {
                MessageBox.Show(errorText + ce.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + "\r\n" + MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                if (fs != null) fs.Close();  //关闭流
            }

            return obj;  //返回获取的obj对象
        }
        #endregion

        /// <summary>
        /// 树形菜单勾选
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Setting Checked in CheckChildNodes raises this event again. The flag makes those
            // nested events return at once, so only the user's click drives the cascade.
            if (!afterCheckEnabled) return;
            afterCheckEnabled = false;
            //向下遍历所有子节点
            CheckChildNodes(e.Node, e.Node.Checked);
            afterCheckEnabled = true;
        }

        /// <summary>
        /// 遍历树子节点，勾选时同时勾选上级节点，子节点随之勾选
        /// </summary>
        /// <param name="treenode"></param>
        /// <param name="sChecked"></param>
        private void CheckChildNodes(TreeNode treenode, bool sChecked)
        {
            // Checking a node also checks every ancestor up to the project; unchecking leaves
            // ancestors as they are. For example, checking a unit checks its group, sequence and
            // project.
            if (sChecked == true && treenode.Level > 0)
            {
                TreeNode current = treenode;
                for (int i = current.Level; i > 0; i--)
                {
                    current.Parent.Checked = true;
                    current = current.Parent;
                }
            }
            // Every descendant then gets the clicked node's state, at any depth.
            foreach (TreeNode tn in treenode.Nodes)         //向下
            {
                tn.Checked = sChecked;
                if (tn.Nodes.Count > 0) CheckChildNodes(tn, sChecked);
            }
        }
        /// <summary>
        /// 树节点重绘
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void tvwMY_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Keeps system drawing for every node, even though the draw mode asks for owner
            // drawing.
            e.DrawDefault = true;
        }
    }
}
