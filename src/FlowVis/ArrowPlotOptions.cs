/*
 * Holds the arrow plot settings in controls and reads them back through read-only properties; the
 * host asks for these values when it recalculates. Every control's change event ends in
 * option_Changed, which calls host.calculateArrowPlot(true) only while Use Arrow Plot is checked.
 * Toggling that box calls the host with its new state in both directions. The glyphs are supplied
 * later through initPictureBoxes, and the step limits through initStepSizer once Config holds the
 * grid size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace flowvis
{
	/// <summary>
	/// Options of the arrow plot: the arrow glyph, its length, colour (constant or through the Color
	/// LUT), size and the grid steps. Every change recalculates the active document's arrows through
	/// the host while they are in use.
	/// </summary>
	public class ArrowPlotOptions : WeifenLuo.WinFormsUI.Docking.DockContent
	{
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox useArrowPlotCheckBox;
		private System.Windows.Forms.CheckBox drawGridCheckBox;
		private System.Windows.Forms.GroupBox gbArrows;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox pictureBox3;
		private System.Windows.Forms.PictureBox chosenPictureBox;
		private System.Windows.Forms.GroupBox gbLength;
		private System.Windows.Forms.RadioButton rbConstantLength;
		private System.Windows.Forms.RadioButton rbVelocityLength;
		private System.Windows.Forms.RadioButton rbPressureLength;
		private System.Windows.Forms.RadioButton rbVorticityLength;
		private System.Windows.Forms.GroupBox gbColor;
		private System.Windows.Forms.RadioButton rbConstantColor;
		private System.Windows.Forms.RadioButton rbColorCoding;
		private System.Windows.Forms.Panel panelArrowColor;
		private System.Windows.Forms.ComboBox cbColorCoding;
		private System.Windows.Forms.NumericUpDown nudAlpha;
		private System.Windows.Forms.NumericUpDown nudSize;
		private System.Windows.Forms.NumericUpDown nudStepWidth;
		private System.Windows.Forms.NumericUpDown nudStepHeight;
		private System.Windows.Forms.ColorDialog colorDialog1;

		private IArrowPlotOptionsHost host = null;

		public ArrowPlotOptions(IArrowPlotOptionsHost host)
		{
			this.host = host;
			// InitializeComponent sets rbConstantLength.Checked, which fires
			// radioButton_CheckedChanged. With Use Arrow Plot still unchecked, option_Changed
			// makes no host call then.
			InitializeComponent();
		}

		#region Properties
		public bool UseArrowPlot
		{
			get { return useArrowPlotCheckBox.Checked; }
			set { useArrowPlotCheckBox.Checked = value; }
		}

		public bool DrawGrid
		{
			get { return drawGridCheckBox.Checked; }
		}

		/// <summary>
		/// The arrow length: 0 constant, 1 velocity, 2 pressure, 3 vorticity.
		/// </summary>
		public int ChoosenArrowPlotType
		{
			// The four length buttons share one group box, so at most one is checked. Constant,
			// the default, falls through to 0.
			get
			{
				if (rbVelocityLength.Checked)
					return 1;
				if (rbPressureLength.Checked)
					return 2;
				if (rbVorticityLength.Checked)
					return 3;
				return 0;
			}
		}

		public Bitmap ChosenArrow
		{
			// chosenPictureBox is only set by choose, so initPictureBoxes must have run before
			// this is read.
			get { return (Bitmap)chosenPictureBox.Image; }
		}

		public Color ArrowColor
		{
			get { return panelArrowColor.BackColor; }
		}

		public float ArrowSize
		{
			get { return (float)nudSize.Value; }
		}

		public int StepWidth
		{
			get { return (int)nudStepWidth.Value; }
		}

		public int StepHeight
		{
			get { return (int)nudStepHeight.Value; }
		}

		public bool UseConstantArrowColor
		{
			get { return rbConstantColor.Checked; }
		}

		public bool UseColorCodingForArrowCheckBox
		{
			get { return rbColorCoding.Checked; }
		}

		/// <summary>
		/// "Velocity", "Pressure" or "Vorticity".
		/// </summary>
		public string ColorCodingType
		{
			get { return (string)cbColorCoding.SelectedItem; }
		}

		/// <summary>
		/// 0..1.
		/// </summary>
		public float ArrowAlpha
		{
			get { return (float)nudAlpha.Value; }
		}
		#endregion

		/// <summary>
		/// The three arrow glyphs to choose from; the first is chosen.
		/// </summary>
		public void initPictureBoxes(Bitmap arrow1, Bitmap arrow2, Bitmap arrow3)
		{
			pictureBox1.Image = arrow1;
			pictureBox2.Image = arrow2;
			pictureBox3.Image = arrow3;
			// Choosing the first glyph here does not go through option_Changed, so supplying the
			// glyphs triggers no recalculation.
			choose(pictureBox1);
		}

		/// <summary>
		/// After a dataset is read: the grid steps reach at most the size of its documents.
		/// </summary>
		public void initStepSizer()
		{
			// With a dimension of 1 the maximum would drop to 0, below the Minimum of 1, so the
			// limits stay unchanged then. For example, xDim 64 allows a step width of up to 63.
			if (Config.xDim > 1 && Config.yDim > 1)
			{
				nudStepWidth.Maximum = Config.xDim - 1;
				nudStepHeight.Maximum = Config.yDim - 1;
			}
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.useArrowPlotCheckBox = new System.Windows.Forms.CheckBox();
			this.drawGridCheckBox = new System.Windows.Forms.CheckBox();
			this.gbArrows = new System.Windows.Forms.GroupBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.pictureBox3 = new System.Windows.Forms.PictureBox();
			this.gbLength = new System.Windows.Forms.GroupBox();
			this.rbConstantLength = new System.Windows.Forms.RadioButton();
			this.rbVelocityLength = new System.Windows.Forms.RadioButton();
			this.rbPressureLength = new System.Windows.Forms.RadioButton();
			this.rbVorticityLength = new System.Windows.Forms.RadioButton();
			this.gbColor = new System.Windows.Forms.GroupBox();
			this.rbConstantColor = new System.Windows.Forms.RadioButton();
			this.rbColorCoding = new System.Windows.Forms.RadioButton();
			this.panelArrowColor = new System.Windows.Forms.Panel();
			this.cbColorCoding = new System.Windows.Forms.ComboBox();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.groupBox1.SuspendLayout();
			this.gbArrows.SuspendLayout();
			this.gbLength.SuspendLayout();
			this.gbColor.SuspendLayout();
			this.SuspendLayout();
			// 
			// useArrowPlotCheckBox, drawGridCheckBox
			// 
			this.useArrowPlotCheckBox.Location = new System.Drawing.Point(13, 20);
			this.useArrowPlotCheckBox.Size = new System.Drawing.Size(150, 17);
			this.useArrowPlotCheckBox.Text = "Use Arrow Plot";
			this.useArrowPlotCheckBox.CheckedChanged += new System.EventHandler(this.useArrowPlotCheckBox_CheckedChanged);
			this.drawGridCheckBox.Location = new System.Drawing.Point(13, 40);
			this.drawGridCheckBox.Size = new System.Drawing.Size(150, 17);
			this.drawGridCheckBox.Text = "Draw Grid";
			this.drawGridCheckBox.CheckedChanged += new System.EventHandler(this.option_Changed);
			// 
			// gbArrows
			// 
			PictureBox[] boxes = new PictureBox[] { this.pictureBox1, this.pictureBox2, this.pictureBox3 };
			for (int i = 0; i < boxes.Length; i++)
			{
				boxes[i].Location = new System.Drawing.Point(12 + i * 40, 18);
				boxes[i].Size = new System.Drawing.Size(28, 28);
				boxes[i].SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
				boxes[i].BackColor = System.Drawing.Color.White;
				boxes[i].Click += new System.EventHandler(this.pictureBox_Click);
			}
			this.gbArrows.Controls.AddRange(boxes);
			this.gbArrows.Location = new System.Drawing.Point(6, 62);
			this.gbArrows.Size = new System.Drawing.Size(202, 56);
			this.gbArrows.Text = "Arrow";
			// 
			// gbLength
			// 
			RadioButton[] lengths = new RadioButton[] { this.rbConstantLength, this.rbVelocityLength, this.rbPressureLength, this.rbVorticityLength };
			string[] lengthTexts = new string[] { "Constant", "Velocity", "Pressure", "Vorticity" };
			for (int i = 0; i < lengths.Length; i++)
			{
				lengths[i].Location = new System.Drawing.Point(8, 18 + i * 20);
				lengths[i].Size = new System.Drawing.Size(150, 18);
				lengths[i].Text = lengthTexts[i];
				lengths[i].CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			}
			this.rbConstantLength.Checked = true;
			this.gbLength.Controls.AddRange(lengths);
			this.gbLength.Location = new System.Drawing.Point(6, 122);
			this.gbLength.Size = new System.Drawing.Size(202, 102);
			this.gbLength.Text = "Arrow Length";
			// 
			// gbColor
			// 
			this.rbConstantColor.Checked = true;
			this.rbConstantColor.Location = new System.Drawing.Point(8, 18);
			this.rbConstantColor.Size = new System.Drawing.Size(100, 18);
			this.rbConstantColor.Text = "Constant Color";
			this.rbConstantColor.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.panelArrowColor.BackColor = System.Drawing.Color.Yellow;
			this.panelArrowColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelArrowColor.Location = new System.Drawing.Point(120, 17);
			this.panelArrowColor.Size = new System.Drawing.Size(40, 20);
			this.panelArrowColor.Click += new System.EventHandler(this.panelArrowColor_Click);
			this.rbColorCoding.Location = new System.Drawing.Point(8, 42);
			this.rbColorCoding.Size = new System.Drawing.Size(150, 18);
			this.rbColorCoding.Text = "Color LUT";
			this.rbColorCoding.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			this.cbColorCoding.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbColorCoding.Items.AddRange(new object[] { "Velocity", "Pressure", "Vorticity" });
			this.cbColorCoding.SelectedIndex = 0;
			this.cbColorCoding.Location = new System.Drawing.Point(28, 64);
			this.cbColorCoding.Size = new System.Drawing.Size(132, 21);
			this.cbColorCoding.SelectedIndexChanged += new System.EventHandler(this.option_Changed);
			this.gbColor.Controls.AddRange(new System.Windows.Forms.Control[] { this.rbConstantColor, this.panelArrowColor, this.rbColorCoding, this.cbColorCoding });
			this.gbColor.Location = new System.Drawing.Point(6, 228);
			this.gbColor.Size = new System.Drawing.Size(202, 118);
			this.gbColor.Text = "Arrow Color";
			this.nudAlpha = FlowFieldOptions.newNumeric(gbColor, "Alpha", 90, 0, 1, 2, 0.1m, 1, this.option_Changed);
			// 
			// groupBox1
			// 
			this.nudSize = FlowFieldOptions.newNumeric(groupBox1, "Arrow Size", 352, 0.05m, 10, 2, 0.05m, 1, this.option_Changed);
			this.nudStepWidth = FlowFieldOptions.newNumeric(groupBox1, "Step Width", 376, 1, 1000, 0, 1, 20, this.option_Changed);
			this.nudStepHeight = FlowFieldOptions.newNumeric(groupBox1, "Step Height", 400, 1, 1000, 0, 1, 20, this.option_Changed);
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] { this.useArrowPlotCheckBox, this.drawGridCheckBox, this.gbArrows, this.gbLength, this.gbColor });
			this.groupBox1.Location = new System.Drawing.Point(8, 8);
			this.groupBox1.Size = new System.Drawing.Size(213, 430);
			this.groupBox1.Text = "Arrow Plot Options";
			// 
			// ArrowPlotOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.AutoScroll = true;
			this.ClientSize = new System.Drawing.Size(229, 450);
			this.Controls.Add(this.groupBox1);
			this.HideOnClose = true;
			this.Name = "ArrowPlotOptions";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
			this.Text = "ArrowPlotOptions";
			this.groupBox1.ResumeLayout(false);
			this.gbArrows.ResumeLayout(false);
			this.gbLength.ResumeLayout(false);
			this.gbColor.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private void choose(PictureBox box)
		{
			// Clears all three borders before marking the one passed in, so exactly one glyph
			// shows the Fixed3D frame.
			pictureBox1.BorderStyle = pictureBox2.BorderStyle = pictureBox3.BorderStyle = BorderStyle.None;
			box.BorderStyle = BorderStyle.Fixed3D;
			chosenPictureBox = box;
		}

		private void pictureBox_Click(object sender, System.EventArgs e)
		{
			// The glyph is switched before option_Changed, so the recalculation already reads the
			// new ChosenArrow.
			choose((PictureBox)sender);
			option_Changed(sender, e);
		}

		private void useArrowPlotCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Passes the checkbox's state in both directions, so unchecking also reaches the host,
			// with false.
			host.calculateArrowPlot(useArrowPlotCheckBox.Checked);
		}

		private void option_Changed(object sender, System.EventArgs e)
		{
			if (useArrowPlotCheckBox.Checked)
				host.calculateArrowPlot(true);
		}

		// Of the two radio buttons that change, only the one that gets checked recalculates.
		private void radioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if (((RadioButton)sender).Checked)
				option_Changed(sender, e);
		}

		private void panelArrowColor_Click(object sender, System.EventArgs e)
		{
			// The dialog opens on the current colour. On Cancel the panel keeps its colour and
			// nothing is recalculated.
			colorDialog1.Color = panelArrowColor.BackColor;
			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				panelArrowColor.BackColor = colorDialog1.Color;
				option_Changed(sender, e);
			}
		}
	}
}
