/*
 *	FrmMain.cs
 *	メインウィンドウ
 */

using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using System.Net;
using System.Xml.Serialization;

using SSTPLib;

namespace BottleTool
{
    /// <summary>
    /// Main window that hosts several text generators on tabs: counter, ぱたぱた, がこん, むんく and the
    /// box-drawing moai codes. Each Go button reads its input box and writes the generated script
    /// or text into a result box, and the FINE buttons send the current tab's result box to another
    /// running application. Settings are loaded from btoption.xml in FrmMain_Load and written back
    /// in FrmMain_Closed.
    /// </summary>
    public class FrmMain : System.Windows.Forms.Form
	{
		/// <summary>
		/// Target window for setSarsText; it starts as IntPtr.Zero and is not assigned anywhere in
		/// this class.
		/// </summary>
		IntPtr sarshandle = IntPtr.Zero;
		/// <summary>
		/// Win32 message numbers: 74 is WM_COPYDATA (0x4A) and 2 is WM_DESTROY.
		/// </summary>
		const int WM_COPYDATA = 74;
		const int WM_DESTROY  = 2;
	
		/// <summary>
		/// The COPYDATASTRUCT is passed by reference, so Windows receives a pointer to it as
		/// lParam; the call blocks until the receiving window has handled the message.
		/// </summary>
		[DllImport("user32", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
			private static extern int SendMessage(IntPtr hwnd, int wMsg, int wParam,ref COPYDATASTRUCT lParam);
		/// <summary>
		/// Keeps the Win32 COPYDATASTRUCT field order (pointer-sized value, 32-bit size, pointer),
		/// which the default sequential struct layout preserves for marshalling.
		/// </summary>
		private struct COPYDATASTRUCT
		{			
			public IntPtr dwData;			// Specifies data to be passed
			public int    cbData;			// Specifies the data size in bytes
			public IntPtr lpData;			// The data to be passed
		}

		/// <summary>
		/// Settings persisted with XmlSerializer. CounterText is stored with "///" in place of each
		/// line break, and the numeric fields must lie inside the ranges of their NumericUpDown
		/// controls when they are restored.
		/// </summary>
		public struct Option
		{
			public string CounterText;
			public int MunchPower;
			public int PataWait;
			public bool PataQuick;
			public int GakonPower;
			public string SelectedTab;
		}
		/// <summary>
		/// Holds the loaded values until FrmMain_Closed overwrites every field from the controls.
		/// </summary>
		public Option option;

		/// <summary>
		/// hira and boin are parallel: the character at each index of boin is the vowel kana of the
		/// character at the same index of hira, e.g. index 5 'か' pairs with 'あ'.
		/// </summary>
		const string hira  = "あいうえおかきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわをんがぎぐげござじずぜぞだぢづでどばびぶべぼ";
		const string boin  = "あいうえおあいうえおあいうえおあいうえおあいうえおあいうえおあいうえおあうおあいうえおあおうあいうえおあいうえおあいうえおあいうえお";
		/// <summary>
		/// boin1 and boin2 share indices (0 = あ … 4 = お), so one vowel number picks either the
		/// full-size or the small kana.
		/// </summary>
		const string boin1 = "あいうえお";
		const string boin2 = "ぁぃぅぇぉ";

		/// <summary>
		/// Sixteen symbols, one per 4-bit value; the array index is the nibble used by the v1 moai
		/// code.
		/// </summary>
		static string[] oldmoai = {"━", "┃", "┏", "┓", "┛", "┗", "┣", "┳", "┫", "┻", "╋", "─", "┌", "┘", "├", "│"};
		/// <summary>
		/// Eight symbols, one per 3-bit value (index 0–7), used by the v2 moai code.
		/// </summary>
		const string moai  = "━┓┏┛┗┳┻╋";

		#region バイトタイプタビ文字列
		/* バイトタイプタビ文字列 */
		const string ch2hira3 = "がぎぐげござじずぜぞだぢづでどばびぶべぼぱぴぷぺぽ";
		/// <summary>
		/// Each kana in ch2hira3 maps to the three-symbol group starting at index*3 here. The same
		/// pattern holds for ch2hira2/ch2moai2 with two-symbol groups and for ch2hira1/ch2moai1
		/// with single symbols.
		/// </summary>
		const string ch2moai3 = "━┫゛┃┫゛┏┫゛┓┫゛┛┫゛━┳゛┃┳゛┏┳゛┓┳゛┛┳゛━┻゛┃┻゛┏┻゛┓┻゛┛┻゛━┠゛┃┠゛┏┠゛┓┠゛┛┠゛━┠゜┃┠゜┏┠゜┓┠゜┛┠゜";
		const string ch2hira2 = "かきくけこさしすせそたちつてとなにぬねのはひふへほまみむめもやゆよらりるれろわをんゃゅょっゎ";
		const string ch2moai2 = "━┫┃┫┏┫┓┫┛┫━┳┃┳┏┳┓┳┛┳━┻┃┻┏┻┓┻┛┻━╋┃╋┏╋┓╋┛╋━┠┃┠┏┠┓┠┛┠━┯┃┯┏┯┓┯┛┯━┷┏┷┛┷━┿┃┿┏┿┓┿┛┿━┝┛┝┸┥━┸┏┸┛┸┏┸━┝";
		const string ch2hira1 = "あいうえおぁぃぅぇぉ";
		const string ch2moai1 = "━┃┏┓┛─│┌┐┘";
		#endregion

		/* カウンタ用メンバ列 */
		FineFMO finefmo;
		/// <summary>
		/// Target counts parsed from txtCountSetting by initCounterOption; null until that method
		/// first runs.
		/// </summary>
		ArrayList counternums;

        private System.Windows.Forms.TabControl tabMain;
		private System.Windows.Forms.TabPage tpCounter;
		private System.Windows.Forms.Button btnCountGo;
		private System.Windows.Forms.TextBox txtCountSetting;
		private System.Windows.Forms.DateTimePicker dTPCount;
		private System.Windows.Forms.TextBox txtCountResult;
        private Label lblCount;
		private System.Windows.Forms.TabPage tpAbout;
		private System.Windows.Forms.Label lblAboutTitle;
		private System.Windows.Forms.Label lblAbout;
		private System.Windows.Forms.Button btnMunchGo;
		private System.Windows.Forms.NumericUpDown numMunch;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TabPage tpMunch;
		private System.Windows.Forms.TabPage tpPata;
		private System.Windows.Forms.RichTextBox txtPataH;
		private System.Windows.Forms.RichTextBox txtPataU;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown numPataWait;
		private System.Windows.Forms.CheckBox chkPataQuick;
		private System.Windows.Forms.Button btnPataColor;
		private System.Windows.Forms.Button btnPataGo;
		private System.Windows.Forms.TextBox txtPataResult;
		private System.Windows.Forms.TextBox txtMunchBefore;
		private System.Windows.Forms.TextBox txtMunchAfter;
		private System.Windows.Forms.TabPage tpGakon;
		private System.Windows.Forms.TextBox txtGakonBefore;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown numGakonPower;
		private System.Windows.Forms.Button btnGakonGo;
		private System.Windows.Forms.TextBox txtGakonAfter;
        private TabPage tpMoai;
        private Button btnMoaiMJ;
        private Button btnMoaiJM;
        private TextBox txtMoaiJapanese;
        private TextBox txtMoaiMoai;
        private ComboBox cboMoaiMode;
        private Button btnFinePaste;
        private ComboBox cboFineApps;
        private Button btnFineReload;
        Container components;

		public FrmMain()
		{
			InitializeComponent();
		}
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null){components.Dispose();}
			base.Dispose( disposing );
		}
		#region Windowsフォーム デザイナで生成されたコード 
		/// <summary>
		/// Besides placement, this sets the value ranges the rest of the form relies on:
		/// numPataWait 0–9, numGakonPower 1–9 starting at 1, and numMunch with a minimum of 10
		/// starting at 10. It also sets each tab page's Tag, which btnFinePaste_Click switches on.
		/// </summary>
		private void InitializeComponent()
		{
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(FrmMain));
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpCounter = new System.Windows.Forms.TabPage();
            this.lblCount = new System.Windows.Forms.Label();
            this.dTPCount = new System.Windows.Forms.DateTimePicker();
            this.btnCountGo = new System.Windows.Forms.Button();
            this.txtCountResult = new System.Windows.Forms.TextBox();
            this.txtCountSetting = new System.Windows.Forms.TextBox();
            this.tpPata = new System.Windows.Forms.TabPage();
            this.txtPataResult = new System.Windows.Forms.TextBox();
            this.btnPataGo = new System.Windows.Forms.Button();
            this.btnPataColor = new System.Windows.Forms.Button();
            this.chkPataQuick = new System.Windows.Forms.CheckBox();
            this.numPataWait = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPataU = new System.Windows.Forms.RichTextBox();
            this.txtPataH = new System.Windows.Forms.RichTextBox();
            this.tpGakon = new System.Windows.Forms.TabPage();
            this.txtGakonAfter = new System.Windows.Forms.TextBox();
            this.btnGakonGo = new System.Windows.Forms.Button();
            this.numGakonPower = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.txtGakonBefore = new System.Windows.Forms.TextBox();
            this.tpMunch = new System.Windows.Forms.TabPage();
            this.txtMunchBefore = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.numMunch = new System.Windows.Forms.NumericUpDown();
            this.btnMunchGo = new System.Windows.Forms.Button();
            this.txtMunchAfter = new System.Windows.Forms.TextBox();
            this.tpMoai = new System.Windows.Forms.TabPage();
            this.cboMoaiMode = new System.Windows.Forms.ComboBox();
            this.btnMoaiMJ = new System.Windows.Forms.Button();
            this.txtMoaiMoai = new System.Windows.Forms.TextBox();
            this.txtMoaiJapanese = new System.Windows.Forms.TextBox();
            this.btnMoaiJM = new System.Windows.Forms.Button();
            this.tpAbout = new System.Windows.Forms.TabPage();
            this.lblAbout = new System.Windows.Forms.Label();
            this.lblAboutTitle = new System.Windows.Forms.Label();
            this.btnFinePaste = new System.Windows.Forms.Button();
            this.cboFineApps = new System.Windows.Forms.ComboBox();
            this.btnFineReload = new System.Windows.Forms.Button();
            this.tabMain.SuspendLayout();
            this.tpCounter.SuspendLayout();
            this.tpPata.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numPataWait)).BeginInit();
            this.tpGakon.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numGakonPower)).BeginInit();
            this.tpMunch.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMunch)).BeginInit();
            this.tpMoai.SuspendLayout();
            this.tpAbout.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tpCounter);
            this.tabMain.Controls.Add(this.tpPata);
            this.tabMain.Controls.Add(this.tpGakon);
            this.tabMain.Controls.Add(this.tpMunch);
            this.tabMain.Controls.Add(this.tpMoai);
            this.tabMain.Controls.Add(this.tpAbout);
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(296, 273);
            this.tabMain.TabIndex = 0;
            this.tabMain.Tag = "";
            // 
            // tpCounter
            // 
            this.tpCounter.Controls.Add(this.lblCount);
            this.tpCounter.Controls.Add(this.dTPCount);
            this.tpCounter.Controls.Add(this.btnCountGo);
            this.tpCounter.Controls.Add(this.txtCountResult);
            this.tpCounter.Controls.Add(this.txtCountSetting);
            this.tpCounter.Location = new System.Drawing.Point(4, 21);
            this.tpCounter.Name = "tpCounter";
            this.tpCounter.Size = new System.Drawing.Size(288, 248);
            this.tpCounter.TabIndex = 0;
            this.tpCounter.Tag = "COUNTER";
            this.tpCounter.Text = "カウンタ";
            // 
            // lblCount
            // 
            this.lblCount.Location = new System.Drawing.Point(0, 21);
            this.lblCount.Name = "lblCount";
            this.lblCount.Size = new System.Drawing.Size(88, 26);
            this.lblCount.TabIndex = 4;
            this.lblCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // dTPCount
            // 
            this.dTPCount.CustomFormat = "yyyy/MM";
            this.dTPCount.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dTPCount.Location = new System.Drawing.Point(0, 0);
            this.dTPCount.Name = "dTPCount";
            this.dTPCount.ShowUpDown = true;
            this.dTPCount.Size = new System.Drawing.Size(88, 19);
            this.dTPCount.TabIndex = 3;
            this.dTPCount.TabStop = false;
            // 
            // btnCountGo
            // 
            this.btnCountGo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCountGo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
            this.btnCountGo.Location = new System.Drawing.Point(0, 48);
            this.btnCountGo.Name = "btnCountGo";
            this.btnCountGo.Size = new System.Drawing.Size(288, 24);
            this.btnCountGo.TabIndex = 2;
            this.btnCountGo.Text = "カウント！(&C)";
            this.btnCountGo.Click += new System.EventHandler(this.btnCountGo_Click);
            // 
            // txtCountResult
            // 
            this.txtCountResult.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCountResult.BackColor = System.Drawing.Color.Black;
            this.txtCountResult.ForeColor = System.Drawing.Color.Lime;
            this.txtCountResult.Location = new System.Drawing.Point(0, 72);
            this.txtCountResult.Multiline = true;
            this.txtCountResult.Name = "txtCountResult";
            this.txtCountResult.ReadOnly = true;
            this.txtCountResult.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtCountResult.Size = new System.Drawing.Size(288, 176);
            this.txtCountResult.TabIndex = 1;
            this.txtCountResult.TabStop = false;
            this.txtCountResult.Text = "";
            // 
            // txtCountSetting
            // 
            this.txtCountSetting.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCountSetting.Location = new System.Drawing.Point(88, 0);
            this.txtCountSetting.Multiline = true;
            this.txtCountSetting.Name = "txtCountSetting";
            this.txtCountSetting.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtCountSetting.Size = new System.Drawing.Size(200, 48);
            this.txtCountSetting.TabIndex = 0;
            this.txtCountSetting.Text = "";
            // 
            // tpPata
            // 
            this.tpPata.Controls.Add(this.txtPataResult);
            this.tpPata.Controls.Add(this.btnPataGo);
            this.tpPata.Controls.Add(this.btnPataColor);
            this.tpPata.Controls.Add(this.chkPataQuick);
            this.tpPata.Controls.Add(this.numPataWait);
            this.tpPata.Controls.Add(this.label3);
            this.tpPata.Controls.Add(this.txtPataU);
            this.tpPata.Controls.Add(this.txtPataH);
            this.tpPata.Location = new System.Drawing.Point(4, 21);
            this.tpPata.Name = "tpPata";
            this.tpPata.Size = new System.Drawing.Size(288, 248);
            this.tpPata.TabIndex = 3;
            this.tpPata.Tag = "PATA";
            this.tpPata.Text = "ぱたぱた";
            // 
            // txtPataResult
            // 
            this.txtPataResult.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.txtPataResult.Location = new System.Drawing.Point(0, 184);
            this.txtPataResult.Multiline = true;
            this.txtPataResult.Name = "txtPataResult";
            this.txtPataResult.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtPataResult.Size = new System.Drawing.Size(288, 64);
            this.txtPataResult.TabIndex = 16;
            this.txtPataResult.Text = "";
            // 
            // btnPataGo
            // 
            this.btnPataGo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPataGo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
            this.btnPataGo.Location = new System.Drawing.Point(56, 160);
            this.btnPataGo.Name = "btnPataGo";
            this.btnPataGo.Size = new System.Drawing.Size(120, 24);
            this.btnPataGo.TabIndex = 15;
            this.btnPataGo.Text = "ぱたぱた！(&P)";
            this.btnPataGo.Click += new System.EventHandler(this.btnPataGo_Click);
            // 
            // btnPataColor
            // 
            this.btnPataColor.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnPataColor.Location = new System.Drawing.Point(0, 160);
            this.btnPataColor.Name = "btnPataColor";
            this.btnPataColor.Size = new System.Drawing.Size(56, 24);
            this.btnPataColor.TabIndex = 13;
            this.btnPataColor.Text = "色(&S)";
            this.btnPataColor.Click += new System.EventHandler(this.btnPataColor_Click);
            // 
            // chkPataQuick
            // 
            this.chkPataQuick.Checked = true;
            this.chkPataQuick.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkPataQuick.Location = new System.Drawing.Point(184, 136);
            this.chkPataQuick.Name = "chkPataQuick";
            this.chkPataQuick.TabIndex = 12;
            this.chkPataQuick.Text = "クイック";
            // 
            // numPataWait
            // 
            this.numPataWait.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.numPataWait.Location = new System.Drawing.Point(80, 136);
            this.numPataWait.Maximum = new System.Decimal(new int[] {
                                                                        9,
                                                                        0,
                                                                        0,
                                                                        0});
            this.numPataWait.Name = "numPataWait";
            this.numPataWait.Size = new System.Drawing.Size(40, 23);
            this.numPataWait.TabIndex = 11;
            this.numPataWait.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(0, 136);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(100, 24);
            this.label3.TabIndex = 8;
            this.label3.Text = "文字間ウエイト";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtPataU
            // 
            this.txtPataU.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.txtPataU.ForeColor = System.Drawing.Color.Blue;
            this.txtPataU.Location = new System.Drawing.Point(0, 72);
            this.txtPataU.Name = "txtPataU";
            this.txtPataU.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtPataU.Size = new System.Drawing.Size(288, 64);
            this.txtPataU.TabIndex = 4;
            this.txtPataU.Text = "";
            // 
            // txtPataH
            // 
            this.txtPataH.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.txtPataH.ForeColor = System.Drawing.Color.Red;
            this.txtPataH.Location = new System.Drawing.Point(0, 0);
            this.txtPataH.Name = "txtPataH";
            this.txtPataH.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            this.txtPataH.Size = new System.Drawing.Size(288, 64);
            this.txtPataH.TabIndex = 3;
            this.txtPataH.Text = "";
            // 
            // tpGakon
            // 
            this.tpGakon.Controls.Add(this.txtGakonAfter);
            this.tpGakon.Controls.Add(this.btnGakonGo);
            this.tpGakon.Controls.Add(this.numGakonPower);
            this.tpGakon.Controls.Add(this.label2);
            this.tpGakon.Controls.Add(this.txtGakonBefore);
            this.tpGakon.Location = new System.Drawing.Point(4, 21);
            this.tpGakon.Name = "tpGakon";
            this.tpGakon.Size = new System.Drawing.Size(288, 248);
            this.tpGakon.TabIndex = 4;
            this.tpGakon.Tag = "GAKON";
            this.tpGakon.Text = "がこん";
            // 
            // txtGakonAfter
            // 
            this.txtGakonAfter.Location = new System.Drawing.Point(0, 144);
            this.txtGakonAfter.Multiline = true;
            this.txtGakonAfter.Name = "txtGakonAfter";
            this.txtGakonAfter.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtGakonAfter.Size = new System.Drawing.Size(288, 104);
            this.txtGakonAfter.TabIndex = 23;
            this.txtGakonAfter.Text = "";
            // 
            // btnGakonGo
            // 
            this.btnGakonGo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnGakonGo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
            this.btnGakonGo.Location = new System.Drawing.Point(120, 104);
            this.btnGakonGo.Name = "btnGakonGo";
            this.btnGakonGo.Size = new System.Drawing.Size(160, 24);
            this.btnGakonGo.TabIndex = 21;
            this.btnGakonGo.Text = "がこんがこん！(&G)";
            this.btnGakonGo.Click += new System.EventHandler(this.btnGakonGo_Click);
            // 
            // numGakonPower
            // 
            this.numGakonPower.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.numGakonPower.Location = new System.Drawing.Point(64, 104);
            this.numGakonPower.Maximum = new System.Decimal(new int[] {
                                                                          9,
                                                                          0,
                                                                          0,
                                                                          0});
            this.numGakonPower.Minimum = new System.Decimal(new int[] {
                                                                          1,
                                                                          0,
                                                                          0,
                                                                          0});
            this.numGakonPower.Name = "numGakonPower";
            this.numGakonPower.Size = new System.Drawing.Size(48, 23);
            this.numGakonPower.TabIndex = 20;
            this.numGakonPower.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numGakonPower.Value = new System.Decimal(new int[] {
                                                                        1,
                                                                        0,
                                                                        0,
                                                                        0});
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(0, 104);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 23);
            this.label2.TabIndex = 19;
            this.label2.Text = "がこん力";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtGakonBefore
            // 
            this.txtGakonBefore.Location = new System.Drawing.Point(0, 0);
            this.txtGakonBefore.Multiline = true;
            this.txtGakonBefore.Name = "txtGakonBefore";
            this.txtGakonBefore.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtGakonBefore.Size = new System.Drawing.Size(288, 96);
            this.txtGakonBefore.TabIndex = 18;
            this.txtGakonBefore.Text = "";
            // 
            // tpMunch
            // 
            this.tpMunch.Controls.Add(this.txtMunchBefore);
            this.tpMunch.Controls.Add(this.label1);
            this.tpMunch.Controls.Add(this.numMunch);
            this.tpMunch.Controls.Add(this.btnMunchGo);
            this.tpMunch.Controls.Add(this.txtMunchAfter);
            this.tpMunch.Location = new System.Drawing.Point(4, 21);
            this.tpMunch.Name = "tpMunch";
            this.tpMunch.Size = new System.Drawing.Size(288, 248);
            this.tpMunch.TabIndex = 2;
            this.tpMunch.Tag = "MUNCH";
            this.tpMunch.Text = "むんく";
            // 
            // txtMunchBefore
            // 
            this.txtMunchBefore.Location = new System.Drawing.Point(0, 0);
            this.txtMunchBefore.Multiline = true;
            this.txtMunchBefore.Name = "txtMunchBefore";
            this.txtMunchBefore.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMunchBefore.Size = new System.Drawing.Size(288, 96);
            this.txtMunchBefore.TabIndex = 17;
            this.txtMunchBefore.Text = "";
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(8, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(64, 23);
            this.label1.TabIndex = 4;
            this.label1.Text = "ムンク度";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numMunch
            // 
            this.numMunch.Font = new System.Drawing.Font("MS UI Gothic", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.numMunch.Location = new System.Drawing.Point(72, 104);
            this.numMunch.Minimum = new System.Decimal(new int[] {
                                                                     10,
                                                                     0,
                                                                     0,
                                                                     0});
            this.numMunch.Name = "numMunch";
            this.numMunch.Size = new System.Drawing.Size(48, 23);
            this.numMunch.TabIndex = 3;
            this.numMunch.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numMunch.Value = new System.Decimal(new int[] {
                                                                   10,
                                                                   0,
                                                                   0,
                                                                   0});
            // 
            // btnMunchGo
            // 
            this.btnMunchGo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMunchGo.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
            this.btnMunchGo.Location = new System.Drawing.Point(128, 104);
            this.btnMunchGo.Name = "btnMunchGo";
            this.btnMunchGo.Size = new System.Drawing.Size(152, 24);
            this.btnMunchGo.TabIndex = 1;
            this.btnMunchGo.Text = "いぃぃやぁぁあぁ!(&M)";
            this.btnMunchGo.Click += new System.EventHandler(this.btnMunchGo_Click);
            // 
            // txtMunchAfter
            // 
            this.txtMunchAfter.Location = new System.Drawing.Point(0, 144);
            this.txtMunchAfter.Multiline = true;
            this.txtMunchAfter.Name = "txtMunchAfter";
            this.txtMunchAfter.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMunchAfter.Size = new System.Drawing.Size(288, 104);
            this.txtMunchAfter.TabIndex = 17;
            this.txtMunchAfter.Text = "";
            // 
            // tpMoai
            // 
            this.tpMoai.Controls.Add(this.cboMoaiMode);
            this.tpMoai.Controls.Add(this.btnMoaiMJ);
            this.tpMoai.Controls.Add(this.txtMoaiMoai);
            this.tpMoai.Controls.Add(this.txtMoaiJapanese);
            this.tpMoai.Controls.Add(this.btnMoaiJM);
            this.tpMoai.Location = new System.Drawing.Point(4, 21);
            this.tpMoai.Name = "tpMoai";
            this.tpMoai.Size = new System.Drawing.Size(288, 248);
            this.tpMoai.TabIndex = 5;
            this.tpMoai.Tag = "MOAI";
            this.tpMoai.Text = "┃━┏┃";
            // 
            // cboMoaiMode
            // 
            this.cboMoaiMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboMoaiMode.ItemHeight = 12;
            this.cboMoaiMode.Items.AddRange(new object[] {
            "v2",
            "v1",
            "2ch"});
            this.cboMoaiMode.Location = new System.Drawing.Point(144, 104);
            this.cboMoaiMode.Name = "cboMoaiMode";
            this.cboMoaiMode.Size = new System.Drawing.Size(56, 20);
            this.cboMoaiMode.TabIndex = 23;
            // 
            // btnMoaiMJ
            // 
            this.btnMoaiMJ.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoaiMJ.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
            this.btnMoaiMJ.Location = new System.Drawing.Point(72, 104);
            this.btnMoaiMJ.Name = "btnMoaiMJ";
            this.btnMoaiMJ.Size = new System.Drawing.Size(72, 24);
            this.btnMoaiMJ.TabIndex = 20;
            this.btnMoaiMJ.Text = "↑モ日(&J)";
            this.btnMoaiMJ.Click += new System.EventHandler(this.btnMoaiMJ_Click);
            // 
            // txtMoaiMoai
            // 
            this.txtMoaiMoai.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.txtMoaiMoai.Location = new System.Drawing.Point(0, 136);
            this.txtMoaiMoai.Multiline = true;
            this.txtMoaiMoai.Name = "txtMoaiMoai";
            this.txtMoaiMoai.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMoaiMoai.Size = new System.Drawing.Size(288, 112);
            this.txtMoaiMoai.TabIndex = 19;
            this.txtMoaiMoai.Text = "";
            // 
            // txtMoaiJapanese
            // 
            this.txtMoaiJapanese.Font = new System.Drawing.Font("ＭＳ ゴシック", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.txtMoaiJapanese.Location = new System.Drawing.Point(0, 0);
            this.txtMoaiJapanese.Multiline = true;
            this.txtMoaiJapanese.Name = "txtMoaiJapanese";
            this.txtMoaiJapanese.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMoaiJapanese.Size = new System.Drawing.Size(288, 96);
            this.txtMoaiJapanese.TabIndex = 18;
            this.txtMoaiJapanese.Text = "";
            // 
            // btnMoaiJM
            // 
            this.btnMoaiJM.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnMoaiJM.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(192)), ((System.Byte)(192)));
            this.btnMoaiJM.Location = new System.Drawing.Point(0, 104);
            this.btnMoaiJM.Name = "btnMoaiJM";
            this.btnMoaiJM.Size = new System.Drawing.Size(72, 24);
            this.btnMoaiJM.TabIndex = 20;
            this.btnMoaiJM.Text = "↓日モ(&M)";
            this.btnMoaiJM.Click += new System.EventHandler(this.btnMoaiJM_Click);
            // 
            // tpAbout
            // 
            this.tpAbout.BackColor = System.Drawing.Color.Black;
            this.tpAbout.Controls.Add(this.lblAbout);
            this.tpAbout.Controls.Add(this.lblAboutTitle);
            this.tpAbout.ForeColor = System.Drawing.Color.Lime;
            this.tpAbout.Location = new System.Drawing.Point(4, 21);
            this.tpAbout.Name = "tpAbout";
            this.tpAbout.Size = new System.Drawing.Size(288, 248);
            this.tpAbout.TabIndex = 1;
            this.tpAbout.Tag = "ABOUT";
            this.tpAbout.Text = "これ何";
            // 
            // lblAbout
            // 
            this.lblAbout.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                        | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAbout.Location = new System.Drawing.Point(0, 32);
            this.lblAbout.Name = "lblAbout";
            this.lblAbout.Size = new System.Drawing.Size(288, 216);
            this.lblAbout.TabIndex = 1;
            this.lblAbout.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lblAboutTitle
            // 
            this.lblAboutTitle.Font = new System.Drawing.Font("ＭＳ ゴシック", 12F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Italic | System.Drawing.FontStyle.Underline))), System.Drawing.GraphicsUnit.Point, ((System.Byte)(128)));
            this.lblAboutTitle.Location = new System.Drawing.Point(0, 0);
            this.lblAboutTitle.Name = "lblAboutTitle";
            this.lblAboutTitle.Size = new System.Drawing.Size(288, 32);
            this.lblAboutTitle.TabIndex = 0;
            this.lblAboutTitle.Text = "ボトルツール";
            this.lblAboutTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnFinePaste
            // 
            this.btnFinePaste.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFinePaste.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(192)), ((System.Byte)(192)), ((System.Byte)(255)));
            this.btnFinePaste.Location = new System.Drawing.Point(184, 280);
            this.btnFinePaste.Name = "btnFinePaste";
            this.btnFinePaste.Size = new System.Drawing.Size(104, 24);
            this.btnFinePaste.TabIndex = 21;
            this.btnFinePaste.Text = "FINEで貼り付け";
            this.btnFinePaste.Click += new System.EventHandler(this.btnFinePaste_Click);
            // 
            // cboFineApps
            // 
            this.cboFineApps.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFineApps.DropDownWidth = 280;
            this.cboFineApps.Location = new System.Drawing.Point(8, 280);
            this.cboFineApps.Name = "cboFineApps";
            this.cboFineApps.Size = new System.Drawing.Size(121, 20);
            this.cboFineApps.TabIndex = 1;
            // 
            // btnFineReload
            // 
            this.btnFineReload.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.btnFineReload.BackColor = System.Drawing.SystemColors.Control;
            this.btnFineReload.Location = new System.Drawing.Point(128, 280);
            this.btnFineReload.Name = "btnFineReload";
            this.btnFineReload.Size = new System.Drawing.Size(48, 24);
            this.btnFineReload.TabIndex = 21;
            this.btnFineReload.Text = "更新";
            this.btnFineReload.Click += new System.EventHandler(this.btnFineReload_Click);
            // 
            // FrmMain
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 12);
            this.ClientSize = new System.Drawing.Size(296, 311);
            this.Controls.Add(this.cboFineApps);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.btnFinePaste);
            this.Controls.Add(this.btnFineReload);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.Name = "FrmMain";
            this.Text = "ボトルツール";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Closed += new System.EventHandler(this.FrmMain_Closed);
            this.tabMain.ResumeLayout(false);
            this.tpCounter.ResumeLayout(false);
            this.tpPata.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numPataWait)).EndInit();
            this.tpGakon.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numGakonPower)).EndInit();
            this.tpMunch.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numMunch)).EndInit();
            this.tpMoai.ResumeLayout(false);
            this.tpAbout.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// エントリーポイント
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// Visual styles must be enabled before the first window is created, so this call
			// precedes Application.Run.
			Application.EnableVisualStyles();
			Application.Run(new FrmMain());
		}

		/// <summary>
		/// Fetches the monthly bottle log for the year and month in dTPCount, then writes the
		/// overall total, today's count, the distance to each target and one line per day into
		/// txtCountResult. The button stays disabled while the request runs and is re-enabled on
		/// both the success and the failure path.
		/// </summary>
		private void btnCountGo_Click(object sender, System.EventArgs e)
		{
			/* 最新の値をとりこんでから */
			initCounterOption();
			btnCountGo.Text = "通信中";
			btnCountGo.Enabled = false;

			/* 指定された年号、月号を抽出 */
			int year,month;
			year = dTPCount.Value.Year;
			month = dTPCount.Value.Month;

			/* リクエスト */
			HttpWebRequest req = (HttpWebRequest)WebRequest.Create("http://bottle.example/viewlog2.cgi?year="+year+"&month="+month);
			// 30-second timeout; a timeout or any other WebException is reported in the result box
			// and the handler returns early.
			req.Timeout = 30000;
			WebResponse res;
			try{
				res = req.GetResponse();
			}catch(WebException e1){
				txtCountResult.Text = "通信に失敗:"+e1.Message;
				btnCountGo.Text = "カウント";
				btnCountGo.Enabled = true;
				return;
			}
			
			/* 受け取ってユケユケ */
			Encoding enc = Encoding.GetEncoding("Shift-JIS");
			// The log is read as Shift-JIS text, one line at a time.
			StreamReader sr = new StreamReader(res.GetResponseStream(), enc);
			StringBuilder sb = new System.Text.StringBuilder();
			
			/* 比較、および抽出用Regex */
			Regex rDate = new Regex(@"(\d\d)/(\d\d)/(\d\d)");
			// rTotal is only tried until the first total is found. The third group of rDate is
			// taken as the day, and each rToday match is credited to the most recent day seen,
			// which starts at 1.
			Regex rTotal = new Regex(@"総数:\s*(\d+)");
			Regex rToday = new Regex(@"全チャンネル:\s*(\d+)");

			/* 各種変数 */
			string line;
			// -1 marks "not found" for totalbottle and today.
			int	day = 1;
			int totalbottle = -1;
			int today = -1;

			while((line=sr.ReadLine())!=null){
				if( totalbottle == -1){
					Match mTotal = rTotal.Match(line);
					if (mTotal.Success) {
						try{
							totalbottle=int.Parse(mTotal.Groups[1].Value);
						}catch(Exception){
						}
					}
				}
				Match m = rDate.Match(line);
				if (m.Success) {
					try{
						day = int.Parse(m.Groups[3].Value);
					}catch(Exception){
					
					}
				}
				m = rToday.Match(line);
				if (m.Success) {
					try{
						int oneday =int.Parse(m.Groups[1].Value);
						// Inserting at position 0 reverses the order, so lines for days 1 then 2
						// end up printed as day 2 above day 1.
						sb.Insert(0,year+"/"+month.ToString("00")+"/"+day.ToString("00")+" "+oneday.ToString("00")+"瓶\r\n");
						// Compares the day of month only; the check further down shows the value
						// only when the picker is on the current year and month.
						if( day == DateTime.Now.Day)
							today = oneday;
					}catch(Exception){
					}
				}
			}
			sr.Close();
			res.Close();
			txtCountResult.Text = "総瓶数："+totalbottle+"\r\n";
			if( dTPCount.Value.Year == DateTime.Now.Year && dTPCount.Value.Month == DateTime.Now.Month)
				if(today != -1)
					txtCountResult.Text += "今日の瓶数："+today+"\r\n";
		
			
			// Only targets at or above the total are listed: with a total of 9876 and targets 9000
			// and 10000, only "10000瓶まであと124瓶" appears.
			for( int i = 0; i < counternums.Count; i++){
				int num = (int)counternums[i];
				if( num >= totalbottle)
					txtCountResult.Text += num+"瓶まであと"+(num-totalbottle)+"瓶\r\n";
			}
			// The separator is placed above the per-day lines once they are all collected.
			sb.Insert(0,"------------\r\n");
			txtCountResult.Text += sb.ToString();
			
			btnCountGo.Text = "カウント";
			btnCountGo.Enabled = true;
			btnCountGo.Focus();
		}
		/// <summary>
		/// Copies the setting box into option.CounterText and rebuilds counternums. CRLF, LF and CR
		/// all count as line breaks, empty lines are skipped, and any line int.Parse rejects is
		/// stored as 0.
		/// </summary>
		public void initCounterOption(){
			option.CounterText = txtCountSetting.Text;
			string[] counters = option.CounterText.Replace("\r\n","\r").Replace("\n","\r").Split('\r');
			counternums = new ArrayList();
			for(int i = 0; i < counters.Length ; i++){
				if( counters[i] != ""){
					int num=0;
					try{
						num = int.Parse(counters[i]);
					}catch(Exception){
					}
					counternums.Add(num);
				}
			}
		}
		/// <summary>
		/// Restores settings, then initialises the controls. Any failure opening or reading
		/// btoption.xml leaves option at its default values.
		/// </summary>
		private void FrmMain_Load(object sender, System.EventArgs e)
		{
			/* ボトルツールのオプションをロードする */
			try{
				FileInfo fileinfo = new FileInfo(Application.StartupPath + @"\btoption.xml");
				XmlSerializer serializer = new XmlSerializer(typeof(Option));
				using( FileStream fs = fileinfo.Open(FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
					option = (Option)serializer.Deserialize(fs);
			}catch(Exception){
				
			}	
			try{
				// With no saved file CounterText is null, so Replace throws and the catch leaves
				// the box empty.
				txtCountSetting.Text = option.CounterText.Replace("///","\r\n");
			}catch(Exception){
			}

			// Direct assignment assumes the saved wait lies within 0–9; a value outside that range
			// raises an exception here.
			numPataWait.Value = option.PataWait;
			chkPataQuick.Checked = option.PataQuick;
			// Zero means nothing was saved. It is skipped because numMunch rejects values under 10
			// and numGakonPower rejects values under 1.
			if( option.MunchPower != 0)
				numMunch.Value = option.MunchPower;
			if( option.GakonPower != 0)
				numGakonPower.Value = option.GakonPower;
			if( option.SelectedTab != null && option.SelectedTab.Length != 0)
				for( int i = 0; i < tabMain.TabCount; i++){
					// The tab is matched by its visible Text, which is what FrmMain_Closed stores.
					if( option.SelectedTab == tabMain.TabPages[i].Text){
						tabMain.SelectedIndex = i;
						break;
					}
				}
			dTPCount.Value = DateTime.Now;
			lblCount.Text = "右の欄にはキリ\r\n数値を記入";
			lblAbout.Text = "version "+Application.ProductVersion+"\r\n"+
				"\r\n"+
				"サンプル工房";
			// Selecting the first mode here ensures cboMoaiMode.SelectedItem is set before the
			// moai buttons read it.
			cboMoaiMode.SelectedIndex = 0;

			// Fills cboFineApps first so FindString has items to search. When no name starts with
			// "SARS", FindString returns -1 and the selection is cleared.
			btnFineReload_Click(null,null);
			cboFineApps.SelectedIndex = cboFineApps.FindString("SARS");
		}
		/// <summary>
		/// Copies every control value back into option and overwrites btoption.xml; write errors
		/// are swallowed. Line breaks become "///", so text that already contains "///" comes back
		/// as a line break on the next load.
		/// </summary>
		private void FrmMain_Closed(object sender, System.EventArgs e)
		{
			/* ボトルツールのオプションをセーブ */
			option.CounterText = txtCountSetting.Text.Replace("\r\n","///");
			option.MunchPower = (int)numMunch.Value;
			option.PataQuick = chkPataQuick.Checked;
			option.PataWait = (int)numPataWait.Value;
			option.GakonPower = (int)numGakonPower.Value;
			option.SelectedTab = tabMain.SelectedTab.Text;
			try{
				FileInfo fileinfo = new FileInfo(Application.StartupPath + @"\btoption.xml");
				XmlSerializer serializer = new XmlSerializer(typeof(Option));
				using( FileStream fs = fileinfo.Open(FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
					serializer.Serialize(fs, option);
			}catch(Exception){
				
			}	
		}

		/// <summary>
		/// Ctrl+A selects all text only in TextBox controls. RichTextBox derives from TextBoxBase
		/// rather than TextBox, so the ぱたぱた inputs fall through to the default handling.
		/// </summary>
		protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
		{
			/* テキストボックス上ではCtrl+Aで全選択できるようにする */
			if( keyData == (Keys.Control | Keys.A) && ActiveControl is TextBox == true){
				TextBox tb = (TextBox)ActiveControl;
				tb.SelectAll();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// For each character found in hira, appends that character followed by a random run of
		/// vowel kana; other characters are copied unchanged. The run length is r.Next(ムンク度), from
		/// 0 up to the value minus 1.
		/// </summary>
		private void btnMunchGo_Click(object sender, System.EventArgs e)
		{
			/* 変換 */
			Random r = new Random();
			StringBuilder sb = new StringBuilder();
			for( int i = 0; i < txtMunchBefore.Text.Length; i++){
				char c = txtMunchBefore.Text[i];
				sb.Append(c);
				int index = hira.IndexOf(c);
				if( index != -1){
					// The vowel of the original kana as 0–4, e.g. 'か' gives 0.
					int orgboin = boin1.IndexOf(boin[index]);
					int kakuyoritsu = r.Next((int)numMunch.Value);
					// nowboin keeps the original vowel so that later steps can drift back to it
					// after a random change.
					int nowboin = orgboin;
					// ctype true selects the small kana from boin2, so the first vowel appended is
					// always small.
					bool ctype = true;
					for( int j = 0; j < kakuyoritsu; j++){
						if( j != 0){
							/* 平文だった場合の処理 */
							if( ctype == true){
								/* 1/6の確率で拡張文字に変わる */
								if( r.Next(6) == 0)
									ctype = false;
							}
						}
						// This runs in the same iteration as the switch above, so a switch to full
						// size has a 1-in-2 chance of being undone at once.
						if( ctype == false){
							/* 拡張文字だった場合の処理 */
							if( r.Next(2) == 0)
								ctype = true;
						}
						
						if( j != 0){
							/* 1/10で強制的に母音が変わる */
							if( r.Next(10) == 0)
								orgboin = r.Next(boin1.Length);
						}
						/* 1/3の確率で元の母音に戻る */
						if( orgboin != nowboin)
							if( r.Next(3) == 0)
								orgboin = nowboin;
						/* ctypeがTrueだったら拡張文字を追加 */
						if( ctype == true)
							sb.Append(boin2[orgboin]);
						else
							sb.Append(boin1[orgboin]);
					}
				}
			}
			txtMunchAfter.Text = sb.ToString();
		}

		/// <summary>
		/// Colours txtPataH red and txtPataU blue, then magenta wherever both hold the same
		/// character at the same index, comparing only up to the shorter text. The selections are
		/// saved first and restored last because colouring works by moving the selection.
		/// </summary>
		private void btnPataColor_Click(object sender, System.EventArgs e)
		{
			int max = txtPataH.Text.Length;
			if( max > txtPataU.Text.Length)
				max = txtPataU.Text.Length;
			/* 現状保存 */
			int hpos = txtPataH.SelectionStart;
			int hlength = txtPataH.SelectionLength;
			int upos = txtPataU.SelectionStart;
			int ulength = txtPataU.SelectionLength;

			/* 全部指定の色に処理 */
			txtPataH.SelectAll();
			txtPataH.SelectionColor = Color.Red;
			txtPataU.SelectAll();
			txtPataU.SelectionColor = Color.Blue;

			/* 同じ文字のところは色変換 */
			for(int i = 0; i < max; i++){
				if( txtPataH.Text[i] == txtPataU.Text[i]){
					txtPataH.SelectionStart = i;
					txtPataH.SelectionLength = 1;
					txtPataU.SelectionStart = i;
					txtPataU.SelectionLength = 1;

					txtPataH.SelectionColor = Color.Magenta;
					txtPataU.SelectionColor = Color.Magenta;
				}
			}
			/* 現状に戻す */
			txtPataH.SelectionStart = hpos;
			txtPataH.SelectionLength = hlength;
			txtPataU.SelectionStart = upos;
			txtPataU.SelectionLength = ulength;
		}

		private void btnPataGo_Click(object sender, System.EventArgs e)
		{
			int max = txtPataH.Text.Length;
			if( max < txtPataU.Text.Length)
				max = txtPataU.Text.Length;
			StringBuilder sb = new System.Text.StringBuilder();
			bool issame = true;
			for( int i = 0; i < max; i++){
				/* サーフェスの長さに問題無い場合 */
				if( i < txtPataH.Text.Length && i < txtPataU.Text.Length ){
					if( txtPataH.Text[i] == txtPataU.Text[i] ){
						sb.Append("\\_s");
						sb.Append(txtPataH.Text[i]);
						sb.Append("\\_s");
					}else{
						if( chkPataQuick.Checked)
							sb.Append("\\_q");
						sb.Append("\\h");
						sb.Append(txtPataH.Text[i]);
						sb.Append("\\u");
						issame = false;
						sb.Append(txtPataU.Text[i]);
						if( chkPataQuick.Checked)
							sb.Append("\\_q");
					}
				}else{
					/* サーフェスの長さに問題がある場合 */
					if( i < txtPataH.Text.Length){
						if( !issame )
							sb.Append("\\h");
						sb.Append(txtPataH.Text[i]);
						issame = true;
					}
					if( i < txtPataU.Text.Length ){
						if(issame)
							sb.Append("\\u");
						sb.Append(txtPataU.Text[i]);
						issame = false;
					}
				}
				/* 文字間ウェイトの追加 */
				if( i != max-1 && numPataWait.Value != 0)
					sb.Append("\\w"+numPataWait.Value);
			}
			txtPataResult.Text = sb.ToString();
		}

		/// <summary>
		/// Sends the ぱたぱた result through setSarsText; btnMunchSars_Click and btnGakonSars_Click do
		/// the same for their own result boxes.
		/// </summary>
		private void btnPataSars_Click(object sender, System.EventArgs e)
		{
			setSarsText(txtPataResult.Text);
		}
		/// <summary>
		/// Prefixes "SARSMESSAGE\n", encodes the text as Shift-JIS without a terminating zero byte,
		/// and sends it to sarshandle with WM_COPYDATA.
		/// </summary>
		private void setSarsText( string text)
		{
			Encoding jcode;
			jcode=Encoding.GetEncoding("Shift-JIS");
			text="SARSMESSAGE\n"+text;
			byte[] data =jcode.GetBytes(text);

			// The buffer only has to live for the SendMessage call, which returns after the
			// receiver has processed the message; that is why it is freed right afterwards.
			IntPtr ip = Marshal.AllocCoTaskMem(data.Length);
			Marshal.Copy(data,0,ip,data.Length);

			COPYDATASTRUCT cds;
			cds = new COPYDATASTRUCT();
			cds.cbData = data.Length;
			cds.dwData = IntPtr.Zero;
			cds.lpData = ip;
			SendMessage(sarshandle,WM_COPYDATA,this.Handle.ToInt32(),ref cds);

			Marshal.FreeCoTaskMem(ip);
		}

		private void btnMunchSars_Click(object sender, System.EventArgs e)
		{
			setSarsText(txtMunchAfter.Text);
		}

		/// <summary>
		/// Alternates \s[2000] and \s[2001] before successive characters, follows each with a wait
		/// of がこん力, and ends with \s[10]. Example: "ab" at power 1 gives
		/// "\s[2000]a\w1\s[2001]b\w1\s[10]".
		/// </summary>
		private void btnGakonGo_Click(object sender, System.EventArgs e)
		{
			StringBuilder sb = new System.Text.StringBuilder();
			bool issame = true;
			for( int i = 0; i < txtGakonBefore.Text.Length; i++){
				char c = txtGakonBefore.Text[i];
				if( issame){
					sb.Append(@"\s[2000]"+c);
					sb.Append("\\w"+numGakonPower.Value.ToString());
					issame = false;
				}else{
					sb.Append(@"\s[2001]"+c);
					sb.Append("\\w"+numGakonPower.Value.ToString());
					issame = true;
				}
			}
			sb.Append(@"\s[10]");
			txtGakonAfter.Text = sb.ToString();
		}

		private void btnGakonSars_Click(object sender, System.EventArgs e)
		{
			setSarsText(txtGakonAfter.Text);
		}
		/// <summary>
		/// Decodes v2 moai text. Each symbol gives 3 bits, most significant first, from its
		/// position in moai; the bits are packed 8 to a byte, least significant bit first, and
		/// decoded as Shift-JIS. Example: "━┓┏" gives bits 000 001 010; the first eight form byte
		/// 160 and the ninth is dropped. Any symbol not in moai returns "変換失敗".
		/// </summary>
		private string NewMoaiMJ(string fromstr){
			Encoding jcode;
			jcode=Encoding.GetEncoding("Shift-JIS");
			BitArray ba = new BitArray(fromstr.Length*3);
			
			/* 枠作りから */
			bool success = true;
			for( int i = 0 ;i < fromstr.Length; i++){
				int index = moai.IndexOf(fromstr[i]);
				if( index == -1){
					success = false;
					break;
				}
				bool a,b,c;
				if( index >= 4){
					index -= 4;
					a = true;
				}else
					a = false;
				if( index >= 2){
					index -=2;
					b = true;;
				}else
					b = false;
				if( index >= 1){
					index -=1;
					c = true;
				}else
					c = false;
				ba[i*3] = a;
				ba[i*3+1] = b;
				ba[i*3+2] = c;
			}
			if(!success)
				return "変換失敗";

			// ba.Length/8 rounds down, which discards the padding bits that NewMoaiJM adds.
			byte[] bytes = new byte[ba.Length/8];
			for( int i = 0; i < bytes.Length; i++)
				for( int j = 0; j < 8; j++)
					if(ba[i*8+j])
						bytes[i]+= (byte) (1<<j);
			/* 文字コードに戻す */
			return jcode.GetString(bytes);
		}

		/// <summary>
		/// Encodes text as v2. Shift-JIS bytes become a BitArray (bit 0 of each byte first), which
		/// is read in groups of 3; getBits pads the last group with false. Example: 'A' is byte
		/// 0x41, bits 1000 0010, groups 100, 000, 10(0), giving indices 4, 0, 4 and "┗━┗".
		/// </summary>
		private string NewMoaiJM(string fromstr){
			StringBuilder sb = new StringBuilder();
			Encoding jcode;
			jcode=Encoding.GetEncoding("Shift-JIS");

			byte[] bytes = jcode.GetBytes(fromstr);

			BitArray ba = new BitArray(bytes);
			
			// Rounds the bit count up to a multiple of 3: 8 bits become 9 and 16 become 18.
			int datanumber=(int)(Math.Ceiling(ba.Length / 3.0) * 3);
		
		for(int i = 0; i < datanumber; i += 3){
				int index=0;
				if( getBits(i,ba))
					index += 4;
				if( getBits(i+1,ba))
					index += 2;
				if( getBits(i+2,ba))
					index ++;
				sb.Append(moai[index]);
			}
			return sb.ToString();
		}

		/// <summary>
		/// v1 encoding: UTF-16 little-endian bytes without a byte-order mark, each written as two
		/// oldmoai symbols, high nibble first. Example: 'A' is bytes 0x41 0x00, giving "┛┃━━".
		/// </summary>
		private string OldMoaiJM(string fromstr){
			StringBuilder sb = new StringBuilder();
			Encoding jcode;
			jcode = new UnicodeEncoding(false,false);

			byte[] bytes = jcode.GetBytes(fromstr);
			for( int i = 0; i < bytes.Length; i++){
				byte first = (byte)(bytes[i]>>4);
				byte second = (byte)(bytes[i]&0x0f);
				sb.Append(oldmoai[first]);
				sb.Append(oldmoai[second]);
			}
			return sb.ToString();
		}
		
		/// <summary>
		/// Reverses OldMoaiJM: each pair of symbols gives one byte, with the first symbol as the
		/// high nibble, and the bytes are decoded as UTF-16 little-endian. An odd-length input
		/// makes the final Substring throw, which is caught and returns "変換失敗".
		/// </summary>
		private string OldMoaiMJ(string fromstr){
			Encoding jcode;
			jcode = new UnicodeEncoding(false,false);

			// Two symbols make one byte.
			byte[] bytes = new byte[fromstr.Length / 2];
			bool success=true;
			for( int i = 0 ; i < fromstr.Length; i += 2){
				string str = fromstr.Substring(i,1);
				byte first=0,second=0;
				try{
					for( int j = 0; j < oldmoai.Length; j++){
						if( str == oldmoai[j]){
							first = (byte)(j << 4);
							break;
						}
					}
					str= fromstr.Substring(i+1,1);
					for( int j = 0; j < oldmoai.Length; j++){
						if(str == oldmoai[j]){
							second = (byte)j ;
							break;
						}
					}
					bytes[i/2] = (byte)(first|second);
				}catch(Exception){
					success = false;
					break;
					
				}
			}
			if( success)
				return jcode.GetString(bytes);
			else
				return "変換失敗";
		}
		/// <summary>
		/// Returns false past the end of the bits, which supplies the zero padding for the last
		/// 3-bit group in NewMoaiJM.
		/// </summary>
		private bool getBits(int index,BitArray bits){
			if( index >= bits.Length)
				return false;
			return bits[index];
		}
		/// <summary>
		/// Hex dump, e.g. {0x0A, 0xFF} gives "0A FF " with a trailing space.
		/// </summary>
		private string dumpBytes(byte[] bytes){
			StringBuilder sb = new System.Text.StringBuilder();
			for( int i = 0; i < bytes.Length; i++){
				sb.Append(bytes[i].ToString("X2"));
				sb.Append(" ");
			}
			return sb.ToString();
		}
		/// <summary>
		/// One '0' or '1' per bit in BitArray index order, which puts bit 0 of each byte first.
		/// </summary>
		private string dumpBits(BitArray bits){
			StringBuilder sb = new System.Text.StringBuilder();
			

			for( int i = 0; i < bits.Length; i++){
				if(bits[i])
					sb.Append('1');
				else
					sb.Append('0');
			}
			return sb.ToString();
		}

		/// <summary>
		/// 2ch encoding: each character is looked up in the three-symbol table, then the two-symbol
		/// table, then the one-symbol table, and replaced by its group. A single character missing
		/// from all three tables turns the whole result into "変換失敗".
		/// </summary>
		private string ch2MoaiJM(string fromstr){
			bool success = true;
			StringBuilder sb = new StringBuilder();
			for( int i = 0; i < fromstr.Length; i++){
				int index = ch2hira3.IndexOf(fromstr[i]);
				if( index != -1 ){
					sb.Append(ch2moai3.Substring(index*3,3));
					continue;
				}
				index = ch2hira2.IndexOf(fromstr[i]);
				if( index != -1 ){
					sb.Append(ch2moai2.Substring(index*2,2));
					continue;
				}
				index = ch2hira1.IndexOf(fromstr[i]);
				if( index != -1 ){
					sb.Append(ch2moai1[index]);
					continue;
				}
				success = false;
				break;
			}
			if( success)
				return sb.ToString();
			else
				return "変換失敗";
		}
		/// <summary>
		/// Decoding must replace longer groups first because a three-symbol group starts with a
		/// two-symbol one: "━┫゛" (が) contains "━┫" (か), so doing two-symbol groups first would
		/// leave か followed by ゛. Unknown symbols stay in place rather than failing.
		/// </summary>
		private string ch2MoaiMJ(string fromstr){
			/* 指定された文字列が全部ある時だけ確実に処理 
				ひらがな3文字はタビ文字必須なのでこれでOk */
			for(int i = 0; i < ch2hira3.Length ;i++)
				fromstr = fromstr.Replace(ch2moai3.Substring(i*3,3),ch2hira3.Substring(i,1));
			for(int i = 0; i < ch2hira2.Length ;i++)
				fromstr = fromstr.Replace(ch2moai2.Substring(i*2,2),ch2hira2.Substring(i,1));
			/* 小文字が単体で動いてる分には多分あり得ない */
			for(int i = 0; i < ch2hira1.Length ;i++)
				fromstr = fromstr.Replace(ch2moai1[i],ch2hira1[i]);
			return fromstr;
		}

		/// <summary>
		/// Encodes txtMoaiJapanese into txtMoaiMoai in the format chosen in cboMoaiMode;
		/// btnMoaiMJ_Click runs the matching decoder in the other direction.
		/// </summary>
		private void btnMoaiJM_Click(object sender, System.EventArgs e)
		{
			switch(cboMoaiMode.SelectedItem.ToString()){
				case ("v2"):
					txtMoaiMoai.Text = NewMoaiJM(txtMoaiJapanese.Text);
					break;
				case ("v1"):
					txtMoaiMoai.Text = OldMoaiJM(txtMoaiJapanese.Text);
					break;
				case ("2ch"):
					txtMoaiMoai.Text = ch2MoaiJM(txtMoaiJapanese.Text);
					break;
			}
		}

		private void btnMoaiMJ_Click(object sender, System.EventArgs e)
		{
			switch(cboMoaiMode.SelectedItem.ToString()){
				case ("v2"):
					txtMoaiJapanese.Text = NewMoaiMJ(txtMoaiMoai.Text);
					break;
				case ("v1"):
					txtMoaiJapanese.Text = OldMoaiMJ(txtMoaiMoai.Text);
					break;
				case ("2ch"):
					txtMoaiJapanese.Text = ch2MoaiMJ(txtMoaiMoai.Text);
					break;
			}
		}
		#region FINEとの連携
		#region FINE関連の処理
		/// <summary>
		/// Creates the FineFMO on first use, calls Update(false) on it, and rebuilds cboFineApps
		/// from each application whose first Capability entry contains "SetScriptPartial".
		/// FrmMain_Load also calls it with null arguments.
		/// </summary>
		private void btnFineReload_Click(object sender, System.EventArgs e)
		{
            if (finefmo == null)
            {
                finefmo = new FineFMO();
            }

            finefmo.Update(false);

            cboFineApps.Items.Clear();
            string[] names = finefmo.GetApplicationNames();
            // When no names come back, the list stays empty.
            if (names == null)
            {
                return;
            }
            for (int i = 0; i < names.Length; i++)
            {
                FineFMOData data = finefmo.GetApplicationData(names[i]);
                if (data != null)
                {
                    string[] capabilities = data.GetProperty("Capability");
                    if (capabilities != null && capabilities[0].IndexOf("SetScriptPartial") != -1)
                        cboFineApps.Items.Add(names[i]);
                }
            }
		}

		/// <summary>
		/// Picks the result box by the selected tab's Tag, looks up the chosen application by name
		/// and parses its HWnd property. It then builds an SSTP SEND request with event
		/// OnFINESetScriptPartial and the text as its only reference, and passes it to
		/// DSSTPSender.SendWMCopyData.
		/// </summary>
		private void btnFinePaste_Click(object sender, System.EventArgs e)
		{
			/* 送る文字列の取得 */
			string text = null;
			if( cboFineApps.Text == null)
				return;
			switch(tabMain.SelectedTab.Tag.ToString()){
				case "GAKON":
					text = txtGakonAfter.Text;
					break;
				case "MOAI":
					text = txtMoaiMoai.Text;
					break;
				case "MUNCH":
					text = txtMunchAfter.Text;
					break;
				case "PATA":
					text = txtPataResult.Text;
					break;
			}
			/* 本来の情報のみを抽出 */
            FineFMOData data = finefmo.GetApplicationData(cboFineApps.Text);
			if( data == null)
				return;
			string[] HWnds = data.GetProperty("HWnd");
			int HWnd=0;
			try{
				HWnd = int.Parse(HWnds[0]);
			}catch{
			}
			// A missing or unparsable HWnd leaves 0, and nothing is sent.
			if( HWnd == 0)
				return;
			SSTPMessage sstpm = new SSTPMessage();
			sstpm.Method = SSTPMethod.SEND;
			// This form's own window handle goes into the request as the sender window.
			sstpm.HWnd = this.Handle.ToInt32();
			sstpm.NotifyOption = SSTPNotifyOption.None;
			sstpm.References = new string[]{text};
			sstpm.Sender = "BottleTool";
			sstpm.Event = "OnFINESetScriptPartial";
			sstpm.CharSet = SSTPCharset.DEFAULT;
			DSSTPSender.SendWMCopyData( (IntPtr)HWnd, this.Handle, sstpm.GetRequest(), 1000);
		}
		#endregion
		#endregion

	}
}
