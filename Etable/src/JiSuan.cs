/*
 * Plans how required rebar pieces are cut from stock bars. Each result is a pattern giving a stock
 * length, the piece lengths cut from it and how many bars repeat it. The constructor loads pieces
 * from the table rows and stock settings from the hashtable. Each run clears JieGuo and resets the
 * pieces through CZJS. It then takes every piece at YouXian zero, with sorted copies of all such
 * pieces sharing its JBZJ and the first stock entry with that JBZJ. KaiShiJiSuan leaves packing to
 * CaiLiaoArray.Calculate, while KaiShiJiSuan1 first takes exact fits and then packs leftovers with
 * greedy patterns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Collections;

namespace Etable
{
    /// <summary>计算辅助类</summary>
    public class JiSuan
    {
        /// <summary>计算结果</summary>
        public List<JieGuoClass> JieGuo;
        /// <summary>钢筋列表</summary>
        public CaiLiaoArray GangJin;
        /// <summary>原材列表</summary>
        public List<YuanCaiModel> YuanCai;
        /// <summary>构造函数</summary>
        /// <param name="gjData">钢筋数据表</param>
        /// <param name="yuanCai">原材数据Hashtable</param>
        public JiSuan(DataTable gjData, Hashtable yuanCai)
        {
            JieGuo = null;
            GangJin = null;
            YuanCai = null;

            GangJin = new CaiLiaoArray();
            foreach (DataRow dr in gjData.Rows)
                GangJin.Add(dr);
            YuanCai = YuanCaiModel.FromHashtable(yuanCai);
            JieGuo = new List<JieGuoClass>();
        }
        /// <summary>按构件获取数据，无参数返回全部，有参数根据编号获取</summary>
        /// <param name="编号"></param>
        /// <returns></returns>
        internal List<JieGuoClass> GetJieGuo(string 编号)
        {
            // Both branches build a new list through ToList, so callers can add or remove entries
            // without changing JieGuo itself; the JieGuoClass objects are shared.
            if (string.IsNullOrEmpty(编号))
                return JieGuo.ToList();
            else
                return JieGuo.Where(F => F.JBZJ == 编号).ToList();
        }
        /// <summary>开始计算</summary>
        public void KaiShiJiSuan()//改为按构件层进行计算
        {
            #region 重置计算设置
            // JieGuo is replaced rather than appended to, so running the calculation twice does
            // not double the results.
            JieGuo = new List<JieGuoClass>();
            CZJS();
            #endregion
            #region 开始计算钢筋
            foreach (var model in GangJin)
            {
                #region Step 1 检查是否需要计算
                // A nonzero YouXian marks bars that are left out, or that were already handled
                // through an earlier bar with the same JBZJ.
                if (model.YouXian != 0) { continue; }//无需计算
                #endregion

                List<JieGuoClass> 计算结果 = new List<JieGuoClass>();
                #region Step 2 获取钢筋列表
                CaiLiaoArray remaining = new CaiLiaoArray();
                // The working list holds Copy() results of every piece still at YouXian zero with
                // this JBZJ, and the packing below lowers counts in that list.
                remaining.AddRange(GangJin.Where(F => F.YouXian == 0 && F.JBZJ == model.JBZJ)
                    .Select(F => F.Copy()).ToList());
                // Sorted from longest to shortest, so remaining[0] is always the longest piece still
                // left.
                remaining.Sort((a, b) => b.Len.CompareTo(a.Len));
                #endregion
                #region Step 3 获取原材料
                // The first stock entry whose JBZJ matches is used; remaining[0] stands for the
                // whole group since every entry in it shares that JBZJ.
                var ycModel = YuanCai.Where(F => F.JBZJ == remaining[0].JBZJ).ToList()[0];
                #endregion
                #region Step 4 处理正/负长度
                // Pieces as long as the max stock length are handled first through TakeSameLength,
                // which can return null; only stock for which IsDouble is true gets the same step
                // for its min length.
                JieGuoClass jgClass = remaining.TakeSameLength(ycModel.GetMaxLen());
                if (jgClass != null) { 计算结果.Add(jgClass); }
                if (ycModel.IsDouble())
                {
                    jgClass = remaining.TakeSameLength(ycModel.GetMinLen());
                    if (jgClass != null) { 计算结果.Add(jgClass); }
                }
                #endregion
                #region Step 5 开始计算
                // Calculate is called repeatedly and entries brought to Count zero are dropped
                // after each call, so the loop ends only once every entry is used up.
                while (remaining.Count > 0)
                {
                    计算结果.AddRange(remaining.Calculate(ycModel));
                    remaining.RemoveAll(F => F.Count == 0);
                }
                #endregion
                // Each group's patterns pass through JieGuoClass.Order before being appended to
                // JieGuo.
                JieGuo.AddRange(JieGuoClass.Order(计算结果));
            }
            #endregion
        }
        /// <summary>开始计算负公差所用方法</summary>
        public void KaiShiJiSuan1()//改为按构件层进行计算
        {
            #region 重置计算设置
            JieGuo = new List<JieGuoClass>();
            CZJS();
            #endregion
            #region 开始计算钢筋
            foreach (var model in GangJin)
            {
                #region Step 1 检查是否需要计算
                if (model.YouXian != 0) { continue; }//无需计算
                #endregion

                List<JieGuoClass> 计算结果 = new List<JieGuoClass>();
                #region Step 2 获取钢筋列表
                CaiLiaoArray remaining = new CaiLiaoArray();
                remaining.AddRange(GangJin.Where(F => F.YouXian == 0 && F.JBZJ == model.JBZJ)
                    .Select(F => F.Copy()).ToList());
                remaining.Sort((a, b) => b.Len.CompareTo(a.Len));
                #endregion
                #region Step 3 获取原材料
                var ycModel = YuanCai.Where(F => F.JBZJ == remaining[0].JBZJ).ToList()[0];
                #endregion
                #region Step 4 开始计算
                // Exact fits are taken out here, for the min and then the max stock length, so the
                // loop below only sees pieces no exact combination could use.
                优化方法(计算结果, remaining, ycModel);
                #endregion
                #region Step 5 剩余钢筋计算
                while (remaining.Count > 0)
                {
                    // With two stock lengths, two trial patterns are built, each starting with the
                    // longest remaining piece and then filled greedily; otherwise 替代方法 packs the
                    // longest length against the one stock length.
                    if (ycModel.IsDouble())
                    {
                        //分别按正、负定尺试排，取余料较少的方案
                        var jieguomax = new JieGuoClass() { Count = 1, JBZJ = model.JBZJ, Len = ycModel.GetMaxLen() };
                        jieguomax.Add(remaining[0].Len);
                        优化计算(remaining, jieguomax);
                        var jieguomin = new JieGuoClass() { Count = 1, JBZJ = model.JBZJ, Len = ycModel.GetMinLen() };
                        jieguomin.Add(remaining[0].Len);
                        优化计算(remaining, jieguomin);
                        if (jieguomax.YuLiao > jieguomin.YuLiao && jieguomin.YuLiao > 0)
                            jieguomax = jieguomin;
                        // used is ordered by how often each length could fill the pattern, so
                        // used[0] is the bottleneck. Example: counts of 5 for 6000 and 7 for 3000,
                        // in a pattern holding one 6000 and two 3000, give 5 and 3. So 3000 leads,
                        // min is 7/2 = 3, and the counts drop to 2 and 1.
                        var used = remaining.Where(F => jieguomax.Datas.Contains(F.Len))
                            .OrderBy(F => F.Count / jieguomax.GetCount(F.Len)).ToList();
                        int min = used[0].Count;
                        int inPattern = jieguomax.GetCount(used[0].Len);
                        min = min / inPattern;
                        foreach (var item in used)
                        {
                            item.Count -= min * jieguomax.GetCount(item.Len);
                        }
                        // The pattern is recorded once, with Count set to its repeat number.
                        jieguomax.Count = min;
                        计算结果.Add(jieguomax);
                    }
                    else
                    {
                        计算结果.AddRange(替代方法(remaining, ycModel.GetMaxLen()));
                    }
                    // Lengths used up by this pattern are dropped, so remaining[0] is again the
                    // longest piece still needed.
                    remaining.RemoveAll(F => F.Count == 0);
                }
                #endregion
                JieGuo.AddRange(JieGuoClass.Order(计算结果));
            }
            #endregion
        }
        /// <summary>
        /// Packs the longest remaining length against one stock length. Each pattern starts with as
        /// many of those pieces as fit whole in YCLen, fills the rest greedily and is repeated as
        /// often as counts allow. Example: YCLen 12000 with ten 3000 pieces gives perBar 4 and
        /// barsLeft 2. If nothing else fits, one pattern of four pieces is repeated twice, using
        /// eight pieces.
        /// </summary>
        private List<JieGuoClass> 替代方法(CaiLiaoArray remaining, int YCLen)
        {
            var longest = remaining[0];
            //默认添加
            int perBar = YCLen / longest.Len;
            int barsLeft = longest.Count / perBar;
            List<JieGuoClass> 计算结果 = new List<JieGuoClass>();
            while (true)
            {
                while (barsLeft > 0)
                {
                    var jieguo = new JieGuoClass() { Count = 1, JBZJ = longest.JBZJ, Len = YCLen };
                    jieguo.AddData(longest.Len, perBar);
                    优化计算(remaining, jieguo);
                    // These are the other lengths the greedy fill added; when there are none, the
                    // pattern runs for all barsLeft repeats at once.
                    var used = remaining.Where(F => F.Len != longest.Len && jieguo.Datas.Contains(F.Len)).ToList();
                    if (used.Count == 0)
                    {
                        jieguo.Count = barsLeft;
                        barsLeft = 0;
                        longest.Count -= jieguo.Count * jieguo.Datas.Count;
                    }
                    else
                    {
                        used.Add(longest);
                        // As in KaiShiJiSuan1, the length allowing the fewest repeats sets min,
                        // and barsLeft shrinks by the repeats taken.
                        used = used.OrderBy(F => F.Count / jieguo.GetCount(F.Len)).ToList();
                        int min = used[0].Count;
                        int inPattern = jieguo.GetCount(used[0].Len);
                        min = min / inPattern;
                        foreach (var item in used)
                        {
                            item.Count -= min * jieguo.GetCount(item.Len);
                        }
                        jieguo.Count = min;
                        barsLeft = barsLeft - min;
                    }
                    计算结果.Add(jieguo);
                }
                // Continuing the example, 2 pieces are left over with perBar 4. So perBar becomes
                // 2 and barsLeft 1, giving one last pattern of those two pieces. After it Count is
                // 0, 0 % 2 is zero and the loop ends.
                if (barsLeft == 0 && longest.Count % perBar == 0) break;
                if (barsLeft == 0)
                {
                    //剩余数量单独成组
                    barsLeft = 1;
                    perBar = longest.Count;
                    // longest leaves remaining here, so the caller's next pass starts from the
                    // next length; the final pattern still lowers longest.Count through this
                    // reference.
                    remaining.Remove(longest);
                }
            }
            return 计算结果;
        }
        /// <summary>优化计算</summary>
        private void 优化计算(CaiLiaoArray remaining, JieGuoClass jieguo)
        {
            /*
             * 1，选取最有可能的某一个长度的数据
             */
            var 余料长度 = jieguo.YuLiao;
            // Greedily fills a pattern: each call adds the longest remaining length that still
            // fits YuLiao and has more pieces than the pattern already holds, then recurses until
            // YuLiao is zero or nothing fits. Counts are not changed here; callers subtract after
            // choosing the repeat count.
            if (余料长度 == 0) { return; }
            var fitting = remaining.Where(F => F.Len <= 余料长度 && F.Count > jieguo.GetCount(F.Len))
                .OrderByDescending(F => F.Len).ToList();
            if (fitting.Count > 0)
            {
                jieguo.Add(fitting[0].Len);
                优化计算(remaining, jieguo);
            }
        }
        /// <summary>优化方法</summary>
        private void 优化方法(List<JieGuoClass> JGArray, CaiLiaoArray remaining, YuanCaiModel ycModel)
        {
            // QieGe first takes pieces equal to the stock length. It then keeps finding an
            // exact-sum set of distinct remaining lengths, repeated as often as the scarcest
            // chosen length allows. Example: 12000 with 7000×3, 5000×2 and 4000×4 gives 7000+5000
            // twice, leaving 7000×1 and 4000×4, which have no exact sum.
            Action<int> QieGe = YCLen =>
            {
                添加等长钢筋(JGArray, remaining, YCLen);
                #region 步骤三：
                while (true)
                {
                    var lengths = remaining.Where(F => F.Count > 0).Select(F => F.Len).ToList();
                    if (lengths.Count == 0) return;
                    var result = FindCombination(lengths, YCLen);
                    if (result == null) return;
                    var pieces = remaining.Where(F => result.Contains(F.Len)).ToList();//拿取所需要的钢筋
                    var count = pieces.Min(F => F.Count);//计算到最小的钢筋段数
                    JGArray.Add(new JieGuoClass() { Count = count, JBZJ = ycModel.JBZJ,
                        Len = YCLen, Datas = result });
                    pieces.ForEach(F => F.Count -= count);
                    remaining.RemoveAll(F => F.Count == 0);
                }
                #endregion
            };
            // The min length goes first, so its exact fits get first use of the pieces.
            if (ycModel.GetMinLen() > 0)//负定尺有长度计算
                QieGe(ycModel.GetMinLen());
            if (ycModel.GetMaxLen() > 0)//正定尺有长度计算
                QieGe(ycModel.GetMaxLen());
        }
        /// <summary>查找最合适的长度搭配</summary>
        public List<int> FindCombination(List<int> lens, int value)
        {
            // Returns the chosen lengths in the order of lens, or null when no subset sums exactly
            // to value; each entry of lens is used at most once.
            bool[] result = lens.Select(F => false).ToArray();
            if (FindCombinationFunction(lens, result, value, 0))
            {
                List<int> ret = new List<int>();
                for (int i = 0; i < result.Length; ++i)
                {
                    if (result[i]) ret.Add(lens[i]);
                }
                return ret;
            }
            else return null;
        }
        /// <summary>递归至下一个及最后一个的计算方法</summary>
        private bool FindCombinationFunction(List<int> lens, bool[] result, int remainValue, int startIndex)
        {
            // Backtracking subset search: entries larger than what is left are skipped, an exact
            // match ends the search, and otherwise each later entry is tried as the next part. A
            // flag is set only while returning true, and true passes straight up, so failed tries
            // leave no flags behind. A remainValue of zero succeeds with nothing selected.
            int i = startIndex;
            if (remainValue == 0)
                return true;
            if (i == lens.Count)
                return false;
            if (lens[i] > remainValue)
            {
                return FindCombinationFunction(lens, result, remainValue, i + 1);
            }
            else if (lens[i] == remainValue)
            {
                result[i] = true;
                return true;
            }
            else
            {
                for (int j = 0; i + j < lens.Count; ++j)
                {
                    if (FindCombinationFunction(lens, result, remainValue - lens[i + j], i + j + 1))
                    {
                        result[i + j] = true;
                        return true;
                    }
                }
                return false;
            }
        }
        /// <summary>添加与原材等长的钢筋</summary>
        private void 添加等长钢筋(List<JieGuoClass> JGArray, CaiLiaoArray remaining, int YcLen)
        {
            /*
             * 方法：直接找出对应原材长度的钢筋直接添加
             */
            #region 步骤一
            if (YcLen == 0) { return; }//首先检查原材长度是否为零
            // Each entry matching the stock length becomes its own result through the
            // JieGuoClass(F) constructor; entries at Count zero afterwards are dropped.
            var sameLength = remaining.Where(F => F.Len == YcLen && F.Count > 0).ToList();
            sameLength.ForEach(F => JGArray.Add(new JieGuoClass(F)));//整理结果数据
            remaining.RemoveAll(F => F.Count == 0);//移除所有数量为空的钢筋
            #endregion
        }
        /// <summary>重置计算设置</summary>
        private void CZJS()
        {
            // Resets GangJin and then reapplies each stock setting, so YouXian is worked out again
            // before every run.
            GangJin.SetAllCalc();
            foreach (var yc in YuanCai)
                GangJin.ResetUsable(yc);
        }
    }
}
