// Stand-in for Axiom.MathLib.Vector3 (the Axiom engine's math library, not served as a package):
// only the members MainForm, Grid and Integration use. A struct, as the callers copy and change it.
using System.Drawing;

namespace Axiom.MathLib
{
	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public static readonly Vector3 Zero = new Vector3(0, 0, 0);

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator *(float s, Vector3 v)
		{
			return new Vector3(s * v.x, s * v.y, s * v.z);
		}

		public Vector3 ToNormalized()
		{
			float length = (float)System.Math.Sqrt(x * x + y * y + z * z);
			return length > 0 ? new Vector3(x / length, y / length, z / length) : this;
		}

		// The vector turned by 90 degrees in the xy plane.
		public Vector3 PerpendicularXY()
		{
			return new Vector3(-y, x, z);
		}

		// True when every component lies between those of a and b (bounds included, in either order).
		public bool AreAllComponentsBetween(Vector3 a, Vector3 b)
		{
			return Between(x, a.x, b.x) && Between(y, a.y, b.y) && Between(z, a.z, b.z);
		}

		private static bool Between(float v, float a, float b)
		{
			return v >= System.Math.Min(a, b) && v <= System.Math.Max(a, b);
		}

		public PointF To2DPointF()
		{
			return new PointF(x, y);
		}
	}
}
