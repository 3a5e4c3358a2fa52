/*
 * Helpers on the DgvGJ grid prepare imported reinforcement data for display. They work out how far
 * a coordinate sketch must shrink to fit a row cell, regroup or rebuild spec and count arrays,
 * apply a configurable text substitution, remap sort codes and split counts into halves. The image
 * and row-splitting helpers write straight into this grid's rows and cells, so they rely on a
 * valid row index and fixed column positions. The other helpers only transform their arguments,
 * using TableSetup and the TextToInt/TextToNum parsers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics.Eventing.Reader;
using NPOI.XSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XWPF.UserModel;
using NPOI.HSSF.UserModel;

namespace Etable {
    public partial class DgvGJ : Dgv {
        #region 变量

        public delegate void onSetDataTableEventHandler(string xx);//设置右键菜单的隐藏或者显示

        #region 插入几列后下面的公式

        /// <summary>
        /// Scans x,y pairs and returns the scale factor that fits the sketch into the row cell.
        /// maxX/maxY end up holding the largest coordinate and minX/minY the
        /// smallest, so w and h are the spans.
        /// </summary>
        private float ReturnGJMinSize(float[] FLs) {
            // All four bounds start at the first point, so each later coordinate can only widen
            // the box. A value that raises a maximum cannot also lower the matching minimum, which
            // is why the else-if is enough.
            Single minX = FLs[0], minY = FLs[1], maxX = FLs[0], maxY = FLs[1];
            for (int i = 2; i < FLs.Length; i += 2) {
                if (maxX < FLs[i]) maxX = FLs[i];
                else if (minX > FLs[i]) minX = FLs[i];
                if (maxY < FLs[i + 1]) maxY = FLs[i + 1];
                else if (minY > FLs[i + 1]) minY = FLs[i + 1];
            }
            var w = Math.Abs(maxX - minX);
            var h = Math.Abs(maxY - minY);
            // Example: a sketch 260 wide and 30 tall with four points gives v1 = 0.5 and v2 =
            // 60/30 = 2, so 0.5 is returned. A zero span makes its ratio infinite under float
            // division, so the other ratio decides.
            var v1 = 130f / w; //130为最大宽度
            var v2 = (FLs.Length > 10 ? 90 : 60) / h; //超过5个点最大高度为90，否则60
            return Math.Min(v1, v2); //返回最小的一个缩小倍数
        }
        /// <summary>
        /// 修改纵列的钢筋代号
        /// </summary>
        /// <param name="dwlb">单位列表</param>
        /// <param name="dwps">单位个数列表</param>
        /// <param name="Quanzhong">每根重量</param>
        /// <returns>【钢筋规格，钢筋数量】</returns>
        private ArrayList Steelreinforcementchaifeng(string[] dwlb, string[] dwps, string[] Quanzhong) {
            int jgg = -1, ags = -1;
            // Each side is 0 when its array is null, the parsed first entry when that entry
            // matches HPB, HRB or R, and -1 otherwise. A -1 on either side makes the method return
            // null.
            jgg = dwlb == null ? 0 : Regex.IsMatch(dwlb[0], @"HPB|HRB|R") ? TextToInt(dwlb[0]) : -1;
            ags = dwps == null ? 0 : Regex.IsMatch(dwps[0], @"HPB|HRB|R") ? TextToInt(dwps[0]) : -1;

            if (jgg >= 0 && ags >= 0) {
                ArrayList ALZhong = new ArrayList();
                // The custom format copies H, R and B literally, so jgg 400 and ags 12 give the
                // string HRB40012. A null list contributes 0.
                ALZhong.Add(jgg.ToString("HRB0") + ags.ToString("#0"));
                // The second element joins the rest of dwlb after its first entry, then every
                // entry of Quanzhong, then the rest of dwps. Quanzhong must be non-null because
                // AddRange rejects null.
                List<string> ListZhong = new List<string>();
                if (dwlb != null) {
                    if (dwlb.Length > 1)
                        for (int i = 1; i < dwlb.Length; ++i) ListZhong.Add(dwlb[i]);
                }
                ListZhong.AddRange(Quanzhong);
                if (dwps != null) {
                    if (dwps.Length > 1)
                        for (int i = 1; i < dwps.Length; ++i) ListZhong.Add(dwps[i]);
                }
                ALZhong.Add(ListZhong.ToArray());
                return ALZhong;
            } else return null;
        }

        /// <summary>
        /// 修改横列的钢筋代号
        /// </summary>
        /// <param name="dwlb">单位列表</param>
        /// <param name="dwps">单位个数列表</param>
        /// <returns>【钢筋规格,单位列表,单位个数】</returns>
        private List<string[]> ModifySteelreinforcement(string[] dwlb, string[] dwps) {
            List<string[]> All = new List<string[]>();
            List<string> gjgglb = new List<string>();
            List<string> dwlb_6 = new List<string>();
            List<int> dwlb_int = new List<int>();
            gjgglb.Add(dwlb[0]);
            gjgglb.Add(dwlb[1]);
            dwlb_6.Add(dwps[0]);
            dwlb_6.Add(dwps[1]);
            // The first two entries are seeded as separate groups of one, so they are never merged
            // with each other, though the second can absorb later repeats.
            dwlb_int.Add(1);
            dwlb_int.Add(1);
            // The last dwlb entry is skipped here and appended unchanged afterwards. An entry
            // joins the previous group when its value and the dwps pair around it equal the
            // previous entry's triple. dwps is read up to index dwlb.Length - 2, so it needs at
            // least that many entries, and both arrays need at least two.
            for (int i = 2; i < dwlb.Length - 1; i++) {
                string current = dwlb[i] + dwps[i - 1] + dwps[i];
                string previous = dwlb[i - 1] + dwps[i - 2] + dwps[i - 1];
                if (current == previous) {
                    dwlb_int[dwlb_int.Count - 1]++;
                    continue;
                }
                gjgglb.Add(dwlb[i]);
                dwlb_6.Add(dwps[i]);
                dwlb_int.Add(1);
            }
            // Example: dwlb [A,B,B,Z] with every dwps entry equal to p merges index 2 into B,
            // giving [A, B#2, Z] and dwps groups [p, p].
            for (int i = 0; i < gjgglb.Count; i++) {
                if (dwlb_int[i] > 1) {
                    gjgglb[i] = gjgglb[i] + "#" + dwlb_int[i];
                }
            }
            gjgglb.Add(dwlb[dwlb.Length - 1]);
            // When nothing merges, the grouped list has as many entries as dwlb (for three or more
            // entries), and an empty list is returned.
            if (dwlb.Length != gjgglb.Count) {
                All.Add(gjgglb.ToArray());
                All.Add(dwlb_6.ToArray());
            }
            return All;
        }

        private string ChangeA(string lb) {
            string[] MM = TableSetup.GJFHChangeArr;
            // && binds tighter than ||, so an empty rule in MM[0] always substitutes. Otherwise
            // the rule must contain a digit and start with '>' or '<', and the number read from lb
            // is compared with the integer read from the rule. Every MM[1] in lb is then replaced
            // by MM[2].
            if (MM[0].Length == 0 || Regex.IsMatch(MM[0], @"\d") &&
                (MM[0][0] == '>' && TextToNum(lb, 0) > TextToInt(MM[0]) ||
                 MM[0][0] == '<' && TextToNum(lb, 0) < TextToInt(MM[0]))) {
                lb = lb.Replace(MM[1], MM[2]);
            }
            return lb;
        }

        #endregion
        #region 图片处理

        private void DrawPictureToList(int row, Bitmap pic) {
            // Only images taller than 930 are passed to ZoomPicture. The row height is set
            // afterwards so that it follows the final image, plus 3 pixels of margin.
            if (pic.Height > 930) {
                pic = ZoomPicture(pic, 720, 930);
            }
            this.Rows[row].Height = pic.Height + 3;
            // The cell holds the Base64 text of the bitmap rather than the Bitmap object, and the
            // row is then styled as a drawn row.
            this[Form_zh.zh["名称"], row].Value = BitmapToBase64(pic);
            SetRowStyle(row, "ByDraw", null);
        }

        #endregion
        #region GetPXGG getPXCD 图号和项目标准处理

        private string GetPX(int PX) {
            // Codes 0 to 4, 11 and 12 map by position onto 22 to 28 (for example, 11 becomes 27).
            // Any other value passes through unchanged, so 5 returns "5".
            int[] pxlbs = { 0, 1, 2, 3, 4, 11, 12 };
            int[] px2 = { 22, 23, 24, 25, 26, 27, 28 };
            for (int i = 0; i < pxlbs.Length; i++) {
                if (PX == pxlbs[i]) {
                    PX = px2[i];
                    break;
                }
            }
            return PX.ToString("#");
        }

        #endregion
        /// <summary>
        /// 拆2分为2根1，
        /// </summary>
        /// <returns>返回拆分几率最高的中间值</returns>
        #region SplitNumber 数字拆分

        public static string[] SplitNumber(string str) {
            string[] RS = { "", "" };
            // With a '*', the count before it is halved and the segment after the first '*' is
            // reattached to both halves. RS[0] gets half plus 0.1 and RS[1] half minus 0.1, each
            // passed to Round with 1.
            if (str.Contains("*")) {
                string[] parts = str.Split(new char[] { '*' });
                double count = TextToInt(parts[0]);
                RS[0] = (Round((count / 2) + 0.1, 1) + "*" + parts[1]); //根数少的
                RS[1] = (Round((count / 2) - 0.1, 1) + "*" + parts[1]); //根数多的
            } else {
                double count = TextToInt(str);
                RS[0] = ((Round((count / 2) + 0.1, 1) + "")); //根数少的
                RS[1] = ((Round((count / 2) - 0.1, 1) + "")); //根数多的
            }
            return RS;
        }
        #endregion

        /// <summary>
        /// 拆分为一根一根的
        /// </summary>
        /// <param name="row"></param>
        public void chaifengeyibuyi(int row, string gg, string gsjs) {
            // Rows.Add appends at the end, so the new row is row + 1 only when row is the last
            // row; otherwise the next existing row is overwritten. Columns 0, 1 and 5 are copied,
            // columns 2 and 3 take the new spec and count, and column 4 is not written.
            // Length_WeightCompute then recalculates the new row.
            Rows.Add();
            this[0, row + 1].Value = this[0, row].Value;
            this[1, row + 1].Value = this[1, row].Value;
            this[2, row + 1].Value = gg;
            this[3, row + 1].Value =gsjs;
            this[5, row + 1].Value = this[5, row].Value;
            Length_WeightCompute(row + 1, 0, false);
        }
    }
    #endregion


}
