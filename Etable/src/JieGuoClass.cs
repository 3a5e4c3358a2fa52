/*
 * Holds the cutting result for one stock piece: its JBZJ, length and count, plus Datas, the
 * lengths cut from it. YuLiao and DuanLiao are computed from Datas on each read. Copy gives an
 * independent duplicate. Order ranks a list of results.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Diagnostics;

namespace Etable
{
    public class JieGuoClass
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string jbzj;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int len;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int count;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<int> datas;

        public string JBZJ
        {
            get
            {
                return  jbzj;
            }
            set
            {
            jbzj = value;
            }
        }

        public int Len
        {
            get
            {
                return  len;
            }
            set
            {
            len = value;
            }
        }

        public int Count
        {
            get
            {
                return  count;
            }
            set
            {
            count = value;
            }
        }
        //余料
        public int YuLiao
        {
            get
            {
                // Leftover is the stock length minus the sum of the cuts, e.g. Len 6000 with cuts
                // {2000, 2500} gives 1500. Nothing stops it going negative.
                return Len - (from x in Datas select x).Sum();
            }
        }



        public string DuanLiao
        {
            get
            {
                
                // Reading this property replaces Datas with a new, descending-sorted list, so it
                // changes the order that other readers of Datas see.
                Datas = (from x in Datas orderby x descending select x).ToList();

                // Groups keep the order in which keys first appear in the sorted list, so the text
                // lists lengths from longest to shortest.
                var groups = from A in Datas group A by A ;

                string duanliao = "";
                // For cuts {2000, 3000, 2000} the loop builds "+3000+2000*2". A length that occurs
                // once gets no "*1".
                foreach (var group in groups)
                {
                    duanliao += "+" + group.Key.ToString();
                    if (group.Count() > 1) duanliao += "*" + group.Count().ToString();
                }

                // Only the leading '+' is removed. An empty list gives an empty string.
                return duanliao.TrimStart('+');
            }
        }



        //在一种料上使用的此材料数据

        public List<int> Datas
        {
            get
            {
                return datas;
            }
            set
            {
                datas = value;
            }
        }

        public JieGuoClass()
        {
            Datas = new List<int>();
        }

        public JieGuoClass(CaiLiaoModel model)
        {
            Datas = new List<int>();
            this.JBZJ = model.JBZJ;
            this.Len = model.Len;
            this.Count = model.Count;
            model.Count = 0;   //因为在类中通过引用类型修改了料钢数量
            // Datas holds the full stock length as a single cut, so YuLiao is 0 for a piece built
            // this way.
            this.Datas = new List<int>() { model.Len };
        }



        public void Add(int Len)
        {
            if (Datas == null) Datas = new List<int>();
            Datas.Add(Len);
        }


        public void AddData(int len, int count)
        {
            if (Datas == null) Datas = new List<int>();

            // A count of zero or less adds nothing.
            for (int i = 0; i < count; i++)
            {
                Datas.Add(len);
            }
        }


        //种类
        public int TypeCount()
        {
            // Counts distinct lengths, e.g. {2000, 2000, 3000} gives 2.
            return (from x in Datas group x by x).Count();
        }


        public int GetCount(int Len)
        {
            return (from x in Datas where x == Len select x).Count();
        }

        //Copy对象 List<T>默认不深拷贝
        public JieGuoClass Copy()
        {
            JieGuoClass result = new JieGuoClass();
            result.JBZJ = JBZJ;
            result.Len = Len;
            result.Count = Count;
            // The list is rebuilt here, so changing the copy's Datas leaves this object's list
            // unchanged.
            result.Datas = (from x in Datas select x).ToList();
            return result;
        }



        //排序
        public static List<JieGuoClass> Order(List<JieGuoClass> JGArray)
        {
            // Longest stock comes first. Among equal lengths, results with fewer distinct cut
            // lengths come first. A new list is returned and the caller's list keeps its order.
            JGArray = (from F in JGArray orderby F.Len descending, F.TypeCount() select F).ToList();
            return JGArray;
        }
    }
}
