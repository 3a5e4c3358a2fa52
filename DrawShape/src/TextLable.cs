/*
 * Stores a length label and turns it into drawn text. DisplayText rounds a plain millimetre number
 * to the shared Round step and scales it by UnitFactor, and FromDisplay maps typed input back to
 * millimetres. Draw paints the result and, while editing, registers it as a TextMark for hit
 * testing. Unit and Round are static, so changing them changes every label at once.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text.RegularExpressions;
using Tools = GeometryHelper.Tools;

namespace DrawShape
{
    /// <summary>
    /// 一段（或拆段）的长度标注。Point由refreshTextPoint按几何重算，dPoint为拖动偏移；
    /// Rotate时文字沿Angle方向；Alignment为小键盘锚点1..9；Sign为(1,序号)；Mark为关联的标注；
    /// huansuan的数值按毫米保存，显示时换算到当前单位并取整
    /// </summary>
    public struct TextLable
    {
        public string Text;
        public PointF Point;
        public PointF dPoint;
        public int Angle;
        public int Alignment;
        public bool Rotate;
        public bool huansuan;
        public Tuple<int, int> Sign;
        public Tuple<int, int> Mark;
        public Color Color;

        //显示单位与取整步长，由JTU.SetDW设置
        internal static LengthUnit Unit = LengthUnit.Millimeter;
        internal static int Round = 1;

        private static readonly Regex number = new Regex(@"^-?\d+(\.\d+)?$");

        public TextLable(string text, PointF point, int angle, int alignment, Tuple<int, int> sign, PointF dPoint, bool rotate, bool huansuan)
        {
            Text = text;
            Point = point;
            Angle = angle;
            Alignment = alignment;
            Sign = sign;
            this.dPoint = dPoint;
            Rotate = rotate;
            this.huansuan = huansuan;
            // A struct constructor must assign every field; here Color is black, while a
            // default-built label keeps Color.Empty, which Draw also treats as black.
            Mark = null;
            Color = Color.Black;
        }

        /// <summary>
        /// 1毫米对应的显示单位数
        /// </summary>
        internal static double UnitFactor
        {
            get
            {
                switch (Unit)
                {
                    case LengthUnit.Centimeter: return 0.1;
                    case LengthUnit.Meter: return 0.001;
                    case LengthUnit.Micrometer: return 1000;
                    default: return 1;
                }
            }
        }

        /// <summary>
        /// 显示的文字：换算标注的纯数值先按步长取整再换算单位
        /// </summary>
        public string DisplayText
        {
            get
            {
                string t = (Text ?? "").Trim();
                // Only plain decimals such as "-12.5" are converted; text like "L1", "1e3" or ".5"
                // passes through trimmed.
                if (!huansuan || !number.IsMatch(t))
                    return t;
                double v = double.Parse(t, CultureInfo.InvariantCulture);
                if (Round > 1)
                    v = Math.Round(v / Round, MidpointRounding.AwayFromZero) * Round;
                // With Text "1234", Round 5 and centimetres, 1234/5 = 246.8 rounds to 247, ×5
                // gives 1235, and ×0.1 gives "123.5"; "0.###" keeps at most three decimals and
                // drops trailing zeros.
                return (v * UnitFactor).ToString("0.###", CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// 把按显示单位输入的纯数值换回毫米，其他文字不变
        /// </summary>
        internal string FromDisplay(string input)
        {
            string t = (input ?? "").Trim();
            if (!huansuan || !number.IsMatch(t) || UnitFactor == 1)
                return t;
            // In metres, "1.2" / 0.001 is 1199.999… in floating point, and rounding gives "1200";
            // the Round step is not applied on this path.
            return Math.Round(double.Parse(t, CultureInfo.InvariantCulture) / UnitFactor, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// 在p(加拖动偏移)处画标注；编辑状态(isDraw)时登记可点击的文字
        /// </summary>
        public void Draw(DrawContext g, Font font, PointF p, PointF p2, Tuple<int, int> sign, bool highlighted, bool isDraw)
        {
            string text = DisplayText;
            if (text.Length == 0)
                return;
            // Colour priority: empty means black, printing forces black, and highlighting
            // overrides both with red.
            Color color = Color.IsEmpty ? Color.Black : Color;
            if (Tools.global_print)
                color = Color.Black;
            if (highlighted)
                color = Color.Red;
            float x = p.X + dPoint.X;
            float y = p.Y + dPoint.Y;
            int angle = Rotate ? Angle : 0;
            // The mark keeps the offset position and the sign argument, so clicks can be matched
            // against the text as drawn; empty text has already returned and registers nothing.
            if (isDraw)
                g.SetMark(new TextMark(text, new PointF(x, y), angle, Alignment, font.Size, color, sign));
            g.DrawString(text, font, color, x, y, Alignment, angle);
        }
    }
}
