namespace Etable
{
    public partial class GJData
    {
        /// <summary>
        /// 钢筋类型 (first sort key)
        /// </summary>
        public string GJLX { get; set; } = "";

        /// <summary>
        /// 钢筋直径 from JBZJ (second sort key, descending)
        /// </summary>
        public int GJWS
        {
            get { return Dgv.TextToInt(JBZJ); }
        }

        public GJData(object GJLX, object GJMC, object GJJT, object BH, object JBZJ, object XLCD, object GSJS, object BZ, object TJSM, object HSX, object BJJG, object GJM)
            : this(GJMC, GJJT, BH, JBZJ, XLCD, GSJS, BZ, TJSM, HSX, BJJG, GJM)
        {
            if (GJLX != null)
                this.GJLX = GJLX.ToString();
        }
    }
}
