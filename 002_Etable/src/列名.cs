namespace Etable
{
    /// <summary>
    /// 构件表列序号：the column order of the DgvGJ grid and of DgvGJ.CreateDataTable().
    /// </summary>
    public enum 列名
    {
        构件ID,
        筋简图,
        _编号,
        筋名,
        半径,
        计算值,
        傤率,
        公式集,
        标注,
        筋到位置,
        到位置,
    }
}
