/*
 * Merges reinforcement rows of the grid into combined rows. GetGroupRows finds group header rows,
 * and GroupsToDataTables and DgvGJToDataTable copy the numbered rows of each range into
 * DataTables. MergeSameData turns a table into GJData lists, either as one list through
 * ToGJDataList or as several groups through GroupComposite. MergeGJData sorts each list and folds
 * equal neighbours together. ShowMergedRows then appends the results as new grid rows, and
 * MergeSameData cleans up comma lists and calls UpdateIndex. Table.setup.MergeMode chooses the
 * grouping, the sort keys and the merge rules.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data;
using Grand;
using System.Collections;
using System.Linq;
using System.Text.RegularExpressions;
using DrawShape;
namespace Etable
{
	public partial class DgvGJ:Dgv
	{
		///双构件筋位置，如果有多个，遇到空行即截止
		private List<int> GetGroupRows()
		{
			{
				List<int> GJ_XS=new List<int>();
				int Count_GJ=0;
				// The last row is skipped. A header is a visible row with an empty 编号 and a 构件ID
				// of 2 to 99 characters, and only the first such row in a run of blank-编号 rows
				// counts. Count_GJ resets on any hidden or numbered row.
				for(int i=0;i<RowCount-1;i++)
				{
					if(Rows[i].Visible&&(base[(int)列名._编号,i].Value?.ToString()??"").Length==0)
					{
						if(Count_GJ==0)
						{
							string name=base[(int)列名.构件ID,i].Value?.ToString()??"";
							if(name.Length>1&&name.Length<100)
							{
								GJ_XS.Add(i);
								Count_GJ++;
							}
						}
					}
					else
						Count_GJ=0;
				}
				// RowCount-1 is added as an end marker so consecutive entries bound each range;
				// for example, headers at 0 and 5 with RowCount 10 give [0,5,9]. With no header
				// the list stays empty.
				if(GJ_XS.Count>0)
					GJ_XS.Add(RowCount-1);
				return GJ_XS;
			}
		}

		private ArrayList GroupsToDataTables( List<int> groupRows, string xx)
		{
			ArrayList aRL=new ArrayList();
			// The list alternates a group name and its table; each range runs from the row after
			// one header up to, but not including, the next entry.
			for(int i=0;i<groupRows.Count-1;i++)
			{
				aRL.Add(base[(int)列名.构件ID, groupRows[i]].Value?.ToString()??"");
				aRL.Add(DgvGJToDataTable(groupRows[i]+1, groupRows[i+1], xx));
			}
			return aRL;
		}

		/// <summary>
		/// 指定区域生成筋DataTable
		/// </summary>
		/// <param name="sRow"></param>
		/// <param name="eRow"></param>
		/// <param name="xx">柱有</param>
		/// <returns></returns>
		public DataTable DgvGJToDataTable(int sRow, int eRow,string xx)
		{
			DataTable DT=CreateDataTable();
			DT.Columns.Add("筋原图", typeof(string));
			DT.Columns.Add("画生箍", typeof(string));
			// DT.Columns.Count-2 and Count-1 are the two columns added just above.
			string GJ_TZ="N1";
			int number=0;
			for(int i=sRow;i<eRow;i++)
			{
				// When SelectionRowsMerge is off, every visible row with a nonzero 编号 is taken;
				// when it is on, the row must also be selected.
				if((!Table.setup.SelectionRowsMerge||Rows[i].Selected)&&Rows[i].Visible&&TextToInt(base[(int)列名._编号,i].Value)!=0)
				{
					DataRow DR=DT.NewRow();
					for(int j=0;j<ColumnCount;j++)
					{
						DR[j]=base[j,i].Value;
					}

					// The JTU result is cached in the 标注 Tag, so later calls skip rebuilding it.
					if(base[(int)列名.标注,i].Tag==null&&base[(int)列名.筋简图,i].Value!=null)
					{
						JTU jtu=JTU.ReadData(base[(int)列名.筋简图,i].Value,0,0, 190, 45, 1.0f);
						base[(int)列名.标注,i].Tag=jtu.GetBJJG();
					}
					DR[DT.Columns.Count-2]=base[(int)列名.标注,i].Tag;//标注
					DR[DT.Columns.Count-1]=Rows[i].HeaderCell.Value?.ToString()??"";//行标
					if(xx=="柱" && Table.setup.MergeMode!="默认")
					{
						DR[(int)列名.筋到位置]=base[(int)列名.到位置,i].Tag;
					}
					else
					{
						// GJ_TZ holds the latest accepted 构件ID and starts as "N1". The row right
						// after an accepted label is only accepted if its ID contains '*', 'x' or
						// 'I'. Example: IDs "A1","B2","C3" give A1 (number 1), B2 rejected (number
						// 2), then C3 accepted.
						if((base[(int)列名.构件ID,i].Value?.ToString()??"").Length>1&&(!(number==1&&!base[(int)列名.构件ID,i].Value.ToString().Contains("*")&&!base[(int)列名.构件ID,i].Value.ToString().Contains("x"))||base[(int)列名.构件ID,i].Value.ToString().Contains("I")))
						{
							GJ_TZ=base[(int)列名.构件ID,i].Value.ToString();
							number=0;
						}
						number++;
						DR[(int)列名.筋到位置]=GJ_TZ;
					}
					DT.Rows.Add(DR);
				}
			}
			return DT;
	

		}
		public void MergeSameData(DataTable dt,string xx="")
		{
			// In 复合 mode each group from GroupComposite is appended separately; otherwise the
			// whole table becomes one merged list.
			if(Table.setup.MergeMode=="复合")
			{
				ArrayList al=GroupComposite(dt,"");
				for(int i=0;i<al.Count;i++)
				{
					ShowMergedRows((List<GJData>)al[i]);
				}
			}
			else
			{
				ShowMergedRows(ToGJDataList(dt,xx));
			}


			for (int i=0; i<RowCount-1; i++) {
				//预算版筋到需要合并
				if((base[(int)列名.筋到位置,i].Value?.ToString()??"").Length>2&&base[(int)列名.筋到位置,i].Value.ToString().Contains(","))
				{
					string[] HB=base[(int)列名.筋到位置,i].Value.ToString().Split(',');
					HashSet<string> hashSet=new HashSet<string>();
					for(int j=0;j<HB.Length;j++)
					{
						hashSet.Add(HB[j]);

					}
					base[(int)列名.筋到位置,i].Value=string.Join(",",hashSet);
				}


				if((base[(int)列名.标注,i].Tag?.ToString()??"").Length>2)
				{
					string	RY;
					//不会清楚之前的钢筋类型.修饰里面存储了钢筋类型
					RY=base[(int)列名.标注,i].Tag.ToString().Replace("XS_XS_","");

					//存在【3HA2】这种是需要构成合并的
					if(RY.Contains(","))
					{
						string[] HB=RY.Split(',');
						HashSet<string> hashSet=new HashSet<string>();
						for(int j=0;j<HB.Length;j++)
						{
							hashSet.Add(HB[j]);
							// The break fires after the third distinct entry, so at most three
							// remain.
							if(hashSet.Count>2)
								break;

						}
						RY=string.Join(",",hashSet);
					}
					//预算版的标注是不会出现筋类型的
					if(Table.setup.MergeMode!="预算版")
					{
						// Outside 预算版, every occurrence of the leading text matched by the pattern
						// is removed from RY.
						string LXYJ=Regex.Match(RY,@"^HPB\d{3}\w+?(?![I|x]\d+)").Value;
						if(LXYJ!="")
							RY=RY.Replace(LXYJ,"");
					}


					base[(int)列名.标注,i].Tag=RY.Trim();
				}
			}
			// UpdateIndex runs once, after all rows are appended and cleaned.
			UpdateIndex();

		}
		/// <summary>
		/// 合并后按表格显示
		/// </summary>
		private void ShowMergedRows(List<GJData> gJs)
		{

			// isUpdate stays false while rows are filled and is set back after the loop. The row
			// just added sits at RowCount-2, one above the trailing row. A failing item shows a
			// message and the loop moves on.
			for (int i=0; i<gJs.Count; i++) {
				try{
					isUpdate=false;
						Rows.Add();
						int H=RowCount-2;
						base[(int)列名.构件ID,H].Value=gJs[i].GJMC;
						base[(int)列名.筋名,H].Tag=gJs[i].GJM;
						base[(int)列名.筋简图,H].Value=gJs[i].GJJT;
						base[(int)列名.标注,H].Tag=gJs[i].BJJG;
						base[(int)列名.半径,H].Value=gJs[i].BH;
						base[(int)列名.计算值,H].Value=gJs[i].JBZJ;
						base[(int)列名.傤率,H].Value=gJs[i].XLCD;
						base[(int)列名.公式集,H].Value=gJs[i].GSJS;
						base[(int)列名.标注,H].Value=gJs[i].BZ;
						base[(int)列名.筋到位置,H].Value=gJs[i].TJSM;
					if(gJs[i].HSX!=null)
					{
						// Brackets are reset to 0 before the row properties are stored in
						// DefaultColumns[3].
						RowProp x=RowProp.Read(gJs[i].HSX,H+1);
						if(x.Brackets!=0)
						{
							x.Brackets=0;
						this[DefaultColumns[3],H].Value=x.Save();
						}
						else
							this[DefaultColumns[3],H].Value=gJs[i].HSX;
					}
					// Count, weight and increment are only computed when there is a bar picture or
					// a formula.
					if(gJs[i].GJJT!=null||gJs[i].GSJS.Length>0)
					{
						RowCompute rowCompute=new RowCompute(Table.setup.Coefficient,gJs[i].XLCD,gJs[i].JBZJ,gJs[i].GSJS);
						SetComputeResult(H,rowCompute.Count,rowCompute.Weigh,rowCompute.Incremental);
					}
				}
				catch (System.Exception e) {
					MessageBox.Show(Rows[RowCount-2].HeaderCell.Value?.ToString()+"\r\n"+e.Message+"\r\n\r\n"+System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName+"\r\n"+System.Reflection.MethodBase.GetCurrentMethod().Name);
				}
				
			}
			SetRowHeight(0,RowCount-2);
			isUpdate=true;
		}

		/// <summary>
		/// 组件数据转List<GJData>
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="xx"></param>
		/// <returns></returns>
		private List<GJData> ToGJDataList(DataTable dt,string xx)
		{
			List<GJData> gJDatas=new List<GJData>();
			for(int i=0;i<dt.Rows.Count;i++)
			{
				// The merged name comes from 构件ID when xx is empty, and otherwise from 筋到位置.
				gJDatas.Add(new GJData(xx.Length==0?dt.Rows[i][(int)列名.构件ID]:dt.Rows[i][(int)列名.筋到位置],
					dt.Rows[i][(int)列名.筋简图],dt.Rows[i][(int)列名.半径],dt.Rows[i][(int)列名.计算值],
					dt.Rows[i][(int)列名.傤率],dt.Rows[i][(int)列名.公式集],
					dt.Rows[i][(int)列名.标注],dt.Rows[i][(int)列名.筋到位置],
					dt.Rows[i]["修饰"],dt.Rows[i]["筋原图"],
					dt.Rows[i]["画生箍"]));
			}
			return MergeGJData(gJDatas);

		}
		/// <summary>
		/// 复合
		/// </summary>
		/// <param name="dt"></param>
		/// <param name="xx"></param>
		/// <returns></returns>
		private ArrayList GroupComposite(DataTable dt,string xx="")
		{
			ArrayList result=new ArrayList();

			{
				List<GJData> Gs=new List<GJData>();
				//命名筋号
				Gs=new List<GJData>();
				string GJH="",QJ="";

				// The loop runs backwards so that RemoveAt does not shift rows still to be
				// visited. Rows whose non-empty 构件ID is a substring of "EH,ES,EI" are moved into
				// their own group, named 命名筋号.
				for(int i=dt.Rows.Count-1;i>=0;i--)
				{
					if((dt.Rows[i][(int)列名.构件ID]?.ToString()??"")!=""&&"EH,ES,EI".Contains(dt.Rows[i][(int)列名.构件ID]?.ToString()??""))
					{
						Gs.Add(new GJData(null,dt.Rows[i][(int)列名.构件ID], dt.Rows[i][(int)列名.筋简图],dt.Rows[i][(int)列名.半径],dt.Rows[i][(int)列名.计算值],
							dt.Rows[i][(int)列名.傤率],dt.Rows[i][(int)列名.公式集],
							dt.Rows[i][(int)列名.标注],dt.Rows[i][(int)列名.筋到位置],
							dt.Rows[i]["修饰"],dt.Rows[i]["筋原图"],
							dt.Rows[i]["画生箍"]));
						dt.Rows.RemoveAt(i);
					}
				}
				if(Gs.Count>0)
				{
					List<GJData> gGs=MergeGJData(Gs);
					gGs[0].GJMC="命名筋号";
					result.Add(gGs);
					Gs=new List<GJData>();
				}


				// An empty table leaves only that group, if any.
				if(dt.Rows.Count<1)
					return result;
				for(int i=0; i<dt.Rows.Count; i++) {
					

					// Groups are consecutive runs of the same 构件ID, so an ID that reappears later
					// starts a new group. A run's name is GJH+QJ; for example, GJH "KZ" with 修饰
					// "a*b" gives "KZ_b". The suffix is only added when 修饰 has '*' and GJH has no
					// digit.
					if(dt.Rows[i][(int)列名.构件ID].ToString()!=GJH)
					{
						if(Gs.Count>0)
						{

							List<GJData> nGs=MergeGJData(Gs);
							string	MC=GJH+QJ;
							nGs[0].GJMC=MC;
							result.Add(nGs);
							Gs=new List<GJData>();
						}
						GJH=dt.Rows[i][(int)列名.构件ID].ToString();
						if(dt.Rows[i]["修饰"].ToString().Contains("*")&&!Regex.IsMatch(GJH,@"\d+"))
							QJ="_"+dt.Rows[i]["修饰"].ToString().Split('*')[1];//箍筋
						else
							QJ="";
					}

							Gs.Add(new GJData("",dt.Rows[i][(int)列名.构件ID], dt.Rows[i][(int)列名.筋简图],dt.Rows[i][(int)列名.半径],dt.Rows[i][(int)列名.计算值],
								dt.Rows[i][(int)列名.傤率],dt.Rows[i][(int)列名.公式集],
								dt.Rows[i][(int)列名.标注],dt.Rows[i][(int)列名.筋到位置],
								dt.Rows[i]["修饰"],dt.Rows[i]["筋原图"],
								dt.Rows[i]["画生箍"]));

				}
				// Flushes the last run, which the loop never closes.
				if(Gs.Count>0)
				{
					List<GJData> nGs=MergeGJData(Gs);
					nGs[0].GJMC=GJH+QJ;
					result.Add(nGs);
				}
					

			}

			return result;
		}

		private List<GJData> MergeGJData(List<GJData> gJDatas)
		{
			// Lists under two items are returned unsorted and without Eval.
			if(gJDatas.Count<2)
				return gJDatas;
			List<GJData> gjs=null;
			if(Table.setup.MergeMode=="按层")
			{
				gjs=gJDatas.OrderBy(r=>r.GJLX).ThenByDescending(r=>r.BZ.FirstOrDefault()).ThenBy(r=>r.BZ.Length>0?r.BZ:r.BJJG).ThenBy(r=>r.XLCD).ThenBy(r=>r.GJJT==null?"":Convert.ToBase64String(r.GJJT)).ToList();
			}
			else
			{
				gjs=gJDatas.OrderBy(r=>r.GJLX).ThenByDescending(r=>r.GJWS).ThenBy(r=>r.BJJG).ThenBy(r=>r.XLCD).ToList();
			}

			// Walks from the end, folding each row into its predecessor when 计算值, 傤率 and bar name
			// match. In 预算版, 标注 must match as well. Because the walk moves downward, one row can
			// absorb several neighbours. Rows whose 傤率 contains "~" are never merged.
			int i=gjs.Count-1;
			//处于表格位置，使自动换行时自动合并
			while(i>0) {
				if(!gjs[i].XLCD.Contains("~"))
				{
					if(gjs[i].GSJS.Contains("EvalAB"))
						gjs[i].GSJS=Eval(gjs[i].GSJS,-1);
					if(gjs[i].JBZJ==gjs[i-1].JBZJ&&gjs[i].XLCD==gjs[i-1].XLCD&&IsSameBarName(gjs[i].BJJG,gjs[i-1].BJJG)&&!(Table.setup.MergeMode=="预算版" && gjs[i].BZ!=gjs[i-1].BZ))
					{
						if(Table.setup.MergeMode!="预算版")
							gjs[i-1].GJMC=gjs[i-1].GJMC+","+gjs[i].GJMC;
						gjs[i-1].GJM=gjs[i-1].GJM+"_"+gjs[i].GJM;
						// The formulas are joined with '+' and re-evaluated.
						gjs[i-1].GSJS=Eval(gjs[i-1].GSJS+"+"+gjs[i].GSJS,-1);
						gjs.RemoveAt(i);
					}
				}
				i--;
			}
			//解决不换行时无法合并图集公式
			if(!gjs[0].XLCD.Contains("~")&&gjs[0].GSJS.Contains("EvalAB"))
				gjs[0].GSJS=Eval(gjs[0].GSJS,-1);
			return gjs;
		}

		/// <summary>
		/// 判断两个筋名是不是一样的
		/// </summary>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <returns></returns>
		private bool IsSameBarName(string a, string b)
		{
			// Any letter or '>' in either name returns false. Runs of five digits are normalized
			// before comparing again, and a comma is then required in both names.
			if(a==b)
				return true;
			string letterPattern="[A-Za-z]";
			//如果含有字母就不用再继续分析了
			if((Regex.IsMatch(a,letterPattern)||a.Contains(">")||Regex.IsMatch(b,letterPattern)||b.Contains(">")))
			{
				return false;
			}
			
			if(Regex.IsMatch(a, @"(?!\#\d?)\d{5}")) {
				a=NormalizeBarName(a);
			}
			if(Regex.IsMatch(b, @"(?!\#\d?)\d{5}")) {
				b=NormalizeBarName(b);
			}

			if(a==b)
				return true;
			//不存在就说明不用下面的方法了
			if(!(a.Contains(",")&&b.Contains(",")))
				return false;
			//双构件钢筋名称比较
			if(!Regex.IsMatch(a,@"#\d{2}")&&!Regex.IsMatch(b,@"#\d{2}"))
			{
				// Parts split on ';' must pair up with equal second fields, and the first fields
				// must match in reverse order. Example: "1,2;3,4" and "3,2;1,4" give A=[1,3] and B
				// reversed [1,3], so true.
				string[] AX=a.Split(';');
				string[] BX=b.Split(';');
				if(AX.Length==BX.Length) {
					int N=AX.Length;
					string[]
					A=new string[N];
					string[]
					B=new string[N];
					for(int i=0;i<N;i++) {

						string[] VZ=AX[i].Split(',');
						string[] CZ=BX[i].Split(',');

						if(VZ[1]==CZ[1]) {
							A[i]=VZ[0];
							B[i]=CZ[0];
						} else{
							return false;
						}
					}
					Array.Reverse(B);
					if(A.SequenceEqual(B))
						return true;
				}
			}else if(Regex.IsMatch(a,@"#\d{2}")&&Regex.IsMatch(b,@"#\d{2}"))
			{
				// Names containing "#" followed by two digits are compared through BarSegments,
				// with mode 0 for a and mode 1 for b.
				if(BarSegments(a,0).SequenceEqual(BarSegments(b,1)))
					return true;
			}
			// A name with "#dd" paired with one without it falls through to false.
			return false;
		}
	}
}
