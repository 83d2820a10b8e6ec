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
			m_DrawModel = new StreamLineDrawModel();
		}

		/// <summary>
		/// Evenly spaced streamlines: a line is traced from a seed until it comes closer than dtest to
		/// another; new seeds are taken dsep beside the points of the lines already traced and kept when
		/// no line is closer than dsep. A raster of dsep gives the first seed and those of parts no line
		/// has reached.
		/// </summary>
		public virtual void calculate()
		{
			if (m_IntegrationMode == EULER)
			{
				m_StreamLines = new EulerStreamLines(m_Dataset, m_StepSize, m_ImageWidth, m_ImageHeight, m_HighColor, m_LowColor, m_Dsep, m_Dtest, m_StreamlineColorMode);
			}
			else if (m_IntegrationMode == RUNGEKUTTA)
			{
				m_StreamLines = new RungeKuttaStreamLines(m_Dataset, m_StepSize, m_ImageWidth, m_ImageHeight, m_HighColor, m_LowColor, m_Dsep, m_Dtest, m_StreamlineColorMode);
			}

			// the seeds along a line are taken about dsep apart
			int seedDistance = System.Math.Max(1, (int)(m_StreamLines.GridStructure.Dsep / m_StepSize));
			int nextLine = 0;

			for (float y = m_Dsep / 2; y < m_ImageHeight; y += m_Dsep)
			{
				for (float x = m_Dsep / 2; x < m_ImageWidth; x += m_Dsep)
				{
					if (!createSeededStreamline(x, y))
					{
						continue;
					}
					while (nextLine < m_StreamLines.SLines.Count)
					{
						StreamLines.StreamLine line = (StreamLines.StreamLine)m_StreamLines.SLines[nextLine++];
						for (int i = 0; i < line.points.Count; i += seedDistance)
						{
							PointF point = (PointF)line.points[i];
							Vector3 direction = (Vector3)line.directions[i];
							// the normal of the line in image coordinates
							float nx = -direction.Y * m_ImageHeight / m_Dataset.VolumeDimension[1];
							float ny = direction.X * m_ImageWidth / m_Dataset.VolumeDimension[0];
							float length = (float)System.Math.Sqrt(nx * nx + ny * ny);
							if (length == 0)
							{
								continue;
							}
							createSeededStreamline(point.X + m_Dsep * nx / length, point.Y + m_Dsep * ny / length);
							createSeededStreamline(point.X - m_Dsep * nx / length, point.Y - m_Dsep * ny / length);
						}
					}
				}
			}

			m_DrawModel.SLines = m_StreamLines;
		}

		/// <summary>
		/// Traces a streamline from the seed (image coordinates) if the seed lies in the image and no
		/// line is closer than dsep to it.
		/// </summary>
		private bool createSeededStreamline(float n_X, float n_Y)
		{
			if (n_X < 0 || n_Y < 0 || n_X >= m_ImageWidth || n_Y >= m_ImageHeight)
			{
				return false;
			}

			bool free = m_StreamLines.GridStructure.checkSeed(n_X * m_Dataset.VolumeDimension[0] / m_ImageWidth, n_Y * m_Dataset.VolumeDimension[1] / m_ImageHeight);
			if (free)
			{
				m_StreamLines.createStreamline(new float[] { n_X, n_Y });
			}
			return free;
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
