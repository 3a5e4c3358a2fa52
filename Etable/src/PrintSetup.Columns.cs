namespace Etable
{
    /// <summary>
    /// Names of the grid columns that the cards (Print_GJCard) read, as Print_Base.dgv1[PrintSetup.X, row],
    /// pointed at the component grid's columns (Form_zh.DgvGJColumns). Fields, so SaveSetup/ReadSetup leave
    /// them out. userCol, refundUnit, 彩印 and C_质检员 have no counterpart among those and are columns of their own.
    /// </summary>
    public partial class PrintSetup
    {
        /// <summary>批号 = 编号: a row without it prints no card</summary>
        public static string userID = "Buzzhu";
        /// <summary>流水明细 = 名称; a text of two or more characters starts a group in 质检卡片1</summary>
        public static string userName = Form_zh.zh["名称"];
        /// <summary>##数量## = 根数 (its Tag, the pieces), 质检, 密度含量</summary>
        public static string userCount = Form_zh.zh["根数"];
        /// <summary>按工艺卡片 styles print rows that have it</summary>
        public static string userCol = "userCol";
        /// <summary>the sketch (字段2) drawn for ##统计## and on 质检卡片1 rows</summary>
        public static string BarcodeContent = Form_zh.zh["字段2"];
        /// <summary>##地址## = 全称 (location); summed for the statistics QR code</summary>
        public static string refundID = Form_zh.zh["全称"];
        /// <summary>##产品名称##, 金额; a header row's text is carried down into the 彩印 Tags</summary>
        public static string refundUnit = "refundUnit";
        /// <summary>##名称信息1## = 名称; a header row's name is carried down as the remark</summary>
        public static string module = Form_zh.zh["名称"];
        /// <summary>编号, empty on header rows; in merge mode "order》copy》title[》line2]=path"</summary>
        public static string printModeFlag = "Buzzhu";
        /// <summary>##自定义## in the QR code = 备注</summary>
        public static string remark = Form_zh.zh["补棒"];
        /// <summary>its Tag holds the carried-down header text for the QR code</summary>
        public static string 彩印 = "彩印";
        /// <summary>the sketch whose size goes into the QR code</summary>
        public static string 刀糊 = Form_zh.zh["字段2"];
        /// <summary>label drawn before userName on 质检卡片1 rows</summary>
        public static string C_质检员 = "C_质检员";
    }
}
