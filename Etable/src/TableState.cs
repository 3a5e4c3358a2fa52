using System;
using System.Data;

namespace Etable
{
    internal class TableState
    {
        public int Row;
        public int Mode;
        public object[] Args;
        public DataTable Table;

        /// <summary>
        /// Row stays -1 when args is null; otherwise args[0] and args[1] must be boxed ints or
        /// the casts throw.
        /// </summary>
        public TableState(object[] args)
        {
            Row = -1;
            if (args != null)
            {
                Row = (int)args[0];
                Mode = (int)args[1];
                Args = args;
            }
        }

        public TableState(int mode, DataTable table)
        {
            Row = -1;
            Mode = mode;
            // The table is copied, so later edits to the source do not change this state.
            Table = table.Copy();
        }
    }
}
