/*
 * Exercises the steel-shape drawing model through SteelShape's public surface. It round-trips a
 * shape through FStream, renders it with a DrawContext onto a 200×80 bitmap, reads and moves its
 * grips, mirrors it, and edits its labels. Most tests start from Sample, a three-vertex shape
 * whose second segment is an arc. Label edits need a render first, because SetTextMark and
 * SetTextMarks are handed TextMarks that only the drawing registers in dc.TextMarks. The display
 * unit is static state set through JTU.SetDW, so the constructor puts it back to mm before every
 * test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using DrawShape;
using Grand;
using Xunit;

namespace Etable.Tests
{
    /// <summary>
    /// Sharing the collection name with JtuTests keeps xUnit from running the two classes in
    /// parallel, since both change the static display unit.
    /// </summary>
    [Collection("DrawShape")]
    public class DrawShapeTests
    {
        // the labels are in mm unless a test sets another unit; other tests may have left one
        public DrawShapeTests()
        {
            JTU.SetDW("mm", 1);
        }

        /// <summary>
        /// Builds a vertex with no extra data and gives it a length label; the rendered marks later
        /// show these texts without their leading space.
        /// </summary>
        private static Vertex V(int x, int y, int bulge, string text)
        {
            Vertex v = new Vertex(x, y, bulge, null);
            v.length = new TextLable(text, new PointF(), 0, 2, null, new PointF(), true, true);
            return v;
        }

        // 直线段(带一个拆段节头)接一段圆弧，起点90°弯钩，终点节头
        private static SteelShape Sample()
        {
            Vertex v0 = V(20, 40, 0, " 3000");
            // The default Joint is added first, so the split joint sits at index 1; that is why
            // its mark is Tuple(2, 0, 1) and the round trip reads JieTous[1].
            v0.JieTous.Add(new Joint());
            Joint split = new Joint(1, "A", true) { Diameter = 12, CD = 300 };
            split.length = new TextLable(" 1000", new PointF(), 0, 2, null, new PointF(), true, true);
            v0.JieTous.Add(split);
            // Bulge 20 on v1 makes the v1–v2 segment the arc, and the grip test expects exactly
            // one Tuple-signed grip, its control point.
            Vertex v1 = V(100, 40, 20, " 1500");
            Vertex v2 = V(160, 40, 0, "");
            v2.JieTous.Add(new Joint(1, "U", true));
            // The last two arguments become mStartType and mEndType, as the load test's check of
            // mStartType == 3 shows.
            return new SteelShape(new[] { v0, v1, v2 }, 3, 0);
        }

        /// <summary>
        /// The Graphics is disposed before returning, so callers may only read the marks and Extent
        /// left in dc; the bitmap belongs to the caller to dispose.
        /// </summary>
        private static Bitmap Render(SteelShape s, out DrawContext dc)
        {
            Bitmap bmp = new Bitmap(200, 80);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                dc = new DrawContext(g);
                s.Draw(dc, null, true, true);
            }
            return bmp;
        }

        [Fact]
        public void SavedShapeLoadsWithItsVerticesJointsAndTexts()
        {
            SteelShape s = Sample();
            FStream w = new FStream();
            s.Save(w);

            FStream r = new FStream(w.ToArray());
            SteelShape back = new SteelShape();
            Assert.True(back.Load(r, 8));

            // Vertices are compared as (X, Y, Bulge) tuples, so the arc's bulge of 20 must survive
            // the round trip too.
            Assert.Equal(s.mVertexs.Select(v => (v.X, v.Y, v.Bulge)), back.mVertexs.Select(v => (v.X, v.Y, v.Bulge)));
            Assert.Equal(new[] { " 3000", " 1500", "" }, back.mVertexs.Select(v => v.length.Text));
            Assert.Equal((sbyte)3, back.mStartType);
            Joint j = back.mVertexs[0].JieTous[1];
            Assert.Equal(("A", 1, 12, 300, " 1000"), (j.Type, j.LX, j.Diameter, j.CD, j.length.Text));
            Assert.Equal("U", back.mVertexs[2].JieTous[0].Type);
        }

        [Fact]
        public void DrawingPutsInkInsideTheShapeAndRegistersItsTexts()
        {
            SteelShape s = Sample();
            DrawContext dc;
            using (Bitmap bmp = Render(s, out dc))
            {
                // 顶点范围外扩：弯钩、圆弧与文字都在其内
                Rectangle near = Rectangle.FromLTRB(5, 10, 175, 75);
                int inside = 0, outside = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        Color c = bmp.GetPixel(x, y);
                        // A pixel counts as background when all three channels are above 200, so
                        // faint antialiased edges are ignored and only darker ink is counted.
                        if (c.R > 200 && c.G > 200 && c.B > 200) continue;
                        if (near.Contains(x, y)) inside++; else outside++;
                    }
                // The floor of 100 ink pixels keeps a blank drawing from passing the zero-outside
                // check.
                Assert.True(inside > 100);
                Assert.Equal(0, outside);
            }
            // 两个长度、一个拆段长度、起点弯钩文字与两个节头标题都可点击
            Assert.Contains(dc.TextMarks, m => m.Text == "3000" && Equals(m.Mark, Tuple.Create(1, 0)));
            Assert.Contains(dc.TextMarks, m => m.Text == "1000" && Equals(m.Mark, Tuple.Create(1, 1)));
            Assert.Contains(dc.TextMarks, m => m.Text == "1500" && Equals(m.Mark, Tuple.Create(1, 2)));
            Assert.Contains(dc.TextMarks, m => m.Text == "R" && Equals(m.Mark, Tuple.Create(4, 0)));
            // Joint titles carry a three-item mark; this same (2, 0, 1) tuple is what the dash
            // test passes to delSelectedJoint.
            Assert.Contains(dc.TextMarks, m => m.Text == "12A300" && Equals(m.Mark, Tuple.Create(2, 0, 1)));
            // 标注文字在圆弧中点上方
            TextMark arcLabel = dc.TextMarks.First(m => m.Text == "1500");
            // With y growing downward, a point 5 pixels above the label's anchor falls in its box
            // and a point 5 pixels below does not.
            Assert.True(arcLabel.Contains(new PointF(arcLabel.Point.X, arcLabel.Point.Y - 5)));
            Assert.False(arcLabel.Contains(new PointF(arcLabel.Point.X, arcLabel.Point.Y + 5)));
        }

        [Fact]
        public void GripsFollowVerticesAndMovingOneMovesThatVertex()
        {
            SteelShape s = Sample();
            List<Grip> grips = new List<Grip>();
            s.GetGrip(grips);
            // Vertex grips are signed with their int index, the arc control grip with a
            // Tuple<int,int>, and the two ends with the strings "start" and "end".
            Assert.Equal(new object[] { 0, 1, 2 }, grips.Where(g => g.Sign is int).Select(g => g.Sign));
            Assert.Single(grips, g => g.Sign is Tuple<int, int>);
            Assert.Equal(new object[] { "start", "end" }, grips.Where(g => g.Sign is string).Select(g => g.Sign));

            Grip g1 = grips.First(g => Equals(g.Sign, 1));
            Assert.Equal(new PointF(100, 40), g1.Position);
            // MoveGrip takes an offset rather than a target: (100, 40) moved by (5, -7) lands at
            // (105, 33), and vertex 0 stays put.
            s.MoveGrip(g1, 5, -7);
            Assert.Equal((105, 33), (s.mVertexs[1].X, s.mVertexs[1].Y));
            Assert.Equal((20, 40), (s.mVertexs[0].X, s.mVertexs[0].Y));

            // 拖动圆弧控制点：离弦中点为半弦长时成半圆(Bulge 45)
            SteelShape arc = new SteelShape(new[] { V(0, 0, 10, ""), V(50, 0, 0, "") }, 0, 0);
            grips.Clear();
            arc.GetGrip(grips);
            Grip mid = grips.First(g => g.Sign is Tuple<int, int>);
            // The offset is taken from the grip's current position, so the control point ends at
            // (25, -25). That is 25 from the chord midpoint (25, 0), half of the 50-unit chord,
            // and the bulge magnitude must become 45 whatever its sign.
            arc.MoveGrip(mid, 25 - mid.Position.X, -25 - mid.Position.Y);
            Assert.Equal(45, Math.Abs(arc.mVertexs[0].Bulge));
            Assert.True(Math.Abs(mid.MidPoint.X - 25) < 0.5 && Math.Abs(mid.MidPoint.Y + 25) < 0.5);

            // 拖动第二个顶点：重算它与下一个顶点的角度，首点不变
            SteelShape zig = new SteelShape(new[] { V(0, 0, 0, ""), V(50, 0, 0, ""), V(50, 50, 0, ""), V(100, 50, 0, "") }, 0, 0);
            grips.Clear();
            zig.GetGrip(grips);
            // Vertex 1 moves from (50, 0) to (50, -50). The stored angles of vertices 1 and 2 must
            // then equal what GetAngle computes, while vertex 0 keeps 0.
            zig.MoveGrip(grips.First(g => Equals(g.Sign, 1)), 0, -50);
            Assert.Equal((0, zig.GetAngle(1), zig.GetAngle(2)), (zig.mVertexs[0].Angle, zig.mVertexs[1].Angle, zig.mVertexs[2].Angle));
        }

        [Fact]
        public void MirrorKeepsTheHookOnTheMirroredSide()
        {
            SteelShape s = new SteelShape(new[] { V(20, 40, 0, " 3000"), V(120, 40, 0, "") }, 3, 1);
            // 弯钩与文字都在钢筋(y=40)上方
            float Bottom(SteelShape shape)
            {
                DrawContext dc;
                Render(shape, out dc).Dispose();
                return dc.Extent.Bottom;
            }
            // An Extent bottom under 44 means nothing is drawn more than about 4 units below the
            // bar line at y = 40.
            Assert.True(Bottom(s) < 44);
            // The matrix maps x to 140 - x, a mirror about x = 70: the vertices at 20 and 120 swap
            // places, and both end types change sign.
            s.Transform(new Matrix(-1, 0, 0, 1, 140, 0));
            Assert.Equal((sbyte)-3, s.mStartType);
            Assert.Equal((sbyte)-1, s.mEndType);
            Assert.Equal((120, 20), (s.mVertexs[0].X, s.mVertexs[1].X));
            Assert.True(Bottom(s) < 44);
        }

        [Fact]
        public void NewLengthOnALabelChangesThatSegmentOnly()
        {
            SteelShape s = Sample();
            DrawContext dc;
            // Rendering fills TextMarks, and each mark's tuple is what SetTextMark uses to find
            // the segment it edits.
            Render(s, out dc).Dispose();
            TextMark second = dc.TextMarks.First(m => Equals(m.Mark, Tuple.Create(1, 2)));
            second.Text = "2400";
            s.SetTextMark(second);
            // DisplayText shows the label without the leading space Sample gave it.
            Assert.Equal(new[] { "3000", "2400" }, s.mVertexs.Take(2).Select(v => v.length.DisplayText));
            Assert.Equal("1000", s.mVertexs[0].JieTous[1].length.DisplayText);

            // “+”把一段拆成带节头的几段
            TextMark first = dc.TextMarks.First(m => Equals(m.Mark, Tuple.Create(1, 0)));
            first.Text = "1000+2000";
            // "B" is the joint type given to the joint the "+" split creates, which the last
            // JieTous entry then shows.
            s.SetTextMarks(first, "B");
            Render(s, out dc).Dispose();
            Assert.Equal("B", s.mVertexs[0].JieTous.Last().Type);
            // After the re-render there are four kind-1 length marks where there were three, still
            // ending with the arc's 2400.
            Assert.Equal(new[] { "1000", "1000", "2000", "2400" }, dc.TextMarks.Where(m => m.Mark is Tuple<int, int> t && t.Item1 == 1).Select(m => m.Text));

            // 首段长度后接节头代号：长度留下；角度标注不是数字时角度不变
            first = dc.TextMarks.First(m => Equals(m.Mark, Tuple.Create(1, 0)));
            first.Text = "2500A";
            s.SetTextMark(first);
            Assert.Equal("2500A", s.mVertexs[0].length.DisplayText);

            // The angle is set to a known 90 first, so that a value left unchanged can be told
            // apart from a reset.
            s.mVertexs[1].Angle = 90;
            s.SetTextMark(new TextMark("abc°", new PointF(), 0, 0, 9, Color.Black, Tuple.Create(3, 1)));
            Assert.Equal(90, s.mVertexs[1].Angle);
        }

        [Fact]
        public void DashAlongTheBarDrawsAfterItsSplitIsDeleted()
        {
            SteelShape s = Sample();
            // Dash mode is switched on before the split joint is deleted by its (2, 0, 1) mark;
            // drawing must still succeed with mDashLine left at 1.
            s.ToggleDashMode(true);
            s.delSelectedJoint(Tuple.Create(2, 0, 1));
            DrawContext dc;
            Render(s, out dc).Dispose();
            Assert.Equal((byte)1, s.mDashLine);
        }
    }
}
