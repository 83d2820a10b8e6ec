using System.Collections;
using System.Drawing;

namespace flowvis
{
	/// <summary>
	/// The seed points of a document (System.Drawing.Point, in image pixels).
	/// </summary>
	public class SeedPointList
	{
		private ArrayList seedPoints;

		public SeedPointList() : this(new ArrayList())
		{
		}

		public SeedPointList(ArrayList points)
		{
			seedPoints = points;
		}

		public ArrayList SeedPoints
		{
			get
			{
				return seedPoints;
			}
		}

		public Point GetLastSeedingPoint()
		{
			return (Point)seedPoints[seedPoints.Count - 1];
		}
	}
}
