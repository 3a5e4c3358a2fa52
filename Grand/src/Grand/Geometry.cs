using System;

namespace Grand
{
    public struct Vector2d
    {
        public double X;
        public double Y;

        public Vector2d(double x, double y)
        {
            X = x;
            Y = y;
        }

        /// <summary>
        /// The unit vector of the same direction; a zero vector stays zero.
        /// </summary>
        public Vector2d Normal()
        {
            double len = Math.Sqrt(X * X + Y * Y);
            // Only an exact zero length is kept as it is; any other length is divided by, however
            // small.
            return len == 0 ? this : new Vector2d(X / len, Y / len);
        }
    }

    public struct Point2d
    {
        public double X;
        public double Y;
    }

    public struct Line2d
    {
        public Point2d Start;
        public Point2d End;
    }

    public struct Pointf
    {
        public float X;
        public float Y;
    }

    public struct VertexF
    {
        public float X;
        public float Y;
        public float Bulge;
    }
}
