/*
 * Cuts an over-long bar into stock-length pieces. JDJS measures each segment from its length label
 * plus the labels of its split joints, then plans overlapping from/to ranges along that running
 * length. Piece rebuilds each range as a new shape through CreateJtu.Finish, and At places the cut
 * points on straight or arc segments. Only the first piece keeps the original start hook and start
 * joint, only the last keeps the end ones, and a lap joint is added at every cut.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Tools = GeometryHelper.Tools;

namespace DrawShape.common
{
    /// <summary>
    /// 超长钢筋按定尺拆分
    /// </summary>
    public class Compute
    {
        /// <summary>
        /// 按长度标注把钢筋拆成不超过calcLen的若干根：第一根取totalLen(小于calcLen时)，其后每根calcLen，
        /// 余下为最后一根。连接方式不是“-”时相邻两根搭接connectLen：外拆(outerSplit)时搭接加在定尺之外，
        /// 否则含在定尺之内。拆口两端加连接方式的节头(长度为搭接长度)。
        /// 每项为 object[] { 该根图形JTU, 信息, 长度 }，信息为拆口的“正面角度°/反面角度°”(sameAngle时只有正面角度，
        /// 都为0时没有)接“+长度”；不需或不能拆分时为空表
        /// </summary>
        public ArrayList JDJS(JTU shape, int totalLen, int calcLen, string connectStyle, int connectLen, int frontAngle, int backAngle, bool sameAngle, bool outerSplit)
        {
            ArrayList list = new ArrayList();
            Vertex[] vs = shape.shape.mVertexs;
            if (vs.Length < 2 || calcLen <= 0)
                return list;
            // seg[i] is the bar length of segment i: its main label plus every LX 1 joint label on
            // that vertex. Slot 0 of vertex 0 is skipped because it is the start joint, not a
            // split. A segment without a positive length makes the split impossible, so the empty
            // list is returned.
            double[] seg = new double[vs.Length - 1];
            for (int i = 0; i < seg.Length; i++)
            {
                seg[i] = JTU.Number(vs[i].length.Text);
                for (int j = 0; j < vs[i].JieTous.Count; j++)
                {
                    if ((i == 0 && j == 0) || vs[i].JieTous[j].LX != 1)
                        continue;
                    seg[i] += JTU.Number(vs[i].JieTous[j].length.Text);
                }
                if (seg[i] <= 0)
                    return list;
            }
            double total = seg.Sum();
            // A bar that already fits one stock length (total <= calcLen) is not split.
            if (total <= calcLen)
                return list;
            // With style "-" pieces do not overlap; a negative connectLen counts as 0.
            int lap = connectStyle == "-" ? 0 : Math.Max(0, connectLen);

            List<double[]> ranges = new List<double[]>();
            double start = 0;
            // Each range starts where the previous step ended and, unless it is the last, runs lap
            // further, so neighbours overlap by lap. For an inner split the piece with its lap is
            // at most limit; for an outer split the lap comes on top. Example: total 25000,
            // calcLen 9000, lap 500, inner: step 8500 gives [0,9000], [8500,17500], [17000,25000],
            // lengths 9000, 9000, 8000. Outer gives [0,9500], [9000,18500], [18000,25000].
            while (true)
            {
                // Only the first piece may use totalLen, and only when it lies between 0 and
                // calcLen.
                double limit = ranges.Count == 0 && totalLen > 0 && totalLen < calcLen ? totalLen : calcLen;
                double step = limit - (outerSplit ? 0 : lap);
                // A lap as long as the stock length would never advance, so nothing is split.
                if (step <= 0)
                    return list;
                double end = start + step;
                if (end >= total)
                {
                    ranges.Add(new[] { start, total });
                    break;
                }
                ranges.Add(new[] { start, Math.Min(total, end + lap) });
                start = end;
            }

            // The cut text is "front°" when both faces share the angle and "front°/back°"
            // otherwise. It is left out when every angle that would appear is 0.
            string cut = sameAngle ? frontAngle + "°" : frontAngle + "°/" + backAngle + "°";
            bool angled = frontAngle != 0 || (!sameAngle && backAngle != 0);
            for (int k = 0; k < ranges.Count; k++)
            {
                JTU piece = Piece(shape, seg, ranges[k][0], ranges[k][1], k == 0, k == ranges.Count - 1);
                Vertex[] pv = piece.shape.mVertexs;
                // Finish gives every vertex but the last a placeholder joint. The first vertex's
                // slot 0 is therefore replaced with the start lap, while the last vertex, which
                // has none, gets one appended.
                if (k > 0)
                    pv[0].JieTous[0] = new Joint(1, connectStyle, true) { CD = lap };
                if (k < ranges.Count - 1)
                    pv[pv.Length - 1].JieTous.Add(new Joint(1, connectStyle, true) { CD = lap });
                piece.shape.refreshTextPoint();
                // The reported length is the rounded range length, lap included.
                int len = (int)Math.Round(ranges[k][1] - ranges[k][0]);
                list.Add(new object[] { piece, (angled ? cut : "") + "+" + len, len });
            }
            return list;
        }

        /// <summary>
        /// 沿钢筋从from到to的一截；只有第一截保留起点弯钩与节头，只有最后一截保留终点的
        /// </summary>
        private static JTU Piece(JTU src, double[] seg, double from, double to, bool first, bool last)
        {
            SteelShape s = src.shape;
            Vertex[] vs = s.mVertexs;
            List<Vertex> outV = new List<Vertex>();
            List<string> texts = new List<string>();
            // acc is the running length at the start of segment i. Segments wholly outside
            // (from,to) are skipped, and touching ends count as outside.
            double acc = 0;
            for (int i = 0; i < seg.Length; i++)
            {
                double a = acc, b = acc + seg[i];
                acc = b;
                if (b <= from || a >= to)
                    continue;
                // t0 and t1 are the fractions of segment i covered by the range, clamped to 0..1.
                double t0 = Math.Max(0, (from - a) / seg[i]), t1 = Math.Min(1, (to - a) / seg[i]);
                // The first covered segment supplies the start point; each later one continues
                // from the previous end point.
                if (outV.Count == 0)
                    outV.Add(At(vs[i], vs[i + 1], t0));
                // The bulge is scaled by the covered fraction so the partial arc stays on the same
                // circle; for example, half of a bulge-20 arc gets 10.
                outV[outV.Count - 1].Bulge = (int)Math.Round(vs[i].Bulge * (t1 - t0));
                outV.Add(At(vs[i], vs[i + 1], t1));
                texts.Add(" " + Math.Round((t1 - t0) * seg[i]));
            }
            SteelShape p = CreateJtu.Finish(outV.ToArray(), texts.ToArray());
            p.LineType = s.LineType;
            p.LineWidth = s.LineWidth;
            if (first)
            {
                p.mStartType = s.mStartType;
                p.mSLineType = s.mSLineType;
                p.StartCD = s.StartCD;
                p.StartCDDraw = s.StartCDDraw;
                if (vs[0].JieTous.Count > 0 && vs[0].JieTous[0].LX == 1)
                    p.mVertexs[0].JieTous[0] = vs[0].JieTous[0].Clone();
            }
            if (last)
            {
                p.mEndType = s.mEndType;
                p.mELineType = s.mELineType;
                p.EndCD = s.EndCD;
                p.EndCDDraw = s.EndCDDraw;
                Vertex e = vs[vs.Length - 1];
                if (e.JieTous.Count > 0 && e.JieTous[0].LX == 1)
                    p.mVertexs[p.mVertexs.Length - 1].JieTous.Add(e.JieTous[0].Clone());
            }
            p.refreshTextPoint();
            JTU piece = new JTU(p);
            piece.Bianhao = src.Bianhao;
            piece.Shuoming = src.Shuoming;
            return piece;
        }

        /// <summary>
        /// 段v1-v2上比例t处的点(圆弧按圆心角)
        /// </summary>
        private static Vertex At(Vertex v1, Vertex v2, double t)
        {
            PointF p;
            // On a straight segment the point is found by linear interpolation. On an arc, v1 is
            // rotated about the arc centre by Bulge*4*t degrees, because Bulge is a quarter of the
            // central angle; t 0.5 on bulge 45 turns 90° of a 180° arc. The result is rounded to
            // whole units and has no bulge.
            if (v1.Bulge == 0)
                p = new PointF((float)(v1.X + (v2.X - v1.X) * t), (float)(v1.Y + (v2.Y - v1.Y) * t));
            else
                p = Tools.Rotate(new PointF(v1.X, v1.Y), Tools.ArcCenter(v1.X, v1.Y, v2.X, v2.Y, v1.Bulge), v1.Bulge * 4 * t * Math.PI / 180);
            return new Vertex((int)Math.Round(p.X), (int)Math.Round(p.Y), 0, null);
        }
    }
}
