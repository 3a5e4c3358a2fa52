using System;
using System.Windows.Forms;
using Grand;

namespace EtableStartup
{
    /// <summary>
    /// Entry point: the assembly resolver first, then the main window.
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
            AssemblyResolution.AssemblyResolver.Initialize();
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Etable.Form_zh());
        }
    }
}
