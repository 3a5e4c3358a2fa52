/*
 * Exercises JTU and its builders in CreateJtu. It converts shapes to cell bytes and to Excel text
 * and back, builds shapes from codes and from a library shape, and edits a length label through a
 * TextBox in a live DataGridView. It also splits an over-long bar with Compute.JDJS. Most checks
 * read GetCD, GetJT and GetBJJG, whose text lists each segment's length with its angle or joint
 * type. Like DrawShapeTests it changes the static display unit, so the unit is reset to mm before
 * each test and after the test that switches to cm.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrawShape;
using DrawShape.common;
using Xunit;

namespace Etable.Tests
{
    // 显示单位是静态设置，与DrawShapeTests不并行
    [Collection("DrawShape")]
    public class JtuTests
    {
        // the labels are in mm unless a test sets another unit; other tests may have left one
        public JtuTests()
        {
            JTU.SetDW("mm", 1);
        }

        // 起点节头A，第二段为圆弧，终点节头U
        private static JTU Sample()
        {
            // The eight floats are four points, (0,0), (2000,0), (3000,1000) and (5000,1000),
            // giving three segments. The four joint entries belong one to each point, and the 0.4
            // makes the middle segment the arc, which reads back as Bulge -22.
            JTU j = CreateJtu.CreateJtu_point(new[] { "2000", "1500", "2000" }, new float[] { 0, 0, 2000, 0, 3000, 1000, 5000, 1000 },
                new[] { "A", "", "", "U" }, new float[] { 0, 0.4f, 0 }, false, null, 0f);
            j.Bianhao = "31203";
            j.Shuoming = "说明";
            return j;
        }

        [Fact]
        public void CellBytesAndExcelTextGiveTheSameShapeBack()
        {
            JTU j = Sample();
            // Each ;-separated entry pairs a length with an angle or joint type: the start entry
            // is 0,A, the end carries U, and the description follows the &.
            Assert.Equal("0,A;2000,-45;1500,45;2000,U&说明", j.GetBJJG());

            // The bytes from WriteData and the text from GetStr must both rebuild the same shape,
            // including Bianhao and the arc's bulge.
            JTU fromBytes = JTU.ReadData(JTU.WriteData(j), 0, 0, 190, 45, 1f);
            // 导入时单元格文字前后可有别的符号
            JTU fromText = JTU.ReadData("图" + j.GetStr() + "ˇ", 0, 0, 190, 45, 1f);
            foreach (JTU back in new[] { fromBytes, fromText })
            {
                Assert.Equal(j.GetBJJG(), back.GetBJJG());
                Assert.Equal(new[] { "2000", "1500", "2000" }, back.GetCD());
                Assert.Equal(new[] { "A", "U" }, back.GetJT());
                Assert.Equal("31203", back.Bianhao);
                Assert.Equal(-22, back.shape.mVertexs[1].Bulge);
            }

            // 没有图形数据的单元格得到空图形，写回为空
            JTU empty = JTU.ReadData(null, 0, 0, 190, 45, 1f);
            Assert.Equal("", empty.Bianhao + empty.GetBJJG());
            // An empty shape writes as null, not as an empty array.
            Assert.Null(JTU.WriteData(empty));
        }

        [Fact]
        public void FourDigitCodeGivesHooksOrBentLegs()
        {
            JTU hooks = CreateJtu.CreateJTU_ZY_null(1, 3);
            Assert.Single(hooks.GetCD());
            // Codes 1 and 3 give a single length, L1, between an F entry at -180 and an R entry.
            Assert.Equal(new[] { "F,-180", "L1,-90", "R,0" }, hooks.GetBJJG().Split(';'));

            JTU legs = CreateJtu.CreateJTU_ZY_null(45, 45);
            Assert.Equal(3, legs.GetCD().Length);
            // Codes 45 and 45 give three lengths, L1 to L3, with -45 bends between them.
            Assert.Equal(new[] { "L1,-45", "L2,-45", "L3,0" }, legs.GetBJJG().Split(';'));

            // Code 12 with 0 sets the start type to -2, while code 5 gives no shape at all.
            Assert.Equal((sbyte)-2, CreateJtu.CreateJTU_ZY_null(12, 0).shape.mStartType);
            Assert.Null(CreateJtu.CreateJTU_ZY_null(5, 0));
        }

        [Fact]
        public void LengthsSetOnALibraryShapeSurviveDrawing()
        {
            byte[] library = JTU.WriteData(CreateJtu.CreateJtu_ZY(null, null, new[] { "L1", "L2", "L3" }, null, null));
            // The first two placeholder lengths are replaced by 2500 and -300 while L3 stays. The
            // angles give R,90 at the start and -135 at the first bend, and the empty entry keeps
            // the library's -90.
            JTU j = CreateJtu.CreateFromJTK(library, new[] { "2500", "-300" }, new[] { "90", "-135", "", "U" }, new[] { "", "L=5000" });
            Assert.Equal(new[] { "2500", "-300", "L3" }, j.GetCD());
            Assert.Equal(new[] { "R,90", "2500,-135", "-300,-90", "L3,U" }, j.GetBJJG().Split(';'));

            using (Bitmap bmp = new Bitmap(190, 60))
            using (Graphics g = Graphics.FromImage(bmp))
                j.DrawJT(g);
            // SetCD with one value replaces only the first length.
            j.SetCD(new[] { "2400" });
            Assert.Equal(new[] { "2400", "-300", "L3" }, JTU.ReadData(JTU.WriteData(j), 0, 0, 190, 45, 1f).GetCD());
        }

        [Fact]
        public void EditingALabelInTheGridCallsBackWithTheNewLength()
        {
            using (Form form = new Form { Width = 400, Height = 300 })
            {
                DataGridView dgv = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, RowHeadersVisible = false };
                dgv.Columns.Add("图", "图");
                dgv.Columns[0].Width = 190;
                dgv.RowTemplate.Height = 45;
                dgv.Rows.Add(3);
                TextBox box = new TextBox { Visible = false };
                dgv.Controls.Add(box);
                form.Controls.Add(dgv);
                // The form is shown so that the grid has real cell rectangles.
                form.Show();

                Rectangle cell = dgv.GetCellDisplayRectangle(0, 1, true);
                byte[] data = JTU.WriteData(CreateJtu.CreateJtu_ZY(null, null, new[] { "3000", "1200" }, null, null));
                // The shape is read at row 1's cell rectangle, so its marks lie in grid
                // coordinates; the callback later reports row 1.
                JTU j = JTU.ReadData(data, cell.Left, cell.Top, cell.Width, cell.Height, 1f);
                RectangleF label = j.EditMarks().First(m => Equals(m.Item1.Mark, Tuple.Create(1, 0))).Item2;
                // MouseDown takes a point relative to the cell, so the cell origin is subtracted
                // from the label's centre; the click opens the box holding the label text.
                j.MouseDown(new Point((int)(label.X + label.Width / 2) - cell.Left, (int)(label.Y + label.Height / 2) - cell.Top), box);
                Assert.Equal("3000", box.Text);
                Assert.True(box.Visible);

                JTU got = null;
                int row = -1;
                box.Text = "4500";
                // Validating hands the shape and its row to the callback and hides the box, with
                // "A" as the joint type for any split.
                j.editBox_Validated(box, (jt, n) => { got = jt; row = n; }, "A");
                Assert.Same(j, got);
                Assert.Equal(1, row);
                Assert.False(box.Visible);
                Assert.Equal(new[] { "4500", "1200" }, got.GetCD());

                // 含“+”时按节头类型拆段
                j.KeyDown(box);
                Assert.Equal("4500", box.Text);
                // A full-width plus splits the length too, giving 1000 and 3500 joined by an A
                // joint.
                box.Text = "1000＋3500";
                j.editBox_Validated(box, (jt, n) => got = jt, "A");
                Assert.Equal(new[] { "1000", "3500", "1200" }, got.GetCD());
                Assert.StartsWith("1000,A;3500,", got.GetBJJG());
            }
        }

        [Fact]
        public void LabelsShowInTheTableUnitAndAreTypedInIt()
        {
            JTU j = CreateJtu.CreateJtu_ZY(null, null, new[] { "2345" }, null, null);
            try
            {
                // With unit cm and factor 10, 2345 shows as 235 (234.5 rounded), and 250 typed
                // back is stored as 2500.
                JTU.SetDW("cm", 10);
                TextBox box = new TextBox();
                j.KeyDown(box);
                Assert.Equal("235", box.Text);
                box.Text = "250";
                j.editBox_Validated(box, null, "");
                Assert.Equal("2500", j.GetCD()[0]);
            }
            finally
            {
                // The unit is static, so it is put back to mm even if the test fails.
                JTU.SetDW("mm", 1);
            }
        }

        [Fact]
        public void OverLongBarIsSplitIntoStockLengths()
        {
            JTU bar = CreateJtu.CreateJtu_ZY(new[] { "-180" }, new[] { "-180" }, new[] { "20000" }, null, null);
            // Each part is an object[] holding the piece, its label and its length.
            int[] Lengths(ArrayList parts) => parts.Cast<object[]>().Select(p => int.Parse(p[2].ToString())).ToArray();
            Compute c = new Compute();

            // With 9000 as both the first and the later stock length, 20000 splits into 9000, 9000
            // and the remaining 2000.
            ArrayList plain = c.JDJS(bar, 9000, 9000, "-", 0, 0, 0, false, false);
            Assert.Equal(new[] { 9000, 9000, 2000 }, Lengths(plain));
            Assert.Equal("+9000", ((object[])plain[0])[1]);
            JTU[] pieces = plain.Cast<object[]>().Select(p => (JTU)p[0]).ToArray();
            Assert.Equal(new[] { "9000", "9000", "2000" }, pieces.Select(p => p.GetCD()[0]));
            // 弯钩只留在整根钢筋的两端，拆口处是连接节头
            Assert.Equal("F,-180;9000,-", pieces[0].GetBJJG());
            Assert.Equal("0,-;2000,-180;F,0", pieces[2].GetBJJG());

            // These two 正 calls differ in their last three arguments. One gives 9500, 9500, 2000;
            // the other keeps 9000 pieces and ends with 3000; both add 1000 in total.
            Assert.Equal(new[] { 9500, 9500, 2000 }, Lengths(c.JDJS(bar, 9000, 9000, "正", 500, 45, 30, false, true)));
            Assert.Equal(new[] { 9000, 9000, 3000 }, Lengths(c.JDJS(bar, 9000, 9000, "正", 500, 0, 0, false, false)));
            // A first length of 4500 shortens only the first piece, and 20000 - 4500 - 9000 leaves
            // 6500.
            Assert.Equal(new[] { 4500, 9000, 6500 }, Lengths(c.JDJS(bar, 4500, 9000, "-", 0, 0, 0, false, false)));
            // With the flag before last set, the first label is prefixed with 45°.
            Assert.Equal("45°+9500", ((object[])c.JDJS(bar, 9000, 9000, "正", 500, 45, 30, true, true)[0])[1]);
            // A later length of 20000 needs no split, and the result is empty.
            Assert.Empty(c.JDJS(bar, 9000, 20000, "-", 0, 0, 0, false, false));
        }
    }
}
