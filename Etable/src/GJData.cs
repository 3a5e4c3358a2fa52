/*
 * GJData holds one component row's values as strings, two byte arrays and two integer sort keys.
 * The constructor takes loosely typed cell values and copies each non-null one as text. It then
 * derives the sort keys PXGG and PXCD from the JBZJ and XLCD text. The keys reflect the values at
 * construction time; setting JBZJ or XLCD later does not recompute them. The properties are plain
 * wrappers over the fields.
 */
using System.Text.RegularExpressions;

namespace Etable {
    public partial class GJData {
        #region 成员变量

        /// <summary>
        /// String fields default to empty text, so a null constructor argument leaves "" rather
        /// than null.
        /// </summary>
        private string _GJMC = "";
        private string _GJM = "";
        /// <summary>
        /// Byte-array fields stay null unless a byte[] is supplied.
        /// </summary>
        private byte[] _GJJT = null;
        private string _BH = "";
        private string _JBZJ = "";
        private string _XLCD = "";
        private string _GSJS = "";
        private int _ZGS = 0;
        private double _ZL = 0;
        private string _BZ = "";
        private string _TJSM = "";
        private byte[] _HSX = null;
        private string _FJSJ = "";
        private string _BJJG = "";
        /// <summary>
        /// Sort keys; both stay 0 when the constructor returns early.
        /// </summary>
        private int _PXGG = 0;
        private int _PXCD = 0;
        #endregion

        #region 属性

        /// <summary>
        /// 构件名称
        /// </summary>

        public string GJMC {
            get { return _GJMC; }
            set { _GJMC = value; }
        }
        public string GJM {
            get { return _GJM; }
            set { _GJM = value; }
        }
        /// <summary>
        /// 构件简图
        /// </summary>
        public byte[] GJJT {
            get { return _GJJT; }
            set { _GJJT = value; }
        }
        /// <summary>
        /// 编号
        /// </summary>
        public string BH {
            get { return _BH; }
            set { _BH = value; }
        }
        /// <summary>
        /// 简图直径
        /// </summary>
        public string JBZJ {
            get { return _JBZJ; }
            set { _JBZJ = value; }
        }
        /// <summary>
        /// 下料长度
        /// </summary>
        public string XLCD {
            get { return _XLCD; }
            set { _XLCD = value; }
        }
        /// <summary>
        /// 钢筋数量
        /// </summary>
        public string GSJS {
            get { return _GSJS; }
            set { _GSJS = value; }
        }
        /// <summary>
        /// 钢筋总根数
        /// </summary>
        public int ZGS {
            get { return _ZGS; }
            set { _ZGS = value; }
        }
        /// <summary>
        /// 钢筋总重
        /// </summary>
        public double ZL {
            get { return _ZL; }
            set { _ZL = value; }
        }
        /// <summary>
        /// 备注
        /// </summary>
        public string BZ {
            get { return _BZ; }
            set { _BZ = value; }
        }
        /// <summary>
        /// 加图说明
        /// </summary>
        public string TJSM {
            get { return _TJSM; }
            set { _TJSM = value; }
        }
        /// <summary>
        /// 回缩值
        /// </summary>
        public byte[] HSX {
            get { return _HSX; }
            set { _HSX = value; }
        }
        /// <summary>
        /// 附加数据
        /// </summary>
        public string FJSJ {
            get { return _FJSJ; }
            set { _FJSJ = value; }
        }
        /// <summary>
        /// 编辑结果
        /// </summary>
        public string BJJG {
            get { return _BJJG; }
            set { _BJJG = value; }
        }
        /// <summary>
        /// 图号
        /// </summary>
        public int PXGG {
            get { return _PXGG; }
            set { _PXGG = value; }
        }
        /// <summary>
        /// 项目
        /// </summary>
        public int PXCD {
            get { return _PXCD; }
            set { _PXCD = value; }
        }
        #endregion

        #region 构造函数
        public GJData(object GJMC, object GJJT, object BH, object JBZJ, object XLCD, object GSJS, object BZ, object TJSM, object HSX, object BJJG,object GJM) {
            if (GJMC != null)
                this._GJMC = GJMC.ToString();
            // A GJJT that is not a byte[] ends construction here. Every field except GJMC keeps
            // its default, including both sort keys.
            if (GJJT is byte[])
                this._GJJT = (byte[])GJJT;
            else
                return;
            if (BH != null)
                this._BH = BH.ToString();
            if (JBZJ != null)
                this._JBZJ = JBZJ.ToString();
            if (XLCD != null)
                this._XLCD = XLCD.ToString();
            if (GSJS != null)
                this._GSJS = GSJS.ToString();
            if (BZ != null)
                this._BZ = BZ.ToString();
            if (TJSM != null)
                this._TJSM = TJSM.ToString();
            // An HSX that is not a byte[] is only ignored; unlike GJJT, it does not end
            // construction.
            if (HSX is byte[])
                this._HSX = (byte[])HSX;
            if (BJJG != null)
                this._BJJG = BJJG.ToString();
            if (GJM != null)
                this._GJM = GJM.ToString();
            #region 计算图号
            // The key is the character code of JBZJ's first character times 10, plus the integer
            // TextToInt reads from the rest. For "C12" that is 670 plus the value read from "12".
            // JBZJ must be non-empty here, since indexing an empty string throws.
            _PXGG = this.JBZJ[0] * 10 + Dgv.TextToInt(this.JBZJ.Substring(1));
            #endregion
            #region 计算项目

            // Any of + * - ( ) marks the length as an expression. Such keys fall in the 100000
            // band, ahead of the 200000 band for plain lengths, as long as the value stays below
            // 100000.
            var hs = Regex.IsMatch(this.XLCD, @"\+|\*|\-|\(|\)");
            if (hs) {
                // A coefficient of exactly 1 uses the integer reading of XLCD. Any other
                // coefficient scales the numeric reading and passes it to Round with 1 before the
                // band offset is added.
                if (Etable.Table.setup.Coefficient==1)
                _PXCD = 100000 + Dgv.TextToInt(this.XLCD);
                else
                _PXCD = 100000+Dgv.Round(Dgv.TextToNum(this.XLCD,0)* Etable.Table.setup.Coefficient, 1);
            } else {
                // Plain lengths sort in the 200000 band, after every expression, ordered by their
                // value. Example: "4500" gives 204500.
                this._PXCD = 200000 + Dgv.TextToInt(this.XLCD);
            }
            #endregion
        }
        #endregion
    }
}
