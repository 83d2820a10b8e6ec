using System;
using System.Drawing;

namespace flowvis
{
	/// <summary>
	/// A position (negative X: the pointer left the window) and, for a selection, its size.
	/// </summary>
	public class SelectionEventArgs : EventArgs
	{
		private Point location;
		private Size size;

		public SelectionEventArgs(Point location)
		{
			this.location = location;
		}

		public SelectionEventArgs(Point location, Size size)
		{
			this.location = location;
			this.size = size;
		}

		public Point Location
		{
			get { return location; }
		}

		public Size Size
		{
			get { return size; }
		}
	}
}
