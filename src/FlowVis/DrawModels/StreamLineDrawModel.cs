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
		/// These codes must match the colour-mode constants the stream-line tools switch on.
		/// </summary>
		public const byte CONSTANT = 0;
		public const byte PRESSURE = 1;
		public const byte VORTICITY = 2;
		public const byte SPEED = 3;
	}
}
