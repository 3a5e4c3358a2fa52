/*
 * Models a bent bar as an array of Vertex points, each with an optional arc bulge, a JieTous list
 * of Joint entries and a length label, plus signed hook types and optional labels at both ends.
 * Draw rebuilds a GraphicsPath from the vertices through BuildPath and strokes it, including a
 * separately dashed first or last segment and a white dotted overlay. When asked, it also draws
 * vertex angles, then calls refreshTextPoint to recompute label positions and numbers before
 * DrawLabel and DrawJoints paint them. Drawn texts register TextMark objects whose tuple marks,
 * (1, n) for lengths, (3, i) for angles, (4, 0 or 1) for end labels and (2, i, j) for joints, let
 * SetTextMark, SetShowDb, Drag and the joint methods find the item being edited. Editing methods
 * change mVertexs in place, and Save and Load write and read the same field order through FStream,
 * with Load branching on the file version and on a sub-version that Save writes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Drawing.Drawing2D;
using Grand;
using Tools = GeometryHelper.Tools;

namespace DrawShape
{
    /// <summary>
    /// Implements IShape over a mutable vertex array. Geometry, end hooks, joints and labels are
    /// all held in public fields, so any caller can change them between draws. Stored angles and
    /// label positions are updated by the editing methods and by refreshTextPoint, not computed on
    /// each read.
    /// </summary>
    public class SteelShape:IShape 
    {
        private int _linewidth;
        private DashStyle _LineType;
        private int _fontsize;
        /// <summary>
        /// Text shown beside the first segment. BuildPath fills in a default from the start hook
        /// type when this is empty, and SetTextMark replaces it only when the new text contains
        /// "D".
        /// </summary>
        public string StartCD;
        public string EndCD;
        /// <summary>
        /// Toggled by SetShowDb. When true, the start label is drawn in blue even when Draw is
        /// called with isDraw false; when false, it appears only in gray and only while isDraw is
        /// set.
        /// </summary>
        public bool StartCDDraw;
        public bool EndCDDraw;
        /// <summary>
        /// Bit 0 switches both outline pens to red in Draw. The whole value is also passed to the
        /// drawing context through SetMark before the outline is drawn.
        /// </summary>
        private int _Status;
        /// <summary>
        /// Signed hook type at the first vertex. Magnitude 1, 2 or 3 selects Tools.AddRayEnd,
        /// AddSquareEnd or AddRoundEnd in BuildPath, 0 means no hook, and the sign is passed to the
        /// helper to pick the side. Transform negates it on mirroring.
        /// </summary>
        public sbyte mStartType;
        public sbyte mEndType;
        /// <summary>
        /// Either 0 or 7 through ToggleStartLine. At 7, Draw strokes the first path segment on its
        /// own with a dashed pen and leaves it out of the main outline. Save folds it into the
        /// stored start type.
        /// </summary>
        public byte mSLineType;
        public byte mELineType;
        /// <summary>
        /// Ordered bar points. Each vertex's Bulge describes the segment to the next vertex, and
        /// its length label belongs to that segment, so the last vertex carries geometry and an end
        /// joint but no segment of its own. Null after the parameterless constructor.
        /// </summary>
        public Vertex[] mVertexs;
        public string GjType;
        public string GjVersion;
        /// <summary>
        /// Shared by every SteelShape instance. Draw disposes and recreates it whenever the drawing
        /// instance's FontSize differs from its current size, so the size follows whichever shape
        /// was drawn last.
        /// </summary>
        private static Font font = new Font("宋体", 9);
        /// <summary>
        /// Matches text whose first character is an ASCII letter or a space. Labels that match, or
        /// that contain an ASCII or full-width plus sign, are treated as user text and are not
        /// renumbered as L1, L2 and so on.
        /// </summary>
        private static Regex reg = new Regex("^[a-zA-Z ]");
        /// <summary>
        /// Dotted overlay mode: 0 none, 1 walks forward from the first vertex, 2 walks backward
        /// from the last. Set by ToggleDashMode and persisted by Save when the sub-version is above
        /// 3.
        /// </summary>
        public byte mDashLine;
        public int Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        public DashStyle LineType
        {
            get
            {
                return _LineType;
            }
            set
            {
                _LineType = value;
            }
        }
        public int LineWidth
        {
            get
            {
                return _linewidth;
            }
            set
            {
                _linewidth = value;
            }
        }
        public int FontSize
        {
            get
            {
                return _fontsize;
            }
            set
            {
                _fontsize = value;
            }
        }

        /// <summary>
        /// Leaves mVertexs null, so the shape cannot be drawn, cloned or saved until vertices are
        /// assigned or Load succeeds.
        /// </summary>
        public SteelShape()
        {
            _linewidth = 2;
            _LineType=DashStyle.Solid;
            _fontsize = 9;

            StartCD = "";
            EndCD = "";
            StartCDDraw = false;
            EndCDDraw = false;
            mStartType = 0;
            mEndType = 0;
            mSLineType = 0;
            mELineType = 0;
            mVertexs = null;

            GjType = "";
            GjVersion = "";
            mDashLine = 0;
        }

        /// <summary>
        /// Keeps the given array itself in mVertexs rather than a copy, so later edits through this
        /// shape also change the caller's array. The hook types are taken as given, while both
        /// line-type flags start at 0.
        /// </summary>
        public SteelShape(Vertex[] vs, sbyte st, sbyte et)
        {
            _linewidth = 2;
            _LineType = DashStyle.Solid;
            _fontsize = 9;
            StartCD = "";
            EndCD = "";
            StartCDDraw = false;
            EndCDDraw = false;
            mStartType = 0;
            mEndType = 0;
            mSLineType = 0;
            mELineType = 0;
            mVertexs = null;

            GjType = "";
            GjVersion = "";
            mDashLine = 0;

            mVertexs = vs;
            mStartType = st;
            mEndType = et;

            FontSize = 9;
        }

        /// <summary>
        /// Builds a new shape and copies the drawing and hook settings, cloning each Vertex through
        /// Vertex.Clone so the copy's vertices can be edited without touching this shape's array.
        /// mVertexs must be non-null here. GjType and GjVersion keep the constructor's empty
        /// values.
        /// </summary>
        public IShape Clone()
        {
            SteelShape ss = new SteelShape();
            ss.mStartType = mStartType;
            ss.mEndType = mEndType;
            ss.StartCD = StartCD;
            ss.EndCD = EndCD;
            ss.StartCDDraw = StartCDDraw;
            ss.EndCDDraw = EndCDDraw;
            ss.mVertexs = mVertexs.Select(v => v.Clone()).ToArray();
            ss.LineWidth = LineWidth;
            ss.LineType = LineType;
            ss.FontSize = FontSize;
            ss.Status = Status;
            ss.mSLineType = mSLineType;
            ss.mELineType = mELineType;
            ss.mDashLine = mDashLine;
            return ss;
        }

        public void Draw(DrawContext g, object mark, bool isDraw, bool drawWZ)
        {
            // A bar needs at least one segment. With fewer than two vertices nothing is drawn and
            // no TextMark is registered.
            if (mVertexs == null || mVertexs.Length < 2)
                return;

            // The last vertex may carry only a single end joint at index 0. A non-joint
            // placeholder (LX other than 1) left there is dropped before drawing, so label and
            // joint loops never see it.
            if (mVertexs[mVertexs.Length - 1].JieTous.Count > 0)
            {
                if (!(mVertexs[mVertexs.Length - 1].JieTous[0].LX == 1))
                    mVertexs[mVertexs.Length - 1].JieTous.RemoveAt(0);
            }

            // Three pens are used: the main outline pen, a pen for the separately drawn first and
            // last segments, and a white dotted pen drawn over the outline for the dash mode.
            Pen pen = new Pen(Color.FromArgb(0, 0, 160), LineWidth);
            Pen endLinePen = new Pen(Color.FromArgb(0, 0, 160),LineWidth);
            Pen dashPen = new Pen(Color.White, LineWidth);
            dashPen.DashStyle = DashStyle.Dot;
            dashPen.DashPattern=new float[]{1.5f, 1.5f };
            // Print mode turns the normal blue to black. The selection check that follows runs
            // afterwards, so a selected shape is still red when printing.
            if (Tools.global_print)
            {
                pen.Color = Color.Black;
                endLinePen.Color = Color.Black;
            }
            // The shape's own dash style applies to both outline pens. The end segment pen's style
            // is replaced again below when a line type of 7 is active.
            pen.DashStyle = LineType;
            endLinePen.DashStyle = LineType;
            if ((Status & 1) == 1)
            {
                pen.Color = Color.Red;
                endLinePen.Color = Color.Red;
            }

            //如果字号变了，就修改文字字体
            if (font.Size != FontSize)
            {
                font.Dispose();
                font = new Font("宋体", FontSize);
            }

            // Angle marks are drawn before the outline, so the outline strokes paint over any arc
            // or guide line that crosses it.
            if (drawWZ)
            {
                DrawAngles(g, isDraw);
            }

            g.SetMark(Status);
            // The path is built from the vertices on every draw. BuildPath can also fill in
            // default end labels (StartCD and EndCD) as a side effect.
            using (GraphicsPath basePath = BuildPath(g))
            {
                GraphicsPath path = basePath;
                // Smoothing is switched on only by the global flag but is switched off
                // unconditionally after the outline and overlay are drawn.
                if (Tools.global_smoothing)
                    g.Smoothing(true);

                // Copies of the point and type arrays are taken so that the first or last point
                // can be removed and a new path built from what remains.
                PointF[] points = path.PathPoints;
                byte[] types = path.PathTypes;
                    
                //起始位置单独处理
                if (mSLineType == 7)
                {
                    GraphicsPath otherPath = new GraphicsPath();
                    // The first two path points form the first drawn segment. With a start hook,
                    // this is the hook's first segment, not the segment between the first two
                    // vertices.
                    otherPath.AddLine(path.PathPoints[0], path.PathPoints[1]);
                    endLinePen.DashStyle = DashStyle.Dash;
                    endLinePen.DashPattern = new float[] { 2, 1 };
                    g.DrawPath(endLinePen, otherPath);

                    // Dropping point 0 and its type makes the main outline begin at the second
                    // point, so the dashed first segment is not drawn twice.
                    var clrPoints = points.ToList();
                    clrPoints.RemoveAt(0);
                    points = clrPoints.ToArray();
                    var gTypes = types.ToList();
                    gTypes.RemoveAt(0);
                    types = gTypes.ToArray();
                    path = new GraphicsPath(points, types);
                }
                // Same handling for the end. Because the path has already been rebuilt without the
                // start point, both flags together remove one point from each end.
                if (mELineType == 7)
                {
                    GraphicsPath otherPath = new GraphicsPath();
                    // The last two path points form the last drawn segment. With an end hook, this
                    // is the hook's last segment.
                    otherPath.AddLine(path.PathPoints[path.PointCount - 1], path.PathPoints[path.PointCount - 2]);
                    endLinePen.DashStyle = DashStyle.Dash;
                    endLinePen.DashPattern = new float[] { 2, 1 };
                    g.DrawPath(endLinePen, otherPath);

                    var clrPoints = points.ToList();
                    clrPoints.RemoveAt(clrPoints.Count-1);
                    points = clrPoints.ToArray();
                    var gTypes = types.ToList();
                    gTypes.RemoveAt(gTypes.Count - 1);
                    types = gTypes.ToArray();
                    path = new GraphicsPath(points, types);
                }
                

                // Built even when the dash mode is 0, so it can be tested by point count and
                // disposed on one path.
                GraphicsPath dashPath = new GraphicsPath();
                if (mDashLine != 0)
                {
                    //沿线的
                    if (mDashLine == 1)
                    {
                        // Mode 1 adds vertex-to-vertex lines from the first vertex. At the first
                        // vertex with more than one joint, it ends with a line to that vertex's
                        // joint 1 and stops. With vertices 0, 1 and 2 where only vertex 1 has
                        // split joints, it adds 0 to 1, then 1 to joint 1.
                        for (int j = 0; j < mVertexs.Length - 1; j++)
                        {
                            // A vertex with more than one joint has at least one split joint at
                            // index 1 or above. Index 1 is the split point nearest the vertex
                            // along its segment.
                            if (mVertexs[j].JieTous.Count > 1)
                            {
                                dashPath.AddLine(mVertexs[j].X, mVertexs[j].Y, mVertexs[j].JieTous[1].Point.X, mVertexs[j].JieTous[1].Point.Y);
                                break;
                            }
                            else
                            {
                                dashPath.AddLine(mVertexs[j].X, mVertexs[j].Y, mVertexs[j + 1].X, mVertexs[j + 1].Y);
                            }
                        }
                    }
                    else if (mDashLine == 2)
                    {
                        // Mode 2 runs the same walk backwards from the last vertex and stops at
                        // the last joint on the nearest earlier split vertex.
                        for (int j = mVertexs.Length - 1; j > 0; j--)
                        {
                            // Walking backward, the previous vertex's last joint is the split
                            // point nearest the current vertex, so the overlay ends there.
                            if (mVertexs[j - 1].JieTous.Count > 1)
                            {
                                dashPath.AddLine(mVertexs[j].X, mVertexs[j].Y, mVertexs[j - 1].JieTous[mVertexs[j - 1].JieTous.Count - 1].Point.X, mVertexs[j - 1].JieTous[mVertexs[j - 1].JieTous.Count - 1].Point.Y);
                                break;
                            }
                            else
                            {
                                dashPath.AddLine(mVertexs[j].X, mVertexs[j].Y, mVertexs[j - 1].X, mVertexs[j - 1].Y);
                            }
                        }
                    }
                }

                // In a debug context with printbz set, the final outline points are shown in a
                // message box before drawing, blocking until it is closed.
                if (g is DebugDrawContext && ((g as DebugDrawContext).printbz))
                {
                    MessageBox.Show(string.Join(",", path.PathPoints));
                }
                g.DrawPath(pen, path);
                // The white dotted overlay is skipped for debug contexts, so the debug dump
                // reflects only the main outline.
                if (dashPath.PointCount > 0 && !(g is DebugDrawContext))
                    g.DrawPath(dashPen, dashPath);
                // The dash path and the end segment and dotted pens are released here because
                // nothing after this uses them. The main pen stays alive until the labels are
                // done.
                dashPath.Dispose();

                endLinePen.Dispose();
                dashPen.Dispose();
                g.Smoothing(false);

                // End labels are drawn 4 points smaller than the main font. A FontSize of 4 or
                // less makes this size zero or negative.
                Font endFont = new Font("宋体", FontSize - 4);
                //开始端标注
                if (isDraw || StartCDDraw)
                {
                    // The label is gray when shown only because isDraw is set, and blue when
                    // StartCDDraw is true.
                    if (StartCD != "")
                    {
                        // Uses the first segment of the possibly shortened path. With a line type
                        // of 7 at the start, this is the second segment of the full outline.
                        PointF pf1 = path.PathPoints[0];
                        PointF pf2 = path.PathPoints[1];
                        PointF middle = new PointF((pf1.X + pf2.X) / 2, (pf1.Y + pf2.Y) / 2);
                        float x1 = pf2.X - pf1.X;
                        float y1 = pf2.Y - pf1.Y;

                        Tools.Normalize(ref x1, ref y1);
                        float angle = (float)Math.Atan2(y1, x1);
                        // The direction is truncated to whole degrees before the upright check.
                        // Atan2 yields −180 to 180, so after adding 180 the value stays within
                        // 360, and the loop below is a guard.
                        int angle1 = (int)(angle / Math.PI * 180);
                        // Text whose direction falls roughly between 80 and 280 degrees is turned
                        // by 180 so it never reads upside down. For example, a segment at 120
                        // degrees gets its label drawn at 300.
                        if ((angle1 > 80 && angle1 < 280) || (angle1 > -280 && angle1 < -80))
                        {
                            angle1 += 180;
                            while (angle1 > 360)
                                angle1 -= 360;
                        }

                        // Mark (4, 0) tags the start-end label and (4, 1) the end label.
                        // SetTextMark and SetShowDb dispatch on these values.
                        Tuple<int, int> mk = new Tuple<int, int>(4, 0);
                        Color c = Color.LightGray;
                        if (StartCDDraw)
                            c = Color.Blue;

                        // The TextMark is registered with the same text, position, angle and
                        // alignment 1 as the string drawn next, so hit testing on the label
                        // matches what is seen.
                        g.SetMark(new TextMark(StartCD, middle, angle1, 1, endFont.Size, c, mk));
                        g.DrawString(StartCD, endFont, c, middle.X, middle.Y, 1, angle1);
                    }
                }
                //结束端标注
                if (isDraw || EndCDDraw)
                {
                    if (EndCD != "")
                    {
                        // The end label uses the last segment of the path, which is shortened by
                        // one point when the end line type is 7.
                        PointF pf1 = path.PathPoints[path.PointCount - 2];
                        PointF pf2 = path.PathPoints[path.PointCount - 1];
                        PointF middle = new PointF((pf1.X + pf2.X) / 2, (pf1.Y + pf2.Y) / 2);
                        float x1 = pf2.X - pf1.X;
                        float y1 = pf2.Y - pf1.Y;

                        Tools.Normalize(ref x1, ref y1);
                        float angle = (float)Math.Atan2(y1, x1);
                        int angle1 = (int)(angle / Math.PI * 180);
                        if ((angle1 > 80 && angle1 < 280) || (angle1 > -280 && angle1 < -80))
                        {
                            angle1 += 180;
                            while (angle1 > 360)
                                angle1 -= 360;
                        }

                        Tuple<int, int> mk = new Tuple<int, int>(4, 1);
                        Color c = Color.LightGray;
                        if (EndCDDraw)
                            c = Color.Blue;

                        g.SetMark(new TextMark(EndCD, middle, angle1, 1, endFont.Size, c, mk));

                        g.DrawString(EndCD, endFont, c, middle.X, middle.Y, 1, angle1);
                    }
                }

                endFont.Dispose();
            }
            pen.Dispose();

            // Length labels and joints are drawn only when drawWZ is set, and only after
            // refreshTextPoint has recomputed their positions and counters for the current
            // geometry.
            if (!drawWZ)
                return;

            // A TextMark with a tuple mark identifies the label currently being edited. DrawLabel
            // uses it to highlight or skip that label.
            Tuple<int, int> tuple = null;
            // Only a TextMark whose Mark is a two-item tuple is used. Any other mark, including a
            // joint's three-item tuple, leaves tuple null and nothing is highlighted.
            if (mark != null && mark is TextMark)
            {
                TextMark xx = (TextMark)mark;
                if (xx.Mark is Tuple<int, int>)
                {
                    tuple = (Tuple<int, int>)xx.Mark;
                }
            }
            
            refreshTextPoint();
            //绘制尺寸数值
            int counter = 0;
            for (int i = 0; i < mVertexs.Length - 1; i++)
            {
                // One call per segment. The last vertex's own length label is never drawn because
                // it starts no segment.
                DrawLabel(g, font,mVertexs[i], mVertexs[i + 1], tuple, isDraw, ref counter);
            }

            // Joints are drawn after all length labels, so their captions sit on top.
            DrawJoints(g, isDraw);
            
        }

        /// <summary>
        /// Draws one segment's length label plus one label per split joint. mk.Item1 keeps the
        /// label kind in its low 15 bits, and bit 0x8000 marks the edited label as hidden. labelNumber
        /// is still advanced when a label is skipped, so later labels keep their numbers.
        /// </summary>
        private void DrawLabel(DrawContext g, Font font,Vertex v1, Vertex v2, Tuple<int, int> mk, bool isDraw, ref int labelNumber)
        {
            //绘制长度值
            int count = v1.JieTousCount;
            // On the first segment, a joint at index 0 with LX 1 is the start-end joint and has no
            // length label of its own, so it is not counted.
            if (labelNumber == 0 && count > 0 && v1.JieTous[0].LX == 1)
                count--;
            // With no counted joints the segment has a single label. For example, a first vertex
            // whose only joint is the start joint has count 1 reduced to 0 and draws just its main
            // label.
            if (count == 0)
            {
                bool highlighted = false;
                if (mk != null)
                {
                    // The low 15 bits must equal 1, the length-label kind, and Item2 must equal
                    // the running label number for a label to be highlighted.
                    highlighted = (mk.Item1 & 32767) == 1 && mk.Item2 == labelNumber;
                    if (highlighted && (mk.Item1 & 32768) == 32768)
                    {
                        labelNumber++;
                        return;
                    }
                }
                v1.length.Draw(g, font, v1.length.Point, v1.length.Point, v1.length.Sign, highlighted, isDraw);
                labelNumber++;
            }
            else
            {
                // Loops over every joint, including index 0. The slot at index 0 stands for the
                // segment's own label, so a vertex with a start joint and one split joint draws
                // the main label and then the split joint's label.
                for (int i = 0; i < v1.JieTous.Count; i++)
                {
                    bool highlighted = false;
                    if (mk != null)
                    {
                        highlighted = (mk.Item1 & 32767) == 1 && mk.Item2 == labelNumber;
                        if (highlighted && (mk.Item1 & 32768) == 32768)
                        {
                            labelNumber++;
                            continue;
                        }
                    }
                    if (i == 0)
                    {
                        v1.length.Draw(g, font, v1.length.Point, v1.length.Point, v1.length.Sign, highlighted, isDraw);
                    }
                    else
                    {
                        v1.JieTous[i].length.Draw(g, font, v1.JieTous[i].length.Point, v1.JieTous[i].length.Point, v1.JieTous[i].length.Sign, highlighted, isDraw);
                    }
                    labelNumber++;
                }
            }
        }

        /// <summary>
        /// 绘制顶点角度标注
        /// </summary>
        /// <param name="g"></param>
        /// <param name="isDraw"></param>
        private void DrawAngles(DrawContext g, bool isDraw)
        {
            // Angle text is 4 points smaller than FontSize, like the end labels. The loop covers
            // interior vertices only, since the first and last vertices have no turn.
            Font angleFont = new Font("宋体", FontSize - 4);
            for (int i = 1; i < mVertexs.Length - 1; i++)
            {
                //圆弧两侧不标注角度
                if (mVertexs[i].Bulge != 0 || mVertexs[i - 1].Bulge != 0)
                    continue;

                Vertex v = mVertexs[i];
                Vertex prev = mVertexs[i - 1];
                Vertex next = mVertexs[i + 1];
                // Incoming and outgoing edge vectors. Their Atan2 headings in whole degrees give
                // the arc's start angle and, by difference, its sweep.
                Point p1 = new Point(v.X - prev.X, v.Y - prev.Y);
                Point p2 = new Point(next.X - v.X, next.Y - v.Y);
                float dAngle1 = (float)Math.Atan2(p1.Y, p1.X);
                float dAngle2 = (float)Math.Atan2(p2.Y, p2.X);
                int angle1 = (int)(dAngle1 / Math.PI * 180);
                int angle2 = (int)(dAngle2 / Math.PI * 180);
                float rx1 = p1.X, ry1 = p1.Y, rx2 = p2.X, ry2 = p2.Y;
                Tools.Normalize(ref rx1, ref ry1);
                Tools.Normalize(ref rx2, ref ry2);

                //弧线扫过的角度
                int sweep = Math.Abs(angle2 - angle1);
                // Folds the heading difference into 0 to 180. For example, headings 170 and −170
                // differ by 340, which becomes 20.
                if (sweep > 180)
                    sweep = 360 - sweep;
                // A negative cross product means the bar turns the other way, so the arc is swept
                // backwards from the incoming heading.
                if (rx1 * ry2 - ry1 * rx2 < 0)
                    sweep = -sweep;

                //按5度取整的顶点角度
                int rounded = v.Angle;
                // Rounds the stored angle to the nearest multiple of 5, away from zero on a
                // remainder above 2. For example, 47 gives 45, 48 gives 50 and −48 gives −50.
                if (Math.Abs(rounded % 5) > 2)
                    rounded = rounded / 5 * 5 + 5 * (rounded / Math.Abs(rounded));
                else
                    rounded = rounded / 5 * 5;

                // The marker arc has radius 5 around the vertex.
                RectangleF arcRect = new RectangleF(v.X - 5, v.Y - 5, 10, 10);
                // Mark (3, i) tags the angle label of vertex i. SetTextMark writes the parsed
                // value back to mVertexs[i].Angle.
                Tuple<int, int> sign = new Tuple<int, int>(3, i);
                // The raw difference of the two headings in radians is passed as the bulge
                // argument when placing the text.
                float bulge = dAngle2 - dAngle1;
                using (Pen pen = new Pen(Color.Blue, 1))
                {
                    string angleText = null;
                    PointF textPoint = PointF.Empty;
                    // State 0 is the default angle, drawn in gray only while isDraw is set and
                    // showing the rounded value. States 1 to 4 always draw in blue and show the
                    // stored Angle or its supplement.
                    if (v.AngState == 0)
                    {
                        pen.Color = Color.LightGray;
                        if (isDraw)
                        {
                            textPoint = GetAngleTextPoint(v, rx1 * 5, ry1 * 5, rx2 * 5, ry2 * 5, bulge);
                            // The guide line continues the incoming edge 8 units beyond the
                            // vertex, so the arc runs from it to the outgoing edge.
                            g.DrawLine(pen, v.X, v.Y, v.X + rx1 * 8, v.Y + ry1 * 8, 0);
                            g.DrawArc(pen, arcRect, angle1, sweep);
                            angleText = Math.Abs(rounded).ToString();
                        }
                    }
                    else if (v.AngState == 1)
                    {
                        textPoint = GetAngleTextPoint(v, rx1 * 5, ry1 * 5, rx2 * 5, ry2 * 5, bulge);
                        g.DrawLine(pen, v.X, v.Y, v.X + rx1 * 8, v.Y + ry1 * 8, 0);
                        g.DrawArc(pen, arcRect, angle1, sweep);
                        angleText = Math.Abs(v.Angle).ToString();
                    }
                    else if (v.AngState == 2)
                    {
                        // State 2 reverses both edge directions, so the mark and text go to the
                        // opposite side of the vertex, and the arc starts 180 degrees away.
                        textPoint = GetAngleTextPoint(v, -rx1 * 5, -ry1 * 5, -rx2 * 5, -ry2 * 5, bulge);
                        g.DrawLine(pen, v.X, v.Y, v.X - rx2 * 8, v.Y - ry2 * 8, 0);
                        g.DrawArc(pen, arcRect, angle1 - 180, sweep);
                        angleText = Math.Abs(v.Angle).ToString();
                    }
                    else if (v.AngState == 3)
                    {
                        // States 3 and 4 mark the supplementary angle and show 180 minus the
                        // stored Angle. The sign of the rounded angle picks which way the
                        // supplementary arc is swept.
                        textPoint = GetAngleTextPoint(v, -rx1 * 5, -ry1 * 5, rx2 * 5, ry2 * 5, bulge);
                        if (rounded > 0)
                            g.DrawArc(pen, arcRect, angle1 + 180, -(180 - sweep));
                        else
                            g.DrawArc(pen, arcRect, angle1 + 180, 180 + sweep);
                        angleText = (180 - Math.Abs(v.Angle)).ToString();
                    }
                    else if (v.AngState == 4)
                    {
                        textPoint = GetAngleTextPoint(v, rx1 * 5, ry1 * 5, -rx2 * 5, -ry2 * 5, bulge);
                        g.DrawLine(pen, v.X, v.Y, v.X + rx1 * 8, v.Y + ry1 * 8, 0);
                        g.DrawLine(pen, v.X, v.Y, v.X - rx2 * 8, v.Y - ry2 * 8, 0);
                        if (rounded > 0)
                            g.DrawArc(pen, arcRect, angle1, -(180 - sweep));
                        else
                            g.DrawArc(pen, arcRect, angle1, 180 + sweep);
                        angleText = (180 - Math.Abs(v.Angle)).ToString();
                    }

                    if (angleText != null)
                    {
                        // Alignment 5 and angle 0 keep the angle text upright at the computed
                        // point. The (3, i) mark lets an edit write the value back to this vertex.
                        g.SetMark(new TextMark(angleText, textPoint, 0, 5, angleFont.Size, pen.Color, sign));
                        g.DrawString(angleText, angleFont, pen.Color, textPoint.X, textPoint.Y, 5, 0);
                    }
                }
            }
            // Disposed after the loop because every vertex's text uses the same font.
            angleFont.Dispose();
        }

        /// <summary>
        /// 计算角度文字的位置：取两条边上的点所成圆弧的中点，再沿顶点方向外移
        /// </summary>
        private PointF GetAngleTextPoint(Vertex v, float dx1, float dy1, float dx2, float dy2, float bulge)
        {
            // Callers pass offsets already scaled to 5 units along each edge, so the arc midpoint
            // lies about 5 units from the vertex, and the text is pushed 8 units further out along
            // the line from the vertex.
            PointF mid = Tools.ArcMidPoint(v.X + dx1, v.Y + dy1, v.X + dx2, v.Y + dy2, bulge);
            float x = mid.X - v.X;
            float y = mid.Y - v.Y;
            Tools.Normalize(ref x, ref y);
            return new PointF(mid.X + 8 * x, mid.Y + y * 8);
        }

        /// <summary>
        /// 绘制线的节头标志
        /// </summary>
        /// <param name="g"></param>
        /// <param name="isDraw"></param>
        private void DrawJoints(DrawContext g, bool isDraw)
        {
            // Joint captions use a fixed 8-point size, independent of FontSize. The outer loop
            // includes the last vertex, so its end joint is drawn too.
            Font jointFont = new Font("宋体",8);
            for (int i = 0; i < mVertexs.Length; i++)
            {
                if (mVertexs[i].JieTous == null)
                    continue;
                //绘制拆段标志
                for (int j = 0; j < mVertexs[i].JieTous.Count; j++)
                {
                    // Converts the joint's stored angle to a direction vector, whose heading is
                    // then tested to decide which side of the bar the caption goes.
                    PointF p = Tools.AngleToVector(mVertexs[i].JieTous[j].Angle);
                    double angle = Math.Atan2(p.Y, p.X);
                    int iAngle = (int)(angle / Math.PI * 180);
                    // The offset direction is flipped for joints facing right, so joint text
                    // always sits on the same visual side of the bar.
                    if (!((iAngle > 90 && iAngle < 270) || (iAngle > -270 && iAngle < -90)))
                    {
                        p.X = -p.X;
                        p.Y = -p.Y;
                    }
                    // Joints hidden through HideJT or created with IsDraw false are still drawn,
                    // in light gray instead of black.
                    Color color = mVertexs[i].JieTous[j].IsDraw ? Color.Black : Color.LightGray;
                    // Only joints whose LX is 1 are drawn and marked. Placeholder entries added by
                    // AddJt or SetTextMarks are skipped.
                    if (mVertexs[i].JieTous[j].LX == 1)
                    {
                        // Mark (2, i, j) addresses joint j on vertex i. changeJtType,
                        // delSelectedJoint, HideJT and SetTextMark all use this layout.
                        Tuple<int, int, int> sign = new Tuple<int, int, int>(2, i, j);
                        g.SetMark(sign);
                        // The Sign is stored on the joint itself as well as registered with the
                        // context, so later lookups can connect the drawn marker to this joint.
                        mVertexs[i].JieTous[j].Sign = sign;
                        mVertexs[i].JieTous[j].Draw(g, color, false);
                        // The caption is diameter, then type, then splice length, each added only
                        // when positive. For example, diameter 12, type "A" and length 300 give
                        // "12A300".
                        string midText = mVertexs[i].JieTous[j].Type;
                        if (mVertexs[i].JieTous[j].Diameter > 0)
                        {
                            midText = mVertexs[i].JieTous[j].Diameter + midText;
                        }
                        if (mVertexs[i].JieTous[j].CD > 0)
                        {
                            midText += mVertexs[i].JieTous[j].CD;
                        }
                        if (isDraw)
                        {
                            // The caption is offset 4 units perpendicular to the joint direction,
                            // computed as (p.Y, −p.X). The TextMark is registered only while
                            // isDraw is set, but the string is drawn either way.
                            g.SetMark(new TextMark(midText.ToString(), new PointF(mVertexs[i].JieTous[j].Point.X + p.Y * 4, mVertexs[i].JieTous[j].Point.Y - p.X * 4),  mVertexs[i].JieTous[j].Angle, 9, jointFont.Size, color, sign));
                        }
                        // Types "1" and "5" with no diameter or length get no caption, although
                        // the marker is still registered.
                        if (midText != "1" && midText != "5")
                        {
                            g.DrawString(midText, jointFont, color, mVertexs[i].JieTous[j].Point.X + p.Y * 4, mVertexs[i].JieTous[j].Point.Y - p.X * 4, 9, mVertexs[i].JieTous[j].Angle);
                        }
                    }
                }
            }
            jointFont.Dispose();
        }

        /// <summary>
        /// Builds the outline in order: start hook, then straight segments with small rounded
        /// corners (radius 4) or bulged arcs, then the end hook. An end type of 0 means a plain
        /// end. The sign of the type picks the hook direction, and a missing StartCD or EndCD is
        /// defaulted from the hook shape.
        /// </summary>
        private GraphicsPath BuildPath(DrawContext g)
        {
            // The path is built from scratch on every call, and the caller disposes it.
            GraphicsPath path = new GraphicsPath();
            Vertex p = mVertexs[0];
            // Each hook helper receives the signed type, the first vertex and its neighbour, and
            // true to mark the start end. StartCD is defaulted only when empty, so a user label
            // survives.
            if (mStartType != 0)
            {
                if (Math.Abs(mStartType) == 1)
                {
                    //射线
                    Tools.AddRayEnd(path, mStartType, p, mVertexs[1],true);
                    if (StartCD == "")
                        StartCD = "F";
                }
                else if (Math.Abs(mStartType) == 2)
                {
                    //方型
                    Tools.AddSquareEnd( path, mStartType, p, mVertexs[1],true);
                    if (StartCD == "")
                        StartCD = "C1";
                }
                else if (Math.Abs(mStartType) == 3)
                {
                    //R型
                    Tools.AddRoundEnd(path, mStartType, p, mVertexs[1],true);
                    if (StartCD == "")
                        StartCD = "R";
                }
            }

            Vertex p2;
            // cp is the current pen position. It starts at the first vertex, moves to the hook's
            // end point if a hook was added, and then advances to each fillet's second tangent
            // point or to each reached vertex.
            PointF cp = new PointF(p.X, p.Y);//p2为第二个点，p为第一个点
            // The hook helpers leave the path ending where the bar proper begins, so drawing
            // continues from the path's last point rather than from the first vertex.
            if (path.PointCount > 0) cp = path.GetLastPoint();
            //连接封弧
            for (int i = 1; i < mVertexs.Length; i++)
            {
                p2 = mVertexs[i];
                if (p.Bulge == 0)
                {
                    //多余的点要删除
                    if (i != mVertexs.Length - 1 )
                    {
                        Vertex p3 = mVertexs[i + 1];
                        Vector2d vec1 = new Vector2d(p2.X - p.X, p2.Y - p.Y).Normal();
                        Vector2d vec2 = new Vector2d(p3.X - p2.X, p3.Y - p2.Y).Normal();

                        //存在多余的点，直接连线即可
                        if ((Tools.Distance(Point.Round(cp), new Point(p2.X, p2.Y)) <= 4 || Tools.Distance(new Point(p2.X, p2.Y), new Point(p3.X, p3.Y)) <= 4) || (Math.Round(vec1.X, 1) == Math.Round(vec2.X, 1) && Math.Round(vec1.Y, 1) == Math.Round(vec2.Y, 1)))
                        {
                            //这种情况说明第一段是直线
                            if (i == 1)
                            {
                                //短线类型为F，C2,C3
                                if (Math.Abs(mEndType) == 2)
                                {
                                    var x = p2.X - cp.X;
                                    var y = p2.Y - cp.Y;
                                    Tools.Normalize(ref x, ref y);

                                    PointF lgPoint = cp;
                                    if(path.PointCount > 0) lgPoint = path.GetLastPoint();
                                    path.AddLine(lgPoint.X, lgPoint.Y, p2.X, p2.Y);
                                    cp = new Point(p2.X, p2.Y);
                                }
                                else
                                {
                                    path.AddLine(cp.X, cp.Y, p2.X, p2.Y);
                                    cp = new Point(p2.X, p2.Y);
                                }
                            }
                            else
                            {
                                path.AddLine(cp.X, cp.Y, p2.X, p2.Y);
                                cp = new Point(p2.X, p2.Y);
                            }
                        }
                        else
                        {
                            //计算两条直线的交点坐标
                            float r = 4;

                            //第二个点p2为弧线未连接的点
                            PointF p12 = new PointF(p.X - p2.X, p.Y - p2.Y), p22 = new PointF(p3.X - p2.X, p3.Y - p2.Y);
                            float rx1 = p12.X, ry1 = p12.Y, rx2 = p22.X, ry2 = p22.Y;
                            Tools.Normalize(ref rx1, ref ry1);
                            Tools.Normalize(ref rx2, ref ry2);
                            var p13 = new PointF(-ry2, rx2);
                            // p23 is the sum of the two unit vectors away from p2, which points
                            // along the corner's bisector. p13 is the outgoing direction turned 90
                            // degrees, so v is the sine of the corner angle.
                            var p23 = new PointF(rx1 + rx2, ry1 + ry2);
                            var v = p13.X * p23.X + p13.Y * p23.Y;
                            // Scaling the bisector by r / |v| places pi, the fillet centre,
                            // exactly r from the outgoing edge and, by symmetry, from the incoming
                            // one.
                            var vr = r / Math.Abs(v);
                            p23 = new PointF(p23.X * vr, p23.Y * vr);
                            var pi = new PointF(p23.X + p2.X, p23.Y + p2.Y);
                            
                            //求解弧线的开始角度startAngle
                            float startAngle = (float)Math.Atan2(-rx1, ry1);
                            if (rx1 * ry2 - ry1 * rx2 < 0)
                                startAngle = (float)Math.Atan2(rx1, -ry1);
                            // Angle between the back direction to p and the forward direction to
                            // p3. 0 means a full hairpin and π means straight through. For
                            // example, a square corner gives π/2.
                            var angle = (float)Math.Acos(rx1 * rx2 + ry1 * ry2);

                            //在一条线上的情况，如AC和BC在一条线上
                            if (angle <= 0.35 || angle >= 2.8)
                            {
                                path.AddLine(cp.X, cp.Y, p2.X, p2.Y);
                                cp = new Point(p2.X, p2.Y);
                                p = p2;
                                continue;
                            }
                            else
                            {
                                // π minus the corner angle is how far the bar turns, which is the
                                // fillet's sweep. A square corner sweeps π/2, or 90 degrees. The
                                // cross-product sign sets its direction.
                                var angle2 = (float)Math.PI - angle;
                                if (rx1 * ry2 - ry1 * rx2 > 0)
                                    angle2 = -angle2;

                                //计算出两个弧线切点点的坐标
                                var l1 = new PointF(pi.X + ry1 * r, pi.Y - rx1 * r);
                                var l2 = new PointF(pi.X - ry2 * r, pi.Y + rx2 * r);
                                if (rx1 * ry2 - ry1 * rx2 < 0)
                                {
                                    //经过修正得出的坐标
                                    l1 = new PointF(pi.X - ry1 * r, pi.Y + rx1 * r);
                                    l2 = new PointF(pi.X + ry2 * r, pi.Y - rx2 * r);
                                }

                                // The straight part ends at the first tangent point. The next
                                // segment then starts from l2, the second tangent point, once the
                                // arc is added.
                                path.AddLine(cp.X, cp.Y, l1.X, l1.Y);
                                if (rx1 * ry2 - ry1 * rx2 != 0)
                                {
                                    // When p2 starts an arc, no fillet arc is added and cp jumps
                                    // to p2, so the arc that follows is computed from the vertex
                                    // itself.
                                    if (p.Bulge == 0 && p2.Bulge == 0)
                                    {
                                        if (r > 0)
                                        {
                                            RectangleF rectf = new RectangleF(pi.X - r, pi.Y - r, r * 2, r * 2);
                                            var a = startAngle * 180 / (float)Math.PI;
                                            var sa = angle2 * 180 / (float)Math.PI;
                                            path.AddArc(rectf, a, sa);
                                            cp = l2;
                                        }
                                        else
                                        {
                                            cp = new Point(p2.X, p2.Y);
                                        }
                                    }
                                    else
                                    {
                                        cp = new Point(p2.X, p2.Y);
                                    }
                                }
                                else
                                {
                                    cp = new Point(p2.X, p2.Y);
                                }
                            }
                        }
                    }
                    else
                    {
                        // With an end hook, the last straight stops 5 units short of the final
                        // vertex to leave room for the hook.
                        if (mEndType != 0)
                        {
                            var x = p2.X - cp.X;
                            var y = p2.Y - cp.Y;
                            Tools.Normalize(ref x, ref y);

                            Point targetPoint = new Point(p2.X, p2.Y);
                            if (mEndType != 0)
                                targetPoint = new Point((int)Math.Round(p2.X - x * 5.0), (int)Math.Round(p2.Y - y * 5.0));
                            path.AddLine(cp.X, cp.Y, targetPoint.X, targetPoint.Y);
                        }
                        else
                            path.AddLine(cp.X, cp.Y, p2.X, p2.Y);

                    }
                    
                }
                else
                {
                    if (p.Bulge != 0)
                    {
                        // The arc runs from cp, which can be a tangent point left by the previous
                        // fillet, to ep, so its centre is taken from those two points rather than
                        // from the stored vertices.
                        Point ep = new Point(p2.X, p2.Y);
                        //判断此弧线是否和直线匹配
                        if (i == mVertexs.Length - 1 && mEndType != 0)
                        {
                            Vector2d v = new Vector2d(p2.X - cp.X, p2.Y - cp.Y).Normal();
                            ep.X = (int)(ep.X - v.X * 4);
                            ep.Y = (int)(ep.Y - v.Y * 4);
                        }
                        //计算封弧坐标
                        PointF center = Tools.ArcCenter(cp.X, cp.Y, ep.X, ep.Y, p.Bulge);
                        float a0 = cp.X - center.X, b0 = cp.Y - center.Y;
                        // The radius is the distance from the computed centre to cp, and the start
                        // angle is cp's direction from the centre in degrees, as
                        // GraphicsPath.AddArc expects.
                        float r = (float)Math.Sqrt(a0 * a0 + b0 * b0);
                        RectangleF rectf = new RectangleF(center.X - r, center.Y - r, r * 2, r * 2);
                        float startAngle = (float)(Math.Atan2(b0, a0) * 180 / Math.PI);
                        // The sweep is Bulge × 4 degrees. For example, the half-circle value 25
                        // set by changeArc gives 100 degrees.
                        path.AddArc(rectf, startAngle, p.Bulge * 4);
                        cp = new Point(ep.X, ep.Y);
                    }
                }
                // p always trails p2 by one vertex, so p.Bulge on the next pass describes the
                // segment that begins at the vertex just reached.
                p = p2;
            }

            // End hooks are given the last vertex and the one before it, with false to mark the
            // end side, and default EndCD when empty. The square end uses "C2" where the start
            // uses "C1".
            if (mEndType != 0)
            {
                //射线
                if (Math.Abs(mEndType) == 1)
                {
                    Tools.AddRayEnd( path, mEndType, p, mVertexs[mVertexs.Length - 2],false);
                    if (EndCD == "") EndCD = "F";
                }
                //方型
                else if (Math.Abs(mEndType) == 2)
                {
                    Tools.AddSquareEnd(path, mEndType, p, mVertexs[mVertexs.Length - 2],false);
                    if (EndCD == "") EndCD = "C2";
                }
                //R型
                else if (Math.Abs(mEndType) == 3)
                {
                    Tools.AddRoundEnd(path, mEndType, p, mVertexs[mVertexs.Length - 2],false);
                    if (EndCD == "") EndCD = "R";
                }
            }
            //过滤掉内部的类似NaN的坐标
            if (path.PathPoints.Where(t => t.X > float.MaxValue || t.Y > float.MaxValue || t.X < float.MinValue || t.Y < float.MinValue).Count() > 0)
            {
                // Indices are collected in ascending order and removed from the highest down, so
                // each removal does not shift the indices still to be removed. Point types are
                // removed in step to keep both lists aligned.
                var ps = path.PathPoints.ToList();
                var pt = path.PathTypes.ToList();
                List<int> lx = new List<int>();
                for (int i = 0; i < ps.Count; ++i)
                {
                    if (ps[i].X > float.MaxValue || ps[i].Y > float.MaxValue || ps[i].X < float.MinValue || ps[i].Y < float.MinValue)
                    {
                        lx.Add(i);
                    }
                }
                for (int i = lx.Count - 1; i >= 0; --i)
                {
                    ps.RemoveAt(lx[i]);
                    pt.RemoveAt(lx[i]);
                }
                path.Reset();
                path = new GraphicsPath(ps.ToArray(), pt.ToArray());
            }
            return path;
        }

        /// <summary>
        /// Toggles whether segment and joint length labels follow their segment's direction. The
        /// state of the first vertex's label decides the direction of the toggle for all labels.
        /// </summary>
        public void ToggleLabelRotation(Graphics g)
        {
            // When rotation is on, every segment and joint label is reset to angle 0 and rotation
            // off. When off, each segment's labels get the segment heading in whole degrees, for
            // example 90 for a segment from (0, 0) to (0, 100).
            if (mVertexs[0].length.Rotate)
            {
                // Only segment labels are changed, so the last vertex's own label keeps its
                // settings. The Graphics argument is not used.
                for (int j = 0; j < mVertexs.Length - 1; j++)
                {
                    float _x = mVertexs[j + 1].X - mVertexs[j].X;
                    float _y = mVertexs[j + 1].Y - mVertexs[j].Y;
                    float x = _x;
                    float y = _y;

                    Tools.Normalize(ref x, ref y);

                    var angle = Math.Atan2(_y, _x);
                    int newAngle = (int)(angle / Math.PI * 180);

                    mVertexs[j].length.Angle = 0;
                    mVertexs[j].length.Rotate = false;
                    if(mVertexs[j].JieTous.Count>0)
                    {
                        for (int i = 0; i < mVertexs[j].JieTous.Count; i++)
                        {
                            mVertexs[j].JieTous[i].length.Angle = 0;
                            mVertexs[j].JieTous[i].length.Rotate = false;
                        }
                    }
                }
            }
            else 
            {
                for (int j = 0; j < mVertexs.Length-1; j++)
                {
                    float _x = mVertexs[j + 1].X - mVertexs[j].X;
                    float _y = mVertexs[j + 1].Y - mVertexs[j].Y;
                    float x = _x;
                    float y = _y;

                    Tools.Normalize(ref x, ref y);

                    var angle = Math.Atan2(_y, _x);
                    int newAngle = (int)(angle / Math.PI * 180);

                    //线上文字角度
                    mVertexs[j].length.Angle = newAngle;
                    mVertexs[j].length.Rotate = true;
                    //节头文字角度
                    if (mVertexs[j].JieTous.Count > 0)
                    {
                        for (int i = 0; i < mVertexs[j].JieTous.Count; i++)
                        {
                            mVertexs[j].JieTous[i].length.Angle = newAngle;
                            mVertexs[j].JieTous[i].length.Rotate = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The grip's Sign picks the edit. An int is a vertex index. "start" or "end" extends the
        /// bar by one vertex. A tuple (segment, bulge) sets the arc bulge from the drag distance
        /// perpendicular to the chord.
        /// </summary>
        public void MoveGrip(Grip g, float x, float y)
        {
            // An int grip is a vertex. Moving it changes the turns at that vertex and at its
            // neighbours, so those stored angles are recomputed through GetAngle. The first and
            // last vertex have no turn and are skipped.
            if (g.Sign is int)//顶点
            {
                int l_index = (int)g.Sign;
                // The coordinates are truncated to int before the vertex is replaced with its
                // moved copy.
                mVertexs[l_index] = mVertexs[l_index].Move((int)x, (int)y);
                //计算角度
                if (mVertexs.Length > 2)
                {
                    if (l_index == 0)
                    {
                        mVertexs[l_index + 1].Angle = GetAngle(l_index + 1);
                    }
                    else if (l_index == mVertexs.Length - 1)
                    {
                        mVertexs[l_index - 1].Angle = GetAngle(l_index - 1);
                    }
                    else if (l_index == 1)
                    {
                        mVertexs[l_index].Angle = GetAngle(l_index);
                        mVertexs[l_index + 1].Angle = GetAngle(l_index + 1);
                    }
                    else if (l_index == mVertexs.Length - 2)
                    {
                        mVertexs[l_index].Angle = GetAngle(l_index);
                        mVertexs[l_index - 1].Angle = GetAngle(l_index - 1);
                    }
                    else
                    {
                        mVertexs[l_index + 1].Angle = GetAngle(l_index + 1);
                        mVertexs[l_index].Angle = GetAngle(l_index);
                        mVertexs[l_index - 1].Angle = GetAngle(l_index - 1);
                    }
                }
            }
            else if (g.Sign is string)
            {
                string s = (string)g.Sign;
                //起点、终点添加
                if (s == "start")
                {
                    // The new end vertex is snapped against the current end vertex's X and Y
                    // separately before insertion.
                    var ex = new Vertex((int)(g.Position.X + x), (int)(g.Position.Y + y), 0, null);
                    Tools.SnapCoordinate(mVertexs[0].X, ref ex.X);
                    Tools.SnapCoordinate(mVertexs[0].Y, ref ex.Y);
                    ex.AngState = 0;
                    // The drag offset's heading in whole degrees chooses the new label's
                    // alignment. Atan2 gives −180 to 180, so the 270 bound is always met.
                    var angle = Math.Atan2(y, x);
                    int newAngle = (int)(angle / Math.PI * 180);
                    int alignment = 1;
                    // A drag direction roughly leftwards or upwards gives alignment 9 instead of 1
                    // for the new label.
                    if ((newAngle < 270 && newAngle > 60) || newAngle < -100)
                    {
                        alignment = 9;
                    }
                    // The new first vertex gets a fresh length label with Sign (1, 0) and a fixed
                    // caption. refreshTextPoint renumbers and repositions it on the next draw.
                    ex.length = new TextLable("线长L=", new PointF(), 0, alignment, new Tuple<int, int>(1, 0), new PointF(), true, true);
                    Insert(0, ex);
                }
                else if (s == "end")
                {
                    var ex = new Vertex((int)(g.Position.X + x), (int)(g.Position.Y + y), 0, null);
                    Tools.SnapCoordinate(mVertexs[mVertexs.Length - 1].X, ref ex.X);
                    Tools.SnapCoordinate(mVertexs[mVertexs.Length - 1].Y, ref ex.Y);
                    ex.AngState = 0;
                    var angle = Math.Atan2(y, x);
                    int newAngle = (int)(angle / Math.PI * 180);
                    int alignment = 1;
                    if ((newAngle < 270 && newAngle > 60) || newAngle < -100)
                    {
                        alignment = 9;
                    }
                    // When extending at the end, the current last vertex becomes the start of a
                    // new segment, so it receives the fresh label before the new vertex is
                    // appended.
                    mVertexs[mVertexs.Length - 1].length =new TextLable("线长L=", new PointF(), 0, alignment, new Tuple<int, int>(1, 0), new PointF(), true, true);
                    Insert(mVertexs.Length, ex);
                }
            }
            else if (g.Sign is Tuple<int, int>)
            {
                // Item1 is the index of the arc's first vertex. Item2, the bulge at the time the
                // grip was made, is not read here.
                Tuple<int, int> tu = (Tuple<int, int>)g.Sign;
                //设置圆心角
                PointF linePointF1 = new PointF( mVertexs[tu.Item1].X, mVertexs[tu.Item1].Y);
                PointF linePointF2 = new PointF( mVertexs[tu.Item1 + 1].X,  mVertexs[tu.Item1 + 1].Y);
                var gj = Tools.UnitVector(linePointF1, linePointF2);
                // gj is the chord's unit direction turned 90 degrees, so the dot product below
                // gives the pointer's signed distance from the chord.
                gj = new PointF(-gj.Y, gj.X);
                var len = Tools.DistanceF(linePointF1, linePointF2) / 2;
                // p is the signed perpendicular distance of the pointer from the chord. The bulge
                // is atan(|p| / half-chord) in degrees, negated on the positive side. For example,
                // a 50-unit chord with the pointer 25 units off gives 45.
                var p = (g.Position.X + x - linePointF1.X) * gj.X + (g.Position.Y + y - linePointF1.Y) * gj.Y;
                var bulge = (float)(Math.Atan(Math.Abs(p) / len) / Math.PI * 180);
                if (p > 0)
                    bulge = -bulge;
                // The bulge is truncated to whole degrees, for example 45.7 becomes 45.
                mVertexs[tu.Item1].Bulge =(int) bulge;
                // The grip's MidPoint is moved onto the new arc so the handle follows the drag.
                g.MidPoint = Tools.ArcMidPoint(linePointF1.X,  linePointF1.Y, linePointF2.X,  linePointF2.Y,bulge);
            }
        }


        //文字和整体的拖动
        public void Drag(float x, float y, object mark)
        {
            if (mark != null && mark is TextMark)
            {
                TextMark tt = (TextMark)mark;
                if (tt.Mark is Tuple<int, int>)
                {
                    Tuple<int, int> tu = (Tuple<int, int>)tt.Mark;
                    if (tu.Item1 == 1)
                    {
                        for (int i = 0; i < mVertexs.Length; i++)
                        {
                            // Vertices whose label text is empty or whose Sign is null are
                            // skipped, including their joint labels.
                            if (mVertexs[i].length.Text == null || mVertexs[i].length.Text == "" || mVertexs[i].length.Sign == null)
                                continue;
                            if (mVertexs[i].length.Sign.Item2 == tu.Item2)
                            {
                                var tl = mVertexs[i].length;
                                tl.dPoint.X += x;
                                tl.dPoint.Y += y;
                                mVertexs[i].length = tl;
                            }
                            else
                            {
                                if (mVertexs[i].JieTousCount > 0)
                                {
                                    // Starts at joint 1, because joint 0 holds either an end joint
                                    // or a placeholder. Joint labels are searched only when the
                                    // vertex's own label does not match.
                                    for (int l = 1; l < mVertexs[i].JieTous.Count; l++)
                                    {
                                        if (mVertexs[i].JieTous[l].LX != 1 || mVertexs[i].JieTous[l].length.Text == null || mVertexs[i].JieTous[l].length.Text == "")
                                            continue;
                                        if (mVertexs[i].JieTous[l].length.Sign.Item2 == tu.Item2)
                                        {
                                            var tl = mVertexs[i].JieTous[l].length;
                                            tl.dPoint.X += x;
                                            tl.dPoint.Y += y;
                                            mVertexs[i].JieTous[l].length = tl;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < mVertexs.Length; i++)
                {
                    mVertexs[i] = mVertexs[i].Move((int)x, (int)y);
                }
            }
        }

        /// <summary>
        /// 插入节点，计算插入顶点的角度
        /// </summary>
        /// <param name="index"></param>
        /// <param name="v"></param>
        public void Insert(int index, Vertex v)
        {
            // An empty or null array becomes a single-vertex array without any angle work, since
            // one vertex has no turn.
            if (mVertexs == null || mVertexs.Length == 0)
            {
                mVertexs = new Vertex[] { v };
            }
            else
            {
                // index may range from 0 to the current length, where the length appends. Every
                // interior angle is then recomputed because the inserted vertex shifts all later
                // indices.
                List<Vertex> vs = new List<Vertex>(mVertexs);
                vs.Insert(index, v);
                mVertexs = vs.ToArray();

                for (int i = 1; i < mVertexs.Length - 1; i++)
                {
                    mVertexs[i].Angle = GetAngle(i);
                }
            }
            // Clears every label's link mark and gray color, since indices and Sign numbers no
            // longer match after an insert.
            cancelMark();
        }

        /// <summary>
        /// 设置直线长度或者角度
        /// </summary>
        /// <param name="textMark"></param>
        public void SetTextMark(TextMark textMark)
        {
            // A two-item mark is a length, angle or end label. A three-item mark, handled at the
            // end, replaces a joint.
            if (textMark.Mark is Tuple<int, int>)//长度和角度设置
            {
                if (textMark.Text == "")
                    return;
                if (Regex.IsMatch(textMark.Text, "^[uU]"))//若为u则转换为U
                    textMark.Text = textMark.Text.Replace("u", "U");
                Tuple<int, int> mk = (Tuple<int, int>)textMark.Mark;
                // Bit 0x8000 is ignored when picking the kind, so a hidden label can still be
                // edited.
                if ((mk.Item1 & 32767) == 1)//为长度专门设计
                {
                    for (int i = 0; i < mVertexs.Length - 1; i++)
                    {
                        //主长度
                        if (mVertexs[i].length.Sign.Item1 == (mk.Item1 & 32767) && mVertexs[i].length.Sign.Item2 == mk.Item2)
                        {
                            var ttt = mVertexs[i].length;
                            // Plain input (not starting with a letter or space and with no plus
                            // sign) on the first or last segment may carry joint codes at its
                            // ends. getTS splits it into runs, and a leading code run or a
                            // trailing code run is turned into the end joint, with only the length
                            // part kept as the label.
                            if (!(reg.Match(textMark.Text).Success) && textMark.Text.IndexOf("+") == -1 && textMark.Text.IndexOf("＋") == -1)//d首
                            {
                                // Only the first and last segments take joint codes from the text.
                                // Middle segments fall through to the merge below with the text
                                // unchanged.
                                if (i == 0 || i == mVertexs.Length - 2)
                                {
                                    // With a single segment, both ends are checked. For example,
                                    // "U300A" splits into U, 300 and A. If JtType defines members
                                    // U and A, they become the start and end joints, and the label
                                    // text becomes "300".
                                    var list = getTS(textMark.Text);
                                    //传过来的为空的，第一个节头框为U型，文字空
                                    if (i == 0 && i == mVertexs.Length - 2)
                                    {
                                        string[] strs = list[0];
                                        if (strs[0] == "*")
                                        {
                                            string strJieTou = strs[1];
                                            if (Enum.IsDefined(typeof(JtType), strJieTou))
                                            {
                                                // Enum.IsDefined with a string checks for a member
                                                // of that name, so unknown codes create no joint,
                                                // but the text is still cut to the length run when a
                                                // second run exists.
                                                Joint q = new Joint(1, strJieTou, true);
                                                // Types "2", "14", "3" and "15" are added hidden.
                                                // The same rule is applied wherever a joint is
                                                // created from a type string.
                                                if (q.Type == "2" || q.Type == "14" || q.Type == "3" || q.Type == "15")
                                                    q.IsDraw = false;
                                                if (mVertexs[i].JieTous.Count > 0)
                                                    mVertexs[i].JieTous[0] = q;
                                                else
                                                    mVertexs[i].JieTous.Add(q);
                                            }

                                            // list[1] is the run after the leading code, which
                                            // getTS makes a length run. A single run, such as "U"
                                            // alone, leaves the text unchanged.
                                            if (list.Count > 1)
                                            {
                                                textMark.Text = list[1][1].ToString();
                                            }
                                        }
                                        if (list.Count - 1 > 0)
                                        {
                                            string[] lastRun = list[list.Count - 1];
                                            if (lastRun[0] == "*")
                                            {
                                                string strJieTou = lastRun[1];
                                                if (Enum.IsDefined(typeof(JtType), strJieTou))
                                                {
                                                    Joint q = new Joint(1, strJieTou, true);
                                                    if (q.Type == "2" || q.Type == "14" || q.Type == "3" || q.Type == "15")
                                                        q.IsDraw = false;
                                                    if (mVertexs[i + 1].JieTous != null && mVertexs[i + 1].JieTous.Count > 0)
                                                    {
                                                        mVertexs[i + 1].JieTous[0] = q;
                                                    }
                                                    else
                                                    {
                                                        mVertexs[i + 1].JieTous.Add(q);
                                                    }
                                                }
                                                if (list.Count > 1)
                                                {
                                                    textMark.Text = list[list.Count - 2][1].ToString();
                                                }
                                            }
                                        }
                                    }
                                    else if (i == 0)//第一个位置
                                    {
                                        string[] strs = list[0];
                                        if (strs[0] == "*")
                                        {
                                            string strJieTou = strs[1];
                                            if (Enum.IsDefined(typeof(JtType), strJieTou))
                                            {
                                                Joint q = new Joint(1, strJieTou, true);
                                                if (q.Type == "2" || q.Type == "14" || q.Type == "3" || q.Type == "15")
                                                    q.IsDraw = false;
                                                // Assigns slot 0 directly, so the first vertex must
                                                // already have at least one joint here, as
                                                // SetTextMarks and AddJt ensure by adding a
                                                // placeholder.
                                                mVertexs[i].JieTous[0] = q;
                                            }

                                            if (list.Count > 1)
                                            {
                                                textMark.Text = list[1][1].ToString();
                                            }
                                        }
                                    }
                                    else if (i == mVertexs.Length - 2)//最后一个位置
                                    {
                                        // For the last segment, the trailing run supplies the end
                                        // joint on the following vertex, and the run before it
                                        // supplies the label text.
                                        string[] strs = list[list.Count - 1];
                                        if (strs[0] == "*")
                                        {
                                            string strJieTou = strs[1];
                                            if (Enum.IsDefined(typeof(JtType), strJieTou))
                                            {
                                                Joint q = new Joint(1, strJieTou, true);
                                                if (q.Type == "2" || q.Type == "14" || q.Type == "3" || q.Type == "15")
                                                    q.IsDraw = false;
                                                if (mVertexs[i + 1].JieTous != null && mVertexs[i + 1].JieTous.Count > 0)
                                                {
                                                    mVertexs[i + 1].JieTous[0] = q;
                                                }
                                                else
                                                {
                                                    mVertexs[i + 1].JieTous.Add(q);
                                                }
                                            }
                                            if (list.Count > 1)
                                            {
                                                textMark.Text = list[list.Count - 2][1].ToString();
                                            }
                                        }
                                    }
                                }
                            }
                            // The possibly trimmed text is passed to Tools.MergeText together with
                            // the label's current text, and the result is written back into the
                            // vertex.
                            ttt.Text = Tools.MergeText(textMark.Text, ttt.Text);
                            mVertexs[i].length = ttt;
                        }
                        //当线长分割时，只允许前面代价的文字修改
                        if (mVertexs[i].length.Mark != null && mVertexs[i].length.Mark.Item1 == (mk.Item1 & 32767) && mVertexs[i].length.Mark.Item2 == mk.Item2)
                        {
                            // A label linked through MatchText copies its text from the label
                            // whose Sign equals the link mark. The last matching vertex is used,
                            // and with no match this vertex's joints are not updated either.
                            int index = -1;
                            for (int i2 = 0; i2 < mVertexs.Length - 1; i2++)
                            {
                                if (mVertexs[i2].length.Sign.Item1 == mVertexs[i].length.Mark.Item1 && mVertexs[i2].length.Sign.Item2 == mVertexs[i].length.Mark.Item2)
                                {
                                    index = i2;
                                }
                            }
                            if (index < 0)
                                continue;
                            TextLable ttt = mVertexs[i].length;
                            TextLable label = mVertexs[index].length;
                            ttt.Text = Tools.MergeText(textMark.Text, label.Text);
                            
                            mVertexs[i].length = ttt;
                        }

                        //节头中的也需要修改
                        if (mVertexs[i].JieTous == null)
                        {
                            continue;
                        }
                        // Joint labels with the edited number are updated too. Plain input
                        // replaces their text outright, while text starting with a letter or
                        // space, or containing a plus, goes through Tools.MergeText.
                        for (int j = 0; j < mVertexs[i].JieTous.Count; j++)
                        {
                            if (mVertexs[i].JieTous[j].LX != 1)
                            {
                                continue;
                            }
                            if (mVertexs[i].JieTous[j].length.Text == null || mVertexs[i].JieTous[j].length.Text == "")
                            {
                                continue;
                            }
                            // Joint 0 on the first vertex is the start-end joint, which has no
                            // length text to update.
                            if (i == 0 && j == 0 && mVertexs[i].JieTous[j].LX == 1)//不是U型节头
                            {
                                continue;
                            }
                            if (mVertexs[i].JieTous[j].length.Sign.Item1 == (mk.Item1 & 32767) && mVertexs[i].JieTous[j].length.Sign.Item2 == mk.Item2)
                            {
                                var xx = mVertexs[i].JieTous[j].length;
                                if (!(reg.Match(textMark.Text).Success) && textMark.Text.IndexOf("+") == -1 && textMark.Text.IndexOf("＋") == -1)//d首
                                {
                                    xx.Text = textMark.Text;
                                }
                                else
                                {
                                    xx.Text = Tools.MergeText(textMark.Text, xx.Text);
                                }
                                mVertexs[i].JieTous[j].length = xx;
                            }
                        }
                    }
                }
                //顶点内角设置
                else if ((mk.Item1 & 32767) == 3)
                    {
                        // Empty text leaves the angle untouched. The parsed value is stored on the
                        // vertex indexed by the mark and is shown when the vertex's AngState is 1
                        // or 2.
                        if (textMark.Text.Length > 0)
                        {
                            string angleText = textMark.Text;
                            // A trailing degree sign is stripped before parsing. Any other
                            // non-numeric text leaves the angle unchanged.
                            if (angleText.Contains("°"))
                                angleText = angleText.Substring(0, angleText.Length - 1);
                            int angle;
                            if (int.TryParse(angleText, out angle))
                                mVertexs[mk.Item2].Angle = angle;
                        }
                    }
                    //设置开始端和终点端处理
                    else if ((mk.Item1 & 32767) == 4)
                    {
                        //开始端处理
                        if (mk.Item2 == 0)
                        {
                            // An end label is replaced only when the new text contains "D". Other
                            // input leaves it unchanged.
                            if (textMark.Text.IndexOf("D") != -1)
                            {
                                StartCD = textMark.Text;
                            }
                        }
                        else if (mk.Item2 == 1)//结束端处理
                        {
                            if (textMark.Text.IndexOf("D") != -1)
                            {
                                EndCD = textMark.Text;
                            }
                        }
                    }
            }//长度和角度设置

            // A (2, vertex, joint) mark rebuilds the joint from the edited text through the Joint
            // constructor, while keeping the joint's existing length label.
            if (textMark.Mark is Tuple<int, int, int>)
            {
                //修改节头
                Tuple<int, int, int> tup = (Tuple<int, int, int>)textMark.Mark;
                if (tup.Item1 == 2)
                {
                    Joint j = new Joint(textMark.Text);
                    j.length = mVertexs[tup.Item2].JieTous[tup.Item3].length;
                    mVertexs[tup.Item2].JieTous[tup.Item3] = j;
                }
            }


            return;
        }

        /// <summary>
        /// 设置长度文字，含“+”时按分段拆出节头
        /// </summary>
        /// <param name="textMark">设置文字对象</param>
        /// <param name="jt">拆段时使用的节头类型</param>
        public void SetTextMarks(TextMark textMark, string jt="")
        {
            // Unlike SetTextMark, this compares Sign.Item1 with the unmasked mk.Item1, so a mark
            // with bit 0x8000 set matches no label.
            if (textMark.Mark is Tuple<int, int>)
            {
                Tuple<int, int> mk = (Tuple<int, int>)textMark.Mark;
                //设置长度文字
                if ((mk.Item1 & 32767) == 1)
                {
                    for (int i = 0; i < mVertexs.Length - 1; i++)
                    {
                        if (mVertexs[i].length.Sign.Item1 == mk.Item1 && mVertexs[i].length.Sign.Item2 == mk.Item2)
                        {
                            // Guarantees the first vertex has a placeholder joint 0, so added
                            // split joints never take the start-end slot.
                            if (mVertexs[0].JieTous.Count == 0)
                                mVertexs[0].JieTous.Add(new Joint());
                            var ttt = mVertexs[i].length;
                            // Text without a plus leaves the label unchanged. With n
                            // plus-separated parts, the first part stays on the segment and each
                            // further part becomes a new split joint appended to this vertex.
                            if (textMark.Text.IndexOf("+") != -1)
                            {
                                string[] arry = textMark.Text.Split('+');
                                ttt.Text = Tools.MergeText(arry[0], "_");
                                System.Drawing.Point pStart = new Point(mVertexs[i].X, mVertexs[i].Y);
                                System.Drawing.Point pEnd = new Point(mVertexs[i + 1].X, mVertexs[i + 1].Y);
                                var length = Tools.Distance(pStart, pEnd);
                                float x = pEnd.X - pStart.X;
                                float y = pEnd.Y - pStart.Y;
                                Tools.Normalize(ref x, ref y);
                                var angle = Math.Atan2(y, x);
                                int iAngle = (int)(angle / Math.PI * 180);
                                // Uses the same upright rule as Draw, so the new joint labels read
                                // left to right.
                                if ((iAngle > 80 && iAngle < 280) || (iAngle > -280 && iAngle < -80))
                                {
                                    iAngle += 180;
                                    while (iAngle > 360)
                                        iAngle -= 360;
                                }
                                // Label points are spaced at segment length / n, starting half a
                                // part in. For a 300-unit segment split into 3 parts, the two new
                                // labels sit at 150 and 250. refreshTextPoint later replaces these
                                // positions.
                                PointF pp= new PointF(pStart.X + x * length / arry.Length / 2, pStart.Y + y * length / arry.Length / 2);
                                for (int j = 1; j < arry.Length; j++)
                                {
                                    // Each new joint gets the type passed in jt, which defaults to
                                    // empty, and a label with Sign (1, 0) that refreshTextPoint
                                    // renumbers.
                                    Joint jieTou = new Joint(1, jt, true);
                                    pp = new PointF(pp.X + x * length / arry.Length, pp.Y + y * length / arry.Length);
                                    var p = Tools.MergeText(arry[j], "_");
                                    TextLable tl = new TextLable(p, pp, iAngle, ttt.Alignment,new Tuple<int, int>(1,0),new PointF(), true, false);
                                    jieTou.length = tl;
                                    mVertexs[i].JieTous.Add(jieTou);
                                }
                            }
                            mVertexs[i].length = ttt;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only a (2, i, j) mark changes anything. The type is written onto the existing joint,
        /// which keeps its position, label and visibility.
        /// </summary>
        public virtual void changeJtType(string jtType, Tuple<int, int, int> sign)
        {
            //只可改节头，不可接尾改
            if (sign.Item1 == 2)
            {
                // Joint 0 on the first or last vertex is an end joint. Only split joints in
                // between refuse types containing "$".
                if (sign.Item2 == 0 && sign.Item3 == 0 || sign.Item2 == mVertexs.Length - 1 && sign.Item3 == 0)
                {
                }
                else
                {
                    // A rejected type shows a message box and leaves the joint unchanged.
                    if (jtType.IndexOf("$") > -1)
                    {
                        MessageBox.Show("节头为$禁止拆分线");
                        return;
                    }
                }
                mVertexs[sign.Item2].JieTous[sign.Item3].Type = jtType;
            }
        }

        public void delSelectedJoint(Tuple<int, int, int> sign)
        {
            if (sign.Item1 == 2)
            {
                // Joint 0 is the end or placeholder slot, so it is reset rather than removed. This
                // keeps split joints at index 1 and above.
                if (sign.Item3 != 0)
                {
                    mVertexs[sign.Item2].JieTous.RemoveAt(sign.Item3);
                }
                else
                {
                    mVertexs[sign.Item2].JieTous[sign.Item3] = new Joint();
                }
            }
        }

        /// <summary>
        /// Removing the first or last vertex moves its Angle onto the new end vertex. Removing an
        /// interior vertex leaves its neighbours' stored angles as they were, and the removed
        /// vertex's joints go with it.
        /// </summary>
        public void delSelectedGrip(int sign)
        {
            List<Vertex> vs = mVertexs.ToList();
            //计算两边节点的角度
            if (sign == 0)
            {
                // Needs at least two vertices when the first one is removed, since vs[1] is read.
                vs[1].Angle = vs[0].Angle;
            }
            else if (sign == mVertexs.Length - 1)
            {
                vs[sign - 1].Angle = vs[sign].Angle;
            }

            vs.RemoveAt(sign);
            mVertexs = vs.ToArray();
        }

        public void AddJt(PointF p, string jtType)
        {
            Vertex v1 = mVertexs[0];
            // Segments are tested in order and only the first hit gets a joint. Straight segments
            // are checked with IsOnLine and arcs with IsOnArc using the segment's bulge. A point
            // on no segment changes nothing.
            for (int i = 1; i < mVertexs.Length; i++)
            {
                Vertex v2 = mVertexs[i];
                if (Tools.IsOnLine(Point.Round(p), new Point(v1.X, v1.Y), new Point(v2.X, v2.Y))
                    || Tools.IsOnArc(new Point(v1.X, v1.Y), new Point(v2.X, v2.Y), v1.Bulge, Point.Round(p)))
                {
                    // A click near the first vertex on the first segment sets the start joint, and
                    // a click near the last vertex sets the end joint. Anywhere else on a segment,
                    // a split joint is added.
                    if (Tools.IsNear(new PointF(v1.X, v1.Y), p) && i == 1)//节头在首部
                    {
                        Joint j = new Joint(1, jtType, true);
                        // Types "2", "14", "3" and "15" are created hidden here as in SetTextMark,
                        // so a start or end joint of those types draws in gray.
                        if (j.Type == "2" || j.Type == "14" || j.Type == "3" || j.Type == "15")
                            j.IsDraw = false;
                        if (mVertexs[0].JieTous.Count > 0)
                        {
                            mVertexs[0].JieTous[0] = j;
                        }
                        else
                        {
                            mVertexs[0].JieTous.Add(j);
                        }
                        return;
                    }
                    if (Tools.IsNear(new PointF(v2.X, v2.Y), p) && i == mVertexs.Length - 1)//节头在尾部
                    {
                        Joint j = new Joint(1, jtType, true);
                        if (j.Type == "2" || j.Type == "14" || j.Type == "3" || j.Type == "15")
                            j.IsDraw = false;
                        if (mVertexs[mVertexs.Length - 1].JieTous.Count > 0)
                        {
                            mVertexs[mVertexs.Length - 1].JieTous[0] = j;
                        }
                        else
                        {
                            mVertexs[mVertexs.Length - 1].JieTous.Add(j);
                        }
                        return;
                    }
                    if (jtType.IndexOf("$") > -1)
                    {
                        MessageBox.Show("节头为$禁止拆分线");
                        return;
                    }
                    Joint jj = new Joint(1, jtType, true);
                    // The label text is a fixed caption followed by the segment number, and its
                    // point is half the segment's delta, not an absolute position. Its Sign, (1,
                    // vertex count), lies past the current numbering, and refreshTextPoint later
                    // recomputes both.
                    TextLable tl = new TextLable("拆段" + i.ToString(), new PointF((v2.X - v1.X) / 2, (v2.Y - v1.Y) / 2), 0, 1, new Tuple<int, int>(1, mVertexs.Length), new PointF(), true, false);
                    jj.length = tl;

                    // Split joints must start at index 1, so a vertex without joints first gets an
                    // empty placeholder at index 0 (LX 0).
                    if (mVertexs[i - 1].JieTous.Count > 0)
                    {
                        mVertexs[i - 1].JieTous.Add(jj);
                    }
                    else
                    {
                        mVertexs[i - 1].JieTous.Add(new Joint() { LX = 0 });
                        mVertexs[i - 1].JieTous.Add(jj);
                    }
                    return;
                }
                v1 = v2;
            }
        }

        public void changeArc(PointF p)
        {

            Vertex v1 = mVertexs[0];
            // Only the first segment under the point is toggled, and the hit test matches the
            // segment's current form, line or arc.
            for (int i = 1; i < mVertexs.Length; i++)
            {
                Vertex v2 = mVertexs[i];
                //变成半圆弧
                if (v1.Bulge == 0)
                {
                    if (Tools.IsOnLine(Point.Round(p), new Point(v1.X, v1.Y), new Point(v2.X, v2.Y)))
                    {
                        // Toggles a segment between a straight line and an arc with bulge 25,
                        // which BuildPath draws as a 100-degree sweep.
                        mVertexs[i - 1].Bulge = 25;
                        return;
                    }
                }
                else
                {
                    if (Tools.IsOnArc(new Point(v1.X, v1.Y), new Point(v2.X, v2.Y), v1.Bulge, Point.Round(p)))
                    {
                        mVertexs[i - 1].Bulge = 0;
                        return;
                    }
                }
                v1 = v2;
            }
        }

        /// <summary>
        /// lx 0 flips the hook direction. lx 1 to 3 set a ray, square or right-angle hook with its
        /// default label. lx 4 removes the hook and clears its label.
        /// </summary>
        public void changeDuanBu(int lx, bool start)
        {
            // lx 0 negates the current type, so a type of 0 stays 0. The other values replace both
            // the hook type and the label, discarding any user label.
            if (lx == 0)
            {
                if (start)
                {
                    mStartType = (sbyte)(-1 * mStartType);
                }
                else
                {
                    mEndType = (sbyte)(-1 * mEndType);
                }
            }
            else if (lx == 1)
            {
                if (start)
                {
                    mStartType = 1;
                    StartCD = "F";
                }
                else
                {
                    mEndType = 1;
                    EndCD = "F";
                }
            }
            else if (lx == 2)
            {
                if (start)
                {
                    mStartType = 2;
                    StartCD = "C1";
                }
                else
                {
                    mEndType = 2;
                    EndCD = "C2";
                }
            }
            else if (lx == 3)
            {
                if (start)
                {
                    mStartType = 3;
                    StartCD = "R";
                }
                else
                {
                    mEndType = 3;
                    EndCD = "R";
                }
            }
            else if (lx == 4)
            {
                if (start)
                {
                    mStartType = 0;
                    StartCD = "";
                }
                else
                {
                    mEndType = 0;
                    EndCD = "";
                }
            }
        }

        /// <summary>
        /// 从文字开始遍历合并节头文字，并且将输入字输入结果set到文字标记处
        /// </summary>
        /// <param name="sign">遍历信息</param>
        /// <param name="mark">存储信息</param>
        /// <returns>是否成功匹配</returns>
        public bool MatchText(Tuple<int, int> sign, Tuple<int, int> mark)
        {
            //第一轮：查找与标记中，相同的文字进行合并
            TextLable tl = new TextLable();
            // The first pass finds the label whose Sign equals mark, the source to link to. The
            // last match wins, and with no match an empty default label is used.
            for (int i = 0; i < mVertexs.Length - 1; i++)
            {
                var xx = mVertexs[i].length.Sign;
                if (xx.Item1 == mark.Item1 && xx.Item2 == mark.Item2)
                {
                    tl = mVertexs[i].length;
                }
            }

            //第二轮：查找与输入相同的线，进行文字结属性引入合并
            for (int i = 0; i < mVertexs.Length - 1; i++)
            {
                var xx = mVertexs[i].length.Sign;
                // Linking a label to itself is refused. Every iteration continues, so the method
                // returns false.
                if (mark.Item1 == sign.Item1 && mark.Item2 == sign.Item2)
                {
                    continue;
                }
                // The first label whose Sign equals sign becomes linked. It takes mark as its
                // Mark, a light gray color and the source's text. SetTextMark then keeps its text
                // in step with the source until cancelMark clears the link.
                if (xx.Item1 == sign.Item1 && xx.Item2 == sign.Item2)
                {
                    TextLable matchingLabel = mVertexs[i].length;
                    matchingLabel.Mark = mark;
                    matchingLabel.Color = Color.FromArgb(226, 226, 226);
                    matchingLabel.Text = tl.Text;
                    mVertexs[i].length = matchingLabel;
                    return true;
                }
            }
            return false;
        }

        public void cancelMark()
        {
            // Covers every vertex, including the last, and resets each label to black with no link
            // mark.
            for (int i = 0; i < mVertexs.Length; i++) 
            {
                TextLable tl = mVertexs[i].length;
                tl.Color = Color.Black;
                tl.Mark = null;
                mVertexs[i].length = tl;
            }
        }

        public void ShowAngle(int index)
        {
            // Any non-zero state, including the rotated states 2 to 4 set by ChangeAngleState, is
            // turned back to 0.
            if (mVertexs[index].AngState == 0)
            {
                mVertexs[index].AngState = 1;
            }
            else if (mVertexs[index].AngState != 0)
            {
                mVertexs[index].AngState = 0;
            }
        }

        /// <summary>
        /// 改变顶点角度
        /// </summary>
        /// <param name="index"></param>
        public void ChangeAngleState(int index)
        {
            int state = mVertexs[index].AngState;
            // Cycles 0→1→2→3→4→1, so once shown, an angle never returns to hidden by this call.
            // ShowAngle is the toggle to hidden.
            if (state < 4)
                mVertexs[index].AngState = state + 1;
            else if (state == 4)
                mVertexs[index].AngState = 1;
        }

        public void HideJT(Tuple<int, int, int> tu)
        {
            // Flips visibility. Hidden joints are still drawn by DrawJoints, but in light gray.
            mVertexs[tu.Item2].JieTous[tu.Item3].IsDraw = !mVertexs[tu.Item2].JieTous[tu.Item3].IsDraw;
        }

        public void ChangeAlignment(TextMark textMark, int alignment)
        {
            if (textMark.Mark is Tuple<int, int>)
            {
                Tuple<int, int> mk = (Tuple<int, int>)textMark.Mark;
                // Compares the kind without masking bit 0x8000, and only segments' own labels are
                // changed, not joint labels with the same number.
                if (mk.Item1 == 1)
                {
                    for (int i = 0; i < mVertexs.Length - 1; i++)
                    {
                        if (mVertexs[i].length.Sign.Item1 == mk.Item1 && mVertexs[i].length.Sign.Item2 == mk.Item2)
                        {
                            var ttt = mVertexs[i].length;
                            ttt.Alignment = alignment;
                            mVertexs[i].length = ttt;
                        }
                    }
                }
            }
        }

        public void Transform(System.Drawing.Drawing2D.Matrix matrix)
        {
            //生成一个不带位移平移矩阵
            float[] ff = matrix.Elements;
            // Label dPoint values are offsets from their anchor, so they take only the rotation,
            // scale and shear part of the matrix. Applying the translation would move each offset.
            System.Drawing.Drawing2D.Matrix m = new System.Drawing.Drawing2D.Matrix(ff[0], ff[1], ff[2], ff[3], 0, 0);

            for (int i = 0; i < mVertexs.Length; i++)
            {
                // Vertices take the full transform, truncated to int. Joint points and label
                // anchors are not transformed here and are recomputed by refreshTextPoint on the
                // next draw.
                var xx = Tools.TransformPoint(matrix, new Point(mVertexs[i].X, mVertexs[i].Y));
                mVertexs[i].X = (int)xx.X;
                mVertexs[i].Y = (int)xx.Y;

                if (mVertexs[i].length.Text != null && mVertexs[i].length.Text != "")
                {
                    mVertexs[i].length.dPoint = Tools.TransformVector(m, mVertexs[i].length.dPoint);
                }
                for (int j = 0; j < mVertexs[i].JieTous.Count; j++)
                {
                    if (mVertexs[i].JieTous[j].length.Text != null && mVertexs[i].JieTous[j].length.Text != "")
                    {
                        mVertexs[i].JieTous[j].length.dPoint = Tools.TransformVector(m, mVertexs[i].JieTous[j].length.dPoint);
                    }
                }
            }
            // A negative determinant means a mirror, which reverses winding. Hook signs are negated
            // so hooks keep bending to the same side of the bar.
            if (ff[0] * ff[3] - ff[1] * ff[2] < 0)
            {
                if (mStartType != 0)
                    mStartType = (sbyte)-mStartType;
                if (mEndType != 0)
                    mEndType = (sbyte)-mEndType;
            }
            m.Dispose();
        }

        /// <summary>
        /// 线上端部双击，设置是否显示端部标注
        /// </summary>
        /// <param name="textMark"></param>
        public void SetShowDb(TextMark textMark)
        {
            if (textMark.Mark is Tuple<int, int>)
            {
                Tuple<int, int> mk = (Tuple<int, int>)textMark.Mark;
                // The kind is compared without masking, and only the end-label mark (4, 0 or 1)
                // toggles anything. Other marks are ignored.
                if (mk.Item1 == 4)
                {
                    //开始端处理
                    if (mk.Item2 == 0)
                    {
                        StartCDDraw = !StartCDDraw;
                    }
                    else if (mk.Item2 == 1)//结束端处理
                    {
                        EndCDDraw = !EndCDDraw;
                    }
                }
            }
        }

        /// <summary>
        /// 设置开始端或结束端连折
        /// </summary>
        /// <param name="start">是否为开始端</param>
        internal void ToggleStartLine(bool start)
        {
            // Toggles between 0 and 7. Any other stored value is left unchanged.
            if (start)
            {
                if (mSLineType == 0)
                {
                    mSLineType = 7;
                }
                else if (mSLineType == 7)
                    mSLineType = 0;
            }
            else
            {
                if (mELineType == 0)
                {
                    mELineType = 7;
                }
                else if (mELineType == 7)
                    mELineType = 0;
            }
        }

        /// <summary>
        /// 设置虚线
        /// </summary>
        /// <param name="alongLine">沿线还是反向</param>
        internal void ToggleDashMode(bool alongLine)
        {
            // Dash modes need at least one split vertex (more than one joint). The walk in Draw
            // relies on one, so without it the call does nothing.
            bool noSplitVertex = true;//检测是否有节头
            // Only the last vertex's end joint counts as well, since the scan covers every vertex.
            // One joint on a vertex is not enough, because it may be an end joint or a
            // placeholder.
            for (int i = 0; i < mVertexs.Length; i++)
            {
                if (mVertexs[i].JieTous.Count > 1)
                {
                    noSplitVertex = false;
                    break;
                }
            }
            if (noSplitVertex)
                return;

            // Picking the active mode again turns the overlay off, and picking the other mode
            // switches to it directly.
            if (alongLine)
            {
                if (mDashLine != 1)
                    mDashLine = 1;
                else
                    mDashLine = 0;
            }
            else
            {
                if (mDashLine != 2)
                    mDashLine = 2;
                else
                    mDashLine = 0;
            }
        }

        /// <summary>
        /// Adds a vertex grip for each vertex, a bulge grip at each arc midpoint, and two cross
        /// grips 10 units beyond the ends. On an arc end, the cross sits along the tangent rather
        /// than the chord.
        /// </summary>
        public void GetGrip(List<Grip> grips)
        {
            // A shape with fewer than two vertices gets no grips at all.
            if (mVertexs.Length < 2)
                return;
            for (int i = 0; i < mVertexs.Length; ++i)
            {
                //绘制顶点标志
                grips.Add(new CircleGrip(mVertexs[i].X, mVertexs[i].Y, i));
                if (mVertexs[i].Bulge != 0 && i != mVertexs.Length - 1)
                {
                    //圆弧中点夹点，封弧的夹点
                    var xx = Tools.ArcMidPoint(mVertexs[i].X, mVertexs[i].Y, mVertexs[i + 1].X, mVertexs[i + 1].Y, mVertexs[i].Bulge);
                    // An arc grip's sign carries the segment index and its bulge at creation, and
                    // sits on the arc's midpoint.
                    grips.Add(new CircleGrip(xx.X, xx.Y, new Tuple<int, int>(i, mVertexs[i].Bulge)));
                }
            }
            if (mVertexs[0].Bulge == 0)
            {
                //开始端夹点
                float x = mVertexs[0].X - mVertexs[1].X;
                float y = mVertexs[0].Y - mVertexs[1].Y;
                // Normalize returns false for a zero vector, for example when the first two
                // vertices coincide, and then no start grip is added.
                if (Tools.Normalize(ref x, ref y))
                {
                    grips.Add(new CrossGrip(mVertexs[0].X + x * 10, mVertexs[0].Y + y * 10, "start"));
                }
            }
            else
            {
                //开始端夹点
                //圆弧中点
                var xx = Tools.ArcCenter(mVertexs[0].X, mVertexs[0].Y, mVertexs[1].X, mVertexs[1].Y, mVertexs[0].Bulge);
                float x = mVertexs[0].X - xx.X;
                float y = mVertexs[0].Y - xx.Y;
                // The radius vector from the centre is flipped for a negative bulge so that
                // turning it 90 degrees to (y, −x) gives a tangent pointing away from the bar.
                if (mVertexs[0].Bulge < 0)
                {
                    x = -x; y = -y;
                }
                if (Tools.Normalize(ref x, ref y))
                {
                    grips.Add(new CrossGrip(mVertexs[0].X + y * 10, mVertexs[0].Y - x * 10, "start"));
                }
            }
            if (mVertexs[mVertexs.Length - 2].Bulge == 0)
            {
                //结束端夹点
                float x = mVertexs[mVertexs.Length - 1].X - mVertexs[mVertexs.Length - 2].X;
                float y = mVertexs[mVertexs.Length - 1].Y - mVertexs[mVertexs.Length - 2].Y;
                if (Tools.Normalize(ref x, ref y))
                {
                    grips.Add(new CrossGrip(mVertexs[mVertexs.Length - 1].X + x * 10, mVertexs[mVertexs.Length - 1].Y + y * 10, "end"));
                }
            }
            else
            {
                //结束端夹点
                //圆弧中点
                var xx = Tools.ArcCenter(mVertexs[mVertexs.Length - 2].X, mVertexs[mVertexs.Length - 2].Y, mVertexs[mVertexs.Length - 1].X, mVertexs[mVertexs.Length - 1].Y, mVertexs[mVertexs.Length - 2].Bulge);
                float x = mVertexs[mVertexs.Length - 1].X - xx.X;
                float y = mVertexs[mVertexs.Length - 1].Y - xx.Y;
                // At the end, the flip is for a positive bulge, the mirror of the start rule,
                // because the arc is entered there rather than left.
                if (mVertexs[mVertexs.Length - 2].Bulge > 0)
                {
                    x = -x;
                    y = -y;
                }
                if (Tools.Normalize(ref x, ref y))
                {
                    grips.Add(new CrossGrip(mVertexs[mVertexs.Length - 1].X + y * 10, mVertexs[mVertexs.Length - 1].Y - x * 10, "end"));
                }
            }
        }

        /// <summary>
        /// Collects only real joints (LX 1). On the last vertex only joint 0 is taken, and it is
        /// skipped when its type is "$".
        /// </summary>
        public void GetJoint(List<Joint> JieTous)
        {
            // The caller's list is cleared first, so it ends up holding only this shape's joints.
            JieTous.Clear();
            if (mVertexs.Length < 2)
                return;
            // The loop excludes the last vertex, whose end joint is added separately below.
            for (int i = 0; i < mVertexs.Length - 1; ++i)
            {
                Vertex v = mVertexs[i];
                if (v.JieTous == null)
                {
                    continue;
                }
                for (int j = 0; j < v.JieTous.Count; j++)
                {
                    if (v.JieTous[j].LX == 1)
                        JieTous.Add(v.JieTous[j]);
                }
            }

            //需要添加最后一个节头
            if (mVertexs[mVertexs.Length - 1].JieTous.Count > 0)
            {
                if (mVertexs[mVertexs.Length - 1].JieTous[0].LX == 1 && mVertexs[mVertexs.Length - 1].JieTous[0].Type != "$")
                {
                    JieTous.Add(mVertexs[mVertexs.Length - 1].JieTous[0]);
                }
            }
        }

        /// <summary>
        /// Recomputes every label position, angle and Sign number from the geometry, and renumbers
        /// plain labels as L1, L2 and so on in segment order. Labels starting with a letter or
        /// space, or containing a plus sign, keep their text.
        /// </summary>
        public void refreshTextPoint()
        {
            int counter = 0;
            // Segments are walked in order, and counter numbers every label visited, giving the
            // (1, n) Sign values that DrawLabel and SetTextMark match against.
            for (int i = 0; i < mVertexs.Length - 1; ++i)
            {
                Vertex v1 = mVertexs[i];
                Vertex v2 = mVertexs[i + 1];
                if (v1.Bulge == 0)
                {
                    float dx = v2.X - v1.X;
                    float dy = v2.Y - v1.Y;
                    var angle = Math.Atan2(dy, dx);
                    int newAngle = (int)(angle / Math.PI * 180);
                    // The upright range here is 80 to 260 degrees, but Atan2 never exceeds 180, so
                    // headings above 80 or below −100 are turned. For example, 100 becomes 280 and
                    // −90 stays −90.
                    if ((newAngle > 80 && newAngle < 260) || (newAngle > -280 && newAngle < -100))
                    {
                        newAngle += 180;
                        while (newAngle > 360)
                            newAngle -= 360;
                    }

                    //节头计数
                    int jtCount = v1.JieTousCount;
                    // A start joint is pinned to the first vertex and follows the first segment's
                    // heading. It is not counted among the split joints.
                    if (i == 0 && jtCount > 0 && v1.JieTous[0].LX == 1)
                    {
                        //开始标标记不为线标注
                        --jtCount;
                        v1.JieTous[0].Point = new PointF(v1.X, v1.Y);
                        v1.JieTous[0].Angle = newAngle;
                    }
                    // The end joint on the last vertex gets the final straight segment's heading.
                    // For an arc end, the angle is set after the loop instead.
                    if (i == mVertexs.Length - 2 && v2.JieTous.Count > 0 && v2.JieTous[0].LX == 1)
                    {
                        //下一节点为尾时也不为线标注
                        v2.JieTous[0].Point = new PointF(v2.X, v2.Y);
                        v2.JieTous[0].Angle = newAngle;
                    }

                    //线标记
                    var tu = new Tuple<int, int>(1, counter);
                    //标签偏移数
                    var stepX = dx / 2;
                    var stepY = dy / 2f;
                    // A segment with n split joints is cut into n + 1 equal steps. The main label
                    // sits halfway along the first step. For example, 1 joint on a 300-unit
                    // segment puts the joint at 150 and the label at 75.
                    if (jtCount > 0)
                    {
                        stepX = dx / (jtCount + 1);
                        stepY = dy / (jtCount + 1);
                    }
                    PointF point = new PointF(v1.X, v1.Y);
                    PointF c_PointF = new PointF(stepX + point.X, stepY + point.Y);
                    PointF xx = c_PointF;
                    // With split joints the main label moves to the middle of the first step.
                    // Without them it stays at the segment's midpoint.
                    if (jtCount > 0)
                    {
                        xx = new PointF((c_PointF.X + point.X) / 2, (c_PointF.Y + point.Y) / 2);
                    }

                    int angle1 = newAngle;
                    //然后所有文字的mark都 counter++
                    TextLable tl = v1.length;
                    // Null text is left as null and is neither renamed nor skipped, while plain
                    // text becomes "L" followed by counter plus one.
                    if (tl.Text != null && !reg.Match(tl.Text).Success && tl.Text.IndexOf("+") == -1 && tl.Text.IndexOf("＋") == -1)
                    {
                        tl.Text = "L" + (counter + 1).ToString();
                        v1.length = tl;
                    }
                    v1.length.Angle = angle1;
                    v1.length.Point = xx;
                    v1.length.Sign = tu;
                    counter++;

                    if (jtCount > 0)
                    {
                        for (int j = 0; j < v1.JieTous.Count; j++)
                        {
                            // Joint 0 on the first vertex is the start joint and has no label
                            // here. On other vertices, joint 0 is still visited, and any joint
                            // with empty text gets no position or number.
                            if (i == 0 && j == 0)
                                continue;
                            tl = v1.JieTous[j].length;
                            if (tl.Text != null && tl.Text != "")
                            {
                                tu = new Tuple<int, int>(1, counter);
                                // "$" joints are placed by comparing the two adjacent lengths
                                // instead of by equal steps. The joint goes at 60% of the span
                                // when the first length is larger, else at 40%. Non-numeric
                                // lengths are replaced with 20 (first joint) or 21 (second joint)
                                // so they can be parsed.
                                if (v1.JieTous[j].Type == "$")
                                {
                                    if (j == 1)
                                    {
                                        PointF p = new PointF(v1.X, v1.Y);
                                        // For the first "$" joint, the span runs from the vertex
                                        // over two steps. For a 200-unit span where the main
                                        // length is 300 and the joint's is 200, the joint goes to
                                        // 120, the main label to 60 and the joint label to 160.
                                        PointF p2 = new PointF(p.X + stepX * 2, p.Y + stepY * 2);
                                        //覆盖长度文字
                                        if (!System.Text.RegularExpressions.Regex.IsMatch(v1.length.Text, "^[0-9]"))
                                            v1.length.Text = "20";
                                        //覆盖节头两端长度文字
                                        if (!System.Text.RegularExpressions.Regex.IsMatch(v1.JieTous[j].length.Text, "^[0-9]"))
                                            v1.JieTous[j].length.Text = "20";
                                        int length = int.Parse(v1.length.Text);
                                        int length2 = int.Parse(v1.JieTous[j].length.Text);
                                        float headerOffset = Tools.DistanceF(p, p2);
                                        if (length > length2)
                                            headerOffset *= 0.6f;
                                        else
                                            headerOffset *= 0.4f;

                                        var _x = p2.X - p.X;
                                        var _y = p2.Y - p.Y;
                                        Tools.Normalize(ref _x, ref _y);
                                        PointF headerPoint = new PointF(p.X + _x * headerOffset, p.Y + _y * headerOffset);

                                        v1.JieTous[j].Point = headerPoint;
                                        v1.length.Point = new PointF((p.X + headerPoint.X) / 2, (p.Y + headerPoint.Y) / 2);
                                        v1.JieTous[j].length.Point = new PointF((p2.X + headerPoint.X) / 2, (p2.Y + headerPoint.Y) / 2);

                                        v1.JieTous[j].length.Angle = angle1;
                                        v1.JieTous[j].length.Sign = tu;
                                        v1.JieTous[j].Angle = angle1;
                                    }
                                    else if (j == 2)
                                    {
                                        // The second "$" joint measures its span from the end of
                                        // the first step, and places the previous joint's label
                                        // halfway between the two joints.
                                        PointF p = c_PointF;
                                        PointF p2 = new PointF(p.X + stepX * 2, p.Y + stepY * 2);
                                        //覆盖节头两端长度文字
                                        if (!System.Text.RegularExpressions.Regex.IsMatch(v1.JieTous[j - 1].length.Text, "^[0-9]"))
                                            v1.JieTous[j - 1].length.Text = "21";
                                        if (!System.Text.RegularExpressions.Regex.IsMatch(v1.JieTous[j].length.Text, "^[0-9]"))
                                            v1.JieTous[j].length.Text = "21";


                                        int length = int.Parse(v1.JieTous[j - 1].length.Text);
                                        int length2 = int.Parse(v1.JieTous[j].length.Text);
                                        float headerOffset = Tools.DistanceF(p, p2);
                                        if (length > length2)
                                            headerOffset *= 0.6f;
                                        else
                                            headerOffset *= 0.4f;

                                        var _x = p2.X - p.X;
                                        var _y = p2.Y - p.Y;
                                        Tools.Normalize(ref _x, ref _y);
                                        PointF headerPoint = new PointF(p.X + _x * headerOffset, p.Y + _y * headerOffset);

                                        v1.JieTous[j].Point = headerPoint;
                                        v1.JieTous[j - 1].length.Point = new PointF((v1.JieTous[j - 1].Point.X + headerPoint.X) / 2, (v1.JieTous[j - 1].Point.Y + headerPoint.Y) / 2);
                                        v1.JieTous[j].length.Point = new PointF((p2.X + headerPoint.X) / 2, (p2.Y + headerPoint.Y) / 2);

                                        v1.JieTous[j].length.Angle = angle1;
                                        v1.JieTous[j].length.Sign = tu;
                                        v1.JieTous[j].Angle = angle1;
                                    }
                                }
                                else
                                {
                                    // A normal joint sits at the end of the current step, and its
                                    // label at the middle of the next. On a 300-unit segment with
                                    // two joints, step 100, the joints land at 100 and 200 with
                                    // labels at 150 and 250.
                                    v1.JieTous[j].Point = c_PointF;

                                    point = c_PointF;
                                    c_PointF = new PointF(stepX + point.X, stepY + point.Y);
                                    xx = new PointF((c_PointF.X + point.X) / 2, (c_PointF.Y + point.Y) / 2);
                                    point = c_PointF;
                                    angle1 = newAngle;
                                    if (tl.Text != null && !reg.Match(tl.Text).Success && tl.Text.IndexOf("+") == -1 && tl.Text.IndexOf("＋") == -1)
                                    {
                                        tl.Text = "L" + (counter + 1).ToString();
                                        v1.JieTous[j].length = tl;
                                    }
                                    v1.JieTous[j].length.Angle = angle1;
                                    v1.JieTous[j].length.Point = xx;
                                    v1.JieTous[j].length.Sign = tu;
                                    v1.JieTous[j].Angle = angle1;
                                }
                                // Only joints with label text advance the counter, so numbers stay
                                // continuous across segments.
                                counter++;
                            }
                        }
                    }
                }
                else
                {
                    // Arc segments place labels and joints along the circle through the two
                    // vertices with this bulge, rather than along the chord.
                    PointF center = Tools.ArcCenter(v1.X, v1.Y, v2.X, v2.Y, v1.Bulge);
                    float dx = v1.X - center.X, dy = v1.Y - center.Y;
                    float radius = (float)Math.Sqrt(dx * dx + dy * dy);
                    float startAngle = (float)Math.Atan2(dy, dx);

                    //第二个点
                    float dx2 = v2.X - center.X, dy2 = v2.Y - center.Y;
                    float endAngle = (float)Math.Atan2(dy2, dx2);
                    if (v1.Bulge > 0)
                    {
                        // Both angles are unwrapped so the arc runs forward for a positive bulge
                        // and backward for a negative one.
                        while (endAngle < startAngle)
                            endAngle += (float)(Math.PI * 2);
                    }
                    else
                    {
                        while (endAngle > startAngle)
                            startAngle += (float)(Math.PI * 2);
                    }

                    //节头计数
                    int jtCount = v1.JieTousCount;
                    if (i == 0 && jtCount > 0 && v1.JieTous[0].LX == 1)
                        --jtCount;

                    //关键点
                    TextLable arcLabel = v1.length;
                    if (jtCount == 0)
                    {
                        //当为弧线时，没有存储点，必须重新新建点
                        var tu = new Tuple<int, int>(1, counter);
                        // With no split joints, the single label goes to the arc's midpoint.
                        PointF arcMid = Tools.ArcMidPoint(v1.X, v1.Y, v2.X, v2.Y, v1.Bulge);
                        double chordAngle = Math.Atan2(v2.Y - v1.Y, v2.X - v1.X);
                        int ang = (int)(chordAngle / Math.PI * 180);
                        int ang1 = ang;
                        // The chord angle is folded into −90..90 so an arc label is never upside
                        // down.
                        if (ang > 90)
                        {
                            // For example, a chord at 120 degrees gives a label at 60, and one at
                            // −150 gives 30.
                            ang1 = 180 - ang;
                        }
                        if (ang < -90)
                        {
                            ang1 = ang + 180;
                        }
                        //然后所有文字的mark都 counter++
                        if (arcLabel.Text != null && !reg.Match(arcLabel.Text).Success && arcLabel.Text.IndexOf("+") == -1 && arcLabel.Text.IndexOf("＋") == -1)
                        {
                            arcLabel.Text = "L" + (counter + 1).ToString();
                            v1.length = arcLabel;
                        }
                        v1.length.Angle = ang1;
                        v1.length.Point = arcMid;
                        v1.length.Sign = tu;

                        //添加开始端节头
                        if (i == 0 && v1.JieTous.Count > 0 && v1.JieTous[0].LX == 1)
                        {
                            v1.JieTous[0].Point = new PointF(v1.X, v1.Y);
                            // The start joint on an arc points at −2 times the bulge rather than
                            // along the chord.
                            v1.JieTous[0].Angle = v1.Bulge * -2;
                        }
                        counter++;
                    }
                    else
                    {
                        float sweepAngle = endAngle - startAngle;
                        // Each arc piece spans sweep / (n + 1). Labels sit at the odd half-steps
                        // and joints at the even ones. The rotations below step around the centre
                        // by these amounts.
                        float halfStep = (sweepAngle / ((float)(jtCount + 1) * 2));
                        // The start point is rebuilt on the circle from its direction and radius,
                        // so it lies exactly at radius even after rounding.
                        float startX = dx;
                        float startY = dy;
                        Tools.Normalize(ref startX, ref startY);
                        startX = center.X + startX * radius;
                        startY = center.Y + startY * radius;
                        //第一节点
                        PointF labelPoint = new PointF(v1.X, v1.Y);
                        //第二节点
                        PointF jointPoint = new PointF(v1.X, v1.Y);
                        for (int j = 0; j < v1.JieTous.Count; j++)
                        {
                            //涉及到连折段部，最后特殊处理
                            var tu = new Tuple<int, int>(1, counter);
                            if (j == 0)
                            {
                                //始终能求出标注点坐标//始终的开始点+原值
                                var labelX = (float)(center.X + ((startX - center.X) * Math.Cos(-halfStep) + (startY - center.Y) * Math.Sin(-halfStep)));
                                var labelY = (float)(center.Y + (-(startX - center.X) * Math.Sin(-halfStep) + (startY - center.Y) * Math.Cos(-halfStep)));
                                //第二节点
                                var jointX = (float)(center.X + ((jointPoint.X - center.X) * Math.Cos(-halfStep * 2) + (jointPoint.Y - center.Y) * Math.Sin(-halfStep * 2)));
                                var jointY = (float)(center.Y + (-(jointPoint.X - center.X) * Math.Sin(-halfStep * 2) + (jointPoint.Y - center.Y) * Math.Cos(-halfStep * 2)));

                                //根节头的角度
                                double ang = (startAngle + halfStep * (j * 2 + 1)) * 180f / Math.PI + 90;
                                if ((ang > 80 && ang < 260) || (ang > -280 && ang < -100))
                                {
                                    ang += 180;
                                    while (ang > 360)
                                        ang -= 360;
                                }
                                double ang1 = ang;
                                ang = (startAngle + halfStep * (j * 2)) * 180f / Math.PI + 90;
                                if ((ang > 80 && ang < 260) || (ang > -280 && ang < -100))
                                {
                                    ang += 180;
                                    while (ang > 360)
                                        ang -= 360;
                                }
                                double ang2 = ang;
                                arcLabel = v1.JieTous[j].length;
                                if (arcLabel.Text != null && !reg.Match(arcLabel.Text).Success && arcLabel.Text.IndexOf("+") == -1 && arcLabel.Text.IndexOf("＋") == -1)
                                {
                                    arcLabel.Text = "L" + (counter + 1).ToString();
                                    v1.JieTous[j].length = arcLabel;
                                }
                                // For j 0, the segment's own label is positioned at the first
                                // half-step, and joint 0 stays at the arc start. Joint 0's label
                                // text is still renumbered if plain.
                                v1.length.Angle = (int)ang1;
                                v1.length.Point = new PointF(labelX, labelY);
                                v1.length.Sign = tu;

                                v1.JieTous[j].Point = jointPoint;
                                v1.JieTous[j].Angle = (int)ang2;

                                labelPoint.X = labelX;
                                labelPoint.Y = labelY;
                                jointPoint.X = jointX;
                                jointPoint.Y = jointY;
                                counter++;
                            }
                            else
                            {
                                //能求出标注点坐标//始终的开始点+原值
                                var labelX = (float)(center.X + ((labelPoint.X - center.X) * Math.Cos(-halfStep * 2) + (labelPoint.Y - center.Y) * Math.Sin(-halfStep * 2)));
                                var labelY = (float)(center.Y + (-(labelPoint.X - center.X) * Math.Sin(-halfStep * 2) + (labelPoint.Y - center.Y) * Math.Cos(-halfStep * 2)));
                                //第二节点
                                var jointX = (float)(center.X + ((jointPoint.X - center.X) * Math.Cos(-halfStep * 2) + (jointPoint.Y - center.Y) * Math.Sin(-halfStep * 2)));
                                var jointY = (float)(center.Y + (-(jointPoint.X - center.X) * Math.Sin(-halfStep * 2) + (jointPoint.Y - center.Y) * Math.Cos(-halfStep * 2)));

                                arcLabel = v1.JieTous[j].length;
                                if (arcLabel.Text != null && !reg.Match(arcLabel.Text).Success && arcLabel.Text.IndexOf("+") == -1 && arcLabel.Text.IndexOf("＋") == -1)
                                {
                                    arcLabel.Text = "L" + (counter + 1).ToString();
                                    v1.JieTous[j].length = arcLabel;
                                }

                                //根节头的角度
                                double ang = (startAngle + halfStep * (j * 2 + 1)) * 180f / Math.PI + 90;
                                if ((ang > 80 && ang < 260) || (ang > -280 && ang < -100))
                                {
                                    ang += 180;
                                    while (ang > 360)
                                        ang -= 360;
                                }
                                double ang1 = ang;
                                v1.JieTous[j].length.Angle = (int)ang1;
                                v1.JieTous[j].length.Point = new PointF(labelX, labelY);
                                v1.JieTous[j].length.Sign = tu;

                                ang = (startAngle + halfStep * (j * 2)) * 180f / Math.PI + 90;
                                if ((ang > 80 && ang < 260) || (ang > -280 && ang < -100))
                                {
                                    ang += 180;
                                    while (ang > 360)
                                        ang -= 360;
                                }
                                double ang2 = ang;
                                v1.JieTous[j].Point = jointPoint;
                                v1.JieTous[j].Angle = (int)ang2;

                                labelPoint.X = labelX;
                                labelPoint.Y = labelY;
                                jointPoint.X = jointX;
                                jointPoint.Y = jointY;
                                // On arcs, every joint advances the counter, whether or not its
                                // label has text.
                                counter++;
                            }
                        }
                    }
                }
            }

            //结尾段部节头处理
            if (mVertexs[mVertexs.Length - 1].JieTous.Count > 0)
            {
                // The end joint is pinned to the last vertex only when its LX is 1. Placeholders
                // are left where they are.
                if (mVertexs[mVertexs.Length - 1].JieTous[0].LX == 1)
                {
                    mVertexs[mVertexs.Length - 1].JieTous[0].Point = new PointF(mVertexs[mVertexs.Length - 1].X, mVertexs[mVertexs.Length - 1].Y);

                    if (mVertexs[mVertexs.Length - 2].Bulge != 0)
                    {
                        // The end joint on an arc takes its angle as twice the bulge, the mirror
                        // of the start joint's −2 × bulge.
                        mVertexs[mVertexs.Length - 1].JieTous[0].Angle = mVertexs[mVertexs.Length - 2].Bulge * 2;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the leftmost and rightmost vertices (type 0) or the topmost and bottommost (any
        /// other type). On ties, the first one found wins.
        /// </summary>
        public void GetPoint(int type, ref Point p1, ref Point p2)
        {
            //0:横
            //1:纵
            p1 = new Point(mVertexs[0].X, mVertexs[0].Y);
            // Both results start at the first vertex, and strict comparisons keep the earliest
            // extreme vertex on ties.
            p2 = new Point(mVertexs[0].X, mVertexs[0].Y);
            if (type == 0)
            {
                for (int i = 0; i < mVertexs.Length; i++)
                {
                    if (p1.X > mVertexs[i].X)
                        p1 = new Point(mVertexs[i].X, mVertexs[i].Y);
                    if (p2.X < mVertexs[i].X)
                        p2 = new Point(mVertexs[i].X, mVertexs[i].Y);
                }
            }
            else
            {
                for (int i = 0; i < mVertexs.Length; i++)
                {
                    if (p1.Y > mVertexs[i].Y)
                        p1 = new Point(mVertexs[i].X, mVertexs[i].Y);
                    if (p2.Y < mVertexs[i].Y)
                        p2 = new Point(mVertexs[i].X, mVertexs[i].Y);
                }
            }
        }

        /// <summary>
        /// Signed turn at vertex i, rounded to 5 degrees, positive or negative by the turn
        /// direction. i must be at least 1. At the last vertex, the next point is the vertex
        /// itself, giving a zero heading.
        /// </summary>
        public int GetAngle(int i)
        {
            //计算节点角度
            Vertex v2 = mVertexs[i];
            // Reads vertex i − 1, so calling it with i 0 fails. At the last vertex the outgoing
            // vector is zero and its heading is 0.
            if (i < mVertexs.Length - 1)
            {
                v2 = mVertexs[i + 1];
            }
            Vertex v1 = mVertexs[i];
            Vertex v = mVertexs[i - 1];
            Point p1 = new Point(v1.X - v.X, v1.Y - v.Y);
            Point p2 = new Point(v2.X - v1.X, v2.Y - v1.Y);

            float dAngle1 = (float)Math.Atan2(p1.Y, p1.X);
            float dAngle2 = (float)Math.Atan2(p2.Y, p2.X);
            int angle1 = (int)(dAngle1 / Math.PI * 180);
            int angle2 = (int)(dAngle2 / Math.PI * 180);

            float rx1 = p1.X;
            float ry1 = p1.Y;
            float rx2 = p2.X;
            float ry2 = p2.Y;
            Tools.Normalize(ref rx1, ref ry1);
            Tools.Normalize(ref rx2, ref ry2);
            // For example, previous (0, 0), vertex (100, 0) and next (100, 100) give headings 0
            // and 90 and a turn of 90. The cross product 1 is positive, so the result stays +90.
            // Next (100, −100) gives −90.
            int anglex = Math.Abs(angle2 - angle1);

            if (anglex > 180)
                anglex = 360 - anglex;

            // Rounds to the nearest 5 with remainders above 2 going up, so 47 gives 45 and 48
            // gives 50. anglex is non-negative here, so the sign term is +1.
            if (Math.Abs(anglex % 5) > 2)
                anglex = (int)((anglex / 5 * 5) + 5 * (anglex / Math.Abs(anglex)));
            else
                anglex = anglex / 5 * 5;

            if (rx1 * ry2 - ry1 * rx2 < 0)
            {
                anglex = -anglex;
            }
            if (anglex < -180)
                anglex += 360;
            return anglex;
        }

        /// <summary>
        /// Splits text into alternating runs: "*" runs are joint code letters and "_" runs are
        /// everything else. For example, "U300A" gives ["*","U"], ["_","300"], ["*","A"]. Empty
        /// text gives a single entry with both fields null.
        /// </summary>
        private List<string[]> getTS(string text)
        {
            List<string[]> strList = new List<string[]>();
            string[] strs = new string[2];
            // A new run starts whenever the character class switches between code letters and
            // anything else, so digits, separators and other letters all land in "_" runs.
            foreach (var cha in text)
            {
                // The code set is A, B, U, V, W and Q in either case, plus "$" and a full-width
                // asterisk.
                if (System.Text.RegularExpressions.Regex.IsMatch(cha.ToString(), "^[AaBbUuVvWwQq$＊]"))
                {
                    if (strs[0] == "_")
                    {
                        strList.Add(strs);
                        strs = new string[2];
                    }
                    strs[0] = "*";
                    strs[1] += cha.ToString();
                }
                else
                {
                    if (strs[0] == "*")
                    {
                        strList.Add(strs);
                        strs = new string[2];
                    }
                    strs[0] = "_";
                    strs[1] += cha.ToString();
                }
            }
            // The last run is always added, even when empty, which is why empty text gives one
            // entry with null fields.
            strList.Add(strs);
            return strList;//_ 为长度，*为节头
        }

        /// <summary>
        /// 写入
        /// </summary>
        /// <param name="stream"></param>
        internal void Save(FStream stream)
        {
            // Fixed header: a zero sub-record marker, then sub-version 4. Load reads the dash mode
            // only when this sub-version is above 3, so writing 4 here is what makes the mDashLine
            // field readable again.
            stream.WriteInt32(0);
            stream.WriteInt32(4);
            // Line type and width are saved only as flags. Any non-solid style is stored as not
            // solid, and any width other than 1 as not 1, so Load restores them as Dash and 2.
            if (LineType == DashStyle.Solid)
                stream.WriteBool(true);
            else
                stream.WriteBool(false);
            if (LineWidth == 1)
                stream.WriteBool(true);
            else
                stream.WriteBool(false);
            // From here on the field order must match Load exactly, since the stream has no field
            // tags.
            stream.WriteInt32(FontSize);
            // The start-line flag is folded into the end type: type plus 7 when mSLineType is 7. A
            // right-angle end (-3) with the flag becomes 4. Load treats any value above 3 as
            // flagged and subtracts 7, so end types must stay within -3..3 for this encoding to
            // round-trip.
            int startType = mStartType;
            if (mSLineType == 7)
                startType += mSLineType;
            stream.WriteInt32(startType);
            stream.WriteText(StartCD, System.Text.Encoding.UTF8);
            stream.WriteBool(StartCDDraw);
            int endType = mEndType;
            if (mELineType == 7)
                endType += mELineType;
            stream.WriteInt32(endType);
            stream.WriteText(EndCD, System.Text.Encoding.UTF8);
            stream.WriteBool(EndCDDraw);
            stream.WriteInt32(mDashLine);
            stream.WriteInt32(mVertexs.Length);
            for (int i = 0; i < mVertexs.Length; i++)
            {
                Vertex v = mVertexs[i];
                stream.WriteInt32(v.X);
                stream.WriteInt32(v.Y);
                stream.WriteInt32(v.Bulge);
                stream.WriteInt32(v.AngState);
                stream.WriteInt32(v.Angle);
                // Label points and offsets are truncated to int, so fractional positions are lost
                // on a save and load round trip.
                stream.WriteText(v.length.Text, System.Text.Encoding.UTF8);
                stream.WriteInt32((int)v.length.Point.X);
                stream.WriteInt32((int)v.length.Point.Y);
                stream.WriteInt32((int)v.length.dPoint.X);
                stream.WriteInt32((int)v.length.dPoint.Y);
                stream.WriteInt32(v.length.Angle);
                stream.WriteBool(v.length.huansuan);
                stream.WriteByte((byte)v.length.Alignment);
                stream.WriteBool(v.length.Rotate);
                // Only Item2 of a link mark is written, with −1 for none. Load rebuilds the mark
                // with kind 1.
                if (v.length.Mark != null)
                    stream.WriteInt32(v.length.Mark.Item2);
                else
                    stream.WriteInt32(-1);

                // Every joint is written, including placeholders whose LX is not 1, so joint
                // indices and the (2, i, j) marks keep their meaning after reload.
                stream.WriteInt32(v.JieTous.Count);
                for (int j = 0; j < v.JieTous.Count; j++)
                {
                    stream.WriteText(v.JieTous[j].Type, System.Text.Encoding.UTF8);
                    stream.WriteInt32(v.JieTous[j].LX);
                    stream.WriteInt32(v.JieTous[j].Diameter);
                    stream.WriteInt32(v.JieTous[j].CD);
                    stream.WriteBool(v.JieTous[j].IsDraw);
                    stream.WriteText(v.JieTous[j].length.Text, System.Text.Encoding.UTF8);
                    stream.WriteInt32((int)v.JieTous[j].length.Point.X);
                    stream.WriteInt32((int)v.JieTous[j].length.Point.Y);
                    stream.WriteInt32((int)v.JieTous[j].length.dPoint.X);
                    stream.WriteInt32((int)v.JieTous[j].length.dPoint.Y);
                    stream.WriteInt32(v.JieTous[j].length.Angle);
                    stream.WriteBool(v.JieTous[j].length.huansuan);
                    stream.WriteByte((byte)v.JieTous[j].length.Alignment);
                    stream.WriteBool(v.JieTous[j].length.Rotate);
                    if (v.JieTous[j].length.Mark != null)
                        stream.WriteInt32(v.JieTous[j].length.Mark.Item2);
                    else
                        stream.WriteInt32(-1);
                }
            }
        }

        /// <summary>
        /// 读取
        /// </summary>
        /// <param name="stream"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        internal bool Load(FStream stream, int version)
        {
            // Fields are assigned as they are read, so a failure partway leaves the earlier fields
            // changed. mVertexs is replaced only after every vertex has been read.
            try
            {
                // Save writes a zero marker, then the sub-version. The sub-version decides
                // whether vertex angles were stored as text (sub-version 0) and whether the dash
                // mode field is present.
                stream.ReadInt32();
                int subVersion = stream.ReadInt32();

                // Files below version 7 store line type as an int (1 solid, 2 dashed) and line
                // width as a raw int. Newer files store both as booleans, mirroring the writes in
                // Save.
                if (version < 7)//legacy gjs
                {
                    int lineType = stream.ReadInt32();
                    // Legacy line types other than 1 and 2 leave LineType at its current value.
                    if (lineType == 1)
                        LineType = DashStyle.Solid;
                    else if (lineType == 2)
                        LineType = DashStyle.Dash;
                    LineWidth = stream.ReadInt32();
                }
                else
                {
                    var solid = stream.ReadBool();
                    if (solid)
                        LineType = DashStyle.Solid;
                    else
                        LineType = DashStyle.Dash;
                    var thin = stream.ReadBool();
                    if (thin)
                        LineWidth = 1;
                    else
                        LineWidth = 2;
                }

                FontSize = stream.ReadInt32();
                // The stored int is narrowed to sbyte before the check, which is fine for the
                // encoded range of −3 to 10.
                sbyte startType = (sbyte)stream.ReadInt32();
                // Values above 3 can only come from the +7 folding in Save. For example 9 means
                // mSLineType 7 with mStartType 2, and 4 means mSLineType 7 with mStartType -3.
                if (startType > 3)
                {
                    mSLineType = 7;
                    mStartType = (sbyte)(startType - 7);
                }
                else
                    mStartType = startType;
                // String encoding depends on file version: UTF-8 above 7, the legacy reader from 4
                // to 7, and no end-label text at all at 3 or below, so StartCD keeps its
                // constructor value of empty.
                if (version > 7)
                    StartCD = stream.ReadText(System.Text.Encoding.UTF8);
                else if (version > 3)
                    StartCD = Tools.ReadLegacyText(stream);
                // Files at version 5 or below have no visibility flags, so StartCDDraw and
                // EndCDDraw keep their current values.
                if (version > 5)
                    StartCDDraw = stream.ReadBool();

                sbyte endType = (sbyte)stream.ReadInt32();
                if (endType > 3)
                {
                    mELineType = 7;
                    mEndType = (sbyte)(endType - 7);
                }
                else
                    mEndType = endType;
                if (version > 7)
                    EndCD = stream.ReadText(System.Text.Encoding.UTF8);
                else if (version > 3)
                    EndCD = Tools.ReadLegacyText(stream);
                if (version > 5)
                    EndCDDraw = stream.ReadBool();
                // Sub-versions 3 and below have no dash field, so mDashLine keeps its current
                // value.
                if (subVersion > 3)
                {
                    mDashLine = (byte)stream.ReadInt32();
                }

                int vertexCount = stream.ReadInt32();

                // A shape needs at least one vertex. A zero or negative count fails the load
                // rather than leaving mVertexs empty.
                if (vertexCount <= 0)
                    return false;
                List<Vertex> ps = new List<Vertex>();

                for (int i = 0; i < vertexCount; i++)
                {
                    // Each vertex is built fresh, and its label color is forced to black, since
                    // colors are not stored.
                    Vertex v = new Vertex();
                    v.X = stream.ReadInt32();
                    v.Y = stream.ReadInt32();
                    v.Bulge = stream.ReadInt32();
                    v.AngState = stream.ReadInt32();
                    // Sub-version 0 stores the vertex angle as text in newer files. A non-numeric
                    // value throws from int.Parse, and the catch below turns that into a failed
                    // load.
                    if (subVersion == 0)
                    {
                        if (version > 7)
                        {
                            v.Angle = int.Parse(stream.ReadText(System.Text.Encoding.UTF8));
                            v.length.Text = stream.ReadText(System.Text.Encoding.UTF8);
                        }
                        else
                        {
                            if (version < 7)
                                v.Angle = stream.ReadInt32();
                            else
                                v.Angle = int.Parse(Tools.ReadLegacyText(stream));
                            v.length.Text = Tools.ReadLegacyText(stream);
                        }
                    }
                    else
                    {
                        v.Angle = stream.ReadInt32();
                        if (version > 7)
                            v.length.Text = stream.ReadText(System.Text.Encoding.UTF8);
                        else
                            v.length.Text = Tools.ReadLegacyText(stream);
                    }
                    // Before version 7, label points were floats and alignment an int. From 7 on,
                    // points are ints and alignment is a single byte, matching Save, which
                    // truncates points to int.
                    if (version < 7)
                    {
                        v.length.Point = new System.Drawing.PointF(stream.ReadFloat(), stream.ReadFloat());
                        v.length.dPoint = new System.Drawing.PointF(stream.ReadFloat(), stream.ReadFloat());
                    }
                    else
                    {
                        v.length.Point = new System.Drawing.PointF((float)stream.ReadInt32(), (float)stream.ReadInt32());
                        v.length.dPoint = new System.Drawing.PointF((float)stream.ReadInt32(), (float)stream.ReadInt32());
                    }

                    v.length.Angle = stream.ReadInt32();
                    v.length.huansuan = stream.ReadBool();
                    // Before version 7, alignment was stored as a full int, and later as one byte.
                    if (version < 7)
                        v.length.Alignment = stream.ReadInt32();
                    else
                        v.length.Alignment = stream.ReadByte();
                    v.length.Rotate = stream.ReadBool();
                    // Only Item2 of a label mark is stored, with -1 meaning no mark. On reload the
                    // mark is rebuilt with Item1 fixed at 1, the length-label kind.
                    int mark = stream.ReadInt32();
                    // A stored −1 means no link, leaving the label's Mark unset.
                    if (!(mark == -1))
                    {
                        v.length.Mark = new Tuple<int, int>(1, mark);
                    }
                    v.length.Color = System.Drawing.Color.Black;

                    int jointCount = stream.ReadInt32();

                    List<Joint> jts = new List<Joint>();
                    for (int j = 0; j < jointCount; j++)
                    {
                        Joint jt = new Joint();
                        if (version > 7)
                            jt.Type = stream.ReadText(System.Text.Encoding.UTF8);
                        else
                        {
                            // Versions 3 and 4 stored the joint type as the numeric value of
                            // JtType, converted here to its name. Later files store the name as
                            // text.
                            if (version == 3 || version == 4)
                            {
                                int jtTypeNum = stream.ReadInt32();
                                jt.Type = Enum.GetName(typeof(JtType), jtTypeNum);
                            }
                            else
                                jt.Type = Tools.ReadLegacyText(stream);
                        }
                        // Files at version 3 or below have no CD field, so it keeps the Joint
                        // default.
                        jt.LX = stream.ReadInt32();
                        jt.Diameter = stream.ReadInt32();
                        if (version > 3)
                            jt.CD = stream.ReadInt32();
                        jt.IsDraw = stream.ReadBool();
                        // Only versions 3 and 4 stored a joint angle. Newer files rebuild it in
                        // refreshTextPoint.
                        if (version == 3 || version == 4)
                            jt.Angle = (int)stream.ReadFloat();
                        if (version > 7)
                            jt.length.Text = stream.ReadText(System.Text.Encoding.UTF8);
                        else
                            jt.length.Text = Tools.ReadLegacyText(stream);
                        if (version < 7)
                        {
                            jt.length.Point = new System.Drawing.PointF(stream.ReadFloat(), stream.ReadFloat());
                            jt.length.dPoint = new System.Drawing.PointF(stream.ReadFloat(), stream.ReadFloat());
                        }
                        else
                        {
                            jt.length.Point = new System.Drawing.PointF((float)stream.ReadInt32(), (float)stream.ReadInt32());
                            jt.length.dPoint = new System.Drawing.PointF((float)stream.ReadInt32(), (float)stream.ReadInt32());
                        }

                        jt.length.Angle = stream.ReadInt32();
                        jt.length.huansuan = stream.ReadBool();
                        if (version < 7)
                            jt.length.Alignment = stream.ReadInt32();
                        else
                            jt.length.Alignment = stream.ReadByte();
                        jt.length.Rotate = stream.ReadBool();
                        int labelMark = stream.ReadInt32();
                        if (!(labelMark == -1))
                        {
                            jt.length.Mark = new Tuple<int, int>(1, labelMark);
                        }


                        jt.length.Color = System.Drawing.Color.Black;
                        jts.Add(jt);
                    }
                    // The joint list is replaced as a whole, so the vertex's joints match the file
                    // exactly, placeholders included.
                    v.JieTous = jts.ToList();
                    ps.Add(v);
                }
                mVertexs = ps.ToArray();
            }
            catch (Exception e)
            {
                // The exception's message is shown in a message box and the load reports failure
                // instead of throwing.
                MessageBox.Show(e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Parses hook text, optionally with a label line before a newline. −90 means right-angle
        /// (3), −135 square (2), −180 ray (1). The same angles without "-" give the negated type.
        /// </summary>
        public static sbyte getDuanbuType(string s, ref string cd)
        {
            sbyte ret = 0;
            if (s.IndexOf("\n") != -1)
            {
                // The label part keeps its trailing newline, because the substring length includes
                // it. For example, "C1\n-135°" gives cd "C1\n" and hook text "-135°".
                cd = s.Substring(0, s.IndexOf("\n") + 1);
                s = s.Substring(s.IndexOf("\n") + 1);
            }
            string xx = s;
            if (s.IndexOf("°") != -1)
                xx = s.Replace("°", "");
            // Text without a minus is given one for matching, then the result is negated. So "90"
            // gives −3 and "-90" gives 3. Unrecognised text gives 0 and leaves cd unchanged.
            if (s.IndexOf("-") == -1)
                xx = "-" + xx;
            if (xx == "-90")
            {
                ret = 3;
                // The label is defaulted only when the caller passed an empty cd, so a label read
                // from the text or already set is kept.
                if (cd == "")
                    cd = "R";
            }
            else if (xx == "-135")
            {
                ret = 2;
                if (cd == "")
                    cd = "C1";
            }
            else if (xx == "-180")
            {
                ret = 1;
                if (cd == "")
                    cd = "F";
            }
            if (s.IndexOf("-") == -1)
                ret = (sbyte)(-1 * ret);
            return ret;
        }

        /// <summary>
        /// The reverse of the mapping above. It gives the label followed by the signed angle. A
        /// negative type flips the angle's sign, and a type of 0 gives "0".
        /// </summary>
        public static string getDuanbuType(sbyte n, string cd)
        {
            string ret = "";
            int angle = 0;
            // For example, type 2 with label "C1" gives "C1-135", type −2 gives "C1135", and a
            // null or empty label gives just the angle.
            var a = Math.Abs(n);
            if (a == 3)
            {
                angle = -90;
            }
            else if (a == 2)
            {
                angle = -135;
            }
            else if (a == 1)
            {
                angle = -180;
            }
            if (n < 0)
                angle = -1 * angle;
            if (a == 3 && cd != "" && cd != null)
            {
                ret = cd + (angle).ToString();
            }
            else if (a == 2 && cd != "" && cd != null)
            {
                ret = cd + (angle).ToString();
            }
            else if (a == 1 && cd != "" && cd != null)
            {
                ret = cd + (angle).ToString();
            }
            else
                ret = (angle).ToString();
            return ret;
        }

        public static int getDuanbuAngle(sbyte n)
        {
            int angle = 0;
            // Same signed-angle mapping without a label. For example, −3 gives 90, 1 gives −180,
            // and any other magnitude gives 0.
            var a = Math.Abs(n);
            if (a == 3)
            {
                angle = -90;
            }
            else if (a == 2)
            {
                angle = -135;
            }
            else if (a == 1)
            {
                angle = -180;
            }
            if (n < 0)
                angle = -1 * angle;
            return angle;
        }

        class CircleGrip : Grip
        {
            public CircleGrip(float x, float y, object sign) : base(x, y, sign)
            {
            }
            public override void Draw(Graphics g, int state)
            {
                // The grip is drawn in pixels regardless of zoom, by scaling with the inverse of
                // the current horizontal scale.
                float size = 1 / g.Transform.Elements[0];
                g.FillEllipse((state == 1 ? Grip.ActiveFillBrush : Grip.NormalFillBrush), -size * 5, -size * 5, size * 10, size * 10);
                // Any non-zero state adds a red ring one pixel wide, while only state 1 uses the
                // active fill.
                if (state != 0)
                {
                    using (Pen pen = new Pen(Color.Red, size))
                    {
                        g.DrawEllipse(pen, -size * 6, -size * 6, size * 12, size * 12);
                    }
                }
            }
            /// <summary>
            /// x and y are offsets from the grip centre, and a hit is any point within 5 units.
            /// </summary>
            public override bool Hit(int x, int y)
            {
                //半径5
                return x * x + y * y <= 25;
            }
        }

        class CrossGrip : Grip
        {
            public CrossGrip(float x, float y, object sign) : base(x, y, sign)
            {
            }
            public override void Draw(Graphics g, int state)
            {
                // The cross arms reach 6 pixels from the centre with a 2-pixel pen, scaled by the
                // inverse horizontal zoom like the circle grip.
                float size = 1 / g.Transform.Elements[0];
                Pen pen = new Pen((state == 1 ? Grip.ActiveLineBrush : Grip.NormalLineBrush), size * 2);
                size *= 6;
                //绘制十字
                g.DrawLine(pen, -size, 0, size, 0);
                g.DrawLine(pen, 0, -size, 0, size);
                pen.Dispose();
            }
        }
    }
}
