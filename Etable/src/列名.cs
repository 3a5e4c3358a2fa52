namespace Etable
{
    /// <summary>
    /// 构件表列序号：the column order of the DgvGJ grid and of DgvGJ.CreateDataTable()
    /// (Form_zh.DgvGJColumns names them); the columns read by name follow, and the row-property column 修饰 is the last one.
    /// </summary>
    public enum 列名
    {
        构件ID,
        筋简图,
        _编号,
        计算值,
        半径,
        到位置,
        公式集,
        傤率,
        标注,
        筋名,
        筋到位置,
    }
}
