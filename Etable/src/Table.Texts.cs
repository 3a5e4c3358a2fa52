namespace Etable
{
    public partial class Table
    {
        /// <summary>钢筋检查提示 (DgvGJ.PrintCheckData)</summary>
        public static TableText textGJ = new TableText();
        /// <summary>计算检查提示 (DgvGJ.Jiancha)</summary>
        public static TableText textJis = new TableText();
    }

    /// <summary>
    /// 提示文字; a row number is put between the texts ending in 1 and 2.
    /// </summary>
    public class TableText
    {
        public string WarningTitle = "检查提示";
        public string CheckRebarCountWarning1 = "第 ";
        public string CheckRebarCountWarning2 = " 行钢筋根数超过设定的最大根数，是否继续？";
        public string CheckRebarLengthWarning1 = "第 ";
        public string CheckRebarLengthWarning2 = " 行大直径钢筋长度小于设定的最小长度，是否继续？";
        public string Lineserror = "数据错误，行 ";
    }
}
