namespace FlowVis
{
	partial class Form1
	{
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.mam_MainMenu = new System.Windows.Forms.MainMenu();
			this.mei_Data = new System.Windows.Forms.MenuItem();
			this.mei_Load = new System.Windows.Forms.MenuItem();
			this.but_Load = new System.Windows.Forms.Button();
			this.grb_RenderingMode = new System.Windows.Forms.GroupBox();
			this.tap_Arrow = new System.Windows.Forms.TabPage();
			this.tap_Streamlines = new System.Windows.Forms.TabPage();
			this.tac_RenderingMode = new System.Windows.Forms.TabControl();
			this.lab_ArrowLength = new System.Windows.Forms.Label();
			this.cob_ArrowLength = new System.Windows.Forms.ComboBox();
			this.mei_Exit = new System.Windows.Forms.MenuItem();
			this.openFileDia_Load = new System.Windows.Forms.OpenFileDialog();
			this.lab_StreamIntegrationMethod = new System.Windows.Forms.Label();
			this.cob_StreamIntegrationMethod = new System.Windows.Forms.ComboBox();
			this.lab_StreamDsep = new System.Windows.Forms.Label();
			this.lab_StreamDtest = new System.Windows.Forms.Label();
			this.lab_ForegroundHighColor = new System.Windows.Forms.Label();
			this.lab_ForegroundLowColor = new System.Windows.Forms.Label();
			this.cob_ForegroundColor = new System.Windows.Forms.ComboBox();
			this.but_ForegroundHighColor = new System.Windows.Forms.Button();
			this.but_ForegroundLowColor = new System.Windows.Forms.Button();
			this.colDia_ForegroundHighColor = new System.Windows.Forms.ColorDialog();
			this.colDia_ForegroundLowColor = new System.Windows.Forms.ColorDialog();
			this.grb_ForegroudColor = new System.Windows.Forms.GroupBox();
			this.grb_BackgroundColor = new System.Windows.Forms.GroupBox();
			this.lab_BackgroundLowColor = new System.Windows.Forms.Label();
			this.cob_BackgroundColor = new System.Windows.Forms.ComboBox();
			this.but_BackgroundHighColor = new System.Windows.Forms.Button();
			this.but_BackgroundLowColor = new System.Windows.Forms.Button();
			this.colDia_BackgroundHighColor = new System.Windows.Forms.ColorDialog();
			this.colDia_BackgroundLowColor = new System.Windows.Forms.ColorDialog();
			this.lab_BackgroundHighColor = new System.Windows.Forms.Label();
			this.iml_Icons = new System.Windows.Forms.ImageList(this.components);
			this.grb_Zoom = new System.Windows.Forms.GroupBox();
			this.but_ZoomIn = new System.Windows.Forms.Button();
			this.but_ZoomOut = new System.Windows.Forms.Button();
			this.lab_ZoomIn = new System.Windows.Forms.Label();
			this.lab_ZoomOut = new System.Windows.Forms.Label();
			this.grp_RenderControl = new System.Windows.Forms.GroupBox();
			this.pan_ForeGroundLegend = new System.Windows.Forms.Panel();
			this.lab_ForeGroundLegendMax = new System.Windows.Forms.Label();
			this.lab_ForeGroundLegendMin = new System.Windows.Forms.Label();
			this.lab_BackGroundLegendMin = new System.Windows.Forms.Label();
			this.lab_BackGroundLegendMax = new System.Windows.Forms.Label();
			this.pan_BackGroundLegend = new System.Windows.Forms.Panel();
			this.lab_DatasetName = new System.Windows.Forms.Label();
			this.trb_ArrowCountX = new System.Windows.Forms.TrackBar();
			this.lab_ArrowCount = new System.Windows.Forms.Label();
			this.lab_ArrowCountX = new System.Windows.Forms.Label();
			this.lab_ArrowCountY = new System.Windows.Forms.Label();
			this.tex_ArrowCountY = new System.Windows.Forms.TextBox();
			this.trb_ArrowCountY = new System.Windows.Forms.TrackBar();
			this.tex_ArrowCountX = new System.Windows.Forms.TextBox();
			this.lab_StepSize = new System.Windows.Forms.Label();
			this.nud_StepSize = new System.Windows.Forms.NumericUpDown();
			this.but_RenderForeGround = new System.Windows.Forms.Button();
			this.but_RenderBackGround = new System.Windows.Forms.Button();
			this.chb_SameArrowCount = new System.Windows.Forms.CheckBox();
			this.meiWindow = new System.Windows.Forms.MenuItem();
			this.mei_Legend = new System.Windows.Forms.MenuItem();
			this.rab_EvenlyBased = new System.Windows.Forms.RadioButton();
			this.nud_Dsep = new System.Windows.Forms.NumericUpDown();
			this.rab_Interactiv = new System.Windows.Forms.RadioButton();
			this.but_CearSelection = new System.Windows.Forms.Button();
			this.rab_GridBased = new System.Windows.Forms.RadioButton();
			this.lab_GridSize = new System.Windows.Forms.Label();
			this.nud_GridSize = new System.Windows.Forms.NumericUpDown();
			this.nud_Dtest = new System.Windows.Forms.NumericUpDown();
			this.rab_CanvasWriteOver = new System.Windows.Forms.RadioButton();
			this.rab_CanvasBlend = new System.Windows.Forms.RadioButton();
			this.pan_CanvasDrawMode = new System.Windows.Forms.Panel();
			this.rab_LeftCanvas = new System.Windows.Forms.RadioButton();
			this.rab_MainCanvas = new System.Windows.Forms.RadioButton();
			this.rab_RightCanvas = new System.Windows.Forms.RadioButton();
			this.grb_RenderingMode.SuspendLayout();
			this.tac_RenderingMode.SuspendLayout();
			this.tap_Arrow.SuspendLayout();
			this.tap_Streamlines.SuspendLayout();
			this.grb_ForegroudColor.SuspendLayout();
			this.grb_BackgroundColor.SuspendLayout();
			this.grp_RenderControl.SuspendLayout();
			this.pan_CanvasDrawMode.SuspendLayout();
			this.grb_Zoom.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.trb_ArrowCountX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.trb_ArrowCountY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_StepSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_Dsep)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_GridSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_Dtest)).BeginInit();
			this.SuspendLayout();
			// 
			// mam_MainMenu
			// 
			this.mam_MainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mei_Data, this.meiWindow});
			// 
			// mei_Data
			// 
			this.mei_Data.Index = 0;
			this.mei_Data.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mei_Load, this.mei_Exit});
			this.mei_Data.Text = "&Data";
			// 
			// mei_Load
			// 
			this.mei_Load.Index = 0;
			this.mei_Load.Text = "&Load...";
			this.mei_Load.Click += new System.EventHandler(this.action_mei_click);
			// 
			// mei_Exit
			// 
			this.mei_Exit.Index = 1;
			this.mei_Exit.Text = "E&xit";
			this.mei_Exit.Click += new System.EventHandler(this.action_mei_click);
			// 
			// meiWindow
			// 
			this.meiWindow.Index = 1;
			this.meiWindow.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {this.mei_Legend});
			this.meiWindow.Text = "&Window";
			// 
			// mei_Legend
			// 
			this.mei_Legend.Index = 0;
			this.mei_Legend.Text = "&Legend";
			this.mei_Legend.Click += new System.EventHandler(this.action_mei_click);
			// 
			// but_Load
			// 
			this.but_Load.Location = new System.Drawing.Point(8, 8);
			this.but_Load.Name = "but_Load";
			this.but_Load.Size = new System.Drawing.Size(90, 24);
			this.but_Load.TabIndex = 1;
			this.but_Load.Text = "Load...";
			this.but_Load.Click += new System.EventHandler(this.action_but_click);
			// 
			// lab_DatasetName
			// 
			this.lab_DatasetName.Location = new System.Drawing.Point(106, 12);
			this.lab_DatasetName.Name = "lab_DatasetName";
			this.lab_DatasetName.Size = new System.Drawing.Size(270, 16);
			this.lab_DatasetName.TabIndex = 2;
			this.lab_DatasetName.Text = "No Data loaded";
			// 
			// grb_RenderingMode
			// 
			this.grb_RenderingMode.Controls.Add(this.tac_RenderingMode);
			this.grb_RenderingMode.Location = new System.Drawing.Point(8, 40);
			this.grb_RenderingMode.Name = "grb_RenderingMode";
			this.grb_RenderingMode.Size = new System.Drawing.Size(370, 250);
			this.grb_RenderingMode.TabIndex = 3;
			this.grb_RenderingMode.Text = "Rendering mode";
			// 
			// tac_RenderingMode
			// 
			this.tac_RenderingMode.Controls.Add(this.tap_Arrow);
			this.tac_RenderingMode.Controls.Add(this.tap_Streamlines);
			this.tac_RenderingMode.Location = new System.Drawing.Point(6, 18);
			this.tac_RenderingMode.Name = "tac_RenderingMode";
			this.tac_RenderingMode.Size = new System.Drawing.Size(358, 226);
			this.tac_RenderingMode.TabIndex = 4;
			this.tac_RenderingMode.SelectedIndex = 0;
			// 
			// tap_Arrow
			// 
			this.tap_Arrow.Controls.Add(this.lab_ArrowCount);
			this.tap_Arrow.Controls.Add(this.chb_SameArrowCount);
			this.tap_Arrow.Controls.Add(this.lab_ArrowCountX);
			this.tap_Arrow.Controls.Add(this.trb_ArrowCountX);
			this.tap_Arrow.Controls.Add(this.tex_ArrowCountX);
			this.tap_Arrow.Controls.Add(this.lab_ArrowCountY);
			this.tap_Arrow.Controls.Add(this.trb_ArrowCountY);
			this.tap_Arrow.Controls.Add(this.tex_ArrowCountY);
			this.tap_Arrow.Controls.Add(this.lab_ArrowLength);
			this.tap_Arrow.Controls.Add(this.cob_ArrowLength);
			this.tap_Arrow.Location = new System.Drawing.Point(4, 22);
			this.tap_Arrow.Name = "tap_Arrow";
			this.tap_Arrow.Size = new System.Drawing.Size(350, 200);
			this.tap_Arrow.TabIndex = 5;
			this.tap_Arrow.Text = "Arrow plot";
			// 
			// tap_Streamlines
			// 
			this.tap_Streamlines.Controls.Add(this.lab_StreamIntegrationMethod);
			this.tap_Streamlines.Controls.Add(this.cob_StreamIntegrationMethod);
			this.tap_Streamlines.Controls.Add(this.lab_StepSize);
			this.tap_Streamlines.Controls.Add(this.nud_StepSize);
			this.tap_Streamlines.Controls.Add(this.rab_GridBased);
			this.tap_Streamlines.Controls.Add(this.lab_GridSize);
			this.tap_Streamlines.Controls.Add(this.nud_GridSize);
			this.tap_Streamlines.Controls.Add(this.rab_EvenlyBased);
			this.tap_Streamlines.Controls.Add(this.lab_StreamDsep);
			this.tap_Streamlines.Controls.Add(this.nud_Dsep);
			this.tap_Streamlines.Controls.Add(this.lab_StreamDtest);
			this.tap_Streamlines.Controls.Add(this.nud_Dtest);
			this.tap_Streamlines.Controls.Add(this.rab_Interactiv);
			this.tap_Streamlines.Controls.Add(this.but_CearSelection);
			this.tap_Streamlines.Location = new System.Drawing.Point(4, 22);
			this.tap_Streamlines.Name = "tap_Streamlines";
			this.tap_Streamlines.Size = new System.Drawing.Size(350, 200);
			this.tap_Streamlines.TabIndex = 6;
			this.tap_Streamlines.Text = "Streamlines";
			// 
			// lab_ArrowCount
			// 
			this.lab_ArrowCount.Location = new System.Drawing.Point(6, 10);
			this.lab_ArrowCount.Name = "lab_ArrowCount";
			this.lab_ArrowCount.Size = new System.Drawing.Size(80, 16);
			this.lab_ArrowCount.TabIndex = 7;
			this.lab_ArrowCount.Text = "Arrow count";
			// 
			// chb_SameArrowCount
			// 
			this.chb_SameArrowCount.Location = new System.Drawing.Point(140, 7);
			this.chb_SameArrowCount.Name = "chb_SameArrowCount";
			this.chb_SameArrowCount.Size = new System.Drawing.Size(160, 20);
			this.chb_SameArrowCount.TabIndex = 8;
			this.chb_SameArrowCount.Text = "same count in X and Y";
			// 
			// lab_ArrowCountX
			// 
			this.lab_ArrowCountX.Location = new System.Drawing.Point(6, 40);
			this.lab_ArrowCountX.Name = "lab_ArrowCountX";
			this.lab_ArrowCountX.Size = new System.Drawing.Size(20, 16);
			this.lab_ArrowCountX.TabIndex = 9;
			this.lab_ArrowCountX.Text = "X";
			// 
			// trb_ArrowCountX
			// 
			this.trb_ArrowCountX.Minimum = 1;
			this.trb_ArrowCountX.Maximum = 100;
			this.trb_ArrowCountX.TickFrequency = 10;
			this.trb_ArrowCountX.Value = 30;
			this.trb_ArrowCountX.Location = new System.Drawing.Point(26, 34);
			this.trb_ArrowCountX.Name = "trb_ArrowCountX";
			this.trb_ArrowCountX.Size = new System.Drawing.Size(260, 45);
			this.trb_ArrowCountX.TabIndex = 10;
			this.trb_ArrowCountX.Scroll += new System.EventHandler(this.action_trb_scroll);
			// 
			// tex_ArrowCountX
			// 
			this.tex_ArrowCountX.Location = new System.Drawing.Point(292, 38);
			this.tex_ArrowCountX.Name = "tex_ArrowCountX";
			this.tex_ArrowCountX.Size = new System.Drawing.Size(50, 20);
			this.tex_ArrowCountX.TabIndex = 11;
			this.tex_ArrowCountX.Text = "30";
			this.tex_ArrowCountX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.action_tex_keyDown);
			// 
			// lab_ArrowCountY
			// 
			this.lab_ArrowCountY.Location = new System.Drawing.Point(6, 90);
			this.lab_ArrowCountY.Name = "lab_ArrowCountY";
			this.lab_ArrowCountY.Size = new System.Drawing.Size(20, 16);
			this.lab_ArrowCountY.TabIndex = 12;
			this.lab_ArrowCountY.Text = "Y";
			// 
			// trb_ArrowCountY
			// 
			this.trb_ArrowCountY.Minimum = 1;
			this.trb_ArrowCountY.Maximum = 100;
			this.trb_ArrowCountY.TickFrequency = 10;
			this.trb_ArrowCountY.Value = 30;
			this.trb_ArrowCountY.Location = new System.Drawing.Point(26, 84);
			this.trb_ArrowCountY.Name = "trb_ArrowCountY";
			this.trb_ArrowCountY.Size = new System.Drawing.Size(260, 45);
			this.trb_ArrowCountY.TabIndex = 13;
			this.trb_ArrowCountY.Scroll += new System.EventHandler(this.action_trb_scroll);
			// 
			// tex_ArrowCountY
			// 
			this.tex_ArrowCountY.Location = new System.Drawing.Point(292, 88);
			this.tex_ArrowCountY.Name = "tex_ArrowCountY";
			this.tex_ArrowCountY.Size = new System.Drawing.Size(50, 20);
			this.tex_ArrowCountY.TabIndex = 14;
			this.tex_ArrowCountY.Text = "30";
			this.tex_ArrowCountY.KeyDown += new System.Windows.Forms.KeyEventHandler(this.action_tex_keyDown);
			// 
			// lab_ArrowLength
			// 
			this.lab_ArrowLength.Location = new System.Drawing.Point(6, 144);
			this.lab_ArrowLength.Name = "lab_ArrowLength";
			this.lab_ArrowLength.Size = new System.Drawing.Size(90, 16);
			this.lab_ArrowLength.TabIndex = 15;
			this.lab_ArrowLength.Text = "Arrow length";
			// 
			// cob_ArrowLength
			// 
			this.cob_ArrowLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cob_ArrowLength.Items.AddRange(new object[] {"constant", "pressure", "vorticity", "speed"});
			this.cob_ArrowLength.Location = new System.Drawing.Point(100, 140);
			this.cob_ArrowLength.Name = "cob_ArrowLength";
			this.cob_ArrowLength.Size = new System.Drawing.Size(180, 21);
			this.cob_ArrowLength.TabIndex = 16;
			this.cob_ArrowLength.SelectedIndexChanged += new System.EventHandler(this.action_cob_selectedIndexChanged);
			// 
			// lab_StreamIntegrationMethod
			// 
			this.lab_StreamIntegrationMethod.Location = new System.Drawing.Point(6, 10);
			this.lab_StreamIntegrationMethod.Name = "lab_StreamIntegrationMethod";
			this.lab_StreamIntegrationMethod.Size = new System.Drawing.Size(100, 16);
			this.lab_StreamIntegrationMethod.TabIndex = 17;
			this.lab_StreamIntegrationMethod.Text = "Integration";
			// 
			// cob_StreamIntegrationMethod
			// 
			this.cob_StreamIntegrationMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cob_StreamIntegrationMethod.Items.AddRange(new object[] {"Euler", "Runge-Kutta"});
			this.cob_StreamIntegrationMethod.Location = new System.Drawing.Point(110, 6);
			this.cob_StreamIntegrationMethod.Name = "cob_StreamIntegrationMethod";
			this.cob_StreamIntegrationMethod.Size = new System.Drawing.Size(150, 21);
			this.cob_StreamIntegrationMethod.TabIndex = 18;
			this.cob_StreamIntegrationMethod.SelectedIndexChanged += new System.EventHandler(this.action_cob_selectedIndexChanged);
			// 
			// lab_StepSize
			// 
			this.lab_StepSize.Location = new System.Drawing.Point(6, 38);
			this.lab_StepSize.Name = "lab_StepSize";
			this.lab_StepSize.Size = new System.Drawing.Size(100, 16);
			this.lab_StepSize.TabIndex = 19;
			this.lab_StepSize.Text = "Step size";
			// 
			// nud_StepSize
			// 
			this.nud_StepSize.DecimalPlaces = 2;
			this.nud_StepSize.Increment = new decimal(new int[] {1, 0, 0, 131072});
			this.nud_StepSize.Minimum = new decimal(new int[] {1, 0, 0, 131072});
			this.nud_StepSize.Maximum = new decimal(new int[] {10, 0, 0, 0});
			this.nud_StepSize.Value = new decimal(new int[] {5, 0, 0, 131072});
			this.nud_StepSize.Location = new System.Drawing.Point(110, 35);
			this.nud_StepSize.Name = "nud_StepSize";
			this.nud_StepSize.Size = new System.Drawing.Size(70, 20);
			this.nud_StepSize.TabIndex = 20;
			// 
			// rab_GridBased
			// 
			this.rab_GridBased.Location = new System.Drawing.Point(6, 66);
			this.rab_GridBased.Name = "rab_GridBased";
			this.rab_GridBased.Size = new System.Drawing.Size(110, 20);
			this.rab_GridBased.TabIndex = 21;
			this.rab_GridBased.Text = "Grid based";
			this.rab_GridBased.CheckedChanged += new System.EventHandler(this.action_rab_CheckedChanged);
			// 
			// lab_GridSize
			// 
			this.lab_GridSize.Location = new System.Drawing.Point(130, 68);
			this.lab_GridSize.Name = "lab_GridSize";
			this.lab_GridSize.Size = new System.Drawing.Size(105, 16);
			this.lab_GridSize.TabIndex = 22;
			this.lab_GridSize.Text = "Grid size (%)";
			// 
			// nud_GridSize
			// 
			this.nud_GridSize.Increment = new decimal(new int[] {1, 0, 0, 0});
			this.nud_GridSize.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.nud_GridSize.Maximum = new decimal(new int[] {100, 0, 0, 0});
			this.nud_GridSize.Value = new decimal(new int[] {10, 0, 0, 0});
			this.nud_GridSize.Location = new System.Drawing.Point(240, 65);
			this.nud_GridSize.Name = "nud_GridSize";
			this.nud_GridSize.Size = new System.Drawing.Size(70, 20);
			this.nud_GridSize.TabIndex = 23;
			// 
			// rab_EvenlyBased
			// 
			this.rab_EvenlyBased.Location = new System.Drawing.Point(6, 94);
			this.rab_EvenlyBased.Name = "rab_EvenlyBased";
			this.rab_EvenlyBased.Size = new System.Drawing.Size(110, 20);
			this.rab_EvenlyBased.TabIndex = 24;
			this.rab_EvenlyBased.Text = "Evenly spaced";
			this.rab_EvenlyBased.CheckedChanged += new System.EventHandler(this.action_rab_CheckedChanged);
			// 
			// lab_StreamDsep
			// 
			this.lab_StreamDsep.Location = new System.Drawing.Point(130, 96);
			this.lab_StreamDsep.Name = "lab_StreamDsep";
			this.lab_StreamDsep.Size = new System.Drawing.Size(105, 16);
			this.lab_StreamDsep.TabIndex = 25;
			this.lab_StreamDsep.Text = "Dsep (% width)";
			// 
			// nud_Dsep
			// 
			this.nud_Dsep.DecimalPlaces = 1;
			this.nud_Dsep.Increment = new decimal(new int[] {5, 0, 0, 65536});
			this.nud_Dsep.Minimum = new decimal(new int[] {1, 0, 0, 65536});
			this.nud_Dsep.Maximum = new decimal(new int[] {100, 0, 0, 0});
			this.nud_Dsep.Value = new decimal(new int[] {20, 0, 0, 65536});
			this.nud_Dsep.Location = new System.Drawing.Point(240, 93);
			this.nud_Dsep.Name = "nud_Dsep";
			this.nud_Dsep.Size = new System.Drawing.Size(70, 20);
			this.nud_Dsep.TabIndex = 26;
			// 
			// lab_StreamDtest
			// 
			this.lab_StreamDtest.Location = new System.Drawing.Point(130, 122);
			this.lab_StreamDtest.Name = "lab_StreamDtest";
			this.lab_StreamDtest.Size = new System.Drawing.Size(105, 16);
			this.lab_StreamDtest.TabIndex = 27;
			this.lab_StreamDtest.Text = "Dtest (% Dsep)";
			// 
			// nud_Dtest
			// 
			this.nud_Dtest.Increment = new decimal(new int[] {1, 0, 0, 0});
			this.nud_Dtest.Minimum = new decimal(new int[] {1, 0, 0, 0});
			this.nud_Dtest.Maximum = new decimal(new int[] {100, 0, 0, 0});
			this.nud_Dtest.Value = new decimal(new int[] {50, 0, 0, 0});
			this.nud_Dtest.Location = new System.Drawing.Point(240, 119);
			this.nud_Dtest.Name = "nud_Dtest";
			this.nud_Dtest.Size = new System.Drawing.Size(70, 20);
			this.nud_Dtest.TabIndex = 28;
			// 
			// rab_Interactiv
			// 
			this.rab_Interactiv.Location = new System.Drawing.Point(6, 150);
			this.rab_Interactiv.Name = "rab_Interactiv";
			this.rab_Interactiv.Size = new System.Drawing.Size(110, 20);
			this.rab_Interactiv.TabIndex = 29;
			this.rab_Interactiv.Text = "Interactive";
			this.rab_Interactiv.CheckedChanged += new System.EventHandler(this.action_rab_CheckedChanged);
			// 
			// but_CearSelection
			// 
			this.but_CearSelection.Location = new System.Drawing.Point(130, 148);
			this.but_CearSelection.Name = "but_CearSelection";
			this.but_CearSelection.Size = new System.Drawing.Size(100, 24);
			this.but_CearSelection.TabIndex = 30;
			this.but_CearSelection.Text = "Clear seeds";
			this.but_CearSelection.Click += new System.EventHandler(this.action_but_click);
			// 
			// grb_ForegroudColor
			// 
			this.grb_ForegroudColor.Controls.Add(this.cob_ForegroundColor);
			this.grb_ForegroudColor.Controls.Add(this.but_ForegroundLowColor);
			this.grb_ForegroudColor.Controls.Add(this.lab_ForegroundLowColor);
			this.grb_ForegroudColor.Controls.Add(this.but_ForegroundHighColor);
			this.grb_ForegroudColor.Controls.Add(this.lab_ForegroundHighColor);
			this.grb_ForegroudColor.Controls.Add(this.pan_ForeGroundLegend);
			this.grb_ForegroudColor.Controls.Add(this.lab_ForeGroundLegendMax);
			this.grb_ForegroudColor.Controls.Add(this.lab_ForeGroundLegendMin);
			this.grb_ForegroudColor.Location = new System.Drawing.Point(8, 296);
			this.grb_ForegroudColor.Name = "grb_ForegroudColor";
			this.grb_ForegroudColor.Size = new System.Drawing.Size(370, 100);
			this.grb_ForegroudColor.TabIndex = 31;
			this.grb_ForegroudColor.Text = "Foreground colour";
			// 
			// cob_ForegroundColor
			// 
			this.cob_ForegroundColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cob_ForegroundColor.Items.AddRange(new object[] {"constant", "pressure", "vorticity", "speed"});
			this.cob_ForegroundColor.Location = new System.Drawing.Point(8, 20);
			this.cob_ForegroundColor.Name = "cob_ForegroundColor";
			this.cob_ForegroundColor.Size = new System.Drawing.Size(250, 21);
			this.cob_ForegroundColor.TabIndex = 32;
			this.cob_ForegroundColor.SelectedIndexChanged += new System.EventHandler(this.action_cob_selectedIndexChanged);
			// 
			// but_ForegroundLowColor
			// 
			this.but_ForegroundLowColor.Location = new System.Drawing.Point(8, 52);
			this.but_ForegroundLowColor.Name = "but_ForegroundLowColor";
			this.but_ForegroundLowColor.Size = new System.Drawing.Size(60, 24);
			this.but_ForegroundLowColor.TabIndex = 33;
			this.but_ForegroundLowColor.Text = "Low...";
			this.but_ForegroundLowColor.Click += new System.EventHandler(this.action_but_click);
			// 
			// lab_ForegroundLowColor
			// 
			this.lab_ForegroundLowColor.Location = new System.Drawing.Point(72, 54);
			this.lab_ForegroundLowColor.Name = "lab_ForegroundLowColor";
			this.lab_ForegroundLowColor.Size = new System.Drawing.Size(20, 20);
			this.lab_ForegroundLowColor.TabIndex = 34;
			this.lab_ForegroundLowColor.Text = "";
			this.lab_ForegroundLowColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			// 
			// but_ForegroundHighColor
			// 
			this.but_ForegroundHighColor.Location = new System.Drawing.Point(110, 52);
			this.but_ForegroundHighColor.Name = "but_ForegroundHighColor";
			this.but_ForegroundHighColor.Size = new System.Drawing.Size(60, 24);
			this.but_ForegroundHighColor.TabIndex = 35;
			this.but_ForegroundHighColor.Text = "High...";
			this.but_ForegroundHighColor.Click += new System.EventHandler(this.action_but_click);
			// 
			// lab_ForegroundHighColor
			// 
			this.lab_ForegroundHighColor.Location = new System.Drawing.Point(174, 54);
			this.lab_ForegroundHighColor.Name = "lab_ForegroundHighColor";
			this.lab_ForegroundHighColor.Size = new System.Drawing.Size(20, 20);
			this.lab_ForegroundHighColor.TabIndex = 36;
			this.lab_ForegroundHighColor.Text = "";
			this.lab_ForegroundHighColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			// 
			// pan_ForeGroundLegend
			// 
			this.pan_ForeGroundLegend.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pan_ForeGroundLegend.Location = new System.Drawing.Point(270, 18);
			this.pan_ForeGroundLegend.Name = "pan_ForeGroundLegend";
			this.pan_ForeGroundLegend.Size = new System.Drawing.Size(24, 74);
			this.pan_ForeGroundLegend.TabIndex = 37;
			this.pan_ForeGroundLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.action_pan__Paint);
			// 
			// lab_ForeGroundLegendMax
			// 
			this.lab_ForeGroundLegendMax.Location = new System.Drawing.Point(300, 18);
			this.lab_ForeGroundLegendMax.Name = "lab_ForeGroundLegendMax";
			this.lab_ForeGroundLegendMax.Size = new System.Drawing.Size(60, 16);
			this.lab_ForeGroundLegendMax.TabIndex = 38;
			this.lab_ForeGroundLegendMax.Text = "max";
			// 
			// lab_ForeGroundLegendMin
			// 
			this.lab_ForeGroundLegendMin.Location = new System.Drawing.Point(300, 76);
			this.lab_ForeGroundLegendMin.Name = "lab_ForeGroundLegendMin";
			this.lab_ForeGroundLegendMin.Size = new System.Drawing.Size(60, 16);
			this.lab_ForeGroundLegendMin.TabIndex = 39;
			this.lab_ForeGroundLegendMin.Text = "min";
			// 
			// grb_BackgroundColor
			// 
			this.grb_BackgroundColor.Controls.Add(this.cob_BackgroundColor);
			this.grb_BackgroundColor.Controls.Add(this.but_BackgroundLowColor);
			this.grb_BackgroundColor.Controls.Add(this.lab_BackgroundLowColor);
			this.grb_BackgroundColor.Controls.Add(this.but_BackgroundHighColor);
			this.grb_BackgroundColor.Controls.Add(this.lab_BackgroundHighColor);
			this.grb_BackgroundColor.Controls.Add(this.pan_BackGroundLegend);
			this.grb_BackgroundColor.Controls.Add(this.lab_BackGroundLegendMax);
			this.grb_BackgroundColor.Controls.Add(this.lab_BackGroundLegendMin);
			this.grb_BackgroundColor.Location = new System.Drawing.Point(8, 402);
			this.grb_BackgroundColor.Name = "grb_BackgroundColor";
			this.grb_BackgroundColor.Size = new System.Drawing.Size(370, 100);
			this.grb_BackgroundColor.TabIndex = 40;
			this.grb_BackgroundColor.Text = "Background colour";
			// 
			// cob_BackgroundColor
			// 
			this.cob_BackgroundColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cob_BackgroundColor.Items.AddRange(new object[] {"constant", "pressure", "vorticity", "speed"});
			this.cob_BackgroundColor.Location = new System.Drawing.Point(8, 20);
			this.cob_BackgroundColor.Name = "cob_BackgroundColor";
			this.cob_BackgroundColor.Size = new System.Drawing.Size(250, 21);
			this.cob_BackgroundColor.TabIndex = 41;
			this.cob_BackgroundColor.SelectedIndexChanged += new System.EventHandler(this.action_cob_selectedIndexChanged);
			// 
			// but_BackgroundLowColor
			// 
			this.but_BackgroundLowColor.Location = new System.Drawing.Point(8, 52);
			this.but_BackgroundLowColor.Name = "but_BackgroundLowColor";
			this.but_BackgroundLowColor.Size = new System.Drawing.Size(60, 24);
			this.but_BackgroundLowColor.TabIndex = 42;
			this.but_BackgroundLowColor.Text = "Low...";
			this.but_BackgroundLowColor.Click += new System.EventHandler(this.action_but_click);
			// 
			// lab_BackgroundLowColor
			// 
			this.lab_BackgroundLowColor.Location = new System.Drawing.Point(72, 54);
			this.lab_BackgroundLowColor.Name = "lab_BackgroundLowColor";
			this.lab_BackgroundLowColor.Size = new System.Drawing.Size(20, 20);
			this.lab_BackgroundLowColor.TabIndex = 43;
			this.lab_BackgroundLowColor.Text = "";
			this.lab_BackgroundLowColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			// 
			// but_BackgroundHighColor
			// 
			this.but_BackgroundHighColor.Location = new System.Drawing.Point(110, 52);
			this.but_BackgroundHighColor.Name = "but_BackgroundHighColor";
			this.but_BackgroundHighColor.Size = new System.Drawing.Size(60, 24);
			this.but_BackgroundHighColor.TabIndex = 44;
			this.but_BackgroundHighColor.Text = "High...";
			this.but_BackgroundHighColor.Click += new System.EventHandler(this.action_but_click);
			// 
			// lab_BackgroundHighColor
			// 
			this.lab_BackgroundHighColor.Location = new System.Drawing.Point(174, 54);
			this.lab_BackgroundHighColor.Name = "lab_BackgroundHighColor";
			this.lab_BackgroundHighColor.Size = new System.Drawing.Size(20, 20);
			this.lab_BackgroundHighColor.TabIndex = 45;
			this.lab_BackgroundHighColor.Text = "";
			this.lab_BackgroundHighColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			// 
			// pan_BackGroundLegend
			// 
			this.pan_BackGroundLegend.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pan_BackGroundLegend.Location = new System.Drawing.Point(270, 18);
			this.pan_BackGroundLegend.Name = "pan_BackGroundLegend";
			this.pan_BackGroundLegend.Size = new System.Drawing.Size(24, 74);
			this.pan_BackGroundLegend.TabIndex = 46;
			this.pan_BackGroundLegend.Paint += new System.Windows.Forms.PaintEventHandler(this.action_pan__Paint);
			// 
			// lab_BackGroundLegendMax
			// 
			this.lab_BackGroundLegendMax.Location = new System.Drawing.Point(300, 18);
			this.lab_BackGroundLegendMax.Name = "lab_BackGroundLegendMax";
			this.lab_BackGroundLegendMax.Size = new System.Drawing.Size(60, 16);
			this.lab_BackGroundLegendMax.TabIndex = 47;
			this.lab_BackGroundLegendMax.Text = "max";
			// 
			// lab_BackGroundLegendMin
			// 
			this.lab_BackGroundLegendMin.Location = new System.Drawing.Point(300, 76);
			this.lab_BackGroundLegendMin.Name = "lab_BackGroundLegendMin";
			this.lab_BackGroundLegendMin.Size = new System.Drawing.Size(60, 16);
			this.lab_BackGroundLegendMin.TabIndex = 48;
			this.lab_BackGroundLegendMin.Text = "min";
			// 
			// grp_RenderControl
			// 
			this.grp_RenderControl.Controls.Add(this.but_RenderForeGround);
			this.grp_RenderControl.Controls.Add(this.but_RenderBackGround);
			this.grp_RenderControl.Controls.Add(this.pan_CanvasDrawMode);
			this.grp_RenderControl.Controls.Add(this.rab_MainCanvas);
			this.grp_RenderControl.Controls.Add(this.rab_LeftCanvas);
			this.grp_RenderControl.Controls.Add(this.rab_RightCanvas);
			this.grp_RenderControl.Location = new System.Drawing.Point(8, 508);
			this.grp_RenderControl.Name = "grp_RenderControl";
			this.grp_RenderControl.Size = new System.Drawing.Size(370, 110);
			this.grp_RenderControl.TabIndex = 49;
			this.grp_RenderControl.Text = "Render";
			// 
			// but_RenderForeGround
			// 
			this.but_RenderForeGround.Location = new System.Drawing.Point(8, 20);
			this.but_RenderForeGround.Name = "but_RenderForeGround";
			this.but_RenderForeGround.Size = new System.Drawing.Size(130, 26);
			this.but_RenderForeGround.TabIndex = 50;
			this.but_RenderForeGround.Text = "Render Foreground";
			this.but_RenderForeGround.Click += new System.EventHandler(this.action_but_click);
			// 
			// but_RenderBackGround
			// 
			this.but_RenderBackGround.Location = new System.Drawing.Point(8, 52);
			this.but_RenderBackGround.Name = "but_RenderBackGround";
			this.but_RenderBackGround.Size = new System.Drawing.Size(130, 26);
			this.but_RenderBackGround.TabIndex = 51;
			this.but_RenderBackGround.Text = "Render Background";
			this.but_RenderBackGround.Click += new System.EventHandler(this.action_but_click);
			// 
			// pan_CanvasDrawMode
			// 
			this.pan_CanvasDrawMode.Controls.Add(this.rab_CanvasWriteOver);
			this.pan_CanvasDrawMode.Controls.Add(this.rab_CanvasBlend);
			this.pan_CanvasDrawMode.Location = new System.Drawing.Point(150, 18);
			this.pan_CanvasDrawMode.Name = "pan_CanvasDrawMode";
			this.pan_CanvasDrawMode.Size = new System.Drawing.Size(100, 60);
			this.pan_CanvasDrawMode.TabIndex = 52;
			// 
			// rab_CanvasWriteOver
			// 
			this.rab_CanvasWriteOver.Location = new System.Drawing.Point(4, 2);
			this.rab_CanvasWriteOver.Name = "rab_CanvasWriteOver";
			this.rab_CanvasWriteOver.Size = new System.Drawing.Size(90, 20);
			this.rab_CanvasWriteOver.TabIndex = 53;
			this.rab_CanvasWriteOver.Text = "Overwrite";
			this.rab_CanvasWriteOver.Checked = true;
			this.rab_CanvasWriteOver.CheckedChanged += new System.EventHandler(this.action_rab_CheckedChanged);
			// 
			// rab_CanvasBlend
			// 
			this.rab_CanvasBlend.Location = new System.Drawing.Point(4, 28);
			this.rab_CanvasBlend.Name = "rab_CanvasBlend";
			this.rab_CanvasBlend.Size = new System.Drawing.Size(90, 20);
			this.rab_CanvasBlend.TabIndex = 54;
			this.rab_CanvasBlend.Text = "Blend";
			this.rab_CanvasBlend.CheckedChanged += new System.EventHandler(this.action_rab_CheckedChanged);
			// 
			// rab_MainCanvas
			// 
			this.rab_MainCanvas.Location = new System.Drawing.Point(260, 18);
			this.rab_MainCanvas.Name = "rab_MainCanvas";
			this.rab_MainCanvas.Size = new System.Drawing.Size(100, 20);
			this.rab_MainCanvas.TabIndex = 55;
			this.rab_MainCanvas.Text = "Main canvas";
			this.rab_MainCanvas.Checked = true;
			this.rab_MainCanvas.CheckedChanged += new System.EventHandler(this.action_rab_CheckedChanged);
			// 
			// rab_LeftCanvas
			// 
			this.rab_LeftCanvas.Location = new System.Drawing.Point(260, 42);
			this.rab_LeftCanvas.Name = "rab_LeftCanvas";
			this.rab_LeftCanvas.Size = new System.Drawing.Size(100, 20);
			this.rab_LeftCanvas.TabIndex = 56;
			this.rab_LeftCanvas.Text = "Left canvas";
			this.rab_LeftCanvas.CheckedChanged += new System.EventHandler(this.action_rab_CheckedChanged);
			// 
			// rab_RightCanvas
			// 
			this.rab_RightCanvas.Location = new System.Drawing.Point(260, 66);
			this.rab_RightCanvas.Name = "rab_RightCanvas";
			this.rab_RightCanvas.Size = new System.Drawing.Size(100, 20);
			this.rab_RightCanvas.TabIndex = 57;
			this.rab_RightCanvas.Text = "Right canvas";
			this.rab_RightCanvas.CheckedChanged += new System.EventHandler(this.action_rab_CheckedChanged);
			// 
			// grb_Zoom
			// 
			this.grb_Zoom.Controls.Add(this.but_ZoomIn);
			this.grb_Zoom.Controls.Add(this.lab_ZoomIn);
			this.grb_Zoom.Controls.Add(this.but_ZoomOut);
			this.grb_Zoom.Controls.Add(this.lab_ZoomOut);
			this.grb_Zoom.Location = new System.Drawing.Point(8, 624);
			this.grb_Zoom.Name = "grb_Zoom";
			this.grb_Zoom.Size = new System.Drawing.Size(370, 50);
			this.grb_Zoom.TabIndex = 58;
			this.grb_Zoom.Text = "Zoom";
			// 
			// but_ZoomIn
			// 
			this.but_ZoomIn.Location = new System.Drawing.Point(8, 18);
			this.but_ZoomIn.Name = "but_ZoomIn";
			this.but_ZoomIn.Size = new System.Drawing.Size(30, 24);
			this.but_ZoomIn.TabIndex = 59;
			this.but_ZoomIn.Text = "+";
			this.but_ZoomIn.Click += new System.EventHandler(this.action_but_click);
			// 
			// lab_ZoomIn
			// 
			this.lab_ZoomIn.Location = new System.Drawing.Point(42, 23);
			this.lab_ZoomIn.Name = "lab_ZoomIn";
			this.lab_ZoomIn.Size = new System.Drawing.Size(60, 16);
			this.lab_ZoomIn.TabIndex = 60;
			this.lab_ZoomIn.Text = "Zoom in";
			// 
			// but_ZoomOut
			// 
			this.but_ZoomOut.Location = new System.Drawing.Point(120, 18);
			this.but_ZoomOut.Name = "but_ZoomOut";
			this.but_ZoomOut.Size = new System.Drawing.Size(30, 24);
			this.but_ZoomOut.TabIndex = 61;
			this.but_ZoomOut.Text = "-";
			this.but_ZoomOut.Click += new System.EventHandler(this.action_but_click);
			// 
			// lab_ZoomOut
			// 
			this.lab_ZoomOut.Location = new System.Drawing.Point(154, 23);
			this.lab_ZoomOut.Name = "lab_ZoomOut";
			this.lab_ZoomOut.Size = new System.Drawing.Size(70, 16);
			this.lab_ZoomOut.TabIndex = 62;
			this.lab_ZoomOut.Text = "Zoom out";
			// 
			// iml_Icons
			// 
			this.iml_Icons.ImageSize = new System.Drawing.Size(16, 16);
			this.iml_Icons.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// openFileDia_Load
			// 
			this.openFileDia_Load.Filter = "Grid files (*.gri)|*.gri";
			this.openFileDia_Load.Title = "Load dataset";
			this.openFileDia_Load.FileOk += new System.ComponentModel.CancelEventHandler(this.action_openFileDia_FileOk);
			// 
			// Form1
			// 
			this.ClientSize = new System.Drawing.Size(386, 682);
			this.Controls.Add(this.but_Load);
			this.Controls.Add(this.lab_DatasetName);
			this.Controls.Add(this.grb_RenderingMode);
			this.Controls.Add(this.grb_ForegroudColor);
			this.Controls.Add(this.grb_BackgroundColor);
			this.Controls.Add(this.grp_RenderControl);
			this.Controls.Add(this.grb_Zoom);
			this.Menu = this.mam_MainMenu;
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Location = new System.Drawing.Point(0, 0);
			this.Text = "FlowVis";
			((System.ComponentModel.ISupportInitialize)(this.trb_ArrowCountX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.trb_ArrowCountY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_StepSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_Dsep)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_GridSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nud_Dtest)).EndInit();
			this.grb_RenderingMode.ResumeLayout(false);
			this.tac_RenderingMode.ResumeLayout(false);
			this.tap_Arrow.ResumeLayout(false);
			this.tap_Streamlines.ResumeLayout(false);
			this.grb_ForegroudColor.ResumeLayout(false);
			this.grb_BackgroundColor.ResumeLayout(false);
			this.grp_RenderControl.ResumeLayout(false);
			this.pan_CanvasDrawMode.ResumeLayout(false);
			this.grb_Zoom.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion
	}
}
