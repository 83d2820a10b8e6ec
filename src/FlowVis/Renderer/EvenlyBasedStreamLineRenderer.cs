using System.Drawing;
using FlowVis.DrawModels;
using FlowVis.Tools;
using FlowVis.Interfaces;

namespace FlowVis.Renderer
{
	/// <summary>
	/// Summary description for EvenlyBasedStreamLineRenderer.
	/// </summary>
	public class EvenlyBasedStreamLineRenderer : IRenderer
	{
		//ATTRIBUTES
		private StreamLineDrawModel m_DrawModel;
		private StreamLines m_StreamLines;

		private Dataset m_Dataset;

		private Color m_HighColor;
		private Color m_LowColor;

		private float m_ImageWidth;
		private float m_ImageHeight;

		//separating distance
		private float m_Dsep;
		//test distance
		private float m_Dtest;

		//stepsize
		private float m_StepSize;

		//colorModes
		private byte m_StreamlineColorMode;
		private byte m_IntegrationMode;

		/// <summary>
		/// These colour codes must match the constants used by StreamLineDrawModel and the
		/// stream-line tools.
		/// </summary>
		public const byte CONSTANT = 0;
		public const byte PRESSURE = 1;
		public const byte VORTICITY = 2;
		public const byte SPEED = 3;
		/// <summary>
		/// Integration modes: 0 selects Euler steps and 1 Runge-Kutta.
		/// </summary>
		public const byte EULER = 0;
		public const byte RUNGEKUTTA = 1;

		//standard constructor
		public EvenlyBasedStreamLineRenderer( Color n_HighColor, 
			Color n_LowColor, 
			float n_ImageWidth, float n_ImageHeight, float n_Dsep, 
			float n_Dtest, float n_StepSize, 
			byte n_StreamlineColorMode, byte n_IntegrationMode, 
			Dataset n_Dataset)
		{
			m_HighColor = n_HighColor;
			m_LowColor = n_LowColor;
			m_ImageWidth = n_ImageWidth;
			m_ImageHeight = n_ImageHeight;
			m_Dsep = n_Dsep;
			m_Dtest = n_Dtest;
			m_StepSize = n_StepSize;
			m_StreamlineColorMode = n_StreamlineColorMode;
			m_IntegrationMode = n_IntegrationMode;
			m_Dataset = n_Dataset;
			// A fresh draw model without stream lines; m_StreamLines stays null until it is set
			// elsewhere.
			m_DrawModel = new StreamLineDrawModel();
			m_StreamLines = null;
		}
		//constructor for invoking of setter
		public EvenlyBasedStreamLineRenderer()
		{
		}

		/// <summary>
		/// render the streamlines
		/// </summary>
		public virtual void render()
		{
			m_DrawModel.draw();
		}


		// GETTERS AND SETTERS
		public Color HighColor
		{
			get
			{
				return m_HighColor;
			}
			set
			{
				m_HighColor = value;
			}
		}

		public Color LowColor
		{
			get
			{
				return m_LowColor;
			}
			set
			{
				m_LowColor = value;
			}
		}

		public float ImageWidth
		{
			get
			{
				return m_ImageWidth;
			}
			set
			{
				m_ImageWidth = value;
			}
		}

		public float ImageHeight
		{
			get
			{
				return m_ImageHeight;
			}
			set
			{
				m_ImageHeight = value;
			}
		}

		public float Dsep
		{
			get
			{
				return m_Dsep;
			}
			set
			{
				m_Dsep = value;
			}
		}

		public float Dtest
		{
			get
			{
				return m_Dtest;
			}
			set
			{
				m_Dtest = value;
			}
		}

		public float StepSize
		{
			get
			{
				return m_StepSize;
			}
			set
			{
				m_StepSize = value;
			}
		}

		public byte IntegrationMode
		{
			get
			{
				return m_IntegrationMode;
			}
			set
			{
				m_IntegrationMode = value;
			}
		}

		public byte StreamlineColorMode
		{
			get
			{
				return m_StreamlineColorMode;
			}
			set
			{
				m_StreamlineColorMode = value;
			}
		}
	}
}
