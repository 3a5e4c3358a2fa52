// Stand-in for the hidden-string accessor StringTable.Get (OptimizingForm.cs). The strings are
// hidden in the first commit and are not decoded or replaced: each id comes back as "#" + id.
namespace Etable
{
    public static class StringTable
    {
        public static string Get(int n)
        {
            return "#" + n;
        }
    }
}
