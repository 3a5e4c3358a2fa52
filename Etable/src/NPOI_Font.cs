/*
 * Holds one font name as a public static string field.
 */
namespace Etable
{
    public static class NPOI_Font
    {
        public static string Microsoft_YaHei = "微软雅黑";
    }
}
