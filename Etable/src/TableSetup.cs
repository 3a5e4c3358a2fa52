using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Etable
{
    /// <summary>
    /// 表格设置 (Table.setup). Table.SaveSetup/ReadSetup and TableSetupForm copy every public
    /// property by reflection, so each persisted setting is a string, int, bool or double
    /// property; tables, arrays and lists are fields, rebuilt by Table.ReadSetup from the *Str
    /// properties.
    /// </summary>
    public class TableSetup
    {
        #region 静态表
        /// <summary>2.0 切号图形库 (5-character codes)</summary>
        public static DataTable jiantu0 = CreateShapeTable();
        /// <summary>1.0 切号图形库 (row number = code)</summary>
        public static DataTable jiantu1 = CreateShapeTable();
        /// <summary>特殊箍筋替换：条件、查找、替换</summary>
        public static string[] GJFHChangeArr = new string[] { "", "", "" };
        /// <summary>锚固搭接表，第0行为标题</summary>
        public static List<string[]> LaeTable = new List<string[]>();
        /// <summary>钢筋含量</summary>
        public static Dictionary<string, string> SteelContent = new Dictionary<string, string>();

        /// <summary>
        /// Each call returns a new table, so jiantu0 and jiantu1 share the same columns (code,
        /// name, image bytes) but never share rows.
        /// </summary>
        static DataTable CreateShapeTable()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("切号", typeof(string));
            dt.Columns.Add("名称", typeof(string));
            dt.Columns.Add("图形二进制流", typeof(byte[]));
            return dt;
        }
        #endregion

        #region 非保存字段
        /// <summary>重量表 (columns 直径…自定义长度)</summary>
        public DataTable WeightTable;
        /// <summary>规格 → 原材长度</summary>
        public Hashtable has_yccd = new Hashtable();
        /// <summary>规格 → 废料长度</summary>
        public Hashtable has_flcd = new Hashtable();
        /// <summary>接头统计说明</summary>
        public List<StatisticsExplain> lisTJSM = new List<StatisticsExplain>();
        /// <summary>异径套筒</summary>
        public List<string[]> NotAlikeDiamBushing = new List<string[]>();
        /// <summary>弯曲伸长调整值，与 Wqjd 同序 (ElongationAdjVal)</summary>
        public double[] Ysltzz = new double[] { 0.35, 0.5, 0.85, 2, 2.2, 2.5, 3.25 };
        /// <summary>弯曲角度</summary>
        public string[] Wqjd = new string[] { "30", "45", "60", "90", "120", "135", "180" };
        /// <summary>伸长率系数，按级别 A-F (ElongationGroups)</summary>
        public double[] Yslxs = new double[] { 8, 9.5, 11, 13.7, 15.5, 18 };
        /// <summary>统计项目，第2项为重量</summary>
        public string[] TotalItems = new string[] { "编号", "名称", "重量", "根数", "件数", "接头", "直螺纹", "套筒", "电渣压力焊", "闪光对焊", "搭接", "其他" };
        #endregion

        #region bool
        public bool ChangeDiagram { get; set; } = false;
        /// <summary>树形菜单可勾选</summary>
        public bool Checks { get; set; } = false;
        public bool CreateTables { get; set; } = false;
        /// <summary>伸长扣减</summary>
        public bool ElongationSubtract { get; set; } = false;
        public bool English { get; set; } = false;
        /// <summary>繁体</summary>
        public bool FanTi { get; set; } = false;
        public bool GJFHChange { get; set; } = false;
        public bool IsComponentClassify { get; set; } = false;
        public bool IsTeaching { get; set; } = false;
        public bool LaGouWang5d { get; set; } = false;
        public bool LoopNameExplain { get; set; } = false;
        public bool Optimizing { get; set; } = false;
        /// <summary>
        /// This is the only flag here that defaults to true.
        /// </summary>
        public bool OverlengthMarkColor { get; set; } = true;
        public bool RetainGG { get; set; } = false;
        public bool RetainGS { get; set; } = false;
        public bool RoundSteelHook { get; set; } = false;
        public bool SelectionRowsMerge { get; set; } = false;
        public bool SeparateStatistics { get; set; } = false;
        public bool StatisticsConnectCount { get; set; } = false;
        public bool ToExcelCreateFolder { get; set; } = false;
        public bool TonShow { get; set; } = false;
        public bool UpSetup { get; set; } = false;
        #endregion

        #region double
        /// <summary>
        /// Stored as a double, one of the four property types the reflection copy handles.
        /// </summary>
        public double Lgtzxs { get; set; } = 1.0;
        #endregion

        #region int
        public int BigRebarMaxCount { get; set; } = 200;
        public int BigRebarMinDiam { get; set; } = 16;
        public int BigRebarMinLength { get; set; } = 500;
        /// <summary>吨势图横轴、纵轴最大值 (TableSetupForm)</summary>
        public int ChartMaxX { get; set; } = 1500;
        public int ChartMaxY { get; set; } = 60;
        /// <summary>每个长度单位的毫米数 (Dgv.Coefficient)</summary>
        public int Coefficient { get; set; } = 1;
        public int CommonTextColumnWidth0 { get; set; } = 120;
        public int CommonTextColumnWidth1 { get; set; } = 400;
        public int CommonTextFormHeight { get; set; } = 600;
        public int CommonTextFormWidth { get; set; } = 800;
        public int FontSize { get; set; } = 14;
        public int JTCD_Round { get; set; } = 1;
        /// <summary>长度间隔 (TableSetupForm)</summary>
        public int LengthLimit { get; set; } = 2999;
        public int RowHeight { get; set; } = 45;
        public int SmallRebarMaxCount { get; set; } = 1000;
        /// <summary>拉伸验算参数 (TableSetupForm)</summary>
        public int TensileParam { get; set; } = 25;
        public int WireRodMaxDiam { get; set; } = 10;
        public int XLCD_Round1 { get; set; } = 5;
        public int XLCD_Round2 { get; set; } = 5;
        /// <summary>吨势图纵轴步长 (TableSetupForm)</summary>
        public int YStep { get; set; } = 13;
        #endregion

        #region string
        /// <summary>
        /// The column layout strings are empty by default, so code that reads them must cope with
        /// an empty value.
        /// </summary>
        public string ColumnDisplayIndexsStr { get; set; } = "";
        public string ColumnVisiblesStr { get; set; } = "";
        public string ColumnWidthsStr { get; set; } = "";
        public string CommonText { get; set; } = "";
        public string CommonTextPage { get; set; } = "";
        /// <summary>
        /// The value includes the percent sign, so strip "%" before converting it to a number.
        /// </summary>
        public string ConnectCoefficient { get; set; } = "100%";
        public string ConnectLength { get; set; } = "";
        public string ConnectModels { get; set; } = "";
        public string ConnectStyle { get; set; } = "正角连接";
        /// <summary>直径序列 (TableSetupForm)</summary>
        public string Diameters { get; set; } = "12 14 16 18 20 22";
        /// <summary>
        /// Comma-separated, seven values, one per Wqjd angle in the same order. The default matches
        /// Ysltzz, so change both together.
        /// </summary>
        public string ElongationAdjVal { get; set; } = "0.35,0.5,0.85,2,2.2,2.5,3.25";
        /// <summary>
        /// Space-separated, unlike ElongationAdjVal. Six values, one per grade A to F, matching the
        /// Yslxs default.
        /// </summary>
        public string ElongationGroups { get; set; } = "8 9.5 11 13.7 15.5 18";
        public string ExcelPath { get; set; } = "";
        public string FontAlign { get; set; } = "BottomLeft";
        /// <summary>直径标记 (TableSetupForm)</summary>
        public string GJFH { get; set; } = "";
        public string GJFHChangeStr { get; set; } = "";
        public string GJFHExplain { get; set; } = "";
        public string HoopingPlus { get; set; } = "";
        public string LaeTableStr { get; set; } = "";
        /// <summary>长度单位 mm/cm/m</summary>
        public string LengthUnit { get; set; } = "mm";
        /// <summary>
        /// A "#RRGGBB" colour string rather than a Color, since only string, int, bool and double
        /// settings are persisted.
        /// </summary>
        public string MarkColor { get; set; } = "#FFFF80";
        public string MergeGG { get; set; } = "";
        /// <summary>合并方式：默认/复合/预算版/按层</summary>
        public string MergeMode { get; set; } = "默认";
        /// <summary>
        /// MiddleLength and StartLength hold numbers as strings, default 9000 each. Parse them
        /// before using them as lengths.
        /// </summary>
        public string MiddleLength { get; set; } = "9000";
        public string RebarLengthStr { get; set; } = "";
        public string Replace { get; set; } = "";
        public string Seek { get; set; } = "";
        public string SetupPath { get; set; } = "";
        public string SplitChange { get; set; } = "@36=45/[-50~75]=[-50~56]";
        public string StartLength { get; set; } = "9000";
        public string StatisticsPosition { get; set; } = "";
        public string StatisticsWeigh { get; set; } = "";
        public string SteelContentStr { get; set; } = "";
        public string WeightStr { get; set; } = "";
        #endregion
    }
}
