/*
 * Gathers the geometry used by the bar drawing: vector helpers, arcs built from a chord and a
 * bulge, hook outlines appended to a GraphicsPath, and hit and snap tests with fixed tolerances.
 * All arc routines share one convention, a central angle of bulge × 4 degrees swept from the start
 * point, so ArcCenter, ArcMidPoint and IsOnArc must stay consistent with each other. global_print
 * is read by the Draw methods of joints and labels at paint time, so setting it affects every
 * later draw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using System.Text.RegularExpressions;
using DrawShape;
using Grand;

namespace GeometryHelper
{
    /// <summary>
    /// 几何计算：向量、圆弧（Bulge = 圆心角的四分之一，单位度）、端部弯钩、捕捉与命中
    /// </summary>
    public static class Tools
    {
        //打印时线和文字一律黑色
        public static bool global_print = false;
        //绘图抗锯齿
        public static bool global_smoothing = true;

        /// <summary>
        /// Line and arc hits use 3; IsNear and SnapCoordinate use 5.
        /// </summary>
        private const float HitTolerance = 3f;
        private const float NearTolerance = 5f;
        private const int SnapTolerance = 5;

        /// <summary>
        /// 单位化向量；零向量保持不变并返回false
        /// </summary>
        public static bool Normalize(ref float x, ref float y)
        {
            // The squares are taken in double, and any vector shorter than 1e-6 counts as zero.
            double len = Math.Sqrt((double)x * x + (double)y * y);
            if (len < 1e-6)
                return false;
            x = (float)(x / len);
            y = (float)(y / len);
            return true;
        }

        /// <summary>
        /// 弦(x1,y1)-(x2,y2)上圆心角为 bulge×4 度的圆弧的圆心；从起点按角度增加方向扫到终点
        /// </summary>
        public static PointF ArcCenter(float x1, float y1, float x2, float y2, float bulge)
        {
            double half = bulge * 2 * Math.PI / 180;
            float mx = (x1 + x2) / 2, my = (y1 + y2) / 2;
            double t = Math.Tan(half);
            if (Math.Abs(t) < 1e-9)
                return new PointF(mx, my);
            double k = 1 / (2 * t);
            // (−(y2−y1), x2−x1) is the chord turned 90° and as long as the chord, so k places the
            // centre (chord/2)/tan(half) from the midpoint. Example: (0,0)-(10,0) with bulge 45 is
            // a 180° arc, tan is huge, k≈0 and the centre is (5,0).
            return new PointF((float)(mx - (y2 - y1) * k), (float)(my + (x2 - x1) * k));
        }

        /// <summary>
        /// 圆弧中点；bulge为0时为弦中点
        /// </summary>
        public static PointF ArcMidPoint(float x1, float y1, float x2, float y2, float bulge)
        {
            if (bulge == 0)
                return new PointF((x1 + x2) / 2, (y1 + y2) / 2);
            PointF c = ArcCenter(x1, y1, x2, y2, bulge);
            // The start point is turned by half the central angle about the centre; for the
            // semicircle above, (0,0) turned about (5,0) by 90° gives (5,−5).
            return Rotate(new PointF(x1, y1), c, bulge * 2 * Math.PI / 180);
        }

        internal static PointF Rotate(PointF p, PointF c, double rad)
        {
            double cos = Math.Cos(rad), sin = Math.Sin(rad);
            double dx = p.X - c.X, dy = p.Y - c.Y;
            // A positive rad turns from +X toward +Y.
            return new PointF((float)(c.X + dx * cos - dy * sin), (float)(c.Y + dx * sin + dy * cos));
        }

        public static PointF AngleToVector(int angleDeg)
        {
            double a = angleDeg * Math.PI / 180;
            return new PointF((float)Math.Cos(a), (float)Math.Sin(a));
        }

        /// <summary>
        /// 180°弯钩(F)
        /// </summary>
        public static void AddRayEnd(GraphicsPath path, sbyte endType, Vertex end, Vertex neighbour, bool isStart)
        {
            AddHook(path, endType, end, neighbour, isStart, 180, 3, 8);
        }

        /// <summary>
        /// 135°弯钩(C1/C2)
        /// </summary>
        public static void AddSquareEnd(GraphicsPath path, sbyte endType, Vertex end, Vertex neighbour, bool isStart)
        {
            AddHook(path, endType, end, neighbour, isStart, 135, 4, 8);
        }

        /// <summary>
        /// 90°直钩(R)
        /// </summary>
        public static void AddRoundEnd(GraphicsPath path, sbyte endType, Vertex end, Vertex neighbour, bool isStart)
        {
            AddHook(path, endType, end, neighbour, isStart, 90, 5, 7);
        }

        /// <summary>
        /// 弯钩从钢筋停止处（端点前5）沿钢筋方向弯过turn度，再接一段直尾。类型的正负决定弯向哪一侧。
        /// 终点端接在路径末尾；起点端按反序加入，使路径从钩尖开始、停在钢筋起始处。
        /// </summary>
        private static void AddHook(GraphicsPath path, sbyte endType, Vertex end, Vertex neighbour, bool isStart, float turn, float radius, float tail)
        {
            // Unit vector from the neighbour out through the end; coincident points add nothing to
            // the path.
            float ux = end.X - neighbour.X, uy = end.Y - neighbour.Y;
            if (!Normalize(ref ux, ref uy))
                return;
            // 同号的起终点弯钩弯向钢筋同一侧；正号时从左向右的钢筋向上弯
            int side = (endType > 0 ? 1 : -1) * (isStart ? 1 : -1);
            // An end hook continues from wherever the path stopped; otherwise it starts 5 units
            // short of the end vertex.
            PointF s;
            if (!isStart && path.PointCount > 0)
                s = path.GetLastPoint();
            else
                s = new PointF(end.X - ux * 5, end.Y - uy * 5);
            PointF c = new PointF(s.X - side * uy * radius, s.Y + side * ux * radius);
            List<PointF> pts = new List<PointF>();
            pts.Add(s);
            const int steps = 8;
            double sweep = side * turn * Math.PI / 180;
            for (int i = 1; i <= steps; i++)
                pts.Add(Rotate(s, c, sweep * i / steps));
            PointF last = pts[pts.Count - 1];
            PointF dir = Rotate(new PointF(ux, uy), PointF.Empty, sweep);
            // Example: end (100,0), neighbour (0,0), positive end type, empty path, 90° hook. Side
            // is −1, s is (95,0) and the centre is (95,−5); the arc reaches (100,−5), and the
            // 7-unit tail, turned −90°, ends at (100,−12).
            pts.Add(new PointF(last.X + dir.X * tail, last.Y + dir.Y * tail));
            // Reversed so the path runs from the hook tip to s, where the bar's own lines
            // continue.
            if (isStart)
            {
                pts.Reverse();
                path.AddLines(pts.ToArray());
            }
            else
            {
                path.AddLines(pts.ToArray());
            }
        }

        public static float Distance(Point a, Point b)
        {
            // The products are taken in double so large coordinates do not overflow int.
            return (float)Math.Sqrt((double)(a.X - b.X) * (a.X - b.X) + (double)(a.Y - b.Y) * (a.Y - b.Y));
        }

        public static float DistanceF(PointF a, PointF b)
        {
            return (float)Math.Sqrt((double)(a.X - b.X) * (a.X - b.X) + (double)(a.Y - b.Y) * (a.Y - b.Y));
        }

        public static PointF UnitVector(PointF from, PointF to)
        {
            float x = to.X - from.X, y = to.Y - from.Y;
            // Coincident points give (0,0).
            Normalize(ref x, ref y);
            return new PointF(x, y);
        }

        /// <summary>
        /// 坐标与参考值相差不超过5时对齐到参考值（拖出水平或竖直线）
        /// </summary>
        public static void SnapCoordinate(int reference, ref int value)
        {
            // With reference 100, a value of 104 becomes 100, while 106 stays 106.
            if (Math.Abs(value - reference) <= SnapTolerance)
                value = reference;
        }

        private static readonly Regex named = new Regex("^[a-zA-Z ]");

        /// <summary>
        /// 输入的尺寸文字合并进原标注。空输入保留原文字；以字母开头或含“+”的文字原样作为标注名；
        /// 纯数值前加空格保存，使refreshTextPoint不再把它重新编号为L1、L2…
        /// </summary>
        public static string MergeText(string newText, string oldText)
        {
            string t = (newText ?? "").Trim();
            if (t.Length == 0)
                return oldText;
            // Full-width "＋" counts like "+". So "L2" and "200+100" are kept as typed, "300"
            // becomes " 300", and blank input keeps oldText.
            if (named.IsMatch(t) || t.IndexOf("+") != -1 || t.IndexOf("＋") != -1)
                return t;
            return " " + t;
        }

        public static bool IsOnLine(Point p, Point a, Point b)
        {
            float dx = b.X - a.X, dy = b.Y - a.Y;
            float len2 = dx * dx + dy * dy;
            if (len2 == 0)
                return Distance(p, a) <= HitTolerance;
            // t is the projection of p along a→b; outside 0..1 the point lies past an end and
            // misses, with no tolerance beyond the end points.
            float t = ((p.X - a.X) * dx + (p.Y - a.Y) * dy) / len2;
            if (t < 0 || t > 1)
                return false;
            return DistanceF(p, new PointF(a.X + dx * t, a.Y + dy * t)) <= HitTolerance;
        }

        public static bool IsOnArc(Point a, Point b, int bulge, Point p)
        {
            if (bulge == 0)
                return false;
            PointF c = ArcCenter(a.X, a.Y, b.X, b.Y, bulge);
            float r = DistanceF(a, c);
            if (Math.Abs(DistanceF(p, c) - r) > HitTolerance)
                return false;
            double start = Math.Atan2(a.Y - c.Y, a.X - c.X);
            double at = Math.Atan2(p.Y - c.Y, p.X - c.X);
            double sweep = bulge * 4 * Math.PI / 180;
            // The angle of p from the start, measured in the sweep's direction and wrapped into
            // 0..2π, must lie within the swept angle; a straight segment (bulge 0) never counts as
            // an arc hit.
            double d = (at - start) * Math.Sign(sweep);
            while (d < 0) d += Math.PI * 2;
            while (d > Math.PI * 2) d -= Math.PI * 2;
            return d <= Math.Abs(sweep);
        }

        public static bool IsNear(PointF a, PointF b)
        {
            return DistanceF(a, b) <= NearTolerance;
        }

        public static PointF TransformPoint(Matrix m, Point p)
        {
            PointF[] pts = { p };
            m.TransformPoints(pts);
            return pts[0];
        }

        public static PointF TransformVector(Matrix m, PointF v)
        {
            PointF[] pts = { v };
            m.TransformVectors(pts);
            // TransformVectors ignores the translation, unlike TransformPoint.
            return pts[0];
        }

        /// <summary>
        /// 版本8以前的文字：Int32字节数 + GBK(936)字节
        /// </summary>
        public static string ReadLegacyText(FStream s)
        {
            return s.ReadText(Encoding.GetEncoding(936));
        }
    }
}
