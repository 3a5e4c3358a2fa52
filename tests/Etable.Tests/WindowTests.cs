/*
 * Tests the main window Form_zh against a throwaway project folder that holds one unit table with
 * a single row (KL1, count 4). The constructor backs up and removes the settings files the window
 * writes, then saves the unit. Dispose deletes the project folder, restores or removes those
 * files, and puts back the static grid, column and setup state that the window replaced. Each test
 * builds a window, loads the unit into dgv1, drives a command, menu or close, then checks the grid
 * or what reached disk. Message boxes are answered from a timer or a callback so that no test
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// The main window over a project folder made under set\BOOKSTRUCTURE of the start folder. The window
    /// sets Table.setup, DgvGJ.columnProps and Print_Base.dgv1, so these tests run on their own (Print).
    /// </summary>
    [Collection("Print")]
    public class WindowTests : IDisposable
    {
        /// <summary>
        /// Headers come from the window's own lookup table, so cells are addressed by the same text
        /// the grid uses.
        /// </summary>
        static readonly string Name = Form_zh.zh["名称"], Count = Form_zh.zh["根数"];
        /// <summary>
        /// A random six-character suffix gives each test its own project folder, so leftovers from
        /// an earlier run can't collide.
        /// </summary>
        readonly string project = "窗口测试" + Guid.NewGuid().ToString("N").Substring(0, 6);
        readonly string structure = Path.Combine(Application.StartupPath, "set", "BOOKSTRUCTURE");
        readonly string unit;
        // files the window writes on closing, with what they held before
        readonly Dictionary<string, byte[]> kept = new Dictionary<string, byte[]>();
        /// <summary>
        /// These three are captured before any window replaces them, so that Dispose can put them
        /// back.
        /// </summary>
        readonly List<ColumnProp> columnProps = DgvGJ.columnProps;
        readonly DgvGJ printGrid = Print_Base.dgv1;
        readonly string dgvPath = DgvGJ.dgvPath;

        public WindowTests()
        {
            // Each file's bytes are kept, or null if it was absent, and the file is deleted so
            // tests can check that the window recreates it. The closing test relies on FileTree
            // being gone first.
            foreach (string f in new[] { Path.Combine(Application.StartupPath, "set", "FileTree"), Path.Combine(Application.StartupPath, "setup.txt"),
                Path.Combine(Application.StartupPath, ".printsetup"), Application.StartupPath + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(22160) })
            {
                kept[f] = File.Exists(f) ? File.ReadAllBytes(f) : null;
                if (File.Exists(f)) File.Delete(f);
            }
            DataTable dt = new DataTable();
            foreach (string c in new[] { Name, "Buzzhu", Count }) dt.Columns.Add(c, typeof(object));
            dt.Rows.Add("KL1", "1", "4");
            // The unit lives at structure\project\顺序1\》1.UNIDATA, and the FileTree value below
            // joins the same segments with underscores.
            unit = Path.Combine(structure, project, "顺序1", "》1.UNIDATA");
            E_Table.Save(unit, new E_Table { FileTree = project + "_顺序1_》1", UniqueID = "KL1", dt = dt }, null, "");
        }

        public void Dispose()
        {
            // The recursive delete also removes anything the window wrote under the project.
            Directory.Delete(Path.Combine(structure, project), true);
            foreach (KeyValuePair<string, byte[]> f in kept)
            {
                // A null entry means the file did not exist before, so any copy the window wrote
                // is deleted rather than restored.
                if (f.Value != null) File.WriteAllBytes(f.Key, f.Value);
                else if (File.Exists(f.Key)) File.Delete(f.Key);
            }
            DgvGJ.columnProps = columnProps;
            // Table.setup is reset to a fresh TableSetup, not to a saved instance.
            Table.setup = new TableSetup();
            Print_Base.dgv1 = printGrid;
            DgvGJ.dgvPath = dgvPath;
        }

        /// <summary>The unit the tree opens (DgvGJ.Open reads it the same way past its hidden file extension).</summary>
        static void OpenUnit(Form_zh f, string file)
        {
            // The read result is assigned as the grid's table, which is how the later commands see
            // the unit.
            f.dgv1.e_Table = E_Table.Read(file, "", f.dgv1);
        }

        /// <summary>Answers the next message box with the button of that text, from a timer.</summary>
        static System.Windows.Forms.Timer Answer(Form main, string button)
        {
            // Every 100 ms the timer scans all open forms except main and clicks any button whose
            // text matches exactly. It keeps answering until the caller's using block disposes it.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 100 };
            t.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(o => o != main).ToList())
                {
                    Button b = box.Controls.OfType<Button>().FirstOrDefault(c => c.Text == button);
                    if (b != null) b.PerformClick();
                }
            };
            t.Start();
            return t;
        }

        [Fact]
        public void WindowHoldsTheTreeOfTheStructureFolderAndBothGrids()
        {
            using (Form_zh f = new Form_zh())
            {
                Assert.Contains(f.tvw.Nodes.Cast<TreeNode>(), n => n.Text == project);
                Assert.Same(f.dgv1, f.tvw.dgv1);
                Assert.Same(f.dgv2, f.tvw.dgv2);
                Assert.Same(f.dgv1, Print_Base.dgv1);
                Assert.Equal(DgvGJ.columnProps.Select(c => c.Name), f.dgv1.Columns.Cast<DataGridViewColumn>().Select(c => c.Name));
                Assert.Equal(Application.StartupPath + @"\set\BOOKSTRUCTURE\", DgvGJ.dgvPath);
            }
        }

        [Fact]
        public void SaveCommandWritesTheOpenTableAndNothingAfterItsUnitWasDeleted()
        {
            using (Form_zh f = new Form_zh())
            {
                OpenUnit(f, unit);
                f.dgv1[Count, 0].Value = "8";
                // Setting isSave by hand marks the table as changed, and the Save command is
                // expected to clear it again.
                f.dgv1.isSave = true;
                f.dgv1.SetCommand("Save");
                Assert.False(f.dgv1.isSave);
                Assert.Equal("8", E_Table.Read(unit, "", null).dt.Rows[0][Count]);

                // after a delete (Tvw) the grid is emptied and keeps a marker instead of a unit file
                string[] before = Directory.GetFiles(structure, "*", SearchOption.AllDirectories);
                // With this marker in FileTree, Save must write nothing: the file listing taken
                // before has to match the one taken after.
                f.dgv1.e_Table.FileTree = "^cc*删除文件夹后返回::清空此中数据://请重新选择构件单元cc";
                f.dgv1.SetCommand("Save");
                Assert.Equal(before, Directory.GetFiles(structure, "*", SearchOption.AllDirectories));
            }
        }

        [Fact]
        public void ReplacingALengthOfASketchInTheWindowsGridRecomputesTheRow()
        {
            using (Form_zh f = new Form_zh())
            {
                // Reading Handle forces the window handle to exist before the replace form is
                // shown with the window as its owner.
                IntPtr handle = f.Handle;
                OpenUnit(f, unit);
                string shape = Form_zh.zh["字段2"];
                // Writes a sketch with a single length of 3000 into the shape column. Replace-all
                // then turns 3000 into 3200, so the read-back lengths should be ["3200"] and the
                // table should be marked changed.
                f.dgv1[shape, 0].Value = DrawShape.JTU.WriteData(DrawShape.CreateJtu.CreateJtu_ZY(new[] { "-180" }, null, new[] { "3000" }, null, null));
                f.dgv1.CurrentCell = f.dgv1[shape, 0];
                SeekReplaceForm s = new SeekReplaceForm(f.dgv1);
                s.Show(f);
                s.Controls.Find("cboSeek", true)[0].Text = "3000";
                s.Controls.Find("cboReplace", true)[0].Text = "3200";
                ((Button)s.Controls.Find("btnReplaceAll", true)[0]).PerformClick();
                Assert.Equal(new[] { "3200" }, DrawShape.JTU.ReadData(f.dgv1[shape, 0].Value, 0, 0, 190, 45).GetCD());
                Assert.True(f.dgv1.isSave);
                s.Close();
            }
        }

        [Fact]
        public void PrintPicturesFromTheTreeTellsWhenTheOpenTableHasNone()
        {
            using (Form_zh f = new Form_zh())
            {
                OpenUnit(f, unit);
                List<string> boxes = new List<string>();
                // The menu handler is private, so it is invoked through reflection with a click on
                // the print-pictures item. Each box's text is read from its private msgbox_text
                // field and the box is cancelled; exactly one box is expected.
                ToolsTests.Answering(() => typeof(Tvw).GetMethod("tvwMY_MenuItemClicked", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                    .Invoke(f.tvw, new object[] { f.tvw, new ToolStripItemClickedEventArgs(new ToolStripMenuItem("打印构造图")) }), box =>
                {
                    boxes.Add(box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.GetValue(box) as string);
                    return DialogResult.Cancel;
                });
                Assert.Equal(new[] { "当前构件单元没有构造图" }, boxes);
            }
        }

        [Fact]
        public void ClosingOffersTheChangedTableAndWritesTheTreeOrderAndSettings()
        {
            string fileTree = Path.Combine(Application.StartupPath, "set", "FileTree");
            using (Form_zh f = new Form_zh())
            {
                // The handle is created so that Close goes through the window's closing path.
                IntPtr handle = f.Handle;
                OpenUnit(f, unit);
                f.dgv1[Count, 0].Value = "6";
                f.dgv1.isSave = true;
                // Cancel on the save prompt aborts the close, so the form stays alive and FileTree
                // is not written yet.
                using (Answer(f, "Cancel")) f.Close();
                Assert.False(f.IsDisposed);
                Assert.False(File.Exists(fileTree));

                // Yes saves the changed count of 6 and lets the close finish, which writes
                // FileTree, setup.txt and .printsetup.
                using (Answer(f, "Yes")) f.Close();
                Assert.True(f.IsDisposed);
            }
            // These checks run after disposal, against what the close left on disk.
            Assert.Equal("6", E_Table.Read(unit, "", null).dt.Rows[0][Count]);
            Assert.Contains(project, File.ReadAllLines(fileTree));
            Assert.True(File.Exists(Path.Combine(Application.StartupPath, "setup.txt")));
            Assert.True(File.Exists(Path.Combine(Application.StartupPath, ".printsetup")));
        }
    }
}
