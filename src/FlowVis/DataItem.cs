using Axiom.MathLib;

namespace flowvis
{
	/// <summary>
	/// The data at one world position: per additional file its vector, the vector's length and
	/// angle (radians), and per file NF scalars (file f's scalar i at NF * f + i).
	/// </summary>
	public class DataItem
	{
		private bool hasVector = false;
		private bool hasLength = false;
		private bool hasAngle = false;
		private Vector3 position = Vector3.Zero;
		private Vector3[] positionVector = new Vector3[0];
		private float[] positionVectorLength = new float[0];
		private double[] positionVectorAngle = new double[0];
		private float[] scalarField = new float[0];

		public bool HasVector
		{
			get { return hasVector; }
			set { hasVector = value; }
		}

		public bool HasLength
		{
			get { return hasLength; }
			set { hasLength = value; }
		}

		public bool HasAngle
		{
			get { return hasAngle; }
			set { hasAngle = value; }
		}

		public Vector3 Position
		{
			get { return position; }
			set { position = value; }
		}

		public Vector3[] PositionVector
		{
			get { return positionVector; }
			set { positionVector = value; }
		}

		public float[] PositionVectorLength
		{
			get { return positionVectorLength; }
			set { positionVectorLength = value; }
		}

		public double[] PositionVectorAngle
		{
			get { return positionVectorAngle; }
			set { positionVectorAngle = value; }
		}

		public float[] ScalarField
		{
			get { return scalarField; }
			set { scalarField = value; }
		}
	}
}
