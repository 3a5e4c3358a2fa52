/*
 * Holds plain data for table columns, row legend counts and per-row display settings. RowProp
 * turns its settings into a versioned byte record and back. Save writes a version byte and then
 * each field in a fixed order. Read must take the fields in that same order, and it checks the
 * version byte to handle older records.
 */
using System.Drawing;
using System.Text;
using Grand;

namespace Etable
{
	public class ColumnProp
	{
		public string Name, Text, Text1, EnglishText;
		public Font font;
		public bool ReadOnly;
		public int Width, DisplayIndex, Visible;
	}
    /// <summary>
    /// 行图注
    /// </summary>
    public class StatisticsExplain
    {
        /// <summary>
        /// 接头
        /// </summary>
        public string Jietou { get; set; } = "";
        /// <summary>
        /// 计数
        /// </summary>
        public int Count { get; set; } = 0;
    }

    public class RowProp
    {
        /// <summary>
        /// 颜色
        /// </summary>
        public string Color { get; set; } = "";

        /// <summary>
        /// 行高
        /// </summary>
        public int RowH { get; set; } = 45;

        /// <summary>
        /// 合并
        /// </summary>
        public bool Merge { get; set; } = false;

        /// <summary>
        /// 字体大小
        /// </summary>
        public int FontSize { get; set; } = 14;

        /// <summary>
        /// 图片对齐
        /// </summary>
        public string ImageAlign { get; set; } = "BottomCenter";

        /// <summary>
        /// 文字对齐
        /// </summary>
        public string FontAlign { get; set; } = "BottomLeft";

        /// <summary>
        /// 分类
        /// </summary>
        public int Classify { get; set; } = 0;

        /// <summary>
        /// 隐藏
        /// </summary>
        public bool Hide { get; set; } = false;

        /// <summary>
        /// 关系格式
        /// </summary>
        public int Brackets { get; set; } = 0;

        /// <summary>
        /// 保存
        /// </summary>
        public byte[] Save()
        {
            FStream fs = new FStream();
            // Version 11 is always written, so Read takes its newest branches for these records:
            // it uses code page 936 text for strings (version above 10) and it reads Brackets
            // (version above 8).
            fs.WriteByte(11);//版本
            fs.WriteText(Color, Encoding.GetEncoding(936));
            fs.WriteInt32(RowH);
            fs.WriteBool(Merge);
            fs.WriteInt32(FontSize);
            fs.WriteText(ImageAlign, Encoding.GetEncoding(936));
            fs.WriteText(FontAlign, Encoding.GetEncoding(936));
            fs.WriteInt32(Classify);
            fs.WriteBool(Hide);
            // Brackets is written last because Read skips it for old versions. Any new field has
            // to be appended after it, with a matching version check.
            fs.WriteInt32(Brackets);
            return fs.ToArray();
        }

        /// <summary>
        /// 读取数据
        /// </summary>
        public static RowProp Read(byte[] by, object row)
        {
            // Fields that are never read keep these defaults. For example, a version 8 record
            // leaves Brackets at 0.
            RowProp p = new RowProp();
            try
            {
                FStream fs = new FStream(by);
                // Records at version 10 or below store their strings in the format
                // E_Table.ReadText expects, not as 936-encoded text.
                int ver = fs.ReadByte();//版本
                if (ver > 10) p.Color = fs.ReadText(Encoding.GetEncoding(936));
                else p.Color = E_Table.ReadText(fs);
                p.RowH = fs.ReadInt32();
                p.Merge = fs.ReadBool();
                p.FontSize = fs.ReadInt32();
                if (ver > 10) p.ImageAlign = fs.ReadText(Encoding.GetEncoding(936));
                else p.ImageAlign = E_Table.ReadText(fs);
                if (ver > 10) p.FontAlign = fs.ReadText(Encoding.GetEncoding(936));
                else p.FontAlign = E_Table.ReadText(fs);
                p.Classify = fs.ReadInt32();
                p.Hide = fs.ReadBool();
                if (ver > 8) p.Brackets = fs.ReadInt32();//关系格式
            }
            catch
            {
                // Errors are caught and values already read are kept. Only an over-long Color is
                // cleared, so the caller still gets a usable, partly filled RowProp.
                if (p.Color.Length >= 20) p.Color = "";//这不能让渲染失败，防炸
            }
            return p;
        }
    }
}
