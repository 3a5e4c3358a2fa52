namespace DrawShape {
    #region 代理声明
    //更新界面的时候调用的代理
    public delegate void DelToTable(JTU jt, int index);
    #endregion
}
