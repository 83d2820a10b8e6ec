/*
 * Docked panel where the user turns a background on or off and picks how it is colored: either one
 * constant color chosen through a color dialog, or a transfer function over velocity, pressure or
 * vorticity. Each handler first updates which controls are enabled or checked. When the background
 * is on, it then asks the host to rebuild the background with calculateBackground(true).
 * Unchecking the background calls calculateBackground(false) instead. The host reads the choices
 * back through UseBackground, UseTransferFunction, ColorCodingType and MyBackgroundColor.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace flowvis
{
	/// <summary>
	/// Summary description for BackgroundOptions.
	/// </summary>
	
	public class BackgroundOptions : WeifenLuo.WinFormsUI.Docking.DockContent
	{
		private System.Windows.Forms.GroupBox groupBox2;
		/// <summary>
		/// Value that backgroundColor falls back to when the constant-color option is cleared; in
		/// the shown code it is only set, to black, in the constructor.
		/// </summary>
		private System.Drawing.Color oldColor;
	
		private System.Windows.Forms.ColorDialog colorDialog1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.CheckBox useBackgroundCheckBox;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.GroupBox gbColorCoding;
		private System.Windows.Forms.RadioButton rbUseTransferFunction;
		private System.Windows.Forms.RadioButton rbConstantColor;
		private System.Windows.Forms.Panel panelBackgroundColor;
		private System.Windows.Forms.CheckBox chbVelocity;
		private System.Windows.Forms.CheckBox chbPressure;
		private System.Windows.Forms.CheckBox chbVorticity;
		public bool UseBackground
		{
			get
			{
				return useBackgroundCheckBox.Checked;
			}
			set
			{
				useBackgroundCheckBox.Checked = value;
			}
		}
		public bool UseTransferFunction
		{
			get
			{
				return rbUseTransferFunction.Checked;
			}
		}
		public bool UseConstantBackgroundColor
		{
			get
			{
				return rbConstantColor.Checked;
			}
		}
		public string ColorCodingType
		{
			get
			{
				string codingType="";
				// Without the transfer function this returns the empty string. Otherwise Pressure
				// wins over Vorticity, which wins over Velocity; in the default state (only
				// Velocity checked) the result is "Velocity".
				if (UseTransferFunction)
					if (chbPressure.Checked)
						codingType = "Pressure";
					else 
						if (chbVorticity.Checked)
						codingType = "Vorticity";
					else
						if (chbVelocity.Checked)
						codingType = "Velocity";
				return codingType;
			}
		}
		/// <summary>
		/// Holds the picked constant color while constant mode is active and oldColor otherwise.
		/// </summary>
		private Color backgroundColor;
		public Color MyBackgroundColor
		{
			get
			{
				return backgroundColor;
			}
		}
	
		private IBackgroundOptionsHost host =null;
		public BackgroundOptions(IBackgroundOptionsHost host)
		{
			this.host = host;
			InitializeComponent();
			// Starting the swatch, the color and the fallback at black keeps them consistent with
			// constant color being the default selection.
			panelBackgroundColor.BackColor = Color.Black;
			backgroundColor = Color.Black;
			oldColor = Color.Black;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.useBackgroundCheckBox = new System.Windows.Forms.CheckBox();
			this.gbColorCoding = new System.Windows.Forms.GroupBox();
			this.chbVorticity = new System.Windows.Forms.CheckBox();
			this.chbPressure = new System.Windows.Forms.CheckBox();
			this.chbVelocity = new System.Windows.Forms.CheckBox();
			this.rbUseTransferFunction = new System.Windows.Forms.RadioButton();
			this.rbConstantColor = new System.Windows.Forms.RadioButton();
			this.panelBackgroundColor = new System.Windows.Forms.Panel();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox2.SuspendLayout();
			this.gbColorCoding.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.useBackgroundCheckBox,
																					this.gbColorCoding});
			this.groupBox2.Location = new System.Drawing.Point(8, 8);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(213, 295);
			this.groupBox2.TabIndex = 6;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Background Options";
			// 
			// useBackgroundCheckBox
			// 
			this.useBackgroundCheckBox.Checked = true;
			this.useBackgroundCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.useBackgroundCheckBox.Location = new System.Drawing.Point(13, 23);
			this.useBackgroundCheckBox.Name = "useBackgroundCheckBox";
			this.useBackgroundCheckBox.Size = new System.Drawing.Size(122, 17);
			this.useBackgroundCheckBox.TabIndex = 10;
			this.useBackgroundCheckBox.Text = "Use Background";
			this.useBackgroundCheckBox.CheckedChanged += new System.EventHandler(this.useBackgroundCheckBox_CheckedChanged);
			// 
			// gbColorCoding
			// 
			this.gbColorCoding.Controls.AddRange(new System.Windows.Forms.Control[] {
																						this.chbVorticity,
																						this.chbPressure,
																						this.chbVelocity,
																						this.rbUseTransferFunction,
																						this.rbConstantColor,
																						this.panelBackgroundColor});
			this.gbColorCoding.Location = new System.Drawing.Point(6, 50);
			this.gbColorCoding.Name = "gbColorCoding";
			this.gbColorCoding.Size = new System.Drawing.Size(202, 229);
			this.gbColorCoding.TabIndex = 7;
			this.gbColorCoding.TabStop = false;
			this.gbColorCoding.Text = "Color Coding Options";
			// 
			// chbVorticity
			// 
			this.chbVorticity.Enabled = false;
			this.chbVorticity.Location = new System.Drawing.Point(24, 96);
			this.chbVorticity.Name = "chbVorticity";
			this.chbVorticity.TabIndex = 15;
			this.chbVorticity.Text = "Vorticity";
			this.chbVorticity.Click += new System.EventHandler(this.chbVorticity_Click);
			// 
			// chbPressure
			// 
			this.chbPressure.Enabled = false;
			this.chbPressure.Location = new System.Drawing.Point(24, 72);
			this.chbPressure.Name = "chbPressure";
			this.chbPressure.TabIndex = 14;
			this.chbPressure.Text = "Pressure";
			this.chbPressure.Click += new System.EventHandler(this.chbPressure_Click);
			// 
			// chbVelocity
			// 
			this.chbVelocity.Checked = true;
			this.chbVelocity.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chbVelocity.Enabled = false;
			this.chbVelocity.Location = new System.Drawing.Point(24, 48);
			this.chbVelocity.Name = "chbVelocity";
			this.chbVelocity.TabIndex = 13;
			this.chbVelocity.Text = "Velocity Vector";
			this.chbVelocity.Click += new System.EventHandler(this.chbVelocity_Click);
			// 
			// rbUseTransferFunction
			// 
			this.rbUseTransferFunction.Location = new System.Drawing.Point(8, 24);
			this.rbUseTransferFunction.Name = "rbUseTransferFunction";
			this.rbUseTransferFunction.Size = new System.Drawing.Size(118, 16);
			this.rbUseTransferFunction.TabIndex = 10;
			this.rbUseTransferFunction.Text = "Transfer function";
			this.rbUseTransferFunction.CheckedChanged += new System.EventHandler(this.rbUseTransferFunction_CheckedChanged);
			// 
			// rbConstantColor
			// 
			this.rbConstantColor.Checked = true;
			this.rbConstantColor.Location = new System.Drawing.Point(8, 128);
			this.rbConstantColor.Name = "rbConstantColor";
			this.rbConstantColor.Size = new System.Drawing.Size(119, 16);
			this.rbConstantColor.TabIndex = 11;
			this.rbConstantColor.TabStop = true;
			this.rbConstantColor.Text = "Constant Color";
			this.rbConstantColor.CheckedChanged += new System.EventHandler(this.rbConstantColor_CheckedChanged);
			// 
			// panelBackgroundColor
			// 
			this.panelBackgroundColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelBackgroundColor.Location = new System.Drawing.Point(24, 152);
			this.panelBackgroundColor.Name = "panelBackgroundColor";
			this.panelBackgroundColor.Size = new System.Drawing.Size(64, 64);
			this.panelBackgroundColor.TabIndex = 12;
			this.panelBackgroundColor.Click += new System.EventHandler(this.panelBackgroundColor_Click);
			// 
			// BackgroundOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(229, 370);
			this.Controls.Add(this.groupBox2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HideOnClose = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BackgroundOptions";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockLeft;
			this.ShowInTaskbar = false;
			this.Text = "BackgroundOptions";
			this.groupBox2.ResumeLayout(false);
			this.gbColorCoding.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void panelBackgroundColor_Click(object sender, System.EventArgs e)
		{
			// The previous mode is remembered so that cancelling the dialog can switch back to the
			// transfer function. Forcing constant mode here fires rbConstantColor_CheckedChanged,
			// which may already recalculate with the old swatch color.
			bool oldValue = rbConstantColor.Checked;
			rbConstantColor.Checked = true;
			if (colorDialog1.ShowDialog() == DialogResult.OK)
			{
				backgroundColor=colorDialog1.Color;
				panelBackgroundColor.BackColor=backgroundColor;
				if (useBackgroundCheckBox.Checked)
					host.calculateBackground(true);
			}
			else
				if (! oldValue)
					rbUseTransferFunction.Checked = true;
		}

		private void useBackgroundCheckBox_CheckedChanged(object sender, System.EventArgs e)
		{
			// Turning the background off also disables the whole color coding group, so its
			// handlers cannot be reached while it is off.
			if (useBackgroundCheckBox.Checked)
			{
				host.calculateBackground(true);
				gbColorCoding.Enabled = true;
			}
			else
			{
				host.calculateBackground(false);
				gbColorCoding.Enabled = false;
			}

		}

		private void rbUseTransferFunction_CheckedChanged(object sender, System.EventArgs e)
		{
			// Only the newly checked radio button acts; the other button's own handler deals with
			// its unchecking.
			if (rbUseTransferFunction.Checked)
			{
				chbPressure.Enabled = true;
				chbVelocity.Enabled = true;
				chbVorticity.Enabled = true;
				if (useBackgroundCheckBox.Checked)
					host.calculateBackground(true);
			}
		}

		private void rbConstantColor_CheckedChanged(object sender, System.EventArgs e)
		{
			if (rbConstantColor.Checked)
			{
				chbPressure.Enabled = false;
				chbVelocity.Enabled = false;
				chbVorticity.Enabled = false;
				// Copying the swatch color means returning to constant mode restores the last
				// color picked.
				backgroundColor = panelBackgroundColor.BackColor;
				if (useBackgroundCheckBox.Checked)
					host.calculateBackground(true);
			}
			else
				backgroundColor = oldColor;
		}

		private void chbVelocity_Click(object sender, System.EventArgs e)
		{
			// Setting the clicked box back to true undoes the click's own toggle on an already
			// checked box, so exactly one of the three boxes stays checked.
			chbVelocity.Checked = true;
			chbPressure.Checked = false;
			chbVorticity.Checked = false;
			if (useBackgroundCheckBox.Checked)
				host.calculateBackground(true);
		}

		private void chbPressure_Click(object sender, System.EventArgs e)
		{
			chbVelocity.Checked = false;
			chbPressure.Checked = true;
			chbVorticity.Checked = false;
			if (useBackgroundCheckBox.Checked)
				host.calculateBackground(true);
		}

		private void chbVorticity_Click(object sender, System.EventArgs e)
		{
			chbVelocity.Checked = false;
			chbPressure.Checked = false;
			chbVorticity.Checked = true;
			if (useBackgroundCheckBox.Checked)
				host.calculateBackground(true);
		}
	}
}
