// Stand-in for the companion program (another program, not part of this project) that pushes bars into
// the open component table through the named pipe CommonSetup.p3: one IList per connection, written with
// BinaryFormatter, as DgvGJ.StartPipeServer reads it. Started as `Etable.exe -pipe [名称 图号 长度 规格 根数 [备注]]`
// (./run.sh pipe). Each bar is the string[] record RowData.GetRowData(string[]) reads:
// { 构件名称 GJM, 图号 BH, 各段长度 CD (";"-joined), 规格 JBZJ, 根数 SL, 备注 BZ, 说明 TJSM }.
using System;
using System.Collections;
using System.IO.Pipes;
using System.Runtime.Serialization.Formatters.Binary;

namespace Etable
{
    public static class PipeClient
    {
        /// <summary>
        /// Sends the records to the window's pipe server; waits up to timeout ms for it.
        /// </summary>
        public static void Send(IList records, int timeout)
        {
            using (NamedPipeClientStream pipe = new NamedPipeClientStream(".", CommonSetup.p3, PipeDirection.Out))
            {
                pipe.Connect(timeout);
                new BinaryFormatter().Serialize(pipe, records);
            }
        }

        /// <summary>
        /// One bar from the command line, or a sample bar without arguments.
        /// </summary>
        public static int Run(string[] args)
        {
            string[] a = args.Length >= 5 ? args : new string[] { "KL1", "1", "3000", "C25", "4" };
            ArrayList bars = new ArrayList { new string[] { a[0], a[1], a[2], a[3], a[4], a.Length > 5 ? a[5] : "", "" } };
            try
            {
                Send(bars, 5000);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("管道 " + CommonSetup.p3 + " 无法连接: " + ex.Message);
                return 1;
            }
            Console.WriteLine("已发送 " + string.Join(" ", (string[])bars[0]).Trim());
            return 0;
        }
    }
}
