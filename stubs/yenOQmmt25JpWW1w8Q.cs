// Stand-in for the hidden-string accessor VnrcoWU5AiP0Ok7JYK.yenOQmmt25JpWW1w8Q.C2euxADYtV
// (CommonText, huizongForm, CommonSetup, DgvGJ.Editor/ReplaceBlock/Import, RowCompute). The strings are
// hidden in the first commit and are not decoded or replaced: each id comes back as "#" + id.
namespace VnrcoWU5AiP0Ok7JYK
{
    public static class yenOQmmt25JpWW1w8Q
    {
        public static string C2euxADYtV(int n)
        {
            return "#" + n;
        }
    }
}
