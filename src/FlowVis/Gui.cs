/*
 * Runs the main window of a flow viewer. The window loads a grid file and a matching data file on
 * a background worker, fills a three-dimensional sample array along with its spatial bounds and
 * value ranges, and hands the results to a Loader; the Loader's textures and data then go to the
 * Renderer. The Open button picks both files and starts the worker. When the load completes,
 * InitNewLoader resets the three transfer function controls and calls many settings handlers once,
 * so the renderer starts from the control defaults. After that, most handlers write renderer
 * properties and redraw. All of them share the single renderer created in the constructor.
 */
namespace Flowvis
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using Microsoft.DirectX;

    /// <summary>
    /// Form that owns every control, the renderer and the last loaded sample data. Its handlers are
    /// the only path by which settings reach the renderer.
    /// </summary>
    public class Gui : Form
    {
        #region Variables

        /// <summary>
        /// Restores the renderer panel's anchoring after the window leaves the minimized state. It
        /// matches the anchors the designer code sets on that panel.
        /// </summary>
        private const AnchorStyles ALL_ANCHOR = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
        public const int Constant = -1;
        internal Panel panelRenderer;

        #region In function InitializeComponent()

        private Button buttonOpen;
        private System.ComponentModel.IContainer components = null;
        private OpenFileDialog openFileDialog;
        private BackgroundWorker backgroundWorkerLoad;
        private Panel panelBg;
        private ComboBox comboBoxBgColor;
        private ComboBox comboBoxStreamlineColor;
        private ComboBox comboBoxArrowsColor;
        private Label labelArrowsCbColor;
        private ComboBox comboBoxArrowsSize;
        private ComboBox comboBoxStreamlineIntegrationMethod;
        private Label labelArrowsDistance;
        private Label labelArrowsCbSize;
        private Label labelBgColor;
        private Label labelArrowsSize;
        private Label labelStreamlinesColored;
        private Label labelStreamlinesIntMet;
        private TrackBar trackBarArrowsDistance;
        private TrackBar trackBarArrowsSize;
        private CheckBox checkBoxArrows;
        private CheckBox checkBoxBg;
        private CheckBox checkBoxStreamlines;
        private Panel panelStreamline;
        private Panel panelArrows;
        private Panel panelSettings;
        /// <summary>
        /// Created in InitializeComponent with Renderer, Device and ShaderTextureTarget set to
        /// null. The constructor fills them in once the renderer exists.
        /// </summary>
        private TFunc transferBg;
        private TFunc transferArrows;
        private TFunc transferStreamlines;
        private Label labelTransfBg;
        private Label labelTransfArrwows;
        private Label labelTransfStreamlines;
        private Label labelTransf;
        private Label labelTransfOpaccity;
        private Label labelTransfColor;
        private TrackBar trackBarDSep;
        private Label labelDTest;
        private TrackBar trackBarDTest;
        private Label labelDSep;
        private CheckBox checkBoxTapering;
        private TrackBar trackBarTapering;
        private TrackBar tbPeriodlength;
        private Label lblTexture;
        private ComboBox cmbTexture;
        private Label lblCmbTexture;
        private Label lblGlyphSize;
        private TrackBar tbGlyphSize;
        private CheckBox chkGlyph;
        private Label lblDsepValue;
        private Label lblDtestValue;
        private Label lblTaperingValue;
        private Label lblPeriodValue;
        private Label lblGlyphValue;
        #endregion

        /// <summary>
        /// Created once in the constructor and used by nearly every handler. The only shown handler
        /// that runs before it exists is Gui_SizeChanged, and it checks for null.
        /// </summary>
        private Renderer renderer;
        private string filename = "";
        /// <summary>
        /// Set to true only by a successful LoadFile, and never cleared in this class. After a
        /// first successful load, later cancelled or failed loads therefore leave the settings
        /// enabled.
        /// </summary>
        private bool fileLoaded = false;
        /// <summary>
        /// True between ResizeBegin and ResizeEnd. Gui_SizeChanged reads it to skip redraws while
        /// the user drags a border.
        /// </summary>
        private bool isResizing = false;
        private Loader loader;
        /// <summary>
        /// Last window state seen by OnResize. It starts as the enum default, Normal, so the first
        /// minimize is detected as a change.
        /// </summary>
        private FormWindowState formWindowState;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Indexed [z, y, x] to match the order in which both files are read, with x varying
        /// fastest. LoadFile overwrites it on each load, and it is set to null when a load is
        /// cancelled.
        /// </summary>
        private SamplePoint[, ,] dataSamples;

        /// <summary>
        /// Shared with LoadFile, which builds it from the header and then widens its bounds sample
        /// by sample. A cancelled load leaves it partly updated.
        /// </summary>
        private MainData _mainData;

        private Extremwerte _extremWerte;

        /// <summary>
        /// Grid description parsed from the header of the grid file. The counts are ushort, so a
        /// header dimension above 65535, or a negative one, makes ushort.Parse throw, and the load
        /// is reported as failed.
        /// </summary>
        public struct MainData
        {
            public ushort _countX;
            public ushort _countY;
            public ushort _countZ;
            public int _iScalarwerte;
            public int _iTimeSteps;
            public float _fDuration;
            public Vector3 gridMinPos;
            public Vector3 gridMaxPos;
            /// <summary>
            /// gridSize is gridMaxPos minus gridMinPos, computed after the grid pass. LoadFile
            /// passes gridExpSize as a zero vector.
            /// </summary>
            public Vector3 gridSize;
            public Vector3 gridExpSize;

            public MainData(ushort countX, ushort countY, ushort countZ, int scalarCount, int timeStepAmount,
                float timeStepDur, Vector3 gridMinPos, Vector3 gridMaxPos, Vector3 gridSize,
                Vector3 resampledSize)
            {
                _countX = countX;
                _countY = countY;
                _countZ = countZ;
                _iScalarwerte = scalarCount;
                _iTimeSteps = timeStepAmount;
                _fDuration = timeStepDur;
                this.gridMinPos = gridMinPos;
                this.gridMaxPos = gridMaxPos;
                this.gridSize = gridSize;
                gridExpSize = resampledSize;
            }
        }

        /// <summary>
        /// Minimum and maximum of velocity magnitude, pressure and vorticity over all samples.
        /// LoadFile starts each minimum at float.MaxValue and each maximum at float.MinValue, so
        /// the first sample sets both. With zero samples they keep those starting values.
        /// </summary>
        public struct Extremwerte
        {
            public float minVelocity;
            public float maxVelocity;
            public float minPressure;
            public float maxPressure;
            public float minVorticity;
            public float maxVorticity;
        }

        /// <summary>
        /// Sample point
        /// </summary>
        public struct SamplePoint
        {
            /// <summary>
            /// Filled from the grid file. The other three fields come from the data file, for the
            /// same [z, y, x] cell.
            /// </summary>
            public Vector3 position;
            public Vector3 velocity;
            public float pressure;
            public float vorticity;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Windows Forms and the file dialogs need a single-threaded apartment on the UI thread.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new Gui());
        }

        public Gui()
        {
            InitializeComponent(); //generiert durch VS .NET
            InitializeBackgoundWorker();

            DoubleBuffered = true;
            ResizeRedraw = true;

            // A failure here is rethrown as a plain Exception whose message holds the base
            // exception text and the stack trace. The original exception is not attached as
            // InnerException.
            try
            {
                renderer = new Renderer(this);
            }
            catch (Exception e1)
            {
                throw new Exception(e1.GetBaseException() + "\n" + e1.StackTrace);
            }

            // Each transfer function control needs the renderer and its device. These exist only
            // now, after InitializeComponent has already created the controls.
            transferBg.Renderer = renderer;
            transferBg.Device = renderer.Device;

            transferArrows.Renderer = renderer;
            transferArrows.Device = renderer.Device;

            transferArrows.FixedColor = Color.White;


            transferStreamlines.Renderer = renderer;
            transferStreamlines.Device = renderer.Device;

            transferStreamlines.FixedColor = Color.White;


            // Each control writes to its own shader texture target, so the three layers keep
            // separate transfer functions.
            transferBg.ShaderTextureTarget = "texTransferBg";
            transferArrows.ShaderTextureTarget = "texTransferArrows";
            transferStreamlines.ShaderTextureTarget = "texTransferStreamlines";
        }

        #endregion

        #region FileParser

        /// <summary>
        /// Shows the stack trace as the body and the message as the caption. LoadFile calls it from
        /// the worker thread.
        /// </summary>
        public static void ShowErrorMsg(Exception e)
        {
            MessageBox.Show(e.StackTrace, e.Message, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region GUI

        /// <summary>
        /// Every form paint also repaints the three transfer function controls.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            transferBg.Refresh();
            transferArrows.Refresh();
            transferStreamlines.Refresh();
        }

        protected override void OnResize(EventArgs e)
        {
            // Acts only when the window state changes, not on every resize.
            if (formWindowState != WindowState)
            {
                // With no anchors, a minimized form's shrunken client area does not resize the
                // panel. Restoring the window puts back full anchoring.
                panelRenderer.Anchor = WindowState == FormWindowState.Minimized ? AnchorStyles.None : ALL_ANCHOR;
                formWindowState = WindowState;
            }
            base.OnResize(e); // Raise the resize event
        }

        /// <summary>
        /// Designer layout code. The settings panel and the arrow and streamline subpanels start
        /// disabled until a file loads. The three layer check boxes have AutoCheck off, so only
        /// their MouseClick handlers toggle them. The worker is set to report progress and to allow
        /// cancellation, which CancelAsync requires.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOpen = new System.Windows.Forms.Button();
            this.openFileDialog = new System.Windows.Forms.OpenFileDialog();
            this.backgroundWorkerLoad = new System.ComponentModel.BackgroundWorker();
            this.checkBoxStreamlines = new System.Windows.Forms.CheckBox();
            this.checkBoxBg = new System.Windows.Forms.CheckBox();
            this.checkBoxArrows = new System.Windows.Forms.CheckBox();
            this.panelArrows = new System.Windows.Forms.Panel();
            this.labelArrowsSize = new System.Windows.Forms.Label();
            this.trackBarArrowsSize = new System.Windows.Forms.TrackBar();
            this.labelArrowsDistance = new System.Windows.Forms.Label();
            this.labelArrowsCbSize = new System.Windows.Forms.Label();
            this.trackBarArrowsDistance = new System.Windows.Forms.TrackBar();
            this.comboBoxArrowsSize = new System.Windows.Forms.ComboBox();
            this.comboBoxArrowsColor = new System.Windows.Forms.ComboBox();
            this.labelArrowsCbColor = new System.Windows.Forms.Label();
            this.panelStreamline = new System.Windows.Forms.Panel();
            this.lblDsepValue = new System.Windows.Forms.Label();
            this.lblDtestValue = new System.Windows.Forms.Label();
            this.lblTaperingValue = new System.Windows.Forms.Label();
            this.lblPeriodValue = new System.Windows.Forms.Label();
            this.lblGlyphValue = new System.Windows.Forms.Label();
            this.lblGlyphSize = new System.Windows.Forms.Label();
            this.tbGlyphSize = new System.Windows.Forms.TrackBar();
            this.chkGlyph = new System.Windows.Forms.CheckBox();
            this.lblCmbTexture = new System.Windows.Forms.Label();
            this.cmbTexture = new System.Windows.Forms.ComboBox();
            this.lblTexture = new System.Windows.Forms.Label();
            this.tbPeriodlength = new System.Windows.Forms.TrackBar();
            this.trackBarTapering = new System.Windows.Forms.TrackBar();
            this.checkBoxTapering = new System.Windows.Forms.CheckBox();
            this.labelDTest = new System.Windows.Forms.Label();
            this.trackBarDTest = new System.Windows.Forms.TrackBar();
            this.labelDSep = new System.Windows.Forms.Label();
            this.trackBarDSep = new System.Windows.Forms.TrackBar();
            this.labelStreamlinesIntMet = new System.Windows.Forms.Label();
            this.comboBoxStreamlineColor = new System.Windows.Forms.ComboBox();
            this.labelStreamlinesColored = new System.Windows.Forms.Label();
            this.comboBoxStreamlineIntegrationMethod = new System.Windows.Forms.ComboBox();
            this.panelBg = new System.Windows.Forms.Panel();
            this.comboBoxBgColor = new System.Windows.Forms.ComboBox();
            this.labelBgColor = new System.Windows.Forms.Label();
            this.panelRenderer = new System.Windows.Forms.Panel();
            this.panelSettings = new System.Windows.Forms.Panel();
            this.labelTransfBg = new System.Windows.Forms.Label();
            this.labelTransfArrwows = new System.Windows.Forms.Label();
            this.labelTransfStreamlines = new System.Windows.Forms.Label();
            this.labelTransf = new System.Windows.Forms.Label();
            this.labelTransfOpaccity = new System.Windows.Forms.Label();
            this.labelTransfColor = new System.Windows.Forms.Label();
            this.transferBg = new Flowvis.TFunc();
            this.transferStreamlines = new Flowvis.TFunc();
            this.transferArrows = new Flowvis.TFunc();
            this.panelArrows.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarArrowsSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarArrowsDistance)).BeginInit();
            this.panelStreamline.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbGlyphSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPeriodlength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTapering)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDSep)).BeginInit();
            this.panelBg.SuspendLayout();
            this.panelSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOpen
            // 
            this.buttonOpen.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.buttonOpen.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonOpen.Location = new System.Drawing.Point(2, 10);
            this.buttonOpen.Name = "buttonOpen";
            this.buttonOpen.Size = new System.Drawing.Size(193, 34);
            this.buttonOpen.TabIndex = 0;
            this.buttonOpen.Text = "Öffnen";
            this.buttonOpen.UseVisualStyleBackColor = false;
            this.buttonOpen.Click += new System.EventHandler(this.buttonOpenFile_Click);
            // 
            // openFileDialog
            // 
            this.openFileDialog.FileName = "*.dat";
            // 
            // backgroundWorkerLoad
            // 
            this.backgroundWorkerLoad.WorkerReportsProgress = true;
            this.backgroundWorkerLoad.WorkerSupportsCancellation = true;
            // 
            // checkBoxStreamlines
            // 
            this.checkBoxStreamlines.AutoCheck = false;
            this.checkBoxStreamlines.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxStreamlines.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxStreamlines.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxStreamlines.Location = new System.Drawing.Point(4, 264);
            this.checkBoxStreamlines.Name = "checkBoxStreamlines";
            this.checkBoxStreamlines.Padding = new System.Windows.Forms.Padding(3, 1, 0, 0);
            this.checkBoxStreamlines.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBoxStreamlines.Size = new System.Drawing.Size(160, 20);
            this.checkBoxStreamlines.TabIndex = 38;
            this.checkBoxStreamlines.Text = "Streamlines aktivieren";
            this.checkBoxStreamlines.UseVisualStyleBackColor = false;
            this.checkBoxStreamlines.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxStreamlinesLayer_MouseClick);
            this.checkBoxStreamlines.CheckedChanged += new System.EventHandler(this.checkBoxStreamlinesLayer_CheckedChanged);
            // 
            // checkBoxBg
            // 
            this.checkBoxBg.AutoCheck = false;
            this.checkBoxBg.BackColor = System.Drawing.SystemColors.Menu;
            this.checkBoxBg.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxBg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxBg.Location = new System.Drawing.Point(2, 2);
            this.checkBoxBg.Name = "checkBoxBg";
            this.checkBoxBg.Padding = new System.Windows.Forms.Padding(3, 1, 0, 0);
            this.checkBoxBg.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBoxBg.Size = new System.Drawing.Size(160, 20);
            this.checkBoxBg.TabIndex = 37;
            this.checkBoxBg.Text = "Hintergrund aktivieren";
            this.checkBoxBg.UseVisualStyleBackColor = false;
            this.checkBoxBg.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxBgLayer_MouseClick);
            this.checkBoxBg.CheckedChanged += new System.EventHandler(this.checkBoxBgLayer_CheckedChanged);
            // 
            // checkBoxArrows
            // 
            this.checkBoxArrows.AutoCheck = false;
            this.checkBoxArrows.BackColor = System.Drawing.Color.Transparent;
            this.checkBoxArrows.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxArrows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.checkBoxArrows.Location = new System.Drawing.Point(2, 73);
            this.checkBoxArrows.Name = "checkBoxArrows";
            this.checkBoxArrows.Padding = new System.Windows.Forms.Padding(3, 1, 0, 0);
            this.checkBoxArrows.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.checkBoxArrows.Size = new System.Drawing.Size(160, 20);
            this.checkBoxArrows.TabIndex = 36;
            this.checkBoxArrows.Text = "Pfeile aktivieren";
            this.checkBoxArrows.UseVisualStyleBackColor = false;
            this.checkBoxArrows.MouseClick += new System.Windows.Forms.MouseEventHandler(this.checkBoxArrowsLayer_MouseClick);
            this.checkBoxArrows.CheckedChanged += new System.EventHandler(this.checkBoxArrowsLayer_CheckedChanged);
            // 
            // panelArrows
            // 
            this.panelArrows.Controls.Add(this.labelArrowsSize);
            this.panelArrows.Controls.Add(this.trackBarArrowsSize);
            this.panelArrows.Controls.Add(this.labelArrowsDistance);
            this.panelArrows.Controls.Add(this.labelArrowsCbSize);
            this.panelArrows.Controls.Add(this.trackBarArrowsDistance);
            this.panelArrows.Controls.Add(this.comboBoxArrowsSize);
            this.panelArrows.Controls.Add(this.comboBoxArrowsColor);
            this.panelArrows.Controls.Add(this.labelArrowsCbColor);
            this.panelArrows.Enabled = false;
            this.panelArrows.Location = new System.Drawing.Point(0, 92);
            this.panelArrows.Name = "panelArrows";
            this.panelArrows.Size = new System.Drawing.Size(182, 171);
            this.panelArrows.TabIndex = 33;
            // 
            // labelArrowsSize
            // 
            this.labelArrowsSize.AutoSize = true;
            this.labelArrowsSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelArrowsSize.Location = new System.Drawing.Point(9, 4);
            this.labelArrowsSize.Name = "labelArrowsSize";
            this.labelArrowsSize.Size = new System.Drawing.Size(36, 13);
            this.labelArrowsSize.TabIndex = 34;
            this.labelArrowsSize.Text = "Größe";
            // 
            // trackBarArrowsSize
            // 
            this.trackBarArrowsSize.AutoSize = false;
            this.trackBarArrowsSize.BackColor = System.Drawing.SystemColors.Menu;
            this.trackBarArrowsSize.Location = new System.Drawing.Point(12, 18);
            this.trackBarArrowsSize.Maximum = 200;
            this.trackBarArrowsSize.Minimum = 1;
            this.trackBarArrowsSize.Name = "trackBarArrowsSize";
            this.trackBarArrowsSize.Size = new System.Drawing.Size(160, 20);
            this.trackBarArrowsSize.TabIndex = 33;
            this.trackBarArrowsSize.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarArrowsSize.Value = 100;
            this.trackBarArrowsSize.Scroll += new System.EventHandler(this.trackBarArrowsSize_Scroll);
            // 
            // labelArrowsDistance
            // 
            this.labelArrowsDistance.AutoSize = true;
            this.labelArrowsDistance.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelArrowsDistance.Location = new System.Drawing.Point(10, 41);
            this.labelArrowsDistance.Name = "labelArrowsDistance";
            this.labelArrowsDistance.Size = new System.Drawing.Size(46, 13);
            this.labelArrowsDistance.TabIndex = 26;
            this.labelArrowsDistance.Text = "Abstand";
            // 
            // labelArrowsCbSize
            // 
            this.labelArrowsCbSize.AutoSize = true;
            this.labelArrowsCbSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelArrowsCbSize.Location = new System.Drawing.Point(9, 124);
            this.labelArrowsCbSize.Name = "labelArrowsCbSize";
            this.labelArrowsCbSize.Size = new System.Drawing.Size(57, 13);
            this.labelArrowsCbSize.TabIndex = 32;
            this.labelArrowsCbSize.Text = "Skalierung";
            // 
            // trackBarArrowsDistance
            // 
            this.trackBarArrowsDistance.AutoSize = false;
            this.trackBarArrowsDistance.Location = new System.Drawing.Point(12, 57);
            this.trackBarArrowsDistance.Maximum = 300;
            this.trackBarArrowsDistance.Minimum = 10;
            this.trackBarArrowsDistance.Name = "trackBarArrowsDistance";
            this.trackBarArrowsDistance.Size = new System.Drawing.Size(160, 20);
            this.trackBarArrowsDistance.TabIndex = 25;
            this.trackBarArrowsDistance.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarArrowsDistance.Value = 150;
            this.trackBarArrowsDistance.Scroll += new System.EventHandler(this.trackBarArrowsDistance_Scroll);
            // 
            // comboBoxArrowsSize
            // 
            this.comboBoxArrowsSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArrowsSize.FormattingEnabled = true;
            this.comboBoxArrowsSize.Items.AddRange(new object[] {
            "Keine",
            "Geschwindigkeit",
            "Druck",
            "Verwirbelung"});
            this.comboBoxArrowsSize.Location = new System.Drawing.Point(17, 141);
            this.comboBoxArrowsSize.Name = "comboBoxArrowsSize";
            this.comboBoxArrowsSize.Size = new System.Drawing.Size(150, 21);
            this.comboBoxArrowsSize.TabIndex = 31;
            this.comboBoxArrowsSize.SelectedIndexChanged += new System.EventHandler(this.comboBoxArrowsSizeAcc_SelectedIndexChanged);
            // 
            // comboBoxArrowsColor
            // 
            this.comboBoxArrowsColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxArrowsColor.FormattingEnabled = true;
            this.comboBoxArrowsColor.Items.AddRange(new object[] {
            "Keine",
            "Geschwindigkeit",
            "Druck",
            "Verwirbelung"});
            this.comboBoxArrowsColor.Location = new System.Drawing.Point(17, 96);
            this.comboBoxArrowsColor.Name = "comboBoxArrowsColor";
            this.comboBoxArrowsColor.Size = new System.Drawing.Size(150, 21);
            this.comboBoxArrowsColor.TabIndex = 29;
            this.comboBoxArrowsColor.SelectedIndexChanged += new System.EventHandler(this.comboBoxArrowsColorAcc_SelectedIndexChanged);
            // 
            // labelArrowsCbColor
            // 
            this.labelArrowsCbColor.AutoSize = true;
            this.labelArrowsCbColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelArrowsCbColor.Location = new System.Drawing.Point(9, 78);
            this.labelArrowsCbColor.Name = "labelArrowsCbColor";
            this.labelArrowsCbColor.Size = new System.Drawing.Size(106, 13);
            this.labelArrowsCbColor.TabIndex = 30;
            this.labelArrowsCbColor.Text = "Transf. Farben nach:";
            // 
            // panelStreamline
            // 
            this.panelStreamline.Controls.Add(this.lblDsepValue);
            this.panelStreamline.Controls.Add(this.lblDtestValue);
            this.panelStreamline.Controls.Add(this.lblTaperingValue);
            this.panelStreamline.Controls.Add(this.lblPeriodValue);
            this.panelStreamline.Controls.Add(this.lblGlyphValue);
            this.panelStreamline.Controls.Add(this.lblGlyphSize);
            this.panelStreamline.Controls.Add(this.tbGlyphSize);
            this.panelStreamline.Controls.Add(this.chkGlyph);
            this.panelStreamline.Controls.Add(this.lblCmbTexture);
            this.panelStreamline.Controls.Add(this.cmbTexture);
            this.panelStreamline.Controls.Add(this.lblTexture);
            this.panelStreamline.Controls.Add(this.tbPeriodlength);
            this.panelStreamline.Controls.Add(this.trackBarTapering);
            this.panelStreamline.Controls.Add(this.checkBoxTapering);
            this.panelStreamline.Controls.Add(this.labelDTest);
            this.panelStreamline.Controls.Add(this.trackBarDTest);
            this.panelStreamline.Controls.Add(this.labelDSep);
            this.panelStreamline.Controls.Add(this.trackBarDSep);
            this.panelStreamline.Controls.Add(this.labelStreamlinesIntMet);
            this.panelStreamline.Controls.Add(this.comboBoxStreamlineColor);
            this.panelStreamline.Controls.Add(this.labelStreamlinesColored);
            this.panelStreamline.Controls.Add(this.comboBoxStreamlineIntegrationMethod);
            this.panelStreamline.Enabled = false;
            this.panelStreamline.Location = new System.Drawing.Point(2, 284);
            this.panelStreamline.Name = "panelStreamline";
            this.panelStreamline.Size = new System.Drawing.Size(182, 376);
            this.panelStreamline.TabIndex = 40;
            // 
            // lblDsepValue
            // 
            this.lblDsepValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDsepValue.Location = new System.Drawing.Point(115, 90);
            this.lblDsepValue.Name = "lblDsepValue";
            this.lblDsepValue.Size = new System.Drawing.Size(50, 13);
            this.lblDsepValue.TabIndex = 76;
            this.lblDsepValue.Text = "0.05";
            this.lblDsepValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDtestValue
            // 
            this.lblDtestValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDtestValue.Location = new System.Drawing.Point(115, 129);
            this.lblDtestValue.Name = "lblDtestValue";
            this.lblDtestValue.Size = new System.Drawing.Size(50, 13);
            this.lblDtestValue.TabIndex = 75;
            this.lblDtestValue.Text = "50 %";
            this.lblDtestValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTaperingValue
            // 
            this.lblTaperingValue.Enabled = false;
            this.lblTaperingValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaperingValue.Location = new System.Drawing.Point(115, 180);
            this.lblTaperingValue.Name = "lblTaperingValue";
            this.lblTaperingValue.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lblTaperingValue.Size = new System.Drawing.Size(50, 13);
            this.lblTaperingValue.TabIndex = 74;
            this.lblTaperingValue.Text = "200";
            this.lblTaperingValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblPeriodValue
            // 
            this.lblPeriodValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblPeriodValue.Location = new System.Drawing.Point(115, 266);
            this.lblPeriodValue.Name = "lblPeriodValue";
            this.lblPeriodValue.Size = new System.Drawing.Size(50, 13);
            this.lblPeriodValue.TabIndex = 73;
            this.lblPeriodValue.Text = "100";
            this.lblPeriodValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblGlyphValue
            // 
            this.lblGlyphValue.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlyphValue.Location = new System.Drawing.Point(115, 331);
            this.lblGlyphValue.Name = "lblGlyphValue";
            this.lblGlyphValue.Size = new System.Drawing.Size(50, 13);
            this.lblGlyphValue.TabIndex = 72;
            this.lblGlyphValue.Text = "10";
            this.lblGlyphValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblGlyphSize
            // 
            this.lblGlyphSize.AutoSize = true;
            this.lblGlyphSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblGlyphSize.Location = new System.Drawing.Point(7, 331);
            this.lblGlyphSize.Name = "lblGlyphSize";
            this.lblGlyphSize.Size = new System.Drawing.Size(36, 13);
            this.lblGlyphSize.TabIndex = 71;
            this.lblGlyphSize.Text = "Größe";
            // 
            // tbGlyphSize
            // 
            this.tbGlyphSize.AutoSize = false;
            this.tbGlyphSize.Enabled = false;
            this.tbGlyphSize.Location = new System.Drawing.Point(9, 347);
            this.tbGlyphSize.Maximum = 30;
            this.tbGlyphSize.Minimum = 1;
            this.tbGlyphSize.Name = "tbGlyphSize";
            this.tbGlyphSize.Size = new System.Drawing.Size(162, 20);
            this.tbGlyphSize.TabIndex = 70;
            this.tbGlyphSize.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbGlyphSize.Value = 10;
            this.tbGlyphSize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbGlyphSize_MouseUp);
            // 
            // chkGlyph
            // 
            this.chkGlyph.BackColor = System.Drawing.Color.Transparent;
            this.chkGlyph.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkGlyph.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkGlyph.Location = new System.Drawing.Point(3, 308);
            this.chkGlyph.Name = "chkGlyph";
            this.chkGlyph.Padding = new System.Windows.Forms.Padding(3, 1, 0, 0);
            this.chkGlyph.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.chkGlyph.Size = new System.Drawing.Size(70, 20);
            this.chkGlyph.TabIndex = 69;
            this.chkGlyph.Text = "Glyphen";
            this.chkGlyph.UseVisualStyleBackColor = false;
            this.chkGlyph.CheckedChanged += new System.EventHandler(this.chkGlyph_CheckedChanged);
            // 
            // lblCmbTexture
            // 
            this.lblCmbTexture.AutoSize = true;
            this.lblCmbTexture.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCmbTexture.Location = new System.Drawing.Point(7, 223);
            this.lblCmbTexture.Name = "lblCmbTexture";
            this.lblCmbTexture.Size = new System.Drawing.Size(93, 13);
            this.lblCmbTexture.TabIndex = 68;
            this.lblCmbTexture.Text = "Texturgenerierung";
            // 
            // cmbTexture
            // 
            this.cmbTexture.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbTexture.FormattingEnabled = true;
            this.cmbTexture.Items.AddRange(new object[] {
            "Keine",
            "Weich",
            "Unterbrochen"});
            this.cmbTexture.Location = new System.Drawing.Point(15, 239);
            this.cmbTexture.Name = "cmbTexture";
            this.cmbTexture.Size = new System.Drawing.Size(150, 21);
            this.cmbTexture.TabIndex = 67;
            this.cmbTexture.SelectedIndexChanged += new System.EventHandler(this.cmbTexture_SelectedIndexChanged);
            // 
            // lblTexture
            // 
            this.lblTexture.AutoSize = true;
            this.lblTexture.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTexture.Location = new System.Drawing.Point(7, 266);
            this.lblTexture.Name = "lblTexture";
            this.lblTexture.Size = new System.Drawing.Size(43, 13);
            this.lblTexture.TabIndex = 66;
            this.lblTexture.Text = "Periode";
            // 
            // tbPeriodlength
            // 
            this.tbPeriodlength.AutoSize = false;
            this.tbPeriodlength.Enabled = false;
            this.tbPeriodlength.Location = new System.Drawing.Point(9, 282);
            this.tbPeriodlength.Maximum = 400;
            this.tbPeriodlength.Minimum = 1;
            this.tbPeriodlength.Name = "tbPeriodlength";
            this.tbPeriodlength.Size = new System.Drawing.Size(160, 20);
            this.tbPeriodlength.TabIndex = 65;
            this.tbPeriodlength.TickStyle = System.Windows.Forms.TickStyle.None;
            this.tbPeriodlength.Value = 100;
            this.tbPeriodlength.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tbPeriodlength_MouseUp);
            // 
            // trackBarTapering
            // 
            this.trackBarTapering.AutoSize = false;
            this.trackBarTapering.Enabled = false;
            this.trackBarTapering.Location = new System.Drawing.Point(10, 196);
            this.trackBarTapering.Maximum = 399;
            this.trackBarTapering.Minimum = 1;
            this.trackBarTapering.Name = "trackBarTapering";
            this.trackBarTapering.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.trackBarTapering.Size = new System.Drawing.Size(160, 20);
            this.trackBarTapering.TabIndex = 71;
            this.trackBarTapering.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarTapering.Value = 200;
            this.trackBarTapering.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarTapering_MouseUp);
            // 
            // checkBoxTapering
            // 
            this.checkBoxTapering.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkBoxTapering.Location = new System.Drawing.Point(7, 175);
            this.checkBoxTapering.Name = "checkBoxTapering";
            this.checkBoxTapering.Size = new System.Drawing.Size(76, 24);
            this.checkBoxTapering.TabIndex = 70;
            this.checkBoxTapering.Text = "Tapering";
            this.checkBoxTapering.UseVisualStyleBackColor = false;
            this.checkBoxTapering.CheckedChanged += new System.EventHandler(this.checkBoxTapering_CheckedChanged);
            // 
            // labelDTest
            // 
            this.labelDTest.AutoSize = true;
            this.labelDTest.Location = new System.Drawing.Point(12, 129);
            this.labelDTest.Name = "labelDTest";
            this.labelDTest.Size = new System.Drawing.Size(34, 13);
            this.labelDTest.TabIndex = 69;
            this.labelDTest.Text = "dTest";
            // 
            // trackBarDTest
            // 
            this.trackBarDTest.AutoSize = false;
            this.trackBarDTest.Location = new System.Drawing.Point(7, 145);
            this.trackBarDTest.Maximum = 100;
            this.trackBarDTest.Minimum = 1;
            this.trackBarDTest.Name = "trackBarDTest";
            this.trackBarDTest.Size = new System.Drawing.Size(163, 20);
            this.trackBarDTest.TabIndex = 67;
            this.trackBarDTest.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarDTest.Value = 50;
            this.trackBarDTest.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarDTest_MouseUp);
            // 
            // labelDSep
            // 
            this.labelDSep.AutoSize = true;
            this.labelDSep.Location = new System.Drawing.Point(11, 90);
            this.labelDSep.Name = "labelDSep";
            this.labelDSep.Size = new System.Drawing.Size(32, 13);
            this.labelDSep.TabIndex = 66;
            this.labelDSep.Text = "dSep";
            // 
            // trackBarDSep
            // 
            this.trackBarDSep.AutoSize = false;
            this.trackBarDSep.Location = new System.Drawing.Point(7, 106);
            this.trackBarDSep.Maximum = 100;
            this.trackBarDSep.Minimum = 1;
            this.trackBarDSep.Name = "trackBarDSep";
            this.trackBarDSep.Size = new System.Drawing.Size(163, 20);
            this.trackBarDSep.TabIndex = 65;
            this.trackBarDSep.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarDSep.Value = 50;
            this.trackBarDSep.MouseUp += new System.Windows.Forms.MouseEventHandler(this.trackBarDSep_MouseUp);
            // 
            // labelStreamlinesIntMet
            // 
            this.labelStreamlinesIntMet.AutoSize = true;
            this.labelStreamlinesIntMet.Location = new System.Drawing.Point(8, 6);
            this.labelStreamlinesIntMet.Name = "labelStreamlinesIntMet";
            this.labelStreamlinesIntMet.Size = new System.Drawing.Size(103, 13);
            this.labelStreamlinesIntMet.TabIndex = 64;
            this.labelStreamlinesIntMet.Text = "Integrationsmethode";
            // 
            // comboBoxStreamlineColor
            // 
            this.comboBoxStreamlineColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStreamlineColor.FormattingEnabled = true;
            this.comboBoxStreamlineColor.Items.AddRange(new object[] {
            "Keine",
            "Geschwindigkeit",
            "Druck",
            "Verwirbelung"});
            this.comboBoxStreamlineColor.Location = new System.Drawing.Point(15, 62);
            this.comboBoxStreamlineColor.Name = "comboBoxStreamlineColor";
            this.comboBoxStreamlineColor.Size = new System.Drawing.Size(150, 21);
            this.comboBoxStreamlineColor.TabIndex = 62;
            this.comboBoxStreamlineColor.SelectedIndexChanged += new System.EventHandler(this.comboBoxStreamlineColorAcc_SelectedIndexChanged);
            // 
            // labelStreamlinesColored
            // 
            this.labelStreamlinesColored.AutoSize = true;
            this.labelStreamlinesColored.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStreamlinesColored.Location = new System.Drawing.Point(7, 46);
            this.labelStreamlinesColored.Name = "labelStreamlinesColored";
            this.labelStreamlinesColored.Size = new System.Drawing.Size(106, 13);
            this.labelStreamlinesColored.TabIndex = 63;
            this.labelStreamlinesColored.Text = "Transf. Farben nach:";
            // 
            // comboBoxStreamlineIntegrationMethod
            // 
            this.comboBoxStreamlineIntegrationMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxStreamlineIntegrationMethod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comboBoxStreamlineIntegrationMethod.FormattingEnabled = true;
            this.comboBoxStreamlineIntegrationMethod.Items.AddRange(new object[] {
            "Runge-Kutta",
            "Euler"});
            this.comboBoxStreamlineIntegrationMethod.Location = new System.Drawing.Point(15, 22);
            this.comboBoxStreamlineIntegrationMethod.MaxDropDownItems = 2;
            this.comboBoxStreamlineIntegrationMethod.Name = "comboBoxStreamlineIntegrationMethod";
            this.comboBoxStreamlineIntegrationMethod.Size = new System.Drawing.Size(150, 21);
            this.comboBoxStreamlineIntegrationMethod.TabIndex = 46;
            this.comboBoxStreamlineIntegrationMethod.SelectedIndexChanged += new System.EventHandler(this.comboBoxIntegrationMethod_SelectedIndexChanged);
            // 
            // panelBg
            // 
            this.panelBg.BackColor = System.Drawing.SystemColors.Menu;
            this.panelBg.Controls.Add(this.comboBoxBgColor);
            this.panelBg.Controls.Add(this.labelBgColor);
            this.panelBg.Location = new System.Drawing.Point(2, 26);
            this.panelBg.Name = "panelBg";
            this.panelBg.Size = new System.Drawing.Size(182, 46);
            this.panelBg.TabIndex = 34;
            // 
            // comboBoxBgColor
            // 
            this.comboBoxBgColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxBgColor.FormattingEnabled = true;
            this.comboBoxBgColor.Items.AddRange(new object[] {
            "Geschwindigkeit",
            "Druck",
            "Verwirbelung"});
            this.comboBoxBgColor.Location = new System.Drawing.Point(15, 17);
            this.comboBoxBgColor.Name = "comboBoxBgColor";
            this.comboBoxBgColor.Size = new System.Drawing.Size(150, 21);
            this.comboBoxBgColor.TabIndex = 29;
            this.comboBoxBgColor.SelectedIndexChanged += new System.EventHandler(this.comboBoxBgColor_SelectedIndexChanged);
            // 
            // labelBgColor
            // 
            this.labelBgColor.AutoSize = true;
            this.labelBgColor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelBgColor.Location = new System.Drawing.Point(4, 1);
            this.labelBgColor.Name = "labelBgColor";
            this.labelBgColor.Size = new System.Drawing.Size(106, 13);
            this.labelBgColor.TabIndex = 30;
            this.labelBgColor.Text = "Transf. Farben nach:";
            // 
            // panelRenderer
            // 
            this.panelRenderer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelRenderer.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelRenderer.BackColor = System.Drawing.Color.Black;
            this.panelRenderer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panelRenderer.Location = new System.Drawing.Point(201, 10);
            this.panelRenderer.Name = "panelRenderer";
            this.panelRenderer.Size = new System.Drawing.Size(986, 737);
            this.panelRenderer.TabIndex = 2;
            this.panelRenderer.MouseLeave += new System.EventHandler(this.panelRenderer_MouseLeave);
            this.panelRenderer.MouseEnter += new System.EventHandler(this.panelRenderer_MouseEnter);
            // 
            // panelSettings
            // 
            this.panelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.panelSettings.AutoScroll = true;
            this.panelSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelSettings.BackColor = System.Drawing.SystemColors.Menu;
            this.panelSettings.Controls.Add(this.panelArrows);
            this.panelSettings.Controls.Add(this.checkBoxStreamlines);
            this.panelSettings.Controls.Add(this.panelStreamline);
            this.panelSettings.Controls.Add(this.checkBoxArrows);
            this.panelSettings.Controls.Add(this.checkBoxBg);
            this.panelSettings.Controls.Add(this.panelBg);
            this.panelSettings.Enabled = false;
            this.panelSettings.Location = new System.Drawing.Point(2, 48);
            this.panelSettings.Name = "panelSettings";
            this.panelSettings.Size = new System.Drawing.Size(193, 681);
            this.panelSettings.TabIndex = 41;
            // 
            // labelTransfBg
            // 
            this.labelTransfBg.AutoSize = true;
            this.labelTransfBg.Location = new System.Drawing.Point(130, 776);
            this.labelTransfBg.Name = "labelTransfBg";
            this.labelTransfBg.Size = new System.Drawing.Size(62, 13);
            this.labelTransfBg.TabIndex = 45;
            this.labelTransfBg.Text = "Hintergrund";
            // 
            // labelTransfArrwows
            // 
            this.labelTransfArrwows.AutoSize = true;
            this.labelTransfArrwows.Location = new System.Drawing.Point(130, 811);
            this.labelTransfArrwows.Name = "labelTransfArrwows";
            this.labelTransfArrwows.Size = new System.Drawing.Size(33, 13);
            this.labelTransfArrwows.TabIndex = 46;
            this.labelTransfArrwows.Text = "Pfeile";
            // 
            // labelTransfStreamlines
            // 
            this.labelTransfStreamlines.AutoSize = true;
            this.labelTransfStreamlines.Location = new System.Drawing.Point(130, 846);
            this.labelTransfStreamlines.Name = "labelTransfStreamlines";
            this.labelTransfStreamlines.Size = new System.Drawing.Size(61, 13);
            this.labelTransfStreamlines.TabIndex = 47;
            this.labelTransfStreamlines.Text = "Streamlines";
            // 
            // labelTransf
            // 
            this.labelTransf.AutoSize = true;
            this.labelTransf.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTransf.Location = new System.Drawing.Point(57, 753);
            this.labelTransf.Name = "labelTransf";
            this.labelTransf.Size = new System.Drawing.Size(118, 13);
            this.labelTransf.TabIndex = 48;
            this.labelTransf.Text = "Transferfunktionen:";
            // 
            // labelTransfOpaccity
            // 
            this.labelTransfOpaccity.AutoSize = true;
            this.labelTransfOpaccity.Location = new System.Drawing.Point(283, 753);
            this.labelTransfOpaccity.Name = "labelTransfOpaccity";
            this.labelTransfOpaccity.Size = new System.Drawing.Size(66, 13);
            this.labelTransfOpaccity.TabIndex = 49;
            this.labelTransfOpaccity.Text = "Transparenz";
            // 
            // labelTransfColor
            // 
            this.labelTransfColor.AutoSize = true;
            this.labelTransfColor.Location = new System.Drawing.Point(213, 753);
            this.labelTransfColor.Name = "labelTransfColor";
            this.labelTransfColor.Size = new System.Drawing.Size(34, 13);
            this.labelTransfColor.TabIndex = 50;
            this.labelTransfColor.Text = "Farbe";
            // 
            // transferBg
            // 
            this.transferBg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.transferBg.ConstantColorMode = false;
            this.transferBg.Device = null;
            this.transferBg.Enabled = false;
            this.transferBg.Location = new System.Drawing.Point(201, 769);
            this.transferBg.Name = "transferBg";
            this.transferBg.Renderer = null;
            this.transferBg.ShaderTextureTarget = null;
            this.transferBg.Size = new System.Drawing.Size(986, 29);
            this.transferBg.TabIndex = 42;
            // 
            // transferStreamlines
            // 
            this.transferStreamlines.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.transferStreamlines.ConstantColorMode = false;
            this.transferStreamlines.Device = null;
            this.transferStreamlines.Enabled = false;
            this.transferStreamlines.Location = new System.Drawing.Point(201, 839);
            this.transferStreamlines.Name = "transferStreamlines";
            this.transferStreamlines.Renderer = null;
            this.transferStreamlines.ShaderTextureTarget = null;
            this.transferStreamlines.Size = new System.Drawing.Size(986, 29);
            this.transferStreamlines.TabIndex = 44;
            // 
            // transferArrows
            // 
            this.transferArrows.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.transferArrows.ConstantColorMode = false;
            this.transferArrows.Device = null;
            this.transferArrows.Enabled = false;
            this.transferArrows.Location = new System.Drawing.Point(201, 804);
            this.transferArrows.Name = "transferArrows";
            this.transferArrows.Renderer = null;
            this.transferArrows.ShaderTextureTarget = null;
            this.transferArrows.Size = new System.Drawing.Size(986, 29);
            this.transferArrows.TabIndex = 43;
            // 
            // Gui
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Menu;
            this.ClientSize = new System.Drawing.Size(1192, 873);
            this.Controls.Add(this.labelTransfColor);
            this.Controls.Add(this.labelTransfOpaccity);
            this.Controls.Add(this.labelTransf);
            this.Controls.Add(this.labelTransfStreamlines);
            this.Controls.Add(this.labelTransfArrwows);
            this.Controls.Add(this.labelTransfBg);
            this.Controls.Add(this.buttonOpen);
            this.Controls.Add(this.panelRenderer);
            this.Controls.Add(this.panelSettings);
            this.Controls.Add(this.transferBg);
            this.Controls.Add(this.transferStreamlines);
            this.Controls.Add(this.transferArrows);
            this.MinimumSize = new System.Drawing.Size(500, 300);
            this.Name = "Gui";
            this.Text = "FlowVis";
            this.ResizeBegin += new System.EventHandler(this.Gui_ResizeBegin);
            this.SizeChanged += new System.EventHandler(this.Gui_SizeChanged);
            this.Activated += new System.EventHandler(this.Gui_Activated);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Gui_FormClosed);
            this.ResizeEnd += new System.EventHandler(this.Gui_ResizeEnd);
            this.panelArrows.ResumeLayout(false);
            this.panelArrows.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarArrowsSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarArrowsDistance)).EndInit();
            this.panelStreamline.ResumeLayout(false);
            this.panelStreamline.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbGlyphSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tbPeriodlength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarTapering)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarDSep)).EndInit();
            this.panelBg.ResumeLayout(false);
            this.panelBg.PerformLayout();
            this.panelSettings.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Attaches the worker handlers. The constructor calls it once; a second call would run
        /// each handler twice per load.
        /// </summary>
        private void InitializeBackgoundWorker()
        {
            backgroundWorkerLoad.DoWork += backgroundWorkerLoad_DoWork;
            backgroundWorkerLoad.RunWorkerCompleted += backgroundWorkerLoad_RunWorkerCompleted;
        }

        /// <summary>
        /// Lädt die Daten und speichert sie in einem Loader-Objekt
        /// </summary>
        /// <param name="filenames">zu ladende Dateipfade (Grid-Datei, Daten-Datei)</param>
        /// <param name="worker">BackgroundWorker zur asynchronen Auslieferung des Ladefortschrittes</param>
        private Loader LoadFile(string[] filenames, BackgroundWorker worker, DoWorkEventArgs e)
        {
            BinaryReader binReader = null;
            try
            {
                // filenames[0] is the grid file and filenames[1] the data file, in the order
                // buttonOpenFile_Click fills them.
                binReader = new BinaryReader(File.OpenRead(filenames[0]));
                
                //Grid-File
                byte[] header = binReader.ReadBytes(40);
                string value = "";
                char lastChar = ' ';
                
                for (int i = 0; i < header.Length; i++)
                {
                    // Builds the header text from a fixed 40-byte prefix. Only bytes in the listed
                    // ranges are kept, and a space is kept only if the last kept character was not
                    // a space. This collapses runs of separators so that Split yields one token
                    // per field. A leading space is never kept, because lastChar starts as a space.
                    if ((header[i] >= 48 && header[i] <= 57) || header[i] == 46 || header[i] == 44 || (header[i] == 32 && lastChar != ' ') || (header[i] >= 65 && header[i] <= 90) & header[i] != 79)
                    {
                        lastChar = Convert.ToChar(header[i]);
                        value += lastChar;
                    }
                }

                // Token 0 is skipped. Tokens 1 to 6 are the X, Y and Z counts, the value count,
                // the time step count and the step duration, in that order; the duration is read
                // with a decimal point in any locale. A header with fewer than seven tokens throws,
                // and the catch below reports it.
                string[] parts = value.Split(' ');
                // Starting gridMinPos at float.MaxValue and gridMaxPos at float.MinValue makes the
                // first grid point set both bounds on every axis.
                _mainData = new MainData(ushort.Parse(parts[1]), ushort.Parse(parts[2]), ushort.Parse(parts[3]),
                    int.Parse(parts[4]), int.Parse(parts[5]), float.Parse(parts[6], System.Globalization.CultureInfo.InvariantCulture),
                    new Vector3(float.MaxValue, float.MaxValue, float.MaxValue),
                    new Vector3(float.MinValue, float.MinValue, float.MinValue), new Vector3(), new Vector3());
                dataSamples = new SamplePoint[_mainData._countZ, _mainData._countY, _mainData._countX];
                // The grid file holds three floats (x, y, z) per point after the 40-byte header.
                // BinaryReader reads them as little-endian singles. A file that ends early throws
                // EndOfStreamException, and the catch handles it.
                for (int i = 0; i < _mainData._countZ; i++) //Sampling
                {
                    for (int j = 0; j < _mainData._countY; j++)
                    {
                        for (int k = 0; k < _mainData._countX; k++)
                        {
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                return null;
                            }
                            // Each coordinate is compared against the running bounds as soon as it
                            // is read, so the bounds are complete when the loop ends.
                            dataSamples[i, j, k].position.X = binReader.ReadSingle();
                            if (dataSamples[i, j, k].position.X > _mainData.gridMaxPos.X) _mainData.gridMaxPos.X = dataSamples[i, j, k].position.X;
                            if (dataSamples[i, j, k].position.X < _mainData.gridMinPos.X) _mainData.gridMinPos.X = dataSamples[i, j, k].position.X;
                            dataSamples[i, j, k].position.Y = binReader.ReadSingle();
                            if (dataSamples[i, j, k].position.Y > _mainData.gridMaxPos.Y) _mainData.gridMaxPos.Y = dataSamples[i, j, k].position.Y;
                            if (dataSamples[i, j, k].position.Y < _mainData.gridMinPos.Y) _mainData.gridMinPos.Y = dataSamples[i, j, k].position.Y;
                            dataSamples[i, j, k].position.Z = binReader.ReadSingle();
                            if (dataSamples[i, j, k].position.Z > _mainData.gridMaxPos.Z) _mainData.gridMaxPos.Z = dataSamples[i, j, k].position.Z;
                            if (dataSamples[i, j, k].position.Z < _mainData.gridMinPos.Z) _mainData.gridMinPos.Z = dataSamples[i, j, k].position.Z;
                        }
                        // The grid pass fills 0 to 50 percent. Progress counts the rows of all Z
                        // slices. For example, with countZ = 1, countY = 200 and j = 100 it
                        // reports 25.
                        worker.ReportProgress((int)(((float)(i * _mainData._countY + j) / (_mainData._countZ * _mainData._countY)) * 50));
                    }
                }

                // Example: x ranging from -1 to 3 gives gridSize.X = 4.
                _mainData.gridSize = _mainData.gridMaxPos - _mainData.gridMinPos;

                binReader.Close();

                Loader returnLoader = null;

                //cfd
                binReader = new BinaryReader(File.OpenRead(filenames[1]));
                // The data file is read with no header. It holds five floats per sample, in the
                // same z, y, x order as the grid: the three velocity components, then pressure,
                // then vorticity.
                _extremWerte.minVelocity = float.MaxValue;
                _extremWerte.maxVelocity = float.MinValue;
                _extremWerte.minPressure = float.MaxValue;
                _extremWerte.maxPressure = float.MinValue;
                _extremWerte.minVorticity = float.MaxValue;
                _extremWerte.maxVorticity = float.MinValue;

                for (int i = 0; i < _mainData._countZ; i++)
                {
                    for (int j = 0; j < _mainData._countY; j++)
                    {
                        for (int k = 0; k < _mainData._countX; k++)
                        {
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                                return null;
                            }
                            dataSamples[i, j, k].velocity.X = binReader.ReadSingle();
                            dataSamples[i, j, k].velocity.Y = binReader.ReadSingle();
                            dataSamples[i, j, k].velocity.Z = binReader.ReadSingle();
                            // The velocity range is tracked on the vector length, not on single
                            // components. For example, velocity (3, 4, 0) counts as 5.
                            if (dataSamples[i, j, k].velocity.Length() > _extremWerte.maxVelocity)
                                _extremWerte.maxVelocity = dataSamples[i, j, k].velocity.Length();
                            if (dataSamples[i, j, k].velocity.Length() < _extremWerte.minVelocity)
                                _extremWerte.minVelocity = dataSamples[i, j, k].velocity.Length();
                            dataSamples[i, j, k].pressure = binReader.ReadSingle();
                            if (dataSamples[i, j, k].pressure > _extremWerte.maxPressure)
                                _extremWerte.maxPressure = dataSamples[i, j, k].pressure;
                            if (dataSamples[i, j, k].pressure < _extremWerte.minPressure)
                                _extremWerte.minPressure = dataSamples[i, j, k].pressure;
                            dataSamples[i, j, k].vorticity = binReader.ReadSingle();
                            if (dataSamples[i, j, k].vorticity > _extremWerte.maxVorticity)
                                _extremWerte.maxVorticity = dataSamples[i, j, k].vorticity;
                            if (dataSamples[i, j, k].vorticity < _extremWerte.minVorticity)
                                _extremWerte.minVorticity = dataSamples[i, j, k].vorticity;
                        }
                        // The data pass fills 50 to 100 percent. With countZ = 1, countY = 200 and
                        // j = 100, it reports 25 + 50 = 75.
                        worker.ReportProgress((int)(((float)(i * _mainData._countY + j) / (_mainData._countZ * _mainData._countY)) * 50) + 50);
                    }
                }

                binReader.Close();

                // Loader receives the array, a copy of the MainData struct, the ranges, and the
                // renderer's device.
                returnLoader = new Loader(dataSamples, _mainData, _extremWerte, renderer.Device);

                // Only the grid path is kept, and fileLoaded becomes true only after both files
                // have been read completely.
                filename = filenames[0];
                fileLoaded = true;

                return returnLoader;

            }
            catch (Exception e2)
            {
                // Any failure is shown to the user and turned into a cancellation, so
                // RunWorkerCompleted sees Cancelled rather than Error.
                ShowErrorMsg(e2);
                e.Cancel = true;
                return null;
            }
            finally
            {
                // A cancelled or failed load closes the file it was reading too.
                if (binReader != null)
                    binReader.Close();
            }
        }

        /// <summary>
        /// Enables or disables the whole settings panel and the three transfer function controls.
        /// The layer subpanels keep their own Enabled state underneath.
        /// </summary>
        private void ActivateInteractionGui(bool enable)
        {
            panelSettings.Enabled = enable;
            transferBg.Enabled = enable;
            transferArrows.Enabled = enable;
            transferStreamlines.Enabled = enable;
        }

        /// <summary>
        /// Passing false disables the Open button and shows the wait cursor while the worker runs.
        /// This keeps RunWorkerAsync from being called while the worker is busy, which would throw.
        /// </summary>
        private void ResetGui(bool enable)
        {
            buttonOpen.Enabled = enable;
            if (enable)
            {
                Cursor = Cursors.Arrow;
            }
            else
                Cursor = Cursors.WaitCursor;
        }

        private void InitNewLoader(Loader loader)
        {
            //SetSettings
            transferBg.Reset(fileLoaded);
            transferArrows.Reset(fileLoaded);
            transferStreamlines.Reset(fileLoaded);

            // The transfer controls are reset first, then the Open button and the settings are
            // re-enabled before the defaults below are applied.
            ResetGui(true);
            ActivateInteractionGui(true);

            // The renderer takes its data from the Loader, not from dataSamples.
            renderer.DataTexture16 = loader.DataTexture16;
            renderer.DataTexture32F = loader.DataTexture32F;
            renderer.StreamvectorTexture = loader.StreamvectorTexture;
            renderer.Streamvectors = loader.Streamvectors;
            renderer.MainData = loader.MainData;
            // Width over height of the expanded grid size. For example, 200 by 100 gives 2.
            renderer.Ratio2D = loader.MainData.gridExpSize.X / loader.MainData.gridExpSize.Y;
            renderer.DT = 1.0f;

            // Assigning Value does not raise MouseUp or Scroll, so each slider default is followed
            // by an explicit handler call. With 50, DSep becomes 0.05 and DTest 0.5.
            trackBarDSep.Value = 50;
            trackBarDSep_MouseUp(null, null);
            trackBarDTest.Value = 50;
            trackBarDTest_MouseUp(null, null);

            // The layer click handlers toggle the check box. Each check box is therefore first set
            // to the opposite of its final state. Streamlines and arrows end up on with their
            // panels enabled, while the background ends up off with its panel disabled.
            checkBoxStreamlines.Checked = false;
            checkBoxStreamlinesLayer_MouseClick(null, null);
            checkBoxStreamlinesLayer_CheckedChanged(null, null);
            comboBoxStreamlineIntegrationMethod.SelectedIndex = 0;
            comboBoxIntegrationMethod_SelectedIndexChanged(null, null);
            comboBoxStreamlineColor.SelectedIndex = 0;
            comboBoxStreamlineColorAcc_SelectedIndexChanged(null, null);

            // The distance is set before the arrows are switched on: a step of 0 never ends the arrow loop.
            trackBarArrowsDistance.Value = 150;
            trackBarArrowsDistance_Scroll(null, null);
            checkBoxArrows.Checked = false;
            checkBoxArrowsLayer_MouseClick(null, null);
            checkBoxArrowsLayer_CheckedChanged(null, null);
            trackBarArrowsSize.Value = 100;
            trackBarArrowsSize_Scroll(null, null);
            // SelectedIndexChanged does not fire when the index is already 0, so each combo
            // handler is called directly.
            comboBoxArrowsColor.SelectedIndex = 0;
            comboBoxArrowsColorAcc_SelectedIndexChanged(null, null);
            comboBoxArrowsSize.SelectedIndex = 0;
            comboBoxArrowsSizeAcc_SelectedIndexChanged(null, null);

            checkBoxBg.Checked = true;
            checkBoxBgLayer_MouseClick(null, null);
            checkBoxBgLayer_CheckedChanged(null, null);
            comboBoxBgColor.SelectedIndex = 0;
            comboBoxBgColor_SelectedIndexChanged(null, null);

            // Reset runs after all settings are in place, and the first frame of the new data is
            // drawn last.
            renderer.Reset();

            renderer.Render();
        }

        /// <summary>
        /// Runs on the worker thread. A null result together with e.Cancel set signals a cancelled
        /// or failed load.
        /// </summary>
        private void backgroundWorkerLoad_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            e.Result = LoadFile((string[]) e.Argument, worker, e);
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns. The Cancelled case is checked first, because
        /// reading e.Result on a cancelled run throws.
        /// </summary>
        private void backgroundWorkerLoad_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Forces a full collection before the result is handled.
            GC.Collect();

            if (e.Cancelled)
            {
                // If an earlier file was loaded, its settings stay enabled and the renderer keeps
                // the earlier Loader data.
                ActivateInteractionGui(fileLoaded);
                ResetGui(true);
                dataSamples = null;
            }
            else
            {
                if (e.Error != null)
                    ShowErrorMsg(e.Error);
                else
                {
                    if (!fileLoaded)
                    {
                        backgroundWorkerLoad.CancelAsync();
                        ActivateInteractionGui(fileLoaded);
                        ResetGui(true);
                    }
                    else
                    {
                        // Replaces the previous Loader and pushes the new data and default
                        // settings into the renderer.
                        loader = (Loader) e.Result;
                        InitNewLoader(loader);
                    }
                }
            }
        }

        #endregion

        #region GUI-Events

        /// <summary>
        /// Asks first for the grid file and then for the data file. Cancelling either dialog starts
        /// nothing.
        /// </summary>
        private void buttonOpenFile_Click(object sender, EventArgs e)
        {
            openFileDialog.FileName = "*.gri";
            openFileDialog.Title = "Select Grid-File";
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                String[] filenames = new string[2];
                filenames[0] = openFileDialog.FileName;
                // The same dialog is reused, so its filter text and title are reset before the
                // second prompt.
                openFileDialog.FileName = "*.dat";
                openFileDialog.Title = "Select Data-File";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    filenames[1] = openFileDialog.FileName;
                    // The UI is locked before the worker starts, and it is unlocked in
                    // RunWorkerCompleted.
                    ResetGui(false);
                    backgroundWorkerLoad.RunWorkerAsync(filenames);
                }
            }
        }

        /// <summary>
        /// Sets CancellationPending. LoadFile checks it before each sample and then returns as
        /// cancelled.
        /// </summary>
        private void buttonCancelLoading_Click(object sender, EventArgs e)
        {
            backgroundWorkerLoad.CancelAsync();
        }

        private void buttonExit_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        private void panelRenderer_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void panelRenderer_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        private void checkBoxBgLayer_CheckedChanged(object sender, EventArgs e)
        {
            renderer.RenderBackground = checkBoxBg.Checked;
            renderer.Render();
        } //checkBoxBgLayer_CheckedChanged

        private void checkBoxArrowsLayer_CheckedChanged(object sender, EventArgs e)
        {
            renderer.RenderArrows = checkBoxArrows.Checked;
            renderer.Render();
        } //checkBoxArrowsLayer_CheckedChanged

        private void checkBoxStreamlinesLayer_CheckedChanged(object sender, EventArgs e)
        {
            renderer.RenderStreamlines = checkBoxStreamlines.Checked;
            renderer.Render();
        } //checkBoxStreamlinesLayer_CheckedChanged

        /// <summary>
        /// Toggles the background layer and enables its panel to match the new state. A null e
        /// comes from InitNewLoader and always toggles.
        /// </summary>
        private void checkBoxBgLayer_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks at X of 180 or more are ignored.
            if (e == null || e.X < 180)
            {
                if (checkBoxBg.Checked)
                {
                    panelBg.Enabled = false;
                }
                else
                {
                    panelBg.Enabled = true;
                }
                checkBoxBg.Checked = !checkBoxBg.Checked;
                checkBoxBgLayer_CheckedChanged(null, null);
            }
        }

        /// <summary>
        /// Same toggle logic as the background layer, applied to the arrow layer and its panel.
        /// </summary>
        private void checkBoxArrowsLayer_MouseClick(object sender, MouseEventArgs e)
        {
            if (e == null || e.X < 180)
            {
                if (checkBoxArrows.Checked)
                {
                    panelArrows.Enabled = false;
                }
                else
                {
                    panelArrows.Enabled = true;
                }
                checkBoxArrows.Checked = !checkBoxArrows.Checked;
                checkBoxArrowsLayer_CheckedChanged(null, null);
            }
        }

        /// <summary>
        /// Same toggle logic as the background layer, applied to the streamline layer and its
        /// panel.
        /// </summary>
        private void checkBoxStreamlinesLayer_MouseClick(object sender, MouseEventArgs e)
        {
            if (e == null || e.X < 180)
            {
                if (checkBoxStreamlines.Checked)
                {
                    panelStreamline.Enabled = false;
                }
                else
                {
                    panelStreamline.Enabled = true;
                }
                checkBoxStreamlines.Checked = !checkBoxStreamlines.Checked;
                checkBoxStreamlinesLayer_CheckedChanged(null, null);
            }
        }

        /// <summary>
        /// This combo has no "none" entry, so its index 0 to 2 maps directly to Velocity, Pressure
        /// and Vorticity.
        /// </summary>
        private void comboBoxBgColor_SelectedIndexChanged(object sender, EventArgs e)
        {
            renderer.BackgroundType = comboBoxBgColor.SelectedIndex;
            renderer.Render();
        } //comboBoxBgColor_SelectedIndexChanged

        #region Arrows controls

        private void trackBarArrowsDistance_Scroll(object sender, EventArgs e)
        {
            // The slider range of 10 to 300 gives a distance of 0.01 to 0.3. The default 150 gives
            // 0.15.
            renderer.ArrowDist = trackBarArrowsDistance.Value/1000.0f;
            renderer.Render();
        } //trackBarArrowsDistance_Scroll

        private void trackBarArrowsSize_Scroll(object sender, EventArgs e)
        {
            // The slider range of 1 to 200 gives a size factor of 0.01 to 2.0. The default 100
            // gives 1.0.
            renderer.ArrowSize = trackBarArrowsSize.Value/100.0f;
            renderer.Render();
        } //trackBarArrowsSize_Scroll

        /// <summary>
        /// Index 0 switches the arrows to one fixed color, taken from the transfer control after it
        /// refreshes in constant color mode.
        /// </summary>
        private void comboBoxArrowsColorAcc_SelectedIndexChanged(object sender, EventArgs e)
        {
            transferArrows.ConstantColorMode = (comboBoxArrowsColor.SelectedIndex == 0);
            transferArrows.Refresh();
            if (comboBoxArrowsColor.SelectedIndex == 0)
                renderer.ColArrowFix = transferArrows.Color;
            // The index is shifted down by one, so index 0 gives -1 and indexes 1 to 3 give 0 to
            // 2, matching Velocity, Pressure and Vorticity.
            renderer.ArrowColor = comboBoxArrowsColor.SelectedIndex - 1;
            renderer.Render();
        } //comboBoxArrowsColor_SelectedIndexChanged

        private void comboBoxArrowsSizeAcc_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Uses the same shift: -1 for index 0, otherwise the quantity constants 0 to 2.
            renderer.iArrowSize = comboBoxArrowsSize.SelectedIndex - 1;
            renderer.Render();
        } //comboBoxArrowsSize_SelectedIndexChanged

        #endregion

        #region Stromlinien controls

        /// <summary>
        /// The item order matches the constants, with RungeKutta as 0 and Euler as 1. No redraw is
        /// requested here.
        /// </summary>
        private void comboBoxIntegrationMethod_SelectedIndexChanged(object sender, EventArgs e)
        {
            renderer.IntegrationMethod = comboBoxStreamlineIntegrationMethod.SelectedIndex;
        } //comboBoxIntegrationMethod_SelectedIndexChanged

        private void buttonClearStreamlines_Click(object sender, EventArgs e)
        {
            renderer.DeleteStreamlines(true);
            renderer.Render();
        } //buttonClearStreamlines_Click

        private void comboBoxStreamlineColorAcc_SelectedIndexChanged(object sender, EventArgs e)
        {
            transferStreamlines.ConstantColorMode = (comboBoxStreamlineColor.SelectedIndex == 0);
            transferStreamlines.Refresh();
            if (comboBoxStreamlineColor.SelectedIndex == 0)
                renderer.ColStreamlineFix = transferStreamlines.Color;
            // Uses the same shift as the arrow color: index 0 gives -1 with a fixed color, and
            // indexes 1 to 3 give the quantity constants.
            renderer.StreamlineColor = comboBoxStreamlineColor.SelectedIndex - 1;
            renderer.Render();
        } //comboBoxStreamlineColor_SelectedIndexChanged

        #endregion

        private void Gui_FormClosed(object sender, FormClosedEventArgs e)
        {
            renderer.CleanUp();
        } //Gui_FormClosed

        private void Gui_ResizeBegin(object sender, EventArgs e)
        {
            isResizing = true;
        } //Gui_ResizeBegin

        /// <summary>
        /// Draws once after a drag. Streamline rendering is switched on again if its check box is
        /// still checked.
        /// </summary>
        private void Gui_ResizeEnd(object sender, EventArgs e)
        {
            isResizing = false;
            if (checkBoxStreamlines.Checked)
            {
                renderer.RenderStreamlines = true;
            }
            transferBg.UpdateSize();
            transferArrows.UpdateSize();
            transferStreamlines.UpdateSize();
            renderer.Render();
        } //Gui_ResizeEnd

        private void Gui_Activated(object sender, EventArgs e)
        {
            renderer.Render();
        } //Gui_Activated

        private void Gui_SizeChanged(object sender, EventArgs e)
        {
            // While the user drags, redraws are skipped and ResizeEnd draws once. Maximize and
            // minimize raise no ResizeBegin, so they still redraw here. Autoscaling raises it inside
            // InitializeComponent, before the renderer exists.
            if (renderer == null)
                return;
            if (!isResizing)
                renderer.Render();
            transferBg.UpdateSize();
            transferArrows.UpdateSize();
            transferStreamlines.UpdateSize();
        } //Gui_SizeChanged

        #endregion

        #region GPU-Stuff

        /// <summary>
        /// Quantity indexes shared by the color and size combos once their index is shifted down by
        /// one.
        /// </summary>
        public const int Velocity = 0;
        public const int Pressure = 1;
        public const int Vorticity = 2;

        #endregion

        #region CPU-Stuff

        /// <summary>
        /// Indexes used by comboBoxStreamlineIntegrationMethod.
        /// </summary>
        public const int RungeKutta = 0;
        public const int Euler = 1;

        #endregion            

        #region Streamlines-Settings

        #region Aesthetics

        /// <summary>
        /// The slider range of 1 to 100 gives a DSep of 0.001 to 0.1. The label shows the renderer
        /// value formatted with the current culture.
        /// </summary>
        private void trackBarDSep_MouseUp(object sender, MouseEventArgs e)
        {
            renderer.DSep = trackBarDSep.Value/1000.0f;
            lblDsepValue.Text = renderer.DSep.ToString();
        } //trackBarDSep_MouseUp

        private void trackBarDTest_MouseUp(object sender, MouseEventArgs e)
        {
            // The slider range of 1 to 100 gives a DTest of 0.01 to 1.0. The label shows the raw
            // value as a percentage.
            renderer.DTest = trackBarDTest.Value/100.0f;
            lblDtestValue.Text = trackBarDTest.Value +" %";
        } //trackBarDTest_MouseUp

        /// <summary>
        /// Sends the current width along with the flag, so the renderer has a width even if the
        /// slider was never released.
        /// </summary>
        private void checkBoxTapering_CheckedChanged(object sender, EventArgs e)
        {
            trackBarTapering.Enabled = checkBoxTapering.Checked;
            lblTaperingValue.Enabled = checkBoxTapering.Checked;
            renderer.TapWidth = trackBarTapering.Value;
            renderer.Tapering = checkBoxTapering.Checked;
        } //checkBoxTapering_CheckedChanged

        private void trackBarTapering_MouseUp(object sender, MouseEventArgs e)
        {
            renderer.TapWidth = trackBarTapering.Value;
            // The slider runs right to left. The label shows 400 minus its value while the
            // renderer gets the raw value, so a slider value of 300 shows 100.
            lblTaperingValue.Text = (400 - trackBarTapering.Value).ToString();
        } //trackBarTapering_MouseUp

        /// <summary>
        /// The period slider is enabled for any texture type other than none. The combo index is
        /// passed on unchanged as the type.
        /// </summary>
        private void cmbTexture_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbTexture.SelectedIndex != (int)TextureTypeEnum.NONE)
            {
                tbPeriodlength.Enabled = true;
            }
            else
            {
                tbPeriodlength.Enabled = false;
            }

            renderer.TextureType = cmbTexture.SelectedIndex;

        } //cmbTexture_SelectedIndexChanged

        /// <summary>
        /// The glyph size slider is usable only while glyphs are on.
        /// </summary>
        private void chkGlyph_CheckedChanged(object sender, EventArgs e)
        {
            renderer.UseGlyph = chkGlyph.Checked;
            tbGlyphSize.Enabled = chkGlyph.Checked;
        } //chkGlyph_CheckedChanged

        /// <summary>
        /// The value of 1 to 30 is sent only on mouse release, not while the slider is dragged.
        /// </summary>
        private void tbGlyphSize_MouseUp(object sender, MouseEventArgs e)
        {
            renderer.GlyphSize = tbGlyphSize.Value;
            lblGlyphValue.Text = tbGlyphSize.Value.ToString();
        } //tbGlyphSize_MouseUp

        /// <summary>
        /// The value of 1 to 400 is sent on mouse release. The label shows it as the renderer
        /// returns it.
        /// </summary>
        private void tbPeriodlength_MouseUp(object sender, MouseEventArgs e)
        {
            renderer.PeriodLength = tbPeriodlength.Value;
            lblPeriodValue.Text = renderer.PeriodLength.ToString();
        } //tbPeriodlength_MouseUp

        #endregion

        #endregion
    }
}
