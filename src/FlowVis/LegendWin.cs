/*
 * Shows a small fixed tool window with two vertical colour bars, a foreground scale on the left
 * and a background scale on the right, each with its max, middle and min value beside it. The
 * constructor stores the bar colours and value ranges, writes the uppercased titles, then calls
 * initalizeElements to fill the value labels and invalidate both panels. Both panels send their
 * Paint event to action_pan_Paint, which tells them apart by sender and fills the matching panel
 * with a vertical gradient from its high colour to its low colour.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace FlowVis
{
	public class LegendWin : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Panel pan_BackGround;
		private System.Windows.Forms.Panel pan_ForeGround;
		private System.Windows.Forms.Label lab_ForegroundLegend;
		private System.Windows.Forms.Label lab_BackgroundLegend;
		private System.Windows.Forms.Label lab_BackgroundMaxValue;
		private System.Windows.Forms.Label lab_BackgroundMiddleValue;
		private System.Windows.Forms.Label lab_BackgroundMinValue;
		private System.Windows.Forms.Label lab_ForegroundMaxValue;
		private System.Windows.Forms.Label lab_ForegroundMiddleValue;
		private System.Windows.Forms.Label lab_ForegroundMinValue;
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// End colours of the two gradients: each high colour is drawn at the top of its bar, each
		/// low colour at the bottom.
		/// </summary>
		private System.Drawing.Color m_ForegroundHighColor = new Color();
		private System.Drawing.Color m_ForegroundLowColor = new Color();
		private System.Drawing.Color m_BackgroundHighColor = new Color();
		private System.Drawing.Color m_BackgroundLowColor = new Color();
		/// <summary>
		/// Range values for the labels; a range whose max and min are both zero shows no numbers at
		/// all.
		/// </summary>
		private float m_ForegroundMaxValue;
		private float m_ForegroundMinValue;
		private float m_BackgroundMaxValue;
		private float m_BackgroundMinValue;

		public LegendWin(Color n_ForgroundHighColor, Color n_ForgroundLowColor, Color n_BackgroundHighColor,
			Color n_BackgroundLowColor, float n_ForgroundMaxValue, float n_ForgroundMinValue, float n_BackgroundMaxValue, 
			float n_BackgroundMinValue,  String n_ForeName, String n_BackName)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			m_ForegroundHighColor = n_ForgroundHighColor;
			m_ForegroundLowColor = n_ForgroundLowColor;
			m_BackgroundHighColor = n_BackgroundHighColor;
			m_BackgroundLowColor = n_BackgroundLowColor;

			m_ForegroundMaxValue = n_ForgroundMaxValue;
			m_ForegroundMinValue = n_ForgroundMinValue;
			m_BackgroundMaxValue = n_BackgroundMaxValue;
			m_BackgroundMinValue = n_BackgroundMinValue;

			// A null name throws here, after InitializeComponent has already built the controls.
			lab_ForegroundLegend.Text = n_ForeName.ToUpper();
			lab_BackgroundLegend.Text = n_BackName.ToUpper();
			
			// Must come after the field assignments above, since it reads the stored ranges to
			// build the label text.
			initalizeElements();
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

		private void initalizeElements()
		{
			// Only a max and min that are both zero count as "no range"; min 0 with max 5 still
			// prints 0, 2.5 and 5.
			if((m_ForegroundMaxValue == 0) && (m_ForegroundMinValue == 0))
			{
				lab_ForegroundMaxValue.Text = "";
				lab_ForegroundMiddleValue.Text = "";
				lab_ForegroundMinValue.Text = "";
			}
			else
			{
				lab_ForegroundMinValue.Text = m_ForegroundMinValue.ToString();
				lab_ForegroundMaxValue.Text = m_ForegroundMaxValue.ToString();
				// Midpoint as min plus half the span: min 2, max 10 gives 2 + 8/2 = 6.
				float mfForeMiddle = m_ForegroundMinValue + ((m_ForegroundMaxValue - m_ForegroundMinValue) / 2);
				lab_ForegroundMiddleValue.Text = mfForeMiddle.ToString();
			}

			if((m_BackgroundMaxValue == 0) && (m_BackgroundMinValue == 0))
			{
				lab_BackgroundMaxValue.Text = "";
				lab_BackgroundMiddleValue.Text = "";
				lab_BackgroundMinValue.Text = "";
			}
			else
			{
				lab_BackgroundMinValue.Text = m_BackgroundMinValue.ToString();
				lab_BackgroundMaxValue.Text = m_BackgroundMaxValue.ToString();
				float mfBackMiddle = m_BackgroundMinValue + ((m_BackgroundMaxValue - m_BackgroundMinValue) / 2);
				lab_BackgroundMiddleValue.Text = mfBackMiddle.ToString();
			}

			// Forces both panels to repaint so the gradients use the colours stored in the
			// constructor.
			pan_ForeGround.Invalidate();
			pan_BackGround.Invalidate();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.pan_BackGround = new System.Windows.Forms.Panel();
			this.pan_ForeGround = new System.Windows.Forms.Panel();
			this.lab_ForegroundLegend = new System.Windows.Forms.Label();
			this.lab_BackgroundLegend = new System.Windows.Forms.Label();
			this.lab_BackgroundMaxValue = new System.Windows.Forms.Label();
			this.lab_BackgroundMiddleValue = new System.Windows.Forms.Label();
			this.lab_BackgroundMinValue = new System.Windows.Forms.Label();
			this.lab_ForegroundMaxValue = new System.Windows.Forms.Label();
			this.lab_ForegroundMiddleValue = new System.Windows.Forms.Label();
			this.lab_ForegroundMinValue = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// pan_BackGround
			// 
			this.pan_BackGround.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pan_BackGround.Location = new System.Drawing.Point(224, 56);
			this.pan_BackGround.Name = "pan_BackGround";
			this.pan_BackGround.Size = new System.Drawing.Size(48, 144);
			this.pan_BackGround.TabIndex = 0;
			this.pan_BackGround.Paint += new System.Windows.Forms.PaintEventHandler(this.action_pan_Paint);
			// 
			// pan_ForeGround
			// 
			this.pan_ForeGround.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pan_ForeGround.Location = new System.Drawing.Point(80, 56);
			this.pan_ForeGround.Name = "pan_ForeGround";
			this.pan_ForeGround.Size = new System.Drawing.Size(48, 144);
			this.pan_ForeGround.TabIndex = 1;
			this.pan_ForeGround.Paint += new System.Windows.Forms.PaintEventHandler(this.action_pan_Paint);
			// 
			// lab_ForegroundLegend
			// 
			this.lab_ForegroundLegend.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lab_ForegroundLegend.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lab_ForegroundLegend.Location = new System.Drawing.Point(16, 16);
			this.lab_ForegroundLegend.Name = "lab_ForegroundLegend";
			this.lab_ForegroundLegend.Size = new System.Drawing.Size(120, 23);
			this.lab_ForegroundLegend.TabIndex = 2;
			this.lab_ForegroundLegend.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_BackgroundLegend
			// 
			this.lab_BackgroundLegend.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
			this.lab_BackgroundLegend.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lab_BackgroundLegend.Location = new System.Drawing.Point(160, 16);
			this.lab_BackgroundLegend.Name = "lab_BackgroundLegend";
			this.lab_BackgroundLegend.Size = new System.Drawing.Size(120, 23);
			this.lab_BackgroundLegend.TabIndex = 3;
			this.lab_BackgroundLegend.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_BackgroundMaxValue
			// 
			this.lab_BackgroundMaxValue.Location = new System.Drawing.Point(152, 56);
			this.lab_BackgroundMaxValue.Name = "lab_BackgroundMaxValue";
			this.lab_BackgroundMaxValue.Size = new System.Drawing.Size(64, 23);
			this.lab_BackgroundMaxValue.TabIndex = 4;
			this.lab_BackgroundMaxValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_BackgroundMiddleValue
			// 
			this.lab_BackgroundMiddleValue.Location = new System.Drawing.Point(152, 112);
			this.lab_BackgroundMiddleValue.Name = "lab_BackgroundMiddleValue";
			this.lab_BackgroundMiddleValue.Size = new System.Drawing.Size(64, 23);
			this.lab_BackgroundMiddleValue.TabIndex = 5;
			this.lab_BackgroundMiddleValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_BackgroundMinValue
			// 
			this.lab_BackgroundMinValue.Location = new System.Drawing.Point(152, 176);
			this.lab_BackgroundMinValue.Name = "lab_BackgroundMinValue";
			this.lab_BackgroundMinValue.Size = new System.Drawing.Size(64, 23);
			this.lab_BackgroundMinValue.TabIndex = 6;
			this.lab_BackgroundMinValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_ForegroundMaxValue
			// 
			this.lab_ForegroundMaxValue.Location = new System.Drawing.Point(8, 56);
			this.lab_ForegroundMaxValue.Name = "lab_ForegroundMaxValue";
			this.lab_ForegroundMaxValue.Size = new System.Drawing.Size(64, 23);
			this.lab_ForegroundMaxValue.TabIndex = 7;
			this.lab_ForegroundMaxValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_ForegroundMiddleValue
			// 
			this.lab_ForegroundMiddleValue.Location = new System.Drawing.Point(8, 112);
			this.lab_ForegroundMiddleValue.Name = "lab_ForegroundMiddleValue";
			this.lab_ForegroundMiddleValue.Size = new System.Drawing.Size(64, 23);
			this.lab_ForegroundMiddleValue.TabIndex = 8;
			this.lab_ForegroundMiddleValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lab_ForegroundMinValue
			// 
			this.lab_ForegroundMinValue.Location = new System.Drawing.Point(8, 176);
			this.lab_ForegroundMinValue.Name = "lab_ForegroundMinValue";
			this.lab_ForegroundMinValue.Size = new System.Drawing.Size(64, 23);
			this.lab_ForegroundMinValue.TabIndex = 9;
			this.lab_ForegroundMinValue.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// LegendWin
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(292, 216);
			this.Controls.Add(this.lab_ForegroundMinValue);
			this.Controls.Add(this.lab_ForegroundMiddleValue);
			this.Controls.Add(this.lab_ForegroundMaxValue);
			this.Controls.Add(this.lab_BackgroundMinValue);
			this.Controls.Add(this.lab_BackgroundMiddleValue);
			this.Controls.Add(this.lab_BackgroundMaxValue);
			this.Controls.Add(this.lab_BackgroundLegend);
			this.Controls.Add(this.lab_ForegroundLegend);
			this.Controls.Add(this.pan_ForeGround);
			this.Controls.Add(this.pan_BackGround);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Name = "LegendWin";
			this.Text = "Current Legend";
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shared by both panels; a sender that is neither panel draws nothing.
		/// </summary>
		private void action_pan_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			System.Drawing.Graphics paintGraphic = null, forePaintGraphic = null, backPaintGraphic = null;
			Rectangle totalMoveArea = new Rectangle();
			System.Drawing.Drawing2D.LinearGradientBrush backbrush = null, forebrush = null;

			if(((Panel)sender).Equals(pan_ForeGround))
			{
				// Draws through a Graphics created from the panel, not e.Graphics, and disposes it
				// together with the brush once the fill is done.
				forePaintGraphic = this.pan_ForeGround.CreateGraphics();
				totalMoveArea = this.pan_ForeGround.ClientRectangle;
				// Vertical mode spreads the high colour at the top edge down to the low colour at
				// the bottom across the whole client area.
				forebrush = new System.Drawing.Drawing2D.LinearGradientBrush(totalMoveArea, m_ForegroundHighColor, m_ForegroundLowColor,
					System.Drawing.Drawing2D.LinearGradientMode.Vertical);

				forePaintGraphic.FillRectangle(forebrush, totalMoveArea);
				forebrush.Dispose();
				forePaintGraphic.Dispose();
			}
			else if(((Panel)sender).Equals(pan_BackGround))
			{	
				backPaintGraphic = this.pan_BackGround.CreateGraphics();
				totalMoveArea = this.pan_BackGround.ClientRectangle;
				backbrush = new System.Drawing.Drawing2D.LinearGradientBrush(totalMoveArea, m_BackgroundHighColor, m_BackgroundLowColor,
					System.Drawing.Drawing2D.LinearGradientMode.Vertical);

				backPaintGraphic.FillRectangle(backbrush, totalMoveArea);
				backbrush.Dispose();
				backPaintGraphic.Dispose();
			}
		}
	}
}
