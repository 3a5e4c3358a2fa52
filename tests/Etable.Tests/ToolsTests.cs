/*
 * Tests of the settings dialog, the find-and-replace dialog, the calculator and the generic grid
 * DgvTY, each opened on grids built as the host builds them. The class also holds helpers the
 * print tests share. HostSetup resets the static column properties and table setup, and Grid and
 * Bar build component grids with sketch cells. Find picks a control by name, Shown puts a grid on
 * a visible form, and Answering answers modal dialogs from a timer. The constructor saves
 * setup.txt; Dispose restores it, disposes every open form and resets the static copy list and
 * zoom, since these outlive a single test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DrawShape;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// The tool dialogs and the settings dialog, opened on the component grid as the host builds it
    /// (Form_zh.DgvGJColumns, Table.ReadSetup, CreateTable).
    /// </summary>
    [Collection("Table.setup")]
    public class ToolsTests : IDisposable
    {
        /// <summary>
        /// Column names are looked up through Form_zh.zh, not written out, so the tests follow
        /// whatever names the grid is built with.
        /// </summary>
        internal static readonly string Name0 = Form_zh.zh["名称"], Shape = Form_zh.zh["字段2"], Size = Form_zh.zh["配点"],
            Code = Form_zh.zh["切号"], Count = Form_zh.zh["根数"], Remark = Form_zh.zh["补棒"];
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;
        /// <summary>
        /// This is the file the settings dialog saves to; the facts read it back as the host would
        /// at its next start.
        /// </summary>
        readonly string setupFile = Path.Combine(Application.StartupPath, "setup.txt");
        readonly byte[] setupBefore;

        public ToolsTests()
        {
            // null means there was no file, and Dispose then deletes any file a test created.
            setupBefore = File.Exists(setupFile) ? File.ReadAllBytes(setupFile) : null;
            HostSetup();
        }

        public void Dispose()
        {
            // The forms are copied to a list first, because disposing a form removes it from
            // OpenForms while the loop runs.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
            if (setupBefore != null) File.WriteAllBytes(setupFile, setupBefore);
            else if (File.Exists(setupFile)) File.Delete(setupFile);
            DgvGJ.columnProps = columnProps;
            Table.setup = new TableSetup();
            // lisCopyRows and fZoom are static on Dgv; a cut row or zoom left here would change
            // the next grid test.
            Dgv.lisCopyRows.Clear();
            Dgv.fZoom = 1f;
        }

        /// <summary>The settings as the host reads them at start, here with no setup file.</summary>
        internal static void HostSetup()
        {
            // A fresh column list replaces whatever a previous test left in the static, including
            // changed widths.
            DgvGJ.columnProps = Form_zh.DgvGJColumns();
            Table.setup = new TableSetup();
            // A new GUID name in the temp folder cannot match an existing file, so the read runs
            // as with no setup file.
            Table.ReadSetup(Path.Combine(Path.GetTempPath(), "etable-none-" + Guid.NewGuid().ToString("N") + ".txt"));
            Dgv.lisCopyRows.Clear();
        }

        internal static byte[] Bar(params string[] lengths)
        {
            // The lengths become the sketch's segments, and JTU.ReadData(...).GetCD() returns
            // them, as the find-and-replace and split tests check.
            return JTU.WriteData(CreateJtu.CreateJtu_ZY(new[] { "-180" }, null, lengths, null, null));
        }

        /// <summary>A component grid named as the host names it; each row is 名称, 规格, 图号, 根数, and a bar of the given lengths.</summary>
        internal static DgvGJ Grid(string name, params object[][] rows)
        {
            // The name is given as dgvGJ1 or dgvGJ2, as the host names its two grids.
            DgvGJ g = new DgvGJ { Name = name };
            g.CreateTable();
            foreach (object[] r in rows)
            {
                int i = g.Rows.Add();
                g[Name0, i].Value = r[0];
                g[Size, i].Value = r[1];
                g[Code, i].Value = r[2];
                g[Count, i].Value = r[3];
                // A row given only four values gets no sketch.
                g[Shape, i].Value = r.Length > 4 ? r[4] : null;
            }
            return g;
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // The search covers all descendants. Single throws when no control or more than one
            // has the name, so a renamed control fails the test at once.
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs act while a timer answers every modal dialog it opens (message boxes, dialogs) with
        /// answer (None: answer leaves the dialog to close itself); returns the captions of the
        /// dialogs answered.
        /// </summary>
        internal static List<string> Answering(Action act, Func<Form, DialogResult> answer)
        {
            List<string> seen = new List<string>();
            // This is a Windows Forms timer, so its Tick runs on the UI thread inside the modal
            // dialog's own message loop while act waits in ShowDialog.
            Timer t = new Timer { Interval = 30 };
            t.Tick += (s, e) =>
            {
                // The list is copied because setting DialogResult closes a form and changes
                // OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
                {
                    seen.Add(f.Text);
                    DialogResult r = answer(f);
                    // Setting DialogResult on a modal form ends its ShowDialog with that result.
                    // None leaves the form to the answer function, which may have clicked a
                    // control itself.
                    if (r != DialogResult.None) f.DialogResult = r;
                }
            };
            t.Start();
            try
            {
                act();
            }
            finally
            {
                // Stopping in finally means a throwing act does not leave the timer answering
                // dialogs opened by later tests.
                t.Stop();
                t.Dispose();
            }
            // Captions are in the order answered; a dialog still open on a later tick is listed
            // again.
            return seen;
        }

        static TableSetupForm SetupForm(DgvGJ g1, DgvGJ g2)
        {
            // Both grids are set before Show, which raises Load.
            TableSetupForm f = new TableSetupForm { dgvGJ1 = g1, dgvGJ2 = g2 };
            f.Show();
            return f;
        }

        [Fact]
        public void SettingsDialogSavesTheChangedUnitRecomputesAndSwitchesTheHeaders()
        {
            // The first grid has one bar; the second grid is empty, but its headers must switch
            // too.
            DgvGJ g1 = Grid("dgvGJ1", new object[] { "KL1", "C25", "31203", "4", Bar("3000") });
            DgvGJ g2 = Grid("dgvGJ2");
            TableSetupForm f = SetupForm(g1, g2);
            Assert.Equal("mm", Find<ComboBox>(f, "cmbLengthUnit").Text);
            DataGridView elongation = Find<DataGridView>(f, "dgvElongation");
            // The elongation table's default at row 3 of its first column is checked before
            // anything is changed.
            Assert.Equal("90", elongation[0, 3].Value);

            Find<ComboBox>(f, "cmbLengthUnit").Text = "cm";
            // This 0.4 is the value that comes back as the first element of Ysltzz after the file
            // is read.
            elongation[1, 0].Value = "0.4";
            Find<CheckBox>(f, "checkBox11").Checked = true;
            // The empty list shows that saving asked nothing.
            Assert.Empty(Answering(() => Find<Button>(f, "btnSave").PerformClick(), d => DialogResult.OK));

            // A successful save closes and disposes the dialog.
            Assert.True(f.IsDisposed);
            Assert.Equal("cm", Table.setup.LengthUnit);
            Assert.Equal(10, Table.setup.Coefficient);
            Assert.Equal("9000", Table.setup.HoopingPlus);
            Assert.True(g1.isSave);
            // The header switch from checkBox11 reaches both grids: the first column of g1 reads
            // Member and the shape column of g2 reads Shape.
            Assert.Equal("Member", g1.Columns[0].HeaderText);
            Assert.Equal("Shape", g2.Columns[Shape].HeaderText);
            // The file the host reads at the next start.
            HostSetup();
            Table.ReadSetup(setupFile);
            Assert.Equal("cm", Table.setup.LengthUnit);
            // The first element is the edited 0.4; the rest are the table's other entries left as
            // they were.
            Assert.Equal(new double[] { 0.4, 0.5, 0.85, 2, 2.2, 2.5, 3.25 }, Table.setup.Ysltzz);
        }

        [Fact]
        public void ResetPutsTheDefaultsBackIntoTheDialogTheColumnsAndTheFile()
        {
            // These values are set before the dialog opens, to show that it loads them and that
            // Reset replaces them.
            Table.setup.LengthUnit = "m";
            DgvGJ.columnProps[1].Width = 300;
            DgvGJ g1 = Grid("dgvGJ1"), g2 = Grid("dgvGJ2");
            TableSetupForm f = SetupForm(g1, g2);
            Assert.Equal("m", Find<ComboBox>(f, "cmbLengthUnit").Text);
            Assert.Equal(300, g1.Columns[1].Width);

            // Reset changes only the dialog; Save then writes the defaults into the setup, the
            // static column props, both grids and the file.
            Find<Button>(f, "btnReset").PerformClick();
            Assert.Equal("mm", Find<ComboBox>(f, "cmbLengthUnit").Text);
            Find<Button>(f, "btnSave").PerformClick();

            Assert.Equal("mm", Table.setup.LengthUnit);
            // The reset width of column 1 is 190 in the static props and in both open grids.
            Assert.Equal(190, DgvGJ.columnProps[1].Width);
            Assert.Equal(190, g1.Columns[1].Width);
            Assert.Equal(190, g2.Columns[1].Width);
            Assert.Contains("LengthUnit=mm", File.ReadAllLines(setupFile));
        }

        [Fact]
        public void RecalculateAllRewritesTheSavedTablesOfTheProjectWithTheNewSettings()
        {
            // The folder under day is named as the first part of the FileTree below, 重算工程, which
            // is where the recalculation finds the saved table.
            string dir = Path.Combine(Application.StartupPath, "day", "重算工程");
            Directory.CreateDirectory(dir);
            try
            {
                E_Table t = new E_Table { FileTree = "重算工程》1》KL1", dt = DgvGJ.CreateDataTable() };
                // The values follow the column order of DgvGJ.CreateDataTable, with the bar's
                // sketch bytes in the second column.
                t.dt.Rows.Add("KL1", Bar("3000"), "1", "C25", "31203", null, "4", "0", null, "0", null, null);
                string file = Path.Combine(dir, "KL1.xls");
                E_Table.Save(file, t, null, "");
                DgvGJ g1 = Grid("dgvGJ1");
                g1.e_Table.FileTree = t.FileTree;
                TableSetupForm f = SetupForm(g1, Grid("dgvGJ2"));
                Find<ComboBox>(f, "cmbLengthUnit").Text = "cm";

                // Every question is answered Yes, so the recalculation goes ahead.
                List<string> asked = Answering(() => Find<Button>(f, "btnRecalcAll").PerformClick(), d => DialogResult.Yes);

                // Exactly one dialog, captioned 说明, is asked before the tables are rewritten.
                Assert.Equal(new[] { "说明" }, asked);
                Assert.True(f.IsDisposed);
                // The saved table read back carries the new unit, which shows the file itself was
                // rewritten.
                E_Table back = E_Table.Read(file, "", null);
                Assert.Equal("cm", back.LengthUnit);
                Assert.Equal("cm", Table.setup.LengthUnit);
            }
            finally
            {
                // The whole day tree is removed, including any files the recalculation wrote.
                Directory.Delete(Path.Combine(Application.StartupPath, "day"), true);
            }
        }

        [Fact]
        public void SettingsDialogOpensTheStandardNoteAndTheAnchorageTable()
        {
            TableSetupForm f = SetupForm(Grid("dgvGJ1"), Grid("dgvGJ2"));
            Find<TabControl>(f, "tabControl1").SelectedIndex = 2;
            List<string> opened = new List<string>();
            // Each button's dialog is recorded by type and cancelled, so the second click starts
            // with no dialog open.
            Answering(() => Find<Button>(f, "btnGJFHExplain").PerformClick(), d => { opened.Add(d.GetType().Name); return DialogResult.Cancel; });
            Answering(() => Find<Button>(f, "btnLae").PerformClick(), d => { opened.Add(d.GetType().Name); return DialogResult.Cancel; });
            Assert.Equal(new[] { "GJFHExplainForm", "LaeForm" }, opened);
        }

        [Fact]
        public void SettingsDialogTakesAMarkWithAZeroAndElongationGroupsWithAStrayDot()
        {
            TableSetupForm f = SetupForm(Grid("dgvGJ1"), Grid("dgvGJ2"));
            // The zero after the dot in T10.20 must survive validation.
            Find<TextBox>(f, "txtGJFH").Text = "T10.20";
            // The stray dot between 9 and 11 must be dropped without a message box.
            Find<TextBox>(f, "txtElongationGroups").Text = "8 9 . 11 13 15 17";
            // ValidateChildren runs the boxes' validating handlers; the empty list shows that no
            // message was raised.
            Assert.Empty(Answering(() => f.ValidateChildren(ValidationConstraints.None), d => DialogResult.OK));
            Assert.Equal("T10.20", Find<TextBox>(f, "txtGJFH").Text);
            Assert.Equal("8 9 11 13 15 17", Find<TextBox>(f, "txtElongationGroups").Text);
            // 17 is the sixth group, at index 5: the groups are 8, 9, 11, 13, 15, 17.
            Assert.Equal(17, Table.setup.Yslxs[5]);
        }

        /// <summary>The grid on a shown window, as in the host, so that it has a current cell.</summary>
        internal static DgvGJ Shown(DgvGJ g)
        {
            Form host = new Form { Width = 900, Height = 400 };
            g.Dock = DockStyle.Fill;
            host.Controls.Add(g);
            // Only on a shown form does the grid have handles and rows that can hold a current
            // cell.
            host.Show();
            return g;
        }

        [Fact]
        public void FindAndReplaceWorkOnCellTextAndOnTheLengthsOfASketch()
        {
            DgvGJ g = Shown(Grid("dgvGJ1", new object[] { "KL1", "C25", "31203", "4", Bar("3000") }, new object[] { "KL2", "C20", "31203", "2", Bar("2500") }));
            // The current cell is chosen before the dialog opens; the seek box starts with that
            // cell's text, C25.
            g.CurrentCell = g[Size, 0];
            SeekReplaceForm f = new SeekReplaceForm(g);
            f.Show(g.FindForm());
            ComboBox seek = Find<ComboBox>(f, "cboSeek"), replace = Find<ComboBox>(f, "cboReplace");
            Assert.Equal("C25", seek.Text);

            // The dialog searches the current column unless 本行 is cleared.
            g.CurrentCell = g[Shape, 0];
            seek.Text = "2500";
            Find<Button>(f, "btnSeek").PerformClick();
            // The hit is in the shape column at row 1: the search matches the 2500 length inside
            // the second bar's sketch, not its text.
            Assert.Equal(new[] { g.Columns[Shape].Index, 1 }, new[] { g.CurrentCell.ColumnIndex, g.CurrentCell.RowIndex });

            // The next search goes on below the last hit; a pass without one starts over from the top.
            Find<CheckBox>(f, "chkCurrentColumn").Checked = false;
            seek.Text = "KL2";
            Find<Button>(f, "btnSeek").PerformClick();
            // The first search for KL2 starts below the last hit at row 1, finds nothing further
            // and reports the pass as finished.
            Assert.Equal("已搜尋完畢", Find<Label>(f, "label1").Text);
            Find<Button>(f, "btnSeek").PerformClick();
            // The next search starts over from the top and lands on KL2 in column 0, row 1.
            Assert.Equal(new[] { 0, 1 }, new[] { g.CurrentCell.ColumnIndex, g.CurrentCell.RowIndex });

            g.CurrentCell = g[Shape, 0];
            seek.Text = "3000";
            replace.Text = "3200";
            Find<Button>(f, "btnReplaceAll").PerformClick();
            Assert.Equal("共取代 1 行.", Find<Label>(f, "label1").Text);
            // Replace All rewrote the length inside the sketch bytes; the 2500 bar did not match
            // and is unchanged.
            Assert.Equal(new[] { "3200" }, JTU.ReadData(g[Shape, 0].Value, 0, 0, 190, 45).GetCD());
            Assert.Equal(new[] { "2500" }, JTU.ReadData(g[Shape, 1].Value, 0, 0, 190, 45).GetCD());
            // isSave shows the grid is marked as changed after the replacement.
            Assert.True(g.isSave);

            g.CurrentCell = g[Size, 1];
            seek.Text = "C20";
            replace.Text = "C22";
            // A single replace acts on the current cell only.
            Find<Button>(f, "btnReplace").PerformClick();
            Assert.Equal("C22", g[Size, 1].Value);
        }

        static SimpleCompute Calculator(DgvGJ g)
        {
            // The grid is set before Show so the calculator can read the table's steel level as it
            // opens.
            SimpleCompute f = new SimpleCompute { dgvGJ1 = g };
            f.Show(g.FindForm());
            return f;
        }

        static void Click(Form f, string tab, string button)
        {
            // The tab is selected before the click, as a user would reach the button.
            Find<TabControl>(f, "tabMain").SelectedTab = Find<TabPage>(f, tab);
            Find<Button>(f, button).PerformClick();
        }

        [Fact]
        public void CalculatorLooksUpTheLapCountsHolesAndWorksOutTheBoltDistance()
        {
            DgvGJ g = Shown(Grid("dgvGJ1", new object[] { "KL1", "C25", "31203", "4", Bar("3000") }));
            // These settings on the grid's table drive the lap lookup; the steel box shows them
            // when it opens.
            g.e_Table.SteelLevel = "HRB400/500";
            g.e_Table.ConcreteStrength = "C30~40";
            SimpleCompute f = Calculator(g);
            Assert.Equal("HRB400/500", Find<ComboBox>(f, "cboSteelLevel").Text);

            Find<TabControl>(f, "tabMain").SelectedTab = Find<TabPage>(f, "tabSlope");
            Find<TextBox>(f, "txtSteelName").Text = "C25";
            // The lookup runs as soon as the bar size is typed, and the coefficient box shows the
            // same result until a coefficient is chosen.
            Assert.Equal("1375/55个", Find<TextBox>(f, "txtSlope").Text);
            Assert.Equal("1375/55个", Find<TextBox>(f, "txtSlopeCoef").Text);
            Find<ComboBox>(f, "cboConnectCoefficient").SelectedIndex = 2;
            // Index 2 scales both figures by 1.2: 1375 × 1.2 = 1650 and 55 × 1.2 = 66. This
            // matches the 120% that closing the form stores.
            Assert.Equal("1650/66个", Find<TextBox>(f, "txtSlopeCoef").Text);

            Find<TabControl>(f, "tabMain").SelectedTab = Find<TabPage>(f, "tabDiagonalHole");
            Find<TextBox>(f, "txtBaseLeg").Text = "100";
            // Typing the base leg fills the left leg without a click: 100 gives 150.
            Assert.Equal("150", Find<TextBox>(f, "txtLeftLeg").Text);
            Find<TextBox>(f, "txtHoleSection").Text = "1000";
            Click(f, "tabDiagonalHole", "btnHoleCount");
            Assert.Equal("7", Find<TextBox>(f, "txtHoleCount").Text);
            Find<TextBox>(f, "txtLegLength").Text = "100";
            Click(f, "tabDiagonalHole", "btnHoleCount");
            // Setting a leg length of 100 raises the count from 7 to 10 for the same 1000 section.
            Assert.Equal("10", Find<TextBox>(f, "txtHoleCount").Text);

            Click(f, "tabBolt", "btnBoltDistance");
            Assert.Equal("150", Find<TextBox>(f, "txtBoltDistance").Text);

            f.Close();
            // Closing the calculator writes the chosen coefficient back into the table setup.
            Assert.Equal("120%", Table.setup.ConnectCoefficient);
        }

        [Fact]
        public void CalculatorLooksUpTheLapOfARowsFileNameAndSplitsItsCountByTheReplacementTable()
        {
            // The replacement table maps @36 to @45 for splitting.
            Table.setup.SplitChange = "@36=@45";
            DgvGJ g = Shown(Grid("dgvGJ1", new object[] { "KL1", "C25", "31203", "8", Bar("3000") }, new object[] { "KL2", "C20", "31203", "2", Bar("3000") }));
            g["h_文件名", 0].Value = "@36";
            g["h_文件名", 1].Value = "3000";
            g.e_Table.SteelLevel = "HRB400/500";
            g.e_Table.ConcreteStrength = "C30~40";
            // The search for rows to split starts from the current cell at row 0.
            g.CurrentCell = g[0, 0];
            SimpleCompute f = Calculator(g);

            Find<ComboBox>(f, "cboConnectStyle").SelectedItem = "不等长连接";
            // Choosing unequal connection fills the connect length from the table's settings.
            Assert.Equal("1980", Find<TextBox>(f, "txtConnectLength").Text);

            List<string> asked = Answering(() => Click(f, "tabSplit", "btnMergeFind"), d => DialogResult.OK);

            Assert.Equal(new[] { "询问" }, asked);
            // Row 0 (@36) is split: a new row with @45 is inserted below it, and the old row 1
            // moves to row 2 unchanged.
            Assert.Equal(new[] { "@36", "@45", "3000" }, Enumerable.Range(0, 3).Select(r => g["h_文件名", r].Value?.ToString()));
            // The count of 8 is divided between the two rows, 4 and 4; the third row keeps its 2.
            Assert.Equal(new[] { "4", "4", "2" }, Enumerable.Range(0, 3).Select(r => g[Count, r].Value?.ToString()));
        }

        [Fact]
        public void CalculatorSplitsAnOverlongBarAtTheCutAnglesOfItsRowAndSkipsAShortOne()
        {
            DgvGJ g = Shown(Grid("dgvGJ1", new object[] { "KL1", "C25", "31203", "4", Bar("8000") }, new object[] { "KL2", "C25", "31203", "4", Bar("21000") }));
            g["h_文件名", 0].Value = "8000";
            g["h_文件名", 1].Value = "21000";
            g["h_正面角度", 1].Value = "45";
            g["h_反面角度", 1].Value = "30";
            g.CurrentCell = g[0, 0];
            SimpleCompute f = Calculator(g);
            // The start and middle lengths are 9000, so the 8000 bar is too short to split and the
            // 21000 bar is long enough.
            Find<ComboBox>(f, "cboStartLength").Text = "9000";
            Find<ComboBox>(f, "cboMiddleLength").Text = "9000";
            Find<TextBox>(f, "txtConnectLength").Text = "500";

            // The first click works on row 0, reports it too short and leaves its sketch at 8000.
            Click(f, "tabSplit", "btnSplit");
            Assert.EndsWith("计算长度太短了，该行不能拆分", Find<Label>(f, "lblTip").Text);
            Assert.Equal(new[] { "8000" }, JTU.ReadData(g[Shape, 0].Value, 0, 0, 190, 45).GetCD());
            // The tip also moves the current row on, so the next click works on row 1.
            Assert.Equal(1, g.CurrentRow.Index);

            Click(f, "tabSplit", "btnSplit");
            // After the split, row 1's sketch holds the first piece of 9000.
            Assert.Equal(new[] { "9000" }, JTU.ReadData(g[Shape, 1].Value, 0, 0, 190, 45).GetCD());
            // The remark starts with row 1's front and back angles, 45 and 30.
            Assert.StartsWith("45°/30°", g[Remark, 1].Value.ToString());
        }

        static void ClickMenu(Dgv g, int row, int column, string item)
        {
            // The private mouse-down handler runs as on a right click at that cell, so the context
            // menu's items act on that row; column −1 is the row header.
            g.GetType().GetMethod("iDgv_CellMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(g, new object[] { g, new DataGridViewCellMouseEventArgs(column, row, 0, 0, new MouseEventArgs(MouseButtons.Right, 1, 0, 0, 0)) });
            ToolStripItem it = g.Ctm1.Items.Cast<ToolStripItem>().Single(i => i.Text == item);
            // OnItemClicked raises ItemClicked as a real menu click would.
            typeof(ToolStrip).GetMethod("OnItemClicked", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(g.Ctm1, new object[] { new ToolStripItemClickedEventArgs(it) });
        }

        static string[] Column(DataGridView g, int col)
        {
            // RowCount − 1 leaves out the new-row placeholder at the bottom; a null value reads as
            // an empty string.
            return Enumerable.Range(0, g.RowCount - 1).Select(r => g[col, r].Value?.ToString() ?? "").ToArray();
        }

        [Fact]
        public void GenericGridCopiesInsertsCutRowsTotalsAColumnAndForcesTheStatusMark()
        {
            DgvTY g = new DgvTY();
            g.NewTable(new[] { "a", "b", "c" }, new[] { "甲", "乙", "丙" }, new[] { 60, 60, 40 }, 25);
            Form host = new Form();
            host.Controls.Add(g);
            host.Show();
            foreach (string[] r in new[] { new[] { "1", "10", "" }, new[] { "2", "20", "" }, new[] { "3", "30", "" } }) g.Rows.Add(r);

            // Cutting row 2 removes the row with 3 and keeps it for the insert.
            ClickMenu(g, 2, -1, "剪切行");
            Assert.Equal(new[] { "1", "2" }, Column(g, 0));
            // Inserting at row 0 puts the cut row back at the top.
            ClickMenu(g, 0, -1, "插入行");
            Assert.Equal(new[] { "3", "1", "2" }, Column(g, 0));
            // 粘贴行 is now offered, because the cut row is still held.
            Assert.Contains("粘贴行", g.Ctm1.Items.Cast<ToolStripItem>().Select(i => i.Text));

            ClickMenu(g, 0, 1, "合计列");
            // The total goes into row 3, below the data: 30 + 10 + 20 = 60 from column 1.
            Assert.Equal("60", g[1, 3].Value);

            // A format error at column 2, row 1, raised through the protected OnDataError, makes
            // the grid write √ into that cell.
            typeof(DataGridView).GetMethod("OnDataError", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(g, new object[] { false, new DataGridViewDataErrorEventArgs(new FormatException(), 2, 1, DataGridViewDataErrorContexts.Commit) });
            Assert.Equal("√", g[2, 1].Value);
        }

        [Fact]
        public void GenericGridPastesFromTheClickedCellAndZoomsTheColumnsThePasteAdded()
        {
            DgvTY g = new DgvTY();
            g.NewTable(new[] { "a", "b" }, new[] { "甲", "乙" }, new[] { 60, 60 }, 25);
            Form host = new Form();
            host.Controls.Add(g);
            host.Show();
            // Under Mono KeyValue keeps the Ctrl bit and Ctrl+digit misses the zoom; it is called as the keys call it.
            MethodInfo zoom = typeof(DgvTY).GetMethod("resizeTable", BindingFlags.Instance | BindingFlags.NonPublic);
            Dgv.fZoom = 1.2f;
            // resizeTable is applied at 1.2 first, so the later call at 1.1 shows that widths
            // scale from the base widths, not from the zoomed ones.
            zoom.Invoke(g, null);
            // A left click at column 1, row 0 makes that cell the paste anchor.
            g.GetType().GetMethod("iDgv_CellMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(g, new object[] { g, new DataGridViewCellMouseEventArgs(1, 0, 0, 0, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
            // The clipboard holds two rows of two tab-separated values, one column more than fits
            // to the right of the anchor.
            Clipboard.SetText("1\t2\r\n3\t4");

            // KeyDown2 is the grid's key handler; it is given Ctrl+V directly.
            typeof(DgvTY).GetMethod("KeyDown2", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(g, new object[] { g, new KeyEventArgs(Keys.Control | Keys.V) });
            Assert.Equal(new[] { "1", "3" }, Column(g, 1));
            // The second pasted column goes into a new column 2 that the paste added.
            Assert.Equal(new[] { "2", "4" }, Column(g, 2));
            Dgv.fZoom = 1.1f;
            zoom.Invoke(g, null);
            // At 1.1 the two first columns are 60 × 1.1 = 66; the column the paste added comes out
            // 110.
            Assert.Equal(new[] { 66, 66, 110 }, g.Columns.Cast<DataGridViewColumn>().Select(c => c.Width));
        }
    }
}
