// Stand-in for the hidden-string initializer ryt0i06Y3TW1TQ3u8q.hW01twJxGtrBVCldlY.a3ry2EJzQdbiO
// (CommonText.cs:34). The string heap it would prepare is not in the first commit; it does nothing.
namespace ryt0i06Y3TW1TQ3u8q
{
    public static class hW01twJxGtrBVCldlY
    {
        public static void a3ry2EJzQdbiO()
        {
        }
    }
}
