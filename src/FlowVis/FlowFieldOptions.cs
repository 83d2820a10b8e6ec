/*
 * A docking panel whose controls hold the streamline settings: pen colour, alpha and width,
 * integration method and step, and seeding mode and spacing. Other code reads these through the
 * properties, which convert each control's current value on every read. Every control change is
 * routed into option_Changed, which asks the host to recalculate only while the streamline
 * checkbox is ticked. The checkbox itself always calls the host with its new state. Because
 * handlers are attached after the initial values are set, building the panel never calls the host.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace flowvis
{
	/// <summary>
	/// Options of the streamlines: colour and pen, integration, seeding. Every change recalculates
	/// the active document's streamlines through the host while they are in use.
	/// </summary>
	public class FlowFieldOptions : WeifenLuo.WinFormsUI.Docking.DockContent
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox useStreamLinesCheckBox;
		private System.Windows.Forms.Panel panelColor;
		private System.Windows.Forms.NumericUpDown nudAlpha;
		private System.Windows.Forms.NumericUpDown nudSize;
		private System.Windows.Forms.GroupBox gbIntegration;
		private System.Windows.Forms.RadioButton rbEuler;
		private System.Windows.Forms.RadioButton rbRK2;
		private System.Windows.Forms.RadioButton rbRK4;
		private System.Windows.Forms.NumericUpDown nudStepSize;
		private System.Windows.Forms.NumericUpDown nudTimeSteps;
		private System.Windows.Forms.NumericUpDown nudMaxIterations;
		private System.Windows.Forms.CheckBox chbAdaptiveStepSize;
		private System.Windows.Forms.GroupBox gbSeeding;
		private System.Windows.Forms.RadioButton rbGrid;
		private System.Windows.Forms.RadioButton rbEvenlySpaced;
		private System.Windows.Forms.RadioButton rbSeedList;
		private System.Windows.Forms.NumericUpDown nudStepWidth;
		private System.Windows.Forms.NumericUpDown nudStepHeight;
		private System.Windows.Forms.NumericUpDown nudDistance;
		private System.Windows.Forms.NumericUpDown nudTestDistance;
		private System.Windows.Forms.ColorDialog colorDialog1;

		/// <summary>
		/// Every event handler dereferences this, so it must be non-null before the user touches
		/// any control.
		/// </summary>
		private IFlowFieldOptionsHost host = null;

		public FlowFieldOptions(IFlowFieldOptionsHost host)
		{
			this.host = host;
			InitializeComponent();
		}

		#region Properties
		public bool UseStreamLines
		{
			get { return useStreamLinesCheckBox.Checked; }
			// Assigning a different value raises CheckedChanged, so setting this from code also
			// makes the host recalculate.
			set { useStreamLinesCheckBox.Checked = value; }
		}

		public Color FlowFieldColor
		{
			get { return panelColor.BackColor; }
		}

		public float StreamLineAlpha
		{
			get { return (float)nudAlpha.Value; }
		}

		public float StreamLineSize
		{
			get { return (float)nudSize.Value; }
		}

		/// <summary>
		/// The colour with the alpha (0..1) and the width of the options.
		/// </summary>
		public Pen StreamLinePen
		{
			// Alpha 0.5 gives Math.Round(127.5), which is 128 because ties round to even. Each
			// read builds a new Pen, which the caller owns and should dispose.
			get { return new Pen(Color.FromArgb((int)Math.Round(StreamLineAlpha * 255), FlowFieldColor), StreamLineSize); }
		}

		/// <summary>
		/// 0 Euler, 1 Runge-Kutta 2, 2 Runge-Kutta 4.
		/// </summary>
		public int IntegrationType
		{
			// RK4 is tested first, then RK2, so Euler is the fallback whenever neither is checked.
			get { return rbRK4.Checked ? 2 : (rbRK2.Checked ? 1 : 0); }
		}

		/// <summary>
		/// 0 grid, 1 evenly spaced, 2 the document's seed points.
		/// </summary>
		public int SeedingType
		{
			get { return rbSeedList.Checked ? 2 : (rbEvenlySpaced.Checked ? 1 : 0); }
		}

		public float StepSize
		{
			get { return (float)nudStepSize.Value; }
		}

		public float TimeSteps
		{
			get { return (float)nudTimeSteps.Value; }
		}

		public int MaxIterations
		{
			get { return (int)nudMaxIterations.Value; }
		}

		public bool AdaptivStepSize
		{
			get { return chbAdaptiveStepSize.Checked; }
		}

		public int StepWidth
		{
			get { return (int)nudStepWidth.Value; }
		}

		public int StepHeight
		{
			get { return (int)nudStepHeight.Value; }
		}

		/// <summary>
		/// dSep of the evenly spaced streamlines, a fraction of the larger side of the area.
		/// </summary>
		public float StreamLineDistance
		{
			// The control limits this to 0.001..1, starting at 0.05.
			get { return (float)nudDistance.Value; }
		}

		/// <summary>
		/// dTest as a fraction of dSep.
		/// </summary>
		public float StreamLineTestDistance
		{
			// Ranges 0.01..1, starting at 0.5, so the defaults give a dTest of 0.025 of the larger
			// side.
			get { return (float)nudTestDistance.Value; }
		}
		#endregion

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.useStreamLinesCheckBox = new System.Windows.Forms.CheckBox();
			this.panelColor = new System.Windows.Forms.Panel();
			this.gbIntegration = new System.Windows.Forms.GroupBox();
			this.rbEuler = new System.Windows.Forms.RadioButton();
			this.rbRK2 = new System.Windows.Forms.RadioButton();
			this.rbRK4 = new System.Windows.Forms.RadioButton();
			this.chbAdaptiveStepSize = new System.Windows.Forms.CheckBox();
			this.gbSeeding = new System.Windows.Forms.GroupBox();
			this.rbGrid = new System.Windows.Forms.RadioButton();
			this.rbEvenlySpaced = new System.Windows.Forms.RadioButton();
			this.rbSeedList = new System.Windows.Forms.RadioButton();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.groupBox1.SuspendLayout();
			this.gbIntegration.SuspendLayout();
			this.gbSeeding.SuspendLayout();
			this.SuspendLayout();
			// 
			// useStreamLinesCheckBox
			// 
			this.useStreamLinesCheckBox.Location = new System.Drawing.Point(13, 20);
			this.useStreamLinesCheckBox.Size = new System.Drawing.Size(150, 17);
			this.useStreamLinesCheckBox.Text = "Use Stream Lines";
			this.useStreamLinesCheckBox.CheckedChanged += new System.EventHandler(this.useStreamLinesCheckBox_CheckedChanged);
			// 
			// panelColor
			// 
			this.panelColor.BackColor = System.Drawing.Color.White;
			this.panelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelColor.Location = new System.Drawing.Point(110, 42);
			this.panelColor.Size = new System.Drawing.Size(40, 20);
			this.panelColor.Click += new System.EventHandler(this.panelColor_Click);
			this.nudAlpha = newNumeric(groupBox1, "Alpha", 66, 0, 1, 2, 0.1m, 1, this.option_Changed);
			this.nudSize = newNumeric(groupBox1, "Line Width", 90, 0.5m, 10, 1, 0.5m, 1, this.option_Changed);
			// 
			// gbIntegration
			// 
			this.rbEuler.Checked = true;
			this.rbEuler.Location = new System.Drawing.Point(8, 18);
			this.rbEuler.Text = "Euler";
			this.rbRK2.Location = new System.Drawing.Point(8, 38);
			this.rbRK2.Text = "Runge-Kutta 2";
			this.rbRK4.Location = new System.Drawing.Point(8, 58);
			this.rbRK4.Text = "Runge-Kutta 4";
			this.rbEuler.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.rbRK2.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.rbRK4.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.gbIntegration.Controls.AddRange(new System.Windows.Forms.Control[] { this.rbEuler, this.rbRK2, this.rbRK4 });
			this.gbIntegration.Location = new System.Drawing.Point(6, 116);
			this.gbIntegration.Size = new System.Drawing.Size(202, 180);
			this.gbIntegration.Text = "Integration";
			this.nudStepSize = newNumeric(gbIntegration, "Step Size", 82, 0.001m, 100, 3, 0.01m, 0.05m, this.option_Changed);
			this.nudMaxIterations = newNumeric(gbIntegration, "Max. Iterations", 106, 1, 100000, 0, 10, 100, this.option_Changed);
			this.nudTimeSteps = newNumeric(gbIntegration, "Time Steps", 130, 0.01m, 1000, 2, 1, 1, this.option_Changed);
			this.chbAdaptiveStepSize.Location = new System.Drawing.Point(8, 154);
			this.chbAdaptiveStepSize.Size = new System.Drawing.Size(150, 17);
			this.chbAdaptiveStepSize.Text = "Adaptive Step Size";
			this.chbAdaptiveStepSize.CheckedChanged += new System.EventHandler(this.option_Changed);
			this.gbIntegration.Controls.Add(this.chbAdaptiveStepSize);
			// 
			// gbSeeding
			// 
			this.rbGrid.Checked = true;
			this.rbGrid.Location = new System.Drawing.Point(8, 18);
			this.rbGrid.Text = "Grid";
			this.rbEvenlySpaced.Location = new System.Drawing.Point(8, 38);
			this.rbEvenlySpaced.Text = "Evenly Spaced";
			this.rbSeedList.Location = new System.Drawing.Point(8, 58);
			this.rbSeedList.Text = "Seed Points";
			this.rbGrid.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.rbEvenlySpaced.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.rbSeedList.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.gbSeeding.Controls.AddRange(new System.Windows.Forms.Control[] { this.rbGrid, this.rbEvenlySpaced, this.rbSeedList });
			this.gbSeeding.Location = new System.Drawing.Point(6, 302);
			this.gbSeeding.Size = new System.Drawing.Size(202, 182);
			this.gbSeeding.Text = "Seeding";
			this.nudStepWidth = newNumeric(gbSeeding, "Grid Step Width", 82, 1, 1000, 0, 1, 5, this.option_Changed);
			this.nudStepHeight = newNumeric(gbSeeding, "Grid Step Height", 106, 1, 1000, 0, 1, 5, this.option_Changed);
			this.nudDistance = newNumeric(gbSeeding, "Distance (dSep)", 130, 0.001m, 1, 3, 0.01m, 0.05m, this.option_Changed);
			this.nudTestDistance = newNumeric(gbSeeding, "Test Dist. (dTest)", 154, 0.01m, 1, 2, 0.05m, 0.5m, this.option_Changed);
			// 
			// groupBox1
			// 
			Label colorLabel = new Label();
			colorLabel.Location = new System.Drawing.Point(13, 44);
			colorLabel.Size = new System.Drawing.Size(90, 16);
			colorLabel.Text = "Color";
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] { this.useStreamLinesCheckBox, colorLabel, this.panelColor, this.gbIntegration, this.gbSeeding });
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Size = new System.Drawing.Size(213, 492);
			this.groupBox1.Text = "Flow Field Options";
			// 
			// FlowFieldOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(229, 510);
			this.Controls.Add(this.groupBox1);
			this.HideOnClose = true;
			this.Name = "FlowFieldOptions";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
			this.Text = "FlowFieldOptions";
			this.groupBox1.ResumeLayout(false);
			this.gbIntegration.ResumeLayout(false);
			this.gbSeeding.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		// A label and a NumericUpDown on one row of a group box (also of the arrow plot options); a
		// change is an option change.
		internal static NumericUpDown newNumeric(Control parent, string text, int y, decimal min, decimal max, int decimals, decimal increment, decimal value, EventHandler changed)
		{
			Label label = new Label();
			label.Location = new System.Drawing.Point(8, y + 2);
			label.Size = new System.Drawing.Size(100, 16);
			label.Text = text;
			NumericUpDown nud = new NumericUpDown();
			// The label sits 2 pixels lower than the box so that its text lines up with the box's
			// text.
			nud.Location = new System.Drawing.Point(110, y);
			nud.Size = new System.Drawing.Size(80, 20);
			nud.Minimum = min;
			nud.Maximum = max;
			nud.DecimalPlaces = decimals;
			nud.Increment = increment;
			// The value is set before the handler is attached, so the starting value triggers no
			// recalculation. Minimum and Maximum must already hold, or setting Value throws.
			nud.Value = value;
			nud.ValueChanged += changed;
			parent.Controls.Add(label);
			parent.Controls.Add(nud);
			return nud;
		}

		private void useStreamLinesCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Passes false as well as true, so switching streamlines off also reaches the host.
			host.calculateFlowField(useStreamLinesCheckBox.Checked);
		}

		private void option_Changed(object sender, System.EventArgs e)
		{
			// While streamlines are off, changes only stay in the controls, to be read when they
			// are switched on.
			if (useStreamLinesCheckBox.Checked)
				host.calculateFlowField(true);
		}

		// Of the two radio buttons that change, only the one that gets checked recalculates.
		private void radioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (((RadioButton)sender).Checked)
				option_Changed(sender, e);
		}

		private void panelColor_Click(object sender, System.EventArgs e)
		{
			// Opens the dialog on the current colour. Cancelling keeps that colour and skips the
			// recalculation.
			colorDialog1.Color = panelColor.BackColor;
			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				panelColor.BackColor = colorDialog1.Color;
				option_Changed(sender, e);
			}
		}
	}
}
