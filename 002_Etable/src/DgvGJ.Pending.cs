// TEMPORARY, until DgvGJ comes into the build (issue 7): DgvGJ.cs:19 and :25 declare these two
// statics, which Table.cs (columnProps) and E_Table (dgvPath) need now. Delete this file when
// DgvGJ.cs is taken out of the <Compile Remove> list (the duplicates make that build fail).
using System.Collections.Generic;

namespace Etable
{
    public partial class DgvGJ : Dgv
    {
        public static string dgvPath;
        public static List<ColumnProp> columnProps;
    }
}
