// TEMPORARY, only so the print files compile before DgvGJ comes into the build (issue 7). It declares the
// DgvGJ members the print files call, with the real signatures; nothing runs through it. Delete this file
// when DgvGJ.cs and its pieces are taken out of the <Compile Remove> list (the duplicates make that build fail).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Etable
{
    public partial class DgvGJ : Dgv
    {
        public E_Table e_Table = new E_Table();

        public void SetCommand(string xx)
        {
            throw new NotImplementedException();
        }

        public static DataGridView GetCoverTable(DgvGJ dgvGJ)
        {
            throw new NotImplementedException();
        }

        public static int[] Draw(Graphics g, byte[] data, int width, int x, int y, string text, string paperName, int height)
        {
            throw new NotImplementedException();
        }
    }
}
