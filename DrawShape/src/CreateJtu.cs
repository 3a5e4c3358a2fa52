/*
 * Builds cell-sized bar shapes from four kinds of input: a pair of end codes, a coordinate list, a
 * library template, or left and right end descriptions with lengths. Generated outlines go through
 * Polyline, which walks headings and turns and then scales the result. Every path ends in Finish,
 * which adds the length labels, a placeholder joint on each vertex but the last, and the bend
 * angles. Fill and SetEnd then write the caller's lengths, hook types, joints and end notes onto
 * the finished shape.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace DrawShape
{
    /// <summary>
    /// 由切号、坐标、图库图形或端部与长度生成单元格图形。
    /// 转角为顺时针正、度；图形按单元格大小(约190×45)绘制，段长按数值比例、不短于15
    /// </summary>
    public static class CreateJtu
    {
        /// <summary>
        /// MaxSegment is the longest drawn segment and the widest a generated shape may be;
        /// MinSegment is the shortest drawn segment.
        /// </summary>
        private const float MaxSegment = 150;
        private const float MinSegment = 15;
        private static readonly Regex numeric = new Regex(@"^[+-]?\d+(\.\d+)?$");

        /// <summary>
        /// 4位切号的两个2位端部代码：0平直，1/2/3为180°/135°/90°弯钩，11/12/13为反向弯钩，
        /// 18..179为按此角度弯起的端部斜段；其他代码没有图形(null)
        /// </summary>
        public static JTU CreateJTU_ZY_null(int startCode, int endCode)
        {
            sbyte st, et;
            int sLeg, eLeg;
            if (!EndCode(startCode, out st, out sLeg) || !EndCode(endCode, out et, out eLeg))
                return null;
            List<float> turns = new List<float>();
            float heading = 0;
            int count = 1;
            // A sloped start leg is drawn first at heading sLeg, and a turn of -sLeg brings the
            // main segment back to heading 0. A sloped end leg follows a turn of -eLeg. Example:
            // start 45, end 0 gives count 2, heading 45 and turns [-45].
            if (sLeg > 0)
            {
                heading = sLeg;
                turns.Add(-sLeg);
                count++;
            }
            if (eLeg > 0)
            {
                turns.Add(-eLeg);
                count++;
            }
            string[] texts = Enumerable.Range(1, count).Select(i => "L" + i).ToArray();
            // Legs get value 300 and the main segment 1000, so Polyline draws each leg at 45 units
            // and the main segment at 150.
            float[] values = Enumerable.Range(0, count).Select(i => (i == 0 && sLeg > 0) || (i == count - 1 && eLeg > 0) ? 300f : 1000f).ToArray();
            SteelShape s = Polyline(texts, values, heading, turns.ToArray());
            s.mStartType = st;
            s.mEndType = et;
            return new JTU(s);
        }

        /// <summary>
        /// Splits one end code into a hook type or a leg angle. Codes 1..3 give hook types 1..3,
        /// 11..13 give -1..-3, 18..179 give a leg angle, and 0 gives neither. Codes 4..10, 14..17,
        /// 180 and up, and negatives return false, which makes CreateJTU_ZY_null return null.
        /// </summary>
        private static bool EndCode(int code, out sbyte type, out int leg)
        {
            type = 0;
            leg = 0;
            if (code == 0)
                return true;
            if (code >= 1 && code <= 3)
                type = (sbyte)code;
            else if (code >= 11 && code <= 13)
                type = (sbyte)-(code - 10);
            else if (code >= 18 && code < 180)
                leg = code;
            else
                return false;
            return true;
        }

        /// <summary>
        /// 按坐标(ZB为x,y对，y向上)与各点凸度(HD，tan(圆心角/4))生成；CD为各段长度，JT见CreateFromJTK；
        /// dotted为1时画虚线
        /// </summary>
        public static JTU CreateJtu_point(string[] CD, float[] ZB, string[] JT, float[] HD, bool flag, object extra, float dotted)
        {
            // Each vertex needs an x,y pair, so fewer than four coordinates give null. An odd
            // trailing value is ignored.
            int n = ZB.Length / 2;
            if (n < 2)
                return null;
            float minX = float.MaxValue, maxX = float.MinValue, minY = float.MaxValue, maxY = float.MinValue;
            for (int i = 0; i < n; i++)
            {
                minX = Math.Min(minX, ZB[i * 2]);
                maxX = Math.Max(maxX, ZB[i * 2]);
                minY = Math.Min(minY, ZB[i * 2 + 1]);
                maxY = Math.Max(maxY, ZB[i * 2 + 1]);
            }
            float w = maxX - minX, h = maxY - minY;
            // The scale keeps the width at most 150 and the height at most 40, and it may enlarge.
            // When all points coincide both limits stay MaxValue, so 1 is used. Example:
            // (0,0),(3000,0),(3000,1000) gives scale min(0.05,0.04)=0.04 and vertices
            // (10,50),(130,50),(130,10).
            float scale = Math.Min(w > 0 ? MaxSegment / w : float.MaxValue, h > 0 ? 40 / h : float.MaxValue);
            if (scale == float.MaxValue)
                scale = 1;
            Vertex[] vs = new Vertex[n];
            for (int i = 0; i < n; i++)
            {
                vs[i] = new Vertex((int)Math.Round(10 + (ZB[i * 2] - minX) * scale), (int)Math.Round(10 + (maxY - ZB[i * 2 + 1]) * scale), 0, null);
                //y翻转后圆弧方向相反
                if (HD != null && i < HD.Length && i < n - 1)
                    vs[i].Bulge = -(int)Math.Round(Math.Atan(HD[i]) * 180 / Math.PI);
            }
            SteelShape s = Finish(vs, Enumerable.Range(1, n - 1).Select(i => "L" + i).ToArray());
            if (dotted == 1f)
                s.LineType = DashStyle.Dash;
            JTU jtu = new JTU(s);
            Fill(jtu, CD, JT, null);
            return jtu;
        }

        /// <summary>
        /// 用长度(CD)、节头(JT)与端部文字(WZ)填写图库图形(单元格字节或JTU，原图形不变)。
        /// JT比段数多1时首末项为起终点(弯钩角度或节头)，其余依次为中间弯折点的角度；
        /// WZ[0]、WZ[1]为起点、终点端部标注
        /// </summary>
        public static JTU CreateFromJTK(object template, string[] CD, string[] JT, string[] WZ)
        {
            // A JTU template is copied through a byte round trip so the library shape stays
            // unchanged. Anything else is read as cell data into a 190×45 rectangle.
            JTU jtu = template is JTU ? ((JTU)template).Copy() : JTU.ReadData(template, 0, 0, 190, 45, 1f);
            Fill(jtu, CD, JT, WZ);
            return jtu;
        }

        /// <summary>
        /// 由左端(ZD)、右端(YD)与长度生成。端部[0]为弯钩角度文字或弯起角度，其后为端部斜段长度；
        /// 中间弯折点的角度取自JT(缺省向上转90°)
        /// </summary>
        public static JTU CreateJtu_ZY(string[] ZD, string[] YD, string[] CD, string[] JT, string[] WZ)
        {
            List<string> texts = new List<string>();
            List<float> turns = new List<float>();
            float heading;
            float zAngle = LegAngle(ZD), yAngle = LegAngle(YD);
            // An end array holds the angle in [0] and leg lengths after it, so its leg count is
            // Length-1.
            int zLegs = ZD != null ? ZD.Length - 1 : 0;
            int yLegs = YD != null ? YD.Length - 1 : 0;
            //左端斜段由外向内，每段转回zAngle，最后进入主段
            heading = zLegs * zAngle;
            for (int i = 1; i <= zLegs; i++)
            {
                texts.Add(ZD[i]);
                turns.Add(-zAngle);
            }
            // When JT has one more entry than CD, its first and last entries describe the ends and
            // only the middle ones are bend angles. An entry that is not a plain signed number,
            // including one with a degree sign, gives a turn of -90.
            int inner = CD.Length - 1;
            string[] innerJT = JT != null && JT.Length == CD.Length + 1 ? JT.Skip(1).Take(inner).ToArray() : JT;
            for (int i = 0; i < CD.Length; i++)
            {
                texts.Add(CD[i]);
                if (i < inner)
                {
                    string a = innerJT != null && i < innerJT.Length ? innerJT[i] : null;
                    turns.Add(a != null && numeric.IsMatch(a.Trim()) ? float.Parse(a.Trim(), CultureInfo.InvariantCulture) : -90);
                }
            }
            // Each right leg is preceded by a turn of -yAngle, so right leg k points at -k*yAngle.
            for (int i = 1; i <= yLegs; i++)
            {
                turns.Add(-yAngle);
                texts.Add(YD[i]);
            }
            // The outline is built with placeholder labels L1, L2… and scaled by the numeric start
            // of each text; SetCD then writes the real texts in the same order.
            SteelShape s = Polyline(texts.Select((t, i) => "L" + (i + 1)).ToArray(), texts.Select(t => (float)JTU.Number(t)).ToArray(), heading, turns.ToArray());
            JTU jtu = new JTU(s);
            jtu.SetCD(texts.ToArray());
            // An end given as a single element has no legs, so that element is used as hook or
            // joint text.
            if (zLegs == 0 && ZD != null && ZD.Length == 1)
                SetEnd(s, ZD[0], true);
            if (yLegs == 0 && YD != null && YD.Length == 1)
                SetEnd(s, YD[0], false);
            // End entries in JT are applied after those from ZD and YD, so they take their place.
            if (JT != null && JT.Length == CD.Length + 1)
            {
                SetEnd(s, JT[0], true);
                SetEnd(s, JT[JT.Length - 1], false);
            }
            Fill(jtu, null, null, WZ);
            return jtu;
        }

        private static float LegAngle(string[] end)
        {
            // An end with no legs has angle 0, and a non-numeric angle text defaults to 90. The
            // sign is dropped because the caller fixes the turn direction.
            if (end == null || end.Length < 2)
                return 0;
            string a = (end[0] ?? "").Replace("°", "").Trim();
            return numeric.IsMatch(a) ? Math.Abs(float.Parse(a, CultureInfo.InvariantCulture)) : 90;
        }

        /// <summary>
        /// 填写长度、节头与端部标注
        /// </summary>
        private static void Fill(JTU jtu, string[] CD, string[] JT, string[] WZ)
        {
            SteelShape s = jtu.shape;
            Vertex[] vs = s.mVertexs;
            if (vs.Length < 2)
                return;
            if (CD != null)
                jtu.SetCD(CD);
            if (JT != null)
            {
                int segs = vs.Length - 1;
                int first = 1;
                // A JT with segs+1 entries carries the ends at [0] and [segs], and interior vertex
                // i reads JT[i]. Any other length lists interior angles only, and vertex i reads
                // JT[i-1]. Entries that are missing or not numbers leave that angle as it is.
                if (JT.Length == segs + 1)
                {
                    SetEnd(s, JT[0], true);
                    SetEnd(s, JT[segs], false);
                }
                else
                    first = 0;
                for (int i = 1; i < segs; i++)
                {
                    int k = i - 1 + first;
                    string a = k < JT.Length && JT[k] != null ? JT[k].Replace("°", "").Trim() : "";
                    if (!numeric.IsMatch(a))
                        continue;
                    int v = (int)Math.Round(Math.Abs(float.Parse(a, CultureInfo.InvariantCulture)));
                    // Only the magnitude comes from the text; the sign computed from the geometry
                    // is kept. AngState 1 marks the angle as shown.
                    vs[i].Angle = vs[i].Angle < 0 ? -v : v;
                    vs[i].AngState = 1;
                }
            }
            if (WZ != null)
            {
                if (WZ.Length > 0 && !string.IsNullOrEmpty(WZ[0]))
                {
                    s.StartCD = WZ[0];
                    s.StartCDDraw = true;
                }
                if (WZ.Length > 1 && !string.IsNullOrEmpty(WZ[1]))
                {
                    s.EndCD = WZ[1];
                    s.EndCDDraw = true;
                }
            }
            s.refreshTextPoint();
        }

        /// <summary>
        /// 端部文字：弯钩角度(“-90”“135°”“R\n-90”等)设弯钩，其他文字设端部节头
        /// </summary>
        private static void SetEnd(SteelShape s, string text, bool start)
        {
            if (string.IsNullOrEmpty(text))
                return;
            string cd = "";
            // Hook text is parsed by getDuanbuType. If nothing is found, "+90", "+135" and "+180"
            // map to the reversed hooks -3, -2 and -1, which match end codes 13, 12 and 11.
            sbyte type = SteelShape.getDuanbuType(text, ref cd);
            if (type == 0)
            {
                string a = text.Replace("°", "").Trim();
                if (a == "+90") type = -3;
                else if (a == "+135") type = -2;
                else if (a == "+180") type = -1;
            }
            Vertex v = start ? s.mVertexs[0] : s.mVertexs[s.mVertexs.Length - 1];
            if (type != 0)
            {
                cd = cd.TrimEnd('\n');
                if (start)
                {
                    s.mStartType = type;
                    // When no note was parsed, the default end name for the hook type is used.
                    s.StartCD = cd != "" ? cd : JTU.StartName(type);
                }
                else
                {
                    s.mEndType = type;
                    s.EndCD = cd != "" ? cd : JTU.EndName(type);
                }
                return;
            }
            // A bare number that is not a hook angle sets nothing.
            if (numeric.IsMatch(text.Replace("°", "").Trim()))
                return;
            // Any other text becomes the end joint, replacing slot 0 or creating it on the last
            // vertex. Types 2, 14, 3 and 15 are kept but not drawn.
            Joint j = new Joint(text);
            if (j.Type == "2" || j.Type == "14" || j.Type == "3" || j.Type == "15")
                j.IsDraw = false;
            if (v.JieTous.Count > 0)
                v.JieTous[0] = j;
            else
                v.JieTous.Add(j);
        }

        /// <summary>
        /// 从heading方向出发、在各点转turns度的折线，段长按values比例
        /// </summary>
        internal static SteelShape Polyline(string[] texts, float[] values, float heading, float[] turns)
        {
            // Each segment is drawn at value/max of 150 units with a floor of 15; when no value is
            // positive every segment is 60. Turns apply after their segment, so turns[i] sets the
            // heading of segment i+1. Because y points down, a positive turn is clockwise on
            // screen.
            float max = values.Length > 0 ? values.Max() : 0;
            List<PointF> pts = new List<PointF> { new PointF(0, 0) };
            for (int i = 0; i < texts.Length; i++)
            {
                float len = max > 0 ? Math.Max(MinSegment, values[i] / max * MaxSegment) : 60;
                double a = heading * Math.PI / 180;
                PointF p = pts[pts.Count - 1];
                pts.Add(new PointF(p.X + (float)(Math.Cos(a) * len), p.Y + (float)(Math.Sin(a) * len)));
                if (i < turns.Length)
                    heading += turns[i];
            }
            float minX = pts.Min(p => p.X), minY = pts.Min(p => p.Y);
            float w = pts.Max(p => p.X) - minX, h = pts.Max(p => p.Y) - minY;
            //宽不超过150，高不超过60
            float scale = Math.Min(1, Math.Min(w > 0 ? MaxSegment / w : 1, h > 0 ? 60 / h : 1));
            Vertex[] vs = pts.Select(p => new Vertex((int)Math.Round(10 + (p.X - minX) * scale), (int)Math.Round(20 + (p.Y - minY) * scale), 0, null)).ToArray();
            return Finish(vs, texts);
        }

        /// <summary>
        /// 标注、占位节头与转角
        /// </summary>
        internal static SteelShape Finish(Vertex[] vs, string[] texts)
        {
            // Every vertex gets a label, empty once texts runs out. Every vertex but the last gets
            // a default joint in slot 0, which Compute and SetEnd later overwrite.
            for (int i = 0; i < vs.Length; i++)
            {
                string t = i < texts.Length ? texts[i] : "";
                vs[i].length = new TextLable(t, new PointF(), 0, 2, null, new PointF(), true, true);
                if (i < vs.Length - 1)
                    vs[i].JieTous.Add(new Joint());
            }
            SteelShape s = new SteelShape(vs, 0, 0);
            // Angles are read from the constructed shape, so they are filled in afterwards and
            // only for interior vertices.
            for (int i = 1; i < vs.Length - 1; i++)
                vs[i].Angle = s.GetAngle(i);
            s.refreshTextPoint();
            return s;
        }
    }
}
