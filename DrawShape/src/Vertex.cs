/*
 * Holds one polyline vertex together with the joints of the segment that starts there. Clone
 * copies the joint list so a copy can be edited on its own, while Move shifts this vertex in
 * place.
 */
using System.Collections.Generic;
using System.Linq;

namespace DrawShape
{
    /// <summary>
    /// 钢筋折线的一个顶点。Bulge为到下一顶点那段圆弧圆心角的四分之一(度)；Angle为顶点转角；
    /// AngState 0隐藏/1显示/2对侧/3补角/4补角对侧；length为从此点开始那段的长度标注；
    /// JieTous[0]为起点节头、终点节头或LX=0的占位，其后为本段的拆段节头
    /// </summary>
    public class Vertex
    {
        public int X;
        public int Y;
        public int Bulge;
        public int Angle;
        public int AngState;
        public TextLable length;
        public List<Joint> JieTous;

        public Vertex()
        {
            JieTous = new List<Joint>();
        }

        public Vertex(int x, int y, int bulge, List<Joint> jieTous)
        {
            X = x;
            Y = y;
            Bulge = bulge;
            JieTous = jieTous ?? new List<Joint>();
        }

        /// <summary>
        /// 实际节头(LX为1)的个数
        /// </summary>
        public int JieTousCount
        {
            // LX 0 placeholders are left out of the count, and a null list counts as 0.
            get { return JieTous == null ? 0 : JieTous.Count(j => j.LX == 1); }
        }

        public Vertex Clone()
        {
            Vertex v = (Vertex)MemberwiseClone();
            // Each Joint is cloned too, but only shallowly; a null list becomes an empty one.
            v.JieTous = JieTous == null ? new List<Joint>() : JieTous.Select(j => j.Clone()).ToList();
            return v;
        }

        public Vertex Move(int dx, int dy)
        {
            X += dx;
            Y += dy;
            // Returns the same instance, not a copy, so calls can be chained.
            return this;
        }
    }
}
