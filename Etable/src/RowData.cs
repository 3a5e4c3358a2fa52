/*
 * Holds one report row and fills it from one of three sources: a Hashtable keyed by property name,
 * an ArrayList whose first element is a string array, or a plain string array. The ArrayList
 * overload first calls the string-array overload with "G", then fills the condition and price
 * arrays from the remaining elements. The Hashtable overload copies values by reflection, then
 * derives SL, JB and ZJ from SLJBZJ and composes JBZJ.
 */
using System;
using System.Drawing;
using System.Collections;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Reflection;
using Etable;

namespace Etable
{
	/// <summary>
	/// 获取报表每行数据的类
	/// </summary>
	public class RowData
	{
		public string SL { get; set; }
		public string JB { get; set; }
		public double ZJ { get; set; }
		public string JBZJ { get; set; }
		public string SLJBZJ { get; set; }
		/// <summary>
		/// 冠、季、名代码 
		/// </summary>
		public string GJM { get; set; }
		/// <summary>
		/// 字牌代号 
		/// </summary>
		public string BH { get; set; }
		/// <summary>
		/// 备注
		/// </summary>
		public string BZ { get; set; }
		/// <summary>
		/// 条件说明，如赎回日说明 
		/// </summary>
		public string TJSM { get; set; }
		/// <summary>
		/// 两月价格 
		/// </summary>
		public string LX { get; set; }
		/// <summary>
		/// 图片 
		/// </summary>
		public Bitmap Tu { get; set; }
		public byte[] Tu1 { get; set; }
		/// <summary>
		/// 非交易时间，按此显示
		/// </summary>
		public string FJSJ { get; set; }
		public float[] ZB { get; set; }//挂钩概率（指标）
		public float[] HD { get; set; }//期初价与挂钩价的比较方式
		public float[] JD { get; set; }//存续判定
		public string[] ZD { get; set; }//存续判定中真的条件
		public string[] YD { get; set; }//存续判定中假的条件
		public string[] CD { get; set; }//存续判断方式
		public string CD1 { get; set; }//存续判断方式

		public string[] JT { get; set; }//价格

		public string[] WZ { get; set; }//尾缀

		/// <summary>
		/// Strings start as "" so the Length checks in the Hashtable overload have a value to test;
		/// arrays and images stay null until a loader sets them.
		/// </summary>
		public RowData()
		{
			SL = "";
			JB = "";
			ZJ = 0d;
			JBZJ = "";
			SLJBZJ = "";
			GJM = "";
			BH = "";
			BZ = "";
			TJSM = "";
			LX = "";
			Tu = null;
			Tu1 = null;
			FJSJ = "";
			ZB = null;
			HD = null;
			JD = null;
			ZD = null;
			YD = null;
			CD = null;
			CD1 = "";
			JT = null;
			WZ = null;
		}

		/// <summary>
		/// Every key is compared with each public property name, and keys with no match are
		/// ignored. A byte[] under Tu1 is assigned directly; any other value goes through
		/// Convert.ChangeType to the property's type.
		/// </summary>
		public void GetRowData(RowData rowData, Hashtable has)
		{
			foreach (DictionaryEntry de in has)
			{
				foreach(PropertyInfo pi in rowData.GetType().GetProperties())
				{
					if (de.Key.ToString() == pi.Name)
					{
						if (de.Key.ToString() == "Tu1" && de.Value is byte[])
							rowData.Tu1 = (byte[])de.Value;
						else
							pi.SetValue(rowData, Convert.ChangeType(de.Value, pi.PropertyType), null);
						break;
					}
				}
			}
			
			if (rowData.SL.Length == 0 || rowData.SLJBZJ.Length > 2)
			{
				// Traced on "A12甲5": sl takes "A12" (one letter or digit plus one to three
				// digits), jb takes "甲" (a word character that is neither a digit nor an ASCII
				// letter), and zj takes "5".
				string pattern = @"(?<sl>[^\W_]\d{1,3})(?<jb>[^\W_0-9a-zA-Z])(?<zj>[\d0-9a-z]{1,10})";
				if (Regex.IsMatch(rowData.SLJBZJ, pattern))
				{
					Match match = Regex.Match(rowData.SLJBZJ, pattern);
					rowData.SL = match.Groups["sl"].Value;
					rowData.JB = match.Groups["jb"].Value;
					rowData.ZJ = Dgv.TextToNum(match.Groups["zj"].Value, 0);
				}
			}
			// A JBZJ shorter than two characters is rebuilt, so JB "甲" with ZJ 5 gives "甲5".
			if (rowData.JBZJ.Length < 2)
				rowData.JBZJ = rowData.JB + rowData.ZJ.ToString();
			// A single CD1 value becomes a one-element CD.
			if (rowData.CD == null && rowData.CD1.Length > 0)
				rowData.CD = new string[1] { rowData.CD1 };
		}

		public void GetRowData(ArrayList arrL)
		{
			// Passing "G" keeps BH even when fields[1] is empty and skips the parsing of
			// fields[2].
			GetRowData((string[])arrL[0], "G");
			if (BH == "DL") LX = "500";
			if (BH == "C1" || BH == "C2" || BH == "C3" ||
				BH == "C4")
			{
				// For C1 to C4, arrL[1] must be int[] and arrL[2] and arrL[3] must be string[];
				// each is copied into a new array.
				BH = "RZ";
				ZB = new float[((int[])arrL[1]).Length];
				((int[])arrL[1]).CopyTo(ZB, 0);
				CD = new string[((string[])arrL[2]).Length];
				((string[])arrL[2]).CopyTo(CD, 0);
				JT = new string[((string[])arrL[3]).Length];
				((string[])arrL[3]).CopyTo(JT, 0);
			}
			else
			{
				ZD = ChangeNum(arrL[1]);
				YD = ChangeNum(arrL[2]);
				CD = ChangeNum(arrL[3]);
				if (arrL.Count > 4)
					JT = (string[])arrL[4];
			}
		}

		/// <summary>
		/// A string[] is returned as is, and int[] or long[] are converted element by element; any
		/// other type yields null.
		/// </summary>
		string[] ChangeNum(object a)
		{
			if (a.GetType() == typeof(string[]))
				return (string[])a;
			else
			{
				string[] ss = null;
				if (a.GetType() == typeof(int[]))
				{
					int[] ia = (int[])a;
					ss = new string[ia.Length];
					for (int i = 0; i < ia.Length; i++)
						ss[i] = ia[i].ToString();
				}
				if (a.GetType() == typeof(long[]))
				{
					long[] ia = (long[])a;
					ss = new string[ia.Length];
					for (int i = 0; i < ia.Length; i++)
						ss[i] = ia[i].ToString();
				}
				return ss;
			}
		}

		public void GetRowData(string[] fields, string xx = "")
		{
			GJM = fields[0];
			// With an empty fields[1] and no xx, only GJM is set.
			if (fields[1] == "" && xx == "")
				return;
			BH = fields[1];
			if (xx == "")
			{
				// A five-character code whose second character is not '8' loses its first
				// character.
				if (BH.Length == 5 && BH[1] != '8')
					BH = BH.Substring(1);
				string[] ss = fields[2].Split('|');
				CD = ss[0].Split(';');
				if (ss.Length > 1)//价格存续
				{
					// For "a;b|p;q", CD is {a,b} and JT is {p,null,q}, because only the first and
					// last entries are set.
					JT = new string[CD.Length + 1];
					string[] sss = ss[1].Split(';');
					JT[0] = sss[0];
					if (sss.Length > 1)
						JT[JT.Length - 1] = sss[1];
					else
						JT[JT.Length - 1] = "";
				}
				if (ss.Length > 2)//尾缀
					WZ = ss[2].Split(';');
			}
			JBZJ = fields[3];
			SL = fields[4];
			BZ = fields[5];
			TJSM = fields[6];
			if (fields.Length > 7)
				FJSJ = fields[7];
		}
	}
}
