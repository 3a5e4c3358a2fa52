using System.Drawing;

namespace liaopai
{
    /// <summary>
    /// Label size of a template, in hundredths of an inch (the units of PaperSize).
    /// </summary>
    public class LaPai_Size
    {
        public float width;
        public float height;
    }

    /// <summary>
    /// Text field: the text, usually a ##token##, is fitted into the rectangle Spoint, Width × Heigth; the
    /// card code picks the font from the height.
    /// </summary>
    public class LaPai_String
    {
        public string Text = "";
        public PointF Spoint;
        public float Width;
        public float Heigth;
    }

    /// <summary>
    /// Free text drawn from Spoint with its own font and alignment.
    /// </summary>
    public class LaPai_String1
    {
        public string Text = "";
        public Font Font;
        public StringAlignment StringAlignment;
        public PointF Spoint;
    }

    public class LaPai_Image
    {
        public Image Image;
        public PointF Spoint;
        public float Width;
        public float Heigth;
    }

    public class LaPai_Rectangle
    {
        public PointF Spoint;
        public float Width;
        public float Heigth;
    }

    public class LaPai_Line
    {
        public PointF Spoint;
        public PointF Epoint;
    }
}
