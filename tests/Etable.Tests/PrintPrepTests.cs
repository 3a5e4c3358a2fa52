using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using liaopai;
using Xunit;

namespace Etable.Tests
{
    public class PrintPrepTests
    {
        private static string Describe(object o)
        {
            switch (o)
            {
                case LaPai_String s: return $"S {s.Spoint} {s.Width} {s.Heigth} [{s.Text}]";
                case LaPai_String1 s1: return $"S1 {s1.Spoint} {s1.Font.Name} {s1.Font.SizeInPoints} {s1.Font.Style} {s1.StringAlignment} [{s1.Text}]";
                case LaPai_Image i: return $"I {i.Spoint} {i.Width} {i.Heigth} " + (i.Image == null ? "none"
                    : $"{i.Image.Width}x{i.Image.Height} {((Bitmap)i.Image).GetPixel(0, 0).ToArgb()} {((Bitmap)i.Image).GetPixel(2, 1).ToArgb()}");
                case LaPai_Rectangle r: return $"R {r.Spoint} {r.Width} {r.Heigth}";
                case LaPai_Line l: return $"L {l.Spoint} {l.Epoint}";
            }
            throw new ArgumentException(o.GetType().Name);
        }

        [Fact]
        public void LabelTemplateWrittenAndReadBackKeepsItsElements()
        {
            // The shipped default card template loads as Print_GJCard expects it.
            string shipped = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PrintGJ", "蓝色太空工程表.lpt");
            ArrayList list = LaPai_File.Read(shipped, out LaPai_Size size);
            Assert.Equal(380f, size.width);
            Assert.Equal(240f, size.height);
            Assert.Contains(list.OfType<LaPai_String>(), s => s.Text == "##二维码##" && s.Width == 100f);
            Assert.Contains(list.OfType<LaPai_String1>(), s => s.Text == "##联次信息##" && s.StringAlignment == StringAlignment.Far);
            Assert.Single(list.OfType<LaPai_Rectangle>());
            // Every read builds new objects, so the card code may change them in place.
            Assert.NotSame(list[0], LaPai_File.Read(shipped, out _)[0]);

            Bitmap bm = new Bitmap(3, 2, PixelFormat.Format32bppArgb);
            bm.SetPixel(0, 0, Color.FromArgb(255, 10, 20, 30));
            bm.SetPixel(2, 1, Color.FromArgb(255, 200, 100, 0));
            list.Add(new LaPai_Image { Image = bm, Spoint = new PointF(1.5f, 2.25f), Width = 30.1f, Heigth = 20 });
            list.Add(new LaPai_Image { Spoint = new PointF(4, 5), Width = 6, Heigth = 7 });
            list.Add(new LaPai_String1
            {
                Text = "甲\t乙\r\n丙\\n",
                Font = new Font(FontFamily.GenericSansSerif, 10.5f, FontStyle.Bold | FontStyle.Italic),
                StringAlignment = StringAlignment.Center,
                Spoint = new PointF(-3, 0.1f)
            });
            list.Add(new LaPai_String { Text = "", Spoint = new PointF(0, 0), Width = 1, Heigth = 1 });

            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lpt");
            try
            {
                LaPai_File.Write(path, list, new LaPai_Size { width = 300.5f, height = 400 });
                ArrayList back = LaPai_File.Read(path, out LaPai_Size size2);
                Assert.Equal(300.5f, size2.width);
                Assert.Equal(400f, size2.height);
                Assert.Equal(list.Cast<object>().Select(Describe), back.Cast<object>().Select(Describe));
                Assert.Equal(list.Cast<object>().Select(o => o.GetType()), back.Cast<object>().Select(o => o.GetType()));
            }
            finally { File.Delete(path); }
        }
    }
}
