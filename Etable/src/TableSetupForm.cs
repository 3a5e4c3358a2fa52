/*
 * Lets the user edit the shared Table.setup object and pushes the edited column layout and headers
 * onto the two main grids dgvGJ1 and dgvGJ2. On load, Display copies every setup property into the
 * control whose name, minus its first three characters, equals the property name, and fills the
 * column-layout, weight and elongation grids. The Validating handlers clamp or normalise each
 * entry as focus leaves it. SaveSettings decides whether a recalculation is needed, collects the
 * control values into controlValues and writes them back by reflection. It then applies the grid
 * changes, runs Recalculate if needed and finally calls Table.SaveSetup. Display must run before
 * SaveSettings because it sets setupType.
 */
using System.Reflection;
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections;
using Microsoft.VisualBasic;

namespace Etable
{
	public partial class TableSetupForm:Form
	{
		/// <summary>
		/// The main grids this form restyles and recalculates; SaveSettings, Recalculate and
		/// btnRecalcAll_Click all dereference them, so they must be assigned before any of those
		/// run.
		/// </summary>
		public DgvGJ dgvGJ1;
		public DgvGJ dgvGJ2;
		/// <summary>
		/// Number of columnProps entries edited here; the last two entries are left out, so 12
		/// entries would give 10 editable columns.
		/// </summary>
		int columnCount;
		/// <summary>
		/// Set by the grid Validating handlers, by drag-fill and by reset; when true, saving forces
		/// both a recalculation and UpdateDgvStyle.
		/// </summary>
		bool isModified;
		ToolTip headerToolTip;
		/// <summary>
		/// Armed by MouseMove near the fill handle of a single selected cell and consumed by
		/// MouseUp.
		/// </summary>
		bool isDragFill;
		/// <summary>
		/// Used both as header text and as the key MouseDown matches clicked headers against; it is
		/// converted in place to traditional characters, so both uses stay consistent.
		/// </summary>
		string[] weightHeaders;
		TableSetup originalSetup;
		/// <summary>
		/// Assigned in Display; SaveSettings enumerates its properties, so saving before Display
		/// has run would fail.
		/// </summary>
		Type setupType;
		/// <summary>
		/// Rebuilt on every save; keys are control names without their three-character prefix.
		/// </summary>
		Hashtable controlValues;

		public TableSetupForm()
		{
			columnCount = DgvGJ.columnProps.Count - 2;
			isModified = false;
			this.headerToolTip = new ToolTip();
			isDragFill = false;
			this.weightHeaders = new string[] { "起始", "结束", "钢筋直径", "第1排根数", "第1排位置", "第2排根数", "第2排位置", "箍筋套数" };
			originalSetup = null;
			components = null;
			InitializeComponent();
			Icon = new Icon( Application.StartupPath + "\\ColdDrawing.ico" );
			dgvColumns.isSift = false;
			dgvWeight.isSift = false;
			// These mouse handlers are attached here rather than in the designer code.
			dgvWeight.MouseDown += new MouseEventHandler( dgvWeight_MouseDown );
			dgvWeight.MouseMove += new MouseEventHandler( dgvWeight_MouseMove );
			dgvWeight.MouseUp +=new MouseEventHandler(dgvWeight_MouseUp);
		}

		private void dgvWeight_MouseMove( object sender, MouseEventArgs e )
		{
			// Acts only while exactly one cell is selected; during a multi-cell drag the flag
			// keeps whatever state it had.
			if ( dgvWeight.SelectedCells.Count == 1 )
			{
				int r = dgvWeight.SelectedCells[ 0 ].RowIndex;
				int c = dgvWeight.SelectedCells[ 0 ].ColumnIndex;
				Rectangle cellRect = this.dgvWeight.GetCellDisplayRectangle( c, r, false );
				int x = cellRect.X + cellRect.Width;
				int y = cellRect.Y + cellRect.Height;
				// Hot zone around the cell's bottom-right corner. Example: a cell rectangle at
				// X=100, W=45, Y=30, H=23 gives a corner at (145,53), and a pointer at (140,50)
				// arms drag-fill.
				if ( Math.Abs( e.X - x ) < 10 && Math.Abs( e.Y - y ) < 7 )
				{
					dgvWeight.Cursor = Cursors.Cross;
					isDragFill = true;
				}
				else
				{
					dgvWeight.Cursor = Cursors.Default;
					isDragFill = false;
				}
			}
		}

		/// <summary> 拖拽填充：把最后选中单元格的值复制到其余选中单元格 </summary>
		void dgvWeight_MouseUp( object sender, MouseEventArgs e )
		{
			if ( isDragFill )
			{
				if ( dgvWeight.SelectedCells.Count > 1 )
				{
					// i holds the selection count and j runs from 0 to count-2, so with 4 selected
					// cells, cells 0 to 2 receive the value of cell 3.
					for ( int i = dgvWeight.SelectedCells.Count, j = 0; j < i - 1; j += 1 )
					{
						dgvWeight.SelectedCells[ j ].Value = dgvWeight.SelectedCells[ i - 1 ].Value;
					}
					isModified = true;
				}
				dgvWeight.Cursor = Cursors.Default;
				isDragFill = false;
			}
		}

		/// <summary>
		/// Leaving the grid marks the form modified even when nothing was typed, which makes the
		/// next save recalculate.
		/// </summary>
		void dgvColumns_Validating( object sender, CancelEventArgs e )
		{
			isModified = true;
		}

		void dgvWeight_Validating( object sender, CancelEventArgs e )
		{
			isModified = true;
		}

		void dgvElongation_Validating( object sender, CancelEventArgs e )
		{
			isModified = true;
		}

		void TabSetupForm_Load( object sender, EventArgs e )
		{
			originalSetup = Table.setup;
			// Controls are filled before the traditional-character conversion below, so the
			// converted texts include the loaded values.
			Display();
			ToolTip toolTip = new ToolTip();
			toolTip.SetToolTip( txtElongationGroups, "共6组参数：适用直径\n8~12、14~16、18~20、22~25、28~32、34~40，间距用空格分隔" );
			toolTip.SetToolTip( txtGJFH, "若直径数小于5则标记失效，要求英文字母开头连续的字符都是钢筋直径数字（含小数），直径数≥5字母前缀如 T225 方可认定高强度钢筋\n因尚未实现两根钢筋共用吊索的设计，故暂把这种情况视为失效" );
			toolTip.SetToolTip( label3, "务必使用半角分号,凡小数位超设定要求部分舍弃,若只有分号则表示文本框清空,而 XLS 文件名用于指定历史合并单元格起始行，需与原子表同名" );
			toolTip.SetToolTip( txtTensileParam, "区间：10 ~ 28 \n 主要作高强度钢筋拉伸计算中验算伸长率时可以调控的参数，重量计算不用它\n 钢筋直径 D ≥ 18mm 时，依据需要可调为 16mm 以下，\n 钢筋直径 D ＜ 18mm 时，依据需要可调为 20mm 以上" );
			toolTip.SetToolTip( txtYStep, "区间：8 ～ 18 \n 在吨势图中作为纵轴最大值（去千为单位，去取舍方法：遇零舍弃、逢非零进1）" );
			toolTip.SetToolTip( checkBox16, "\n 当整盘钢筋长度远小于闲散钢筋长度时可以剔除其伸长影响，否则会使伸长变大 2 ～ 3% 成为不合格钢筋特征" );
			toolTip.SetToolTip( checkBox17, "\n 对示例钢筋厂钢筋存在 24mm 和 30mm 处系统性误差特征说明\n 龙门锯锯口本身翘曲使锯口直线难以在多次旋转后复原" );
			toolTip.SetToolTip( checkBox3, "吨势图上把最低吨数以下数据不统计，使不够一吨的部分作零计入并忽略。\n 这项设置用于排除大多数小于一吨的零星捆把记录，保证钢筋进场吨数对吨" );
			toolTip.SetToolTip( checkBox1, "只对计算用钢筋吨数生效，对传送到数据中的吨数无效\n减轻库存账目与入厂、入库钢筋来源去向管理的数字规划压力" );
			toolTip.SetToolTip( btnRecalcAll, "简约钢筋室洗牌 并对所有 XLS 文件直方图和钢筋重量表进行重新计算" );
			toolTip.SetToolTip( cmbXLCD_Round1, "保留长度标注位数，数字越小、长度标注越粗糙；\n143 的四舍五入" );
			toolTip.SetToolTip( cmbXLCD_Round2, "四舍五入" );
			toolTip.SetToolTip( txtLengthLimit, "重计算影响长度间隔统计、重量表和标记" );
			toolTip.SetToolTip( checkBox10, "并非计算数据中指向情怀之志，E设定没有被那么深入认知，E列用 E.xls 作文件名" );
			if ( Table.setup.FanTi )
			{
				this.Text = Strings.StrConv( this.Text, VbStrConv.TraditionalChinese, 0 );
				// Only the form's top-level controls are iterated here; each is also passed to
				// CommonSetup.ChangeLanguage.
				foreach ( System.Windows.Forms.Control c in this.Controls )
				{
					c.Text = Strings.StrConv( c.Text, VbStrConv.TraditionalChinese, 0 );
					CommonSetup.ChangeLanguage(c);
				}
			}
		}

		/// <summary> 保存并关闭 </summary>
		void btnSave_Click( object sender, EventArgs e )
		{
			SaveSettings();
			this.Close();
		}

		/// <summary> 保存当前设置 </summary>
		void SaveSettings()
		{
			#region 需要改变的设置
			bool needsRecalc = false;
			// Runs before the write-back below, so it compares the old setup values with the new
			// control texts. Any difference, or isModified, sets needsRecalc; combo values are
			// compared as strings, so 2 matches the text "2".
			if ( !isModified
			&& Table.setup.ElongationSubtract == chkElongationSubtract.Checked
			&& Table.setup.LengthUnit == cmbLengthUnit.Text
			&& Table.setup.JTCD_Round.ToString() == cmbJTCD_Round.Text
			&& Table.setup.XLCD_Round1.ToString() == cmbXLCD_Round1.Text
			&& Table.setup.Lgtzxs.ToString() == txtLgtzxs.Text
			&& Table.setup.XLCD_Round2.ToString() == cmbXLCD_Round2.Text )
			{
			}
			else
			{
				needsRecalc = true;
			}
			#endregion
			controlValues = new Hashtable(); // 收集表单数据存入哈希表
			// Recurses through containers and fills controlValues with every input control's
			// value.
			foreach ( Control c in this.Controls ) FindControls( c );
			// 哈希表类实例赋值、不包括数字配比表和数字配比区间
			foreach ( PropertyInfo info in setupType.GetProperties() )
			{
				// Properties with no matching key stay unchanged; Convert.ChangeType turns the
				// text "3" into 3 for an int property and passes a CheckBox bool through.
				object value = controlValues[ info.Name ];
				if ( value != null )
				{
					info.SetValue( Table.setup, Convert.ChangeType( value, info.PropertyType ), null );
				}
			}
			// 拉伸伸长率数表
			if ( dgvElongation.RowCount == 7 )
			{
				for ( int i = 0; i < 7; i++ )Table.setup.Ysltzz[ i ] = Dgv.TextToNum( dgvElongation[ 1, i ].Value, 0 );
				Table.setup.ElongationAdjVal = System.String.Join( ",", Table.setup.Ysltzz );
			}
			if ( isModified )UpdateDgvStyle();
			//  车间简化编号记录列名切换
			if ( checkBox11.Checked && !Regex.IsMatch( dgvGJ1.Columns[ 0 ].HeaderText, "卷" ) )
			{
				for ( int i = 0; i < columnCount; i++ )
				{
					dgvGJ1.Columns[ i ].HeaderText = DgvGJ.columnProps[ i ].EnglishText;
					dgvGJ2.Columns[ i ].HeaderText = DgvGJ.columnProps[ i ].EnglishText;
				}
			}
			else if ( ! checkBox11.Checked && Regex.IsMatch( dgvGJ1.Columns[ 0 ].HeaderText, "卷" ) )
			{
				for ( int i = 0; i < columnCount; i++ )
				{
					dgvGJ1.Columns[ i ].HeaderText = DgvGJ.columnProps[ i ].Text;
					dgvGJ2.Columns[ i ].HeaderText = DgvGJ.columnProps[ i ].Text;
				}
			}
			//  系数或单位改变才重算
			if ( needsRecalc )Recalculate();
			Table.SaveSetup();
		}

		/// <summary> 按新的单位与精度重算 </summary>
		void Recalculate()
		{
			// The weight table must have a row at index 5.
			Table.setup.HoopingPlus = dgvWeight[ "自定义长度", 5 ].Value.ToString();
			Dgv.Coefficient( Table.setup.LengthUnit );
			// Replaces a parenthesised run of CJK characters with the new unit, e.g. "长度(毫米)" with
			// unit "米" becomes "长度(米)"; a header like "(mm)" is left as it is.
			string lengthHeader = Regex.Replace( dgvGJ1.Columns["Length"].HeaderText, "\\([\u4E00-\u9FA5]+\\)", "(" + Table.setup.LengthUnit + ")" );
			dgvGJ1.Columns["Length"].HeaderText = lengthHeader;
			dgvGJ2.Columns["Length"].HeaderText = lengthHeader;
			// Example: with JTCD_Round 3 and XLCD_Round1 2, JTCD_Round becomes 2.
			if ( Table.setup.JTCD_Round > Table.setup.XLCD_Round1 )
			{
				Table.setup.JTCD_Round = Table.setup.XLCD_Round1;  // 框内吨势单位精度不宜超标签精度
			}
			//  下面这项参数改变则吨势图随之作相应尺度的等比例改变
			DrawShape.JTU.SetDW( Table.setup.LengthUnit, Table.setup.JTCD_Round );
			// Recomputes rows 0 to RowCount-2, leaving the final row out.
			dgvGJ1.Length_WeightCompute( 0, dgvGJ1.RowCount - 2, true );
			dgvGJ1.isSave = true;   // 有要保存的才需标记
		}

		/// <summary> 初始化重设 </summary>
		void btnReset_Click( object sender, EventArgs e )
		{
			// Table.setup is replaced in memory at once, so exiting without saving still leaves
			// the defaults in place.
			Table.setup = new TableSetup();
			Table.SetColumnProp();
			Table.StringToWeightTable( "" );
			Display();
			// Marking modified makes the next save apply the default column layout and force a
			// recalculation.
			isModified = true; // 保存设置而不保存重量，达到初始化效果
		}

		/// <summary> 退出 </summary>
		void btnExit_Click( object sender, EventArgs e )
		{
			this.Close();
		}

		void btnGJFHExplain_Click( object sender, EventArgs e )
		{
			GJFHExplainForm f=new GJFHExplainForm();
			f.ShowDialog( this );
		}

		void btnLae_Click( object sender, EventArgs e )
		{
			LaeForm f=new LaeForm();
			f.ShowDialog( this );
		}

		/// <summary> 刷新计算钢筋重量 </summary>
		void btnRecalcAll_Click( object sender, EventArgs e )
		{
			DialogResult answer = MessageBox.Show( "因某些重新计算（已知有异径钢筋信息而影响，见示例参考）与历史记录出入较大，很影响钢筋来源与去向账目管理\n\n 确认重新计算所有 XLS 历史文件吗？\n参考图样：qrcode.da*", "说明", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk );
			if ( answer == DialogResult.Yes )
			{
				// Saved first so every file is recalculated with the new settings.
				SaveSettings(); // 先保存
				List< string > FileNames=new List< string >();
				// The search folder is the part of FileTree before the first '》', under the day
				// folder; every .xls found is recalculated one by one.
				Dgv.FindFiles( Application.StartupPath + "\\day\\" + dgvGJ1.e_Table.FileTree.Split( '》' )[ 0 ], "*.xls", FileNames ); // 取文件列表
				for ( int i = 0; i < FileNames.Count; i ++ )DgvGJ.Length_WeightCompute( FileNames[ i ] );
				this.Close();
			}
		}

		/// <summary> 直径序列检查 </summary>
		void txtDiameters_Validating( object sender, CancelEventArgs e )
		{
			List< string > diameters=new List< string >();
			// Keeps runs of digits and dots and rejoins them with single spaces, e.g. "10,12、14"
			// becomes "10 12 14". With no number the default list is restored. Cancel is never
			// set, so focus always moves on.
			Regex rr = new Regex( @"[\d\.]+", RegexOptions.Singleline );
			for ( Match mm = rr.Match( txtDiameters.Text ); mm.Success; mm = mm.NextMatch() )
			{
				diameters.Add( mm.Value );
			}
			if ( diameters.Count > 0 )txtDiameters.Text = string.Join( " ", diameters );
			else
			{
				MessageBox.Show( "必须输入至少1个数字，\n 以空格分隔，可用任何字符如，和、、顿、逗号、空格等连接、\n分隔的格式必须是：10 12， 14 16 18 ， 20 22 25 显示为：\n10 12 14 16 18 20 22 25", "警告", MessageBoxButtons.OK, MessageBoxIcon.Hand );
				txtDiameters.Text = "12 14 16 18 20 22";
			}
		}

		/// <summary> 直径标记格式检查 </summary>
		void txtGJFH_Validating( object sender, CancelEventArgs e )
		{
			// The pattern needs one letter followed only by digits and dots, so "T10.2" is accepted.
			// Empty text is accepted. Input is already upper-cased by CharacterCasing.
			if ( txtGJFH.TextLength > 0 && ! Regex.IsMatch( txtGJFH.Text, "^[a-zA-Z][0-9\\.]+$" ) )
			{
				MessageBox.Show( "若数字小于5则标记失效，要求英文字母开头连续的字符都是钢筋直径数字，特殊字符必须使用半角符\n若钢筋直径数大于等于 5 则采用半角小数点间隔直径，例如 10.2 表示同时出现 10 和 2 直径\n因尚未实现两根钢筋共用吊索的设计，故暂把这种情况视为失效", "警告", MessageBoxButtons.OK, MessageBoxIcon.Hand );
				txtGJFH.Text = "T225";
			}
			// Called with the final text, which may be empty or the restored default.
			Table.GJFHChangeArr( txtGJFH.Text );
		}

		/// <summary> 范围约束设置检查 </summary>
		void txtTensileParam_Validating( object sender, CancelEventArgs e )
		{
			TextBox box = ( TextBox )sender;
			// Out-of-range or non-numeric text is replaced by a default, e.g. "30" becomes "25";
			// the handlers below follow the same pattern with their own range and default.
			if ( Dgv.TextToInt( box.Text ) < 10 || Dgv.TextToInt( box.Text ) > 28 )
			{
				MessageBox.Show( "取值区间：10 ～ 28，\n 主要作 HRB335 级钢筋拉伸计算中验算伸长率时可以调控的参数，其他计算不用它，\n 公称直径 D ≥ 18mm 时，如你需要可调为 16mm 以上低强度钢筋的效果，可选范围是 15 ～ 18\n 主要用于评估修订雷钢表的准确性", "警告", MessageBoxButtons.OK, MessageBoxIcon.Hand );
				box.Text = "25";
			}
		}
		/// <summary> 范围约束设置检查 横坐标 </summary>
		void txtChartMaxX_Validating( object sender, CancelEventArgs e )
		{
			TextBox box = ( TextBox )sender;
			// Range 500 to 1999, with 1500 as the default.
			if ( Dgv.TextToInt( box.Text ) < 500 || Dgv.TextToInt( box.Text ) > 1999 )
			{
				MessageBox.Show( "取值区间：500 ～ 1999，\n在吨势图中作为横轴最大值使用，\n只有一位数时，显示时以千为单位", "警告", MessageBoxButtons.OK, MessageBoxIcon.Hand );
				box.Text = "1500";
			}
		}
		/// <summary> 范围约束设置检查 纵坐标 </summary>
		void txtChartMaxY_Validating( object sender, CancelEventArgs e )
		{
			TextBox box = ( TextBox )sender;
			// Range 50 to 999, with 60 as the default.
			if ( Dgv.TextToInt( box.Text ) < 50 || Dgv.TextToInt( box.Text ) > 999 )
			{
				MessageBox.Show( "取值区间：50 ～ 999（单位 米）\n在吨势图中作为纵轴最大值（去千为单位，去取舍方法：遇零舍弃、逢非零进1）", "警告", MessageBoxButtons.OK, MessageBoxIcon.Hand );
				box.Text = "60";
			}
		}
		/// <summary> 范围约束设置检查 </summary>
		void txtLengthLimit_Validating( object sender, CancelEventArgs e )
		{
			TextBox box = ( TextBox )sender;
			// Range 100 to 4999, with 2999 as the default.
			if ( Dgv.TextToInt( box.Text ) < 100 || Dgv.TextToInt( box.Text ) > 4999 )
			{
				MessageBox.Show( "取值区间：100 ～ 4999，\n重计算影响长度间隔统计、重量表和标记", "警告", MessageBoxButtons.OK, MessageBoxIcon.Hand );
				box.Text = "2999";
			}
		}
		/// <summary> 范围约束设置检查 </summary>
		void txtYStep_Validating( object sender, CancelEventArgs e )
		{
			TextBox box = ( TextBox )sender;
			// Range 8 to 18, with 13 as the default.
			if ( Dgv.TextToInt( box.Text ) < 8 || Dgv.TextToInt( box.Text ) > 18 )
			{
				MessageBox.Show( "取值区间：8 ～ 18\n 在吨势图中作为横轴最大值使用", "警告", MessageBoxButtons.OK, MessageBoxIcon.Hand );
				box.Text = "13";
			}
		}
		/// <summary> 段落数字组设置检查 </summary>
		private void txtElongationGroups_Validating( object sender, CancelEventArgs e )
		{
			// Text of 10 characters or fewer is accepted without any check. A match that is not a
			// number, such as "1.2.3" or a lone ".", is not counted.
			if ( txtElongationGroups.TextLength > 10 )
			{
				List< float > values=new List< float >();
				Regex rr = new Regex( @"[\d\.]+", RegexOptions.Singleline );
				for ( Match mm = rr.Match( txtElongationGroups.Text ); mm.Success; mm = mm.NextMatch() )
				{
					float f;
					if ( float.TryParse( mm.Value, out f ) )values.Add( f );
				}
				// Exactly six parsed numbers are written straight into Yslxs during validation,
				// before any save. Example: "8 9.5 11 13.7 15.5 18" (21 characters) gives six
				// values and is re-joined with spaces.
				if ( values.Count == 6 )
				{
					for ( int i = 0; i < values.Count; i++ )Table.setup.Yslxs[ i ] = values[ i ];
					txtElongationGroups.Text = string.Join( " ", values );
				}
				else
				{
					MessageBox.Show( "必须是 6 个组模数，\n 以空格分隔，可用任何字符如，和、、顿、逗号、空格等连接、\n转正距离由小到大，重复取后误舍", "警告", MessageBoxButtons.OK, MessageBoxIcon.Hand );
					txtElongationGroups.Text = "8 9.5 11 13.7 15.5 18";
				}
			}
		}

		#region  功能函数
		/// <summary> 
		/// 显示组装好的设置
		/// </summary>
		private void Display()
		{
			// Must come first, because FindDisControls and later saves depend on setupType.
			setupType = Table.setup.GetType();
			foreach ( Control c in this.Controls )
			{
				FindDisControls( c );
			}
			DataDgvY();
			InitWeightTable();
			InitElongationTable();
		}

		/// <summary> 初始化列设置表 </summary>
		void DataDgvY()
		{
			// The grid structure is built only once (while it has fewer than 8 columns); later
			// calls only refresh the three rows: order, visibility and width.
			if ( dgvColumns.Columns.Count < 8 )
			{
				dgvColumns.AllowUserToAddRows = false;
				dgvColumns.columnName = new string[ columnCount ];
				dgvColumns.headerText = new string[ columnCount ];
				dgvColumns.columnWidth = new int[ columnCount ];
				for ( int i = 0; i < columnCount; i++ )
				{
					dgvColumns.columnName[ i ] = DgvGJ.columnProps[ i ].Name;
					dgvColumns.headerText[ i ] = DgvGJ.columnProps[ i ].Text1;
					dgvColumns.columnWidth[ i ] = 40;
				}
				dgvColumns.CreateTable( 35, 75, 25, new Font( "微软雅黑", 10.5f ) );
				dgvColumns.Rows.Add( 3 );
				string[] rows = { "顺序", "显示", "宽度" };
				if ( Table.setup.FanTi )for ( int i = 0; i < rows.Length; i++ )rows[ i ] = Strings.StrConv( rows[ i ], VbStrConv.TraditionalChinese, 0 );
				dgvColumns.Rows[ 0 ].HeaderCell.Value = rows[ 0 ];
				dgvColumns.Rows[ 1 ].HeaderCell.Value = rows[ 1 ];
				dgvColumns.Rows[ 2 ].HeaderCell.Value = rows[ 2 ];
			}
			// 表体
			for ( int i = 0; i < columnCount; i++ )
			{
				dgvColumns[ i, 0 ].Value = DgvGJ.columnProps[ i ].DisplayIndex;
				dgvColumns[ i, 1 ].Value = DgvGJ.columnProps[ i ].Visible;
				dgvColumns[ i, 2 ].Value =  DgvGJ.columnProps[ i ].Width;
			}
		}
		/// <summary> 重量表绑定与表格标题 </summary>
		void InitWeightTable()
		{
			// Binds the weight data; columnName maps the grid columns to the table's fields before
			// FormatTable applies headers and widths.
			dgvWeight.DataSource = Table.setup.WeightTable;
			dgvWeight.columnName = new string[] { "id", "MinLength", "xlGJZJ", "xlDHS1", "xlWZ1", "xlDHS2", "xlWZ2", "xlGGTS" };
			if ( Table.setup.FanTi )
			{
				for ( int i = 0; i < weightHeaders.Length; i++ )weightHeaders[ i ] = Strings.StrConv( weightHeaders[ i ], VbStrConv.TraditionalChinese, 0 );
			}
			dgvWeight.headerText = weightHeaders;
			dgvWeight.columnWidth = new int[] { 45, 60, 45, 55, 45, 55, 45, 80 };
			dgvWeight.FormatTable( 35, 30, 25, new Font( "微软雅黑", 10.5f ) );
		}


		/// <summary>
		/// 点击列标题时显示说明
		/// </summary>
		void dgvWeight_MouseDown( object sender, MouseEventArgs e )
		{
			DataGridView.HitTestInfo hitTest = dgvWeight.HitTest( e.X, e.Y );
			// Reacts only to header clicks (row -1) from column 1 on; the tip is chosen by
			// matching the header text against weightHeaders[1..7].
			if ( hitTest.ColumnIndex > 0 && hitTest.RowIndex == -1 )
			{
				string name = dgvWeight.Columns[ hitTest.ColumnIndex ].HeaderText;
				string tip = "";
				if ( name == weightHeaders[ 1 ] ) tip = "传起始长度检索值，\n起始长度应是传送至Excel结果表格的最低长度";
				else if ( name == weightHeaders[ 2 ] ) tip = "传结束长度检索值，\n但结束长度应不小于结果表格起始长度值，\n而两者一样时把该规格钢筋统计到 其他>TXT分类下";
				else if ( name == weightHeaders[ 3 ] ) tip = "传钢筋直径进直排第1根，\n直径对应序号进 GXJXD_XDS_WeMs[ksiWCh] 第1数组，\n若大于最大则填编号最后位 > KeyInterval 记为特小włs";
				else if ( name == weightHeaders[ 4 ] ) tip = "如果传2排根数，它与结束长度结构体 EndLength 的成员序列号对应";
				else if ( name == weightHeaders[ 5 ] ) tip = "如果设有到 WeightTable 第 2 个数组主键时，\n传钢筋直径进高2排第2根及以上，反之直接记为第1排";
				else if ( name == weightHeaders[ 6 ] ) tip = "对应样：TJW L4H 7235X 205 焊排 8，下标数字 8 的简义功用\n说明：当骨架是 2 个以上焊排组合时，否则该单元无须平展扩点";
				else if ( name == weightHeaders[ 7 ] ) tip = "对应样：TJW L4H 7235X 205 焊排 8，或 H8.9 方板\n说明：任何骨架的箍筋接近2排网时按箍筋算、2排以上网时按 H 板算";

				string[] lines = tip.Split( '\n' );
				// The tooltip's vertical position rises with its line count: 3 lines give 110 - 30
				// = 80.
				headerToolTip.Show( tip, this, e.X, 110 - 10 * lines.Length ); // 经验公式

				headerToolTip.Active = true;
			}
			else
			{
				headerToolTip.Active = false;
				// A non-header click restores the cross cursor if drag-fill is still armed.
				if ( isDragFill )
				{
					this.dgvWeight.Cursor = Cursors.Cross;
				}
			}
		}

		/// <summary> 伸长率表标题与数值 </summary>
		void InitElongationTable()
		{
			// Works only when Ysltzz has 7 entries; the rows and the read-only column 0 (from
			// Wqjd) are created once, and the values in column 1 are refreshed on every call.
			if ( Table.setup.Ysltzz.Length == 7 )
			{
				if ( dgvElongation.RowCount != 7 )
				{
					string [] s = { "秒输出伸长率 %", "匹配 T225 拉伸力 kN" };
					if ( Table.setup.FanTi )for ( int i = 0; i < s.Length; i++ )s[ i ] = Strings.StrConv( s[ i ], VbStrConv.TraditionalChinese, 0 );
					dgvElongation.Columns[ 0 ].HeaderText = s[ 0 ];
					dgvElongation.Columns[ 1 ].HeaderText = s[ 1 ];
					dgvElongation.Rows.Add( 7 );
					dgvElongation.AllowUserToAddRows = false;
					dgvElongation.Columns[ 0 ].ReadOnly = true;
					for ( int i = 0; i < Table.setup.Ysltzz.Length ; i++ )dgvElongation[ 0, i ].Value = Table.setup.Wqjd[ i ];
				}
				for ( int i = 0; i < Table.setup.Ysltzz.Length ; i++ )dgvElongation[ 1, i ].Value = Table.setup.Ysltzz[ i ]; // 伸长率值
			}
		}

		/// <summary>  部份改变用 </summary>
		public void UpdateDgvStyle()
		{
			//  先按整序前置再替换
			List< ColumnArray > listColumnArray = new List<ColumnArray >();
			// Renumbers the typed display orders to 0..n-1. Example: orders [3,1,1,7] sort
			// (stably, ties keep column order) to columns 1,2,0,3, which then get orders 0,1,2,3.
			for ( int i = 0; i < columnCount; i++ )
			{
				listColumnArray.Add( new ColumnArray( i, Dgv.TextToInt( dgvColumns[ i, 0 ].Value ) ) );
			}
			List< ColumnArray > sorted = listColumnArray.OrderBy( f => f.Column2 ).ToList();
			for ( int i = 0; i < columnCount; i++ )
			{
				dgvColumns[ sorted[ i ].Column1, 0].Value = i;
			}
			// If either check fails, only the renumbered grid remains and nothing is applied to
			// columnProps or the main grids.
			if ( Dgv.TextToInt( dgvColumns[ 2, 0 ].Value ) == 0 )
			{
				MessageBox.Show( "第一个单据头必须是 起始长度，它是数据给定约束化条件", "数据约束提示", MessageBoxButtons.OK, MessageBoxIcon.Information );
			}
			else if ( Dgv.TextToInt( dgvColumns[ 8, 0 ].Value ) < Dgv.TextToInt( dgvColumns[ 4, 0 ].Value ) )
			{
				MessageBox.Show( "吊钩序号不能迟于前排直径，否则图样显示出来的吊钩序号不但迟了还会糟蹋前排直径", "数据约束提示", MessageBoxButtons.OK, MessageBoxIcon.Information );
			}
			else
			{
				for ( int i = 0; i < columnCount; i++ )
				{
					DgvGJ.columnProps[ i ].DisplayIndex = Convert.ToInt16( dgvColumns[ i, 0 ].Value );
					DgvGJ.columnProps[ i ].Visible = Convert.ToInt16( dgvColumns[ i, 1 ].Value );
					DgvGJ.columnProps[ i ].Width = Convert.ToInt16( dgvColumns[ i, 2 ].Value );
					dgvGJ1.Columns[ i ].DisplayIndex = DgvGJ.columnProps[ i ].DisplayIndex;
					dgvGJ1.Columns[ i ].Visible = Dgv.NumToBool( DgvGJ.columnProps[ i ].Visible );
					// Widths grow only when fZoom is above 1; width 40 at fZoom 1.25 becomes
					// Dgv.Round(50, 1).
					dgvGJ1.Columns[ i ].Width = Dgv.fZoom > 1.0f ? Dgv.Round( DgvGJ.columnProps[ i ].Width * Dgv.fZoom, 1 ) : DgvGJ.columnProps[ i ].Width;

					dgvGJ2.Columns[ i ].DisplayIndex = DgvGJ.columnProps[ i ].DisplayIndex;
					dgvGJ2.Columns[ i ].Visible = Dgv.NumToBool( DgvGJ.columnProps[ i ].Visible );
					dgvGJ2.Columns[ i ].Width = Dgv.fZoom > 1.0f ? Dgv.Round( DgvGJ.columnProps[ i ].Width * Dgv.fZoom, 1 ) : DgvGJ.columnProps[ i ].Width;
				}
			}
		}

		/// <summary> 检查类实例变量赋值给表单变量 </summary>
		void FindDisControls( Control fatherControl )
		{
			// Descends only into TabControl, GroupBox and TabPage controls; labels and buttons are
			// skipped. A name like "txtGJFH" is matched to the property "GJFH". Null property
			// values leave the control unchanged, and the first match ends the search.
			foreach ( Control c in fatherControl.Controls )
			{
				if ( c is System.Windows.Forms.TabControl || c is System.Windows.Forms.GroupBox || c is System.Windows.Forms.TabPage )
				{
					FindDisControls( c );
				}
				else
				{
					if ( c is System.Windows.Forms.Label || c is System.Windows.Forms.Button )continue;
					foreach ( PropertyInfo info in setupType.GetProperties() )
					{
						if ( info.Name == c.Name.Substring( 3 ) ) 
						{
							object value = info.GetValue( Table.setup, null );
							if ( value != null )
							{
								if ( c is System.Windows.Forms.CheckBox )
								{
									( ( System.Windows.Forms.CheckBox )c ).Checked = ( bool )value;
								}
								else if ( c is System.Windows.Forms.RadioButton )
								{
									( ( System.Windows.Forms.RadioButton )c ).Checked = ( bool )value;
								}
								else c.Text = value.ToString();
							}
							break;
						}
					}
				}
			}
		}

		/// <summary> 收集表单控件值存入哈希表 </summary>
		void FindControls( Control fatherControl )
		{
			// Mirrors FindDisControls' walk, so every non-label, non-button leaf, grids included,
			// adds a key; keys with no matching property are ignored at save time.
			foreach ( Control c in fatherControl.Controls )
			{
				if ( c is System.Windows.Forms.TabControl || c is System.Windows.Forms.GroupBox || c is System.Windows.Forms.TabPage )
				{
					FindControls( c );
				}
				else
				{
					if ( c is System.Windows.Forms.Label || c is System.Windows.Forms.Button )continue;
					string controlName = c.Name.Substring( 3 ); // 控件名去掉前缀即属性名
					if ( c is System.Windows.Forms.CheckBox ) controlValues.Add( controlName, ( ( System.Windows.Forms.CheckBox )c ).Checked );
					else if ( c is System.Windows.Forms.RadioButton ) controlValues.Add( controlName, ( ( System.Windows.Forms.RadioButton )c ).Checked );
					else controlValues.Add( controlName, c.Text );
				}
			}
		}
		#endregion
	}
}
