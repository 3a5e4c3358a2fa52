/*
 * Turns a table of cut pieces into a bar cutting plan and shows, exports or prints it through four
 * grids. Loading copies three source columns into the pieces grid and clears
 * Table.setup.Optimizing. Prepare runs suochi_duohang_chaoyuancaifenjie. Its first call cleans,
 * expands, converts and splits the pieces and then sets that flag, so later calls only reapply the
 * remnant stock. Optimize passes the prepared pieces to youhuaduanliaojisuan, which runs JiSuan
 * and writes cutting patterns, subtotals and usage rates into the result and summary grids. Export
 * and print read those grids back, so they only have content after Optimize has filled them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace Etable
{
    /// <summary>
    /// The form holds the grids and toolbar. The static methods receive grids as parameters and
    /// look up columns by name through StringTable.Get, so they only depend on grids that have the
    /// same column names, plus the shared Table.setup values.
    /// </summary>
    public class OptimizingForm : Form
    {
        /// <summary>
        /// Disposed in Dispose only when it is not null. The constructor sets it to null before
        /// building the controls.
        /// </summary>
        private IContainer components;
        private ToolStrip toolStrip;
        private ToolStripButton settingsButton;
        private SplitContainer mainSplitContainer;
        private SplitContainer leftSplitContainer;
        private SplitContainer rightSplitContainer;
        /// <summary>
        /// Read in the Load handler without a null check, so the caller must assign it after
        /// construction and before the form is shown. Only columns at index 0, 1 and 3 are used.
        /// </summary>
        public DataTable dtSource;
        /// <summary>
        /// Working list of pieces. Preparation rewrites it in place, and its last row is the
        /// new-row placeholder, which the loops here leave out by stopping one row early.
        /// </summary>
        private DgvTY piecesGrid;
        /// <summary>
        /// Filled by youhuaduanliaojisuan with pattern rows, subtotal rows and blank separator
        /// rows. Export and print read it back.
        /// </summary>
        private DgvTY resultGrid;
        /// <summary>
        /// Remnant stock rows. UseRemnantStock reads size, length and count from each row and
        /// writes the used and left-over counts back into the same row.
        /// </summary>
        private DgvTY remnantGrid;
        /// <summary>
        /// Filled with fixed-piece rows first, then one row per size and stock length group, then a
        /// final total row.
        /// </summary>
        private DgvTY summaryGrid;
        private ToolStripButton prepareButton;
        private ToolStripButton optimizeButton;
        private ToolStripButton exportButton;
        private ToolStripLabel totalLabel1;
        private ToolStripLabel totalLabel2;
        private ToolStripButton printButton;
        private DataGridViewTextBoxColumn resultColumn1;
        private DataGridViewTextBoxColumn resultColumn2;
        private DataGridViewTextBoxColumn resultColumn3;
        private DataGridViewTextBoxColumn resultColumn4;
        private DataGridViewTextBoxColumn resultColumn5;
        private DataGridViewTextBoxColumn resultColumn6;
        private DataGridViewTextBoxColumn resultColumn7;
        private DataGridViewTextBoxColumn piecesColumn1;
        private DataGridViewTextBoxColumn piecesColumn2;
        private DataGridViewTextBoxColumn piecesColumn3;
        private DataGridViewTextBoxColumn piecesColumn4;
        private DataGridViewTextBoxColumn piecesColumn5;
        private DataGridViewTextBoxColumn piecesColumn6;
        private DataGridViewTextBoxColumn remnantColumn1;
        private DataGridViewTextBoxColumn remnantColumn2;
        private DataGridViewTextBoxColumn remnantColumn3;
        private DataGridViewTextBoxColumn remnantColumn4;
        private DataGridViewTextBoxColumn remnantColumn5;
        private DataGridViewTextBoxColumn remnantColumn6;
        private DataGridViewTextBoxColumn summaryColumn1;
        private DataGridViewTextBoxColumn summaryColumn2;
        private DataGridViewTextBoxColumn summaryColumn3;
        private DataGridViewTextBoxColumn summaryColumn4;
        private DataGridViewTextBoxColumn summaryColumn5;
        private DataGridViewTextBoxColumn summaryColumn6;
        private DataGridViewTextBoxColumn summaryColumn7;
        private DataGridViewTextBoxColumn summaryColumn8;

        /// <summary>
        /// Only builds the controls. The grids are filled in the Load handler, so dtSource can
        /// still be assigned between construction and showing.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public OptimizingForm()
        {
            components = null;
            InitializeComponent();
        }

        /// <summary>
        /// Sets the icon, size and position of the window, styles the four grids, copies the source
        /// rows into the pieces grid and clears the preparation flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OptimizingForm_Load(object sender, EventArgs e)
        {
            // The form takes the full primary screen height, so the vertical centring works out to
            // the top edge.
            Icon = new Icon(Application.StartupPath + StringTable.Get(14102));
            int screenHeight = SystemInformation.PrimaryMonitorSize.Height;
            Height = screenHeight;
            Location = new Point(CommonSetup.FormLocationX, (screenHeight / 2) - (Height / 2));
            // All four grids get the same SetStyle arguments. Only the font family text differs,
            // and that text is looked up per grid.
            piecesGrid.SetStyle(25, 35, 25, new Font(StringTable.Get(14134), 10.5f));
            resultGrid.SetStyle(25, 35, 25, new Font(StringTable.Get(14168), 10.5f));
            remnantGrid.SetStyle(25, 35, 25, new Font(StringTable.Get(14202), 10.5f));
            summaryGrid.SetStyle(25, 35, 25, new Font(StringTable.Get(14236), 10.5f));

            // Only source columns 0, 1 and 3 are copied into the first three grid columns.
            for (int i = 0; i < dtSource.Rows.Count; i++)
            {
                // Adding a row before writing its cells makes the new row index i, because the
                // placeholder row always stays last.
                piecesGrid.Rows.Add();
                piecesGrid[0, i].Value = dtSource.Rows[i][0];
                piecesGrid[1, i].Value = dtSource.Rows[i][1];
                piecesGrid[2, i].Value = dtSource.Rows[i][3];
            }
            // Opening the form resets the flag so the next prepare runs the full cleanup again.
            Table.setup.Optimizing = false;
        }
        /// <summary>
        /// Show with an owner does not block, so this handler returns as soon as the settings
        /// window opens.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void SettingsButton_Click(object sender, EventArgs e)
        {
            OptimizingSetForm optimizingSetForm = new OptimizingSetForm();
            optimizingSetForm.Show(this);
        }

        /// <summary>
        /// The totals are computed even when preparation stops early, so the labels then show
        /// totals for a partly prepared list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PrepareButton_Click(object sender, EventArgs e)
        {
            suochi_duohang_chaoyuancaifenjie(piecesGrid, remnantGrid);
            // The returned array always has two entries, already formatted with their prefix and
            // suffix text.
            string[] totals = jisuanzongliang(piecesGrid);
            totalLabel1.Text = totals[0];
            totalLabel2.Text = totals[1];
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void OptimizeButton_Click(object sender, EventArgs e)
        {
            // Optimizing needs at least 5 grid rows, including the placeholder. If the prepared
            // column in row 1 is still empty, preparation runs first.
            if (piecesGrid == null || piecesGrid.RowCount < 5)
            {
                return;
            }

            // The column is found by name and a null cell counts as empty. Row 1 is used because
            // the check above guarantees at least five rows.
            if ((piecesGrid[StringTable.Get(14270), 1].Value?.ToString() ?? "") == "")
            {
                // Passing null for sender and e is fine here because PrepareButton_Click reads
                // neither argument.
                PrepareButton_Click(null, null);
            }
            // This runs whether preparation finished or stopped early.
            youhuaduanliaojisuan(piecesGrid, resultGrid, summaryGrid);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void ExportButton_Click(object sender, EventArgs e)
        {
            // Export needs at least one data row in both the pieces and result grids.
            if (piecesGrid.RowCount < 2 || resultGrid.RowCount < 2)
            {
                return;
            }
            // The fl argument is appended only to the first sheet name, and the other four sheet
            // names are fixed.
            youhuaduanliaoshujuToExcel(piecesGrid, resultGrid, remnantGrid, summaryGrid, StringTable.Get(14280));
        }

        /// <summary>
        /// Prepares the pieces grid for optimizing. The first pass cleans rows, expands multi-line
        /// and tapered entries, converts units, splits overlong bars, drops short pieces and then
        /// sets Table.setup.Optimizing. Later calls skip all of that and only reapply the remnant
        /// stock, so expansions and splits are never applied twice to rows that were already
        /// expanded.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void suochi_duohang_chaoyuancaifenjie(DataGridView pieces, DataGridView remnants)
        {
            // The flag lives in the shared setup object, not on the form. The first call after the
            // form loads therefore does the full work, and an early return leaves it false, so the
            // next prepare runs every step again.
            if (!Table.setup.Optimizing)
            {
                // The last grid row is the new-row placeholder, so loops stop at RowCount - 2.
                // Loops that remove rows run backwards so the indexes still to be visited do not
                // shift.
                for (int row = pieces.RowCount - 2; row >= 0; row--)
                {
                    // The first cell is read with a null guard. The second cell is read through
                    // Value.ToString() directly, so a row that reaches the second test needs a
                    // value there.
                    if ((pieces[StringTable.Get(14288), row].Value?.ToString() ?? "").Length == 0 || pieces[StringTable.Get(14296), row].Value.ToString() == StringTable.Get(14304))
                    {
                        pieces.Rows.RemoveAt(row);
                    }
                    else if (pieces[StringTable.Get(14310), row].Value != null && pieces[StringTable.Get(14318), row].Value.ToString().Contains(StringTable.Get(14326)))
                    {
                        // Only the matched text is removed, and the rest of the cell value is
                        // written back as a string.
                        pieces[StringTable.Get(14334), row].Value = pieces[StringTable.Get(14342), row].Value.ToString().Replace(StringTable.Get(14350), "");
                    }
                }
                // Multi-line rows are expanded before tapered rows, so a line produced here can
                // itself be a tapered entry and is expanded by the next loop. RowCount is read on
                // every pass, so rows inserted below the current one are visited too.
                for (int row = 0; row < pieces.RowCount - 1; row++)
                {
                    ExpandMultiLineRow(pieces, row);
                }
                for (int row = 0; row < pieces.RowCount - 1; row++)
                {
                    ExpandTaperedRow(pieces, row);
                }
                // Rows whose count cell matches the removal text are deleted here, and count
                // expressions are evaluated to a number. The original rows left by the expansions
                // carry a count of 0 and are dropped later by the length and zero-count checks.
                for (int row = pieces.RowCount - 2; row >= 0; row--)
                {
                    // A null count cell becomes an empty string, which neither matches the removal
                    // text nor contains the operator text, so the row is left as it is.
                    string countText = pieces[StringTable.Get(14356), row].Value?.ToString() ?? "";
                    if (countText == StringTable.Get(14364))
                    {
                        pieces.Rows.RemoveAt(row);
                    }
                    else if (countText.Contains(StringTable.Get(14370)))
                    {
                        // Dgv.Eval is given the whole count text and -1. Its result replaces the
                        // count, so the later steps read a single value instead of an expression.
                        pieces[StringTable.Get(14376), row].Value = Dgv.Eval(countText, -1);
                    }
                }
                // The unit factor is 10 or 1000 depending on the configured length unit, otherwise
                // 1. For example, a length of 9.5 with a factor of 1000 becomes 9500.
                int unitFactor = 1;
                if (Table.setup.LengthUnit == StringTable.Get(14384))
                {
                    unitFactor = 10;
                }
                else if (Table.setup.LengthUnit == StringTable.Get(14392) || Table.setup.LengthUnit == StringTable.Get(14398))
                {
                    unitFactor = 1000;
                }
                if (unitFactor > 1)
                {
                    // The first pass only checks every length and the second scales them, so a
                    // stop leaves no row scaled.
                    for (int pass = 0; pass < 2; pass++)
                    for (int row = pieces.RowCount - 2; row >= 0; row--)
                    {
                        // Rows whose marker cell equals the excluded text are neither checked
                        // against the limit nor scaled.
                        if ((pieces[StringTable.Get(14408), row].Value?.ToString() ?? "") != StringTable.Get(14416))
                        {
                            // Example: a length of 120 with a factor of 1000 gives 120000, which
                            // is over the limit, so the message shows and no row has been scaled
                            // yet.
                            double length = Dgv.TextToNum(pieces[StringTable.Get(14422), row].Value?.ToString() ?? "", 0) * unitFactor;
                            // A length above 100000 after scaling stops the whole preparation
                            // before the flag is set and before any row is scaled, so the step
                            // can run again once the length is corrected.
                            if (length > 100000.0)
                            {
                                MessageBox.Show(StringTable.Get(14430), StringTable.Get(14476), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                return;
                            }
                            // Scaling writes the numeric result back, so a length held as text
                            // becomes a number.
                            if (pass == 1)
                                pieces[StringTable.Get(14484), row].Value = length;
                        }
                    }
                }
                else
                {
                    // With no unit conversion, each length is only normalised with Dgv.Round(...,
                    // 10).
                    for (int row = pieces.RowCount - 2; row >= 0; row--)
                    {
                        // Unlike the scaling branch, this pass has no marker check, so every data
                        // row is normalised, including rows with the excluded marker.
                        pieces[StringTable.Get(14492), row].Value = Dgv.Round(Dgv.TextToNum(pieces[StringTable.Get(14500), row].Value?.ToString() ?? "", 0), 10);
                    }
                }
                // The stock length table comes from the shared setup and is passed in for each
                // row. The loop reads RowCount on every pass, so parts inserted by a split are
                // checked on the next pass.
                for (int row = 0; row < pieces.RowCount - 1; row++)
                {
                    // SplitOverlongRow returns false only when the user declines to continue after
                    // a stock lookup error. That stops preparation and leaves Optimizing false.
                    if (!SplitOverlongRow(pieces, row, Table.setup.has_yccd))
                    {
                        return;
                    }
                }
                for (int row = pieces.RowCount - 2; row >= 0; row--)
                {
                    // Pieces shorter than 60 are removed here, together with rows whose marker
                    // cell equals the excluded value. This also removes the zero-length parts that
                    // splitting can produce.
                    if ((pieces[StringTable.Get(14508), row].Value?.ToString() ?? "") == StringTable.Get(14516) || Dgv.TextToInt(pieces[StringTable.Get(14522), row].Value?.ToString() ?? "") < 60)
                    {
                        pieces.Rows.RemoveAt(row);
                    }
                }
                // Setting the flag makes later calls go straight to UseRemnantStock, and the form
                // load resets it.
                Table.setup.Optimizing = true;
            }
            // This runs on every call, whether or not the full preparation ran. Each prepare
            // therefore rebuilds the pieces grid from its current rows and the current remnant
            // grid.
            UseRemnantStock(pieces, remnants);
        }
        /// <summary>
        /// Computes two weight totals over all data rows. For each row, the unit weight from the
        /// weight table for the size, without its first character, is multiplied by one factor
        /// column and by each of two count columns. Each sum is divided by 1,000,000 and rounded to
        /// three places.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static string[] jisuanzongliang(DataGridView pieces)
        {
            double total1 = 0.0;
            double total2 = 0.0;
            for (int i = 0; i < pieces.RowCount - 1; i++)
            {
                string size = pieces[StringTable.Get(14530), i].Value?.ToString() ?? "";
                // Substring(1) throws on an empty size cell, so each data row must have a size by
                // the time the totals are computed.
                double weightTableData = DgvGJ.GetWeightTableData(size.Substring(1), StringTable.Get(14538));
                // TextToInt is applied to each of the three cells, so the products use whole
                // numbers even when a cell holds a decimal length.
                int factor = Dgv.TextToInt(pieces[StringTable.Get(14546), i].Value?.ToString() ?? "");
                int value1 = Dgv.TextToInt(pieces[StringTable.Get(14554), i].Value?.ToString() ?? "");
                int value2 = Dgv.TextToInt(pieces[StringTable.Get(14562), i].Value?.ToString() ?? "");
                total1 += weightTableData * factor * value1;
                total2 += weightTableData * factor * value2;
            }
            string[] result = new string[2];
            // Example: unit weight 0.888, factor 9000 and count 10 give 79920, and 79920 /
            // 1,000,000 rounds to 0.08. The prefix and suffix texts wrap the number.
            result[0] = StringTable.Get(14572) + Math.Round(total1 / 1000000.0, 3).ToString() + StringTable.Get(14592);
            result[1] = StringTable.Get(14600) + Math.Round(total2 / 1000000.0, 3).ToString() + StringTable.Get(14612);
            return result;
        }

        /// <summary>
        /// Builds a merged cut list from the result grid and writes five grids into one workbook.
        /// The workbook path is made from the application folder and the current time, so each
        /// export creates a new file name down to the format's resolution.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void youhuaduanliaoshujuToExcel(DataGridView pieces, DataGridView results, DataGridView remnants, DataGridView summary, string fl)
        {
            DataTable dataTable = new DataTable();
            string[] headers = new string[3]{
                StringTable.Get(14620),
                StringTable.Get(14628),
                StringTable.Get(14636)};
            for (int i = 0; i < headers.Length; i++)
            {
                dataTable.Columns.Add(headers[i]);
            }
            // Only data rows are read, and the placeholder row is left out by stopping at RowCount
            // - 1.
            for (int j = 0; j < results.RowCount - 1; j++)
            {
                string text = results[StringTable.Get(14644), j].Value?.ToString() ?? "";
                // Empty rows and rows containing the subtotal text are left out of the cut list.
                if (text.Length <= 0 || text.Contains(StringTable.Get(14656)))
                {
                    continue;
                }
                DataRow dataRow = dataTable.NewRow();
                // Three result columns are copied into the three header columns, in the same order
                // as the headers.
                dataRow[StringTable.Get(14662)] = results[StringTable.Get(14670), j].Value;
                dataRow[StringTable.Get(14682)] = results[StringTable.Get(14690), j].Value;
                dataRow[StringTable.Get(14702)] = results[StringTable.Get(14710), j].Value;
                dataTable.Rows.Add(dataRow);
            }
            // Sorting places rows with equal keys next to each other, so the merge below only
            // needs to compare neighbouring rows.
            dataTable.DefaultView.Sort = StringTable.Get(14722);
            DataTable sorted = dataTable.DefaultView.ToTable();
            // The loop walks backwards so that RemoveAt does not shift rows still to be visited.
            // It stops at 1, so the first sorted row is never tested for a zero count.
            for (int row = sorted.Rows.Count - 1; row > 0; row--)
            {
                // Index 2 is the third column, the count column in header order. A zero or
                // non-numeric count drops the row.
                if (Dgv.TextToInt(sorted.Rows[row][2]?.ToString() ?? "") == 0)
                {
                    sorted.Rows.RemoveAt(row);
                    continue;
                }
                // Two rows merge when the text of two key columns joined together is equal. The
                // upper row's count becomes Dgv.Eval of both counts joined by the operator text,
                // and the lower row is removed. Because the merged value stays in row - 1, a run
                // of three equal rows folds into one as the loop moves up.
                if (string.Equals(sorted.Rows[row][StringTable.Get(14754)]?.ToString() + sorted.Rows[row][StringTable.Get(14762)]?.ToString(), sorted.Rows[row - 1][StringTable.Get(14770)]?.ToString() + sorted.Rows[row - 1][StringTable.Get(14778)]?.ToString()))
                {
                    sorted.Rows[row - 1][StringTable.Get(14786)] = Dgv.Eval(sorted.Rows[row - 1][StringTable.Get(14794)]?.ToString() + StringTable.Get(14802) + sorted.Rows[row][StringTable.Get(14808)]?.ToString(), -1);
                    sorted.Rows.RemoveAt(row);
                }
            }
            // This temporary grid carries the merged list, so the workbook writer receives it the
            // same way as the four form grids.
            DataGridView dataGridView = new DataGridView();
            // The widths apply to the headers in the same index order.
            int[] widths = new int[3]{70, 90, 70};
            for (int k = 0; k < headers.Length; k++)
            {
                DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
                dataGridViewTextBoxColumn.Name = headers[k];
                dataGridViewTextBoxColumn.HeaderText = headers[k];
                dataGridView.Columns.Add(dataGridViewTextBoxColumn);
                dataGridView.Columns[k].Width = widths[k];
            }
            // The sorted, merged table is copied into the temporary grid's columns.
            Dgv.DataTableToDataGridView(sorted, dataGridView);
            // The order of grids, sheet names, titles and footers must stay aligned index by
            // index.
            DataGridView[] grids = new DataGridView[5]{results, summary, pieces, remnants, dataGridView};
            string[] sheetNames = new string[5]{
                    StringTable.Get(14816) + fl,
                    StringTable.Get(14834),
                    StringTable.Get(14846),
                    StringTable.Get(14858),
                    StringTable.Get(14868)};
            string[] subTitles = new string[5]{"", "", "", "", ""};
            string[] titles = new string[5]{
                    StringTable.Get(14878),
                    StringTable.Get(14894),
                    StringTable.Get(14906),
                    StringTable.Get(14918),
                    StringTable.Get(14928)};
            string[] footers = new string[5]{
                    StringTable.Get(14938),
                    StringTable.Get(14950),
                    StringTable.Get(14962),
                    StringTable.Get(14974),
                    ""};
            // A new bool array is all false, so no sheet is marked as landscape.
            bool[] landscape = new bool[5];
            // The timestamp format and the extension text come from the string table, and the file
            // goes under the application startup folder.
            string path = Application.StartupPath + StringTable.Get(14986) + DateTime.Now.ToString(StringTable.Get(15018)) + StringTable.Get(15044);
            EJ_NPOI eJ_NPOI = new EJ_NPOI();
            eJ_NPOI.sDataGridViewToExcel(path, grids, sheetNames, subTitles, titles, footers, landscape);
        }

        /// <summary>
        /// Rebuilds the pieces grid from a sorted copy in which duplicates are merged, then matches
        /// each remnant row to at most one piece of the same size. Quantities taken from remnants
        /// and quantities still to cut are written per piece, and used and left-over counts are
        /// written per remnant.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void UseRemnantStock(DataGridView pieces, DataGridView remnants)
        {
            // Seven typed columns. Assigning a cell value to the int or float column converts it,
            // so a value that cannot be converted throws when it is assigned.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(StringTable.Get(15056), typeof(string));
            dataTable.Columns.Add(StringTable.Get(15064), typeof(int));
            dataTable.Columns.Add(StringTable.Get(15072), typeof(string));
            dataTable.Columns.Add(StringTable.Get(15080), typeof(string));
            dataTable.Columns.Add(StringTable.Get(15088), typeof(string));
            dataTable.Columns.Add(StringTable.Get(15098), typeof(string));
            dataTable.Columns.Add(StringTable.Get(15106), typeof(float));
            // Only three grid columns are read into the table, so the other columns start empty on
            // each run and are filled again below.
            for (int i = 0; i < pieces.RowCount - 1; i++)
            {
                DataRow dataRow = dataTable.NewRow();
                dataRow[StringTable.Get(15116)] = pieces[StringTable.Get(15124), i].Value;
                dataRow[StringTable.Get(15132)] = pieces[StringTable.Get(15140), i].Value;
                dataRow[StringTable.Get(15148)] = pieces[StringTable.Get(15156), i].Value;
                // The size text without its first character is kept as a separate column for
                // lookups. Substring(1) throws if the size cell is empty.
                dataRow[StringTable.Get(15164)] = dataRow[StringTable.Get(15174)].ToString().Substring(1);
                dataTable.Rows.Add(dataRow);
            }
            // Sorting brings equal size and length keys together, so the merge loop below only
            // needs neighbour comparisons.
            dataTable.DefaultView.Sort = StringTable.Get(15182);
            DataTable sorted = dataTable.DefaultView.ToTable();
            // After sorting, duplicates sit next to each other, so each row is compared with the
            // one above it and folded into it. The loop stops at row 1, so row 0 is never tested
            // for a zero count.
            for (int row = sorted.Rows.Count - 1; row > 0; row--)
            {
                // The count is read by position from the third table column.
                if (Dgv.TextToInt(sorted.Rows[row][2]?.ToString() ?? "") == 0)
                {
                    sorted.Rows.RemoveAt(row);
                    continue;
                }
                if (string.Equals(sorted.Rows[row][StringTable.Get(15230)]?.ToString() + sorted.Rows[row][StringTable.Get(15238)]?.ToString(), sorted.Rows[row - 1][StringTable.Get(15246)]?.ToString() + sorted.Rows[row - 1][StringTable.Get(15254)]?.ToString()))
                {
                    // The merged count is written into the upper row as the text result of
                    // Dgv.Eval, and the lower row is removed.
                    sorted.Rows[row - 1][StringTable.Get(15262)] = Dgv.Eval(sorted.Rows[row - 1][StringTable.Get(15270)]?.ToString() + StringTable.Get(15278) + sorted.Rows[row][StringTable.Get(15284)]?.ToString(), -1);
                    sorted.Rows.RemoveAt(row);
                }
            }
            // With only the placeholder row in the remnant grid, a message is shown and no remnant
            // is matched. The final loop still sets every piece's quantity to cut to its full
            // count.
            if (remnants.RowCount > 1)
            {
                for (int j = 0; j < remnants.RowCount - 1; j++)
                {
                    // Size, length and count are read for each remnant. Non-numeric length or
                    // count text becomes whatever TextToInt returns for it.
                    string size = remnants[StringTable.Get(15292), j].Value?.ToString() ?? "";
                    int remnantLength = Dgv.TextToInt(remnants[StringTable.Get(15304), j].Value?.ToString() ?? "");
                    int remnantCount = Dgv.TextToInt(remnants[StringTable.Get(15316), j].Value?.ToString() ?? "");
                    // The used cell is cleared first so the check after the search can tell
                    // whether any piece matched this remnant.
                    remnants[StringTable.Get(15328), j].Value = "";
                    // The search goes through the sorted pieces in order, so the first eligible
                    // piece in sort order is chosen.
                    for (int k = 0; k < sorted.Rows.Count; k++)
                    {
                        int pieceLength = Dgv.TextToInt(sorted.Rows[k][StringTable.Get(15340)]?.ToString() ?? "");
                        // A remnant matches only a piece of the same size with no remnant already
                        // assigned, where pieceLength <= remnantLength < pieceLength + 200. For
                        // example, a remnant of 3150 fits a 3000 piece but not a 2900 or a 3200
                        // piece.
                        if ((sorted.Rows[k][StringTable.Get(15348)]?.ToString() ?? "") != size || (sorted.Rows[k][StringTable.Get(15356)]?.ToString() ?? "") != "" || pieceLength + 200 <= remnantLength || remnantLength < pieceLength)
                        {
                            continue;
                        }
                        // Only the matched piece's count is read, so unmatched pieces keep their
                        // counts unchanged.
                        int pieceCount = Dgv.TextToInt(sorted.Rows[k][StringTable.Get(15364)]?.ToString() ?? "");
                        // Only the first matching piece is used. It takes min(remnant count, piece
                        // count): with 5 remnants and 3 pieces, the piece gets 3 from remnants and
                        // 0 to cut, and the remnant row shows 3 used and 2 left.
                        int used = Math.Min(remnantCount, pieceCount);
                        // Writing the used count also fills the piece's assigned cell, so a later
                        // remnant row cannot match the same piece.
                        sorted.Rows[k][StringTable.Get(15372)] = used;
                        sorted.Rows[k][StringTable.Get(15380)] = pieceCount - used;
                        remnants[StringTable.Get(15390), j].Value = used;
                        remnants[StringTable.Get(15402), j].Value = remnantCount - used;
                        break;
                    }
                    // A remnant that matched nothing keeps its full count as left over.
                    if ((remnants[StringTable.Get(15414), j].Value?.ToString() ?? "") == "")
                    {
                        remnants[StringTable.Get(15426), j].Value = remnantCount;
                    }
                }
            }
            else
            {
                MessageBox.Show(StringTable.Get(15438), StringTable.Get(15456), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            // This runs after all remnant rows, so pieces already matched keep the split written
            // above.
            for (int l = 0; l < sorted.Rows.Count; l++)
            {
                if ((sorted.Rows[l][StringTable.Get(15464)]?.ToString() ?? "") == "")
                {
                    // Pieces not served by a remnant keep their full count as the quantity still
                    // to be cut.
                    sorted.Rows[l][StringTable.Get(15474)] = sorted.Rows[l][StringTable.Get(15484)];
                }
                // A size missing from the stock length table gets the fallback marker value.
                if ((Table.setup.has_yccd[sorted.Rows[l][StringTable.Get(15492)]?.ToString() ?? ""]?.ToString() ?? "") == "")
                {
                    sorted.Rows[l][StringTable.Get(15500)] = StringTable.Get(15508);
                }
            }
            // The table columns are copied to the grid by position, so the DataTable column order
            // must match the pieces grid column order.
            pieces.Rows.Clear();
            for (int m = 0; m < sorted.Rows.Count; m++)
            {
                pieces.Rows.Add();
                for (int n = 0; n < pieces.Columns.Count; n++)
                {
                    // Values are copied by column index, one grid column at a time, for each
                    // sorted row.
                    pieces[n, m].Value = sorted.Rows[m][n];
                }
            }
        }

        /// <summary>
        /// Expands a row whose length holds a range and whose count is "n" or "n*m" into n new rows
        /// with evenly spaced lengths, inserted directly below. The original row then carries a
        /// count of 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ExpandTaperedRow(DataGridView grid, int row)
        {
            // The length cell is read through Value.ToString() after only the first cell is
            // checked for null.
            if (grid[StringTable.Get(15514), row].Value != null && grid[StringTable.Get(15522), row].Value.ToString().Contains(StringTable.Get(15530)))
            {
                // The count text may be "n*m". n is the number of distinct lengths and m the
                // quantity of each. int.Parse throws if n is not a plain integer.
                string[] countParts = grid[StringTable.Get(15536), row].Value.ToString().Split('*');
                int count = int.Parse(countParts[0]);
                // A count of 0 leaves the row untouched.
                if (count == 0)
                {
                    return;
                }
                int multiplier = 1;
                // The original count is zeroed before the range is read. In the single-piece
                // branch it is overwritten again, so that row is kept.
                grid[StringTable.Get(15544), row].Value = 0;
                if (countParts.Length > 1)
                {
                    // Without a "*m" part, the multiplier stays 1.
                    multiplier = Dgv.TextToInt(countParts[1]);
                }
                // Both branches read range[1], so the length text must contain '~'.
                string[] range = grid[StringTable.Get(15552), row].Value.ToString().Split('~');
                // A single piece takes the longer end of the range and is not expanded.
                if (count < 2)
                {
                    // Example: 1600~1000 with count "1*3" sets the length to 1600 and the count to
                    // 3, and no rows are inserted.
                    grid[StringTable.Get(15560), row].Value = Math.Max(Dgv.TextToInt(range[0]), Dgv.TextToInt(range[1]));
                    grid[StringTable.Get(15568), row].Value = count * multiplier;
                    return;
                }
                // The step uses integer division, so it is truncated. For example, 1000~1600 with
                // n = 4 gives step 200 and lengths 1000, 1200, 1400, 1600, while 1000~1500 with n
                // = 4 gives step 166 and the last length is 1498 instead of 1500.
                int step = Math.Abs((Dgv.TextToInt(range[0]) - Dgv.TextToInt(range[1])) / (count - 1));
                int start = Math.Min(Dgv.TextToInt(range[0]), Dgv.TextToInt(range[1]));
                // Rows.Insert(index, count) adds count empty rows directly below the original. The
                // caller's forward loop reaches them next, but they hold plain lengths and do not
                // expand again.
                grid.Rows.Insert(row + 1, count);
                for (int j = 0; j < count; j++)
                {
                    grid[StringTable.Get(15576), row + 1 + j].Value = grid[StringTable.Get(15584), row].Value;
                    grid[StringTable.Get(15592), row + 1 + j].Value = start + step * j;
                    // Each new row gets the multiplier as its count, so the total is n × m pieces.
                    // For example, "4*2" gives four rows of count 2.
                    grid[StringTable.Get(15600), row + 1 + j].Value = multiplier;
                }
            }
        }

        /// <summary>
        /// Expands a row whose length cell holds several lines into one new row per line, inserted
        /// directly below in line order. The original row's count is set to 0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static void ExpandMultiLineRow(DataGridView grid, int row)
        {
            if (grid[StringTable.Get(15608), row].Value != null && grid[StringTable.Get(15616), row].Value.ToString().Contains(StringTable.Get(15624)))
            {
                // The count is captured as text before it is zeroed, so each new row starts from
                // the original count.
                string count = grid[StringTable.Get(15630), row].Value?.ToString() ?? "";
                grid[StringTable.Get(15638), row].Value = 0;
                // Lines are split on '\n' only, and each part becomes one row.
                string[] lines = grid[StringTable.Get(15646), row].Value.ToString().Split('\n');
                grid.Rows.Insert(row + 1, lines.Length);
                for (int j = 0; j < lines.Length; j++)
                {
                    // Each new row copies the original row's size cell.
                    grid[StringTable.Get(15654), row + 1 + j].Value = grid[StringTable.Get(15662), row].Value;
                    // A line without '*' keeps the row's count. A line "len*k" gets the row count
                    // combined with k through Dgv.Eval.
                    if (!lines[j].Contains(StringTable.Get(15670)))
                    {
                        grid[StringTable.Get(15676), row + 1 + j].Value = lines[j];
                        grid[StringTable.Get(15684), row + 1 + j].Value = count;
                        continue;
                    }
                    string[] parts = lines[j].Split('*');
                    grid[StringTable.Get(15692), row + 1 + j].Value = parts[0];
                    // Example: count "2" and line "3000*3" give length "3000" and the count
                    // returned by Dgv.Eval for "2", the operator text and "3".
                    grid[StringTable.Get(15700), row + 1 + j].Value = Dgv.Eval(count + StringTable.Get(15708) + parts[1], -1);
                }
            }
        }
        /// <summary>
        /// Checks one row against the stock length for its size from stockLengths and either leaves
        /// it, caps it or splits it into a full part and a rest part. It returns false only when
        /// the user chooses not to continue after a lookup error.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static bool SplitOverlongRow(DataGridView grid, int row, Hashtable stockLengths)
        {
            // Rows with an empty key cell are left unchanged and return true.
            if ((grid[StringTable.Get(15714), row].Value?.ToString() ?? "") != "")
            {
                int length = Dgv.TextToInt(grid[StringTable.Get(15722), row].Value?.ToString() ?? "");
                // This default stock text is used whenever the table has no usable entry for the
                // size.
                string stockText = StringTable.Get(15730);
                try
                {
                    // If the size has no entry in the stock length table, the default stock text
                    // is used. If the lookup throws, the user is asked whether to continue, and
                    // continuing keeps that default.
                    if (stockLengths[grid[StringTable.Get(15742), row].Value?.ToString() ?? ""] != null)
                    {
                        stockText = stockLengths[grid[StringTable.Get(15750), row].Value?.ToString() ?? ""]?.ToString() ?? "";
                    }
                }
                catch
                {
                    // Scrolls the grid so the row being processed is visible while the question is
                    // shown.
                    grid.FirstDisplayedScrollingRowIndex = row;
                    if (MessageBox.Show(StringTable.Get(15758) + grid[StringTable.Get(15784), row].Value?.ToString() + StringTable.Get(15792), StringTable.Get(15816), MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
                    {
                        return false;
                    }
                }
                // The stock text may list two lengths as "a/b", and the longer one is used.
                string[] stockParts = stockText.Split('/');
                // Example: "9000/12000" gives 12000, and "9000" alone gives 9000.
                int stockLength = Dgv.TextToInt(stockParts[0]);
                if (stockParts.Length > 1)
                {
                    stockLength = Math.Max(stockLength, Dgv.TextToInt(stockParts[1]));
                }
                // A length equal to or below the stock length leaves the row unchanged.
                if (length > stockLength)
                {
                    // A piece less than 100 over the stock length is shortened to the stock
                    // length. For example, with stock 9000, a piece of 9050 becomes 9000.
                    if (length < stockLength + 100)
                    {
                        // Only the length is capped. Size and count stay as they are, and no rows
                        // are inserted.
                        grid[StringTable.Get(15824), row].Value = stockLength;
                    }
                    else
                    {
                        // The full part always has the stock length. Only the rest length and the
                        // full-part count depend on the branch below.
                        int fullLength = stockLength;
                        int restLength = 0;
                        string fullCount = grid[StringTable.Get(15832), row].Value?.ToString() ?? "";
                        string restCount = grid[StringTable.Get(15840), row].Value?.ToString() ?? "";
                        string size = grid[StringTable.Get(15848), row].Value?.ToString() ?? "";
                        // Up to twice the stock length, the piece becomes one full stock bar plus
                        // the rest. For example, 12000 on 9000 stock becomes 9000 + 3000, with
                        // both rows keeping the original count.
                        if (length <= stockLength * 2)
                        {
                            // Example: 12000 on 9000 stock gives a rest of 3000, and 18000 gives a
                            // rest of 9000.
                            restLength = length - stockLength;
                        }
                        else
                        {
                            // Beyond twice the stock length, the whole part of length / stock is
                            // combined into the full-bar count, and the fractional part times
                            // stock becomes the rest length. For example, 20000 / 9000 = 2.22, so
                            // the whole part is 2 and the rest is about 2000.
                            float ratio = (float)length / (float)stockLength;
                            // The whole part is taken from the float's text before the '.'. A
                            // whole ratio such as 3 prints without a '.', so ratioParts[0] is the
                            // whole text.
                            string[] ratioParts = ratio.ToString().Split('.');
                            // The full-part count becomes Dgv.Eval of the original count, the
                            // operator text and the whole part.
                            fullCount = Dgv.Eval(fullCount + StringTable.Get(15856) + ratioParts[0], -1);
                            restLength = Dgv.Round((ratio - Dgv.TextToInt(ratioParts[0])) * stockLength, 10);
                        }
                        // The original row's count is zeroed and the two parts are inserted
                        // directly below it. The caller's forward loop then checks those parts
                        // again.
                        grid[StringTable.Get(15862), row].Value = 0;
                        grid.Rows.Insert(row + 1, 2);
                        grid[StringTable.Get(15870), row + 1].Value = size;
                        grid[StringTable.Get(15878), row + 2].Value = size;
                        grid[StringTable.Get(15886), row + 1].Value = fullLength;
                        grid[StringTable.Get(15894), row + 2].Value = restLength;
                        // The full part gets fullCount, which past twice the stock length has been
                        // combined with the whole ratio. The rest part keeps the original count
                        // text.
                        grid[StringTable.Get(15902), row + 1].Value = fullCount;
                        grid[StringTable.Get(15910), row + 2].Value = restCount;
                    }
                }
            }
            // Rows that were only checked, capped or split all return true.
            return true;
        }
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void youhuaduanliaojisuan(DataGridView pieces, DataGridView results, DataGridView summary)
        {
            // Fills the cutting result grid and the summary grid. Pieces whose marker cell equals
            // the fixed value are not optimized: they are totalled by weight per size with a fixed
            // usage rate of 100. All other pieces go to the cutting calculation.
            if (results.RowCount > 1)
            {
                // The grid is cleared only when it holds more than the placeholder row, so each
                // run starts empty.
                results.Rows.Clear();
            }
            if (summary.RowCount > 1)
            {
                summary.Rows.Clear();
            }
            // The second and third columns are typed int, so a length or count that cannot be
            // converted throws when it is assigned.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(StringTable.Get(15918), typeof(string));
            dataTable.Columns.Add(StringTable.Get(15930), typeof(int));
            dataTable.Columns.Add(StringTable.Get(15946), typeof(int));
            // Clone copies the columns but not the rows, giving fixed pieces a separate table with
            // the same schema.
            DataTable fixedTable = dataTable.Clone();
            for (int i = 0; i < pieces.Rows.Count - 1; i++)
            {
                // Rows with an empty key cell are skipped entirely.
                if ((pieces[StringTable.Get(15960), i].Value?.ToString() ?? "") == "")
                {
                    continue;
                }
                if ((pieces[StringTable.Get(15968), i].Value?.ToString() ?? "") == StringTable.Get(15976))
                {
                    DataRow dataRow = fixedTable.NewRow();
                    dataRow[StringTable.Get(15982)] = pieces[StringTable.Get(15994), i].Value;
                    dataRow[StringTable.Get(16002)] = pieces[StringTable.Get(16018), i].Value;
                    dataRow[StringTable.Get(16026)] = pieces[StringTable.Get(16040), i].Value;
                    fixedTable.Rows.Add(dataRow);
                    continue;
                }
                DataRow dataRow2 = dataTable.NewRow();
                dataRow2[StringTable.Get(16050)] = pieces[StringTable.Get(16062), i].Value;
                dataRow2[StringTable.Get(16070)] = pieces[StringTable.Get(16086), i].Value;
                dataRow2[StringTable.Get(16094)] = pieces[StringTable.Get(16108), i].Value;
                dataTable.Rows.Add(dataRow2);
            }
            DataView defaultView = fixedTable.DefaultView;
            // ToTable(true, column) returns one row per distinct size value in the fixed table.
            DataTable sizes = defaultView.ToTable(true, StringTable.Get(16118));
            for (int j = 0; j < sizes.Rows.Count; j++)
            {
                string size = sizes.Rows[j][0]?.ToString() ?? "";
                long totalLength = 0L;
                // The whole fixed table is scanned again for every distinct size.
                for (int k = 0; k < fixedTable.Rows.Count; k++)
                {
                    if ((fixedTable.Rows[k][0]?.ToString() ?? "") == size)
                    {
                        // Total length per size is the sum of length times count, kept in a long
                        // so large totals do not overflow int.
                        totalLength += Dgv.TextToInt(fixedTable.Rows[k][1]) * Dgv.TextToInt(fixedTable.Rows[k][2]);
                    }
                }
                // Writing at index j matches the new row because the summary grid was cleared and
                // these are the first rows added.
                summary.Rows.Add();
                summary[StringTable.Get(16130), j].Value = size;
                // Substring(1) drops the first character of the size before the weight lookup, and
                // it throws for an empty size.
                double weightTableData = DgvGJ.GetWeightTableData(size.Substring(1), StringTable.Get(16142));
                // Weight = total length × unit weight / 1,000,000, rounded to 3 places. For
                // example, 90,000 in total at 0.888 per unit gives 0.08.
                summary[StringTable.Get(16150), j].Value = Math.Round(totalLength * weightTableData / 1000000.0, 3);
                // Fixed pieces only get a rate of 100 in this column. The remnant and waste
                // columns stay empty, which the weighted average below treats as no rate.
                summary[StringTable.Get(16166), j].Value = 100;
            }
            // JiSuan receives the non-fixed pieces and the stock length table, and its JieGuo list
            // is read only after KaiShiJiSuan returns.
            JiSuan jiSuan = new JiSuan(dataTable, Table.setup.has_yccd);
            jiSuan.KaiShiJiSuan();
            List<JieGuoClass> jieGuo = jiSuan.JieGuo;
            // These are running totals for the current size and stock length group, reset after
            // each subtotal.
            int barCount = 0;
            int usedLength = 0;
            int remnantLength = 0;
            int wasteLength = 0;
            for (int l = 0; l < jieGuo.Count; l++)
            {
                results.Rows.Add();
                // RowCount - 2 is the row just added, because the placeholder row stays last.
                int rowIndex = results.RowCount - 2;
                results[StringTable.Get(16178), rowIndex].Value = jieGuo[l].JBZJ;
                // Each pattern row shows size, stock length, bar count and the piece expression.
                results[StringTable.Get(16190), rowIndex].Value = jieGuo[l].Len;
                results[StringTable.Get(16202), rowIndex].Value = jieGuo[l].Count;
                barCount += jieGuo[l].Count;
                results[StringTable.Get(16214), rowIndex].Value = jieGuo[l].DuanLiao;
                // usedLength sums the evaluated piece expression for each pattern times the number
                // of bars cut with that pattern.
                usedLength += int.Parse(Dgv.Eval(jieGuo[l].DuanLiao, -1)) * jieGuo[l].Count;
                // A zero or negative offcut writes neither the waste cell nor the remnant cell.
                if (jieGuo[l].YuLiao > 0)
                {
                    // An offcut shorter than the per-size threshold in has_flcd counts as waste,
                    // and a longer one counts as reusable remnant. int.Parse throws if the size
                    // has no threshold.
                    if (jieGuo[l].YuLiao < int.Parse(Table.setup.has_flcd[jieGuo[l].JBZJ]?.ToString() ?? ""))
                    {
                        results[StringTable.Get(16230), rowIndex].Value = jieGuo[l].YuLiao;
                        wasteLength += jieGuo[l].YuLiao * jieGuo[l].Count;
                    }
                    else
                    {
                        results[StringTable.Get(16242), rowIndex].Value = jieGuo[l].YuLiao;
                        remnantLength += jieGuo[l].YuLiao * jieGuo[l].Count;
                    }
                }
                // Consecutive results with the same size and stock length are accumulated. A
                // subtotal row is written only when the next result differs, or after the last
                // result.
                if (l != jieGuo.Count - 1 && !(jieGuo[l].JBZJ != jieGuo[l + 1].JBZJ) && jieGuo[l].Len == jieGuo[l + 1].Len)
                {
                    continue;
                }
                // The subtotal goes into the row directly below the last pattern row. Its length
                // comes from the last result, which by the check above equals the length of every
                // result in the group.
                results.Rows.Add();
                results[StringTable.Get(16254), rowIndex + 1].Value = StringTable.Get(16266);
                results[StringTable.Get(16274), rowIndex + 1].Value = jieGuo[l].Len;
                results[StringTable.Get(16286), rowIndex + 1].Value = barCount;
                // Lengths are shown divided by 1000. For example, 85500 used becomes "85.5"
                // followed by the unit text.
                results[StringTable.Get(16298), rowIndex + 1].Value = ((usedLength / 1000f).ToString() + StringTable.Get(16314));
                if (remnantLength > 0)
                {
                    results[StringTable.Get(16322), rowIndex + 1].Value = ((remnantLength / 1000f).ToString() + StringTable.Get(16334));
                }
                if (wasteLength > 0)
                {
                    results[StringTable.Get(16342), rowIndex + 1].Value = ((wasteLength / 1000f).ToString() + StringTable.Get(16354));
                }
                // A blank separator row follows each subtotal except the last.
                if (l < jieGuo.Count - 1)
                {
                    results.Rows.Add();
                }
                // Group rows are added after the fixed-piece rows, so the placeholder is again at
                // RowCount - 1.
                summary.Rows.Add();
                int summaryIndex = summary.RowCount - 2;
                summary[StringTable.Get(16362), summaryIndex].Value = jieGuo[l].JBZJ;
                summary[StringTable.Get(16374), summaryIndex].Value = jieGuo[l].Len;
                summary[StringTable.Get(16386), summaryIndex].Value = barCount;
                // The product is computed as an int and then stored as a double. For example, 9000
                // × 10 gives 90000.
                double stockTotal = jieGuo[l].Len * barCount;
                // Rates are percentages of the total stock length used. For example, stock 9000 ×
                // 10 bars = 90000, so 85500 used gives 95 and 3000 of waste gives 3.33.
                summary[StringTable.Get(16398), summaryIndex].Value = Math.Round(usedLength / stockTotal * 100.0, 2);
                if (remnantLength > 0)
                {
                    summary[StringTable.Get(16410), summaryIndex].Value = Math.Round(remnantLength / stockTotal * 100.0, 2);
                }
                if (wasteLength > 0)
                {
                    summary[StringTable.Get(16422), summaryIndex].Value = Math.Round(wasteLength / stockTotal * 100.0, 2);
                }
                double weightTableData2 = DgvGJ.GetWeightTableData(jieGuo[l].JBZJ.Substring(1), StringTable.Get(16434));
                // Stock weight is the total stock length of the group times the unit weight,
                // divided by 1,000,000 and rounded to three places.
                summary[StringTable.Get(16442), summaryIndex].Value = Math.Round(stockTotal * weightTableData2 / 1000000.0, 3);
                // The accumulators are reset so the next size and length group starts from zero.
                barCount = 0;
                usedLength = 0;
                remnantLength = 0;
                wasteLength = 0;
            }
            double totalWeight = 0.0;
            double usedWeighted = 0.0;
            double remnantWeighted = 0.0;
            double wasteWeighted = 0.0;
            // Overall rates are averages of the per-row percentages weighted by weight, so the
            // result is still in percent. Rows with an empty rate cell add weight but no rate. If
            // the total weight is 0, the division gives NaN.
            for (int m = 0; m < summary.RowCount - 1; m++)
            {
                // The weight cell of each row is read as a number. Fixed-piece rows and group rows
                // both count toward totalWeight.
                double weight = Dgv.TextToNum(summary[StringTable.Get(16458), m].Value?.ToString() ?? "", 0);
                totalWeight += weight;
                if ((summary[StringTable.Get(16474), m].Value?.ToString() ?? "") != "")
                {
                    // Example: rows weighing 2 and 1 with usage rates 95 and 100 give (190 + 100)
                    // / 3 = 96.67.
                    usedWeighted += weight * Dgv.TextToNum(summary[StringTable.Get(16486), m].Value?.ToString() ?? "", 0);
                }
                if ((summary[StringTable.Get(16498), m].Value?.ToString() ?? "") != "")
                {
                    remnantWeighted += weight * Dgv.TextToNum(summary[StringTable.Get(16510), m].Value?.ToString() ?? "", 0);
                }
                if ((summary[StringTable.Get(16522), m].Value?.ToString() ?? "") != "")
                {
                    wasteWeighted += weight * Dgv.TextToNum(summary[StringTable.Get(16534), m].Value?.ToString() ?? "", 0);
                }
            }
            // The total row goes after all group rows, so it is the last data row.
            summary.Rows.Add();
            int totalRow = summary.RowCount - 2;
            summary[StringTable.Get(16546), totalRow].Value = StringTable.Get(16558);
            // The total weight is not rounded before it is shown.
            summary[StringTable.Get(16566), totalRow].Value = totalWeight.ToString() + StringTable.Get(16582);
            summary[StringTable.Get(16590), totalRow].Value = Math.Round(usedWeighted / totalWeight, 2).ToString() + StringTable.Get(16602);
            summary[StringTable.Get(16610), totalRow].Value = Math.Round(remnantWeighted / totalWeight, 2).ToString() + StringTable.Get(16622);
            summary[StringTable.Get(16630), totalRow].Value = Math.Round(wasteWeighted / totalWeight, 2).ToString() + StringTable.Get(16642);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void PrintButton_Click(object sender, EventArgs e)
        {
            // Printing needs at least 5 result rows, otherwise a message is shown.
            if (resultGrid.RowCount < 5)
            {
                MessageBox.Show(StringTable.Get(16650), StringTable.Get(16680), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            // A fresh print helper is created for each print.
            Print_Dgv print_Dgv = new Print_Dgv();
            // This static category is set for the print and set back to empty after the dialog. An
            // exception in between leaves it set and leaves TopMost false.
            Print_Base.category = StringTable.Get(16688);
            // TopMost is cleared so the print dialog can appear above this form, and it is
            // restored afterwards.
            TopMost = false;
            // With a selection, the print covers every row from the first to the last visible
            // selected row, including unselected rows in between. Rows are copied into a new grid
            // with the same columns.
            if (resultGrid.SelectedRows.Count > 0)
            {
                int firstRow = 0;
                // These defaults cover every data row. They are used when every selected row is
                // hidden.
                int lastRow = resultGrid.RowCount - 2;
                List<int> list = new List<int>();
                foreach (DataGridViewRow selectedRow in resultGrid.SelectedRows)
                {
                    if (resultGrid.Rows[selectedRow.Index].Visible)
                    {
                        list.Add(selectedRow.Index);
                    }
                }
                if (list.Count > 0)
                {
                    list.Sort();
                    firstRow = list[0];
                    lastRow = list[list.Count - 1];
                }
                // The copy gets the same column names, headers and widths, so the printed layout
                // matches the result grid.
                DgvTY dgvTY = new DgvTY();
                for (int i = 0; i < resultGrid.ColumnCount; i++)
                {
                    DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
                    dataGridViewTextBoxColumn.Name = resultGrid.Columns[i].Name;
                    dataGridViewTextBoxColumn.HeaderText = resultGrid.Columns[i].HeaderText;
                    dataGridViewTextBoxColumn.Width = resultGrid.Columns[i].Width;
                    dgvTY.Columns.Add(dataGridViewTextBoxColumn);
                }
                for (int j = firstRow; j <= lastRow; j++)
                {
                    dgvTY.Rows.Add();
                    for (int k = 0; k < dgvTY.ColumnCount; k++)
                    {
                        // RowCount - 2 is the row just added, because the new grid keeps its
                        // placeholder row last.
                        dgvTY[k, dgvTY.RowCount - 2].Value = resultGrid[k, j].Value;
                    }
                }
                print_Dgv.dgv = dgvTY;
            }
            else
            {
                // Without a selection, the result grid itself is handed to the print helper.
                print_Dgv.dgv = resultGrid;
            }
            print_Dgv.BiaoTi = StringTable.Get(16698);
            // The date text is a prefix followed by the current time in the format from the string
            // table.
            print_Dgv.RiQi = StringTable.Get(16720) + DateTime.Now.ToString(StringTable.Get(16730));
            print_Dgv.BiaoTiFont = new Font(StringTable.Get(16758), 18f, FontStyle.Bold);
            print_Dgv.HeadFont = new Font(StringTable.Get(16766), 12f, FontStyle.Regular);
            print_Dgv.DgvFont = new Font(StringTable.Get(16774), 12f, FontStyle.Regular);
            // A new print document is created for each print.
            print_Dgv.printDocument = new System.Drawing.Printing.PrintDocument();
            print_Dgv.PrintDialog();
            // Restores the TopMost setting that InitializeComponent sets, after the dialog closes.
            TopMost = true;
            Print_Base.category = "";
        }
        /// <summary>
        /// components is disposed only on explicit disposal, and the base Dispose always runs.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Creates the toolbar with five buttons and two labels, and places the pieces and remnant
        /// grids in the left split pane and the result and summary grids in the right one. It adds
        /// each grid's named columns, sets styles and sizes, and wires the Click handlers and the
        /// Load handler. It sets TopMost to true, which PrintButton_Click turns off around the
        /// print dialog. Column names set here are the names the static methods look up through
        /// StringTable.Get.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(OptimizingForm));
            DataGridViewCellStyle dataGridViewCellStyle = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle10 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle11 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle12 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle13 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle14 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle15 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle16 = new DataGridViewCellStyle();
            toolStrip = new ToolStrip();
            settingsButton = new ToolStripButton();
            prepareButton = new ToolStripButton();
            optimizeButton = new ToolStripButton();
            exportButton = new ToolStripButton();
            printButton = new ToolStripButton();
            totalLabel1 = new ToolStripLabel();
            totalLabel2 = new ToolStripLabel();
            mainSplitContainer = new SplitContainer();
            leftSplitContainer = new SplitContainer();
            piecesGrid = new DgvTY();
            remnantGrid = new DgvTY();
            rightSplitContainer = new SplitContainer();
            resultGrid = new DgvTY();
            resultColumn1 = new DataGridViewTextBoxColumn();
            resultColumn2 = new DataGridViewTextBoxColumn();
            resultColumn3 = new DataGridViewTextBoxColumn();
            resultColumn4 = new DataGridViewTextBoxColumn();
            resultColumn5 = new DataGridViewTextBoxColumn();
            resultColumn6 = new DataGridViewTextBoxColumn();
            resultColumn7 = new DataGridViewTextBoxColumn();
            summaryGrid = new DgvTY();
            piecesColumn1 = new DataGridViewTextBoxColumn();
            piecesColumn2 = new DataGridViewTextBoxColumn();
            piecesColumn3 = new DataGridViewTextBoxColumn();
            piecesColumn4 = new DataGridViewTextBoxColumn();
            piecesColumn5 = new DataGridViewTextBoxColumn();
            piecesColumn6 = new DataGridViewTextBoxColumn();
            summaryColumn1 = new DataGridViewTextBoxColumn();
            summaryColumn2 = new DataGridViewTextBoxColumn();
            summaryColumn3 = new DataGridViewTextBoxColumn();
            summaryColumn4 = new DataGridViewTextBoxColumn();
            summaryColumn5 = new DataGridViewTextBoxColumn();
            summaryColumn6 = new DataGridViewTextBoxColumn();
            summaryColumn7 = new DataGridViewTextBoxColumn();
            summaryColumn8 = new DataGridViewTextBoxColumn();
            remnantColumn1 = new DataGridViewTextBoxColumn();
            remnantColumn2 = new DataGridViewTextBoxColumn();
            remnantColumn3 = new DataGridViewTextBoxColumn();
            remnantColumn4 = new DataGridViewTextBoxColumn();
            remnantColumn5 = new DataGridViewTextBoxColumn();
            remnantColumn6 = new DataGridViewTextBoxColumn();
            toolStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)mainSplitContainer).BeginInit();
            mainSplitContainer.Panel1.SuspendLayout();
            mainSplitContainer.Panel2.SuspendLayout();
            mainSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)leftSplitContainer).BeginInit();
            leftSplitContainer.Panel1.SuspendLayout();
            leftSplitContainer.Panel2.SuspendLayout();
            leftSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)piecesGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)remnantGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)rightSplitContainer).BeginInit();
            rightSplitContainer.Panel1.SuspendLayout();
            rightSplitContainer.Panel2.SuspendLayout();
            rightSplitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)resultGrid).BeginInit();
            ((System.ComponentModel.ISupportInitialize)summaryGrid).BeginInit();
            SuspendLayout();
            toolStrip.ImageScalingSize = new Size(32, 32);
            toolStrip.Items.AddRange(new ToolStripItem[7] { settingsButton, prepareButton, optimizeButton, exportButton, printButton, totalLabel1, totalLabel2 });
            toolStrip.Location = new Point(0, 0);
            toolStrip.Name = StringTable.Get(16808);
            toolStrip.Size = new Size(1112, 39);
            toolStrip.TabIndex = 0;
            toolStrip.Text = StringTable.Get(16832);
            settingsButton.Font = new Font(StringTable.Get(16856), 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            settingsButton.Image = (Image)componentResourceManager.GetObject(StringTable.Get(16896));
            settingsButton.ImageScaling = ToolStripItemImageScaling.None;
            settingsButton.ImageTransparentColor = Color.Magenta;
            settingsButton.Name = StringTable.Get(16920);
            settingsButton.Size = new Size(101, 36);
            settingsButton.Text = StringTable.Get(16932);
            settingsButton.Click += new EventHandler(SettingsButton_Click);
            prepareButton.Font = new Font(StringTable.Get(16944), 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            prepareButton.Image = (Image)componentResourceManager.GetObject(StringTable.Get(16984));
            prepareButton.ImageScaling = ToolStripItemImageScaling.None;
            prepareButton.ImageTransparentColor = Color.Magenta;
            prepareButton.Name = StringTable.Get(17008);
            prepareButton.Size = new Size(101, 36);
            prepareButton.Text = StringTable.Get(17020);
            prepareButton.Click += new EventHandler(PrepareButton_Click);
            optimizeButton.Font = new Font(StringTable.Get(17032), 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            optimizeButton.Image = (Image)componentResourceManager.GetObject(StringTable.Get(17072));
            optimizeButton.ImageScaling = ToolStripItemImageScaling.None;
            optimizeButton.ImageTransparentColor = Color.Magenta;
            optimizeButton.Name = StringTable.Get(17096);
            optimizeButton.Size = new Size(101, 36);
            optimizeButton.Text = StringTable.Get(17108);
            optimizeButton.Click += new EventHandler(OptimizeButton_Click);
            exportButton.Font = new Font(StringTable.Get(17120), 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            exportButton.Image = (Image)componentResourceManager.GetObject(StringTable.Get(17160));
            exportButton.ImageScaling = ToolStripItemImageScaling.None;
            exportButton.ImageTransparentColor = Color.Magenta;
            exportButton.Name = StringTable.Get(17190);
            exportButton.Size = new Size(107, 36);
            exportButton.Text = StringTable.Get(17208);
            exportButton.Click += new EventHandler(ExportButton_Click);
            printButton.Font = new Font(StringTable.Get(17226), 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            printButton.Image = (Image)componentResourceManager.GetObject(StringTable.Get(17266));
            printButton.ImageScaling = ToolStripItemImageScaling.None;
            printButton.ImageTransparentColor = Color.Magenta;
            printButton.Name = StringTable.Get(17292);
            printButton.Size = new Size(115, 36);
            printButton.Text = StringTable.Get(17306);
            printButton.Click += new EventHandler(PrintButton_Click);
            totalLabel1.ForeColor = Color.Blue;
            totalLabel1.Name = StringTable.Get(17320);
            totalLabel1.Size = new Size(83, 36);
            totalLabel1.Text = StringTable.Get(17332);
            totalLabel2.ForeColor = Color.Blue;
            totalLabel2.Name = StringTable.Get(17362);
            totalLabel2.Size = new Size(67, 36);
            totalLabel2.Text = StringTable.Get(17374);
            mainSplitContainer.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            mainSplitContainer.Location = new Point(12, 39);
            mainSplitContainer.Name = StringTable.Get(17396);
            mainSplitContainer.Panel1.Controls.Add(leftSplitContainer);
            mainSplitContainer.Panel2.Controls.Add(rightSplitContainer);
            mainSplitContainer.Size = new Size(1088, 644);
            mainSplitContainer.SplitterDistance = 372;
            mainSplitContainer.TabIndex = 1;
            leftSplitContainer.Dock = DockStyle.Fill;
            leftSplitContainer.Location = new Point(0, 0);
            leftSplitContainer.Name = StringTable.Get(17430);
            leftSplitContainer.Orientation = Orientation.Horizontal;
            leftSplitContainer.Panel1.Controls.Add(piecesGrid);
            leftSplitContainer.Panel2.Controls.Add(remnantGrid);
            leftSplitContainer.Size = new Size(372, 644);
            leftSplitContainer.SplitterDistance = 389;
            leftSplitContainer.TabIndex = 0;
            piecesGrid.BackgroundColor = SystemColors.Window;
            dataGridViewCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle.BackColor = SystemColors.Control;
            dataGridViewCellStyle.Font = new Font(StringTable.Get(17464), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = DataGridViewTriState.True;
            piecesGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
            piecesGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            piecesGrid.Columns.AddRange(new DataGridViewColumn[6] { piecesColumn1, piecesColumn2, piecesColumn3, piecesColumn4, piecesColumn5, piecesColumn6 });
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font(StringTable.Get(17472), 10.5f);
            dataGridViewCellStyle2.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            piecesGrid.DefaultCellStyle = dataGridViewCellStyle2;
            piecesGrid.Dock = DockStyle.Fill;
            piecesGrid.ImeMode = ImeMode.NoControl;
            piecesGrid.Location = new Point(0, 0);
            piecesGrid.Name = StringTable.Get(17480);
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font(StringTable.Get(17492), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            piecesGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            piecesGrid.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            piecesGrid.RowTemplate.Height = 23;
            piecesGrid.Size = new Size(372, 389);
            piecesGrid.TabIndex = 2;
            remnantGrid.BackgroundColor = SystemColors.Window;
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle4.BackColor = SystemColors.Control;
            dataGridViewCellStyle4.Font = new Font(StringTable.Get(17500), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle4.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            remnantGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            remnantGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            remnantGrid.Columns.AddRange(new DataGridViewColumn[6] { remnantColumn1, remnantColumn2, remnantColumn3, remnantColumn4, remnantColumn5, remnantColumn6 });
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.BackColor = SystemColors.Window;
            dataGridViewCellStyle5.Font = new Font(StringTable.Get(17508), 10.5f);
            dataGridViewCellStyle5.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.True;
            remnantGrid.DefaultCellStyle = dataGridViewCellStyle5;
            remnantGrid.Dock = DockStyle.Fill;
            remnantGrid.ImeMode = ImeMode.NoControl;
            remnantGrid.Location = new Point(0, 0);
            remnantGrid.Name = StringTable.Get(17516);
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = SystemColors.Control;
            dataGridViewCellStyle6.Font = new Font(StringTable.Get(17528), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle6.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            remnantGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            remnantGrid.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            remnantGrid.RowTemplate.Height = 23;
            remnantGrid.Size = new Size(372, 251);
            remnantGrid.TabIndex = 3;
            rightSplitContainer.Dock = DockStyle.Fill;
            rightSplitContainer.Location = new Point(0, 0);
            rightSplitContainer.Name = StringTable.Get(17536);
            rightSplitContainer.Orientation = Orientation.Horizontal;
            rightSplitContainer.Panel1.Controls.Add(resultGrid);
            rightSplitContainer.Panel2.Controls.Add(summaryGrid);
            rightSplitContainer.Size = new Size(712, 644);
            rightSplitContainer.SplitterDistance = 389;
            rightSplitContainer.TabIndex = 0;
            resultGrid.BackgroundColor = SystemColors.Window;
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle7.BackColor = SystemColors.Control;
            dataGridViewCellStyle7.Font = new Font(StringTable.Get(17570), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle7.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
            resultGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            resultGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            resultGrid.Columns.AddRange(new DataGridViewColumn[7] { resultColumn1, resultColumn2, resultColumn3, resultColumn4, resultColumn5, resultColumn6, resultColumn7 });
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle8.BackColor = SystemColors.Window;
            dataGridViewCellStyle8.Font = new Font(StringTable.Get(17578), 10.5f);
            dataGridViewCellStyle8.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.True;
            resultGrid.DefaultCellStyle = dataGridViewCellStyle8;
            resultGrid.Dock = DockStyle.Fill;
            resultGrid.ImeMode = ImeMode.NoControl;
            resultGrid.Location = new Point(0, 0);
            resultGrid.Name = StringTable.Get(17586);
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle9.BackColor = SystemColors.Control;
            dataGridViewCellStyle9.Font = new Font(StringTable.Get(17598), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle9.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.True;
            resultGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            resultGrid.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            resultGrid.RowTemplate.Height = 23;
            resultGrid.Size = new Size(712, 389);
            resultGrid.TabIndex = 3;
            dataGridViewCellStyle10.Font = new Font(StringTable.Get(17606), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            resultColumn1.DefaultCellStyle = dataGridViewCellStyle10;
            resultColumn1.HeaderText = StringTable.Get(17618);
            resultColumn1.Name = StringTable.Get(17626);
            resultColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            resultColumn1.Width = 50;
            resultColumn2.HeaderText = StringTable.Get(17638);
            resultColumn2.Name = StringTable.Get(17646);
            resultColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            resultColumn2.Width = 80;
            resultColumn3.HeaderText = StringTable.Get(17658);
            resultColumn3.Name = StringTable.Get(17666);
            resultColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            resultColumn3.Width = 60;
            resultColumn4.HeaderText = StringTable.Get(17678);
            resultColumn4.Name = StringTable.Get(17702);
            resultColumn4.SortMode = DataGridViewColumnSortMode.NotSortable;
            resultColumn4.Width = 180;
            resultColumn5.HeaderText = StringTable.Get(17718);
            resultColumn5.Name = StringTable.Get(17726);
            resultColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
            resultColumn5.Width = 70;
            resultColumn6.HeaderText = StringTable.Get(17738);
            resultColumn6.Name = StringTable.Get(17746);
            resultColumn6.SortMode = DataGridViewColumnSortMode.NotSortable;
            resultColumn6.Width = 70;
            resultColumn7.HeaderText = StringTable.Get(17758);
            resultColumn7.Name = StringTable.Get(17774);
            resultColumn7.SortMode = DataGridViewColumnSortMode.NotSortable;
            resultColumn7.Width = 140;
            summaryGrid.BackgroundColor = SystemColors.Window;
            dataGridViewCellStyle11.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle11.BackColor = SystemColors.Control;
            dataGridViewCellStyle11.Font = new Font(StringTable.Get(17786), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle11.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle11.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle11.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle11.WrapMode = DataGridViewTriState.True;
            summaryGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle11;
            summaryGrid.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            summaryGrid.Columns.AddRange(new DataGridViewColumn[8] { summaryColumn1, summaryColumn2, summaryColumn3, summaryColumn4, summaryColumn5, summaryColumn6, summaryColumn7, summaryColumn8 });
            dataGridViewCellStyle12.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle12.BackColor = SystemColors.Window;
            dataGridViewCellStyle12.Font = new Font(StringTable.Get(17794), 10.5f);
            dataGridViewCellStyle12.ForeColor = SystemColors.ControlText;
            dataGridViewCellStyle12.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle12.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle12.WrapMode = DataGridViewTriState.True;
            summaryGrid.DefaultCellStyle = dataGridViewCellStyle12;
            summaryGrid.Dock = DockStyle.Fill;
            summaryGrid.ImeMode = ImeMode.NoControl;
            summaryGrid.Location = new Point(0, 0);
            summaryGrid.Name = StringTable.Get(17802);
            dataGridViewCellStyle13.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle13.BackColor = SystemColors.Control;
            dataGridViewCellStyle13.Font = new Font(StringTable.Get(17814), 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            dataGridViewCellStyle13.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle13.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle13.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle13.WrapMode = DataGridViewTriState.True;
            summaryGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle13;
            summaryGrid.RowTemplate.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            summaryGrid.RowTemplate.Height = 23;
            summaryGrid.Size = new Size(712, 251);
            summaryGrid.TabIndex = 3;
            dataGridViewCellStyle14.Font = new Font(StringTable.Get(17822), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            piecesColumn1.DefaultCellStyle = dataGridViewCellStyle14;
            piecesColumn1.HeaderText = StringTable.Get(17834);
            piecesColumn1.Name = StringTable.Get(17842);
            piecesColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            piecesColumn1.Width = 50;
            piecesColumn2.HeaderText = StringTable.Get(17850);
            piecesColumn2.Name = StringTable.Get(17862);
            piecesColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            piecesColumn2.Width = 60;
            piecesColumn3.HeaderText = StringTable.Get(17870);
            piecesColumn3.Name = StringTable.Get(17878);
            piecesColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            piecesColumn3.Width = 50;
            piecesColumn4.HeaderText = StringTable.Get(17886);
            piecesColumn4.Name = StringTable.Get(17894);
            piecesColumn4.SortMode = DataGridViewColumnSortMode.NotSortable;
            piecesColumn4.Width = 50;
            piecesColumn5.HeaderText = StringTable.Get(17902);
            piecesColumn5.Name = StringTable.Get(17912);
            piecesColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
            piecesColumn5.Width = 50;
            piecesColumn6.HeaderText = StringTable.Get(17922);
            piecesColumn6.Name = StringTable.Get(17930);
            piecesColumn6.SortMode = DataGridViewColumnSortMode.NotSortable;
            piecesColumn6.Width = 50;
            dataGridViewCellStyle15.Font = new Font(StringTable.Get(17938), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            summaryColumn1.DefaultCellStyle = dataGridViewCellStyle15;
            summaryColumn1.HeaderText = StringTable.Get(17950);
            summaryColumn1.Name = StringTable.Get(17958);
            summaryColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            summaryColumn1.Width = 50;
            summaryColumn2.HeaderText = StringTable.Get(17970);
            summaryColumn2.Name = StringTable.Get(17978);
            summaryColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            summaryColumn2.Width = 80;
            summaryColumn3.HeaderText = StringTable.Get(17990);
            summaryColumn3.Name = StringTable.Get(18002);
            summaryColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            summaryColumn3.Width = 80;
            summaryColumn4.HeaderText = StringTable.Get(18014);
            summaryColumn4.Name = StringTable.Get(18028);
            summaryColumn4.SortMode = DataGridViewColumnSortMode.NotSortable;
            summaryColumn4.Width = 90;
            summaryColumn5.HeaderText = StringTable.Get(18044);
            summaryColumn5.Name = StringTable.Get(18054);
            summaryColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
            summaryColumn5.Width = 90;
            summaryColumn6.HeaderText = StringTable.Get(18066);
            summaryColumn6.Name = StringTable.Get(18076);
            summaryColumn6.SortMode = DataGridViewColumnSortMode.NotSortable;
            summaryColumn6.Width = 80;
            summaryColumn7.HeaderText = StringTable.Get(18088);
            summaryColumn7.Name = StringTable.Get(18098);
            summaryColumn7.SortMode = DataGridViewColumnSortMode.NotSortable;
            summaryColumn7.Width = 80;
            summaryColumn8.HeaderText = StringTable.Get(18110);
            summaryColumn8.Name = StringTable.Get(18118);
            summaryColumn8.SortMode = DataGridViewColumnSortMode.NotSortable;
            dataGridViewCellStyle16.Font = new Font(StringTable.Get(18130), 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            remnantColumn1.DefaultCellStyle = dataGridViewCellStyle16;
            remnantColumn1.HeaderText = StringTable.Get(18142);
            remnantColumn1.Name = StringTable.Get(18150);
            remnantColumn1.SortMode = DataGridViewColumnSortMode.NotSortable;
            remnantColumn1.Width = 50;
            remnantColumn2.HeaderText = StringTable.Get(18162);
            remnantColumn2.Name = StringTable.Get(18174);
            remnantColumn2.SortMode = DataGridViewColumnSortMode.NotSortable;
            remnantColumn2.Width = 60;
            remnantColumn3.HeaderText = StringTable.Get(18186);
            remnantColumn3.Name = StringTable.Get(18194);
            remnantColumn3.SortMode = DataGridViewColumnSortMode.NotSortable;
            remnantColumn3.Width = 50;
            remnantColumn4.HeaderText = StringTable.Get(18206);
            remnantColumn4.Name = StringTable.Get(18214);
            remnantColumn4.SortMode = DataGridViewColumnSortMode.NotSortable;
            remnantColumn4.Width = 50;
            remnantColumn5.HeaderText = StringTable.Get(18226);
            remnantColumn5.Name = StringTable.Get(18234);
            remnantColumn5.SortMode = DataGridViewColumnSortMode.NotSortable;
            remnantColumn5.Width = 50;
            remnantColumn6.HeaderText = StringTable.Get(18246);
            remnantColumn6.Name = StringTable.Get(18254);
            remnantColumn6.SortMode = DataGridViewColumnSortMode.NotSortable;
            remnantColumn6.Width = 50;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(1112, 695);
            base.Controls.Add(mainSplitContainer);
            base.Controls.Add(toolStrip);
            base.Name = StringTable.Get(18266);
            Text = StringTable.Get(18298);
            TopMost = true;
            Load += new EventHandler(OptimizingForm_Load);
            toolStrip.ResumeLayout(false);
            toolStrip.PerformLayout();
            mainSplitContainer.Panel1.ResumeLayout(false);
            mainSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)mainSplitContainer).EndInit();
            mainSplitContainer.ResumeLayout(false);
            leftSplitContainer.Panel1.ResumeLayout(false);
            leftSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)leftSplitContainer).EndInit();
            leftSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)piecesGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)remnantGrid).EndInit();
            rightSplitContainer.Panel1.ResumeLayout(false);
            rightSplitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)rightSplitContainer).EndInit();
            rightSplitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)resultGrid).EndInit();
            ((System.ComponentModel.ISupportInitialize)summaryGrid).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
