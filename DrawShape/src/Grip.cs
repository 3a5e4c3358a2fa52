/*
 * Base for draggable control points: each has a fixed Position and Sign, a settable MidPoint that
 * starts at Position, and hit testing in grip-local coordinates.
 */
using System.Drawing;

namespace DrawShape
{
    /// <summary>
    /// 控制点。Position为模型坐标；Draw与Hit用以控制点为原点的坐标；
    /// Sign为顶点序号、"start"/"end"或(段号,Bulge)
    /// </summary>
    public abstract class Grip
    {
        /// <summary>
        /// These brushes are static and shared, so assigning one changes the colour for every grip.
        /// </summary>
        public static Brush ActiveFillBrush = Brushes.Red;
        public static Brush NormalFillBrush = Brushes.Blue;
        public static Brush ActiveLineBrush = Brushes.Red;
        public static Brush NormalLineBrush = Brushes.Green;

        protected Grip(float x, float y, object sign)
        {
            Position = new PointF(x, y);
            MidPoint = Position;
            Sign = sign;
        }

        public object Sign { get; }

        public PointF Position { get; }

        //圆弧控制点拖动后的圆弧中点
        public PointF MidPoint { get; set; }

        /// <summary>
        /// state：0正常，1激活，其他为悬停
        /// </summary>
        public abstract void Draw(Graphics g, int state);

        /// <summary>
        /// 默认命中范围为边长12的方块
        /// </summary>
        public virtual bool Hit(int x, int y)
        {
            return x >= -6 && x <= 6 && y >= -6 && y <= 6;
        }
    }
}
