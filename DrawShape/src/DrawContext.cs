/*
 * Wraps a Graphics so shape drawing code can draw lines, arcs, paths and anchored, rotated text.
 * As it draws, the context grows an Extent rectangle around everything, padded by half the pen
 * width. SetMark sets the object that following draw calls belong to. A TextMark passed to it is
 * also collected, and the next DrawString fills in its measured size if it has none. JTU draws
 * through this class onto a 1×1 bitmap to measure a shape before fitting it to a cell.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace DrawShape
{
    /// <summary>
    /// 图形的画布：在Graphics上按模型坐标绘制，记录画过的范围(Extent)，
    /// 并把SetMark登记的TextMark收集成点击列表(TextMarks)
    /// </summary>
    public class DrawContext
    {
        private readonly Graphics g;
        private object current;
        private RectangleF extent = RectangleF.Empty;
        /// <summary>
        /// hasExtent is false until the first Include, so the first rectangle replaces Empty
        /// instead of being unioned with the origin.
        /// </summary>
        private bool hasExtent;

        public DrawContext(Graphics g)
        {
            this.g = g;
        }

        public Graphics Graphics
        {
            get { return g; }
        }

        public List<TextMark> TextMarks { get; } = new List<TextMark>();

        /// <summary>
        /// 已画内容的模型坐标范围
        /// </summary>
        public RectangleF Extent
        {
            get { return extent; }
        }

        /// <summary>
        /// 设置当前绘制对象；TextMark加入点击列表
        /// </summary>
        public void SetMark(object mark)
        {
            current = mark;
            if (mark is TextMark)
                TextMarks.Add((TextMark)mark);
        }

        public void Smoothing(bool on)
        {
            g.SmoothingMode = on ? SmoothingMode.AntiAlias : SmoothingMode.Default;
            g.TextRenderingHint = on ? TextRenderingHint.AntiAlias : TextRenderingHint.SystemDefault;
        }

        public void DrawPath(Pen pen, GraphicsPath path)
        {
            if (path.PointCount < 2)
                return;
            g.DrawPath(pen, path);
            Include(path.GetBounds(), pen.Width);
        }

        public void DrawLine(Pen pen, float x1, float y1, float x2, float y2, int flag)
        {
            g.DrawLine(pen, x1, y1, x2, y2);
            Include(RectangleF.FromLTRB(Math.Min(x1, x2), Math.Min(y1, y2), Math.Max(x1, x2), Math.Max(y1, y2)), pen.Width);
        }

        public void DrawArc(Pen pen, RectangleF rect, float startAngle, float sweepAngle)
        {
            // The extent takes the whole ellipse rectangle, which can be larger than the arc
            // itself.
            if (sweepAngle == 0 || rect.Width <= 0 || rect.Height <= 0)
                return;
            g.DrawArc(pen, rect, startAngle, sweepAngle);
            Include(rect, pen.Width);
        }

        /// <summary>
        /// 文字以(x,y)为锚点(小键盘位置1..9)，绕锚点旋转angle度
        /// </summary>
        public void DrawString(string text, Font font, Color color, float x, float y, int alignment, int angle)
        {
            if (string.IsNullOrEmpty(text))
                return;
            // The size measured with GenericTypographic is reused for the mark and the extent, so
            // hit boxes match the drawn text.
            SizeF size = g.MeasureString(text, font, PointF.Empty, StringFormat.GenericTypographic);
            RectangleF r = AnchorRect(size, alignment);
            GraphicsState state = g.Save();
            g.TranslateTransform(x, y);
            g.RotateTransform(angle);
            using (Brush brush = new SolidBrush(color))
            {
                g.DrawString(text, font, brush, r.X, r.Y, StringFormat.GenericTypographic);
            }
            g.Restore(state);
            TextMark tm = current as TextMark;
            // Only an unsized mark is filled in, so the first text drawn under a mark sets its
            // size.
            if (tm != null && tm.Size.IsEmpty)
                tm.Size = size;
            // A throwaway TextMark supplies the four rotated corners, and each is added to the
            // extent as a point.
            TextMark bounds = new TextMark(text, new PointF(x, y), angle, alignment, font.Size, color, null);
            bounds.Size = size;
            PointF[] pts = bounds.Corners();
            foreach (PointF p in pts)
                Include(new RectangleF(p, SizeF.Empty), 0);
        }

        /// <summary>
        /// 文字相对锚点的矩形。小键盘：7 8 9 上，4 5 6 中，1 2 3 下；上下锚点离开1个单位
        /// </summary>
        internal static RectangleF AnchorRect(SizeF size, int alignment)
        {
            if (alignment < 1 || alignment > 9)
                alignment = 5;
            // Example: alignment 3 with size 20×10 gives x -20 and y -11, so the text's
            // bottom-right corner sits one unit above the anchor. Alignment 5 centres the text,
            // and values outside 1..9 are treated as 5.
            int col = (alignment - 1) % 3;
            int row = (alignment - 1) / 3;
            float x = -size.Width * col / 2f;
            float y;
            if (row == 0)
                y = -size.Height - 1;
            else if (row == 1)
                y = -size.Height / 2;
            else
                y = 1;
            return new RectangleF(x, y, size.Width, size.Height);
        }

        private void Include(RectangleF r, float grow)
        {
            // The rectangle grows by half the pen width on each side so thick strokes stay inside
            // the extent.
            r.Inflate(grow / 2, grow / 2);
            extent = hasExtent ? RectangleF.Union(extent, r) : r;
            hasExtent = true;
        }
    }

    /// <summary>
    /// 调试画布：printbz时绘制前显示路径坐标
    /// </summary>
    public class DebugDrawContext : DrawContext
    {
        public bool printbz;

        public DebugDrawContext(Graphics g) : base(g)
        {
        }
    }
}
