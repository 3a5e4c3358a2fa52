using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Text;

namespace liaopai
{
    /// <summary>
    /// Label template (.lpt): UTF-8 text, one item a line, fields split by tabs. The first field names the
    /// item, numbers are invariant, a text is the last field with \ tab CR LF written as \\ \t \r \n.
    /// <code>
    /// LaPai_Size       width  height
    /// LaPai_String     x  y  width  heigth  text
    /// LaPai_String1    x  y  fontName  fontSize(pt)  fontStyle  alignment  text
    ///                  (the name the font was asked for, which a machine without it keeps)
    /// LaPai_Image      x  y  width  heigth  PNG as Base64 (empty: no image)
    /// LaPai_Rectangle  x  y  width  heigth
    /// LaPai_Line       x1  y1  x2  y2
    /// </code>
    /// </summary>
    public static class LaPai_File
    {
        /// <summary>
        /// Reads a template into new elements, in file order; size is the LaPai_Size line (null without one).
        /// </summary>
        public static ArrayList Read(string path, out LaPai_Size size)
        {
            ArrayList list = new ArrayList();
            size = null;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (line.Length == 0) continue;
                string[] f = line.Split('\t');
                switch (f[0])
                {
                    case "LaPai_Size":
                        size = new LaPai_Size { width = Num(f[1]), height = Num(f[2]) };
                        break;
                    case "LaPai_String":
                        list.Add(new LaPai_String { Spoint = Point(f, 1), Width = Num(f[3]), Heigth = Num(f[4]), Text = Unescape(f[5]) });
                        break;
                    case "LaPai_String1":
                        list.Add(new LaPai_String1
                        {
                            Spoint = Point(f, 1),
                            Font = new Font(f[3], Num(f[4]), (FontStyle)Enum.Parse(typeof(FontStyle), f[5]), GraphicsUnit.Point),
                            StringAlignment = (StringAlignment)Enum.Parse(typeof(StringAlignment), f[6]),
                            Text = Unescape(f[7])
                        });
                        break;
                    case "LaPai_Image":
                        list.Add(new LaPai_Image { Spoint = Point(f, 1), Width = Num(f[3]), Heigth = Num(f[4]), Image = ImageFrom(f[5]) });
                        break;
                    case "LaPai_Rectangle":
                        list.Add(new LaPai_Rectangle { Spoint = Point(f, 1), Width = Num(f[3]), Heigth = Num(f[4]) });
                        break;
                    case "LaPai_Line":
                        list.Add(new LaPai_Line { Spoint = Point(f, 1), Epoint = Point(f, 3) });
                        break;
                    default:
                        throw new FormatException(path + ": " + f[0]);
                }
            }
            return list;
        }

        /// <summary>
        /// Writes the size line and then each element of the list.
        /// </summary>
        public static void Write(string path, ArrayList elements, LaPai_Size size)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("LaPai_Size\t" + Str(size.width) + "\t" + Str(size.height) + "\n");
            foreach (object o in elements)
            {
                if (o is LaPai_String s)
                    sb.Append("LaPai_String\t" + Str(s.Spoint) + "\t" + Str(s.Width) + "\t" + Str(s.Heigth) + "\t" + Escape(s.Text));
                else if (o is LaPai_String1 s1)
                    sb.Append("LaPai_String1\t" + Str(s1.Spoint) + "\t" + (s1.Font.OriginalFontName ?? s1.Font.Name) + "\t" + Str(s1.Font.SizeInPoints) + "\t"
                        + s1.Font.Style + "\t" + s1.StringAlignment + "\t" + Escape(s1.Text));
                else if (o is LaPai_Image img)
                    sb.Append("LaPai_Image\t" + Str(img.Spoint) + "\t" + Str(img.Width) + "\t" + Str(img.Heigth) + "\t" + ImageTo(img.Image));
                else if (o is LaPai_Rectangle r)
                    sb.Append("LaPai_Rectangle\t" + Str(r.Spoint) + "\t" + Str(r.Width) + "\t" + Str(r.Heigth));
                else if (o is LaPai_Line l)
                    sb.Append("LaPai_Line\t" + Str(l.Spoint) + "\t" + Str(l.Epoint));
                else
                    throw new ArgumentException(o?.GetType().Name ?? "null");
                sb.Append("\n");
            }
            File.WriteAllText(path, sb.ToString(), new UTF8Encoding(false));
        }

        private static float Num(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static PointF Point(string[] f, int i)
        {
            return new PointF(Num(f[i]), Num(f[i + 1]));
        }

        private static string Str(float v)
        {
            return v.ToString("R", CultureInfo.InvariantCulture);
        }

        private static string Str(PointF p)
        {
            return Str(p.X) + "\t" + Str(p.Y);
        }

        private static string Escape(string s)
        {
            return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\r", "\\r").Replace("\n", "\\n");
        }

        private static string Unescape(string s)
        {
            StringBuilder sb = new StringBuilder(s.Length);
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] == '\\' && i + 1 < s.Length)
                {
                    char c = s[++i];
                    sb.Append(c == 't' ? '\t' : c == 'r' ? '\r' : c == 'n' ? '\n' : c);
                }
                else sb.Append(s[i]);
            }
            return sb.ToString();
        }

        private static string ImageTo(Image image)
        {
            if (image == null) return "";
            using (MemoryStream ms = new MemoryStream())
            {
                image.Save(ms, ImageFormat.Png);
                return Convert.ToBase64String(ms.ToArray());
            }
        }

        // The copy keeps the Bitmap usable after its stream is closed.
        private static Image ImageFrom(string base64)
        {
            if (base64.Length == 0) return null;
            using (MemoryStream ms = new MemoryStream(Convert.FromBase64String(base64)))
            using (Bitmap bm = new Bitmap(ms))
                return new Bitmap(bm);
        }
    }
}
