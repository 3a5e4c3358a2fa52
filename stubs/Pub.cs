// Stand-in for the hidden-string accessor Pub.t (DgvGJ.OpenAndReceive.cs). The strings are hidden in the
// first commit and are not decoded or replaced: each id comes back as "#" + id.
namespace Etable
{
    public static class Pub
    {
        public static string t(int n)
        {
            return "#" + n;
        }
    }
}
