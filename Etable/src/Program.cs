/*
 * Plans how to cut required pieces, each with a group key JBZJ, a length and a count, out of stock
 * bars of one or two lengths. Pieces come in from DataRows and stock from text such as "6000*9000"
 * kept in a Hashtable. Calculate and CalculateSingle enumerate cutting patterns recursively, keep
 * the one with the smallest YuLiao, then let GetUsage work out how many bars the scarcest piece
 * allows. Planning lowers the Count of the pieces in the array it runs on, so Clone gives separate
 * piece objects when the originals must stay intact. YouXian is a flag that IsCalc shows as a
 * tick.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Data;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using System.Text.RegularExpressions;
using System.Collections;

namespace Etable
{
    /// <summary>
    /// 长度模型 ,利润，优先采用，剩余数量
    /// </summary>
    public class CaiLiaoModel
    {
        public CaiLiaoModel() {}
        public string JBZJ { get; set; }

        public int Len { get; set; }

        public int Count { get; set; }

        /// <summary>
        /// Shows a tick only when YouXian is -1, which SetAllCalc sets on every item; Add and
        /// ResetUsable set 0, which shows empty text.
        /// </summary>
        public string IsCalc
        {
            get
            {
                if (YouXian == -1) return "√";
                return "";
            }
        }

        /// <summary>
        /// The shown code sets 0 from Add and ResetUsable, -1 from SetAllCalc, and 1 on the source
        /// inside Copy.
        /// </summary>
        internal int YouXian;//优先采用

        internal CaiLiaoModel Copy()
        {
            var model = new CaiLiaoModel() { JBZJ = JBZJ, Count = Count, YouXian = YouXian,Len=Len };
            // The source is marked 1 while the copy keeps the old value, so Clone puts the saved
            // value back on the source.
            YouXian = 1;
            return model;
        }
    }
    public class CaiLiaoArray : List<CaiLiaoModel>
    {
        public CaiLiaoArray()
        {
        }
        /// <summary>
        /// Rows whose second column is empty are skipped. Otherwise column 0 is the group key, and
        /// columns 1 and 2 must parse as integers or int.Parse throws.
        /// </summary>
        public void Add(DataRow dr)
        {
            var model = new CaiLiaoModel();
            if (string.IsNullOrEmpty(dr[1].ToString()))
                return;
            model.YouXian = 0;
            model.JBZJ = dr[0].ToString();
            model.Len = int.Parse(dr[1].ToString());
            model.Count = int.Parse(dr[2].ToString());
            base.Add(model);
        }
        internal void SetAllCalc()
        {
            ForEach((CaiLiaoModel F) => { F.YouXian = -1; });
        }
        internal void ResetUsable(YuanCaiModel stock)
        {
            // Only pieces in the stock's group that fit within its longer length get their flag
            // reset to 0; every other piece keeps its flag.
            var cailiaos = this.Where((CaiLiaoModel F) => { return F.JBZJ == stock.JBZJ && F.Len <= stock.GetMaxLen(); }).ToList();//是否大于原料
            if (cailiaos.Count == 0)
                return;
            cailiaos.ForEach((CaiLiaoModel F) => { F.YouXian = 0; });
        }
        internal List<CaiLiaoModel> GetByJBZJ(string JBZJ)
        {
            // A null or empty key applies no filter and returns a new list holding every item.
            if (string.IsNullOrEmpty(JBZJ))
                return this.ToList();
            return this.Where((CaiLiaoModel F) => { return F.JBZJ == JBZJ; }).ToList();
        }
        /// <summary>
        /// 返回大类组合
        /// </summary>
        /// <returns></returns>
        internal List<string> GetGroups()
        {
            // GroupBy keeps the order in which keys first appear, so each key comes back once, in
            // that order.
            var group = this.GroupBy((CaiLiaoModel F) => { return F.JBZJ; });
            return group.Select((IGrouping<string, CaiLiaoModel> F) => { return F.Key; }).ToList();
        }
        internal CaiLiaoArray Clone()
        {
            var list = new CaiLiaoArray();
            foreach (var item in this)
            {
                // Copy marks the source with 1, so the saved value is put back. The copies are new
                // objects, so counts lowered in the clone leave this list unchanged.
                var youXian = item.YouXian;
                var newitem = item.Copy();
                item.YouXian = youXian;
                list.Add(newitem);
            }
            return list;
        }
        /// <summary>
        /// 利润计算模型
        /// </summary>
        /// <returns></returns>
        internal JieGuoClass TakeSameLength(int len)
        {
            // Takes the first item, in list order, with this length and a non-zero count. It
            // becomes a one-piece result carrying that item's full count and is removed from this
            // list, so later calls skip it. Returns null when nothing matches.
            var group = this.Where((CaiLiaoModel F) => { return F.Len == len && F.Count != 0; }).ToList();//长度相同 利润最高
            if (group.Count == 0) return null;
            var model = new JieGuoClass();
            model.Datas.Add(len);
            model.Count = group[0].Count;
            model.Len = len;
            model.JBZJ = group[0].JBZJ;
            Remove(group[0]);
            return model;
        }
        internal List<JieGuoClass> Calculate(YuanCaiModel yuanliao)
        {
            // With one stock length, CalculateSingle plans until it is done. With two lengths,
            // each call returns at most one pattern.
            if (!yuanliao.IsDouble())
                return CalculateSingle(yuanliao.GetMaxLen());
            // this[0] requires a non-empty list, and the group key is taken from the first item.
            var shortBar = new JieGuoClass() { JBZJ = this[0].JBZJ, Len = yuanliao.GetMinLen() };
            var longBar = new JieGuoClass() { JBZJ = this[0].JBZJ, Len = yuanliao.GetMaxLen() };
            var list = new List<JieGuoClass>();
            var shortBarPatterns = GetCombinations(shortBar);
            var longBarPatterns = GetCombinations(longBar);
            if (shortBarPatterns != null && shortBarPatterns.Count > 1) shortBarPatterns.Sort((JieGuoClass a, JieGuoClass b) => a.YuLiao.CompareTo(b.YuLiao));
            if (longBarPatterns != null && longBarPatterns.Count > 1) longBarPatterns.Sort((JieGuoClass a, JieGuoClass b) => a.YuLiao.CompareTo(b.YuLiao));
            if ((shortBarPatterns == null || shortBarPatterns.Count == 0) && (longBarPatterns == null || longBarPatterns.Count == 0)) return list;
            // Starts from the short bar's best pattern. The long bar's pattern replaces it only
            // when its YuLiao is strictly smaller, so a tie goes to the short bar.
            var nowmodel = ((shortBarPatterns != null && shortBarPatterns.Count > 0) ? shortBarPatterns[0] : longBarPatterns[0]);
            if (longBarPatterns != null && longBarPatterns.Count > 0)
            {
                if (longBarPatterns[0].YuLiao < nowmodel.YuLiao)
                {
                    nowmodel = longBarPatterns[0];
                }
            }
            var usage = GetUsage(nowmodel);
            if (usage.Count == 0) return list;
            // Count becomes the number of bars the scarcest piece allows. Each piece then loses
            // that number times its occurrences in the pattern.
            nowmodel.Count = usage[0].Item2;
            foreach (var item in usage)
            {
                item.Item1.Count -= nowmodel.Count * item.Item3;
            }
            list.Add(nowmodel);
            return list;
        }
        internal List<JieGuoClass> CalculateSingle(int len)
        {
            var list = new List<JieGuoClass>();
            while (true)
            {
                // Each pass enumerates patterns again from the counts left by the passes before
                // it.
                var model = new JieGuoClass() { JBZJ = this[0].JBZJ, Len = len };
                var patterns = GetCombinations(model);
                // A null means no piece with a count left fits, so planning stops there.
                if (patterns == null) break;
                if (patterns != null && patterns.Count > 1) patterns.Sort((JieGuoClass a, JieGuoClass b) => a.YuLiao.CompareTo(b.YuLiao));
                var best = patterns[0];
                var usage = GetUsage(best);
                best.Count = usage[0].Item2;
                foreach (var item in usage)
                {
                    item.Item1.Count -= best.Count * item.Item3;
                }
                list.Add(best);
                // Otherwise the loop ends once every required count is zero.
                if (this.Count(F => F.Count != 0) == 0)//如果有条件为零 停止
                {
                    break;
                }
            }
            return list;
        }

        /// <summary>
        /// For each distinct length in the pattern, Item1 is the first piece with that length,
        /// Item3 is how often it occurs and Item2 is piece.Count / Item3. For example, pattern
        /// 2500,2500,1000 with counts 5 and 7 gives 5/2=2 and 7/1=7.
        /// </summary>
        private List<Tuple<CaiLiaoModel, int, int>> GetUsage(JieGuoClass map)
        {
            var value = int.MinValue;
            var usage = new List<Tuple<CaiLiaoModel, int, int>>();
            foreach (var len in map.Datas)
            {
                // Skipping a repeat of the previous value relies on equal lengths sitting
                // together, as GetCombinations adds each length in one block.
                if (value != int.MinValue && value == len) continue;
                value = len;
                // The match is by length alone, not by JBZJ, and takes the first piece in list
                // order.
                var piece = this.Where(F => F.Len == len).ToList()[0];
                var count = map.Datas.Count(F => F == len);
                usage.Add(new Tuple<CaiLiaoModel, int, int>(piece, piece.Count / count, count));
            }
            if (usage.Count > 1)
                usage.Sort((Tuple<CaiLiaoModel, int, int> a, Tuple<CaiLiaoModel, int, int> b) => { return (a.Item2.CompareTo(b.Item2)); });
            return usage;
        }

        /// <summary>
        /// Returns null when YuLiao is 0 or no piece with a count left fits. At the top level the
        /// input object itself goes into the result list.
        /// </summary>
        private List<JieGuoClass> GetCombinations(JieGuoClass map)
        {
            if (map.YuLiao == 0) return null;
            var list = new List<JieGuoClass>();

            var yuliao = map.YuLiao;
            var Prelen = yuliao;
            if (map.Datas.Count > 0)
                Prelen = map.Datas.Last();
            else list.Add(map);
            // A piece must also be strictly shorter than the last placed length. Lengths therefore
            // only go down, and each length forms one block.
            var cailiaos = this.Where(F => F.Count > 0 && F.Len <= yuliao && F.Len < Prelen).ToList();//R 是否大于原料
            if (cailiaos.Count == 0)
                return null;
            if (cailiaos.Count > 1) cailiaos.Sort((CaiLiaoModel F, CaiLiaoModel N) => { return N.Len.CompareTo(F.Len); });

            // The number of repeats is capped by how many fit and by the count left. For example,
            // yuliao 6000 with a 2500 piece of count 1 gives min(2, 1) = 1.
            var repeats = yuliao / cailiaos[0].Len;
            if (repeats > cailiaos[0].Count) repeats = cailiaos[0].Count;
            var onEntry = map.Copy();
            for (int i = 0; i < repeats; i++)
            {
                // The i == 0 branch adds one piece to map itself and recurses on that same object,
                // so it keeps growing down the chain.
                if (i == 0)
                {
                    map.Add(cailiaos[0].Len);
                    var afterOne = GetCombinations(map);
                    if (afterOne != null && afterOne.Count > 0)
                        list.AddRange(afterOne);
                    continue;
                }
                // Blocks of i+1 copies start from the copy taken on entry, so the changes made to
                // map are not carried into them.
                var model = onEntry.Copy();
                for (int x = 0; x < i + 1; x++)
                    model.Add(cailiaos[0].Len);
                if (model.YuLiao < 0)
                {
                    break;
                }
                list.Add(model);
                var afterRepeats = GetCombinations(model);
                if (afterRepeats != null && afterRepeats.Count > 0)
                    list.AddRange(afterRepeats);
            }
            return list;
        }
    }
    /// <summary>
    /// 原材料模型
    /// </summary>
    public struct YuanCaiModel
    {
        int maxLen;
        int minLen;
        internal int GetMaxLen()
        {
            return maxLen;
        }
        internal int GetMinLen()
        {
            return minLen;
        }
        internal bool IsDouble()
        {
            // Both lengths must be positive. Equal lengths were cleared to a single length by the
            // setter.
            return maxLen > 0 && minLen > 0;
        }
        public string JBZJ { get; set; }
        public string YCString
        {
            get
            {
                if (maxLen > 0 && minLen > 0)
                    return maxLen.ToString() + "*" + minLen.ToString();
                return maxLen.ToString() ?? "";
            }
            set
            {
                var first = 0;
                var second = 0;
                var regStr = @"[0-9]+[0-9]?";
                var regex = new Regex(regStr);
                while (true)
                {
                    // Regex.Match finds the leftmost digit run, and Replace with count 1 removes
                    // that same run. Each loop therefore reads the next number, and the loop ends
                    // with no number left, leaving both lengths 0 for empty text.
                    Match m = regex.Match(value); //字符串开始匹配
                    if (!m.Success)
                    {
                        break;
                    }
                    // A number of 0 leaves first empty for the next number. Later numbers
                    // overwrite second, so "12*34*56" gives first 12 and second 56.
                    if (first == 0) first = int.Parse(m.Value);
                    else second = int.Parse(m.Value);
                    value = regex.Replace(value, "", 1);//移除这段
                }
                // Two equal lengths count as one stock length. When the second is longer they are
                // swapped through their sum. For example, "6000*9000" gives sum = 15000, so max is
                // 9000 and min is 6000.
                if (first == second)
                    second = 0;
                else if (second > first)
                {
                    var sum = first + second;
                    second = (sum - second);
                    first = (sum - second);
                }
                maxLen = first;
                minLen = second;
            }
        }
        public int YuLiao { get; set; }
        /// <summary>
        /// Each key becomes JBZJ and each value is parsed through YCString. The order follows
        /// Hashtable enumeration, and YuLiao stays 0.
        /// </summary>
        internal static List<YuanCaiModel> FromHashtable(Hashtable ty)
        {
            var list = new List<YuanCaiModel>();
            foreach (DictionaryEntry item in ty)
            {
                list.Add(new YuanCaiModel(){JBZJ=item.Key.ToString(),YCString=item.Value.ToString()});
            }
            return list;
        }
    }
}
