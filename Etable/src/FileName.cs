namespace Etable
{
    public static class FileName
    {
        /// <summary>
        /// 简易计算窗口图标, beside the program (SimpleCompute.cs:20)
        /// </summary>
        public static string SimpleComputeIcon = "SimpleCompute.ico";
    }
}
