using System;
using System.Linq;
using System.Windows.Forms;
using Grand;

namespace EtableStartup
{
    /// <summary>
    /// Entry point: the assembly resolver first, then the main window (or, with -pipe, the companion program's stand-in).
    /// </summary>
    internal static class Program
    {
        ///<summary>
        ///应用程序的主进入点。
        ///</summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [STAThread]
        static void Main(string[] args)
        {
            AssemblyResolution.AssemblyResolver.Initialize();
            if (args.Length > 0 && args[0] == "-pipe") Environment.Exit(Etable.PipeClient.Run(args.Skip(1).ToArray()));
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // As on Windows: an error in a handler shows the exception dialog (continue or quit); Mono would
            // otherwise end the program.
            Application.ThreadException += (s, e) =>
            {
                if (new ThreadExceptionDialog(e.Exception).ShowDialog() == DialogResult.Abort) Application.Exit();
            };
            Application.Run(new Etable.Form_zh());
            // The pipe server thread (DgvGJ.StartPipeServer) never ends; Mono aborts such threads on a plain
            // return, which runs its catch (a message box) and keeps the process alive.
            Environment.Exit(0);
        }
    }
}
