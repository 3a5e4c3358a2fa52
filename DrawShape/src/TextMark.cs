/*
 * Records one drawn text with its anchor, angle and alignment so it can be hit-tested later.
 * Corners builds its rotated rectangle, and Contains tests a point against that polygon. Size is
 * set once the text is measured; until then an estimate from the font size is used.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace DrawShape
{
    /// <summary>
    /// 绘制时登记的可点击文字。Mark为(1,n)长度、(3,i)角度、(4,0|1)端部、(2,i,j)节头
    /// </summary>
    public class TextMark
    {
        public string Text { get; set; }
        public PointF Point { get; }
        public int Angle { get; }
        public int Alignment { get; }
        public float FontSize { get; }
        public Color Color { get; }
        public object Mark { get; }
        //绘制时量得的文字大小；未画出的文字按字号估算
        public SizeF Size { get; set; }

        public TextMark(string text, PointF point, int angle, int alignment, float fontSize, Color color, object mark)
        {
            Text = text;
            Point = point;
            Angle = angle;
            Alignment = alignment;
            FontSize = fontSize;
            Color = color;
            Mark = mark;
        }

        /// <summary>
        /// 文字四角(模型坐标)
        /// </summary>
        public PointF[] Corners()
        {
            SizeF size = Size;
            if (size.IsEmpty)
                size = new SizeF(FontSize * Math.Max(1, (Text ?? "").Length), FontSize * 1.4f);
            RectangleF r = DrawContext.AnchorRect(size, Alignment);
            PointF[] pts = { new PointF(r.Left, r.Top), new PointF(r.Right, r.Top), new PointF(r.Right, r.Bottom), new PointF(r.Left, r.Bottom) };
            using (Matrix m = new Matrix())
            {
                m.Translate(Point.X, Point.Y);
                // Matrix calls prepend by default, so the rectangle is first rotated by Angle
                // degrees about the anchor and then moved to Point.
                m.Rotate(Angle);
                m.TransformPoints(pts);
            }
            return pts;
        }

        public bool Contains(PointF p)
        {
            using (GraphicsPath path = new GraphicsPath())
            {
                path.AddPolygon(Corners());
                return path.IsVisible(p);
            }
        }
    }
}
