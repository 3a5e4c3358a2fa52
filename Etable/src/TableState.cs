using System;
using System.Data;

namespace Etable
{
    internal class TableState
    {
        public int Index;
        public int Value;
        public object[] Args;
        public DataTable Table;

        /// <summary>
        /// Index stays -1 when args is null; otherwise args[0] and args[1] must be boxed ints or
        /// the casts throw.
        /// </summary>
        public TableState(object[] args)
        {
            Index = -1;
            if (args != null)
            {
                Index = (int)args[0];
                Value = (int)args[1];
                Args = args;
            }
        }

        public TableState(int value, DataTable table)
        {
            Index = -1;
            Value = value;
            // The table is copied, so later edits to the source do not change this state.
            Table = table.Copy();
        }
    }
}
