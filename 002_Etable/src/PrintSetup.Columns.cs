namespace Etable
{
    /// <summary>
    /// Names of the grid columns that the cards (Print_GJCard) read, as Print_Base.dgv1[PrintSetup.X, row].
    /// Fields, so SaveSetup/ReadSetup leave them out. The shape column is the one the table print draws
    /// (Print_GJTable, "pointsData") and the count column is "Count"; the grid names no other card column, so
    /// those keep their own names as column names.
    /// </summary>
    public partial class PrintSetup
    {
        /// <summary>批号: a row without it prints no card</summary>
        public static string userID = "userID";
        /// <summary>流水明细; a text of two or more characters starts a group in 质检卡片1</summary>
        public static string userName = "userName";
        /// <summary>##数量## (its Tag), 质检, 密度含量</summary>
        public static string userCount = "Count";
        /// <summary>按工艺卡片 styles print rows that have it</summary>
        public static string userCol = "userCol";
        /// <summary>shape drawn for ##统计## and on 质检卡片1 rows</summary>
        public static string BarcodeContent = "pointsData";
        /// <summary>##地址##; summed for the statistics QR code</summary>
        public static string refundID = "refundID";
        /// <summary>##产品名称##, 金额; a header row's text is carried down into the 彩印 Tags</summary>
        public static string refundUnit = "refundUnit";
        /// <summary>##名称信息1##; a header row's text is carried down as the remark</summary>
        public static string module = "module";
        /// <summary>empty on header rows; in merge mode "order》copy》title[》line2]=path"</summary>
        public static string printModeFlag = "printModeFlag";
        /// <summary>##自定义## in the QR code</summary>
        public static string remark = "remark";
        /// <summary>##备注信息## reads the Tag that ExtractData writes on the userName column, so the same column</summary>
        public static string printLog = userName;
        /// <summary>its Tag holds the carried-down header text for the QR code</summary>
        public static string 彩印 = "彩印";
        /// <summary>shape whose size goes into the QR code</summary>
        public static string 刀糊 = "pointsData";
        /// <summary>label drawn before userName on 质检卡片1 rows</summary>
        public static string C_质检员 = "C_质检员";
    }
}
