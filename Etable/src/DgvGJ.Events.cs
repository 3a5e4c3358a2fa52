using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DrawShape;

namespace Etable
{
    public partial class DgvGJ : Dgv
    {
        /// <summary>row state kept when a cell edit begins, pushed for undo once the value changes</summary>
        TableState editState;

        /// <summary>
        /// 绘制: the sketch column draws its shape into the cell; a merged row (合并/说明行) draws the
        /// text of its first column across the whole row.
        /// </summary>
        void Dh_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0 || e.RowIndex >= RowCount) return;
            object blob = Columns.Contains(DefaultColumns[3]) ? this[DefaultColumns[3], e.RowIndex].Value : null;
            RowProp p = blob is byte[] ? RowProp.Read((byte[])blob, Rows[e.RowIndex].HeaderCell.Value) : null;
            if (p != null && p.Merge)
            {
                bool selected = (e.State & DataGridViewElementStates.Selected) != 0;
                Color rowBack = Rows[e.RowIndex].DefaultCellStyle.BackColor;
                using (SolidBrush back = new SolidBrush(selected ? e.CellStyle.SelectionBackColor : rowBack.IsEmpty ? DefaultCellStyle.BackColor : rowBack))
                    e.Graphics.FillRectangle(back, e.CellBounds);
                using (Pen line = new Pen(GridColor))
                    e.Graphics.DrawLine(line, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right, e.CellBounds.Bottom - 1);
                string text = this[0, e.RowIndex].Value?.ToString() ?? "";
                if (text.Length > 0)
                {
                    Rectangle rowRect = GetRowDisplayRectangle(e.RowIndex, false);
                    rowRect.X += RowHeadersVisible ? RowHeadersWidth : 0;
                    rowRect.Width -= RowHeadersVisible ? RowHeadersWidth : 0;
                    ContentAlignment align;
                    if (!Enum.TryParse(p.FontAlign, out align)) align = ContentAlignment.BottomLeft;
                    using (Font font = new Font(e.CellStyle.Font.FontFamily, Math.Max(1, p.FontSize * fZoom)))
                    using (StringFormat sf = new StringFormat())
                    using (SolidBrush fore = new SolidBrush(selected ? e.CellStyle.SelectionForeColor : DefaultCellStyle.ForeColor))
                    {
                        // ContentAlignment is one bit each, three a line: Top…, Middle…, Bottom….
                        int a = (int)Math.Log((int)align, 2);
                        sf.LineAlignment = (StringAlignment)(a / 4);
                        sf.Alignment = (StringAlignment)(a % 4);
                        e.Graphics.SetClip(e.CellBounds);
                        e.Graphics.DrawString(text, font, fore, rowRect, sf);
                        e.Graphics.ResetClip();
                    }
                }
                e.Handled = true;
            }
            else if (Columns[e.ColumnIndex].Name == Form_zh.zh["字段2"] && e.Value is byte[])
            {
                e.PaintBackground(e.ClipBounds, true);
                try
                {
                    JTU.ReadData(e.Value, e.CellBounds.X, e.CellBounds.Y, e.CellBounds.Width, e.CellBounds.Height, fZoom).DrawJT(e.Graphics);
                }
                catch (Exception ex)
                {
                    e.Graphics.DrawString(ex.Message, Font, Brushes.Red, e.CellBounds);
                }
                e.Handled = true;
            }
        }

        /// <summary>修改后重算: a typed 规格 or 根数, or a new sketch, recomputes the row's length and weight</summary>
        void Dh_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (!isUpdate || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            if (editState != null)
            {
                Keep(editState);
                editState = null;
            }
            isSave = true;
            string name = Columns[e.ColumnIndex].Name;
            if (name == Form_zh.zh["配点"] || name == Form_zh.zh["根数"] || name == Form_zh.zh["字段2"])
                Length_WeightCompute(e.RowIndex, 0, true);
        }

        /// <summary>锁表 refuses editing; otherwise the row is kept for undo</summary>
        void Dh_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e_Table.Locks)
            {
                e.Cancel = true;
                return;
            }
            editState = RowState(e.RowIndex, 2);
        }

        void Dh_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            comboBox1.Hide();
            intCurrentRow = e.RowIndex;
        }

        /// <summary>滚动: the overlay editor would stay behind, so it is committed and hidden</summary>
        void Dh_Scroll(object sender, ScrollEventArgs e)
        {
            comboBox1.Hide();
            if (tex.Visible)
            {
                Focus();
                tex.Visible = false;
            }
        }

        /// <summary>拖动行高: the new height is kept in the row properties</summary>
        void Dh_RowHeightChanged(object sender, DataGridViewRowEventArgs e)
        {
            if (isUpdate && !e.Row.IsNewRow && Columns.Contains(DefaultColumns[3])) SetRowStyle(e.Row.Index, "行高", null);
        }

        /// <summary>拖动列宽: the unzoomed width goes back into columnProps, which Table.SaveSetup keeps</summary>
        void Dh_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            int i = e.Column.Index;
            if (!isUpdate || columnProps == null || i >= columnProps.Count || columnProps[i].Name != e.Column.Name) return;
            columnProps[i].Width = fZoom > 1 ? Round(e.Column.Width / fZoom, 1) : e.Column.Width;
            TableWidth = 0;
            foreach (DataGridViewColumn c in Columns)
            {
                if (c.Visible) TableWidth += c.Width;
            }
        }

        /// <summary>
        /// 键盘: Enter goes on through Keys_Enter; Ctrl+C, Ctrl+X, Ctrl+V and Delete run the row
        /// commands of the menu when whole rows are selected, else the cell commands; Ctrl+Z and
        /// Ctrl+Y undo and redo.
        /// </summary>
        void Dh_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !e.Control)
            {
                Keys_Enter();
                e.Handled = true;
                return;
            }
            if (e.Control && e.KeyCode == Keys.Z)
            {
                Undo();
                e.Handled = true;
                return;
            }
            if (e.Control && e.KeyCode == Keys.Y)
            {
                Redo();
                e.Handled = true;
                return;
            }
            if (CurrentCell == null) return;
            bool rows = SelectedRows.Count > 0;
            string item = null;
            if (e.Control && e.KeyCode == Keys.C) item = "复制";
            else if (e.Control && e.KeyCode == Keys.X) item = rows ? "剪切" : null;
            else if (e.Control && e.KeyCode == Keys.V) item = rows ? "粘贴替换" : "粘贴";
            else if (e.KeyCode == Keys.Delete && !e.Control) item = rows ? "删除" : "清除";
            if (item == null) return;
            intCurrentRow = CurrentCell.RowIndex;
            intCurrentColumn = rows ? -1 : CurrentCell.ColumnIndex;
            ContextMenu_click(this, new ToolStripItemClickedEventArgs(new ToolStripMenuItem(Form_zh.zh[item])));
            e.Handled = true;
        }

        /// <summary>编辑框: Enter ends the edit and keeps the text, Escape drops it</summary>
        void tex_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Enter && !tex.Multiline)
            {
                e.IsInputKey = true;
                Focus();
            }
            else if (e.KeyCode == Keys.Escape)
            {
                e.IsInputKey = true;
                tex.Tag = null;
                tex.Visible = false;
                Focus();
            }
        }
    }
}
