/*
 * A four-tab tool window that computes values for, and edits, rows of the external grid dgvGJ1.
 * Load restores the split settings from Table.setup and the steel and concrete levels from
 * dgvGJ1.e_Table, and FormClosing writes only the split settings back. The split tab passes the
 * current row's sketch bytes to Compute.JDJS and writes the returned pieces back into the grid,
 * then moves to the next visible row. The merge search uses replaceTable, which only
 * txtSplitChange_Leave fills. The slope, hole-count and bolt-distance tabs read their own fields
 * and write results into text boxes. dgvGJ1 is never created here, so the caller must assign it
 * before the form loads.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DrawShape;

namespace Etable
{
/// <summary>
/// 码单计算窗体
/// </summary>
public class SimpleCompute : Form
{
  /// <summary>
  /// The icon is read from the startup folder under FileName.SimpleComputeIcon, and the Icon
  /// constructor throws if that file cannot be opened.
  /// </summary>
  public SimpleCompute()
  {
    InitializeComponent();
    Icon = new Icon(Application.StartupPath + $"\\{FileName.SimpleComputeIcon}");
  }

  /// <summary>
  /// If any step in the try block throws, the remaining combo fill-ins are skipped and a message
  /// shows the error with this method's name. The tooltip and the traditional-Chinese step still
  /// run afterwards.
  /// </summary>
  private void SimpleCompute_Load(object sender, EventArgs e)
  {
    try
    {
      // X is offset 30 from CommonSetup.FormLocationX, and Y centres the form on the primary
      // monitor: a 1080-high screen and a 328-high form give (1080 - 328) / 2 = 376.
      Location = new Point(CommonSetup.FormLocationX + 30, (SystemInformation.PrimaryMonitorSize.Height - Height) / 2);
      cboSteelLevel.Text = dgvGJ1.e_Table.SteelLevel;    //规格
      cboConcrete.Text = dgvGJ1.e_Table.ConcreteStrength;  //混凝土级别
      cboConnectCoefficient.Text = Table.setup.ConnectCoefficient;    //连接系数
      // The "first/second" format is what btnHoleCount_Click splits on '/'.
      txtLegLength.Text = 100 + "/" + 200;    //对角钢
      cboConnectStyle.Text = Table.setup.ConnectStyle; //连接方式
      txtConnectLength.Text = Table.setup.ConnectLength; //连接长度
      // The saved text is set before the preset items are added, so a saved length need not appear
      // in the list.
      cboStartLength.Text = Table.setup.StartLength;  //总长
      cboMiddleLength.Text = Table.setup.MiddleLength;  //计算长度
      txtSplitChange.Text = Table.setup.SplitChange;  //拆分修改
      chkSameAngle.Checked = false;   //选项复位
      int[] LengthArray = new int[] { 2000, 3000, 4500, 6000, 9000, 12000, 8950, 11950 };
      for (int i = 0; i < LengthArray.Length; i++)
      {
        cboStartLength.Items.Add(LengthArray[i]);
      }
      int[] MiddleArray = new int[] { 6000, 8000, 9000, 12000, 8950, 11950 };
      for (int i = 0; i < MiddleArray.Length; i++)
      {
        cboMiddleLength.Items.Add(MiddleArray[i]);
      }

      int[] EdgeArray = new int[] { 10, 15, 20, 25 };
      for (int i = 0; i < EdgeArray.Length; i++)
      {
        cboEdgeDistance.Items.Add(EdgeArray[i]);
      }
      cboEdgeDistance.Text = 25+ "";

      int[] EndSumArray = new int[] { 300, 350, 400, 500, 600, 700, 800 };
      for (int i = 0; i < EndSumArray.Length; i++)
      {
        cboEndSum.Items.Add(EndSumArray[i]);
      }
      cboEndSum.Text = 400 + "";

      string[] HoleArray = new string[] { "M12", "M14", "M16", "M18", "M20", "M22" };
      for (int i = 0; i < HoleArray.Length; i++)
      {
        cboHoleLevel.Items.Add(HoleArray[i]);
      }
      cboHoleLevel.Text = "M12";

      string[] BoltArray = new string[] { "M20", "M22", "M24", "M24以上" };
      for (int i = 0; i < BoltArray.Length; i++)
      {
        cboBoltLevel.Items.Add(BoltArray[i]);
      }
      cboBoltLevel.Text = "M20";

      cboBoltPairs.Items.Add(2);
      cboBoltPairs.Items.Add(3);
      cboBoltPairs.Text = "2";

      lblTip.Text = "";    //安全提示
      // Called directly so replaceTable is built from the restored text. If that text has fewer
      // than 5 characters, a message box appears during load and replaceTable stays null, which
      // makes btnMergeFind_Click return at once.
      txtSplitChange_Leave(null, null);
    }
    catch (Exception ex)
    {
      MessageBox.Show(ex.Message + "\r\n" + MethodBase.GetCurrentMethod().DeclaringType.FullName + ":" + MethodBase.GetCurrentMethod().Name);
    }

    ToolTip toolTip = new ToolTip();
    //设置提示按钮和提示信息
    toolTip.SetToolTip(this.txtSplitChange, "@36=45【对角强度小于36则把长度改为45】");

    // 处理系统常规简繁体
    if (Table.setup.FanTi)
    {
      // StrConv with locale 0 converts the caption. this.Controls holds only tabMain, so the loop
      // converts only that control's own text directly.
      Text = Microsoft.VisualBasic.Strings.StrConv(Text, Microsoft.VisualBasic.VbStrConv.TraditionalChinese, 0);
      foreach (Control c in this.Controls)
      {
        c.Text = Microsoft.VisualBasic.Strings.StrConv(c.Text, Microsoft.VisualBasic.VbStrConv.TraditionalChinese, 0);
        CommonSetup.ChangeLanguage(c);
      }
    }
  }
  /// <summary>
  /// The steel and concrete levels are not saved here; they reach the grid table only through
  /// btnApplyLevel_Click.
  /// </summary>
  private void SimpleCompute_FormClosing(object sender, FormClosingEventArgs e)
  {
    Table.setup.ConnectCoefficient = cboConnectCoefficient.Text;
    Table.setup.ConnectStyle = cboConnectStyle.Text;
    Table.setup.ConnectLength = txtConnectLength.Text;
    Table.setup.StartLength = cboStartLength.Text;
    Table.setup.MiddleLength = cboMiddleLength.Text;
    Table.setup.SplitChange = txtSplitChange.Text;
  }

  /// <summary>
  /// 正角连接 sets both legs to base × 1.5 via Math.Round, which rounds halves to even: 75 gives 112.5,
  /// which becomes 112. 双角连接 doubles the base. 不等长连接 clears all three fields for manual entry. An
  /// empty base changes nothing.
  /// </summary>
  private void cboDiagonalStyle_SelectedIndexChanged(object sender, EventArgs e)
  {
    if (txtBaseLeg.Text != "")
    {
      if (cboDiagonalStyle.Text == "正角连接")
      {
        txtLeftLeg.Text = (Math.Round(int.Parse(txtBaseLeg.Text) * 1.5)).ToString();//左连接肢长
        txtRightLeg.Text = txtLeftLeg.Text;//右连接肢长
      }
      else if (cboDiagonalStyle.Text == "双角连接")
      {
        txtLeftLeg.Text = (int.Parse(txtBaseLeg.Text) * 2).ToString();//左连接肢长
        txtRightLeg.Text = txtLeftLeg.Text;//右连接肢长
      }
      else if (cboDiagonalStyle.Text == "不等长连接")
      {
        txtBaseLeg.Text = "";
        txtLeftLeg.Text = "";
        txtRightLeg.Text = "";
      }
    }
  }

  /// <summary>
  /// Same formulas as cboDiagonalStyle_SelectedIndexChanged, but they run only once the base has
  /// two or more characters, and 不等长连接 is not cleared here.
  /// </summary>
  private void txtBaseLeg_TextChanged(object sender, EventArgs e)
  {
    if (txtBaseLeg.TextLength > 1)
    {
      if (cboDiagonalStyle.Text == "正角连接")
      {
        txtLeftLeg.Text = (Math.Round(int.Parse(txtBaseLeg.Text) * 1.5)).ToString();//左连接肢长
        txtRightLeg.Text = txtLeftLeg.Text;//右连接肢长
      }
      else if (cboDiagonalStyle.Text == "双角连接")
      {
        txtLeftLeg.Text = (int.Parse(txtBaseLeg.Text) * 2).ToString();//左连接肢长
        txtRightLeg.Text = txtLeftLeg.Text;//右连接肢长
      }
    }
  }

  /// <summary>
  /// Copies both levels into the grid table. The button is created with Visible = false.
  /// </summary>
  private void btnApplyLevel_Click(object sender, EventArgs e)
  {
    dgvGJ1.e_Table.SteelLevel = cboSteelLevel.Text;
    dgvGJ1.e_Table.ConcreteStrength = cboConcrete.Text;
  }

  /// <summary>
  /// i is the first pitch and j the second. A single value leaves j at 0, so only the lower bound
  /// of 50 is checked. With two values, l and r are the pitches fitting in each leg after 50 is
  /// taken off. Example: i = 100, j = 200, legs 150 and 150, section 1000 gives l = r = 1, and
  /// (1000 - 100 - 100 - 100) / 200 + 0.15 = 3.65 rounds to 4, so the total is 1 + 1 + 4 + 1 +
  /// dijid.
  /// </summary>
  private void btnHoleCount_Click(object sender, EventArgs e)
  {
    int i = 0;
    int j = 0;
    if (txtLegLength.Text == "" || txtHoleSection.Text == "")
    {
      MessageBox.Show("【肢长】和【孔段长】参数不允许为空", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }
    else
    {
      string[] arr = txtLegLength.Text.Split('/');
      if (arr.Length > 1)
      {
        if (txtLeftLeg.Text == "" || txtRightLeg.Text == "")
        {
          MessageBox.Show("对角钢【左边肢长】和【右边肢长】参数不允许为空", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
          return;
        }
        i = int.Parse(arr[0]);
        j = int.Parse(arr[1]);
      }
      else
        i = int.Parse(txtLegLength.Text);
      if (i < 50 || j > 500)
      {
        MessageBox.Show("肢长【最小是50，最大是500】", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        int dijid = Dgv.IsNumeric(txtEndHole.Text);     //是否端距螺栓对
        if (arr.Length > 1)
        {
          int l = (int)Math.Round((double.Parse(txtLeftLeg.Text) - 50) / i);
          int r = (int)Math.Round((double.Parse(txtRightLeg.Text) - 50) / i);
          txtHoleCount.Text = (l + r + Math.Round(((double.Parse(txtHoleSection.Text) - l * i - r * i - 100)) / j + 0.15) + 1 + dijid) + "";//对角螺孔数
        }
        else
          txtHoleCount.Text = (Math.Round((int.Parse(txtHoleSection.Text) - 100) / i + 1 + 0.15)+ dijid) + "";//对角螺孔数
      }
    }
  }

  /// <summary>
  /// distance = (endSum - 2·edge - 2·bolt - hole) / (holeFactor - 1) · (pairs - 1) + hole + 2·bolt,
  /// then rounded through Dgv.Round with 5. With pairs = 1 the first term drops out, leaving hole +
  /// 2·bolt. float.Parse throws on non-numeric combo text.
  /// </summary>
  private void btnBoltDistance_Click(object sender, EventArgs e)
  {
    float edge = float.Parse(cboEdgeDistance.Text);//边距
    float endSum = float.Parse(cboEndSum.Text);//两端距之和
    float holeDiameter = Dgv.gjzj(cboHoleLevel.Text);
    float boltDiameter;
    float holeFactor = Dgv.gjgs(cboHoleLevel.Text);      //公式规格系数
    boltDiameter = Dgv.gjzj(cboBoltLevel.Text);
    float pairs = float.Parse(cboBoltPairs.Text);//螺栓对数
    float distance = (endSum - edge * 2 - boltDiameter * 2 - holeDiameter) / (holeFactor - 1) * (pairs - 1) + holeDiameter + boltDiameter * 2;
    txtBoltDistance.Text = Dgv.Round(distance, 5) + "";//端距螺栓对距离
  }

  /// <summary>
  /// Needs at least two characters in the name. The text after the first character is the divisor
  /// for the count: name "C20" with value 700 shows "700/35个". A second lookup with the coefficient
  /// from cboConnectCoefficient fills txtSlopeCoef. A non-positive lookup clears the name, which
  /// re-enters txtSteelName_TextChanged with empty text, so nothing more is computed.
  /// </summary>
  private void ComputeSlope()
  {
    if (txtSteelName.TextLength > 1)
    {
      int value = Dgv.GetLae_Lie(cboSteelLevel.Text, cboConcrete.Text, txtSteelName.Text, 0);
      if (value > 0)
      {
        txtSlope.Text = value + "/" + Math.Round(value / float.Parse(txtSteelName.Text.Substring(1))) + "个";  //斜度
        if (cboConnectCoefficient.Text != "")
        {
          int value1 = Dgv.GetLae_Lie(cboSteelLevel.Text, cboConcrete.Text, txtSteelName.Text, (float)Dgv.TextToNum(cboConnectCoefficient.Text, 0));
          txtSlopeCoef.Text = value1 + "/" + Math.Round(value1 / float.Parse(txtSteelName.Text.Substring(1))) + "个";  //斜度
        }
      }
      else
      {
        txtSteelName.Text = "";
        txtSlope.Text = "";
        txtSlopeCoef.Text = "";
      }
    }
  }

  private void SteelLevel_SelectedIndexChanged(object sender, EventArgs e)
  {
    ComputeSlope();   
  }

  private void cboConnectCoefficient_SelectedIndexChanged(object sender, EventArgs e)
  {
    ComputeSlope();
  }

  private void txtSteelName_TextChanged(object sender, EventArgs e)
  {
    // A single typed "1" becomes the character 1 + 64 = 'A'. Setting Text re-enters this handler,
    // where "A" no longer matches, and the caret is then moved to the end.
    if (txtSteelName.TextLength == 1 && Regex.IsMatch(txtSteelName.Text, "1"))
    {
      txtSteelName.Text = ((char)(int.Parse(txtSteelName.Text) + 64)) + "";   //数字转换
      txtSteelName.SelectionStart = txtSteelName.TextLength + 1;
    }
    ComputeSlope();
  }

  /// <summary>
  /// "p" marks a length that btnSplit_Click multiplies by the row's count. 不等长连接 looks up a length
  /// from the current row's file name and the coefficient. 同一根角钢 leaves the field unchanged.
  /// </summary>
  private void cboConnectStyle_SelectedIndexChanged(object sender, EventArgs e)
  {
    if (cboConnectStyle.Text == "正角连接")
      txtConnectLength.Text = "";
    else if (cboConnectStyle.Text == "双角连接")
      txtConnectLength.Text = "p";
    else if (cboConnectStyle.Text == "不等长连接")
    {
      //现在这行的索引
      int p = dgvGJ1.CurrentRow.Index;
      if (dgvGJ1["h_文件名", p].Value != null)
        txtConnectLength.Text = Dgv.GetLae_Lie(cboSteelLevel.Text, cboConcrete.Text, dgvGJ1["h_文件名", p].Value?.ToString()??"", (float)Dgv.TextToNum(cboConnectCoefficient.Text, 0)) + "";   //连接长度
    }
  }

  /// <summary>
  /// Toggles between the two labels; btnSplit_Click passes true to JDJS only for "外拆".
  /// </summary>
  private void lblSplitMode_Click(object sender, EventArgs e)
  {
    if (lblSplitMode.Text == "内总")
      lblSplitMode.Text = "外拆";
    else
      lblSplitMode.Text = "内总";
  }

  /// <summary>
  /// Handles only the current row and then moves the current cell on, so repeated clicks walk the
  /// grid. Each early exit shows why in lblTip or a message box and advances one row.
  /// </summary>
  private void btnSplit_Click(object sender, EventArgs e)
  {
    lblTip.Text = "";   //安全提示
    if (cboMiddleLength.Text.Length < 3)
    {
      MessageBox.Show("为拆分计算长度防止角钢捆包问题，按核实好的计算长度拆分，请先设置所有计算长度", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }
    else
    {
      int maxlen_up = int.Parse(cboMiddleLength.Text);    //理论最大计算长度 
      int rowIndex = dgvGJ1.CurrentRow.Index;
      // Only rows whose sketch cell holds a byte array are split. Any other row is skipped by
      // moving to the next row.
      if (!(dgvGJ1[Form_zh.zh["字段2"], rowIndex].Value is byte[]))
      {
        MoveToNextRow(rowIndex, 1);
        return;
      }
      // 当前角钢的长度.
      string cjd = dgvGJ1["h_文件名", rowIndex].Value?.ToString()??"";
      // Rows whose file name contains "@dj" skip the range maximum and the length check below.
      bool is_dj = Regex.IsMatch(dgvGJ1["h_文件名", rowIndex].Value?.ToString() ?? "", "@dj");
      if (chkReplaceRule.Checked && cjd.Contains("~") && is_dj)
      {

        if (MessageBox.Show("@36=45且@dj规则下，\r\n长度小于45，\r\n则改为和45失真系数最近的长度(%换算后的最小系数)和@36连接规则!!!", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk) == DialogResult.No)
        {
          MoveToNextRow(rowIndex, 1);
          return;
        }

      }
      double cjd1;
      // For a range name without "@dj" the larger end is used: "36~45" gives 45, which is then
      // scaled by Table.setup.Coefficient.
      if (cjd.Contains("~") && !is_dj)
      {
        string[] cjd2 = cjd.Split('~');
        cjd1 = Math.Max(Dgv.TextToNum(cjd2[0], 0), Dgv.TextToNum(cjd2[1], 0));
      }
      else
      {
        cjd1 = Dgv.TextToNum(cjd, 0);
      }
      //长度超系数
      cjd1 = cjd1 * Table.setup.Coefficient;
      //对角计算长度不能小于最大计算长度
      if (!is_dj && cjd1 <= maxlen_up)
      {
        lblTip.Text = "标记名【" + dgvGJ1.Rows[rowIndex].HeaderCell.Value?.ToString() + "】计算长度太短了，该行不能拆分";
        MoveToNextRow(rowIndex, 1);
        return;
      }
      //判断这行拆分件数是否为0
      if (Dgv.TextToInt(dgvGJ1[Form_zh.zh["根数"], rowIndex].Value) < 1)
      {
        lblTip.Text = "标记名【" + dgvGJ1.Rows[rowIndex].HeaderCell.Value?.ToString() + "】件数为空了，该行不能拆分";
        MoveToNextRow(rowIndex, 1);
        return;
      }

      // Decodes the row's sketch bytes into the shape passed to JDJS.
      JTU gd = JTU.ReadData(dgvGJ1[Form_zh.zh["字段2"], rowIndex].Value, 0, 0, 190, 45, 1);

      // Only the first character of the connection style is passed on, and a leading "—" is
      // replaced with "-".
      string bhspl = cboConnectStyle.Text.Substring(0, 1);

      if (bhspl == "—") bhspl = "-";
      int jsl = Dgv.TextToInt(txtConnectLength.Text);
      // A "p" in the connection length means that length times the row's 根数, rounded by
      // Dgv.Round to 5. For example, 2 × 3 = 6, which rounds to 5.
      if (txtConnectLength.Text.Contains("p"))
        jsl = Dgv.Round(jsl * Dgv.TextToInt(dgvGJ1[Form_zh.zh["根数"], rowIndex].Value), 5);
      int zcd = Dgv.TextToInt(cboStartLength.Text);   //总长
      int jsc = Dgv.TextToInt(cboMiddleLength.Text);   //计算长度
      DrawShape.common.Compute compute = new DrawShape.common.Compute();
      // Each returned item is an object[]: index 0 is a JTU, index 1 the text prefixed to the 补棒
      // cell, and index 2 a number used as the new file name. An empty list leaves the row
      // unchanged and moves one row down.
      ArrayList whole_area = compute.JDJS(gd, zcd, jsc, bhspl, jsl, Dgv.TextToInt(dgvGJ1["h_正面角度", rowIndex].Value), Dgv.TextToInt(dgvGJ1["h_反面角度", rowIndex].Value), chkSameAngle.Checked, lblSplitMode.Text == "外拆" ? true : false);

      // A count cell containing DgvGJ.k_sszl selects the branch that inserts one new row per
      // piece. Otherwise the row is overwritten in place with the first piece only.
      bool is_xfwlj = dgvGJ1[Form_zh.zh["根数"], rowIndex].Value.ToString().Contains(DgvGJ.k_sszl);
      int zhx = 1;    //拆分连接构件行数
      if (whole_area.Count > 0)
      {
        // 计算长度大于最大长度。分段
        dgvGJ1.intCurrentRow = rowIndex;
        string bzxx = dgvGJ1[Form_zh.zh["补棒"], rowIndex].Value?.ToString()??"";
        // Removes every "+number+" segment, so "A+12+B" becomes "AB" before it is appended to each
        // piece's text.
        if (bzxx.Length > 0 && bzxx.Contains("+"))
        {
          Regex bzxx_valeu1 = new Regex(@"\+[0-9.]?[0-9.]*\+");
          bzxx = bzxx_valeu1.Replace(bzxx, "");
        }
        if (is_xfwlj)
        {
          // SaveTemp runs before any change so the grid state is stored before rows are inserted.
          dgvGJ1.SaveTemp(0);
          string[] ljcd1 = dgvGJ1["h_文件名", rowIndex].Value.ToString().Split('*');
          string ljcd2 = "";
          // The part after the first '*' of the original file name is kept as a suffix: "45*2"
          // makes each new name end in "+2".
          if (ljcd1.Length > 1) ljcd2 = "+" + ljcd1[1];
          dgvGJ1.Rows.Insert(rowIndex + 1, whole_area.Count);
          dgvGJ1[Form_zh.zh["名称"], rowIndex + 1].Value = dgvGJ1[Form_zh.zh["名称"], rowIndex].Value;
          for (int i = 0; i < whole_area.Count; i++)
          {
            object[] piece = (object[])whole_area[i];
            JTU jtu = piece[0] as JTU;
            int yynumber = int.Parse(piece[2]?.ToString()??"");
            int currpos = rowIndex + (is_xfwlj ? 1 + i : 0);
            dgvGJ1[Form_zh.zh["字段2"], currpos].Value = JTU.WriteData(jtu);
            dgvGJ1[Form_zh.zh["根数"], currpos].Value = dgvGJ1[Form_zh.zh["根数"], rowIndex].Value;
            dgvGJ1[Form_zh.zh["根数"], currpos].Value = dgvGJ1[Form_zh.zh["根数"], rowIndex].Value;
            dgvGJ1["h_文件名", currpos].Value = yynumber + ljcd2;
            dgvGJ1[Form_zh.zh["补棒"], currpos].Value = (piece[1] as string) + "+" + bzxx;
            dgvGJ1.Length_WeightCompute(currpos, 0, true);
          }
          // The source row is kept but zeroed and tinted MistyRose. zhx then moves the cursor past
          // it and all the inserted rows.
          dgvGJ1["Length", rowIndex].Value = 0;
          dgvGJ1["Weight", rowIndex].Value = 0;
          dgvGJ1[Form_zh.zh["字段2"], rowIndex].Value = 0;
          dgvGJ1.Rows[rowIndex].DefaultCellStyle.BackColor = Color.MistyRose;
          zhx = whole_area.Count + 1;  //角码连接构件时下移的行数
        }
        else
        {
          dgvGJ1.SaveTemp(2);
          object[] piece = (object[])whole_area[0];
          JTU jtu = piece[0] as JTU;
          dgvGJ1[Form_zh.zh["字段2"], rowIndex].Value = JTU.WriteData(jtu);
          dgvGJ1[Form_zh.zh["补棒"], rowIndex].Value = (piece[1] as string) + "+" + bzxx;
          dgvGJ1.Length_WeightCompute(rowIndex, 0, true);
          dgvGJ1.Rows[rowIndex].DefaultCellStyle.BackColor = dgvGJ1.BackgroundColor;
        }
      }
      MoveToNextRow(rowIndex, zhx);


      // Scrolls so the processed row is the first one shown, even though the current cell has
      // moved below it.
      dgvGJ1.FirstDisplayedScrollingRowIndex = rowIndex;
    }

  }

  /// <summary>
  /// Clamps the target to the last row, then steps forward past rows whose 根数 cell is hidden.
  /// </summary>
  private void MoveToNextRow(int rowIndex, int smzhi = 1)
  {
    //现在行索引后移
    int ny = Math.Min(rowIndex + smzhi, dgvGJ1.RowCount - 1);
    while (!dgvGJ1[Form_zh.zh["根数"], ny].Visible)
    {
      ny = ny + 1;
    }
    dgvGJ1.CurrentCell = dgvGJ1[Form_zh.zh["根数"], ny];   //当前单元格  
  } 


  private void txtSplitChange_Leave(object sender, EventArgs e)
  {
    if (txtSplitChange.Text.Length < 5)
    {
      MessageBox.Show("拆分修改框必须@开头，中间加上被替换数字等于换算中文规格。例：@36=45", "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
    }
    else
    {
      replaceTable = new System.Collections.Hashtable();//换算中文规格数组
      string d1 = @"@[0-9.]?[0-9.]*";
      Regex r = new Regex(d1 + "=" + d1);
      for (Match c = r.Match(txtSplitChange.Text); c.Success; c = c.NextMatch())
      {
        string[] parts = c.Value.Split('=');
        if (parts.Length > 1)
        {
          replaceTable[parts[0]] = parts[1];
        }
      }
    }
  }

  /// <summary>
  /// 字符规格找距离最近合 并边
  /// </summary>
  private void btnMergeFind_Click(object sender, EventArgs e)
  {
    if (replaceTable == null)
    {
      return;
    }
    while (true)
    {
      lblTip.Text = "";   //安全提示
      //现在这行的索引
      int p = dgvGJ1.CurrentRow.Index;
      string dandui = dgvGJ1["h_文件名", p].Value?.ToString()??"";
      string dandui2 = replaceTable[dandui]?.ToString()??"";
      if (dandui2 == "")
      {
        for (int i = p + 1; i < dgvGJ1.RowCount - 1; i++)
        {
          if ((replaceTable[dgvGJ1["h_文件名", i].Value?.ToString()??""]?.ToString()??"") != "")
          {
            //当前单元格
            dgvGJ1.CurrentCell = dgvGJ1[0, i];
            p = dgvGJ1.CurrentRow.Index;
            dandui = dgvGJ1["h_文件名", p].Value?.ToString()??"";
            dandui2 = replaceTable[dandui]?.ToString()??"";
            break;
          }
        }
        if (dandui2 == "")
        {
          lblTip.Text = "合并边成功!"; //安全提示
          break;
        }
      }
      dgvGJ1.Rows[p].Selected = true;
      dgvGJ1.FirstDisplayedScrollingRowIndex = p;
      //询问用户，确定才进行拆分操作.
      DialogResult answer = MessageBox.Show("标记名【" + dgvGJ1.Rows[p].HeaderCell.Value?.ToString() + "】值得合并吗？",
          "询问", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
      if (answer == DialogResult.Cancel)
      {
        //当前单元格
        dgvGJ1.CurrentCell = dgvGJ1[0, Math.Min(dgvGJ1.RowCount - 2, p + 1)];
        p = dgvGJ1.CurrentRow.Index;
        break;
      }
      //角钢转换
      if (dandui2.Contains("/"))
      {
        string[] parts = dandui2.Split('/');
        dandui = parts[0];
        dandui2 = parts[1];
      }
      dgvGJ1.SaveTemp(0);  //对拆分操作不记录无数据改变
      //保存被拆分那行信息.
      string[] counts = DgvGJ.SplitNumber(dgvGJ1[Form_zh.zh["根数"], p].Value?.ToString() ?? "");
      dgvGJ1.CopyRows();  //复制一行
      dgvGJ1.InsertCopyRows();   //插入复制行
      //替换右键行的角钢文件名.上组显示色
      dgvGJ1["h_文件名", p].Value = dandui;   //替换当前角钢文件名
      dgvGJ1[Form_zh.zh["根数"], p].Value = counts[0];    //计算合并件数
      dgvGJ1.WeightCompute(p, false);
      //替换复制行的角钢文件名.
      dgvGJ1[Form_zh.zh["根数"], p + 1].Value = counts[1];
      dgvGJ1["h_文件名", p + 1].Value = dandui2;   //替换下面行的角钢文件名
      dgvGJ1[Form_zh.zh["补棒"], p + 1].Value = "";
      dgvGJ1.WeightCompute(p + 1, false);
      //当前单元格
      dgvGJ1.CurrentCell = dgvGJ1[0, Math.Min(dgvGJ1.RowCount - 2, p + 2)];
      if (dgvGJ1.CurrentRow.Index >= dgvGJ1.RowCount - 2)
      {
        break;
      }
      dgvGJ1.UpdateIndex();
    }
  }



  /// <summary>
  /// 清理 
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && (components != null))
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// Builds the four tab pages and wires the handlers. The form is fixed at 215 × 328 and set to
  /// TopMost. The default split-change text and the connection-style items are set here, and Load
  /// overrides some of them.
  /// </summary>
  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SimpleCompute));
    this.chkReplaceRule = new System.Windows.Forms.CheckBox();
    this.cboMiddleLength = new System.Windows.Forms.ComboBox();
    this.cboStartLength = new System.Windows.Forms.ComboBox();
    this.chkSameAngle = new System.Windows.Forms.CheckBox();
    this.cboConnectStyle = new System.Windows.Forms.ComboBox();
    this.lblConnect = new System.Windows.Forms.Label();
    this.lblLength = new System.Windows.Forms.Label();
    this.txtConnectLength = new System.Windows.Forms.TextBox();
    this.btnSplit = new System.Windows.Forms.Button();
    this.lblSplitMode = new System.Windows.Forms.Label();
    this.lblMiddleLength = new System.Windows.Forms.Label();
    this.tabMain = new System.Windows.Forms.TabControl();
    this.tabSplit = new System.Windows.Forms.TabPage();
    this.btnMergeFind = new System.Windows.Forms.Button();
    this.txtSplitChange = new System.Windows.Forms.TextBox();
    this.lblTip = new System.Windows.Forms.Label();
    this.tabSlope = new System.Windows.Forms.TabPage();
    this.btnApplyLevel = new System.Windows.Forms.Button();
    this.txtSlopeCoef = new System.Windows.Forms.TextBox();
    this.txtSlope = new System.Windows.Forms.TextBox();
    this.cboSteelLevel = new System.Windows.Forms.ComboBox();
    this.txtSteelName = new System.Windows.Forms.TextBox();
    this.lblSteelLevel = new System.Windows.Forms.Label();
    this.cboConnectCoefficient = new System.Windows.Forms.ComboBox();
    this.lblConcrete = new System.Windows.Forms.Label();
    this.cboConcrete = new System.Windows.Forms.ComboBox();
    this.lblSlopeCoef = new System.Windows.Forms.Label();
    this.lblSteelName = new System.Windows.Forms.Label();
    this.lblConnectCoefficient = new System.Windows.Forms.Label();
    this.lblSlope = new System.Windows.Forms.Label();
    this.tabDiagonalHole = new System.Windows.Forms.TabPage();
    this.lblLegLength = new System.Windows.Forms.Label();
    this.lblDiagonalStyle = new System.Windows.Forms.Label();
    this.cboDiagonalStyle = new System.Windows.Forms.ComboBox();
    this.lblHoleSection = new System.Windows.Forms.Label();
    this.txtHoleCount = new System.Windows.Forms.TextBox();
    this.txtLeftLeg = new System.Windows.Forms.TextBox();
    this.btnHoleCount = new System.Windows.Forms.Button();
    this.txtRightLeg = new System.Windows.Forms.TextBox();
    this.lblBaseLeg = new System.Windows.Forms.Label();
    this.lblRightLeg = new System.Windows.Forms.Label();
    this.txtEndHole = new System.Windows.Forms.TextBox();
    this.lblEndHole = new System.Windows.Forms.Label();
    this.txtLegLength = new System.Windows.Forms.TextBox();
    this.txtBaseLeg = new System.Windows.Forms.TextBox();
    this.lblHoleCount = new System.Windows.Forms.Label();
    this.txtHoleSection = new System.Windows.Forms.TextBox();
    this.lblLeftLeg = new System.Windows.Forms.Label();
    this.tabBolt = new System.Windows.Forms.TabPage();
    this.cboBoltPairs = new System.Windows.Forms.ComboBox();
    this.lblBoltDistance = new System.Windows.Forms.Label();
    this.cboBoltLevel = new System.Windows.Forms.ComboBox();
    this.lblEdgeDistance = new System.Windows.Forms.Label();
    this.cboHoleLevel = new System.Windows.Forms.ComboBox();
    this.txtBoltDistance = new System.Windows.Forms.TextBox();
    this.cboEndSum = new System.Windows.Forms.ComboBox();
    this.cboEdgeDistance = new System.Windows.Forms.ComboBox();
    this.lblBoltPairs = new System.Windows.Forms.Label();
    this.btnBoltDistance = new System.Windows.Forms.Button();
    this.lblEndSum = new System.Windows.Forms.Label();
    this.lblHoleLevel = new System.Windows.Forms.Label();
    this.lblBoltLevel = new System.Windows.Forms.Label();
    this.tabMain.SuspendLayout();
    this.tabSplit.SuspendLayout();
    this.tabSlope.SuspendLayout();
    this.tabDiagonalHole.SuspendLayout();
    this.tabBolt.SuspendLayout();
    this.SuspendLayout();
    // 
    // chkReplaceRule
    // 
    this.chkReplaceRule.AutoSize = true;
    this.chkReplaceRule.Location = new System.Drawing.Point(34, 110);
    this.chkReplaceRule.Name = "chkReplaceRule";
    this.chkReplaceRule.Size = new System.Drawing.Size(72, 16);
    this.chkReplaceRule.TabIndex = 87;
    this.chkReplaceRule.Text = "@36=45";
    this.chkReplaceRule.UseVisualStyleBackColor = true;
    // 
    // cboMiddleLength
    // 
    this.cboMiddleLength.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboMiddleLength.FormattingEnabled = true;
    this.cboMiddleLength.Location = new System.Drawing.Point(84, 84);
    this.cboMiddleLength.Name = "cboMiddleLength";
    this.cboMiddleLength.Size = new System.Drawing.Size(74, 22);
    this.cboMiddleLength.TabIndex = 84;
    // 
    // cboStartLength
    // 
    this.cboStartLength.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboStartLength.FormattingEnabled = true;
    this.cboStartLength.Location = new System.Drawing.Point(84, 59);
    this.cboStartLength.Name = "cboStartLength";
    this.cboStartLength.Size = new System.Drawing.Size(74, 22);
    this.cboStartLength.TabIndex = 83;
    // 
    // chkSameAngle
    // 
    this.chkSameAngle.AutoSize = true;
    this.chkSameAngle.Location = new System.Drawing.Point(107, 110);
    this.chkSameAngle.Name = "chkSameAngle";
    this.chkSameAngle.Size = new System.Drawing.Size(72, 16);
    this.chkSameAngle.TabIndex = 82;
    this.chkSameAngle.Text = "同角度";
    this.chkSameAngle.UseVisualStyleBackColor = true;
    // 
    // cboConnectStyle
    // 
    this.cboConnectStyle.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboConnectStyle.FormattingEnabled = true;
    this.cboConnectStyle.Items.AddRange(new object[] {
            "正角连接",
            "双角连接",
            "不等长连接",
            "同一根角钢"});
    this.cboConnectStyle.Location = new System.Drawing.Point(84, 10);
    this.cboConnectStyle.Name = "cboConnectStyle";
    this.cboConnectStyle.Size = new System.Drawing.Size(74, 22);
    this.cboConnectStyle.TabIndex = 56;
    this.cboConnectStyle.Text = "正角连接";
    this.cboConnectStyle.SelectedIndexChanged += new System.EventHandler(this.cboConnectStyle_SelectedIndexChanged);
    // 
    // lblConnect
    // 
    this.lblConnect.AutoSize = true;
    this.lblConnect.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblConnect.Location = new System.Drawing.Point(36, 13);
    this.lblConnect.Name = "lblConnect";
    this.lblConnect.Size = new System.Drawing.Size(42, 14);
    this.lblConnect.TabIndex = 55;
    this.lblConnect.Text = "连接";
    // 
    // lblLength
    // 
    this.lblLength.AutoSize = true;
    this.lblLength.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblLength.Location = new System.Drawing.Point(36, 37);
    this.lblLength.Name = "lblLength";
    this.lblLength.Size = new System.Drawing.Size(42, 14);
    this.lblLength.TabIndex = 57;
    this.lblLength.Text = "长度";
    // 
    // txtConnectLength
    // 
    this.txtConnectLength.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtConnectLength.Location = new System.Drawing.Point(84, 34);
    this.txtConnectLength.Name = "txtConnectLength";
    this.txtConnectLength.Size = new System.Drawing.Size(74, 23);
    this.txtConnectLength.TabIndex = 58;
    this.txtConnectLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // btnSplit
    // 
    this.btnSplit.BackColor = System.Drawing.SystemColors.ButtonFace;
    this.btnSplit.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.btnSplit.ForeColor = System.Drawing.Color.Blue;
    this.btnSplit.Location = new System.Drawing.Point(58, 136);
    this.btnSplit.Name = "btnSplit";
    this.btnSplit.Size = new System.Drawing.Size(90, 26);
    this.btnSplit.TabIndex = 80;
    this.btnSplit.Text = "角钢拆分";
    this.btnSplit.UseVisualStyleBackColor = false;
    this.btnSplit.Click += new System.EventHandler(this.btnSplit_Click);
    // 
    // lblSplitMode
    // 
    this.lblSplitMode.AutoSize = true;
    this.lblSplitMode.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblSplitMode.ForeColor = System.Drawing.Color.Blue;
    this.lblSplitMode.Location = new System.Drawing.Point(32, 62);
    this.lblSplitMode.Name = "lblSplitMode";
    this.lblSplitMode.Size = new System.Drawing.Size(49, 14);
    this.lblSplitMode.TabIndex = 59;
    this.lblSplitMode.Text = "内总";
    this.lblSplitMode.Click += new System.EventHandler(this.lblSplitMode_Click);
    // 
    // lblMiddleLength
    // 
    this.lblMiddleLength.AutoSize = true;
    this.lblMiddleLength.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblMiddleLength.Location = new System.Drawing.Point(36, 87);
    this.lblMiddleLength.Name = "lblMiddleLength";
    this.lblMiddleLength.Size = new System.Drawing.Size(42, 14);
    this.lblMiddleLength.TabIndex = 61;
    this.lblMiddleLength.Text = "计长";
    // 
    // tabMain
    // 
    this.tabMain.Controls.Add(this.tabSplit);
    this.tabMain.Controls.Add(this.tabSlope);
    this.tabMain.Controls.Add(this.tabDiagonalHole);
    this.tabMain.Controls.Add(this.tabBolt);
    this.tabMain.Location = new System.Drawing.Point(-2, 0);
    this.tabMain.Name = "tabMain";
    this.tabMain.SelectedIndex = 0;
    this.tabMain.Size = new System.Drawing.Size(200, 282);
    this.tabMain.TabIndex = 99;
    // 
    // tabSplit
    // 
    this.tabSplit.BackColor = System.Drawing.SystemColors.Control;
    this.tabSplit.Controls.Add(this.btnMergeFind);
    this.tabSplit.Controls.Add(this.txtSplitChange);
    this.tabSplit.Controls.Add(this.lblTip);
    this.tabSplit.Controls.Add(this.chkReplaceRule);
    this.tabSplit.Controls.Add(this.lblConnect);
    this.tabSplit.Controls.Add(this.cboMiddleLength);
    this.tabSplit.Controls.Add(this.lblMiddleLength);
    this.tabSplit.Controls.Add(this.cboStartLength);
    this.tabSplit.Controls.Add(this.lblSplitMode);
    this.tabSplit.Controls.Add(this.chkSameAngle);
    this.tabSplit.Controls.Add(this.btnSplit);
    this.tabSplit.Controls.Add(this.cboConnectStyle);
    this.tabSplit.Controls.Add(this.txtConnectLength);
    this.tabSplit.Controls.Add(this.lblLength);
    this.tabSplit.Location = new System.Drawing.Point(4, 22);
    this.tabSplit.Name = "tabSplit";
    this.tabSplit.Padding = new System.Windows.Forms.Padding(3);
    this.tabSplit.Size = new System.Drawing.Size(192, 256);
    this.tabSplit.TabIndex = 0;
    this.tabSplit.Text = "角钢拆分";
    // 
    // btnMergeFind
    // 
    this.btnMergeFind.BackColor = System.Drawing.SystemColors.ButtonFace;
    this.btnMergeFind.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.btnMergeFind.ForeColor = System.Drawing.Color.Blue;
    this.btnMergeFind.Location = new System.Drawing.Point(45, 220);
    this.btnMergeFind.Name = "btnMergeFind";
    this.btnMergeFind.Size = new System.Drawing.Size(107, 26);
    this.btnMergeFind.TabIndex = 91;
    this.btnMergeFind.Text = "提示-->拆分查找";
    this.btnMergeFind.UseVisualStyleBackColor = false;
    this.btnMergeFind.Click += new System.EventHandler(this.btnMergeFind_Click);
    // 
    // txtSplitChange
    // 
    this.txtSplitChange.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtSplitChange.Location = new System.Drawing.Point(14, 194);
    this.txtSplitChange.Name = "txtSplitChange";
    this.txtSplitChange.Size = new System.Drawing.Size(173, 23);
    this.txtSplitChange.TabIndex = 90;
    this.txtSplitChange.Text = "@36=45/[-50~75]=[-50~56]";
    this.txtSplitChange.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.txtSplitChange.Leave += new System.EventHandler(this.txtSplitChange_Leave);
    // 
    // lblTip
    // 
    this.lblTip.AutoSize = true;
    this.lblTip.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblTip.ForeColor = System.Drawing.Color.Red;
    this.lblTip.Location = new System.Drawing.Point(33, 166);
    this.lblTip.Name = "lblTip";
    this.lblTip.Size = new System.Drawing.Size(35, 12);
    this.lblTip.TabIndex = 89;
    this.lblTip.Text = "安全...";
    // 
    // tabSlope
    // 
    this.tabSlope.BackColor = System.Drawing.SystemColors.Control;
    this.tabSlope.Controls.Add(this.btnApplyLevel);
    this.tabSlope.Controls.Add(this.txtSlopeCoef);
    this.tabSlope.Controls.Add(this.txtSlope);
    this.tabSlope.Controls.Add(this.cboSteelLevel);
    this.tabSlope.Controls.Add(this.txtSteelName);
    this.tabSlope.Controls.Add(this.lblSteelLevel);
    this.tabSlope.Controls.Add(this.cboConnectCoefficient);
    this.tabSlope.Controls.Add(this.lblConcrete);
    this.tabSlope.Controls.Add(this.cboConcrete);
    this.tabSlope.Controls.Add(this.lblSlopeCoef);
    this.tabSlope.Controls.Add(this.lblSteelName);
    this.tabSlope.Controls.Add(this.lblConnectCoefficient);
    this.tabSlope.Controls.Add(this.lblSlope);
    this.tabSlope.Location = new System.Drawing.Point(4, 22);
    this.tabSlope.Name = "tabSlope";
    this.tabSlope.Padding = new System.Windows.Forms.Padding(3);
    this.tabSlope.Size = new System.Drawing.Size(192, 256);
    this.tabSlope.TabIndex = 1;
    this.tabSlope.Text = "斜度计算";
    // 
    // btnApplyLevel
    // 
    this.btnApplyLevel.BackColor = System.Drawing.SystemColors.ButtonFace;
    this.btnApplyLevel.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.btnApplyLevel.ForeColor = System.Drawing.Color.Blue;
    this.btnApplyLevel.Location = new System.Drawing.Point(53, 228);
    this.btnApplyLevel.Name = "btnApplyLevel";
    this.btnApplyLevel.Size = new System.Drawing.Size(90, 26);
    this.btnApplyLevel.TabIndex = 105;
    this.btnApplyLevel.Text = "加入孔位";
    this.btnApplyLevel.UseVisualStyleBackColor = false;
    this.btnApplyLevel.Visible = false;
    this.btnApplyLevel.Click += new System.EventHandler(this.btnApplyLevel_Click);
    // 
    // txtSlopeCoef
    // 
    this.txtSlopeCoef.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtSlopeCoef.Location = new System.Drawing.Point(90, 196);
    this.txtSlopeCoef.Margin = new System.Windows.Forms.Padding(1);
    this.txtSlopeCoef.Name = "txtSlopeCoef";
    this.txtSlopeCoef.Size = new System.Drawing.Size(76, 23);
    this.txtSlopeCoef.TabIndex = 104;
    this.txtSlopeCoef.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // txtSlope
    // 
    this.txtSlope.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtSlope.Location = new System.Drawing.Point(90, 129);
    this.txtSlope.Margin = new System.Windows.Forms.Padding(1);
    this.txtSlope.Name = "txtSlope";
    this.txtSlope.Size = new System.Drawing.Size(76, 23);
    this.txtSlope.TabIndex = 103;
    this.txtSlope.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // cboSteelLevel
    // 
    this.cboSteelLevel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboSteelLevel.FormattingEnabled = true;
    this.cboSteelLevel.Items.AddRange(new object[] {
            "L35~50",
            "∠56~75",
            "∠90~160",
            "∠180"});
    this.cboSteelLevel.Location = new System.Drawing.Point(90, 64);
    this.cboSteelLevel.Margin = new System.Windows.Forms.Padding(1);
    this.cboSteelLevel.Name = "cboSteelLevel";
    this.cboSteelLevel.Size = new System.Drawing.Size(76, 22);
    this.cboSteelLevel.TabIndex = 93;
    this.cboSteelLevel.SelectedIndexChanged += new System.EventHandler(this.SteelLevel_SelectedIndexChanged);
    // 
    // txtSteelName
    // 
    this.txtSteelName.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
    this.txtSteelName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.txtSteelName.Location = new System.Drawing.Point(90, 30);
    this.txtSteelName.Margin = new System.Windows.Forms.Padding(1);
    this.txtSteelName.Name = "txtSteelName";
    this.txtSteelName.Size = new System.Drawing.Size(76, 24);
    this.txtSteelName.TabIndex = 93;
    this.txtSteelName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.txtSteelName.TextChanged += new System.EventHandler(this.txtSteelName_TextChanged);
    // 
    // lblSteelLevel
    // 
    this.lblSteelLevel.AutoSize = true;
    this.lblSteelLevel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblSteelLevel.Location = new System.Drawing.Point(23, 66);
    this.lblSteelLevel.Name = "lblSteelLevel";
    this.lblSteelLevel.Size = new System.Drawing.Size(63, 14);
    this.lblSteelLevel.TabIndex = 93;
    this.lblSteelLevel.Text = "角钢级别";
    this.lblSteelLevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // cboConnectCoefficient
    // 
    this.cboConnectCoefficient.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboConnectCoefficient.FormattingEnabled = true;
    this.cboConnectCoefficient.Items.AddRange(new object[] {
            "100%",
            "110%",
            "120%"});
    this.cboConnectCoefficient.Location = new System.Drawing.Point(100, 163);
    this.cboConnectCoefficient.Margin = new System.Windows.Forms.Padding(1);
    this.cboConnectCoefficient.Name = "cboConnectCoefficient";
    this.cboConnectCoefficient.Size = new System.Drawing.Size(66, 22);
    this.cboConnectCoefficient.TabIndex = 101;
    this.cboConnectCoefficient.SelectedIndexChanged += new System.EventHandler(this.cboConnectCoefficient_SelectedIndexChanged);
    // 
    // lblConcrete
    // 
    this.lblConcrete.AutoSize = true;
    this.lblConcrete.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblConcrete.Location = new System.Drawing.Point(23, 99);
    this.lblConcrete.Name = "lblConcrete";
    this.lblConcrete.Size = new System.Drawing.Size(63, 14);
    this.lblConcrete.TabIndex = 94;
    this.lblConcrete.Text = "混凝土级别";
    this.lblConcrete.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // cboConcrete
    // 
    this.cboConcrete.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboConcrete.FormattingEnabled = true;
    this.cboConcrete.Items.AddRange(new object[] {
            "C20~25",
            "C30~40",
            "C45~55",
            "C60~65",
            "C70~80",
            "C85~90",
            "C90~95",
            "C100~130",
            "C140～160"});
    this.cboConcrete.Location = new System.Drawing.Point(90, 97);
    this.cboConcrete.Margin = new System.Windows.Forms.Padding(1);
    this.cboConcrete.Name = "cboConcrete";
    this.cboConcrete.Size = new System.Drawing.Size(76, 22);
    this.cboConcrete.TabIndex = 100;
    this.cboConcrete.SelectedIndexChanged += new System.EventHandler(this.SteelLevel_SelectedIndexChanged);
    // 
    // lblSlopeCoef
    // 
    this.lblSlopeCoef.AutoSize = true;
    this.lblSlopeCoef.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblSlopeCoef.Location = new System.Drawing.Point(23, 199);
    this.lblSlopeCoef.Name = "lblSlopeCoef";
    this.lblSlopeCoef.Size = new System.Drawing.Size(63, 14);
    this.lblSlopeCoef.TabIndex = 99;
    this.lblSlopeCoef.Text = "宽孔计算";
    this.lblSlopeCoef.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // lblSteelName
    // 
    this.lblSteelName.AutoSize = true;
    this.lblSteelName.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblSteelName.Location = new System.Drawing.Point(23, 33);
    this.lblSteelName.Name = "lblSteelName";
    this.lblSteelName.Size = new System.Drawing.Size(63, 14);
    this.lblSteelName.TabIndex = 96;
    this.lblSteelName.Text = "角钢名称";
    this.lblSteelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // lblConnectCoefficient
    // 
    this.lblConnectCoefficient.AutoSize = true;
    this.lblConnectCoefficient.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblConnectCoefficient.Location = new System.Drawing.Point(23, 166);
    this.lblConnectCoefficient.Name = "lblConnectCoefficient";
    this.lblConnectCoefficient.Size = new System.Drawing.Size(77, 14);
    this.lblConnectCoefficient.TabIndex = 98;
    this.lblConnectCoefficient.Text = "连接结构系数";
    this.lblConnectCoefficient.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // lblSlope
    // 
    this.lblSlope.AutoSize = true;
    this.lblSlope.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblSlope.Location = new System.Drawing.Point(23, 132);
    this.lblSlope.Name = "lblSlope";
    this.lblSlope.Size = new System.Drawing.Size(63, 14);
    this.lblSlope.TabIndex = 97;
    this.lblSlope.Text = "斜肢尺寸";
    this.lblSlope.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // tabDiagonalHole
    // 
    this.tabDiagonalHole.BackColor = System.Drawing.SystemColors.Control;
    this.tabDiagonalHole.Controls.Add(this.lblLegLength);
    this.tabDiagonalHole.Controls.Add(this.lblDiagonalStyle);
    this.tabDiagonalHole.Controls.Add(this.cboDiagonalStyle);
    this.tabDiagonalHole.Controls.Add(this.lblHoleSection);
    this.tabDiagonalHole.Controls.Add(this.txtHoleCount);
    this.tabDiagonalHole.Controls.Add(this.txtLeftLeg);
    this.tabDiagonalHole.Controls.Add(this.btnHoleCount);
    this.tabDiagonalHole.Controls.Add(this.txtRightLeg);
    this.tabDiagonalHole.Controls.Add(this.lblBaseLeg);
    this.tabDiagonalHole.Controls.Add(this.lblRightLeg);
    this.tabDiagonalHole.Controls.Add(this.txtEndHole);
    this.tabDiagonalHole.Controls.Add(this.lblEndHole);
    this.tabDiagonalHole.Controls.Add(this.txtLegLength);
    this.tabDiagonalHole.Controls.Add(this.txtBaseLeg);
    this.tabDiagonalHole.Controls.Add(this.lblHoleCount);
    this.tabDiagonalHole.Controls.Add(this.txtHoleSection);
    this.tabDiagonalHole.Controls.Add(this.lblLeftLeg);
    this.tabDiagonalHole.Location = new System.Drawing.Point(4, 22);
    this.tabDiagonalHole.Name = "tabDiagonalHole";
    this.tabDiagonalHole.Padding = new System.Windows.Forms.Padding(3);
    this.tabDiagonalHole.Size = new System.Drawing.Size(192, 256);
    this.tabDiagonalHole.TabIndex = 2;
    this.tabDiagonalHole.Text = "对角钢孔";
    // 
    // lblLegLength
    // 
    this.lblLegLength.AutoSize = true;
    this.lblLegLength.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblLegLength.Location = new System.Drawing.Point(39, 42);
    this.lblLegLength.Name = "lblLegLength";
    this.lblLegLength.Size = new System.Drawing.Size(49, 14);
    this.lblLegLength.TabIndex = 65;
    this.lblLegLength.Text = "左肢长";
    // 
    // lblDiagonalStyle
    // 
    this.lblDiagonalStyle.AutoSize = true;
    this.lblDiagonalStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblDiagonalStyle.Location = new System.Drawing.Point(39, 18);
    this.lblDiagonalStyle.Name = "lblDiagonalStyle";
    this.lblDiagonalStyle.Size = new System.Drawing.Size(53, 12);
    this.lblDiagonalStyle.TabIndex = 63;
    this.lblDiagonalStyle.Text = "连接方式";
    // 
    // cboDiagonalStyle
    // 
    this.cboDiagonalStyle.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboDiagonalStyle.FormattingEnabled = true;
    this.cboDiagonalStyle.Items.AddRange(new object[] {
            "正角连接",
            "双角连接",
            "不等长连接"});
    this.cboDiagonalStyle.Location = new System.Drawing.Point(94, 14);
    this.cboDiagonalStyle.Name = "cboDiagonalStyle";
    this.cboDiagonalStyle.Size = new System.Drawing.Size(66, 20);
    this.cboDiagonalStyle.TabIndex = 66;
    this.cboDiagonalStyle.Text = "正角连接";
    this.cboDiagonalStyle.SelectedIndexChanged += new System.EventHandler(this.cboDiagonalStyle_SelectedIndexChanged);
    // 
    // lblHoleSection
    // 
    this.lblHoleSection.AutoSize = true;
    this.lblHoleSection.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblHoleSection.Location = new System.Drawing.Point(39, 141);
    this.lblHoleSection.Name = "lblHoleSection";
    this.lblHoleSection.Size = new System.Drawing.Size(49, 14);
    this.lblHoleSection.TabIndex = 73;
    this.lblHoleSection.Text = "螺孔数";
    // 
    // txtHoleCount
    // 
    this.txtHoleCount.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtHoleCount.Location = new System.Drawing.Point(94, 188);
    this.txtHoleCount.Name = "txtHoleCount";
    this.txtHoleCount.Size = new System.Drawing.Size(66, 21);
    this.txtHoleCount.TabIndex = 79;
    this.txtHoleCount.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // txtLeftLeg
    // 
    this.txtLeftLeg.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtLeftLeg.Location = new System.Drawing.Point(94, 88);
    this.txtLeftLeg.Name = "txtLeftLeg";
    this.txtLeftLeg.Size = new System.Drawing.Size(66, 21);
    this.txtLeftLeg.TabIndex = 72;
    this.txtLeftLeg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // btnHoleCount
    // 
    this.btnHoleCount.BackColor = System.Drawing.SystemColors.ButtonFace;
    this.btnHoleCount.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.btnHoleCount.ForeColor = System.Drawing.Color.Blue;
    this.btnHoleCount.Location = new System.Drawing.Point(56, 217);
    this.btnHoleCount.Name = "btnHoleCount";
    this.btnHoleCount.Size = new System.Drawing.Size(90, 26);
    this.btnHoleCount.TabIndex = 81;
    this.btnHoleCount.Text = "对角孔位";
    this.btnHoleCount.UseVisualStyleBackColor = false;
    this.btnHoleCount.Click += new System.EventHandler(this.btnHoleCount_Click);
    // 
    // txtRightLeg
    // 
    this.txtRightLeg.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtRightLeg.Location = new System.Drawing.Point(94, 114);
    this.txtRightLeg.Name = "txtRightLeg";
    this.txtRightLeg.Size = new System.Drawing.Size(66, 21);
    this.txtRightLeg.TabIndex = 74;
    this.txtRightLeg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // lblBaseLeg
    // 
    this.lblBaseLeg.AutoSize = true;
    this.lblBaseLeg.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblBaseLeg.Location = new System.Drawing.Point(39, 66);
    this.lblBaseLeg.Name = "lblBaseLeg";
    this.lblBaseLeg.Size = new System.Drawing.Size(49, 14);
    this.lblBaseLeg.TabIndex = 67;
    this.lblBaseLeg.Text = "右肢长";
    // 
    // lblRightLeg
    // 
    this.lblRightLeg.AutoSize = true;
    this.lblRightLeg.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblRightLeg.Location = new System.Drawing.Point(39, 116);
    this.lblRightLeg.Name = "lblRightLeg";
    this.lblRightLeg.Size = new System.Drawing.Size(49, 14);
    this.lblRightLeg.TabIndex = 71;
    this.lblRightLeg.Text = "拉力角";
    // 
    // txtEndHole
    // 
    this.txtEndHole.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtEndHole.Location = new System.Drawing.Point(94, 162);
    this.txtEndHole.Name = "txtEndHole";
    this.txtEndHole.Size = new System.Drawing.Size(66, 21);
    this.txtEndHole.TabIndex = 78;
    this.txtEndHole.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // lblEndHole
    // 
    this.lblEndHole.AutoSize = true;
    this.lblEndHole.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblEndHole.Location = new System.Drawing.Point(39, 166);
    this.lblEndHole.Name = "lblEndHole";
    this.lblEndHole.Size = new System.Drawing.Size(49, 14);
    this.lblEndHole.TabIndex = 75;
    this.lblEndHole.Text = "端距孔";
    // 
    // txtLegLength
    // 
    this.txtLegLength.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtLegLength.Location = new System.Drawing.Point(94, 38);
    this.txtLegLength.Name = "txtLegLength";
    this.txtLegLength.Size = new System.Drawing.Size(66, 21);
    this.txtLegLength.TabIndex = 68;
    this.txtLegLength.Text = "100/200";
    this.txtLegLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // txtBaseLeg
    // 
    this.txtBaseLeg.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtBaseLeg.Location = new System.Drawing.Point(94, 63);
    this.txtBaseLeg.Name = "txtBaseLeg";
    this.txtBaseLeg.Size = new System.Drawing.Size(66, 21);
    this.txtBaseLeg.TabIndex = 70;
    this.txtBaseLeg.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    this.txtBaseLeg.TextChanged += new System.EventHandler(this.txtBaseLeg_TextChanged);
    // 
    // lblHoleCount
    // 
    this.lblHoleCount.AutoSize = true;
    this.lblHoleCount.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblHoleCount.Location = new System.Drawing.Point(39, 191);
    this.lblHoleCount.Name = "lblHoleCount";
    this.lblHoleCount.Size = new System.Drawing.Size(49, 14);
    this.lblHoleCount.TabIndex = 77;
    this.lblHoleCount.Text = "对角孔";
    // 
    // txtHoleSection
    // 
    this.txtHoleSection.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtHoleSection.Location = new System.Drawing.Point(94, 138);
    this.txtHoleSection.Name = "txtHoleSection";
    this.txtHoleSection.Size = new System.Drawing.Size(66, 21);
    this.txtHoleSection.TabIndex = 76;
    this.txtHoleSection.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // lblLeftLeg
    // 
    this.lblLeftLeg.AutoSize = true;
    this.lblLeftLeg.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblLeftLeg.Location = new System.Drawing.Point(39, 90);
    this.lblLeftLeg.Name = "lblLeftLeg";
    this.lblLeftLeg.Size = new System.Drawing.Size(49, 14);
    this.lblLeftLeg.TabIndex = 69;
    this.lblLeftLeg.Text = "右肢长";
    // 
    // tabBolt
    // 
    this.tabBolt.BackColor = System.Drawing.SystemColors.Control;
    this.tabBolt.Controls.Add(this.cboBoltPairs);
    this.tabBolt.Controls.Add(this.lblBoltDistance);
    this.tabBolt.Controls.Add(this.cboBoltLevel);
    this.tabBolt.Controls.Add(this.lblEdgeDistance);
    this.tabBolt.Controls.Add(this.cboHoleLevel);
    this.tabBolt.Controls.Add(this.txtBoltDistance);
    this.tabBolt.Controls.Add(this.cboEndSum);
    this.tabBolt.Controls.Add(this.cboEdgeDistance);
    this.tabBolt.Controls.Add(this.lblBoltPairs);
    this.tabBolt.Controls.Add(this.btnBoltDistance);
    this.tabBolt.Controls.Add(this.lblEndSum);
    this.tabBolt.Controls.Add(this.lblHoleLevel);
    this.tabBolt.Controls.Add(this.lblBoltLevel);
    this.tabBolt.Location = new System.Drawing.Point(4, 22);
    this.tabBolt.Name = "tabBolt";
    this.tabBolt.Padding = new System.Windows.Forms.Padding(3);
    this.tabBolt.Size = new System.Drawing.Size(192, 256);
    this.tabBolt.TabIndex = 3;
    this.tabBolt.Text = "对角螺栓";
    // 
    // cboBoltPairs
    // 
    this.cboBoltPairs.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboBoltPairs.FormattingEnabled = true;
    this.cboBoltPairs.Location = new System.Drawing.Point(98, 136);
    this.cboBoltPairs.Margin = new System.Windows.Forms.Padding(1);
    this.cboBoltPairs.Name = "cboBoltPairs";
    this.cboBoltPairs.Size = new System.Drawing.Size(56, 22);
    this.cboBoltPairs.TabIndex = 92;
    // 
    // lblBoltDistance
    // 
    this.lblBoltDistance.AutoSize = true;
    this.lblBoltDistance.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblBoltDistance.Location = new System.Drawing.Point(43, 167);
    this.lblBoltDistance.Name = "lblBoltDistance";
    this.lblBoltDistance.Size = new System.Drawing.Size(49, 14);
    this.lblBoltDistance.TabIndex = 91;
    this.lblBoltDistance.Text = "端距孔";
    this.lblBoltDistance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // cboBoltLevel
    // 
    this.cboBoltLevel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.cboBoltLevel.FormattingEnabled = true;
    this.cboBoltLevel.Location = new System.Drawing.Point(98, 108);
    this.cboBoltLevel.Margin = new System.Windows.Forms.Padding(1);
    this.cboBoltLevel.Name = "cboBoltLevel";
    this.cboBoltLevel.Size = new System.Drawing.Size(56, 23);
    this.cboBoltLevel.TabIndex = 90;
    // 
    // lblEdgeDistance
    // 
    this.lblEdgeDistance.AutoSize = true;
    this.lblEdgeDistance.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblEdgeDistance.Location = new System.Drawing.Point(44, 26);
    this.lblEdgeDistance.Name = "lblEdgeDistance";
    this.lblEdgeDistance.Size = new System.Drawing.Size(49, 14);
    this.lblEdgeDistance.TabIndex = 80;
    this.lblEdgeDistance.Text = "计长";
    this.lblEdgeDistance.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // cboHoleLevel
    // 
    this.cboHoleLevel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
    this.cboHoleLevel.FormattingEnabled = true;
    this.cboHoleLevel.Location = new System.Drawing.Point(98, 80);
    this.cboHoleLevel.Margin = new System.Windows.Forms.Padding(1);
    this.cboHoleLevel.Name = "cboHoleLevel";
    this.cboHoleLevel.Size = new System.Drawing.Size(56, 23);
    this.cboHoleLevel.TabIndex = 89;
    // 
    // txtBoltDistance
    // 
    this.txtBoltDistance.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.txtBoltDistance.Location = new System.Drawing.Point(98, 164);
    this.txtBoltDistance.Margin = new System.Windows.Forms.Padding(1);
    this.txtBoltDistance.Name = "txtBoltDistance";
    this.txtBoltDistance.Size = new System.Drawing.Size(56, 23);
    this.txtBoltDistance.TabIndex = 80;
    this.txtBoltDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
    // 
    // cboEndSum
    // 
    this.cboEndSum.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboEndSum.FormattingEnabled = true;
    this.cboEndSum.Location = new System.Drawing.Point(98, 52);
    this.cboEndSum.Margin = new System.Windows.Forms.Padding(1);
    this.cboEndSum.Name = "cboEndSum";
    this.cboEndSum.Size = new System.Drawing.Size(56, 22);
    this.cboEndSum.TabIndex = 86;
    // 
    // cboEdgeDistance
    // 
    this.cboEdgeDistance.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.cboEdgeDistance.FormattingEnabled = true;
    this.cboEdgeDistance.Location = new System.Drawing.Point(99, 24);
    this.cboEdgeDistance.Margin = new System.Windows.Forms.Padding(1);
    this.cboEdgeDistance.Name = "cboEdgeDistance";
    this.cboEdgeDistance.Size = new System.Drawing.Size(56, 22);
    this.cboEdgeDistance.TabIndex = 80;
    // 
    // lblBoltPairs
    // 
    this.lblBoltPairs.AutoSize = true;
    this.lblBoltPairs.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblBoltPairs.Location = new System.Drawing.Point(45, 138);
    this.lblBoltPairs.Name = "lblBoltPairs";
    this.lblBoltPairs.Size = new System.Drawing.Size(49, 14);
    this.lblBoltPairs.TabIndex = 88;
    this.lblBoltPairs.Text = "角钢孔";
    this.lblBoltPairs.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // btnBoltDistance
    // 
    this.btnBoltDistance.BackColor = System.Drawing.SystemColors.ButtonFace;
    this.btnBoltDistance.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.btnBoltDistance.ForeColor = System.Drawing.Color.Blue;
    this.btnBoltDistance.Location = new System.Drawing.Point(56, 198);
    this.btnBoltDistance.Name = "btnBoltDistance";
    this.btnBoltDistance.Size = new System.Drawing.Size(90, 26);
    this.btnBoltDistance.TabIndex = 85;
    this.btnBoltDistance.Text = "对角孔距";
    this.btnBoltDistance.UseVisualStyleBackColor = false;
    this.btnBoltDistance.Click += new System.EventHandler(this.btnBoltDistance_Click);
    // 
    // lblEndSum
    // 
    this.lblEndSum.AutoSize = true;
    this.lblEndSum.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblEndSum.Location = new System.Drawing.Point(45, 54);
    this.lblEndSum.Name = "lblEndSum";
    this.lblEndSum.Size = new System.Drawing.Size(49, 14);
    this.lblEndSum.TabIndex = 81;
    this.lblEndSum.Text = "计算长";
    this.lblEndSum.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // lblHoleLevel
    // 
    this.lblHoleLevel.AutoSize = true;
    this.lblHoleLevel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblHoleLevel.Location = new System.Drawing.Point(45, 83);
    this.lblHoleLevel.Name = "lblHoleLevel";
    this.lblHoleLevel.Size = new System.Drawing.Size(49, 14);
    this.lblHoleLevel.TabIndex = 82;
    this.lblHoleLevel.Text = "角钢级";
    this.lblHoleLevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // lblBoltLevel
    // 
    this.lblBoltLevel.AutoSize = true;
    this.lblBoltLevel.Font = new System.Drawing.Font("宋体", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
    this.lblBoltLevel.Location = new System.Drawing.Point(45, 111);
    this.lblBoltLevel.Name = "lblBoltLevel";
    this.lblBoltLevel.Size = new System.Drawing.Size(49, 14);
    this.lblBoltLevel.TabIndex = 87;
    this.lblBoltLevel.Text = "螺栓级";
    this.lblBoltLevel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
    // 
    // SimpleCompute
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.ClientSize = new System.Drawing.Size(199, 289);
    this.Controls.Add(this.tabMain);
    this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
    this.MaximizeBox = false;
    this.MaximumSize = new System.Drawing.Size(215, 328);
    this.MinimizeBox = false;
    this.MinimumSize = new System.Drawing.Size(215, 328);
    this.Name = "SimpleCompute";
    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
    this.Text = "碼單";
    this.TopMost = true;
    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.SimpleCompute_FormClosing);
    this.Load += new System.EventHandler(this.SimpleCompute_Load);
    this.tabMain.ResumeLayout(false);
    this.tabSplit.ResumeLayout(false);
    this.tabSplit.PerformLayout();
    this.tabSlope.ResumeLayout(false);
    this.tabSlope.PerformLayout();
    this.tabDiagonalHole.ResumeLayout(false);
    this.tabDiagonalHole.PerformLayout();
    this.tabBolt.ResumeLayout(false);
    this.tabBolt.PerformLayout();
    this.ResumeLayout(false);

  }

  /// <summary>
  /// Stays null until txtSplitChange_Leave first runs with at least 5 characters. Maps "@…" keys to
  /// replacement names and is read only by btnMergeFind_Click.
  /// </summary>
  private Hashtable replaceTable;

  private System.ComponentModel.IContainer components;
  internal ComboBox cboMiddleLength;
  internal ComboBox cboStartLength;
  internal CheckBox chkSameAngle;
  internal ComboBox cboConnectStyle;
  internal Label lblConnect;
  internal Label lblLength;
  internal TextBox txtConnectLength;
  internal Button btnSplit;
  internal Label lblSplitMode;
  internal Label lblMiddleLength;
  internal CheckBox chkReplaceRule;
  private TabControl tabMain;
  private TabPage tabSplit;
  private TabPage tabSlope;
  internal TextBox txtSlopeCoef;
  internal TextBox txtSlope;
  internal TextBox txtSteelName;
  internal ComboBox cboConnectCoefficient;
  internal ComboBox cboConcrete;
  internal Label lblSlopeCoef;
  internal Label lblConnectCoefficient;
  internal Label lblSlope;
  internal Label lblSteelName;
  internal Label lblConcrete;
  internal Label lblSteelLevel;
  internal ComboBox cboSteelLevel;
  private TabPage tabDiagonalHole;
  internal Label lblLegLength;
  internal Label lblDiagonalStyle;
  internal ComboBox cboDiagonalStyle;
  internal TextBox txtHoleCount;
  internal Button btnHoleCount;
  internal Label lblBaseLeg;
  internal TextBox txtEndHole;
  internal TextBox txtLegLength;
  internal Label lblHoleCount;
  internal Label lblLeftLeg;
  internal TextBox txtHoleSection;
  internal TextBox txtBaseLeg;
  internal Label lblEndHole;
  internal Label lblRightLeg;
  internal TextBox txtRightLeg;
  internal TextBox txtLeftLeg;
  internal Label lblHoleSection;
  private TabPage tabBolt;
  internal ComboBox cboBoltPairs;
  internal Label lblBoltDistance;
  internal ComboBox cboBoltLevel;
  internal ComboBox cboHoleLevel;
  internal ComboBox cboEndSum;
  internal Label lblBoltPairs;
  internal Label lblEndSum;
  internal Label lblBoltLevel;
  internal Label lblHoleLevel;
  internal Button btnBoltDistance;
  internal ComboBox cboEdgeDistance;
  internal TextBox txtBoltDistance;
  internal Label lblEdgeDistance;
  internal Label lblTip;
  internal Button btnMergeFind;
  internal TextBox txtSplitChange;
  internal Button btnApplyLevel;
  /// <summary>
  /// Public and never created in InitializeComponent; Load, the split and the merge handlers all
  /// dereference it.
  /// </summary>
  public DgvGJ dgvGJ1;
}
}
