/*
 * Builds a grid on top of the base Dgv, either from arrays passed to NewTable or from the base's
 * columnName, headerText and columnWidth arrays (CreateTable, FormatTable), and wires its mouse,
 * key and data-error handlers. A mouse-down records the cell as intCurrentRow and
 * intCurrentColumn. The right-click menu, the menu dispatch and the Ctrl+V paste all read that
 * shared position. The menu is rebuilt on each right click and its clicks are dispatched by
 * comparing item text, so every menu string must match its branch in iCtm_ItemClicked exactly.
 * Ctrl plus 0 to 5 rescales fonts, headers, columns and rows from stored base sizes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace Etable
{
    public class DgvTY : Dgv
    {
        // 一个列表，计划指定以备用的行，便于程序进行自动插入行操作
        public int[] InsRows;
        // 记录列标题的字体属性，便于进行窗口缩放操作
        private System.Drawing.Font H_font;

        /// <summary>
        /// Handlers are attached once per instance here. Ctm1 comes from the base class and must
        /// already exist, because its ItemClicked event is subscribed unconditionally.
        /// </summary>
        public DgvTY() //构造函数
        {
         
            // Set DataGridView  properties
            InsRows = null;
            this.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;  // 表头高度自动初始调整
            this.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;   // 表头居中显示
            this.RowHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.DefaultCellStyle.WrapMode = DataGridViewTriState.True; // 表格自动换行
            // resizeTable rebuilds this font from the same 10.5 base size times fZoom, keeping
            // only its name, so a different size set through SetStyle is not kept after a zoom.
            this.DefaultCellStyle.Font = new Font("微软雅黑", 10.5f);

            this.KeyDown += new System.Windows.Forms.KeyEventHandler(KeyDown2);
            this.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(DataError2);
            this.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(iDgv_CellMouseDown);
            this.Ctm1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(iCtm_ItemClicked);
        }
        /// <summary>
        /// 设置表格外观
        /// </summary>
        /// <param name="headersHeight"></param>
        /// <param name="rowHeight"></param>
        /// <param name="font"></param>
        public void SetStyle(int headersHeight, int headersWidth, int rowHeight, Font font)
        {
            // Only the cell font changes here; column headers keep their own font.
            DefaultCellStyle.Font = font;
            // A headersHeight of zero or less leaves every size and stored base value unchanged,
            // so SetStyle(0, 0, 0, f) only swaps the cell font.
            if (headersHeight > 0)
            {
                // These stored values are the unzoomed bases that resizeTable multiplies by fZoom.
                intColumnHeadersHeight = headersHeight;
                intRowHeadersWidth = headersWidth;
                intRowHeight = rowHeight;
                ColumnHeadersHeight = intColumnHeadersHeight;
                RowHeadersWidth = intRowHeadersWidth;
                RowTemplate.Height = intRowHeight;
            }
            // Header texts fall back to a copy of columnName when none exist or the counts differ.
            // For example, 5 names and 3 header texts replace headerText with the 5 names.
            if (columnName != null && (headerText == null || headerText.Length != columnName.Length))
            {
                headerText = new string[columnName.Length];
                columnName.CopyTo(headerText, 0);
            }
        }
        /// <summary>
        /// 建立表格
        /// </summary>
        /// <param name="names">列名</param>
        /// <param name="H_text">标题</param>
        /// <param name="widths">列宽</param>
        public void NewTable(string[] names, string[] H_text, int[] widths, int height, int sortMode = 0, int checkBox = 0)
        {
            // Column setting
            SetStyle(35, 40, height, new Font("微软雅黑", 10.5f));
            DataGridViewTextBoxColumn iColumn;
            // With checkBox = 1 the last entry of names gets no text column. names, H_text and
            // widths each need at least names.Length - checkBox entries, and Columns[i] points at
            // the new column only if the grid started with no columns.
            for (int i = 0; i < names.Length - checkBox; i++)
            {
                iColumn = new DataGridViewTextBoxColumn();
                iColumn.Name = names[i];
                iColumn.HeaderText = H_text[i];
                this.Columns.Add(iColumn);
                // 列排序方式
                if (sortMode == 0) this.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                else this.Columns[i].SortMode = DataGridViewColumnSortMode.Automatic;
                Columns[i].Width = widths[i];
            }
            if (checkBox == 1)
            {
                isCheckBox = true;
                DataGridViewCheckBoxColumn iCheckBoxCol = new DataGridViewCheckBoxColumn();
                iCheckBoxCol.HeaderText = H_text[H_text.Length - 1]; 
                iCheckBoxCol.Width = widths[widths.Length - 1] ; 
                // The checkbox takes the last header text and width. For example, 4 names with
                // checkBox = 1 give text columns 0 to 2 and the checkbox at index 3.
                Columns.Insert(H_text.Length - 1, iCheckBoxCol);
            }
           
        }

        //新建表格
        public void CreateTable(int headersHeight, int headersWidth, int rowHeight, Font font)
        {
            // SetStyle runs first so that headerText is filled in before the loop reads it.
            SetStyle(headersHeight, headersWidth, rowHeight, font);
            DataGridViewTextBoxColumn iColumn;
            // columnName, headerText and columnWidth must already be set on the base, and
            // columnWidth needs at least columnName.Length entries.
            for (int i = 0; i < columnName.Length; i++)
            {
                iColumn = new DataGridViewTextBoxColumn();
                iColumn.Name = columnName[i];
                //新加列需预先设定DataType，否则不能添加新行；编辑非现有行不受影响。从源码看，Column的默认DataType为空，Cell的默认DataType为字符。
                //一旦DataType为空且添加新行，导致DataType异常指向空值，则对该列的整数部分依次赋值后自动加上“*1”，暂不清楚原因。
                iColumn.ValueType = typeof(String);
                iColumn.HeaderText = headerText[i];
                this.Columns.Add(iColumn);
                // 列排序方式
                this.Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
                Columns[i].Width = columnWidth[i];
            }
           
        }

        /// <summary>
        /// 格式化表格
        /// </summary>
        /// <param name="headersHeight"></param>
        /// <param name="rowHeight"></param>
        /// <param name="font">用来设置列标题的字体格式</param>
       
        public void FormatTable(int headersHeight, int headersWidth, int rowHeight, Font font)
        {
            SetStyle(headersHeight, headersWidth, rowHeight, font);
            // Only existing columns are restyled and their names stay as they are. The grid must
            // already hold at least columnName.Length columns.
            for (int i = 0; i < columnName.Length; i++)
            {
                Columns[i].HeaderText = headerText[i];
                Columns[i].Width = columnWidth[i];
                Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
             
            }
        }


        ////-------表格右键菜单regioniDgv-------//
        /// <summary>
        /// 右键菜单
        /// </summary>
        private void iDgv_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // comboBox1 is hidden on every mouse-down, whatever the button.
            comboBox1.Hide();
            // 由于当前单元格一直在变化，故需要设定公共变量来地道右击时单元格行列位置
            intCurrentRow = e.RowIndex;
            intCurrentColumn = e.ColumnIndex;
            // Column-header clicks (RowIndex -1) open no menu, but they still overwrite the
            // recorded position above.
            if (Ctm1 != null && e.Button == MouseButtons.Right && e.RowIndex >= 0)
            {
                Ctm1.Items.Clear(); // 先清空右键菜单内容
                string[] items = null;
                // A column index of -1 is a row-header click, so the row menu is built.
                if (intCurrentColumn == -1)
                {

                    //copy;cut;paste;insert;delete;selected;background;
                    string pasteItem = "", insertItem = "";
                    // With nothing copied, the paste and insert entries stay empty strings, and
                    // the length filter below drops them.
                    if (lisCopyRows.Count > 0)
                    { pasteItem = "粘贴行"; insertItem = "插入行"; }
                    items = new string[] { "复制行", pasteItem, "剪切行", "删除行", insertItem, "清除样式", "记录选中多行", "修改复制行高度", "打开样式文件" };
                }
                else if (intCurrentRow < RowCount)
                {

                    items = new string[] { "复制单元格", "合计行", "合计列", "粘贴一列", "清除单元格", "删除列", "插入一列", "查找替换..." };
                }

                // items stays null when intCurrentRow is not below RowCount, and this loop then
                // throws.
                foreach (string menuText in items)
                {
                    // Entries of one character or fewer are skipped, which removes the empty
                    // placeholders.
                    if (menuText.Length > 1)
                    {
                        ToolStripMenuItem iMenuItem = new ToolStripMenuItem();
                        // Items that match no branch are added without an image.
                        if (menuText == "复制单元格") iMenuItem.Image = Etable.Properties.Resources.复制;
                        else if (menuText == "剪切单元格") iMenuItem.Image = Etable.Properties.Resources.剪切;
                        else if (menuText == "粘贴一列") iMenuItem.Image = Etable.Properties.Resources.粘贴;
                        else if (menuText == "清除单元格") iMenuItem.Image = Etable.Properties.Resources.删除;
                        else if (menuText == "清除行") iMenuItem.Image = Etable.Properties.Resources.删除;
                        else if (menuText == "插入空行") iMenuItem.Image = Etable.Properties.Resources.复制;
                        else if (menuText == "插入行") iMenuItem.Image = Etable.Properties.Resources.脚盘;
                        else if (menuText == "删除行") iMenuItem.Image = Etable.Properties.Resources.剪切;
                        else if (menuText == "删除列") iMenuItem.Image = Etable.Properties.Resources.嗒标;
                        else if (menuText == "合计行") iMenuItem.Image = Etable.Properties.Resources.订单参数;
                        else if (menuText == "合计列") iMenuItem.Image = Etable.Properties.Resources.作业标准;
                        else if (menuText == "打开样式文件") iMenuItem.Image = Etable.Properties.Resources.统计;

                        iMenuItem.Text = menuText;
                        Ctm1.Items.Add(iMenuItem);

                    }
                }
                // Control.MousePosition is in screen coordinates, which is what this Show overload
                // expects.
                Ctm1.Show(Control.MousePosition.X, Control.MousePosition.Y);   // 在鼠标位置显示
            }
        }
        private void iCtm_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            // The branch is chosen from the position recorded by the latest mouse-down, not from
            // the current cell.
            Ctm1.Close();
            string s = e.ClickedItem.Text;
            if (intCurrentColumn == -1 )
            {
                int iRow = intCurrentRow;
                if (s == "复制行") CopyRows();
                else if (s == "剪切行")
                {
                    // The rows are copied before removal so that the cut rows can still be pasted.
                    CopyRows();
                    RemoveRows();//剪切行功能
                }
                else if (s == "粘贴行") PasteRows();
                else if (s == "插入空行") Rows.Insert(InsertIndex(intCurrentRow), Math.Max(SelectedRows.Count, 1));
                else if (s == "插入行") InsRows = InsertCopyRows();
                else if (e.ClickedItem.Text == "记录选中多行")
                {
                    // Selected rows are hidden, not deleted, and checkBox1 is checked and shown.
                    for (int i = 0; i < SelectedRows.Count; i++) SelectedRows[i].Visible = false;
                    checkBox1.Checked = true;
                    checkBox1.Show();
                }
                else if (s == "删除行" && GouJian != "iStandardPd") RemoveRows();
                // This is a separate if chain, but since the texts differ, at most one action runs
                // per click.
                if (s == "清除样式") iRowsStyle();
                else if (s == "修改复制行高度") SetRowsHeight();
            }
            else if (intCurrentColumn > -1)
            {
                if (s == "复制单元格") CopyCells(false);
                else if (s == "合计行") SumCells();
                else if (s == "合计列") SumColumn();
                else if (s == "粘贴一列") PasteCells(1);
                else if (s == "清除单元格") DeleteCells();
                else if (s == "删除列")
                {
                    // The column is deleted only on Yes.
                    DialogResult dr = MessageBox.Show("您确认要删除本列？", "删除列", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (dr == DialogResult.Yes) DeleteColumn();
                }
                else if (e.ClickedItem.Text == "插入一列") IncreaseFilling();
                else if (s == "查找替换...")
                {
                    // Each click opens a new modeless form owned by this grid.
                    SeekReplaceForm form = new SeekReplaceForm(this);
                    form.Show(this);
                }
            }
        }

        /// <summary>
        /// 菜单上的“清除样式”功能函数
        /// </summary>
        private void iRowsStyle()
        {
            // This toggles: a selected row of the grid background colour gives MistyRose to all
            // selected rows, any other colour, MistyRose included, gives the background colour.
            Color color = (Rows[intCurrentRow].DefaultCellStyle.BackColor == BackgroundColor) ? Color.MistyRose : BackgroundColor;
            // The colour is decided once, from the right-clicked row, and then applied to every
            // selected row, which is then deselected.
            foreach (DataGridViewRow SelRow in SelectedRows)
            {
                Rows[SelRow.Index].DefaultCellStyle.BackColor = color;
                Rows[SelRow.Index].Selected = false;
            }

         
        }

        /// <summary>
        /// 按键操作
        /// </summary>
        private void KeyDown2(object sender, KeyEventArgs e)
        {
            if (e.Control)
            {
                if (e.KeyCode == Keys.V)
                {
                    // The presence check uses DataFormats.Text, but the data is read as
                    // UnicodeText.
                    IDataObject iData = Clipboard.GetDataObject();
                    if (iData.GetDataPresent(DataFormats.Text))
                    {
                        string clipboardText = (string)iData.GetData(DataFormats.UnicodeText);
                        // Only "\r\n" separates lines. A trailing newline, as in "a\tb\r\n", gives
                        // a last empty line, which writes "" into the paste column of one more
                        // row.
                        string[] lines = clipboardText.Split(new string[] { "\r\n" }, StringSplitOptions.None);
                        string[] cells = lines[0].Split(new char[] { '\t' });    // 取第一行分列标题
                        // A header click records -1; the paste then starts at the first row or
                        // column.
                        intCurrentRow = Math.Max(intCurrentRow, 0);
                        intCurrentColumn = Math.Max(intCurrentColumn, 0);
                        // Columns are appended until the first clipboard line fits, counting from
                        // the paste column.
                        while (this.Columns.Count < intCurrentColumn + cells.Length)
                        {
                            DataGridViewTextBoxColumn iColumn = new DataGridViewTextBoxColumn();
                            // Names follow the count at the moment of adding. With 3 columns, the
                            // new one is "iColumn3".
                            iColumn.Name = "iColumn" + Columns.Count.ToString();
                            this.Columns.Add(iColumn);
                            this.Columns[Columns.Count - 1].SortMode = DataGridViewColumnSortMode.NotSortable;
                        }
                        for (int i = 0; i < lines.Length; i++)
                        {
                            // A row is appended whenever the target is the last row or beyond. For
                            // example, with RowCount 5 and target row 4, a row is added and the
                            // grid has 6 rows.
                            if (intCurrentRow >= RowCount - 1) Rows.Add();
                            cells = lines[i].Split(new char[] { '\t' });
                            // The column growth above only covers the first line's width, so later
                            // lines need no more cells than the first.
                            for (int j = 0; j < cells.Length; j++) this[intCurrentColumn + j, intCurrentRow].Value = cells[j];
                            // The row keeps advancing past the pasted block, so a second Ctrl+V
                            // without a click pastes below it.
                            intCurrentRow++;
                        }
                    }
                }
                else if ((e.KeyValue > 47 && e.KeyValue < 54) || (e.KeyValue > 95 && e.KeyValue < 102))
                {
                    ////调整表格缩放尺寸
                    float k = 1 + (e.KeyValue - (e.KeyValue > 95 ? 96 : 48)) * 0.1f;
                    // An unchanged factor skips the resize entirely.
                    if (k != fZoom)
                    {
                        fZoom = k;
                        resizeTable();
                    }
                }
            }
        }
        /// <summary>
        /// 调整表格尺寸函数,比例值fZoom可能为倍数
        /// </summary>
        private void resizeTable()
        {
            // The size always comes from the fixed 10.5 base, so repeated zooms do not compound.
            DefaultCellStyle.Font = new Font(DefaultCellStyle.Font.Name, 10.5f * fZoom);
            // The header font is captured on the first zoom only, so later zooms scale from the
            // original header size.
            if (H_font == null) H_font = ColumnHeadersDefaultCellStyle.Font;
            ColumnHeadersDefaultCellStyle.Font = new Font(H_font.Name, H_font.Size * fZoom);
            ColumnHeadersHeight = Round(intColumnHeadersHeight * fZoom, 1);
            RowHeadersWidth = Round(intRowHeadersWidth * fZoom, 1);
            // Base widths are snapshotted from the current columns only for columns without one
            // (none supplied, or added by a paste), so later zooms scale from these and not from
            // already zoomed widths.
            if (columnWidth == null || columnWidth.Length < ColumnCount)
            {
                int n = columnWidth == null ? 0 : columnWidth.Length;
                Array.Resize(ref columnWidth, ColumnCount);
                for (int i = n; i < ColumnCount; i++) columnWidth[i] = Columns[i].Width;
            }
            // Widths come from the stored bases, not from the current zoomed widths.
            for (int i = 0; i < ColumnCount; i++) Columns[i].Width = Round(columnWidth[i] * fZoom, 1);
            // Only existing rows are resized. RowTemplate.Height is left as SetStyle set it, so
            // rows added later keep the unzoomed height.
            for (int i = 0; i < RowCount; i++) Rows[i].Height = Round(intRowHeight * fZoom, 1);

          
        }
        /// <summary>
        /// 数据错误引发函数
        /// </summary>
        private void DataError2(object sender, DataGridViewDataErrorEventArgs e)
        {
            if (e.ColumnIndex == ColumnCount - 1)  //状态栏，指派行列一般为最后两列，为串架包装需求而加
            {
                int iR = e.RowIndex;
                int iC = ColumnCount - 1;
                // The row index is checked because DataError can report an index outside the
                // current rows.
                if (iR > -1 && iR < RowCount)
                {
                    // Any data error in the last column ends with that cell set to "√". Errors in
                    // other columns get no handling here.
                    if (this[iC, iR].Value == null || (this[iC, iR].Value?.ToString() ?? "") != "√")
                    { this[iC, iR].Value = "√"; }
                }
            }
        }




    }
}
