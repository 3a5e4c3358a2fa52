/*
 * Holds a SteelShape together with the cell rectangle and zoom it is drawn into, plus two free
 * texts. ReadData and WriteData convert the shape to and from the cell byte format, and GetStr
 * wraps those bytes as marked Base64 text. DrawJT, GetJTHeight and GetJTSize share Fit, which
 * measures the shape by drawing it off screen. For in-cell editing, a TextBox is placed over a
 * clicked or next length label; once validated, its text is written back and the table delegate is
 * called with the row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Grand;
using Tools = GeometryHelper.Tools;

namespace DrawShape
{
    /// <summary>
    /// 表格单元格里的钢筋图形：一个SteelShape缩放放进单元格矩形，并提供单元格内的尺寸编辑。
    /// 单元格字节格式(WriteData/ReadData)：
    ///   Int32 版本(8，即SteelShape.Load的version)
    ///   Text(UTF-8) Bianhao，Text(UTF-8) Shuoming
    ///   SteelShape.Save 写出的记录（首个Int32 0由ReadData读掉，其余交给Load）
    /// 文字形式(GetStr)：“Chart1ˇ”后接上述字节的Base64。
    /// </summary>
    public class JTU
    {
        private const int Version = 8;
        private const string StrMark = "Chart1ˇ";
        /// <summary>
        /// Matches only a leading number, so "12.5m" yields 12.5.
        /// </summary>
        private static readonly Regex numberRegex = new Regex(@"^\s*[+-]?\d+(\.\d+)?");

        internal SteelShape shape;
        private RectangleF rect;
        private float zoom;
        private string bianhao = "";
        private string shuoming = "";

        internal JTU(SteelShape shape)
        {
            this.shape = shape;
            // The shape defaults to a 190×45 cell at zoom 1 until ReadData sets the real cell.
            rect = new RectangleF(0, 0, 190, 45);
            zoom = 1f;
        }

        /// <summary>
        /// 图形编号(5位)
        /// </summary>
        public string Bianhao
        {
            get { return bianhao; }
            set { bianhao = value ?? ""; }
        }

        /// <summary>
        /// 说明，写在加工结构串的“&amp;”之后
        /// </summary>
        public string Shuoming
        {
            get { return shuoming; }
            set { shuoming = value ?? ""; }
        }

        #region 读写
        /// <summary>
        /// 从单元格值(字节或GetStr的文字)读出图形并放进(x,y,width,height)；无图形数据时得到空图形
        /// </summary>
        public static JTU ReadData(object data, float x, float y, float width, float height, float zoom = 1f)
        {
            byte[] bytes = data as byte[];
            string text = data as string;
            // Text is accepted only when it contains StrMark. The Base64 is the first run of
            // Base64 characters after the mark, so any trailing text is ignored.
            if (bytes == null && text != null && text.Contains(StrMark))
            {
                string b64 = Regex.Match(text.Substring(text.IndexOf(StrMark) + StrMark.Length), "[A-Za-z0-9+/=]+").Value;
                bytes = Convert.FromBase64String(b64);
            }
            // Without data the shape has zero vertices, which the drawing and editing methods
            // treat as nothing to do.
            JTU jtu = new JTU(new SteelShape());
            jtu.shape.mVertexs = new Vertex[0];
            if (bytes != null)
            {
                FStream fs = new FStream(bytes);
                // The stored version is passed to Load. The two texts come before the shape
                // record, the same order WriteData uses.
                int version = fs.ReadInt32();
                jtu.bianhao = fs.ReadText(Encoding.UTF8);
                jtu.shuoming = fs.ReadText(Encoding.UTF8);
                // Data that Load rejects throws instead of returning a partial shape.
                if (!jtu.shape.Load(fs, version))
                    throw new System.IO.InvalidDataException("钢筋图形数据无效");
                jtu.shape.refreshTextPoint();
            }
            jtu.rect = new RectangleF(x, y, width, height);
            jtu.zoom = zoom;
            return jtu;
        }

        /// <summary>
        /// 图形的单元格字节；空图形为null
        /// </summary>
        public static byte[] WriteData(JTU jtu)
        {
            // A shape with no vertices is written as null, and ReadData of null gives an empty
            // shape again.
            if (jtu == null || jtu.shape.mVertexs == null || jtu.shape.mVertexs.Length == 0)
                return null;
            FStream fs = new FStream();
            fs.WriteInt32(Version);
            fs.WriteText(jtu.bianhao, Encoding.UTF8);
            fs.WriteText(jtu.shuoming, Encoding.UTF8);
            jtu.shape.Save(fs);
            return fs.ToArray();
        }

        /// <summary>
        /// 导出Excel用的文字形式
        /// </summary>
        public string GetStr()
        {
            byte[] data = WriteData(this);
            return data == null ? "" : StrMark + Convert.ToBase64String(data);
        }

        internal JTU Copy()
        {
            // Copying through the byte format builds a new SteelShape with the same cell and zoom.
            return ReadData(WriteData(this), rect.X, rect.Y, rect.Width, rect.Height, zoom);
        }
        #endregion

        #region 设置
        /// <summary>
        /// 标注的显示单位(mm、cm、m、um)与取整步长
        /// </summary>
        public static void SetDW(string lengthUnit, int jtcdRound)
        {
            // Unit and Round are static on TextLable, so this changes every shape's labels. An
            // unknown or null unit falls back to millimetres, and a step below 1 becomes 1.
            switch ((lengthUnit ?? "").Trim().ToLower())
            {
                case "cm": TextLable.Unit = LengthUnit.Centimeter; break;
                case "m": TextLable.Unit = LengthUnit.Meter; break;
                case "um":
                case "μm":
                case "µm": TextLable.Unit = LengthUnit.Micrometer; break;
                default: TextLable.Unit = LengthUnit.Millimeter; break;
            }
            TextLable.Round = Math.Max(1, jtcdRound);
        }

        /// <summary>
        /// 按顺序设置中间各弯折点的角度并显示，方向(正负)不变
        /// </summary>
        public static void SetSteelAngle(JTU jtu, float[] angles)
        {
            Vertex[] vs = jtu.shape.mVertexs;
            // angles[0] goes to vertex 1; extra angles, or vertices beyond the list, are left
            // alone.
            for (int i = 1; i < vs.Length - 1 && i - 1 < angles.Length; i++)
            {
                int a = (int)Math.Round(Math.Abs(angles[i - 1]));
                vs[i].Angle = vs[i].Angle < 0 ? -a : a;
                vs[i].AngState = 1;
            }
        }

        /// <summary>
        /// 实线与虚线切换
        /// </summary>
        public void SetLineDotted()
        {
            // Any style other than Solid switches to Solid.
            shape.LineType = shape.LineType == DashStyle.Solid ? DashStyle.Dash : DashStyle.Solid;
        }
        #endregion

        #region 长度、节头与加工结构
        /// <summary>
        /// 各长度标注，按标注序号(L1、L2…)：每段主标注后接本段拆段节头的标注
        /// </summary>
        private List<Action<string>> LengthSetters(List<string> texts)
        {
            // Texts and matching setters are built in one pass so GetCD and SetCD use the same
            // order. Slot 0 of vertex 0 is the start joint and is skipped, as are joints with
            // empty labels. Each closure captures its own v or jt because both are declared inside
            // the loop. The new text goes through Tools.MergeText together with the old text.
            List<Action<string>> setters = new List<Action<string>>();
            Vertex[] vs = shape.mVertexs;
            for (int i = 0; i < vs.Length - 1; i++)
            {
                Vertex v = vs[i];
                texts.Add((v.length.Text ?? "").Trim());
                setters.Add(t => v.length.Text = Tools.MergeText(t, v.length.Text));
                for (int j = 0; j < v.JieTous.Count; j++)
                {
                    if ((i == 0 && j == 0) || string.IsNullOrEmpty(v.JieTous[j].length.Text))
                        continue;
                    Joint jt = v.JieTous[j];
                    texts.Add(jt.length.Text.Trim());
                    setters.Add(t => jt.length.Text = Tools.MergeText(t, jt.length.Text));
                }
            }
            return setters;
        }

        public string[] GetCD()
        {
            List<string> texts = new List<string>();
            LengthSetters(texts);
            return texts.ToArray();
        }

        public void SetCD(string[] cd)
        {
            List<Action<string>> setters = LengthSetters(new List<string>());
            // Values or labels beyond the shorter list are ignored.
            for (int i = 0; i < setters.Count && i < cd.Length; i++)
                setters[i](cd[i]);
            shape.refreshTextPoint();
        }

        /// <summary>
        /// 实际节头的类型，按GetJoint的顺序
        /// </summary>
        public string[] GetJT()
        {
            List<Joint> joints = new List<Joint>();
            shape.GetJoint(joints);
            return joints.Select(j => j.Type).ToArray();
        }

        public void SetJT(string[] jt)
        {
            List<Joint> joints = new List<Joint>();
            shape.GetJoint(joints);
            // Types are set in GetJoint order, the same order GetJT reports.
            for (int i = 0; i < joints.Count && i < jt.Length; i++)
                joints[i].Type = jt[i];
        }

        internal static string Caption(Joint j)
        {
            // Example: diameter 25, type "A" and CD 500 give "25A500". A zero diameter or CD is
            // left out.
            string s = j.Type;
            if (j.Diameter > 0)
                s = j.Diameter + s;
            if (j.CD > 0)
                s += j.CD;
            return s;
        }

        internal static string StartName(sbyte type)
        {
            // Only the magnitude of the hook type counts, so reversed hooks get the same name.
            int a = Math.Abs(type);
            return a == 1 ? "F" : a == 2 ? "C1" : a == 3 ? "R" : "";
        }

        internal static string EndName(sbyte type)
        {
            int a = Math.Abs(type);
            return a == 1 ? "F" : a == 2 ? "C2" : a == 3 ? "R" : "";
        }

        /// <summary>
        /// 加工结构串：各段“长度,段末角度或节头”以“;”相连，起点弯钩与起点节头在前，终点弯钩在后；
        /// 有说明时接“&amp;说明”。起点节头段的长度为“0”。
        /// </summary>
        public string GetBJJG()
        {
            // Example: segments labelled 3000 and 2000 with a 90° bend and no hooks or joints give
            // "3000,90;2000,0". A split joint inside a segment closes the current length with the
            // joint caption, and the joint's own label becomes the next length.
            Vertex[] vs = shape.mVertexs;
            if (vs == null || vs.Length < 2)
                return "";
            List<string> parts = new List<string>();
            if (shape.mStartType != 0)
                parts.Add((shape.StartCD != "" ? shape.StartCD : StartName(shape.mStartType)) + "," + SteelShape.getDuanbuAngle(shape.mStartType));
            if (vs[0].JieTous.Count > 0 && vs[0].JieTous[0].LX == 1)
                parts.Add("0," + Caption(vs[0].JieTous[0]));
            for (int i = 0; i < vs.Length - 1; i++)
            {
                string lengthText = (vs[i].length.Text ?? "").Trim();
                for (int j = 0; j < vs[i].JieTous.Count; j++)
                {
                    Joint jt = vs[i].JieTous[j];
                    if ((i == 0 && j == 0) || jt.LX != 1 || string.IsNullOrEmpty(jt.length.Text))
                        continue;
                    parts.Add(lengthText + "," + Caption(jt));
                    lengthText = jt.length.Text.Trim();
                }
                string end;
                // The segment end is the next vertex's angle for interior bends. For the last
                // segment it is the end hook angle, else the end joint caption unless its type is
                // "$", else 0.
                if (i < vs.Length - 2)
                    end = vs[i + 1].Angle.ToString();
                else if (shape.mEndType != 0)
                    end = SteelShape.getDuanbuAngle(shape.mEndType).ToString();
                else if (vs[i + 1].JieTous.Count > 0 && vs[i + 1].JieTous[0].LX == 1 && vs[i + 1].JieTous[0].Type != "$")
                    end = Caption(vs[i + 1].JieTous[0]);
                else
                    end = "0";
                parts.Add(lengthText + "," + end);
            }
            if (shape.mEndType != 0)
                parts.Add((shape.EndCD != "" ? shape.EndCD : EndName(shape.mEndType)) + ",0");
            string s = string.Join(";", parts);
            if (shuoming.Length > 0)
                s += "&" + shuoming;
            return s;
        }

        /// <summary>
        /// 文字开头的数值，无数值为0
        /// </summary>
        internal static double Number(string text)
        {
            Match m = numberRegex.Match(text ?? "");
            return m.Success ? double.Parse(m.Value, CultureInfo.InvariantCulture) : 0;
        }
        #endregion

        #region 绘制
        /// <summary>
        /// 模型坐标到单元格的变换：不超过zoom倍，放不下时缩小，居中
        /// </summary>
        private Matrix Fit(out RectangleF extent)
        {
            // The scale starts at zoom and only shrinks, first to fit the width and then the
            // height, and the extent is centred in the cell. Example: rect 190×45 and extent
            // 154×64 at zoom 1 give a scale of about 0.70, so the drawing is about 108×45 and its
            // left edge lands about 41 units into the cell.
            extent = Measure(false, null);
            // Adds a 2-unit margin on every side.
            extent.Inflate(2, 2);
            float s = zoom;
            if (extent.Width * s > rect.Width)
                s = rect.Width / extent.Width;
            if (extent.Height * s > rect.Height)
                s = Math.Min(s, rect.Height / extent.Height);
            Matrix m = new Matrix();
            m.Translate(rect.X + (rect.Width - extent.Width * s) / 2 - extent.X * s, rect.Y + (rect.Height - extent.Height * s) / 2 - extent.Y * s);
            m.Scale(s, s);
            return m;
        }

        /// <summary>
        /// 在空白画布上画一遍，得到范围；marks不为null时收集可编辑文字
        /// </summary>
        private RectangleF Measure(bool isDraw, List<TextMark> marks)
        {
            if (shape.mVertexs.Length < 2)
                return new RectangleF(0, 0, 1, 1);
            // A 1×1 bitmap provides a Graphics for measuring; whatever is drawn on it is
            // discarded.
            using (Bitmap bmp = new Bitmap(1, 1))
            using (Graphics g = Graphics.FromImage(bmp))
            {
                DrawContext dc = new DrawContext(g);
                shape.Draw(dc, null, isDraw, true);
                if (marks != null)
                    marks.AddRange(dc.TextMarks);
                return dc.Extent;
            }
        }

        public void DrawJT(Graphics g)
        {
            if (shape.mVertexs.Length < 2)
                return;
            RectangleF extent;
            using (Matrix m = Fit(out extent))
            {
                GraphicsState state = g.Save();
                g.MultiplyTransform(m);
                // The cell, clipped in the shape's own units: a clip set before the transform loses the
                // texts under libgdiplus when the page is already scaled.
                PointF[] corners = { rect.Location, new PointF(rect.Right, rect.Bottom) };
                using (Matrix inverse = m.Clone())
                {
                    inverse.Invert();
                    inverse.TransformPoints(corners);
                }
                g.IntersectClip(RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y));
                shape.Draw(new DrawContext(g), null, false, true);
                g.Restore(state);
            }
        }

        /// <summary>
        /// 按单元格宽度画出所需的高度
        /// </summary>
        public int GetJTHeight()
        {
            if (shape.mVertexs.Length < 2)
                return 0;
            RectangleF extent = Measure(false, null);
            extent.Inflate(2, 2);
            // Only the width limits the scale here, so the result is the row height needed to show
            // the shape; an inflated extent of 154×64 in a 190-wide cell at zoom 1 needs 64.
            float s = Math.Min(zoom, rect.Width / extent.Width);
            return (int)Math.Ceiling(extent.Height * s);
        }

        /// <summary>
        /// 图形放进单元格后的大小(DrawJT所画)
        /// </summary>
        public SizeF GetJTSize()
        {
            if (shape.mVertexs.Length < 2)
                return SizeF.Empty;
            RectangleF extent;
            using (Matrix m = Fit(out extent))
                return new SizeF(extent.Width * m.Elements[0], extent.Height * m.Elements[3]);
        }
        #endregion

        #region 单元格内编辑
        /// <summary>
        /// 可编辑的文字及其在单元格坐标中的外框
        /// </summary>
        internal List<Tuple<TextMark, RectangleF>> EditMarks()
        {
            List<Tuple<TextMark, RectangleF>> list = new List<Tuple<TextMark, RectangleF>>();
            if (shape.mVertexs.Length < 2)
                return list;
            RectangleF extent;
            List<TextMark> marks = new List<TextMark>();
            using (Matrix m = Fit(out extent))
            {
                // Fit has already measured once; this second pass draws with isDraw true to
                // collect the text marks.
                Measure(true, marks);
                foreach (TextMark tm in marks)
                {
                    Tuple<int, int> t2 = tm.Mark as Tuple<int, int>;
                    Tuple<int, int, int> t3 = tm.Mark as Tuple<int, int, int>;
                    // Only marks tagged (1, 3 or 4, n) or (2, …, …) are editable. KeyDown and
                    // FindLabel treat first item 1 as length labels numbered by the second item.
                    if (!(t2 != null && (t2.Item1 == 1 || t2.Item1 == 3 || t2.Item1 == 4) || t3 != null && t3.Item1 == 2))
                        continue;
                    PointF[] pts = tm.Corners();
                    // Corners are mapped to cell coordinates and replaced by their axis-aligned
                    // box, so rotated text gets a larger box.
                    m.TransformPoints(pts);
                    RectangleF r = RectangleF.FromLTRB(pts.Min(p => p.X), pts.Min(p => p.Y), pts.Max(p => p.X), pts.Max(p => p.Y));
                    list.Add(Tuple.Create(tm, r));
                }
            }
            return list;
        }

        private void ShowEditor(TextMark tm, RectangleF r, TextBox editBox)
        {
            editBox.Tag = tm;
            editBox.Text = tm.Text;
            editBox.Left = (int)r.X - 2;
            editBox.Top = (int)r.Y;
            // The box is 16 units wider than the text and never narrower than 30.
            editBox.Width = Math.Max((int)r.Width + 16, 30);
            editBox.Visible = true;
            editBox.BringToFront();
            editBox.Focus();
            editBox.SelectAll();
        }

        /// <summary>
        /// 单元格内点击(相对单元格左上角)：点中文字时把编辑框放到文字上
        /// </summary>
        public void MouseDown(Point location, TextBox editBox)
        {
            // location is relative to the cell, so the cell origin is added. Boxes grow by 2 for
            // easier hits, and the first box hit in mark order wins.
            PointF p = new PointF(rect.X + location.X, rect.Y + location.Y);
            foreach (var item in EditMarks())
            {
                RectangleF r = item.Item2;
                r.Inflate(2, 2);
                if (r.Contains(p))
                {
                    ShowEditor(item.Item1, item.Item2, editBox);
                    return;
                }
            }
        }

        /// <summary>
        /// 打开编辑框：编辑框Tag为上一个长度标注时编辑下一个，否则编辑第一个
        /// </summary>
        public void KeyDown(TextBox editBox)
        {
            // Length labels are taken in number order. After the last one, or when Tag holds no
            // length mark, the first is edited, so repeated calls cycle.
            var lengths = EditMarks().Where(t => t.Item1.Mark is Tuple<int, int> && ((Tuple<int, int>)t.Item1.Mark).Item1 == 1)
                .OrderBy(t => ((Tuple<int, int>)t.Item1.Mark).Item2).ToList();
            if (lengths.Count == 0)
                return;
            int next = 0;
            TextMark cur = editBox.Tag as TextMark;
            if (cur != null && cur.Mark is Tuple<int, int> && ((Tuple<int, int>)cur.Mark).Item1 == 1)
                next = ((Tuple<int, int>)cur.Mark).Item2 + 1;
            var item = lengths.FirstOrDefault(t => ((Tuple<int, int>)t.Item1.Mark).Item2 == next) ?? lengths[0];
            ShowEditor(item.Item1, item.Item2, editBox);
        }

        /// <summary>
        /// 输入时编辑框随文字加宽
        /// </summary>
        public void TextChanged(TextBox editBox)
        {
            if (!(editBox.Tag is TextMark))
                return;
            // The extra "0" leaves room for the next character, and the box only ever widens.
            int w = TextRenderer.MeasureText(editBox.Text + "0", editBox.Font).Width;
            if (w > editBox.Width)
                editBox.Width = w;
        }

        /// <summary>
        /// 把编辑框的文字写回图形：长度含“+”时按jointType拆段，然后以本图形和所在行回调toTable
        /// </summary>
        public void editBox_Validated(TextBox editBox, DelToTable toTable, string jointType)
        {
            TextMark tm = editBox.Tag as TextMark;
            if (tm == null)
                return;
            // Tag is cleared and the box hidden first, so a second validation without a new
            // ShowEditor stops at the null check.
            editBox.Tag = null;
            editBox.Visible = false;
            // Full-width plus signs are turned into ASCII "+" before splitting.
            string newText = editBox.Text.Trim().Replace("＋", "+");
            // Unchanged text returns without calling toTable.
            if (newText == tm.Text)
                return;
            Tuple<int, int> mk = tm.Mark as Tuple<int, int>;
            // The low 15 bits of the first item select length labels. Each "+"-separated part is
            // converted by that label's FromDisplay. Text that still holds "+" goes to
            // SetTextMarks with jointType to split the segment; otherwise SetTextMark sets one
            // label.
            if (mk != null && (mk.Item1 & 32767) == 1)
            {
                TextLable label = FindLabel(mk.Item2);
                tm.Text = string.Join("+", newText.Split('+').Select(t => label.FromDisplay(t)));
                if (tm.Text.IndexOf("+") != -1)
                    shape.SetTextMarks(tm, jointType);
                else
                    shape.SetTextMark(tm);
            }
            else
            {
                tm.Text = newText;
                shape.SetTextMark(tm);
            }
            shape.refreshTextPoint();
            if (toTable != null)
                toTable(this, RowIndex(editBox));
        }

        private TextLable FindLabel(int n)
        {
            // Each vertex's main label is tried before its LX 1 joints that have text. When
            // nothing matches, a new TextLable is returned, so the conversion uses its defaults.
            foreach (Vertex v in shape.mVertexs)
            {
                if (v.length.Sign != null && v.length.Sign.Item2 == n)
                    return v.length;
                foreach (Joint j in v.JieTous)
                    if (j.LX == 1 && j.length.Sign != null && j.length.Sign.Item2 == n && !string.IsNullOrEmpty(j.length.Text))
                        return j.length;
            }
            return new TextLable();
        }

        /// <summary>
        /// 编辑框所在的表格行
        /// </summary>
        private static int RowIndex(TextBox editBox)
        {
            DataGridView dgv = editBox.Parent as DataGridView;
            if (dgv == null)
                return -1;
            // Hit-tests one unit inside the box's top-left corner; when that misses every row, the
            // current cell's row is used.
            int row = dgv.HitTest(editBox.Left + 1, editBox.Top + 1).RowIndex;
            if (row < 0 && dgv.CurrentCell != null)
                row = dgv.CurrentCell.RowIndex;
            return row;
        }
        #endregion
    }
}
