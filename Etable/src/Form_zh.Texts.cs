using System.Collections.Generic;
using System.Linq;

namespace Etable
{
    public partial class Form_zh
    {
        /// <summary>
        /// 界面文字 (DgvGJ.Commands.cs): menu texts, grid column names, message texts and SetRowStyle
        /// options; each key stands for its own text.
        /// </summary>
        public static Dictionary<string, string> zh = new string[]
        {
            "复制", "剪切", "粘贴替换", "插入", "插入粘贴", "临时", "隐藏", "删除",
            "标记", "调整捆扎根数", "前插说明行", "单/双线切换", "字段2", "补棒", "批量设置",
            "批量", "批量开始", "批量结束", "合计", "合计外径", "粘贴", "清除", "删除列",
            "删除该列", "派生", "查找替换", "修改数量", "其他配点", "配点", "锁定", "切号",
            "锁定错误", "原倍数是", "设置倍数是", "全称", "名称", "双线", "根数",
            "切号错误"
        }.ToDictionary(k => k, k => k);
    }
}
