/*
 * Window state codes: minimized is 2, maximized 3, normal 4.
 */
namespace Grand.CAD
{
    /// <summary>
    /// 枚举AcWindowState
    /// </summary>
    public enum AcWindowState
    {
        acMin = 2,
        acMax = 3,
        acNorm = 4
    }

}
