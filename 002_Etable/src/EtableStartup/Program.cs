using System;
using System.Windows.Forms;
using Grand;

namespace EtableStartup
{
    /// <summary>
    /// Entry point; it only sets up visual styles and GDI+ text rendering and starts no form.
    /// </summary>
    internal static class Program
    {
        ///<summary>
        ///应用程序的主进入点。
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
