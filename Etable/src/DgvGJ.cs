using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using DrawShape;
using System.Drawing.Imaging;
using Microsoft.Win32;
using System.Management;

namespace Etable
{
    public partial class DgvGJ : Dgv
    {
        /// <summary>
        /// Raised by SetCommand, which hands its string argument to the subscribed handlers
        /// unchanged.
        /// </summary>
        public event onSetDataTableEventHandler onSetCommand;
        private HiMet hiMet = new HiMet();
        public static string dgvPath;
        public E_Table e_Table = new E_Table();

        #region " 编辑时的文本框 "
        /// <summary>
        /// The in-place editing box starts hidden and borderless. It is added to the grid's own
        /// Controls so it draws over the cells, and its key, validating and text-changed handlers
        /// are wired in the constructor.
        /// </summary>
        private TextBox tex = new TextBox();
        #endregion
        /// <summary>
        /// Shared by every DgvGJ instance. CreateTable and ShowZoom pair Columns[i] with
        /// columnProps[i] by position, so the list must be set before CreateTable runs and must
        /// stay in the same order afterwards.
        /// </summary>
        public static List<ColumnProp> columnProps;

        /// <summary>
        ///创造行特性
        /// </summary>
        protected static RowProp rowProp;
        #region cell
        /// <summary>
        /// 暂存栈
        /// </summary>
        public Stack undoStack = new Stack();
        Stack redoStack = new Stack();
        protected static Pen pen;
        #endregion cell
        object[] copyObj = null;
        #region CellZhibiao
        int rowZhanshiyinjv = -1;
        int jishuXiushi;
        int indexTemp;
        #endregion CellZhibiao
        #region 负担
        int burdenCount1 = 0;
        int burdenCount2 = 0;
        #endregion
        /// <summary>
        /// The sum of visible column widths. CreateTable adds each visible column's unzoomed width,
        /// and ShowZoom resets it to zero and sums the zoomed widths.
        /// </summary>
        private int TableWidth;
        private string oldCut;
        private JTU jTU = null;
        /// <summary>
        /// Created in the constructor around ToDgv, so callers can reach ToDgv through this
        /// delegate.
        /// </summary>
        public DelToTable DelToTable1 = null;
        public static IList inout_arrL;
        public static int rev_int;

        /// <summary>
        /// 推出表格类型
        /// </summary>
        /// <param name="xx"></param>
        public void SetCommand(string xx)
        {
            onSetCommand(xx);
        }


        /// <summary>设置表格属性</summary>
        private void DgvSet()
        {
            // Only fixed appearance and permission settings are applied here. The header width of
            // 60 and template height of 45 are the unzoomed bases that ShowZoom multiplies by
            // fZoom.
            ImeMode = ImeMode.NoControl;
            Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right));
            //允许用户加行
            AllowUserToAddRows = true;
            AllowUserToOrderColumns = true;
            //允许用户删行
            AllowUserToDeleteRows = true;
            ReadOnly = false;   //可编辑表格
            //可调整行高
            AllowUserToResizeRows = true;
            //自动列宽
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            AutoGenerateColumns = true;
            //允许用户拽动列标题
            AllowUserToOrderColumns = true;
            EnableHeadersVisualStyles = true;
            //表头的风格(box的样子)
            ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;//居中排列
            ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised;
            ColumnHeadersDefaultCellStyle.BackColor = SystemColors.Control;//表头颜色
            ColumnHeadersDefaultCellStyle.ForeColor = SystemColors.WindowText;//表头字体颜色
            BackgroundColor = SystemColors.Window;//表格背景
            GridColor = SystemColors.ControlDark;//网格
            DefaultCellStyle.BackColor = SystemColors.Window;
            DefaultCellStyle.SelectionForeColor = Color.Black;//选中后字体颜色
            DefaultCellStyle.SelectionBackColor = Color.PaleGreen;//绿色，选中颜色
            DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            // This is only the grid-wide default font; CreateTable replaces it per column with
            // columnProps[i].font.
            DefaultCellStyle.Font = new Font("ＭＳ ゴシック", 12);

            DefaultCellStyle.WrapMode = DataGridViewTriState.True; //可回车
            // With RowHeaderSelect, clicking a row header selects the whole row while clicking a
            // cell selects just that cell. MultiSelect lets several be held at once.
            SelectionMode = DataGridViewSelectionMode.RowHeaderSelect;//可选中单元格
            MultiSelect = true;     // 可选中多个
            ShowCellToolTips = false;
            RowHeadersVisible = true;
            RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Raised; //表头的风格(box的样子)
            RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.DisableResizing;//设置选择器宽度
            RowHeadersWidth = 60;
            RowTemplate.Height = 45;
        }


        /// <summary>
        /// 构造函数
        /// </summary>
        public DgvGJ()
        {
            // DgvSet must run first so the grid's look and permissions exist before the editing
            // box is added and the handlers are attached.
            DgvSet();

            #region 设置编辑框
            //**************设置编辑框**************
            tex.Visible = false;
            tex.BorderStyle = BorderStyle.None;
            tex.BackColor = Color.CornflowerBlue;
            tex.PreviewKeyDown += tex_PreviewKeyDown;
            tex.Validating += tex_Validating;
            tex.TextChanged += tex_TextChanged;
            Controls.Add(tex);
            #endregion

            #region " 绑定事件 "
            // Painting, value changes and edit start are all routed to the Dh_ handlers of this
            // class.
            CellPainting += Dh_CellPainting;
            CellValueChanged += Dh_CellValueChanged;
            CellBeginEdit += Dh_CellBeginEdit;

            RowEnter += Dh_RowEnter;
            Scroll += Dh_Scroll;
            RowHeightChanged += Dh_RowHeightChanged;

            ColumnWidthChanged += Dh_ColumnWidthChanged;
            CellMouseDown += DgvGJ_CellMouseDown;
            KeyDown += Dh_KeyDown;
            // Context menu item clicks go to ContextMenu_click.
            Ctm1.ItemClicked += ContextMenu_click;
            #endregion
            // Binds the ToDgv method to the DelToTable delegate held in DelToTable1.
            DelToTable1 = new DelToTable(ToDgv);
        }

        /// <summary>
        /// 创建表中的列
        /// </summary>
        public void CreateTable()
        {
            // isUpdate is cleared here and not set back by this method; only the ShowZoom call at
            // the end, when fZoom > 1, sets it true again.
            isUpdate = false;
            DataGridViewTextBoxColumn dgc;
            // One text box column is built per columnProps entry in list order, so the column
            // index i matches the property index i.
            for (int i = 0; i < columnProps.Count; i++)
            {
                dgc = new DataGridViewTextBoxColumn();
                dgc.Name = columnProps[i].Name;
                // Table.setup.English chooses between the English and the local header text.
                if (Table.setup.English)
                    dgc.HeaderText = columnProps[i].EnglishText;
                else
                    dgc.HeaderText = columnProps[i].Text;

                Columns.Add(dgc);
                // The width and other properties are set through Columns[i] after Add, because the
                // column is only indexed once it has been added.
                Columns[i].Width = columnProps[i].Width;
                Columns[i].Visible = NumToBool(columnProps[i].Visible);
                // Only visible columns count toward TableWidth, using the unzoomed base width.
                if (Columns[i].Visible) TableWidth += columnProps[i].Width;
                Columns[i].DefaultCellStyle.Font = columnProps[i].font;
                Columns[i].ReadOnly = columnProps[i].ReadOnly;
                // Because no column is sortable, clicking a header never reorders rows, so the row
                // order that header numbering relies on stays put.
                Columns[i].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            //设定列的顺序
            for (int n = 0; n < columnProps.Count; n++) Columns[n].DisplayIndex = columnProps[n].DisplayIndex;
            // The header height of 45 is the unzoomed base. The user may resize it, and ShowZoom
            // rescales it.
            ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.EnableResizing;
            ColumnHeadersHeight = 45;//表头高度可调整
            ColumnHeadersDefaultCellStyle.Font = new Font("ＭＳ ゴシック", 10.5f, FontStyle.Regular);
            // These columns are looked up by name, so columnProps must include Buzzhu, Weight,
            // Length and the names returned by the Form_zh.zh lookups. The column collection's
            // name indexer returns null for an unknown name, and setting a property on it then
            // throws.
            Columns["Buzzhu"].DefaultCellStyle.BackColor = System.Drawing.Color.FromArgb(250, 255, 180);
            Columns[Form_zh.zh["切号"]].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(250, 250, 250);
            Columns[Form_zh.zh["根数"]].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            Columns["Weight"].DefaultCellStyle.ForeColor = System.Drawing.Color.FromArgb(200, 200, 200);
            // Every full-width "Ｍ" in the Length header is replaced by the unit followed by "長".
            // For example, with LengthUnit "mm" a header "Ｍ" becomes "mm長".
            Columns["Length"].HeaderText = Regex.Replace(Columns["Length"].HeaderText, @"Ｍ", (Table.setup.LengthUnit) + "長");
            // At fZoom of 1 or less the base sizes set above are kept; above 1, ShowZoom rescales
            // widths, fonts and row heights.
            if (fZoom > 1) ShowZoom();
        }
        /// <summary>
        /// 设定行的高度
        /// </summary>
        /// <param name="row1">起始行</param>
        /// <param name="row2">结束行</param>
        public void SetRowHeight(int row1, int row2)
        {
            bool anyHidden = false;
            // row1 and row2 are both inclusive. The loop stops as soon as r reaches Rows.Count, so
            // a row2 past the end of the table is tolerated.
            for (int r = row1; r <= row2; r++)
            {
                if (r >= Rows.Count) break;
                // Column DefaultColumns[3] holds the serialized RowProp as a byte array. Rows
                // without one fall to the default-height branch.
                if (this[DefaultColumns[3], r].Value is byte[])
                {
                    rowProp = RowProp.Read((byte[])this[DefaultColumns[3], r].Value,
                        Rows[r].HeaderCell.Value);
                    // A stored height is used only from 30 to 935. For example, RowH 60 at fZoom
                    // 1.5 becomes Round(90, 1), while RowH 20 falls back to Table.setup.RowHeight,
                    // also scaled by fZoom.
                    if (rowProp.RowH > 29 && rowProp.RowH < 936) Rows[r].Height = (fZoom > 1) ? Round(rowProp.RowH * fZoom, 1) : rowProp.RowH;
                    else Rows[r].Height = (fZoom > 1) ? Round(Table.setup.RowHeight * fZoom, 1) : Table.setup.RowHeight;
                    // The color is stored as HTML color text. The Length > 1 test skips the empty
                    // string that SetRowStyle writes for a default background.
                    if (rowProp.Color.Length > 1) Rows[r].DefaultCellStyle.BackColor = ColorTranslator.FromHtml(rowProp.Color);
                    if (rowProp.Hide)
                    {
                        Rows[r].Visible = false;
                        anyHidden = true;
                    }

                }
                else
                {
                    // Rows without stored properties keep their height only inside 30·fZoom to
                    // 45·fZoom. At fZoom 1, a height of 40 is kept and a height of 50 is reset to
                    // Table.setup.RowHeight.
                    if (Rows[r].Height > 45 * fZoom || Rows[r].Height < 30 * fZoom)
                        Rows[r].Height = (fZoom > 1) ? Round(Table.setup.RowHeight * fZoom, 1) : Table.setup.RowHeight;
                }
            }
            // If any row in this range was hidden, checkBox1 is placed at (25, 15), checked and
            // shown.
            if (anyHidden)
            {
                checkBox1.Location = new System.Drawing.Point(25, 15);
                checkBox1.Checked = true;
                checkBox1.Show();
            }
        }
        /// <summary>
        /// 设定行格式
        /// </summary>
        /// <param name="row">当前行</param>
        /// <param name="xuanxiang">选项：颜色，括弧，行高，合并，重置，隐藏，显示</param>
        public override void SetRowStyle(int row, string xuanxiang, object value)
        {
            // Starts from empty properties and replaces them with the stored ones when present.
            // Each option therefore changes only its own fields and keeps the rest.
            rowProp = new RowProp();
            if (this[DefaultColumns[3], row].Value is byte[]) rowProp = RowProp.Read((byte[])this[DefaultColumns[3], row].Value, Rows[row].HeaderCell.Value);
            if (xuanxiang == "颜色")
            {
                // A background equal to the grid's BackgroundColor is stored as an empty color, so
                // SetRowHeight does not reapply it.
                if (Rows[row].DefaultCellStyle.BackColor == BackgroundColor) rowProp.Color = "";
                else rowProp.Color = ColorTranslator.ToHtml(Rows[row].DefaultCellStyle.BackColor);
            }
            else if (xuanxiang == "括弧" || xuanxiang.StartsWith(Form_zh.zh["批量"]))
            {
                // Works as a toggle: existing brackets are cleared, otherwise the count comes from
                // value. Options starting with the Form_zh.zh["批量"] text take this branch too.
                if (rowProp.Brackets > 0) rowProp.Brackets = 0;
                else rowProp.Brackets = TextToInt(value);
            }
            else if (xuanxiang == "行高")
            {
                // The height is stored divided by fZoom, so SetRowHeight multiplying by fZoom
                // later restores the displayed height.
                rowProp.RowH = (fZoom > 1) ? Round(Rows[row].Height / fZoom, 1) : Rows[row].Height;
            }
            else if (xuanxiang == "合并")
            {
                // Classify 3 marks a merged row. ShowZoom applies a factor of 1 instead of fZoom
                // to rows with this classification.
                rowProp.RowH = (fZoom > 1) ? Round(Rows[row].Height / fZoom, 1) : Rows[row].Height;
                rowProp.Merge = true;
                rowProp.Classify = 3;
            }
            else if (xuanxiang == "重置")
            {
                rowProp.Merge = true;
                rowProp.Classify = 2;
                // value must be a boxed int for this cast; any other type throws at the unboxing.
                rowProp.FontSize = (int)value;
                rowProp.FontAlign = Table.setup.FontAlign;
                this[DefaultColumns[1], row].Value = "";//列【Buzzhu】清空

            }
            else if (xuanxiang == "隐藏")
            {
                rowProp.Hide = true;
            }
            else if (xuanxiang == "显示")
            {
                rowProp.Hide = false;
            }

            // Every option, including one that matches none of the branches, ends by writing the
            // serialized properties back into DefaultColumns[3].
            this[DefaultColumns[3], row].Value = rowProp.Save();
        }

        /// <summary>
        /// 更新号数
        /// </summary>
        public void UpdateIndex()
        {
            // Rows with non-empty DefaultColumns[0] text get consecutive header numbers and the
            // others get a blank header. For example, values "A", "", "B" give headers "1", "",
            // "2".
            int roxu = 0;
            for (int i = 0; i < RowCount; i++)
            {
                if (this[DefaultColumns[0], i].Value != null && this[DefaultColumns[0], i].Value.ToString().Length > 0)
                {
                    roxu++;
                    Rows[i].HeaderCell.Value = roxu.ToString();
                }
                else
                    Rows[i].HeaderCell.Value = "";
            }
        }

        /// <summary>
        /// Numbers rows, checks each one and computes its weight. It returns false when the user
        /// answers No to any warning. Cancel stops the scan but still returns true.
        /// </summary>
        public bool Number_Weight()
        {
            // isUpdate is cleared here and this method does not set it back.
            isUpdate = false;
            bool pd = true;
            // pd stays true only when no row has DefaultColumns[0] text, and it is passed to
            // WeightCompute. RowCount - 1 leaves out the last row, which is the new-row
            // placeholder while AllowUserToAddRows is true.
            for (int r = 0; r < this.RowCount - 1; r++)
            {
                if (this[DefaultColumns[0], r].Value != null && this[DefaultColumns[0], r].Value.ToString().Length > 0)
                {
                    pd = false;
                    break;
                }
            }
            int n = 1;
            for (int r = 0; r < this.RowCount - 1; r++)
            {
                // Only rows whose Buzzhu text is longer than one character get a sequence number;
                // n advances only after a row that has a length.
                if ((this[DefaultColumns[1], r].Value?.ToString() ?? "").Length > 1) //Buzzhu列编號情況
                {
                    // The header is set before any check, so even a row that triggers a warning
                    // shows its number.
                    string rowindex = n.ToString();
                    this.Rows[r].HeaderCell.Value = rowindex;
                    string lengthText = this[DefaultColumns[2], r].Value?.ToString() ?? "";
                    if (lengthText.Length > 0)
                    {
                        if ((this[DefaultColumns[4], r].Value?.ToString() ?? "").Length > 0)//规格不为空
                        {
                            //超长标记
                            if (Table.setup.OverlengthMarkColor)
                            {
                                // Rows whose size text is exactly "why" skip the overlength check
                                // but still get their weight computed.
                                if ((this[DefaultColumns[4], r].Value?.ToString() ?? "") != "why")
                                {
                                    // The size text is passed without its first character. For
                                    // example, a size text "D13" passes "13" to GetLengthRange.
                                    int maxLength = MaxLength(lengthText);
                                    // Substring(1) throws on an empty string, but the enclosing
                                    // check guarantees that the size text is not empty.
                                    int[] LengthRange = GetLengthRange((this[DefaultColumns[4], r].Value?.ToString() ?? "").Substring(1));
                                    // A row is flagged when its longest length exceeds the larger
                                    // range bound by more than 80. For example, with a range of
                                    // [1000, 1200], a maximum of 1281 is flagged and 1280 is not.
                                    if (maxLength > Math.Max(LengthRange[0], LengthRange[1]) + 80)
                                    {

                                        // The pink tint is applied before the question and stays
                                        // whatever the answer.
                                        this.Rows[r].DefaultCellStyle.BackColor = Color.LightPink;
                                        int answer = Jiancha(r, "序号行 " + rowindex + ":长度为0");
                                        // Jiancha returns 0 for No, which aborts with false; 2 for
                                        // Cancel, which ends the scan; and 1 for Yes, which
                                        // carries on to WeightCompute.
                                        if (answer == 0) return false;
                                        else if (answer == 2) break;
                                    }
                                }
                            }
                            // Runs for every row that has size text, including rows accepted with
                            // Yes after an overlength warning.
                            WeightCompute(r, pd);
                        }
                        else
                        {
                            int answer = Jiancha(r, "序号行 " + rowindex + ":符号为空");
                            if (answer == 0) return false;
                            else if (answer == 2) break;
                        }
                        // Numbers advance only after rows with length text. For example, three
                        // Buzzhu rows with, without and with length are numbered 1, 2 and 2.
                        n++;
                    }
                    else //没有杆数，一般是钢板
                    {
                        // A row without length text is only warned about, and it does not consume
                        // a number.
                        int answer = Jiancha(r, "序号行 " + rowindex + ":数量–");
                        if (answer == 0) return false;
                        else if (answer == 2) break;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Scrolls the row to the top before asking. It returns 0 for No, 1 for Yes and 2 for
        /// Cancel or any other dialog result, such as closing the dialog.
        /// </summary>
        private int Jiancha(int row, string text)
        {
            FirstDisplayedScrollingRowIndex = row;
            DialogResult dr = MessageBox.Show(text + "?", Table.textJis.WarningTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
            if (dr == DialogResult.No) return 0;//false;
            if (dr == DialogResult.Yes) return 1; //true;
            else return 2;
        }
        /// <summary>
        /// 打印检查
        /// </summary>
        /// <returns></returns>
        public bool PrintCheckData()
        {
            bool result = true;

            // The last row, which is the new-row placeholder, and hidden rows are skipped.
            for (int r = 0; r < RowCount - 1; r++)
            {
                if (!Rows[r].Visible) continue;
                try
                {
                    // A row is checked only when diameter (DefaultColumns[4]), count
                    // (DefaultColumns[5]) and length (DefaultColumns[2]) are all set.
                    int diam = TextToInt(this[DefaultColumns[4], r].Value);
                    int count = TextToInt(this[DefaultColumns[5], r].Value);
                    double length = TextToNum(this[DefaultColumns[2], r].Value, 0);
                    if (diam > 0 && count != 0 && length > 0)
                    {
                        // The count limit is the small-bar maximum unless the diameter reaches
                        // BigRebarMinDiam, in which case the big-bar maximum applies.
                        int smallMaxCount = Table.setup.SmallRebarMaxCount;
                        if (diam >= Table.setup.BigRebarMinDiam) smallMaxCount = Table.setup.BigRebarMaxCount;
                        if (count > smallMaxCount)
                        {
                            FirstDisplayedScrollingRowIndex = r;

                            DialogResult dr = MessageBox.Show(Table.textGJ.CheckRebarCountWarning1 +
                               Rows[r].HeaderCell.Value?.ToString() + Table.textGJ.CheckRebarCountWarning2,
                                Table.textGJ.WarningTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                            // Yes moves to the next row, No ends the check with false, and Cancel
                            // ends it with the result still true.
                            if (dr == DialogResult.Yes) continue;
                            else
                            {
                                if (dr == DialogResult.No) result = false;
                                break;
                            }
                        }
                        else if (diam >= Table.setup.BigRebarMinDiam)
                        {
                            // The length is scaled by Coefficient when LengthUnit is not "mm"
                            // before it is compared with BigRebarMinLength. This length check is
                            // reached only when the count is within its limit.
                            if (Table.setup.LengthUnit != "mm") length *= Table.setup.Coefficient;
                            if (length > 0 && length < Table.setup.BigRebarMinLength)
                            {
                                FirstDisplayedScrollingRowIndex = r;

                                DialogResult dr = MessageBox.Show(Table.textGJ.CheckRebarLengthWarning1 +
                                    Rows[r].HeaderCell.Value?.ToString() + Table.textGJ.CheckRebarLengthWarning2,
                                    Table.textGJ.WarningTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Asterisk);
                                if (dr == DialogResult.Yes) continue;
                                else
                                {
                                    if (dr == DialogResult.No) result = false;
                                    break;
                                }
                            }
                        }

                    }
                }
                catch (Exception e)
                {
                    // Any exception while reading a row, for example from the text conversions, is
                    // reported with the row number, class and method name, and the check ends with
                    // false.
                    FirstDisplayedScrollingRowIndex = r;
                    MessageBox.Show(Table.textGJ.Lineserror + Rows[r].HeaderCell.Value?.ToString() +
                         ":" + e.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName
                         + "--" + MethodBase.GetCurrentMethod().Name);
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// 转换为显示比例
        /// </summary>
        public void ShowZoom()
        {
            // isUpdate stays false while sizes change and is set true once every row is resized.
            isUpdate = false;
            // All sizes come from fixed bases times fZoom rather than from current sizes, so
            // repeated calls do not compound. For example, at fZoom 1.2 the header height is
            // Round(54, 1).
            ColumnHeadersDefaultCellStyle.Font = new Font("ＭＳ ゴシック", 10.5f * fZoom);
            ColumnHeadersHeight = Round(45 * fZoom, 1);
            RowHeadersWidth = Round(60 * fZoom, 1);
            RowTemplate.Height = Round(45 * fZoom, 1);
            TableWidth = 0;
            // Hidden columns keep their width and are left out of TableWidth.
            for (int i = 0; i < columnProps.Count; i++)
            {
                if (Columns[i].Visible)
                {
                    Columns[i].Width = Round(columnProps[i].Width * fZoom, 1);
                    TableWidth += Columns[i].Width;
                    // The font is rebuilt from the columnProps base font, so only the name and
                    // scaled size carry over.
                    Columns[i].DefaultCellStyle.Font = new Font(columnProps[i].font.Name, columnProps[i].font.Size * fZoom);
                }
            }
            for (int r = 0; r < RowCount; r++)
            {
                // Rows with stored properties but a stored RowH of 29 or less keep this unscaled
                // 45.
                int RowH = 45;
                if (this[DefaultColumns[3], r].Value is byte[])
                {
                    rowProp = RowProp.Read((byte[])this[DefaultColumns[3], r].Value,
                        Rows[r].HeaderCell.Value);
                    // Merged rows (Classify 3) use their stored height without multiplying by
                    // fZoom.
                    if (rowProp.RowH > 29) RowH = Round(rowProp.RowH * (rowProp.Classify == 3 ? 1 : fZoom), 1);
                }
                else RowH = Round(Table.setup.RowHeight * fZoom, 1);
                Rows[r].Height = RowH;
            }
            isUpdate = true;
        }


        /// <summary>
        /// Both fields are set only by the two SetLR overloads.
        /// </summary>
        private static string nvstagehole;
        private static string zxstagehole;

        public static void SetLR(string s)
        {
            // Strings of 55 characters or fewer are ignored. Otherwise, the character at index 6
            // is parsed as n, and values below 2 leave both fields unchanged.
            if (s.Length > 55)
            {
                int n = TextToInt(s.Substring(6, 1));
                if (n < 2) return;
                // Start.set.Sid is converted by HiMet.Tran32to16, its pieces are rearranged and
                // lowercased, and then the 16 characters from index 1 are removed from s.
                string s0 = HiMet.Tran32to16(Start.set.Sid);//解码
                s0 = s0.Substring(11) + " " + s0.Substring(8, 3) + " " + s0.Substring(0, 3) + " " + s0.Substring(3, 5);
                s0 = s0.ToLower();
                s = s.Replace(s0.Substring(1, 16), "");
                // A two-character piece is stored only when it is not purely letters and digits.
                // For example, with n = 3, the pieces come from indexes 10 and 15 of the shortened
                // string.
                if (!Regex.IsMatch(s.Substring(n + 7, 2), @"^[0-9a-zA-Z]+$")) nvstagehole = s.Substring(n + 7, 2);
                if (!Regex.IsMatch(s.Substring(n * 2 + 9, 2), @"^[0-9a-zA-Z]+$")) zxstagehole = s.Substring(n * 2 + 9, 2);
            }
        }

        /// <summary>
        /// Assigns the first and second characters of a fixed two-character string to the two
        /// fields.
        /// </summary>
        public static void SetLR()
        {
            string s = "杉京";
            nvstagehole = s.Substring(0, 1);
            zxstagehole = s.Substring(1, 1);
        }
    }
}
