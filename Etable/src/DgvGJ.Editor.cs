/*
 * Edits rows of a grid. A mouse-down on a cell either opens a context menu, places the text box
 * tex over a merged row, or passes the click to a JTU object built from a byte array in the row.
 * DgvGJ_CellMouseDown sets the shared state: editRow, editTop, editLeft, rowProp and jTU.
 * tex_Validating and tex_TextChanged rely on that state. When validation finds a byte array in the
 * row, it derives a joint type and calls jTU.editBox_Validated, passing a delegate to ToDgv. ToDgv
 * then writes the serialized JTU back into the row and calls Length_WeightCompute.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using DrawShape;
namespace Etable
{
    public partial class DgvGJ : Dgv
    {
        /// <summary>
        /// Two paths depend on the row at editRow. If one cell holds a byte array and a second cell
        /// has two or more characters, the JTU path runs. Otherwise the plain text may be written
        /// straight into a cell.
        /// </summary>
        public void tex_Validating(object sender, CancelEventArgs e)
        {
            if (this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30202), editRow].Value is byte[] && this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30214), editRow].Value?.ToString().Length > 1)
            {
                // The row goes to SaveRowTemp before tex.Text may be rewritten by Eval or the
                // replace below.
                SaveRowTemp(editRow);
                // This is the default joint type. It is kept when neither the pattern test nor the
                // model lookup below changes it.
                string jointType = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30226);
                // The text is evaluated only when it has more than two characters and starts with
                // the given one-character prefix. The text after the first character goes to Eval
                // with -1, and the result replaces the box text.
                if (tex.Text.Length > 2 && tex.Text.Substring(0, 1) == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30232))
                {
                    tex.Text = Eval(tex.Text.Substring(1), -1);
                }
                // The pattern test wins over the model lookup because of the else-if.
                // ConnectModels is consulted only when the text does not match. Settings strings
                // of four characters or fewer skip the lookup entirely.
                if (Regex.IsMatch(tex.Text, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30238)))
                {
                    tex.Text = tex.Text.Replace(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30274), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30280));
                    jointType = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30286);
                }
                else if (Etable.Table.setup.ConnectModels.Length > 4)
                {
                    // The cell value goes through TextToNum with 0 as its second argument. The
                    // number then selects an entry from the ConnectModels list.
                    string model = GetModelByValue(TextToNum(this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30294), editRow].Value, 0), Etable.Table.setup.ConnectModels);
                    // One specific model string is kept whole. Any other model is reduced to its
                    // first character.
                    jointType =  model == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30306) ? model : model.Substring(0,1);
                }
                // jTU is set only by a mouse-down on the byte-array column, so without such a
                // click nothing is forwarded.
                if (jTU != null)
                {
                    // The delegate is created once and reused on every later validation.
                    if (DelToTable1 == null) DelToTable1 = new DelToTable(ToDgv);
                    jTU.editBox_Validated(tex, DelToTable1, jointType);
                }
            }
            else
            {
                // Null cells count as empty here. Text is written only when both cells have fewer
                // than two characters.
                if (((this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30314), editRow].Value?.ToString() ?? "").Length  <  2) && ((this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30326), editRow].Value?.ToString() ?? "").Length < 2))
                {
                    // Text under 100 characters is stored, trimmed when longer than one character.
                    // Longer text is cut to its first 99 characters without trimming; 150
                    // characters, for example, are stored as 99.
                    if (tex.TextLength < 100) this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30334), editRow].Value = tex.TextLength > 1 ? tex.Text.Trim() : tex.Text;
                    else this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30346), editRow].Value = tex.Text.Substring(0, 99); 
                }
            }
        }
        /// <summary>
        /// This scans the entries in models in order and returns group 2 of the first entry whose
        /// integer exceeds value. Because the first match wins, the entries must be listed in ascending
        /// threshold order. If no entry is larger, the default result is returned.
        /// </summary>
        static string GetModelByValue(double value, string models)
        {
            string result = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30358);
            Regex regex = new Regex(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30366));
            for (Match match = regex.Match(models); match.Success; match = match.NextMatch())
            {
               // TextToInt turns the whole matched entry into its threshold.
               int n = TextToInt(match.Value);
                // The comparison is strict, so a value equal to a threshold falls through to the
                // next entry. With thresholds 10 and 20 and a value of 10, the entry with
                // threshold 20 is chosen.
                if (value < n)
                {
                    // A second pattern splits the chosen entry. If that pattern fails,
                    // Groups[2].Value is an empty string, and that becomes the result.
                    Match modelMatch = Regex.Match(match.Value, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30408));
                    result = modelMatch.Groups[2].Value;
                    break;
                }
            }
            return result;
        }
        public void tex_TextChanged(object sender, EventArgs e)
        {
            // Each change to the box is passed to jTU only after a click has created one.
            if (this.jTU != null) jTU.TextChanged(tex);
        }
        /// <summary>
        /// This is the delegate target given to jTU.editBox_Validated. It stores the edited jtu
        /// into the row being edited.
        /// </summary>
        public void ToDgv(DrawShape.JTU jtu,int n)
        {
            int row = 0;
            // An editRow of -1 means no row is being edited, so row 0 is written instead.
            if(editRow > -1)row = editRow;
            // The identifier checks run only while this cell of the row is still empty. A row that
            // already has a value skips straight to the data write below.
            if ((this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30458), row].Value?.ToString() ?? "").Length == 0)
            {
                // An empty Bianhao gets a default. A non-empty one must be exactly five
                // characters; otherwise a message is shown and nothing in the row changes.
                if (jtu.Bianhao.Length == 0) jtu.Bianhao = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30466);
                else if (jtu.Bianhao.Length != 5)
                {
                    MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30480), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30540), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                // A GetBJJG result shorter than three characters also stops the method before any
                // cell is written.
                if (jtu.GetBJJG().Length < 3)
                {
                    MessageBox.Show(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30548), VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30580), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }
                this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30588), row].Value = jtu.Bianhao;
                // The second cell is given a default value only when its current text, with null
                // treated as empty, fails the pattern.
                if (!Regex.IsMatch(this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30596), row].Value?.ToString() ?? "", VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30608))) this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30634), row].Value = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30646);
            }
            // The serialized JTU is written last. Length_WeightCompute then recomputes for this
            // row with 0 and true.
            this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30654), row].Value = JTU.WriteData(jtu);
            this.Length_WeightCompute(row, 0, true);
        }
        private void DgvGJ_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Any open combo box or edit box is hidden first, so an editor from an earlier click
            // never stays over a different cell.
            isUpdate = true;
            this.comboBox1.Hide();
            this.tex.Visible = false;
            this.intCurrentRow = e.RowIndex;
            this.intCurrentColumn = e.ColumnIndex;
            // A right-click on a header row (RowIndex -1) falls through to the edit path below
            // instead of opening a menu.
            if (e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                this.Ctm1.Items.Clear();
                string[] menuItems = null;
                // Column -1 is the row header. A locked table offers a single item there.
                if (this.intCurrentColumn == -1)
                {
                    if (this.e_Table.Locks)
                    {
                        menuItems = new string[]
                    {
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30666)
                    };
                    }
                    else
                    {
                        string pasteItem = "";
                        string insertPasteItem = "";
                        // Both paste entries stay empty strings when nothing has been copied. The
                        // loop below drops them because it skips texts shorter than two
                        // characters.
                        if (Dgv.lisCopyRows.Count > 0)
                        {
                            pasteItem = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30674);
                            insertPasteItem = VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30682);
                        }
                        menuItems = new string[]
                    {
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30696),
                        pasteItem,
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30704),
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30712),
                        insertPasteItem,
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30720),
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30728),
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30740),
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30752),
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30766),
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30778),
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30790),
                        VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30804)
                    };
                    }
                }
                else if (this.intCurrentRow < this.RowCount)
                {

                    // This menu is for data cells. It is only built when the row index is inside
                    // RowCount.
                    if (this.e_Table.Locks) menuItems = new string[]
                    {
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30818),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30830)
                    };
                    else menuItems = new string[]
                    {
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30842),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30850),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30858),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30870),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30886),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30902),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30914),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30926),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30938),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30948),
                    VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30960)
                    };

                }
                // Each menu text becomes an item. The icon is picked by comparing the text, and
                // texts that match no entry get no image.
                for (int i = 0; i < menuItems.Length; i++)
                {
                    string menuText = menuItems[i];
                    if (menuText.Length > 1)
                    {
                        ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem();
                        if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30972)) toolStripMenuItem.Image = Etable.Properties.Resources.复制;
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30980)) toolStripMenuItem.Image = Etable.Properties.Resources.剪切;
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30988)) toolStripMenuItem.Image = Etable.Properties.Resources.粘贴;
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(30996)) toolStripMenuItem.Image = Etable.Properties.Resources.删除;
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31010)) toolStripMenuItem.Image = Etable.Properties.Resources.删除;
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31026)) toolStripMenuItem.Image = Etable.Properties.Resources.zCCNz6VWIU();
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31042)) toolStripMenuItem.Image = Etable.Properties.Resources.JhDu5KpaNE();
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31054)) toolStripMenuItem.Image = Etable.Properties.Resources.QW5uPL9aIl();
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31062)) toolStripMenuItem.Image = Etable.Properties.Resources.RZduojPU9S();
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31076)) toolStripMenuItem.Image = Etable.Properties.Resources.LCJuj9ZSao();
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31090)) toolStripMenuItem.Image = Etable.Properties.Resources.rq7uACTN4V();
                        else if (menuText == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31102)) toolStripMenuItem.Image = Etable.Properties.Resources.统计;
                        toolStripMenuItem.Text = menuText;
                        this.Ctm1.Items.Add(toolStripMenuItem);
                    }
                }
                // The menu opens at the screen position of the mouse. The return keeps a
                // right-click from also opening an editor.
                this.Ctm1.Show(Control.MousePosition.X, Control.MousePosition.Y);
                return;
            }
            // Editing is only set up on an unlocked table, and only when both the row and column
            // indexes are real cells.
            if (!this.e_Table.Locks)
            {
                if (this.intCurrentRow > -1 && this.intCurrentColumn > -1)
                {
                    // rowProp is rebuilt on every click from the row's byte array and header
                    // value, or cleared when there is none.
                    if (this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31114), intCurrentRow].Value is byte[])
                        rowProp = RowProp.Read((byte[])this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31124), this.intCurrentRow].Value, this.Rows[this.intCurrentRow].HeaderCell.Value);
                    else
                        rowProp = null;
                    this.tex.Multiline = false;
                    this.editTop = this.GetCellDisplayRectangle(this.intCurrentColumn, this.intCurrentRow, true).Top;
                    // editRow set here is the row that tex_Validating and ToDgv later read and
                    // write.
                    this.editRow = this.intCurrentRow;
                    // For a merged row, the grid row is made read-only, and the text is edited in
                    // the tex box laid over the row instead.
                    if (rowProp != null && rowProp.Merge)
                    {
                        Rows[this.intCurrentRow].ReadOnly = true;
                        string cellText = this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31134), this.intCurrentRow].Value?.ToString() ?? "";
                        // Text of 200 characters or more opens no box.
                        if (cellText.Length < 200)
                        {
                            int firstColumn = 0;
                            // The loop finds the column shown first (DisplayIndex 0), so the box
                            // lines up with the visible left edge even after columns are
                            // reordered. It falls back to column 0.
                            for (int i = 0; i < this.ColumnCount; i++)
                            {
                                if (this.Columns[i].DisplayIndex == 0)
                                {
                                    firstColumn = i;
                                    break;
                                }
                            }
                            this.editLeft = this.GetCellDisplayRectangle(firstColumn, this.intCurrentRow, true).Left;
                            // A separator found after the first character makes the box multiline.
                            // The height is 20 pixels per line; two matches, for example, give 60
                            // pixels.
                            if (cellText.IndexOf(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31146)) > 0)
                            {
                                this.tex.Multiline = true;
                                this.tex.Height = 20 * (Regex.Matches(cellText, VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31152)).Count + 1);
                            }
                            this.tex.Text = cellText;
                            this.tex.BackColor = Color.White;
                            Font font = this.tex.Font;
                            // The row's font size is scaled by the zoom factor: size 10 at a zoom
                            // of 1.5 gives 15.
                            this.tex.Font = new Font(VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31158), rowProp.FontSize * Dgv.fZoom);
                            // The font of the last click is released; the grid's own, which the box
                            // shows until it has one, is kept.
                            if (font != this.Font) font.Dispose();
                            // Left-aligned rows sit 33 pixels in from the row's left edge,
                            // centered rows 19 pixels. Both sit 10 pixels down, and the box is 80
                            // pixels narrower than the table.
                            if (rowProp.FontAlign == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31166))
                            {
                                this.tex.TextAlign = HorizontalAlignment.Left;
                                this.tex.Left = this.editLeft + 33;
                            }
                            else
                            {
                                this.tex.TextAlign = HorizontalAlignment.Center;
                                this.tex.Left = this.editLeft + 19;
                            }
                            this.tex.Top = this.editTop + 10;
                            this.tex.Width = this.TableWidth - 80;
                            this.tex.Visible = true;
                            // Giving the box focus means WinForms raises its Validating event when
                            // focus later leaves it.
                            this.tex.Focus();
                        }
                    }
                    else if (Columns[this.intCurrentColumn].Name == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31172) && this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31184), this.intCurrentRow].Value is byte[])
                    {
                        // The byte-array column builds a new JTU from the cell value, its screen
                        // position, column width, row height and zoom, then passes the click
                        // location and the box to it. If ReadData throws, jTU keeps the object
                        // from the previous click and the message box names this type and method.
                        try
                        {
                            this.editLeft = this.GetCellDisplayRectangle(this.intCurrentColumn, this.intCurrentRow, true).Left;
                            this.jTU = JTU.ReadData(this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31196), this.intCurrentRow].Value, this.editLeft, this.editTop, this.Columns[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31208)].Width, this.Rows[this.intCurrentRow].Height, Dgv.fZoom);

                            this.jTU.MouseDown(e.Location, tex);
                        }
                        catch (Exception ie)
                        {
                            MessageBox.Show(ie.Message + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31220) + MethodBase.GetCurrentMethod().DeclaringType.FullName + VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31226) + MethodBase.GetCurrentMethod().Name);
                        }
                    }
                    else if (Columns[this.intCurrentColumn].Name == VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31232))
                    {
                        // For this column, the cell's current text is kept in oldCut, with an
                        // empty string when the cell is null.
                        oldCut = this[VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV(31240), this.intCurrentRow].Value?.ToString() ?? "";
                    }
                }
            }
        }
    }
}
