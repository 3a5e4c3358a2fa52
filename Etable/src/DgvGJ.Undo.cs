using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Etable
{
    public partial class DgvGJ : Dgv
    {
        /// <summary>
        /// 暂存 before a change, for undo: mode 0 keeps the whole table; 1 and 2 keep the current row
        /// only (the whole table when there is none). A new change drops what could be redone.
        /// </summary>
        public void SaveTemp(int mode)
        {
            if (mode == 0 || intCurrentRow < 0 || intCurrentRow >= RowCount) Keep(new TableState(mode, TableSnapshot()));
            else Keep(RowState(intCurrentRow, mode));
        }

        /// <summary>暂存 one row before its sketch is changed in the editor</summary>
        void SaveRowTemp(int row)
        {
            Keep(RowState(row, 1));
        }

        /// <summary>A state to undo to; what could be redone is dropped, and the table has changes.</summary>
        void Keep(TableState state)
        {
            undoStack.Push(state);
            redoStack.Clear();
            isSave = true;
        }

        /// <summary>撤销 (Ctrl+Z): back to the last state kept by SaveTemp</summary>
        public void Undo()
        {
            Step(undoStack, redoStack);
        }

        /// <summary>恢复 (Ctrl+Y): forward again to the state before the last undo</summary>
        public void Redo()
        {
            Step(redoStack, undoStack);
        }

        /// <summary>换表: the undo history and the unsaved mark belong to the table being left</summary>
        public void UpTable(string fileTree)
        {
            undoStack.Clear();
            redoStack.Clear();
            isSave = false;
        }

        void Step(System.Collections.Stack from, System.Collections.Stack to)
        {
            if (from.Count == 0) return;
            TableState s = (TableState)from.Pop();
            bool update = isUpdate;
            isUpdate = false;
            if (s.Table != null)
            {
                to.Push(new TableState(s.Mode, TableSnapshot()));
                Rows.Clear();
                if (s.Table.Rows.Count > 0) Rows.Add(s.Table.Rows.Count);
                for (int r = 0; r < s.Table.Rows.Count; r++) RestoreRow(r, s.Table.Rows[r].ItemArray);
            }
            else
            {
                to.Push(RowState(s.Row, s.Mode));
                RestoreRow(s.Row, (object[])s.Args[2]);
            }
            isUpdate = update;
            isSave = true;
        }

        TableState RowState(int row, int mode)
        {
            return new TableState(new object[] { row, mode, CaptureRow(row) });
        }

        /// <summary>All rows but the new one, each as CaptureRow gives it.</summary>
        DataTable TableSnapshot()
        {
            DataTable dt = new DataTable();
            for (int j = 0; j < ColumnCount * 2 + 5; j++) dt.Columns.Add("c" + j, typeof(object));
            for (int r = 0; r < RowCount; r++)
            {
                if (!Rows[r].IsNewRow) dt.Rows.Add(CaptureRow(r));
            }
            return dt;
        }

        /// <summary>Values, cell tags, header, height, back colour, visibility and read-only of a row.</summary>
        object[] CaptureRow(int r)
        {
            int n = ColumnCount;
            object[] a = new object[n * 2 + 5];
            for (int j = 0; j < n; j++)
            {
                a[j] = this[j, r].Value;
                a[n + j] = this[j, r].Tag;
            }
            DataGridViewRow row = Rows[r];
            a[n * 2] = row.HeaderCell.Value;
            a[n * 2 + 1] = row.Height;
            a[n * 2 + 2] = row.DefaultCellStyle.BackColor;
            a[n * 2 + 3] = row.Visible;
            a[n * 2 + 4] = row.ReadOnly;
            return a;
        }

        void RestoreRow(int r, object[] a)
        {
            int n = ColumnCount;
            for (int j = 0; j < n; j++)
            {
                this[j, r].Value = a[j] is System.DBNull ? null : a[j];
                this[j, r].Tag = a[n + j] is System.DBNull ? null : a[n + j];
            }
            DataGridViewRow row = Rows[r];
            row.HeaderCell.Value = a[n * 2] is System.DBNull ? null : a[n * 2];
            row.Height = (int)a[n * 2 + 1];
            row.DefaultCellStyle.BackColor = (Color)a[n * 2 + 2];
            if (!row.IsNewRow) row.Visible = (bool)a[n * 2 + 3];
            row.ReadOnly = (bool)a[n * 2 + 4];
        }
    }
}
