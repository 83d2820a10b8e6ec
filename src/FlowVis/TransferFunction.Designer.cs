namespace flowvis
{
    partial class TransferFunction
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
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
            this.bSelColor = new System.Windows.Forms.Button();
            this.bDeleteTP = new System.Windows.Forms.Button();
            this.bClear = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.toolTip3 = new System.Windows.Forms.ToolTip(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.maxLabel = new System.Windows.Forms.Label();
            this.minLabel = new System.Windows.Forms.Label();
            this.panelColor = new System.Windows.Forms.Panel();
            this.panelColorAlpha = new System.Windows.Forms.Panel();
            this.alphaTackBar = new System.Windows.Forms.TrackBar();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.alphaTackBar)).BeginInit();
            this.SuspendLayout();
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.bSelColor);
			this.groupBox2.Controls.Add(this.bDeleteTP);
			this.groupBox2.Controls.Add(this.bClear);
			this.groupBox2.Location = new System.Drawing.Point(-237, 80);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(124, 104);
			this.groupBox2.TabIndex = 33;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Transferfunktion";
			// 
			// bSelColor
			// 
			this.bSelColor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.bSelColor.Enabled = false;
			this.bSelColor.Location = new System.Drawing.Point(8, 16);
			this.bSelColor.Name = "bSelColor";
			this.bSelColor.Size = new System.Drawing.Size(96, 23);
			this.bSelColor.TabIndex = 12;
			this.bSelColor.Text = "Select Color";
			// 
			// bDeleteTP
			// 
			this.bDeleteTP.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.bDeleteTP.Enabled = false;
			this.bDeleteTP.Location = new System.Drawing.Point(8, 44);
			this.bDeleteTP.Name = "bDeleteTP";
			this.bDeleteTP.Size = new System.Drawing.Size(96, 24);
			this.bDeleteTP.TabIndex = 28;
			this.bDeleteTP.Text = "Delete Point";
			// 
			// bClear
			// 
			this.bClear.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.bClear.Enabled = false;
			this.bClear.Location = new System.Drawing.Point(8, 73);
			this.bClear.Name = "bClear";
			this.bClear.Size = new System.Drawing.Size(96, 23);
			this.bClear.TabIndex = 23;
			this.bClear.Text = "Clear All Points";
			// 
			// maxLabel
			// 
			this.maxLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.maxLabel.Location = new System.Drawing.Point(8, 8);
			this.maxLabel.Name = "maxLabel";
			this.maxLabel.Size = new System.Drawing.Size(32, 16);
			this.maxLabel.TabIndex = 43;
			this.maxLabel.Text = "MAX";
			// 
			// minLabel
			// 
			this.minLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.minLabel.Location = new System.Drawing.Point(8, 344);
			this.minLabel.Name = "minLabel";
			this.minLabel.Size = new System.Drawing.Size(32, 16);
			this.minLabel.TabIndex = 44;
			this.minLabel.Text = "MIN";
			// 
			// panelColor
			// 
			this.panelColor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.panelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelColor.Location = new System.Drawing.Point(36, 8);
			this.panelColor.Name = "panelColor";
			this.panelColor.Size = new System.Drawing.Size(48, 354);
			this.panelColor.TabIndex = 46;
			this.panelColor.MouseUp += new System.Windows.Forms.MouseEventHandler(this.panelColor_MouseUp);
			this.panelColor.Paint += new System.Windows.Forms.PaintEventHandler(this.panelColor_Paint);
			this.panelColor.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panelColor_MouseMove);
			this.panelColor.MouseLeave += new System.EventHandler(this.panelColor_MouseLeave);
			this.panelColor.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panelColor_MouseDown);
			// 
			// panelColorAlpha
			// 
			this.panelColorAlpha.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.panelColorAlpha.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelColorAlpha.Location = new System.Drawing.Point(92, 8);
			this.panelColorAlpha.Name = "panelColorAlpha";
			this.panelColorAlpha.Size = new System.Drawing.Size(48, 354);
			this.panelColorAlpha.TabIndex = 42;
			this.panelColorAlpha.Paint += new System.Windows.Forms.PaintEventHandler(this.panelColor_Paint);
			// 
			// alphaTackBar
			// 
			this.alphaTackBar.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.alphaTackBar.Location = new System.Drawing.Point(8, 384);
			this.alphaTackBar.Name = "alphaTackBar";
			this.alphaTackBar.Size = new System.Drawing.Size(136, 45);
			this.alphaTackBar.TabIndex = 50;
			this.alphaTackBar.Visible = false;
			// 
			// TransferFunction
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(146, 458);
			this.Controls.Add(this.alphaTackBar);
			this.Controls.Add(this.panelColor);
			this.Controls.Add(this.minLabel);
			this.Controls.Add(this.maxLabel);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.panelColorAlpha);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.HideOnClose = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "TransferFunction";
			this.ShowHint = WeifenLuo.WinFormsUI.Docking.DockState.DockRight;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Color LUT";
			this.Resize += new System.EventHandler(this.TransferFunction_Resize);
			this.groupBox2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.alphaTackBar)).EndInit();
			this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panelColorAlpha;
        private System.Windows.Forms.Panel panelColor;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button bSelColor;
        private System.Windows.Forms.Button bDeleteTP;
        private System.Windows.Forms.Button bClear;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.ToolTip toolTip3;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Label maxLabel;
        private System.Windows.Forms.Label minLabel;
        private System.Windows.Forms.TrackBar alphaTackBar;
    }
}
