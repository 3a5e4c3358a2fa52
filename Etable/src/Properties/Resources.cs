using System.Drawing;

namespace Etable.Properties
{
    /// <summary>
    /// 图标资源. There is no .resx in the tree: every image the code names is a blank 16 x 16
    /// placeholder; the obfuscated getters stand for resources whose names are not in the code.
    /// </summary>
    internal static class Resources
    {
        static Bitmap Blank()
        {
            return new Bitmap(16, 16);
        }

        internal static Bitmap setultra => Blank();
        internal static Bitmap set => Blank();
        internal static Bitmap table0 => Blank();
        internal static Bitmap table1 => Blank();
        internal static Bitmap lou0 => Blank();
        internal static Bitmap lou1 => Blank();
        internal static Bitmap zip0 => Blank();
        internal static Bitmap zip1 => Blank();
        internal static Bitmap 复制 => Blank();
        internal static Bitmap 剪切 => Blank();
        internal static Bitmap 粘贴 => Blank();
        internal static Bitmap 删除 => Blank();
        internal static Bitmap 打开文件夹 => Blank();
        internal static Bitmap 新增栋号 => Blank();
        internal static Bitmap 打印预览 => Blank();
        internal static Bitmap 统计 => Blank();
        internal static Bitmap 脚盘 => Blank();
        internal static Bitmap 嗒标 => Blank();
        internal static Bitmap 订单参数 => Blank();
        internal static Bitmap 作业标准 => Blank();

        internal static Bitmap zCCNz6VWIU() { return Blank(); }
        internal static Bitmap JhDu5KpaNE() { return Blank(); }
        internal static Bitmap QW5uPL9aIl() { return Blank(); }
        internal static Bitmap RZduojPU9S() { return Blank(); }
        internal static Bitmap LCJuj9ZSao() { return Blank(); }
        internal static Bitmap rq7uACTN4V() { return Blank(); }
    }
}
