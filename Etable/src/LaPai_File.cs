using System;
using System.Collections;
using System.Drawing;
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

        private static float Num(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static PointF Point(string[] f, int i)
        {
            return new PointF(Num(f[i]), Num(f[i + 1]));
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
