using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace Etable
{
public partial class TableSetupForm : Form
{
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.TabControl tabControl1;
	private System.Windows.Forms.TabPage tabPageGeneral;
	private System.Windows.Forms.TabPage tabPageWeight;
	private System.Windows.Forms.TabPage tabPageOther;
	private DgvTY dgvColumns;
	private DgvTY dgvWeight;
	private System.Windows.Forms.CheckBox checkBox9;
	private System.Windows.Forms.Label label4;
	private System.Windows.Forms.Label label5;
	private System.Windows.Forms.Label label6;
	private System.Windows.Forms.ComboBox cmbLengthUnit;
	private System.Windows.Forms.ComboBox cmbXLCD_Round1;
	private System.Windows.Forms.ComboBox cmbJTCD_Round;
	private System.Windows.Forms.Button btnRecalcAll;
	private System.Windows.Forms.Button btnGJFHExplain;
	private System.Windows.Forms.CheckBox checkBox14;
	private System.Windows.Forms.CheckBox checkBox5;
	private System.Windows.Forms.TextBox txtElongationGroups;
	private System.Windows.Forms.Label label8;
	private System.Windows.Forms.CheckBox checkBox7;
	private System.Windows.Forms.CheckBox checkBox15;
	private System.Windows.Forms.GroupBox groupBox2;
	private System.Windows.Forms.CheckBox checkBox16;
	private System.Windows.Forms.TextBox txtYStep;
	private System.Windows.Forms.CheckBox checkBox17;
	private System.Windows.Forms.CheckBox checkBox18;
	private System.Windows.Forms.Label label9;
	private System.Windows.Forms.TextBox txtDiameters;
	private System.Windows.Forms.Label label3;
	private System.Windows.Forms.CheckBox checkBox6;
	private System.Windows.Forms.CheckBox checkBox8;
	private System.Windows.Forms.GroupBox groupBox1;
	private System.Windows.Forms.Label label12;
	private System.Windows.Forms.CheckBox checkBox19;
	private System.Windows.Forms.TextBox txtTensileParam;
	private System.Windows.Forms.Label label13;
	private System.Windows.Forms.Label label14;
	private System.Windows.Forms.TextBox txtChartMaxX;
	private System.Windows.Forms.TextBox txtLengthLimit;
	private System.Windows.Forms.TextBox txtChartMaxY;
	private System.Windows.Forms.Button btnLae;
	internal System.Windows.Forms.Button btnExit;
	internal System.Windows.Forms.Button btnSave;
	internal System.Windows.Forms.Button btnReset;
	private System.Windows.Forms.Label label10;
	private System.Windows.Forms.Label label11;
	private System.Windows.Forms.TextBox txtGJFH;
	private System.Windows.Forms.CheckBox checkBox4;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.CheckBox checkBox3;
	private System.Windows.Forms.DataGridView dgvElongation;
	private System.Windows.Forms.DataGridViewTextBoxColumn colWqjd;
	private System.Windows.Forms.DataGridViewTextBoxColumn colYsltzz;
	private System.Windows.Forms.CheckBox checkBox13;
	private System.Windows.Forms.Label label1;
	private System.Windows.Forms.ComboBox cmbXLCD_Round2;
	private System.Windows.Forms.CheckBox chkElongationSubtract;
	private System.Windows.Forms.TextBox txtLgtzxs;
	private System.Windows.Forms.Label label7;
	private System.Windows.Forms.CheckBox checkBox12;
	private System.Windows.Forms.CheckBox checkBox2;
	private System.Windows.Forms.CheckBox checkBox1;
	private System.Windows.Forms.CheckBox checkBox11;
	private System.Windows.Forms.CheckBox checkBox10;

	protected override void Dispose( bool disposing )
	{
		if ( disposing && components != null )
		{
			components.Dispose();
		}
		base.Dispose( disposing );
	}

	private void InitializeComponent()
	{
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
		System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle9 = new System.Windows.Forms.DataGridViewCellStyle();
		this.tabControl1 = new System.Windows.Forms.TabControl();
		this.tabPageGeneral = new System.Windows.Forms.TabPage();
		this.checkBox1 = new System.Windows.Forms.CheckBox();
		this.checkBox2 = new System.Windows.Forms.CheckBox();
		this.chkElongationSubtract = new System.Windows.Forms.CheckBox();
		this.label1 = new System.Windows.Forms.Label();
		this.cmbXLCD_Round2 = new System.Windows.Forms.ComboBox();
		this.checkBox3 = new System.Windows.Forms.CheckBox();
		this.label2 = new System.Windows.Forms.Label();
		this.txtGJFH = new System.Windows.Forms.TextBox();
		this.checkBox4 = new System.Windows.Forms.CheckBox();
		this.dgvColumns = new DgvTY();
		this.checkBox5 = new System.Windows.Forms.CheckBox();
		this.checkBox6 = new System.Windows.Forms.CheckBox();
		this.checkBox7 = new System.Windows.Forms.CheckBox();
		this.checkBox8 = new System.Windows.Forms.CheckBox();
		this.label3 = new System.Windows.Forms.Label();
		this.checkBox9 = new System.Windows.Forms.CheckBox();
		this.txtDiameters = new System.Windows.Forms.TextBox();
		this.label4 = new System.Windows.Forms.Label();
		this.label5 = new System.Windows.Forms.Label();
		this.label6 = new System.Windows.Forms.Label();
		this.cmbLengthUnit = new System.Windows.Forms.ComboBox();
		this.cmbXLCD_Round1 = new System.Windows.Forms.ComboBox();
		this.cmbJTCD_Round = new System.Windows.Forms.ComboBox();
		this.tabPageWeight = new System.Windows.Forms.TabPage();
		this.dgvWeight = new DgvTY();
		this.tabPageOther = new System.Windows.Forms.TabPage();
		this.checkBox10 = new System.Windows.Forms.CheckBox();
		this.checkBox11 = new System.Windows.Forms.CheckBox();
		this.checkBox12 = new System.Windows.Forms.CheckBox();
		this.txtLgtzxs = new System.Windows.Forms.TextBox();
		this.label7 = new System.Windows.Forms.Label();
		this.checkBox13 = new System.Windows.Forms.CheckBox();
		this.dgvElongation = new System.Windows.Forms.DataGridView();
		this.colWqjd = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.colYsltzz = new System.Windows.Forms.DataGridViewTextBoxColumn();
		this.btnLae = new System.Windows.Forms.Button();
		this.btnGJFHExplain = new System.Windows.Forms.Button();
		this.checkBox14 = new System.Windows.Forms.CheckBox();
		this.txtElongationGroups = new System.Windows.Forms.TextBox();
		this.label8 = new System.Windows.Forms.Label();
		this.checkBox15 = new System.Windows.Forms.CheckBox();
		this.groupBox2 = new System.Windows.Forms.GroupBox();
		this.checkBox16 = new System.Windows.Forms.CheckBox();
		this.txtYStep = new System.Windows.Forms.TextBox();
		this.checkBox17 = new System.Windows.Forms.CheckBox();
		this.checkBox18 = new System.Windows.Forms.CheckBox();
		this.label9 = new System.Windows.Forms.Label();
		this.groupBox1 = new System.Windows.Forms.GroupBox();
		this.label10 = new System.Windows.Forms.Label();
		this.label11 = new System.Windows.Forms.Label();
		this.label12 = new System.Windows.Forms.Label();
		this.checkBox19 = new System.Windows.Forms.CheckBox();
		this.txtTensileParam = new System.Windows.Forms.TextBox();
		this.label13 = new System.Windows.Forms.Label();
		this.txtChartMaxX = new System.Windows.Forms.TextBox();
		this.label14 = new System.Windows.Forms.Label();
		this.txtLengthLimit = new System.Windows.Forms.TextBox();
		this.txtChartMaxY = new System.Windows.Forms.TextBox();
		this.btnRecalcAll = new System.Windows.Forms.Button();
		this.btnExit = new System.Windows.Forms.Button();
		this.btnSave = new System.Windows.Forms.Button();
		this.btnReset = new System.Windows.Forms.Button();
		this.tabControl1.SuspendLayout();
		this.tabPageGeneral.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).BeginInit();
		this.tabPageWeight.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.dgvWeight)).BeginInit();
		this.tabPageOther.SuspendLayout();
		((System.ComponentModel.ISupportInitialize)(this.dgvElongation)).BeginInit();
		this.groupBox2.SuspendLayout();
		this.groupBox1.SuspendLayout();
		this.SuspendLayout();
		// 
		// tabControl1
		// 
		this.tabControl1.Controls.Add(this.tabPageGeneral);
		this.tabControl1.Controls.Add(this.tabPageWeight);
		this.tabControl1.Controls.Add(this.tabPageOther);
		this.tabControl1.Location = new System.Drawing.Point(12, 12);
		this.tabControl1.Name = "tabControl1";
		this.tabControl1.SelectedIndex = 0;
		this.tabControl1.Size = new System.Drawing.Size(502, 318);
		this.tabControl1.TabIndex = 0;
		// 
		// tabPageGeneral
		// 
		this.tabPageGeneral.BackColor = System.Drawing.SystemColors.Control;
		this.tabPageGeneral.Controls.Add(this.checkBox1);
		this.tabPageGeneral.Controls.Add(this.checkBox2);
		this.tabPageGeneral.Controls.Add(this.chkElongationSubtract);
		this.tabPageGeneral.Controls.Add(this.label1);
		this.tabPageGeneral.Controls.Add(this.cmbXLCD_Round2);
		this.tabPageGeneral.Controls.Add(this.checkBox3);
		this.tabPageGeneral.Controls.Add(this.label2);
		this.tabPageGeneral.Controls.Add(this.txtGJFH);
		this.tabPageGeneral.Controls.Add(this.checkBox4);
		this.tabPageGeneral.Controls.Add(this.dgvColumns);
		this.tabPageGeneral.Controls.Add(this.checkBox5);
		this.tabPageGeneral.Controls.Add(this.checkBox6);
		this.tabPageGeneral.Controls.Add(this.checkBox7);
		this.tabPageGeneral.Controls.Add(this.checkBox8);
		this.tabPageGeneral.Controls.Add(this.label3);
		this.tabPageGeneral.Controls.Add(this.checkBox9);
		this.tabPageGeneral.Controls.Add(this.txtDiameters);
		this.tabPageGeneral.Controls.Add(this.label4);
		this.tabPageGeneral.Controls.Add(this.label5);
		this.tabPageGeneral.Controls.Add(this.label6);
		this.tabPageGeneral.Controls.Add(this.cmbLengthUnit);
		this.tabPageGeneral.Controls.Add(this.cmbXLCD_Round1);
		this.tabPageGeneral.Controls.Add(this.cmbJTCD_Round);
		this.tabPageGeneral.Location = new System.Drawing.Point(4, 22);
		this.tabPageGeneral.Name = "tabPageGeneral";
		this.tabPageGeneral.Text = "常规";
		this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
		this.tabPageGeneral.Size = new System.Drawing.Size(494, 292);
		this.tabPageGeneral.TabIndex = 0;
		// 
		// checkBox1
		// 
		this.checkBox1.AutoSize = true;
		this.checkBox1.Location = new System.Drawing.Point(300, 95);
		this.checkBox1.Name = "checkBox1";
		this.checkBox1.Size = new System.Drawing.Size(108, 16);
		this.checkBox1.TabIndex = 119;
		this.checkBox1.UseVisualStyleBackColor = true;
		// 
		// checkBox2
		// 
		this.checkBox2.AutoSize = true;
		this.checkBox2.Location = new System.Drawing.Point(300, 53);
		this.checkBox2.Name = "checkBox2";
		this.checkBox2.Size = new System.Drawing.Size(108, 16);
		this.checkBox2.TabIndex = 118;
		this.checkBox2.UseVisualStyleBackColor = true;
		// 
		// chkElongationSubtract
		// 
		this.chkElongationSubtract.AutoSize = true;
		this.chkElongationSubtract.Location = new System.Drawing.Point(155, 90);
		this.chkElongationSubtract.Name = "chkElongationSubtract";
		this.chkElongationSubtract.Size = new System.Drawing.Size(96, 16);
		this.chkElongationSubtract.TabIndex = 117;
		this.chkElongationSubtract.UseVisualStyleBackColor = true;
		// 
		// label1
		// 
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(31, 93);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(53, 12);
		this.label1.TabIndex = 115;
		// 
		// cmbXLCD_Round2
		// 
		this.cmbXLCD_Round2.Font = new System.Drawing.Font("微软雅黑", 9F);
		this.cmbXLCD_Round2.FormattingEnabled = true;
		this.cmbXLCD_Round2.Location = new System.Drawing.Point(90, 88);
		this.cmbXLCD_Round2.Name = "cmbXLCD_Round2";
		this.cmbXLCD_Round2.Size = new System.Drawing.Size(45, 23);
		this.cmbXLCD_Round2.TabIndex = 116;
		// 
		// checkBox3
		// 
		this.checkBox3.AutoSize = true;
		this.checkBox3.Location = new System.Drawing.Point(300, 74);
		this.checkBox3.Name = "checkBox3";
		this.checkBox3.Size = new System.Drawing.Size(96, 16);
		this.checkBox3.TabIndex = 114;
		this.checkBox3.UseVisualStyleBackColor = true;
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
		this.label2.Location = new System.Drawing.Point(79, 272);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(377, 12);
		this.label2.TabIndex = 113;
		// 
		// txtGJFH
		// 
		this.txtGJFH.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
		this.txtGJFH.Font = new System.Drawing.Font("微软雅黑", 13.8F);
		this.txtGJFH.Location = new System.Drawing.Point(401, 112);
		this.txtGJFH.Name = "txtGJFH";
		this.txtGJFH.Size = new System.Drawing.Size(78, 29);
		this.txtGJFH.TabIndex = 111;
		this.txtGJFH.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtGJFH.Validating += new System.ComponentModel.CancelEventHandler(this.txtGJFH_Validating);
		// 
		// checkBox4
		// 
		this.checkBox4.AutoSize = true;
		this.checkBox4.Location = new System.Drawing.Point(300, 113);
		this.checkBox4.Margin = new System.Windows.Forms.Padding(2);
		this.checkBox4.Name = "checkBox4";
		this.checkBox4.Size = new System.Drawing.Size(96, 28);
		this.checkBox4.TabIndex = 112;
		this.checkBox4.UseVisualStyleBackColor = true;
		// 
		// dgvColumns
		// 
		this.dgvColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		| System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right)));
		this.dgvColumns.BackgroundColor = System.Drawing.SystemColors.Window;
		dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
		dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
		dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
		dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.dgvColumns.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
		this.dgvColumns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
		dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 10.5F);
		dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
		dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.dgvColumns.DefaultCellStyle = dataGridViewCellStyle2;
		this.dgvColumns.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.dgvColumns.Location = new System.Drawing.Point(6, 151);
		this.dgvColumns.Name = "dgvColumns";
		dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
		dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
		dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
		dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.dgvColumns.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
		this.dgvColumns.RowTemplate.Height = 23;
		this.dgvColumns.Size = new System.Drawing.Size(482, 116);
		this.dgvColumns.TabIndex = 1;
		this.dgvColumns.Validating += new System.ComponentModel.CancelEventHandler(this.dgvColumns_Validating);
		// 
		// checkBox5
		// 
		this.checkBox5.AutoSize = true;
		this.checkBox5.Location = new System.Drawing.Point(300, 32);
		this.checkBox5.Name = "checkBox5";
		this.checkBox5.Size = new System.Drawing.Size(144, 16);
		this.checkBox5.TabIndex = 109;
		this.checkBox5.UseVisualStyleBackColor = true;
		// 
		// checkBox6
		// 
		this.checkBox6.AutoSize = true;
		this.checkBox6.Location = new System.Drawing.Point(155, 65);
		this.checkBox6.Name = "checkBox6";
		this.checkBox6.Size = new System.Drawing.Size(96, 16);
		this.checkBox6.TabIndex = 102;
		this.checkBox6.UseVisualStyleBackColor = true;
		// 
		// checkBox7
		// 
		this.checkBox7.AutoSize = true;
		this.checkBox7.Location = new System.Drawing.Point(300, 11);
		this.checkBox7.Name = "checkBox7";
		this.checkBox7.Size = new System.Drawing.Size(144, 16);
		this.checkBox7.TabIndex = 110;
		this.checkBox7.UseVisualStyleBackColor = true;
		// 
		// checkBox8
		// 
		this.checkBox8.AutoSize = true;
		this.checkBox8.Location = new System.Drawing.Point(155, 40);
		this.checkBox8.Name = "checkBox8";
		this.checkBox8.Size = new System.Drawing.Size(96, 16);
		this.checkBox8.TabIndex = 101;
		this.checkBox8.UseVisualStyleBackColor = true;
		// 
		// label3
		// 
		this.label3.AutoSize = true;
		this.label3.Location = new System.Drawing.Point(37, 120);
		this.label3.Name = "label3";
		this.label3.Size = new System.Drawing.Size(35, 12);
		this.label3.TabIndex = 100;
		// 
		// checkBox9
		// 
		this.checkBox9.AutoSize = true;
		this.checkBox9.Location = new System.Drawing.Point(155, 15);
		this.checkBox9.Name = "checkBox9";
		this.checkBox9.Size = new System.Drawing.Size(96, 16);
		this.checkBox9.TabIndex = 76;
		this.checkBox9.UseVisualStyleBackColor = true;
		// 
		// txtDiameters
		// 
		this.txtDiameters.Font = new System.Drawing.Font("微软雅黑", 9F);
		this.txtDiameters.Location = new System.Drawing.Point(78, 117);
		this.txtDiameters.Name = "txtDiameters";
		this.txtDiameters.Size = new System.Drawing.Size(170, 21);
		this.txtDiameters.TabIndex = 104;
		this.txtDiameters.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtDiameters.Validating += new System.ComponentModel.CancelEventHandler(this.txtDiameters_Validating);
		// 
		// label4
		// 
		this.label4.AutoSize = true;
		this.label4.Location = new System.Drawing.Point(31, 15);
		this.label4.Name = "label4";
		this.label4.Size = new System.Drawing.Size(53, 12);
		this.label4.TabIndex = 70;
		// 
		// label5
		// 
		this.label5.AutoSize = true;
		this.label5.Location = new System.Drawing.Point(31, 67);
		this.label5.Name = "label5";
		this.label5.Size = new System.Drawing.Size(53, 12);
		this.label5.TabIndex = 71;
		// 
		// label6
		// 
		this.label6.AutoSize = true;
		this.label6.Location = new System.Drawing.Point(31, 41);
		this.label6.Name = "label6";
		this.label6.Size = new System.Drawing.Size(53, 12);
		this.label6.TabIndex = 74;
		// 
		// cmbLengthUnit
		// 
		this.cmbLengthUnit.Font = new System.Drawing.Font("微软雅黑", 9F);
		this.cmbLengthUnit.FormattingEnabled = true;
		this.cmbLengthUnit.Location = new System.Drawing.Point(90, 10);
		this.cmbLengthUnit.Name = "cmbLengthUnit";
		this.cmbLengthUnit.Size = new System.Drawing.Size(45, 23);
		this.cmbLengthUnit.TabIndex = 72;
		// 
		// cmbXLCD_Round1
		// 
		this.cmbXLCD_Round1.Font = new System.Drawing.Font("微软雅黑", 9F);
		this.cmbXLCD_Round1.FormattingEnabled = true;
		this.cmbXLCD_Round1.Location = new System.Drawing.Point(90, 62);
		this.cmbXLCD_Round1.Name = "cmbXLCD_Round1";
		this.cmbXLCD_Round1.Size = new System.Drawing.Size(45, 23);
		this.cmbXLCD_Round1.TabIndex = 73;
		// 
		// cmbJTCD_Round
		// 
		this.cmbJTCD_Round.Font = new System.Drawing.Font("微软雅黑", 9F);
		this.cmbJTCD_Round.FormattingEnabled = true;
		this.cmbJTCD_Round.Location = new System.Drawing.Point(90, 36);
		this.cmbJTCD_Round.Name = "cmbJTCD_Round";
		this.cmbJTCD_Round.Size = new System.Drawing.Size(45, 23);
		this.cmbJTCD_Round.TabIndex = 75;
		// 
		// tabPageWeight
		// 
		this.tabPageWeight.Controls.Add(this.dgvWeight);
		this.tabPageWeight.Location = new System.Drawing.Point(4, 22);
		this.tabPageWeight.Name = "tabPageWeight";
		this.tabPageWeight.Text = "重量表";
		this.tabPageWeight.Padding = new System.Windows.Forms.Padding(3);
		this.tabPageWeight.Size = new System.Drawing.Size(494, 292);
		this.tabPageWeight.TabIndex = 1;
		this.tabPageWeight.UseVisualStyleBackColor = true;
		// 
		// dgvWeight
		// 
		this.dgvWeight.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
		| System.Windows.Forms.AnchorStyles.Left) 
		| System.Windows.Forms.AnchorStyles.Right)));
		this.dgvWeight.BackgroundColor = System.Drawing.SystemColors.Window;
		dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
		dataGridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
		dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
		dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.dgvWeight.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
		this.dgvWeight.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
		dataGridViewCellStyle5.Font = new System.Drawing.Font("微软雅黑", 10.5F);
		dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
		dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle5.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.dgvWeight.DefaultCellStyle = dataGridViewCellStyle5;
		this.dgvWeight.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.dgvWeight.Location = new System.Drawing.Point(6, 6);
		this.dgvWeight.Name = "dgvWeight";
		dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
		dataGridViewCellStyle6.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
		dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
		dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.dgvWeight.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
		this.dgvWeight.RowTemplate.Height = 23;
		this.dgvWeight.Size = new System.Drawing.Size(482, 280);
		this.dgvWeight.TabIndex = 2;
		this.dgvWeight.Validating += new System.ComponentModel.CancelEventHandler(this.dgvWeight_Validating);
		// 
		// tabPageOther
		// 
		this.tabPageOther.BackColor = System.Drawing.SystemColors.Control;
		this.tabPageOther.Controls.Add(this.checkBox10);
		this.tabPageOther.Controls.Add(this.checkBox11);
		this.tabPageOther.Controls.Add(this.checkBox12);
		this.tabPageOther.Controls.Add(this.txtLgtzxs);
		this.tabPageOther.Controls.Add(this.label7);
		this.tabPageOther.Controls.Add(this.checkBox13);
		this.tabPageOther.Controls.Add(this.dgvElongation);
		this.tabPageOther.Controls.Add(this.btnLae);
		this.tabPageOther.Controls.Add(this.btnGJFHExplain);
		this.tabPageOther.Controls.Add(this.checkBox14);
		this.tabPageOther.Controls.Add(this.txtElongationGroups);
		this.tabPageOther.Controls.Add(this.label8);
		this.tabPageOther.Controls.Add(this.checkBox15);
		this.tabPageOther.Controls.Add(this.groupBox2);
		this.tabPageOther.Controls.Add(this.groupBox1);
		this.tabPageOther.Location = new System.Drawing.Point(4, 22);
		this.tabPageOther.Name = "tabPageOther";
		this.tabPageOther.Text = "其他";
		this.tabPageOther.Padding = new System.Windows.Forms.Padding(3);
		this.tabPageOther.Size = new System.Drawing.Size(494, 292);
		this.tabPageOther.TabIndex = 2;
		// 
		// checkBox10
		// 
		this.checkBox10.AutoSize = true;
		this.checkBox10.Location = new System.Drawing.Point(354, 199);
		this.checkBox10.Name = "checkBox10";
		this.checkBox10.Size = new System.Drawing.Size(96, 16);
		this.checkBox10.TabIndex = 123;
		this.checkBox10.UseVisualStyleBackColor = true;
		// 
		// checkBox11
		// 
		this.checkBox11.AutoSize = true;
		this.checkBox11.Location = new System.Drawing.Point(354, 172);
		this.checkBox11.Name = "checkBox11";
		this.checkBox11.Size = new System.Drawing.Size(84, 16);
		this.checkBox11.TabIndex = 120;
		this.checkBox11.UseVisualStyleBackColor = true;
		// 
		// checkBox12
		// 
		this.checkBox12.AutoSize = true;
		this.checkBox12.Location = new System.Drawing.Point(149, 253);
		this.checkBox12.Margin = new System.Windows.Forms.Padding(2);
		this.checkBox12.Name = "checkBox12";
		this.checkBox12.Size = new System.Drawing.Size(144, 16);
		this.checkBox12.TabIndex = 122;
		this.checkBox12.UseVisualStyleBackColor = true;
		// 
		// txtLgtzxs
		// 
		this.txtLgtzxs.Location = new System.Drawing.Point(91, 213);
		this.txtLgtzxs.Name = "txtLgtzxs";
		this.txtLgtzxs.Size = new System.Drawing.Size(33, 21);
		this.txtLgtzxs.TabIndex = 121;
		this.txtLgtzxs.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		// 
		// label7
		// 
		this.label7.AutoSize = true;
		this.label7.Location = new System.Drawing.Point(12, 218);
		this.label7.Name = "label7";
		this.label7.Size = new System.Drawing.Size(77, 12);
		this.label7.TabIndex = 120;
		// 
		// checkBox13
		// 
		this.checkBox13.AutoSize = true;
		this.checkBox13.Location = new System.Drawing.Point(149, 226);
		this.checkBox13.Margin = new System.Windows.Forms.Padding(2);
		this.checkBox13.Name = "checkBox13";
		this.checkBox13.Size = new System.Drawing.Size(144, 16);
		this.checkBox13.TabIndex = 119;
		this.checkBox13.UseVisualStyleBackColor = true;
		// 
		// dgvElongation
		// 
		this.dgvElongation.BackgroundColor = System.Drawing.SystemColors.Window;
		dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
		dataGridViewCellStyle7.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
		dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
		dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
		dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
		dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
		this.dgvElongation.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
		this.dgvElongation.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
		this.dgvElongation.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
		this.colWqjd,
		this.colYsltzz});
		this.dgvElongation.Location = new System.Drawing.Point(14, 13);
		this.dgvElongation.Name = "dgvElongation";
		this.dgvElongation.RowHeadersVisible = false;
		this.dgvElongation.RowTemplate.Height = 23;
		this.dgvElongation.Size = new System.Drawing.Size(110, 195);
		this.dgvElongation.TabIndex = 118;
		this.dgvElongation.Validating += new System.ComponentModel.CancelEventHandler(this.dgvElongation_Validating);
		// 
		// colWqjd
		// 
		dataGridViewCellStyle8.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		this.colWqjd.DefaultCellStyle = dataGridViewCellStyle8;
		this.colWqjd.Name = "colWqjd";
		this.colWqjd.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
		this.colWqjd.Width = 50;
		// 
		// colYsltzz
		// 
		dataGridViewCellStyle9.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
		this.colYsltzz.DefaultCellStyle = dataGridViewCellStyle9;
		this.colYsltzz.Name = "colYsltzz";
		this.colYsltzz.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
		this.colYsltzz.Width = 50;
		// 
		// btnLae
		// 
		this.btnLae.BackColor = System.Drawing.SystemColors.ButtonFace;
		this.btnLae.Location = new System.Drawing.Point(351, 250);
		this.btnLae.Name = "btnLae";
		this.btnLae.Text = "锚固搭接";
		this.btnLae.Size = new System.Drawing.Size(100, 28);
		this.btnLae.TabIndex = 116;
		this.btnLae.UseVisualStyleBackColor = false;
		this.btnLae.Click += new System.EventHandler(this.btnLae_Click);
		// 
		// btnGJFHExplain
		// 
		this.btnGJFHExplain.BackColor = System.Drawing.SystemColors.ButtonFace;
		this.btnGJFHExplain.Location = new System.Drawing.Point(351, 221);
		this.btnGJFHExplain.Margin = new System.Windows.Forms.Padding(2);
		this.btnGJFHExplain.Name = "btnGJFHExplain";
		this.btnGJFHExplain.Text = "钢筋规范说明";
		this.btnGJFHExplain.Size = new System.Drawing.Size(100, 28);
		this.btnGJFHExplain.TabIndex = 114;
		this.btnGJFHExplain.UseVisualStyleBackColor = false;
		this.btnGJFHExplain.Click += new System.EventHandler(this.btnGJFHExplain_Click);
		// 
		// checkBox14
		// 
		this.checkBox14.AutoSize = true;
		this.checkBox14.Location = new System.Drawing.Point(149, 199);
		this.checkBox14.Margin = new System.Windows.Forms.Padding(2);
		this.checkBox14.Name = "checkBox14";
		this.checkBox14.Size = new System.Drawing.Size(150, 16);
		this.checkBox14.TabIndex = 111;
		this.checkBox14.UseVisualStyleBackColor = true;
		// 
		// txtElongationGroups
		// 
		this.txtElongationGroups.Location = new System.Drawing.Point(14, 257);
		this.txtElongationGroups.Name = "txtElongationGroups";
		this.txtElongationGroups.Size = new System.Drawing.Size(110, 21);
		this.txtElongationGroups.TabIndex = 113;
		this.txtElongationGroups.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtElongationGroups.Validating += new System.ComponentModel.CancelEventHandler(this.txtElongationGroups_Validating);
		// 
		// label8
		// 
		this.label8.AutoSize = true;
		this.label8.Location = new System.Drawing.Point(12, 241);
		this.label8.Name = "label8";
		this.label8.Size = new System.Drawing.Size(101, 12);
		this.label8.TabIndex = 112;
		// 
		// checkBox15
		// 
		this.checkBox15.AutoSize = true;
		this.checkBox15.Location = new System.Drawing.Point(149, 172);
		this.checkBox15.Name = "checkBox15";
		this.checkBox15.Size = new System.Drawing.Size(156, 16);
		this.checkBox15.TabIndex = 107;
		this.checkBox15.UseVisualStyleBackColor = true;
		// 
		// groupBox2
		// 
		this.groupBox2.Controls.Add(this.checkBox16);
		this.groupBox2.Controls.Add(this.txtYStep);
		this.groupBox2.Controls.Add(this.checkBox17);
		this.groupBox2.Controls.Add(this.checkBox18);
		this.groupBox2.Controls.Add(this.label9);
		this.groupBox2.Location = new System.Drawing.Point(326, 16);
		this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
		this.groupBox2.Name = "groupBox2";
		this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
		this.groupBox2.Size = new System.Drawing.Size(153, 142);
		this.groupBox2.TabIndex = 106;
		this.groupBox2.TabStop = false;
		// 
		// checkBox16
		// 
		this.checkBox16.AutoSize = true;
		this.checkBox16.Location = new System.Drawing.Point(16, 53);
		this.checkBox16.Margin = new System.Windows.Forms.Padding(2);
		this.checkBox16.Name = "checkBox16";
		this.checkBox16.Size = new System.Drawing.Size(96, 16);
		this.checkBox16.TabIndex = 102;
		this.checkBox16.UseVisualStyleBackColor = true;
		// 
		// txtYStep
		// 
		this.txtYStep.Location = new System.Drawing.Point(95, 107);
		this.txtYStep.Name = "txtYStep";
		this.txtYStep.Size = new System.Drawing.Size(36, 21);
		this.txtYStep.TabIndex = 102;
		this.txtYStep.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtYStep.Validating += new System.ComponentModel.CancelEventHandler(this.txtYStep_Validating);
		// 
		// checkBox17
		// 
		this.checkBox17.AutoSize = true;
		this.checkBox17.Location = new System.Drawing.Point(17, 27);
		this.checkBox17.Margin = new System.Windows.Forms.Padding(2);
		this.checkBox17.Name = "checkBox17";
		this.checkBox17.Size = new System.Drawing.Size(120, 16);
		this.checkBox17.TabIndex = 1;
		this.checkBox17.UseVisualStyleBackColor = true;
		// 
		// checkBox18
		// 
		this.checkBox18.AutoSize = true;
		this.checkBox18.Location = new System.Drawing.Point(16, 81);
		this.checkBox18.Margin = new System.Windows.Forms.Padding(2);
		this.checkBox18.Name = "checkBox18";
		this.checkBox18.Size = new System.Drawing.Size(96, 16);
		this.checkBox18.TabIndex = 99;
		this.checkBox18.UseVisualStyleBackColor = true;
		// 
		// label9
		// 
		this.label9.AutoSize = true;
		this.label9.Location = new System.Drawing.Point(15, 110);
		this.label9.Name = "label9";
		this.label9.Size = new System.Drawing.Size(77, 12);
		this.label9.TabIndex = 79;
		// 
		// groupBox1
		// 
		this.groupBox1.Controls.Add(this.label10);
		this.groupBox1.Controls.Add(this.label11);
		this.groupBox1.Controls.Add(this.label12);
		this.groupBox1.Controls.Add(this.checkBox19);
		this.groupBox1.Controls.Add(this.txtTensileParam);
		this.groupBox1.Controls.Add(this.label13);
		this.groupBox1.Controls.Add(this.txtChartMaxX);
		this.groupBox1.Controls.Add(this.label14);
		this.groupBox1.Controls.Add(this.txtLengthLimit);
		this.groupBox1.Controls.Add(this.txtChartMaxY);
		this.groupBox1.Location = new System.Drawing.Point(138, 15);
		this.groupBox1.Name = "groupBox1";
		this.groupBox1.Size = new System.Drawing.Size(169, 143);
		this.groupBox1.TabIndex = 95;
		this.groupBox1.TabStop = false;
		// 
		// label10
		// 
		this.label10.AutoSize = true;
		this.label10.Location = new System.Drawing.Point(9, 111);
		this.label10.Name = "label10";
		this.label10.Size = new System.Drawing.Size(89, 12);
		this.label10.TabIndex = 76;
		// 
		// label11
		// 
		this.label11.AutoSize = true;
		this.label11.Font = new System.Drawing.Font("微软雅黑", 10.5F);
		this.label11.Location = new System.Drawing.Point(18, 41);
		this.label11.Name = "label11";
		this.label11.Size = new System.Drawing.Size(21, 42);
		this.label11.TabIndex = 75;
		// 
		// label12
		// 
		this.label12.AutoSize = true;
		this.label12.Location = new System.Drawing.Point(45, 54);
		this.label12.Name = "label12";
		this.label12.Size = new System.Drawing.Size(53, 12);
		this.label12.TabIndex = 72;
		// 
		// checkBox19
		// 
		this.checkBox19.AutoSize = true;
		this.checkBox19.Location = new System.Drawing.Point(24, 1);
		this.checkBox19.Name = "checkBox19";
		this.checkBox19.Size = new System.Drawing.Size(108, 16);
		this.checkBox19.TabIndex = 58;
		this.checkBox19.UseVisualStyleBackColor = true;
		// 
		// txtTensileParam
		// 
		this.txtTensileParam.Location = new System.Drawing.Point(104, 25);
		this.txtTensileParam.Name = "txtTensileParam";
		this.txtTensileParam.Size = new System.Drawing.Size(45, 21);
		this.txtTensileParam.TabIndex = 66;
		this.txtTensileParam.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtTensileParam.Validating += new System.ComponentModel.CancelEventHandler(this.txtTensileParam_Validating);
		// 
		// label13
		// 
		this.label13.AutoSize = true;
		this.label13.Location = new System.Drawing.Point(45, 81);
		this.label13.Name = "label13";
		this.label13.Size = new System.Drawing.Size(53, 12);
		this.label13.TabIndex = 73;
		// 
		// txtChartMaxX
		// 
		this.txtChartMaxX.Location = new System.Drawing.Point(104, 51);
		this.txtChartMaxX.Name = "txtChartMaxX";
		this.txtChartMaxX.Size = new System.Drawing.Size(45, 21);
		this.txtChartMaxX.TabIndex = 68;
		this.txtChartMaxX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtChartMaxX.Validating += new System.ComponentModel.CancelEventHandler(this.txtChartMaxX_Validating);
		// 
		// label14
		// 
		this.label14.AutoSize = true;
		this.label14.Location = new System.Drawing.Point(45, 28);
		this.label14.Name = "label14";
		this.label14.Size = new System.Drawing.Size(53, 12);
		this.label14.TabIndex = 65;
		// 
		// txtLengthLimit
		// 
		this.txtLengthLimit.Location = new System.Drawing.Point(104, 106);
		this.txtLengthLimit.Name = "txtLengthLimit";
		this.txtLengthLimit.Size = new System.Drawing.Size(45, 21);
		this.txtLengthLimit.TabIndex = 70;
		this.txtLengthLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtLengthLimit.Validating += new System.ComponentModel.CancelEventHandler(this.txtLengthLimit_Validating);
		// 
		// txtChartMaxY
		// 
		this.txtChartMaxY.Location = new System.Drawing.Point(104, 78);
		this.txtChartMaxY.Name = "txtChartMaxY";
		this.txtChartMaxY.Size = new System.Drawing.Size(45, 21);
		this.txtChartMaxY.TabIndex = 69;
		this.txtChartMaxY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
		this.txtChartMaxY.Validating += new System.ComponentModel.CancelEventHandler(this.txtChartMaxY_Validating);
		// 
		// btnRecalcAll
		// 
		this.btnRecalcAll.BackColor = System.Drawing.SystemColors.ButtonFace;
		this.btnRecalcAll.Font = new System.Drawing.Font("微软雅黑", 10.5F);
		this.btnRecalcAll.ForeColor = System.Drawing.Color.Blue;
		this.btnRecalcAll.Location = new System.Drawing.Point(169, 341);
		this.btnRecalcAll.Name = "btnRecalcAll";
		this.btnRecalcAll.Text = "全部重算";
		this.btnRecalcAll.Size = new System.Drawing.Size(85, 28);
		this.btnRecalcAll.TabIndex = 115;
		this.btnRecalcAll.UseVisualStyleBackColor = false;
		this.btnRecalcAll.Click += new System.EventHandler(this.btnRecalcAll_Click);
		// 
		// btnExit
		// 
		this.btnExit.BackColor = System.Drawing.SystemColors.ButtonFace;
		this.btnExit.Font = new System.Drawing.Font("微软雅黑", 10.5F);
		this.btnExit.ForeColor = System.Drawing.Color.Blue;
		this.btnExit.Location = new System.Drawing.Point(375, 341);
		this.btnExit.Name = "btnExit";
		this.btnExit.Text = "退出";
		this.btnExit.Size = new System.Drawing.Size(85, 28);
		this.btnExit.TabIndex = 115;
		this.btnExit.UseVisualStyleBackColor = false;
		this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
		// 
		// btnSave
		// 
		this.btnSave.BackColor = System.Drawing.SystemColors.ButtonFace;
		this.btnSave.Font = new System.Drawing.Font("微软雅黑", 10.5F);
		this.btnSave.ForeColor = System.Drawing.Color.Blue;
		this.btnSave.Location = new System.Drawing.Point(272, 341);
		this.btnSave.Name = "btnSave";
		this.btnSave.Text = "保存";
		this.btnSave.Size = new System.Drawing.Size(85, 28);
		this.btnSave.TabIndex = 114;
		this.btnSave.UseVisualStyleBackColor = false;
		this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
		// 
		// btnReset
		// 
		this.btnReset.BackColor = System.Drawing.SystemColors.ButtonFace;
		this.btnReset.Font = new System.Drawing.Font("微软雅黑", 10.5F);
		this.btnReset.ForeColor = System.Drawing.Color.Blue;
		this.btnReset.Location = new System.Drawing.Point(66, 341);
		this.btnReset.Name = "btnReset";
		this.btnReset.Text = "恢复默认";
		this.btnReset.Size = new System.Drawing.Size(85, 28);
		this.btnReset.TabIndex = 113;
		this.btnReset.UseVisualStyleBackColor = false;
		this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
		// 
		// TableSetupForm
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.ClientSize = new System.Drawing.Size(532, 385);
		this.Controls.Add(this.btnExit);
		this.Controls.Add(this.btnRecalcAll);
		this.Controls.Add(this.btnSave);
		this.Controls.Add(this.btnReset);
		this.Controls.Add(this.tabControl1);
		this.MaximizeBox = false;
		this.MaximumSize = new System.Drawing.Size(548, 424);
		this.MinimizeBox = false;
		this.MinimumSize = new System.Drawing.Size(548, 424);
		this.Name = "TableSetupForm";
		this.Text = "表格设置";
		this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
		this.TopMost = true;
		this.Load += new System.EventHandler(this.TabSetupForm_Load);
		this.tabControl1.ResumeLayout(false);
		this.tabPageGeneral.ResumeLayout(false);
		this.tabPageGeneral.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).EndInit();
		this.tabPageWeight.ResumeLayout(false);
		((System.ComponentModel.ISupportInitialize)(this.dgvWeight)).EndInit();
		this.tabPageOther.ResumeLayout(false);
		this.tabPageOther.PerformLayout();
		((System.ComponentModel.ISupportInitialize)(this.dgvElongation)).EndInit();
		this.groupBox2.ResumeLayout(false);
		this.groupBox2.PerformLayout();
		this.groupBox1.ResumeLayout(false);
		this.groupBox1.PerformLayout();
		this.ResumeLayout(false);
	}
}
}
