using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Diagnostics;
using Etable;
using liaopai;

namespace Etable
{
    public partial class PrintSetup
    {
        /// <summary>
        /// These four are public fields, not properties. GetProperties does not return them, so
        /// they are never saved or loaded.
        /// </summary>
        public static string SetPages = "";
        public static bool SelectionRows = false;
        public static bool PagingPrint = false;
        public static string PrintSubject = "";

        /// <summary>
        /// 默认文件
        /// </summary>
        static string path = Application.StartupPath + "\\.printsetup";
        /// <summary>
        /// 打印机名称
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string PrinterName_Value = "";
        /// <summary>
        /// 指定纸张名称
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string PaperName_Value = @"A4[210x297]";
        /// <summary>
        /// A4宽度
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static int PaperWidth_Value = 827;
        /// <summary>
        /// A4高度
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static int PaperHeight_Value = 1169;
        /// <summary>
        /// 是否垂直打印
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static bool PaperVertical_Value = false; //是否垂直打印
        /// <summary>
        /// 是否水平居中
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static bool HorizontalCenter_Value = true;
        /// <summary>
        /// 纸张开始打印的位置
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static int PaperTop_Value = 10;
        /// <summary>
        /// These are the bottom, left and right margins, counterparts of PaperTop.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static int PaperBottom_Value = 15;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static int PaperLeft_Value = 10;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static int PaperRight_Value = 10;
        /// <summary>
        ///是否打印封面
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static bool PrintCover1_Value = true;
        /// <summary>
        ///是否打印落款封面
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static bool PrintCover2_Value = true;
        /// <summary>
        /// 封面标题
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string Title_Value = "PMSi 项目管理信息系统";
        /// <summary>
        /// 封面下标
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string Foote_Value = "    PMSi V8.0";
        /// <summary>
        /// 封面分割线
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string Separator_Value = "E-Mail:  contact@mail.example ";
        /// <summary>
        /// 是否打印索引
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static bool PrintIndex_Value = true;
        /// <summary>
        /// 是否打印标题
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static bool PrintTitle_Value = true;
        /// <summary>
        /// 是否打印预算数据项
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static bool PrintLaeValue_Value = true;
        /// <summary>
        /// 是否打印时间
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static bool PrintTime_Value = true;
        /// <summary>
        /// 印章颜色
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string BorderColor_Value = ColorTranslator.ToHtml(Color.Blue);
        /// <summary>
        /// 打印样式
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string CoverStyle_Value = "单色斑纹工程表";
        /// <summary>
        /// 打印样式
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string CardStyle_Value = "蓝色太空工程表";
        /// <summary>
        /// 打印卡片样式
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string CardLayout_Value = "电子工程表协作超级平台";
        /// <summary>
        /// 二维码
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string QR_CodeContent_Value = "按钮文字：访问官方QQ群或者网站;\r\n按钮地址：http://qun.qq.com/;\r\n按钮文字：访问官方主页;\r\n按钮地址：https://portal.example/";
        /// <summary>
        /// 公司信息
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static string CompanyInfo_Value = "PMSi项目管理系统咨询:13000000000\r\n示例工程管理有限公司";
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        static bool PrintRectangle_Value = true;
        /// <summary>
        /// 打印机名称
        /// </summary>
        public static string PrinterName { get { return PrinterName_Value; } set { PrinterName_Value = value; } }
        /// <summary>
        /// 指定纸张名称
        /// </summary>
        public static string PaperName { get { return PaperName_Value; } set { PaperName_Value = value; } }
        /// <summary>
        /// A4宽度
        /// </summary>
        public static int PaperWidth { get { return PaperWidth_Value; } set { PaperWidth_Value = value; } }
        /// <summary>
        /// A4高度
        /// </summary>
        public static int PaperHeight { get { return PaperHeight_Value; } set { PaperHeight_Value = value; } }
        /// <summary>
        /// 是否垂直打印
        /// </summary>
        public static bool PaperVertical { get { return PaperVertical_Value; } set { PaperVertical_Value = value; } }
        /// <summary>
        /// 是否水平居中
        /// </summary>
        public static bool HorizontalCenter { get { return HorizontalCenter_Value; } set { HorizontalCenter_Value = value; } }
        /// <summary>
        /// 纸张开始打印的位置
        /// </summary>
        public static int PaperTop { get { return PaperTop_Value; } set { PaperTop_Value = value; } }
        /// <summary>
        /// Being public properties, these margins are persisted by SaveSetup.
        /// </summary>
        public static int PaperBottom { get { return PaperBottom_Value; } set { PaperBottom_Value = value; } }
        public static int PaperLeft { get { return PaperLeft_Value; } set { PaperLeft_Value = value; } }
        public static int PaperRight { get { return PaperRight_Value; } set { PaperRight_Value = value; } }
        /// <summary>
        ///是否打印封面
        /// </summary>
        public static bool PrintCover1 { get { return PrintCover1_Value; } set { PrintCover1_Value = value; } }
        /// <summary>
        ///是否打印落款封面
        /// </summary>
        public static bool PrintCover2 { get { return PrintCover2_Value; } set { PrintCover2_Value = value; } }
        /// <summary>
        /// 封面标题
        /// </summary>
        public static string Title { get { return Title_Value; } set { Title_Value = value; } }
        /// <summary>
        /// 封面下标
        /// </summary>
        public static string Foote { get { return Foote_Value; } set { Foote_Value = value; } }
        /// <summary>
        /// 封面分割线
        /// </summary>
        public static string Separator { get { return Separator_Value; } set { Separator_Value = value; } }
        /// <summary>
        /// 是否打印索引
        /// </summary>
        public static bool PrintIndex { get { return PrintIndex_Value; } set { PrintIndex_Value = value; } }
        /// <summary>
        /// 是否打印标题
        /// </summary>
        public static bool PrintTitle { get { return PrintTitle_Value; } set { PrintTitle_Value = value; } }
        /// <summary>
        /// 是否打印预算数据项
        /// </summary>
        public static bool PrintLaeValue { get { return PrintLaeValue_Value; } set { PrintLaeValue_Value = value; } }
        /// <summary>
        /// 是否打印时间
        /// </summary>
        public static bool PrintTime { get { return PrintTime_Value; } set { PrintTime_Value = value; } }
        /// <summary>
        /// 印章颜色
        /// </summary>
        public static string BorderColor { get { return BorderColor_Value; } set { BorderColor_Value = value; } }
        /// <summary>
        /// 打印样式
        /// </summary>
        public static string CoverStyle { get { return CoverStyle_Value; } set { CoverStyle_Value = value; } }
        /// <summary>
        /// 打印样式
        /// </summary>
        public static string CardStyle { get { return CardStyle_Value; } set { CardStyle_Value = value; } }
        /// <summary>
        /// 打印卡片样式
        /// </summary>
        public static string CardLayout { get { return CardLayout_Value; } set { CardLayout_Value = value; } }
        /// <summary>
        /// 二维码
        /// </summary>
        public static string QR_CodeContent { get { return QR_CodeContent_Value; } set { QR_CodeContent_Value = value; } }
        /// <summary>
        /// 公司信息
        /// </summary>
        public static string CompanyInfo { get { return CompanyInfo_Value; } set { CompanyInfo_Value = value; } }
        /// <summary>
        /// Because this is public, it is saved and loaded like the other properties.
        /// </summary>
        public static bool PrintRectangle { get { return PrintRectangle_Value; } set { PrintRectangle_Value = value; } }
        /// <summary>
        /// 解析例子数据 需要点击生成例子数据时 判断为 true
        /// </summary>
        /// <param name="kind"></param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool SetExampleData(string kind)
        {
            // FileTree is split on back and forward slashes and on the tree's "_", and empty segments
            // are removed. For "A/B/C/D" the result is parts = {A, B, C, D}.
            string[] parts = Print_Base.dgv1.e_Table.FileTree.Split(new string[] { "\\", @"/", "_" }, StringSplitOptions.RemoveEmptyEntries);
            // At least three segments are needed, because parts[0], parts[1] and parts[2] are all read
            // below.
            if (parts.Length < 3)
            {
                MessageBox.Show("请先选择正确的数据表", "提示", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            // The table-derived entries are filled only once. While ExampleData stays non-null,
            // later calls keep the values taken from the first table even if a different table is
            // now selected.
            if (CoverForm.ExampleData == null)
            {
                // With parts = {A, B, C, D}, the area becomes "C\D". With only {A, B, C}, it is just
                // "C".
                string area = parts[2] + (parts.Length > 3 ? "\\" + parts[3] : "");
                CoverForm.ExampleData = new Hashtable();
                CoverForm.ExampleData.Add("编码__CodeNumber", Print_Base.dgv1.e_Table.TableOrderID);
                CoverForm.ExampleData.Add("项目名称__ProjectName", Print_Base.dgv1.e_Table.ProjectName);
                // The first path segment is used both as editor and as proofreader. The second
                // segment is used as both companies.
                CoverForm.ExampleData.Add("编制__Editor", parts[0]);
                CoverForm.ExampleData.Add("编制单位__OutfitEditor", parts[1]);
                CoverForm.ExampleData.Add("复核__Proofreading", parts[0]);
                CoverForm.ExampleData.Add("复核单位__ReviewerCompany", parts[1]);
                CoverForm.ExampleData.Add("所属区域__InArea", area);
            }
            if (kind == "原价预算" && CoverForm.ExampleData["审核__Checker"] == null)
            {
                CoverForm.ExampleData.Add("审核__Checker", "审核人");
                // The date is fixed when the entry is first added, as "yyyy-MM-dd", for example
                // "2024-03-05".
                CoverForm.ExampleData.Add("编制日期__BuildDate", DateTime.Now.ToString("yyyy-MM-dd"));
                CoverForm.ExampleData.Add("备注__Note", Print_Base.dgv1.e_Table.Remind);
            }
            if (kind == "工程结算" && CoverForm.ExampleData["单项工程量__ProjectSubtotal"] == null)
            {
                CoverForm.ExampleData.Add("单项工程量__ProjectSubtotal", "888888.88");
                CoverForm.ExampleData.Add("预留金__SpareMoney", "888888.88");
                CoverForm.ExampleData.Add("工程费用__BuildMoney", "888888.88");
                CoverForm.ExampleData.Add("规管费__GMoney", "888888.88");
                CoverForm.ExampleData.Add("总价汇总__TotalPrice", "888888.88");
                CoverForm.ExampleData.Add("设计等级__Grade", "K");
                CoverForm.ExampleData.Add("结构类型__ShapeType", "钢筋混凝土");
                CoverForm.ExampleData.Add("建筑结构__ArchitectureShape", "长方形");
                CoverForm.ExampleData.Add("层数__ConstructLayer", "12");
                CoverForm.ExampleData.Add("单位造价__MoneyPerSquareMetre", "5566.77");
                // CompanyInfo is read at the moment this is called, so it reflects any value
                // already loaded by ReadSetup.
                CoverForm.ExampleData.Add("工程量清单报价__ProjectListPrice", CompanyInfo);
            }
            return true;
        }
        /// <summary>
        /// 保存打印设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SaveSetup()
        {
            StreamWriter sw = new StreamWriter(path, false, Encoding.UTF8);
            // Every public property is written as a "Name=value" line, because GetProperties
            // returns only public properties. The instance-bound env is passed but ignored for
            // these static properties. Line breaks, as in QR_CodeContent and CompanyInfo, are
            // written as \r\n so the value stays on its line.
            foreach (PropertyInfo pi in type.GetProperties()) sw.WriteLine(pi.Name + "=" + pi.GetValue(env, null)?.ToString().Replace("\r\n", "\\r\\n"));
            sw.Close();
        }
        /// <summary>
        /// 读取打印设置
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ReadSetup()
        {
            // With no settings file, the static defaults above stay in effect.
            if (!File.Exists(path)) return;
            List<string> list = new List<string>();
            using (StreamReader reader = new StreamReader(path, Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // Blank lines are dropped here so that only candidate "name=value" lines reach
                    // the matching loop.
                    if (line != "") list.Add(line);
                }
                reader.Close();
                reader.Dispose();
            }
            if (list.Count > 0)
            {
                // Matching runs from each property to the file lines. Unknown names in the file
                // are therefore ignored, and properties missing from the file keep their current
                // values.
                foreach (PropertyInfo pi in type.GetProperties())
                {
                    foreach (string item in list)
                    {
                        int equalsIndex = item.IndexOf('=');
                        // A line is used only when it has a non-empty name before the first '='
                        // and at least one character after it. An empty value such as
                        // "PrinterName=" is skipped, so that property keeps its built-in default
                        // instead of becoming empty.
                        if (equalsIndex > 0 && item.Length > equalsIndex + 1)
                        {
                            // The first line in the file whose name matches wins, because of the
                            // break. Later duplicates of the same name are ignored.
                            if (pi.Name == item.Substring(0, equalsIndex))
                            {
                                // Convert.ChangeType parses bools and ints from the stored text. A
                                // value that cannot be parsed, for example "abc" for PaperWidth,
                                // throws, and every property after it keeps its current value.
                                pi.SetValue(env, Convert.ChangeType(item.Substring(equalsIndex + 1).Replace("\\r\\n", "\r\n"), pi.PropertyType), null);
                                break;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 默认构造
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PrintSetup()
        {
        }

        /// <summary>
        /// These two fields come last in the class, so they are initialized after path and all the
        /// _Value defaults. SaveSetup and ReadSetup depend on type to list the public properties.
        /// </summary>
        static PrintSetup env = new PrintSetup();
        static Type type = env.GetType();
    }
}
