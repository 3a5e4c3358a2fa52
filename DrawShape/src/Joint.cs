/*
 * Holds one bar joint mark. A joint is built empty, from flags, or parsed from a caption. It can
 * be copied, and it draws itself as a short tick across the bar at Point, facing Angle.
 */
using System.Drawing;
using System.Text.RegularExpressions;
using Tools = GeometryHelper.Tools;

namespace DrawShape
{
    /// <summary>
    /// 节头：LX为1是实际节头，0为占位。标题为 直径+类型+长度，如“12A300”
    /// </summary>
    public class Joint
    {
        public int LX;
        public string Type;
        public bool IsDraw;
        public int Diameter;
        public int CD;
        public PointF Point;
        public int Angle;
        public object Sign;
        public TextLable length;

        private static readonly Regex caption = new Regex(@"^(\d*)(.*?)(\d*)$");

        public Joint()
        {
            Type = "";
            IsDraw = true;
        }

        public Joint(int lx, string type, bool isDraw)
        {
            LX = lx;
            Type = type ?? "";
            IsDraw = isDraw;
        }

        /// <summary>
        /// 由标题解析：前导数字为直径，末尾数字为长度，中间为类型
        /// </summary>
        public Joint(string caption)
        {
            LX = 1;
            IsDraw = true;
            string text = (caption ?? "").Trim();
            // With "12A300" the groups are "12", "A" and "300", giving Diameter 12, Type "A" and
            // CD 300; a missing leading or trailing number leaves that field 0.
            Match m = Joint.caption.Match(text);
            Type = m.Groups[2].Value;
            //全为数字时是类型代码本身，如“14”
            if (Type.Length == 0)
            {
                Type = text;
                return;
            }
            if (m.Groups[1].Value.Length > 0)
                Diameter = int.Parse(m.Groups[1].Value);
            if (m.Groups[3].Value.Length > 0)
                CD = int.Parse(m.Groups[3].Value);
        }

        public Joint Clone()
        {
            // Shallow copy: Point and length are copied by value, but the Sign object is shared
            // with the original.
            return (Joint)MemberwiseClone();
        }

        /// <summary>
        /// 节头标志：垂直于钢筋的短线；highlighted为真时加粗突出
        /// </summary>
        public void Draw(DrawContext g, Color color, bool highlighted)
        {
            PointF p = Tools.AngleToVector(Angle);
            if (Tools.global_print)
                color = Color.Black;
            using (Pen pen = new Pen(highlighted ? Color.Red : color, highlighted ? 2 : 1))
            {
                // (−p.Y, p.X) is the Angle direction turned 90°, so the tick is 8 units long and
                // centred on Point; a highlighted joint stays red even when printing.
                g.DrawLine(pen, Point.X - p.Y * 4, Point.Y + p.X * 4, Point.X + p.Y * 4, Point.Y - p.X * 4, 0);
            }
        }
    }
}
