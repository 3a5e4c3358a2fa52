/*
 * Keeps a list of common phrases and a folder of row templates, and writes either into the editor
 * grid dgvGJ1, which is a public field never assigned in this class. Double-clicking a phrase on
 * the first tab writes it into the editor's current cell. The second tab lists the template files
 * in templateDir and fills only when that tab is first shown. Its row-header menu inserts, renames
 * or deletes a template, and the button saves the selected editor rows as a new one. Sizes, column
 * widths, the phrase list and the last tab persist through Table.setup on close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.VisualBasic;

namespace Etable
{
  public class CommonText : Form
  {
    /// <summary>
    /// Set by resizing or editing a phrase; only when true does closing write phrases, form size
    /// and column widths back to Table.setup.
    /// </summary>
    private bool isChanged;
    private string templateDir;
    private ContextMenuStrip contextMenu;
    /// <summary>
    /// Captured on every mouse-down in the template grid and read later by cm_ItemClicked; -1 in
    /// clickedColumn marks a row-header click.
    /// </summary>
    private int clickedRow;
    private int clickedColumn;
    private IContainer components;
    public DgvGJ dgvGJ1;
    private DgvTY dgvTY1;
    private TabControl tabControl1;
    private TabPage tabPage1;
    internal CheckBox checkBox1;
    private TabPage tabPage2;
    private Button button1;
    private DataGridView dataGridView1;
    private DataGridViewTextBoxColumn Column2;
    private DataGridViewTextBoxColumn Column1;

    public CommonText()
    {
      ryt0i06Y3TW1TQ3u8q.hW01twJxGtrBVCldlY.a3ry2EJzQdbiO();
      // File paths are built by appending a template name and an extension directly to this
      // string.
      this.templateDir = Application.StartupPath + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18350);
      this.contextMenu = new ContextMenuStrip();
      this.components = null;
      this.InitializeComponent();
      this.Icon = new Icon(Application.StartupPath + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18366));
    }

    private void CommonText_Load(object sender, EventArgs e)
    {
      this.Width = Table.setup.CommonTextFormWidth;
      this.Height = Table.setup.CommonTextFormHeight;
      // Vertically centred on the primary monitor: with a 1080-pixel monitor and a 600-pixel form,
      // y is (1080 - 600) / 2 = 240.
      this.Location = new Point(CommonSetup.FormLocationX, (SystemInformation.PrimaryMonitorSize.Height - this.Height) / 2);
      this.dgvTY1.columnName = new string[2]{ VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18398), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18412) };
      this.dgvTY1.columnWidth = new int[2]
      {
        Table.setup.CommonTextColumnWidth0,
        Table.setup.CommonTextColumnWidth1
      };
      this.dgvTY1.CreateTable(25, 25, 25, new Font(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18426), 10.5f));
      // CellValueChanged is hooked only after this, so filling the grid from the saved JSON does
      // not count as an edit.
      Dgv.JsonToDataGridView(this.dgvTY1, Table.setup.CommonText, 0);
      this.dgvTY1.CellValueChanged += new DataGridViewCellEventHandler(this.dgvTY1_CellValueChanged);
      this.dgvTY1.CellDoubleClick += new DataGridViewCellEventHandler(this.dgvTY1_CellDoubleClick);
      // Setting Width and Height above raises SizeChanged, which InitializeComponent wired to set
      // the flag, so it is cleared here.
      this.isChanged = false;
      this.tabControl1.SelectedIndexChanged += new EventHandler(this.tabControl1_SelectedIndexChanged);
      this.dataGridView1.CellMouseDown += new DataGridViewCellMouseEventHandler(this.dataGridView1_CellMouseDown);
      this.contextMenu.ItemClicked += new ToolStripItemClickedEventHandler(this.cm_ItemClicked);
      // SelectedIndexChanged was hooked just before, so restoring the template tab here also
      // triggers its first load.
      if (Table.setup.CommonTextPage == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18434))
        this.tabControl1.SelectedTab = this.tabPage2;
      if (!Table.setup.FanTi)
        return;
      // Only the form and its top-level controls have Text converted here; deeper controls are
      // left to CommonSetup.ChangeLanguage.
      this.Text = Strings.StrConv(this.Text, VbStrConv.TraditionalChinese, 0);
      foreach (Control control in this.Controls)
      {
        control.Text = Strings.StrConv(control.Text, VbStrConv.TraditionalChinese, 0);
        CommonSetup.ChangeLanguage(control);
      }
    }

    private void CommonText_FormClosing(object sender, FormClosingEventArgs e)
    {
      // The selected tab is saved on every close, the rest only after a change.
      if (this.isChanged)
      {
        Table.setup.CommonText = Dgv.DataGridViewToJson(this.dgvTY1);
        Table.setup.CommonTextFormWidth = this.Width;
        Table.setup.CommonTextFormHeight = this.Height;
        Table.setup.CommonTextColumnWidth0 = this.dgvTY1.Columns[0].Width;
        Table.setup.CommonTextColumnWidth1 = this.dgvTY1.Columns[1].Width;
      }
      Table.setup.CommonTextPage = this.tabControl1.SelectedTab.Name;
    }

    private void CommonText_SizeChanged(object sender, EventArgs e)
    {
      this.isChanged = true;
    }

    private void dgvTY1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
    {
      this.isChanged = true;
    }

    private void dgvTY1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
    {
      // A double-click on a header gives a negative row or column and no phrase.
      if (e.RowIndex < 0 || e.ColumnIndex < 0)
        return;
      // A null cell value becomes an empty string, so blank phrases are ignored.
      string phrase = this.dgvTY1[e.ColumnIndex, e.RowIndex].Value?.ToString() ?? "";
      if (phrase.Length == 0)
        return;
      // With no current cell in the editor both indexes are -1 and the check below returns.
      int rowIndex = this.dgvGJ1.CurrentRow?.Index ?? -1;
      int columnIndex = this.dgvGJ1.CurrentCell?.ColumnIndex ?? -1;
      if (rowIndex <= -1 || columnIndex <= -1)
        return;
      // When checked, the phrase is appended after the cell's existing text and a fixed separator;
      // otherwise it replaces the text.
      if (this.checkBox1.Checked)
        this.dgvGJ1[columnIndex, rowIndex].Value = this.dgvGJ1[columnIndex, rowIndex].Value?.ToString() + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18446) + phrase;
      else
        this.dgvGJ1[columnIndex, rowIndex].Value = phrase;
      // Moves the editor to the next row, clamped to the last one: with 5 rows, writing into row 4
      // keeps the current row at 4.
      this.dgvGJ1.CurrentCell = this.dgvGJ1[columnIndex, Math.Min(rowIndex + 1, this.dgvGJ1.RowCount - 1)];
    }

    private void dataGridView1_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
    {
      this.clickedRow = e.RowIndex;
      this.clickedColumn = e.ColumnIndex;
      // The menu opens only for a right-click on a row header of a real row; column headers give a
      // negative row and are skipped, as is the empty new-row placeholder, which cannot be removed.
      if (this.clickedColumn != -1 || e.Button != MouseButtons.Right || this.clickedRow < 0 || this.dataGridView1.Rows[this.clickedRow].IsNewRow)
        return;
      this.contextMenu.Items.Clear();
      // The menu is rebuilt on each right-click; cm_ItemClicked matches each of these texts
      // against its own separate string, so each pair must stay equal.
      foreach (string itemText in new string[3]
      {
        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18452),
        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18472),
        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18486)
      })
      {
        ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
        toolStripMenuItem.Text = itemText;
        this.contextMenu.Items.Add(toolStripMenuItem);
      }
      this.contextMenu.Show(Control.MousePosition.X, Control.MousePosition.Y);
    }

    private void cm_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {
      this.contextMenu.Close();
      string itemText = e.ClickedItem.Text;
      // Ignores clicks left over from a cell or column-header mouse-down.
      if (this.clickedColumn != -1)
        return;
      // Insert branch: copies the template's rows above the editor's current row. With the current
      // row at 3 and a 2-row template, new rows 3 and 4 are filled and the old row 3 moves to 5.
      if (itemText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18502))
      {
        if (!File.Exists(this.templateDir + this.dataGridView1[0, this.clickedRow].Value?.ToString() + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18522)))
          return;
        E_Table e_Table = E_Table.Read(this.templateDir + this.dataGridView1[0, this.clickedRow].Value?.ToString() + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18534), "", null);
        if (e_Table.dt.Rows.Count <= 0 || this.dgvGJ1.CurrentRow == null)
          return;
        int rowIndex = this.dgvGJ1.CurrentRow.Index;
        this.dgvGJ1.Rows.Insert(rowIndex, e_Table.dt.Rows.Count);
        for (int i = 0; i < e_Table.dt.Rows.Count; ++i)
        {
          for (int j = 0; j < e_Table.dt.Columns.Count; ++j)
            this.dgvGJ1[j, i + rowIndex].Value = e_Table.dt.Rows[i][j];
          // Inserted rows are tinted so they stand out from existing ones.
          this.dgvGJ1.Rows[i + rowIndex].DefaultCellStyle.BackColor = Color.LightCyan;
        }
      }
      else if (itemText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18546))
      {
        // Rename branch: the prompt is prefilled with the current name and remark joined by a
        // separator.
        string[] nameAndRemark = new string[2]
        {
          this.dataGridView1[0, this.clickedRow].Value?.ToString() ?? "",
          this.dataGridView1[1, this.clickedRow].Value?.ToString() ?? ""
        };
        string input;
        while (true)
        {
          input = InputBox.ShowInputBox(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18560), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18574), nameAndRemark[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18604) + nameAndRemark[1]);
          // Input shorter than two characters, including an empty cancel, ends the rename with
          // nothing changed.
          if (input.Length < 2)
            return;
          nameAndRemark = this.SplitNameAndRemark(input);
          // The prompt repeats until the name matches no existing template file.
          if (!this.TemplateExists(nameAndRemark[0]))
            break;
          MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18610) + nameAndRemark[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18616), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18646), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        // The file is moved only if it exists, but the grid row takes the new name and remark
        // either way.
        if (File.Exists(this.templateDir + this.dataGridView1[0, this.clickedRow].Value?.ToString() + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18654)))
        {
          File.Move(this.templateDir + this.dataGridView1[0, this.clickedRow].Value?.ToString() + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18666), this.templateDir + nameAndRemark[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18678));
          E_Table e_Table = E_Table.Read(this.templateDir + nameAndRemark[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18690), "", null);
          // The template is saved again only when its remark actually changed.
          if (e_Table.Remind != nameAndRemark[1])
          {
            e_Table.Remind = nameAndRemark[1];
            E_Table.Save(this.templateDir + nameAndRemark[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18702), e_Table, null, "");
          }
        }
        this.dataGridView1[0, this.clickedRow].Value = nameAndRemark[0];
        this.dataGridView1[1, this.clickedRow].Value = nameAndRemark[1];
      }
      else
      {
        // Delete branch: after confirmation the file goes to the recycle bin, and the row is
        // removed even if no file was found.
        if (!(itemText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18714)))
          return;
        if (MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18730) + this.dataGridView1[0, this.clickedRow].Value?.ToString() + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18746), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18764), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) != DialogResult.Yes)
          return;
        if (File.Exists(this.templateDir + this.dataGridView1[0, this.clickedRow].Value?.ToString() + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18772)))
          Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(this.templateDir + this.dataGridView1[0, this.clickedRow].Value?.ToString() + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18784), Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs, Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin);
        this.dataGridView1.Rows.Remove(this.dataGridView1.Rows[this.clickedRow]);
      }
    }

    /// <summary>
    /// Splits prompt text with named regex groups. The name group's value is empty when nothing
    /// matches, and the remark stays empty unless its group captured text.
    /// </summary>
    private string[] SplitNameAndRemark(string text)
    {
      string[] nameAndRemark = new string[2]{ "", "" };
      Match match = Regex.Match(text, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18796));
      nameAndRemark[0] = match.Groups[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18846)].Value;
      if (match.Groups[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18852)].Value != string.Empty)
        nameAndRemark[1] = match.Groups[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18858)].Value;
      return nameAndRemark;
    }

    /// <summary>
    /// Scans templateDir for files with the template extension and compares their names without
    /// extension by exact, case-sensitive string equality.
    /// </summary>
    private bool TemplateExists(string name)
    {
      foreach (string file in Directory.GetFiles(this.templateDir))
      {
        if (file.EndsWith(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18864)) && Path.GetFileNameWithoutExtension(file) == name)
          return true;
      }
      return false;
    }

    private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Loads only on the template tab while the grid holds at most the new-row placeholder, so a
      // filled list is not read again.
      if (!(this.tabControl1.SelectedTab.Name == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18876)) || this.dataGridView1.RowCount >= 2)
        return;
      if (Directory.Exists(this.templateDir))
      {
        foreach (string file in Directory.GetFiles(this.templateDir))
        {
          if (file.EndsWith(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18888)))
          {
            E_Table e_Table = E_Table.Read(file, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18900), null);
            this.dataGridView1.Rows.Add();
            // RowCount - 2 addresses the row just added, because the new-row placeholder is always
            // last.
            this.dataGridView1[0, this.dataGridView1.RowCount - 2].Value = Path.GetFileNameWithoutExtension(file);
            this.dataGridView1[1, this.dataGridView1.RowCount - 2].Value = e_Table.Remind;
          }
        }
        // The grid is read-only once filled; changes go only through the menu and the button.
        this.dataGridView1.ReadOnly = true;
      }
      else
        Directory.CreateDirectory(this.templateDir);
    }

    private void Button1_Click(object sender, EventArgs e)
    {
      int firstRow = 0;
      int toDgvRow = this.dgvGJ1.RowCount - 2;
      // At least two rows must be selected; otherwise only a message is shown.
      if (this.dgvGJ1.SelectedRows.Count <= 1)
      {
        MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19028), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19060), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        List<int> rows = new List<int>();
        foreach (DataGridViewRow selectedRow in this.dgvGJ1.SelectedRows)
        {
          if (this.dgvGJ1.Rows[selectedRow.Index].Visible)
            rows.Add(selectedRow.Index);
        }
        if (rows.Count <= 0)
          return;
        // Every row from the lowest to the highest selected visible index is copied, including
        // rows between them that were not selected.
        rows.Sort();
        firstRow = rows[0];
        toDgvRow = rows[rows.Count - 1];
        // The default name is the text after the last '》' in FileTree: "A》B》C" gives "C". With no
        // mark, the index is -1 and the whole string is used.
        int lastMark = this.dgvGJ1.e_Table.FileTree.LastIndexOf('》');
        string[] nameAndRemark = new string[2]
        {
          this.dgvGJ1.e_Table.FileTree.Substring(lastMark + 1),
          VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18912)
        };
        string input;
        while (true)
        {
          input = InputBox.ShowInputBox(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18924), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18936), nameAndRemark[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18966) + nameAndRemark[1]);
          // As in renaming, input shorter than two characters cancels, and a taken name
          // re-prompts.
          if (input.Length < 2)
            return;
          nameAndRemark = this.SplitNameAndRemark(input);
          if (!this.TemplateExists(nameAndRemark[0]))
            break;
          MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18972) + nameAndRemark[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(18978), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19008), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        E_Table e_Table = new E_Table();
        // The new template keeps the editor's FileTree and takes the remark from the prompt.
        e_Table.FileTree = this.dgvGJ1.e_Table.FileTree;
        e_Table.Remind = nameAndRemark[1];
        e_Table.dt = DgvGJ.CreateDataTable();
        for (int fromDgvRow = firstRow; fromDgvRow <= toDgvRow; ++fromDgvRow)
        {
          DataRow row = e_Table.dt.NewRow();
          for (int columnIndex = 0; columnIndex < this.dgvGJ1.ColumnCount; ++columnIndex)
            row[columnIndex] = this.dgvGJ1[columnIndex, fromDgvRow].Value;
          e_Table.dt.Rows.Add(row);
        }
        E_Table.Save(this.templateDir + nameAndRemark[0] + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19016), e_Table, null, "");
        // The saved template is added to the list directly rather than by reloading the folder.
        this.dataGridView1.Rows.Add();
        this.dataGridView1[0, this.dataGridView1.RowCount - 2].Value = nameAndRemark[0];
        this.dataGridView1[1, this.dataGridView1.RowCount - 2].Value = nameAndRemark[1];
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
        this.components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Column1 is added before Column2, so Column1 is index 0, read as the template name, and
    /// Column2 is index 1, the remark. This method also wires the Load, FormClosing, SizeChanged
    /// and button Click handlers.
    /// </summary>
    private void InitializeComponent()
    {
      DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
      DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (CommonText));
      this.checkBox1 = new CheckBox();
      this.tabControl1 = new TabControl();
      this.tabPage1 = new TabPage();
      this.tabPage2 = new TabPage();
      this.button1 = new Button();
      this.dataGridView1 = new DataGridView();
      this.Column2 = new DataGridViewTextBoxColumn();
      this.Column1 = new DataGridViewTextBoxColumn();
      this.dgvTY1 = new DgvTY();
      this.tabControl1.SuspendLayout();
      this.tabPage1.SuspendLayout();
      this.tabPage2.SuspendLayout();
      ((ISupportInitialize) this.dataGridView1).BeginInit();
      ((ISupportInitialize) this.dgvTY1).BeginInit();
      this.SuspendLayout();
      this.checkBox1.AutoSize = true;
      this.checkBox1.Location = new Point(59, 13);
      this.checkBox1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19068);
      this.checkBox1.Size = new Size(84, 16);
      this.checkBox1.TabIndex = 11;
      this.checkBox1.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19090);
      this.checkBox1.UseVisualStyleBackColor = true;
      this.tabControl1.Controls.Add(this.tabPage1);
      this.tabControl1.Controls.Add(this.tabPage2);
      this.tabControl1.Dock = DockStyle.Fill;
      this.tabControl1.Location = new Point(0, 0);
      this.tabControl1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19104);
      this.tabControl1.SelectedIndex = 0;
      this.tabControl1.Size = new Size(298, 511);
      this.tabControl1.TabIndex = 15;
      this.tabPage1.Controls.Add(this.dgvTY1);
      this.tabPage1.Controls.Add(this.checkBox1);
      this.tabPage1.Location = new Point(4, 22);
      this.tabPage1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19130);
      this.tabPage1.Padding = new Padding(3);
      this.tabPage1.Size = new Size(290, 485);
      this.tabPage1.TabIndex = 0;
      this.tabPage1.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19142);
      this.tabPage1.UseVisualStyleBackColor = true;
      this.tabPage2.Controls.Add(this.dataGridView1);
      this.tabPage2.Controls.Add(this.button1);
      this.tabPage2.Location = new Point(4, 22);
      this.tabPage2.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19154);
      this.tabPage2.Padding = new Padding(3);
      this.tabPage2.Size = new Size(290, 485);
      this.tabPage2.TabIndex = 1;
      this.tabPage2.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19166);
      this.tabPage2.UseVisualStyleBackColor = true;
      this.button1.BackColor = SystemColors.ButtonFace;
      this.button1.ForeColor = Color.Blue;
      this.button1.Location = new Point(54, 6);
      this.button1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19178);
      this.button1.Size = new Size(81, 26);
      this.button1.TabIndex = 16;
      this.button1.Text = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19190);
      this.button1.UseVisualStyleBackColor = false;
      this.button1.Click += new EventHandler(this.Button1_Click);
      this.dataGridView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.dataGridView1.BackgroundColor = SystemColors.Window;
      dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle1.BackColor = SystemColors.Control;
      dataGridViewCellStyle1.Font = new Font(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19202), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 134);
      dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
      dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
      dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
      dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
      this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
      this.dataGridView1.ColumnHeadersHeight = 25;
      this.dataGridView1.Columns.AddRange(this.Column1, this.Column2);
      this.dataGridView1.Location = new Point(6, 35);
      this.dataGridView1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19210);
      this.dataGridView1.RowHeadersWidth = 30;
      dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
      this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle2;
      this.dataGridView1.RowTemplate.Height = 23;
      this.dataGridView1.Size = new Size(276, 442);
      this.dataGridView1.TabIndex = 17;
      dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
      this.Column2.DefaultCellStyle = dataGridViewCellStyle3;
      this.Column2.HeaderText = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19222);
      this.Column2.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19234);
      this.Column2.Width = 120;
      dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
      this.Column1.DefaultCellStyle = dataGridViewCellStyle4;
      this.Column1.HeaderText = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19252);
      this.Column1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19264);
      this.Column1.Width = 120;
      this.dgvTY1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this.dgvTY1.BackgroundColor = SystemColors.Window;
      dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle5.BackColor = SystemColors.Control;
      dataGridViewCellStyle5.Font = new Font(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19282), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 134);
      dataGridViewCellStyle5.ForeColor = SystemColors.WindowText;
      dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
      dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
      dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
      this.dgvTY1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle5;
      this.dgvTY1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle6.BackColor = SystemColors.Window;
      dataGridViewCellStyle6.Font = new Font(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19290), 10.5f);
      dataGridViewCellStyle6.ForeColor = SystemColors.ControlText;
      dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
      dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
      dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
      this.dgvTY1.DefaultCellStyle = dataGridViewCellStyle6;
      this.dgvTY1.ImeMode = ImeMode.NoControl;
      this.dgvTY1.Location = new Point(6, 35);
      this.dgvTY1.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19298);
      dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
      dataGridViewCellStyle7.BackColor = SystemColors.Control;
      dataGridViewCellStyle7.Font = new Font(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19314), 9f, FontStyle.Regular, GraphicsUnit.Point, (byte) 134);
      dataGridViewCellStyle7.ForeColor = SystemColors.WindowText;
      dataGridViewCellStyle7.SelectionBackColor = SystemColors.Highlight;
      dataGridViewCellStyle7.SelectionForeColor = SystemColors.HighlightText;
      dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
      this.dgvTY1.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
      this.dgvTY1.RowTemplate.Height = 23;
      this.dgvTY1.Size = new Size(278, 444);
      this.dgvTY1.TabIndex = 14;
      this.AutoScaleDimensions = new SizeF(6f, 12f);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(298, 511);
      this.Controls.Add(this.tabControl1);
      this.Icon = (Icon) componentResourceManager.GetObject(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19322));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(19346);
      this.FormClosing += new FormClosingEventHandler(this.CommonText_FormClosing);
      this.Load += new EventHandler(this.CommonText_Load);
      this.SizeChanged += new EventHandler(this.CommonText_SizeChanged);
      this.tabControl1.ResumeLayout(false);
      this.tabPage1.ResumeLayout(false);
      this.tabPage1.PerformLayout();
      this.tabPage2.ResumeLayout(false);
      ((ISupportInitialize) this.dataGridView1).EndInit();
      ((ISupportInitialize) this.dgvTY1).EndInit();
      this.ResumeLayout(false);
    }
  }
}
