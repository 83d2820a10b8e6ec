// Stands in for Managed DirectX 1.1 (Microsoft.DirectX.dll): vectors, matrices (D3DX conventions: row vectors,
// left-handed), ColorValue, GraphicsStream and DirectXException, with only the members Flowvis.Gui's files call.
using System;
using System.IO;

namespace Microsoft.DirectX
{
	public struct Vector2
	{
		public float X, Y;

		public Vector2(float x, float y) { X = x; Y = y; }

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.X + b.X, a.Y + b.Y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.X - b.X, a.Y - b.Y); }

		// as D3DXVec2Normalize: a zero vector stays zero
		public void Normalize()
		{
			float l = (float)Math.Sqrt(X * X + Y * Y);
			if (l != 0) { X /= l; Y /= l; }
		}

		public void Multiply(float s) { X *= s; Y *= s; }
		public void Add(Vector2 v) { X += v.X; Y += v.Y; }

		// (X, Y, 0, 1) * m, divided by w
		public void TransformCoordinate(Matrix m)
		{
			float x = X * m.M11 + Y * m.M21 + m.M41;
			float y = X * m.M12 + Y * m.M22 + m.M42;
			float w = X * m.M14 + Y * m.M24 + m.M44;
			X = x / w; Y = y / w;
		}
	}

	public struct Vector3
	{
		public float X, Y, Z;

		public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static Vector3 operator *(float s, Vector3 v) { return new Vector3(s * v.X, s * v.Y, s * v.Z); }
		public static Vector3 operator *(Vector3 v, float s) { return s * v; }

		public float Length() { return (float)Math.Sqrt(X * X + Y * Y + Z * Z); }

		public void Normalize()
		{
			float l = Length();
			if (l != 0) { X /= l; Y /= l; Z /= l; }
		}

		/// <summary>
		/// Cross and Dot are internal here; Managed DirectX has them as public static members.
		/// </summary>
		internal static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.Y * b.Z - a.Z * b.Y, a.Z * b.X - a.X * b.Z, a.X * b.Y - a.Y * b.X); }
		internal static float Dot(Vector3 a, Vector3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
	}

	public struct Vector4
	{
		public float X, Y, Z, W;

		public Vector4(float x, float y, float z, float w) { X = x; Y = y; Z = z; W = w; }
	}

	public struct Matrix
	{
		public float M11, M12, M13, M14, M21, M22, M23, M24, M31, M32, M33, M34, M41, M42, M43, M44;

		/// <summary>
		/// Identity is a private method here, whereas Managed DirectX offers Matrix.Identity as a
		/// public static property.
		/// </summary>
		static Matrix Identity()
		{
			Matrix m = new Matrix();
			m.M11 = m.M22 = m.M33 = m.M44 = 1;
			return m;
		}

		public static Matrix operator *(Matrix a, Matrix b)
		{
			float[,] x = a.ToArray(), y = b.ToArray(), r = new float[4, 4];
			for (int i = 0; i < 4; i++)
				for (int j = 0; j < 4; j++)
					for (int k = 0; k < 4; k++)
						r[i, j] += x[i, k] * y[k, j];
			return FromArray(r);
		}

		public static Matrix RotationX(float a)
		{
			Matrix m = Identity();
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			m.M22 = c; m.M23 = s; m.M32 = -s; m.M33 = c;
			return m;
		}

		public static Matrix RotationY(float a)
		{
			Matrix m = Identity();
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			m.M11 = c; m.M13 = -s; m.M31 = s; m.M33 = c;
			return m;
		}

		public static Matrix RotationZ(float a)
		{
			Matrix m = Identity();
			float c = (float)Math.Cos(a), s = (float)Math.Sin(a);
			m.M11 = c; m.M12 = s; m.M21 = -s; m.M22 = c;
			return m;
		}

		public static Matrix PerspectiveLH(float w, float h, float zn, float zf)
		{
			Matrix m = new Matrix();
			m.M11 = 2 * zn / w; m.M22 = 2 * zn / h;
			m.M33 = zf / (zf - zn); m.M34 = 1;
			m.M43 = zn * zf / (zn - zf);
			return m;
		}

		public static Matrix LookAtLH(Vector3 eye, Vector3 at, Vector3 up)
		{
			Vector3 z = at - eye; z.Normalize();
			Vector3 x = Vector3.Cross(up, z); x.Normalize();
			Vector3 y = Vector3.Cross(z, x);
			Matrix m = Identity();
			m.M11 = x.X; m.M12 = y.X; m.M13 = z.X;
			m.M21 = x.Y; m.M22 = y.Y; m.M23 = z.Y;
			m.M31 = x.Z; m.M32 = y.Z; m.M33 = z.Z;
			m.M41 = -Vector3.Dot(x, eye); m.M42 = -Vector3.Dot(y, eye); m.M43 = -Vector3.Dot(z, eye);
			return m;
		}

		float[,] ToArray()
		{
			return new float[,] { { M11, M12, M13, M14 }, { M21, M22, M23, M24 }, { M31, M32, M33, M34 }, { M41, M42, M43, M44 } };
		}

		static Matrix FromArray(float[,] r)
		{
			Matrix m;
			m.M11 = r[0, 0]; m.M12 = r[0, 1]; m.M13 = r[0, 2]; m.M14 = r[0, 3];
			m.M21 = r[1, 0]; m.M22 = r[1, 1]; m.M23 = r[1, 2]; m.M24 = r[1, 3];
			m.M31 = r[2, 0]; m.M32 = r[2, 1]; m.M33 = r[2, 2]; m.M34 = r[2, 3];
			m.M41 = r[3, 0]; m.M42 = r[3, 1]; m.M43 = r[3, 2]; m.M44 = r[3, 3];
			return m;
		}
	}

	public struct ColorValue
	{
		public float Red, Green, Blue, Alpha;

		public ColorValue(float r, float g, float b, float a) { Red = r; Green = g; Blue = b; Alpha = a; }
	}

	/// <summary>A locked texture level: writes go into the texture's own bytes, reads give them back.</summary>
	public class GraphicsStream : MemoryStream
	{
		internal GraphicsStream(byte[] bytes) : base(bytes, true) { }

		public void Write(Array data)
		{
			byte[] b = new byte[Buffer.ByteLength(data)];
			Buffer.BlockCopy(data, 0, b, 0, b.Length);
			Write(b, 0, b.Length);
		}
	}

	public class DirectXException : Exception
	{
		public string ErrorString { get { return Message; } }
	}
}
