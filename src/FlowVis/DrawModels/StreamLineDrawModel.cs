using FlowVis.Tools;

namespace FlowVis.DrawModels
{
	/// <summary>
	/// Summary description for StreamLineDrawModel.
	/// </summary>
	public class StreamLineDrawModel
	{
		private StreamLines m_StreamLines;

		public StreamLineDrawModel()
		{
			m_StreamLines = null;
		}

		/// <summary>
		/// Hands out the shared StreamLines instance, so changes made through it are seen by
		/// everyone who holds the model.
		/// </summary>
		public StreamLines SLines
		{
			get
			{
				//should be the StreamLines instance and not only a copy
				return m_StreamLines;
			}
			set
			{
				m_StreamLines = value;
			}
		}

		/// <summary>
		/// Draws each streamline as a line strip through its points, each point in its own colour;
		/// a model without streamlines draws nothing.
		/// </summary>
		public void draw()
		{
			if (m_StreamLines == null)
			{
				return;
			}
			foreach (StreamLines.StreamLine line in m_StreamLines.SLines)
			{
				// a strip needs two points (Mesa drops later strips after many empty ones)
				if (line.points.Count < 2)
				{
					continue;
				}
				Module.glBegin(Module.GL_LINE_STRIP);
				for (int i = 0; i < line.points.Count; i++)
				{
					StreamLines.Col color = (StreamLines.Col)line.colors[i];
					System.Drawing.PointF point = (System.Drawing.PointF)line.points[i];
					Module.glColor3d(color.red, color.green, color.blue);
					Module.glVertex2f(point.X, point.Y);
				}
				Module.glEnd();
			}
		}

		/// <summary>
		/// These codes must match the colour-mode constants the stream-line tools switch on.
		/// </summary>
		public const byte CONSTANT = 0;
		public const byte PRESSURE = 1;
		public const byte VORTICITY = 2;
		public const byte SPEED = 3;
	}
}
