/*
 * Exercises the project tree against real folders under set\BOOKSTRUCTURE beside the start folder:
 * each test writes unit files with Unit, rebuilds the tree with RefreshTreeView, then drives
 * private Tvw handlers for menu clicks, node clicks and drag-drop by reflection and checks both
 * nodes and files. The constructor starts from a fresh setup, deletes and recreates the set
 * folder, points DgvGJ.dgvPath at it and logs each grid command in commands, the second grid's
 * with a dgv2 prefix. A 20 ms timer answers every modal form with the next queued result, or
 * Cancel once the queue is empty, and logs its text or type name in boxes, so a test can both
 * steer and count questions. Dispose stops the timer, closes leftover forms, deletes the set
 * folder and restores the statics.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawShape;
using NPOI.HSSF.UserModel;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// The project tree (Tvw) joined as the main window joins it: the two grids, DgvGJ.dgvPath at
    /// set\BOOKSTRUCTURE\ under the start folder, the grids' commands subscribed, RefreshTreeView.
    /// Modal boxes and dialogs are closed from a timer with the next of answers (else Cancel); the
    /// text of each (a dialog: its type name) is kept in boxes.
    /// </summary>
    [Collection("Table.setup")]
    public class TreeTests : IDisposable
    {
        /// <summary>
        /// Set is deleted whole before and after each test, so nothing else can be kept there; Root
        /// is where the tree finds projects.
        /// </summary>
        static readonly string Set = Application.StartupPath + @"\set";
        static readonly string Root = Set + @"\BOOKSTRUCTURE\";
        static readonly string Name = Form_zh.zh["名称"], Size = Form_zh.zh["配点"], Count = Form_zh.zh["根数"], Shape = Form_zh.zh["字段2"];

        /// <summary>
        /// Captured per instance so Dispose can put back the statics the constructor replaces.
        /// </summary>
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;
        readonly string dgvPath = DgvGJ.dgvPath;
        /// <summary>
        /// Holds dgv1 and the tree so drag-drop points and label edits have real bounds once the
        /// form is shown.
        /// </summary>
        readonly Form host = new Form();
        readonly Tvw tvw = new Tvw();
        readonly DgvGJ dgv1 = new DgvGJ(), dgv2 = new DgvGJ();
        readonly List<string> commands = new List<string>();
        /// <summary>
        /// Taken in order, one per modal form the timer finds; a test queues only the answers its
        /// questions need, and any further box gets Cancel.
        /// </summary>
        readonly Queue<DialogResult> answers = new Queue<DialogResult>();
        readonly List<string> boxes = new List<string>();
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so it still fires while a modal form runs
        /// its own message loop.
        /// </summary>
        readonly Timer boxTimer = new Timer { Interval = 20 };

        public TreeTests()
        {
            // Replaced with the default column list before the grids below are created.
            DgvGJ.columnProps = Form_zh.DgvGJColumns();
            Table.setup = new TableSetup();
            // ReadSetup is pointed at a random temp name that no test creates.
            Table.ReadSetup(Path.Combine(Path.GetTempPath(), "etable-none-" + Guid.NewGuid().ToString("N") + ".txt"));
            // Set after ReadSetup, so this flag stays false whatever ReadSetup leaves in the
            // setup.
            Table.setup.CreateTables = false;
            // Runs first so folders left by a failed run do not show up in the tree.
            Clean();
            Directory.CreateDirectory(Root);
            DgvGJ.dgvPath = Root;
            dgv1.CreateTable();
            dgv2.CreateTable();
            // Commands are logged in raise order, so a test can check the last one the tree
            // caused.
            dgv1.onSetCommand += c => commands.Add(c);
            dgv2.onSetCommand += c => commands.Add("dgv2 " + c);
            tvw.dgv1 = dgv1;
            tvw.dgv2 = dgv2;
            tvw.Dock = DockStyle.Left;
            host.Controls.Add(dgv1);
            host.Controls.Add(tvw);
            boxTimer.Tick += (s, e) =>
            {
                // Only modal forms are answered; the ToArray copy lets forms close while the loop
                // runs.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToArray())
                {
                    // When the form has no msgbox_text field, or its value is null, the type name
                    // is logged instead, as for PrintPreviewDialog.
                    boxes.Add(f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(f) as string ?? f.GetType().Name);
                    // Setting DialogResult on a modal form ends its ShowDialog with that result.
                    f.DialogResult = answers.Count > 0 ? answers.Dequeue() : DialogResult.Cancel;
                }
            };
            boxTimer.Start();
        }

        public void Dispose()
        {
            // Stopping the timer first means no further form is answered or logged while the rest
            // is torn down.
            boxTimer.Dispose();
            // Every open form but the host is closed, so no dialog outlives its test.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != host).ToArray()) f.Close();
            host.Dispose();
            Clean();
            DgvGJ.columnProps = columnProps;
            DgvGJ.dgvPath = dgvPath;
            Table.setup = new TableSetup();
        }

        static void Clean()
        {
            if (Directory.Exists(Set)) Directory.Delete(Set, true);
        }

        /// <summary>A unit file saved from a grid as the program saves it; rows: 名称, 规格, 根数, 下料, 重量.</summary>
        static void Unit(string path, string sameCount, params string[][] rows)
        {
            // A grid is built and saved the way the program saves one, so the tree reads files of
            // its real format.
            DgvGJ g = new DgvGJ();
            g.CreateTable();
            foreach (string[] r in rows)
            {
                int i = g.Rows.Add();
                g[Name, i].Value = r[0];
                g["Buzzhu", i].Value = (i + 1).ToString();
                g[Size, i].Value = r[1];
                g[Count, i].Value = r[2];
                g["Length", i].Value = r[3];
                g["Weight", i].Value = r[4];
                // The shape cell holds JTU data built from the row's length, so each bar has a
                // shape.
                g[Shape, i].Value = JTU.WriteData(CreateJtu.CreateJtu_ZY(new[] { "-180" }, null, new[] { r[3] }, null, null));
            }
            // The file goes to Root plus path plus .UNIDATA, and FileTree is the path with
            // backslashes turned into underscores, e.g. P1\S1\》0 gives P1_S1_》0; sameCount is
            // stored as the table's SameCount.
            E_Table.Save(Root + path + ".UNIDATA", new E_Table { FileTree = path.Replace("\\", "_"), SameCount = sameCount }, g, "");
        }

        void Invoke(string method, params object[] args)
        {
            // The handlers are private, so they are found by name; any throw inside one arrives
            // wrapped in a TargetInvocationException.
            typeof(Tvw).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tvw, args);
        }

        void Menu(string item)
        {
            // The item text is the literal menu label, with no Form_zh lookup, unlike the grid's
            // menu helper.
            Invoke("tvwMY_MenuItemClicked", tvw, new ToolStripItemClickedEventArgs(new ToolStripMenuItem(item)));
        }

        void Click(TreeNode node)
        {
            // Imitates a single left click on node.
            Invoke("tvwMY_NodeMouseClick", tvw, new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 1, 0, 0));
        }

        TreeNode Node(params string[] texts)
        {
            TreeNodeCollection nodes = tvw.Nodes;
            TreeNode n = null;
            foreach (string t in texts)
            {
                // Single throws when a level has no node or two nodes with that text, so a missing
                // or doubled name fails the test at once.
                n = nodes.Cast<TreeNode>().Single(x => x.Text == t);
                nodes = n.Nodes;
            }
            return n;
        }

        /// <summary>The tree as "P/S/unit" lines, depth first.</summary>
        static List<string> Lines(TreeNodeCollection nodes, string prefix = "")
        {
            // Each node adds its own line and then its children with its path as prefix, keeping
            // tree order; P1 with child S1 gives P1 then P1/S1.
            List<string> l = new List<string>();
            foreach (TreeNode n in nodes)
            {
                l.Add(prefix + n.Text);
                l.AddRange(Lines(n.Nodes, prefix + n.Text + "/"));
            }
            return l;
        }

        [Fact]
        public void TheTreeIsBuiltFromTheFolders()
        {
            Unit(@"P1\S1\》0", "1");
            Unit(@"P1\S1\》1", "1");
            Unit(@"P1\S2\G1\》0", "1");
            Unit(@"P2\S1\》0", "1");
            tvw.RefreshTreeView();

            // Folder order from disk is not part of the check, so the lines are sorted ordinally
            // first.
            Assert.Equal(new[] { "P1", "P1/S1", "P1/S1/》0", "P1/S1/》1", "P1/S2", "P1/S2/G1", "P1/S2/G1/》0", "P2", "P2/S1", "P2/S1/》0" },
                Lines(tvw.Nodes).OrderBy(s => s, StringComparer.Ordinal));
            // A unit node's Name ends with .UNIDATA, while its Text is just 》0.
            Assert.EndsWith(".UNIDATA", Node("P1", "S2", "G1", "》0").Name);
            // Building the tree raised no message box.
            Assert.Empty(boxes);
        }

        void Drop(object dragged, TreeNode target)
        {
            // DragEventArgs carries screen coordinates, so the point 4 pixels into the target and
            // halfway down is converted; bounds are only real once the host is shown and the tree
            // expanded.
            Point p = tvw.PointToScreen(new Point(target.Bounds.X + 4, target.Bounds.Y + target.Bounds.Height / 2));
            // A dragged node is wrapped in a new DataObject, while a DataObject passed in, such as
            // a file drop, is used as it is.
            Invoke("tvwMY_DragDrop", tvw, new DragEventArgs(dragged as DataObject ?? new DataObject(dragged), 0, p.X, p.Y, DragDropEffects.Move, DragDropEffects.Move));
        }

        [Fact]
        public void ADraggedNodeMovesBeforeItsSiblingAndTheSavedOrderRebuildsTheTree()
        {
            Unit(@"P1\S1\》0", "1");
            Unit(@"P1\S1\》1", "1");
            Unit(@"P2\S1\》0", "1");
            tvw.RefreshTreeView();
            // Shown and expanded so every node has bounds a drop can aim at.
            host.Show();
            tvw.ExpandAll();

            // A node dropped on its sibling moves before it: P2 before P1, then 》1 before 》0.
            Drop(Node("P2"), Node("P1"));
            Drop(Node("P1", "S1", "》1"), Node("P1", "S1", "》0"));
            Drop(Node("P2", "S1"), Node("P1", "S1"));   // not a sibling: nothing moves

            string[] order = { "P2", "P2/S1", "P2/S1/》0", "P1", "P1/S1", "P1/S1/》1", "P1/S1/》0" };
            Assert.Equal(order, Lines(tvw.Nodes));
            // The saved list has one line per node with its path joined by &, and unit lines end
            // in an extra &, e.g. P2/S1/》0 is saved as P2&S1&》0&.
            Assert.Equal(new[] { "P2", "P2&S1", "P2&S1&》0&", "P1", "P1&S1", "P1&S1&》1&", "P1&S1&》0&" }, File.ReadAllLines(Set + @"\FileTree"));
            // Only the order is saved: the files stay where they are.
            Assert.True(File.Exists(Root + @"P1\S1\》1.UNIDATA"));

            // Rebuilding reads the saved list, so the dragged order survives.
            tvw.RefreshTreeView();
            Assert.Equal(order, Lines(tvw.Nodes));
            // A folder the saved list does not know comes first.
            Unit(@"P0\S1\》0", "1");
            tvw.RefreshTreeView();
            Assert.Equal(new[] { "P0", "P0/S1", "P0/S1/》0" }.Concat(order), Lines(tvw.Nodes));
            // With no nodes the list is removed.
            tvw.Nodes.Clear();
            tvw.SaveTreeList();
            Assert.False(File.Exists(Set + @"\FileTree"));
            Assert.Empty(boxes);
        }

        [Fact]
        public void ADrawingDroppedOnAUnitIsCopiedIntoItsFolder()
        {
            Unit(@"P1\S1\》0", "1");
            // The saved list is written directly so the tree order is known before the drop.
            File.WriteAllLines(Set + @"\FileTree", new[] { "P1", "P1&S1", "P1&S1&》0&" });
            tvw.RefreshTreeView();
            host.Show();
            tvw.ExpandAll();
            File.WriteAllText(Set + @"\plan.dwg", "");

            // A file dropped on a unit is copied into that unit's folder and shown beside it under
            // its name without extension.
            Drop(new DataObject(DataFormats.FileDrop, new[] { Set + @"\plan.dwg" }), Node("P1", "S1", "》0"));

            Assert.Empty(boxes);
            Assert.True(File.Exists(Root + @"P1\S1\plan.dwg"));
            Assert.Equal(new[] { "》0", "plan" }, Node("P1", "S1").Nodes.Cast<TreeNode>().Select(n => n.Text));
        }

        [Fact]
        public void ClickingAUnitSavesTheChangedOpenTableFirstAndMarksTheNewPlace()
        {
            Unit(@"P1\S1\》0", "1", new[] { "KL1", "C12", "4", "3000", "10.6" });
            Unit(@"P1\S1\》1", "1");
            Unit(@"P2\S1\》0", "1");
            tvw.RefreshTreeView();
            // dgv1 opens 》0; then a name is changed and isSave is set, marking the open table as
            // changed.
            dgv1.e_Table = E_Table.Read(Root + @"P1\S1\》0.UNIDATA", "", dgv1);
            dgv1[Name, 0].Value = "KL9";
            dgv1.isSave = true;
            // Yes answers the save question the click raises.
            answers.Enqueue(DialogResult.Yes);

            Click(Node("P1", "S1", "》1"));

            // The question names the open table by its FileTree.
            Assert.Equal(new[] { "P1_S1_》0有修改, 是否要保存!" }, boxes);
            Assert.Equal("KL9", E_Table.Read(Root + @"P1\S1\》0.UNIDATA", "", null).dt.Rows[0][Name]);
            Assert.Same(Node("P1", "S1", "》1"), tvw.SelectedNode);
            // Image indexes follow the new selection: its project gets 1, its sequence 3, and the
            // other project stays at 0.
            Assert.Equal(1, Node("P1").ImageIndex);
            Assert.Equal(3, Node("P1", "S1").ImageIndex);
            Assert.Equal(0, Node("P2").ImageIndex);
            // A folder click opens nothing.
            boxes.Clear();
            // With the table marked changed again, the folder click still raises no box.
            dgv1.isSave = true;
            Click(Node("P2", "S1"));
            Assert.Empty(boxes);
        }

        [Fact]
        public void ANewProjectGetsItsFirstSequenceAndUnit()
        {
            tvw.RefreshTreeView();
            // No declines the formal-area question; the new project then gets the sequence 新增顺序1
            // and the unit 》0, which becomes the open table and the selection.
            answers.Enqueue(DialogResult.No);

            tvw.FormAdds("新增工程");

            Assert.Equal(new[] { "是否为当前构件分配正式区域?" }, boxes);
            Assert.Equal(new[] { "新增工程1", "新增工程1/新增顺序1", "新增工程1/新增顺序1/》0" }, Lines(tvw.Nodes));
            Assert.True(File.Exists(Root + @"新增工程1\新增顺序1\》0.UNIDATA"));
            Assert.Equal("新增工程1_新增顺序1_》0", dgv1.e_Table.FileTree);
            Assert.Same(Node("新增工程1", "新增顺序1", "》0"), tvw.SelectedNode);
        }

        [Fact]
        public void NewFoldersAndUnitsGoUnderTheSelectedNode()
        {
            Unit(@"P1\S1\》0", "1");
            tvw.RefreshTreeView();

            // A sequence given a formal area gets its unit at once, beside the settings.
            tvw.SelectedNode = Node("P1");
            // Yes gives the new sequence a formal area; its unit is then 》1 rather than 》0.
            answers.Enqueue(DialogResult.Yes);
            Menu("新增顺序");
            Assert.True(File.Exists(Root + @"P1\新增顺序1\》1.UNIDATA"));
            // Each new group unit takes the next free number.
            tvw.SelectedNode = Node("P1", "S1");
            Menu("新增分组");
            // The selection is reset before each add so both new units land in S1.
            tvw.SelectedNode = Node("P1", "S1");
            Menu("新增分组");
            // The new units 》1 and 》2 follow the existing 》0.
            Assert.Equal(new[] { "》0", "》1", "》2" }, Node("P1", "S1").Nodes.Cast<TreeNode>().Select(n => n.Text));
            Assert.True(File.Exists(Root + @"P1\S1\》2.UNIDATA"));
            // A group, a building and a floor are folders inside the selected one.
            tvw.SelectedNode = Node("P1");
            Menu("新增分组");
            tvw.SelectedNode = Node("P1");
            Menu("新增栋号");
            tvw.SelectedNode = Node("P1", "S1");
            Menu("新增楼层");
            Assert.True(File.Exists(Root + @"P1\新增分组1\》0.UNIDATA"));
            Assert.True(File.Exists(Root + @"P1\新增栋号1\》0.UNIDATA"));
            Assert.True(File.Exists(Root + @"P1\S1\新增楼层1\》0.UNIDATA"));
            Assert.Equal("》0", Node("P1", "S1", "新增楼层1", "》0").Text);
            // No other top-level folder appears, so every add stayed inside P1.
            Assert.Equal(new[] { "P1" }, Directory.GetDirectories(Root).Select(Path.GetFileName));
            // Only the sequence add asked about a formal area.
            Assert.Equal(new[] { "是否为当前构件分配正式区域?" }, boxes);
        }

        /// <summary>The label edit of the tree: the edit box gets the text, then the edit ends.</summary>
        void Rename(TreeNode node, string label)
        {
            // BeginEdit opens the tree's edit TextBox as a child control, Single requires exactly
            // one, and EndEdit(false) commits the typed text.
            node.BeginEdit();
            tvw.Controls.OfType<TextBox>().Single().Text = label;
            node.EndEdit(false);
        }

        [Fact]
        public void RenamingMovesTheFileOrFolderAndRefusesBadOrTakenNames()
        {
            Unit(@"P1\S1\》0", "1");
            Unit(@"P1\S2\》0", "1");
            tvw.RefreshTreeView();
            // Shown so the label edit has a live tree to open its edit box in.
            host.Show();
            tvw.ExpandAll();

            // Renaming the unit moves its file, dgv1's FileTree follows the new name, and Save is
            // the last command.
            Rename(Node("P1", "S1", "》0"), "KL1");
            Assert.True(File.Exists(Root + @"P1\S1\KL1.UNIDATA"));
            Assert.False(File.Exists(Root + @"P1\S1\》0.UNIDATA"));
            Assert.Equal("P1_S1_KL1", dgv1.e_Table.FileTree);
            Assert.Equal("Save", commands.Last());
            // Renaming the sequence moves its folder with the unit inside.
            Rename(Node("P1", "S1"), "S9");
            Assert.True(File.Exists(Root + @"P1\S9\KL1.UNIDATA"));
            Assert.Equal(new[] { "P1", "P1/S2", "P1/S2/》0", "P1/S9", "P1/S9/KL1" }, Lines(tvw.Nodes).OrderBy(l => l, StringComparer.Ordinal));

            // S9 is now taken and S 2 is refused as illegal, so each rename raises one box and S2
            // stays with its file.
            Rename(Node("P1", "S2"), "S9");
            Rename(Node("P1", "S2"), "S 2");
            Assert.True(File.Exists(Root + @"P1\S2\》0.UNIDATA"));
            Assert.NotNull(Node("P1", "S2"));
            Assert.Equal(2, boxes.Count);
            Assert.StartsWith("该名称已经存在", boxes[0]);
            Assert.StartsWith("不要使用非法字符", boxes[1]);
        }

        [Fact]
        public void APastedCopyIsMarkedCopiedUntilItsNameIsFree()
        {
            Unit(@"P1\S1\》0", "1");
            Unit(@"P1\S1\G1\》0", "1");
            Unit(@"P1\S2\》0", "1");
            Unit(@"P1\S2\G2\》0", "1");
            tvw.RefreshTreeView();

            // A unit into a sequence that has one of that name, twice.
            tvw.SelectedNode = Node("P1", "S1", "》0");
            Menu("复制节点");
            tvw.SelectedNode = Node("P1", "S2");
            Menu("粘贴节点");
            tvw.SelectedNode = Node("P1", "S1", "》0");
            Menu("复制节点");
            tvw.SelectedNode = Node("P1", "S2", "》0");
            Menu("粘贴节点");
            Assert.True(File.Exists(Root + @"P1\S2\》0（复制）.UNIDATA"));
            Assert.True(File.Exists(Root + @"P1\S2\》0（复制）（复制）.UNIDATA"));
            Assert.Equal(new[] { "G2", "》0", "》0（复制）", "》0（复制）（复制）" }, Node("P1", "S2").Nodes.Cast<TreeNode>().Select(n => n.Text));
            // A group into another sequence: the folder with its units, the node beside them.
            tvw.SelectedNode = Node("P1", "S1", "G1");
            Menu("复制节点");
            tvw.SelectedNode = Node("P1", "S2");
            Menu("粘贴节点");
            // The group folder is copied with its unit and named with （复制）.
            Assert.True(File.Exists(Root + @"P1\S2\G1（复制）\》0.UNIDATA"));
            Assert.Equal("》0", Node("P1", "S2", "G1（复制）", "》0").Text);
            // Nothing is pasted at a level the copy does not fit.
            tvw.SelectedNode = Node("P1", "S1", "》0");
            Menu("复制节点");
            tvw.SelectedNode = Node("P1", "S2", "G2", "》0");
            Menu("粘贴节点");
            // The only box of the whole test is this refusal, so the earlier pastes asked nothing,
            // and G2 still holds its single file.
            Assert.Equal(new[] { "级别不对" }, boxes);
            Assert.Single(Directory.GetFiles(Root + @"P1\S2\G2"));
        }

        [Fact]
        public void DeletingANodeRemovesItsFileOrFolderAfterTheQuestion()
        {
            Unit(@"P1\S1\》0", "1");
            Unit(@"P1\S1\》1", "1");
            Unit(@"P1\S2\》0", "1");
            tvw.RefreshTreeView();

            tvw.SelectedNode = Node("P1", "S1", "》1");
            // With nothing queued the timer answers Cancel, so this first delete leaves the file.
            Menu("删除节点");
            Assert.True(File.Exists(Root + @"P1\S1\》1.UNIDATA"));
            // OK confirms the second attempt.
            answers.Enqueue(DialogResult.OK);
            tvw.SelectedNode = Node("P1", "S1", "》1");
            Menu("删除节点");
            Assert.False(File.Exists(Root + @"P1\S1\》1.UNIDATA"));
            Assert.Equal(new[] { "》0" }, Node("P1", "S1").Nodes.Cast<TreeNode>().Select(n => n.Text));
            answers.Enqueue(DialogResult.OK);
            tvw.SelectedNode = Node("P1", "S2");
            Menu("删除节点");
            // Deleting a sequence removes its folder with the units inside.
            Assert.False(Directory.Exists(Root + @"P1\S2"));
            Assert.Equal(new[] { "S1" }, Node("P1").Nodes.Cast<TreeNode>().Select(n => n.Text));
            // The question names the node's text and is asked once per attempt, including the
            // cancelled one.
            Assert.Equal(new[] { "确认删除项目》1吗？", "确认删除项目》1吗？", "确认删除项目S2吗？" }, boxes);
        }

        [Fact]
        public void CheckingANodeChecksItsAncestorsAndChildren()
        {
            Unit(@"P1\S1\》0", "1");
            Unit(@"P1\S1\》1", "1");
            Unit(@"P1\S2\》0", "1");
            tvw.RefreshTreeView();
            // Check boxes are turned on after the tree is built.
            tvw.CheckBoxes = true;

            // Checking a unit checks its ancestors but not its siblings or other branches.
            Node("P1", "S1", "》1").Checked = true;
            Assert.True(Node("P1").Checked);
            Assert.True(Node("P1", "S1").Checked);
            Assert.False(Node("P1", "S1", "》0").Checked);
            Assert.False(Node("P1", "S2").Checked);
            // Checking a folder checks its children.
            Node("P1", "S2").Checked = true;
            Assert.True(Node("P1", "S2", "》0").Checked);
            // Unchecking the project unchecks every node below it.
            Node("P1").Checked = false;
            Assert.False(Node("P1", "S1", "》1").Checked);
            Assert.False(Node("P1", "S2", "》0").Checked);
        }

        OptimizingForm Optimizer()
        {
            // Takes the optimiser form the menu opened, requires that no box appeared so far, and
            // returns it after closing it.
            OptimizingForm f = Application.OpenForms.OfType<OptimizingForm>().SingleOrDefault();
            Assert.Equal(new string[0], boxes);
            f.Close();
            return f;
        }

        [Fact(Skip = "OptimizingForm's Load opens its icon through a hidden string (OptimizingForm.cs:71); under Mono the failed Load leaves later message boxes unshown")]
        public void ProjectAndFloorStatisticsReachTheCuttingOptimiser()
        {
            // Units are saved with set counts 2 and 1; rows give name, size, count, length and
            // weight, and the C14 row has no name.
            Unit(@"P1\S1\》0", "2", new[] { "KL1", "C12", "4", "3000", "10.6" }, new[] { "KL1", "C12", "2", "3000", "5.3" },
                new[] { "KL1", "A6.5", "10", "1200", "3.1" }, new[] { "", "C14", "3", "2000", "7.2" });
            Unit(@"P1\S2\》0", "1", new[] { "KL1", "C12", "1", "3000", "2.7" }, new[] { "L2", "C16", "5", "4000", "31.6" });
            tvw.RefreshTreeView();

            tvw.SelectedNode = Node("P1");
            Menu("集合工程数量");
            DataTable s = Optimizer().dtSource;
            // KL1 C12 3000 shows 13: (4 + 2) bars in S1 with set count 2, plus 1 in S2, is 12 + 1.
            Assert.Equal(new[] { "KL1 A6.5 1200 1200", "KL1 C12 3000 13", "L2 C16 4000 5" },
                s.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
            // The statistics position is set to the selected project.
            Assert.Equal("P1", Table.setup.StatisticsPosition);

            tvw.SelectedNode = Node("P1", "S2");
            Menu("集合工程数量");
            s = Optimizer().dtSource;
            // With only S2 selected, its rows appear unscaled by S1.
            Assert.Equal(new[] { "KL1 C12 3000 1", "L2 C16 4000 5" }, s.Rows.Cast<DataRow>().Select(r => string.Join(" ", r.ItemArray)));
            Assert.Empty(boxes);
        }

        [Fact]
        public void TheStatisticsFormHoldsTheRowsTheTreeBuilt()
        {
            DataTable t = new DataTable();
            t.Columns.Add("WGSX");
            t.Columns.Add("TXMMZ");
            // Ten double columns follow WGSX and TXMMZ, named by TotalItems 2 through 11; only the
            // first two carry values, feeding the weight and count rows below.
            for (int i = 2; i < 12; i++) t.Columns.Add(Table.setup.TotalItems[i], typeof(double));
            t.Rows.Add("F1\\KL1", "C12", 100.4, 10, 0, 0, 0, 0, 0, 0, 0, 0);
            t.Rows.Add("F1\\KL1", "C16", 200, 5, 0, 0, 0, 0, 0, 0, 0, 0);
            t.Rows.Add("F1\\L2", "C12", 50, 4, 0, 0, 0, 0, 0, 0, 0, 0);
            // httshow is a private field, set by reflection before the statistics are shown.
            typeof(Tvw).GetField("httshow", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(tvw, true);

            Invoke("ShowStatistics", t, "楼层");

            StatisticalForm form = Application.OpenForms.OfType<StatisticalForm>().Single();
            DgvTY g = form.dgv;
            Assert.Equal(new[] { "LH", "BRID", "GJZL", "WGSX", "C12", "C16", "BH" }, g.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText));
            // RowCount - 1 leaves out the grid's new-row line; null cells read as empty.
            List<string> rows = Enumerable.Range(0, g.RowCount - 1).Select(r => string.Join("|", Enumerable.Range(0, g.ColumnCount).Select(c => g[c, r].Value?.ToString() ?? ""))).ToList();
            // Each WGSX gives a weight row and a count row, sizes become columns and BH a total:
            // F1\KL1 weighs 100.4 and 200, shown 100 and 200 with 0.3 for 300.4 in thousands, and
            // counts 10 + 5 = 15; the sums give 100.4 + 50 shown as 150, 0.3 + 0.05 = 0.35 and 15
            // + 4 = 19.
            Assert.Equal(new[] { "1|F1\\KL1|重量|F1\\KL1|100|200|0.3", "2|F1\\KL1|根数|F1\\KL1|10|5|15", "3|F1\\L2|重量|F1\\L2|50||0.05", "4|F1\\L2|根数|F1\\L2|4||4",
                "||||||", "|重量约计|||150|200|0.35", "|根数约计|||14|5|19" }, rows);
        }

        [Fact]
        public void FloorsAndBuildingsAddedFromTheMainMenuWithAUnitSelectedGoBesideIt()
        {
            Unit(@"P1\S1\》0", "1");
            // An empty group folder, which the floor add below targets.
            Directory.CreateDirectory(Root + @"P1\S1\G1");
            tvw.RefreshTreeView();

            tvw.SelectedNode = Node("P1", "S1", "》0");
            // With a unit selected, a floor goes into the unit's sequence and a building into its
            // project.
            tvw.FormAdds("新增楼层");
            tvw.SelectedNode = Node("P1", "S1", "》0");
            tvw.FormAdds("新增栋号");
            // a floor in a group is three folders down; its unit file is inside it
            tvw.SelectedNode = Node("P1", "S1", "G1");
            tvw.FormAdds("新增楼层");

            Assert.True(File.Exists(Root + @"P1\S1\新增楼层1\》0.UNIDATA"));
            Assert.True(File.Exists(Root + @"P1\新增栋号1\》0.UNIDATA"));
            Assert.True(File.Exists(Root + @"P1\S1\G1\新增楼层1\》0.UNIDATA"));
            // No other top-level folder appears, so every add stayed inside P1.
            Assert.Equal(new[] { "P1" }, Directory.GetDirectories(Root).Select(Path.GetFileName));
            Assert.Equal("》0", Node("P1", "S1", "新增楼层1", "》0").Text);
            Assert.Empty(boxes);
        }

        [Fact]
        public void WithNothingSelectedANewSequenceOrGroupIsAddedAtTheTop()
        {
            tvw.RefreshTreeView();
            // With no selection the adds go to the top level.
            tvw.SelectedNode = null;
            // No answers the sequence's formal-area question; the group add asks none.
            answers.Enqueue(DialogResult.No);
            Menu("新增顺序");
            tvw.SelectedNode = null;
            Menu("新增分组");

            Assert.Equal(new[] { "新增顺序1", "新增顺序1/》0", "新增分组1", "新增分组1/》0" }, Lines(tvw.Nodes));
            Assert.True(File.Exists(Root + @"新增顺序1\》0.UNIDATA"));
            Assert.True(File.Exists(Root + @"新增分组1\》0.UNIDATA"));
            Assert.Equal(new[] { "是否为当前构件分配正式区域?" }, boxes);
        }

        [Fact]
        public void DifferenceStatisticsWithoutCheckBoxesMergeAllUnitsBesideTheSelectedOne()
        {
            Unit(@"P1\S1\》0", "1", new[] { "KL1", "C12", "4", "3000", "10.6" });
            Unit(@"P1\S1\》1", "1", new[] { "KL2", "C12", "4", "3000", "10.6" });
            Unit(@"P1\S2\》0", "1", new[] { "KL3", "C20", "1", "5000", "12.3" });
            tvw.RefreshTreeView();
            tvw.SelectedNode = Node("P1", "S1", "》1");

            // Without check boxes every unit beside the selected one in S1 is merged into dgv2,
            // while S2's unit is left out; KL1 and KL2 share C12, so their names join with a comma
            // and 4 + 4 gives 8.
            Menu("ToExcel");

            Assert.Empty(boxes);
            // The tree raises ToExcel on dgv1 after filling dgv2.
            Assert.Equal("ToExcel", commands.Last());
            Assert.Equal(new[] { "KL1,KL2 C12 8" }, Enumerable.Range(0, dgv2.RowCount - 1).Select(r => dgv2[Name, r].Value + " " + dgv2[Size, r].Value + " " + dgv2[Count, r].Value));
        }

        [Fact]
        public void DetailListOfAProjectHasASheetForEachUnitOfEachSequence()
        {
            Unit(@"P1\S1\》0", "1", new[] { "KL1", "C12", "4", "3000", "10.6" });
            Unit(@"P1\S2\》0", "1", new[] { "KL2", "C20", "1", "5000", "12.3" });
            tvw.RefreshTreeView();
            // The export writes into 钢筋明细 under the start folder, removed in finally.
            string folder = Path.Combine(Application.StartupPath, "钢筋明细");
            try
            {
                foreach (bool checks in new[] { false, true })
                {
                    // Both with and without check boxes every node is checked, so each run exports
                    // both units; Table.setup.Checks is set together with the tree's CheckBoxes.
                    tvw.CheckBoxes = Table.setup.Checks = checks;
                    foreach (TreeNode n in new[] { Node("P1"), Node("P1", "S1"), Node("P1", "S2"), Node("P1", "S1", "》0"), Node("P1", "S2", "》0") }) n.Checked = true;
                    tvw.SelectedNode = Node("P1");
                    try
                    {
                        tvw.ToExcel(null, null);
                    }
                    catch (Win32Exception)
                    {
                        // Mono opens no folder after the workbook is written.
                    }
                    // Single expects one workbook per run; it is deleted after reading so the
                    // second run again finds only its own.
                    string file = Directory.GetFiles(folder).Single();
                    using (FileStream fs = File.OpenRead(file))
                    {
                        HSSFWorkbook book = new HSSFWorkbook(fs);
                        // Sheet names join sequence and unit, e.g. S1》0; they are sorted before
                        // the check.
                        Assert.Equal(new[] { "S1》0", "S2》0" }, Enumerable.Range(0, book.NumberOfSheets).Select(book.GetSheetName).OrderBy(n => n));
                    }
                    File.Delete(file);
                }
            }
            finally
            {
                if (Directory.Exists(folder)) Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void DifferenceStatisticsMergeTheCheckedUnitsIntoTheStatisticsGrid()
        {
            Unit(@"P1\S1\》0", "1", new[] { "KL1", "C12", "4", "3000", "10.6" }, new[] { "", "C16", "2", "2000", "6.3" });
            Unit(@"P1\S1\》1", "1", new[] { "KL2", "C12", "4", "3000", "10.6" });
            Unit(@"P1\S1\》2", "1", new[] { "KL3", "C20", "1", "5000", "12.3" });
            tvw.RefreshTreeView();
            tvw.CheckBoxes = Table.setup.Checks = true;
            Node("P1", "S1", "》0").Checked = true;
            Node("P1", "S1", "》1").Checked = true;
            tvw.SelectedNode = Node("P1", "S1", "》0");

            // Only the checked 》0 and 》1 are merged, and 》2 is left out.
            Menu("ToExcel");

            Assert.Empty(boxes);
            Assert.Equal("ToExcel", commands.Last());
            // dgv2's SameCount is 2 after merging two units each saved with 1.
            Assert.Equal("2", dgv2.e_Table.SameCount);
            List<string> rows = Enumerable.Range(0, dgv2.RowCount - 1).Select(r => dgv2[Name, r].Value + " " + dgv2[Size, r].Value + " " + dgv2[Count, r].Value).ToList();
            // The nameless C16 row of 》0 shows KL1, and rows of different sizes stay apart.
            Assert.Equal(new[] { "KL1 C16 2", "KL1,KL2 C12 8" }, rows);
        }

        [Fact]
        public void TheSequenceTableGoesToAnExcelFileInTheCacheFolder()
        {
            Unit(@"P1\S1\》0", "1", new[] { "KL1", "C12", "4", "3000", "10.6" }, new[] { "KL1", "C16", "2", "2000", "6.3" });
            Unit(@"P1\S1\G1\》0", "2", new[] { "L1", "C12", "1", "3000", "2.7" });
            Unit(@"P1\S2\》0", "1");
            // The saved order puts G1 after 》0 of S1, which fixes the row order of the sheet.
            File.WriteAllLines(Set + @"\FileTree", new[] { "P1", "P1&S1", "P1&S1&》0&", "P1&S1&G1", "P1&S1&G1&》0&", "P1&S2", "P1&S2&》0&" });
            tvw.RefreshTreeView();
            // The workbook is named by project and today's date in cache under the start folder.
            string file = Application.StartupPath + @"\cache\P1 " + DateTime.Now.ToString("yyyy-MM-dd") + ".xls";
            try
            {
                tvw.SelectedNode = Node("P1", "S1");
                Menu("顺序表转化");
                // Mono opens no folder (Process.Start of a folder): the menu shows that error last.
                Assert.StartsWith("Cannot find the specified file", boxes.Single());

                HSSFWorkbook book = new HSSFWorkbook(File.OpenRead(file));
                NPOI.SS.UserModel.ISheet sheet = book.GetSheetAt(0);
                List<string> rows = Enumerable.Range(0, sheet.LastRowNum + 1).Select(r => sheet.GetRow(r))
                    .Select(r => r == null ? "" : string.Join("|", r.Cells.Select(c => c.ToString()))).ToList();
                // Per unit: sequence (with the group), unit, table number and kinds of bars, pieces
                // in thousands with the set count.
                Assert.Equal(new[] { "1|S1|》0|2种钢筋|0.006||||", "2|S1.G1|》0|1种钢筋|0.001(2||||", "3|S2|》0||||||" }, rows.Skip(3).Take(3));
            }
            finally
            {
                // The cache folder is removed only when this test left it empty.
                if (File.Exists(file)) File.Delete(file);
                if (!Directory.EnumerateFileSystemEntries(Path.GetDirectoryName(file)).Any()) Directory.Delete(Path.GetDirectoryName(file));
            }
        }

        [Fact]
        public void PrintPreviewFromTheTreeShowsTheOpenTable()
        {
            Unit(@"P1\S1\》0", "1", new[] { "KL1", "C12", "4", "3000", "10.6" });
            tvw.RefreshTreeView();
            // The table is opened into dgv1 and indexed, and the static Print_Base.dgv1 points at
            // it, so it is cleared in finally.
            dgv1.e_Table = E_Table.Read(Root + @"P1\S1\》0.UNIDATA", "", dgv1);
            dgv1.UpdateIndex();
            Print_Base.dgv1 = dgv1;
            try
            {
                tvw.SelectedNode = Node("P1", "S1", "》0");
                Menu("打印预览");
                // The preview is logged by its type name, having no msgbox_text field, and the
                // timer cancels it.
                Assert.Equal(new[] { "PrintPreviewDialog" }, boxes);
            }
            finally
            {
                Print_Base.dgv1 = null;
            }
        }
    }
}
