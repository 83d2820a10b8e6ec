using System;
using System.Windows.Forms;


namespace FlowVis.Tools
{
    /// <summary>
    /// Represents a three dimensional vector.
    /// </summary>
    public class Vector3
    {
        /// <summary>
        /// The x-component of the vector.
        /// </summary>
        public float m_X;

        /// <summary>
        /// The y-component of the vector.
        /// </summary>
        public float m_Y;

        /// <summary>
        /// The z-component of the vector.
        /// </summary>
        public float m_Z;

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3" /> class.
        /// </summary>
        /// <param name="n_Vector3">The vector to copy.</param>
        public Vector3(Vector3 n_Vector3)
        {
            // Copies the values, so later changes to the source vector do not affect this one.
            m_X = n_Vector3.X;
            m_Y = n_Vector3.Y;
            m_Z = n_Vector3.Z;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3" /> class.
        /// </summary>
        /// <param name="n_Value">Vector with the x, y and z component.</param>
        public Vector3(float[] n_Value)
        {
            // The array must have at least three elements; extra elements are ignored and a
            // shorter array throws IndexOutOfRangeException.
            m_X = n_Value[0];
            m_Y = n_Value[1];
            m_Z = n_Value[2];
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3" /> class.
        /// </summary>
        /// <param name="n_X">The x-component.</param>
        /// <param name="n_Y">The y-component.</param>
        /// <param name="n_Z">The z-component.</param>
        public Vector3(float n_X, float n_Y, float n_Z)
        {
            m_X = n_X;
            m_Y = n_Y;
            m_Z = n_Z;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Vector3"/> class.
        /// </summary>
        public Vector3()
        {
            m_Z = 0;
            m_Y = 0;
            m_X = 0;
        }

        /// <summary>
        ///  X-component of the current vector. 
        /// </summary>
        public float X
        {
            get
            {
                return m_X;
            }
            set
            {
                m_X = value;
            }
        }

        /// <summary>
        /// Y-component of the current vector.
        /// </summary>
        public float Y
        {
            get
            {
                return m_Y;
            }
            set
            {
                m_Y = value;
            }
        }

        /// <summary>
        /// Z-component of the current vector.
        /// </summary>
        public float Z
        {
            get
            {
                return m_Z;
            }
            set
            {
                m_Z = value;
            }
        }

        /// <summary>
        /// Creates a new vector which the absolut value of each vector component.
        /// </summary>
        /// <param name="v">input vector.</param>
        /// <returns>Vector which the absolut value of each components.</returns>
        public Vector3 absolute(Vector3 v)
        {
            // Uses only the argument; the current instance's components take no part in the
            // result.
            return new Vector3(System.Math.Abs(v.X), System.Math.Abs(v.Y), System.Math.Abs(v.Z));
        }

        /// <summary>
        /// Performs the innerproduct of the current vector with the specified vector.
        /// </summary>
        /// <param name="v">The vector which should be multiplied with, with the inner product.</param>
        /// <returns>The result of the product.</returns>
        public float innerProd(Vector3 v)
        {
            return this.m_X * v.X + this.m_Y * v.Y + this.m_Z * v.Z;
        }

        /// <summary>
        /// Multiplies each vector component with the specified value.
        /// </summary>
        /// <param name="d">The value which should be multiplied with the vector components.</param>
        /// <returns>The new vector.</returns>
        public Vector3 multSkalar(float d)
        {
            // Returns a new vector and leaves the current one unchanged.
            Vector3 v = new Vector3();
            v.X = m_X * d;
            v.Y = m_Y * d;
            v.Z = m_Z * d;
            return v;
        }

        /// <summary>
        /// Calculates the magnitude of the vector.
        /// </summary>
        /// <returns>The magnitude of the current vector</returns>
        public float magnitude()
        {
            return (float)System.Math.Sqrt(this.m_X * this.m_X + this.m_Y * this.m_Y + this.m_Z * this.m_Z);
        }

        /// <summary>
        /// Normalizes the current vector.
        /// </summary>
        public void normalize()
        {
            float magnitude = this.magnitude();
            // A zero vector is left as it is instead of being divided by zero into NaN components.
            if (magnitude != 0)
            {
                m_X = m_X / magnitude;
                m_Y = m_Y / magnitude;
                m_Z = m_Z / magnitude;
            }
        }

        /// <summary>
        /// Gets the item of the vector, which is referenced by the index.
        /// 0 is the x - coordinate, 1 is the y-coordinate 2 is the z-coordinate.
        /// </summary>
        /// <param name="index">The index 0 is the x-coordinate, 1 is the y-coordinate 2 is the z-coordinate.</param>
        /// <returns>The item.</returns>
        public float getItem(int index)
        {
            // Any index other than 0, 1 or 2 returns 0 without an error, so a wrong index is not
            // detected here.
            if (index == 0)
                return m_X;
            else if (index == 1)
                return m_Y;
            else if (index == 2)
                return m_Z;

            // default value
            return 0;
        }

        /// <summary>
        /// Gets this vector, but with a inverted sign of all its components.
        /// </summary>
        /// <returns>The new vector.</returns>
        public Vector3 getNegativeVector()
        {
            return new Vector3(-m_X, -m_Y, -m_Z);
        }

        /// <summary>
        /// Formats the current vector, to be readable by Opengl.
        /// </summary>
        /// <returns>Vector as float array.</returns>
        public float[] getFloatArrayOfVector()
        {
            float[] v = null;
            v = new float[3];

            v[0] = m_X;
            v[1] = m_Y;
            v[2] = m_Z;

            return v;
        }

        /// <summary>
        /// Formats the current vector, to be readable by Opengl.
        /// </summary>
        /// <returns>Vector as float array.</returns>
        public float[] getDoubleArrayOfVector()
        {
            float[] v = null;
            v = new float[3];

            v[0] = m_X;
            v[1] = m_Y;
            v[2] = m_Z;

            return v;
        }

        /// <summary>
        /// Converts a vector to OpenGL-space by inverting the X- and Y-coordinate.
        /// </summary>
        /// <returns>Vector in OpenGL-space.</returns>
        public Vector3 convertToOpenGLAlignedVector()
        {
            // Only x and y change sign; for (1, 2, 3) the result is (-1, -2, 3).
            return new Vector3(-m_X, -m_Y, m_Z);
        }

        /// <summary>
        /// Normalizes a vector and returns the normalized vector.
        /// </summary>
        /// <param name="v">The vector to normalize.</param>
        /// <returns>The new vector.</returns>
        public static Vector3 CreateNormalizedVector(Vector3 v)
        {
            // Changes the vector that is passed in and returns that same instance, unlike Addition
            // and Subtraction which create new ones.
            float magnitude = v.magnitude();
            if (magnitude != 0)
            {
                v.X = v.X / magnitude;
                v.Y = v.Y / magnitude;
                v.Z = v.Z / magnitude;
            }

            return v;
        }

        /// <summary>
        /// Performs a vector addition.
        /// </summary>
        /// <param name="v1">The first vector.</param>
        /// <param name="v2">The second vector.</param>
        /// <returns>The new vector, which is the result of the vector addition.</returns>
        public static Vector3 Addition(Vector3 v1, Vector3 v2)
        {
            return new Vector3(v1.X + v2.X, v1.Y + v2.Y, v1.Z + v2.Z);
        }

        /// <summary>
        /// Performs a vector subtraction.
        /// </summary>
        /// <param name="v1">The first vector.</param>
        /// <param name="v2">The second vector.</param>
        /// <returns>The new vector, which is the result of the vector subtraction.</returns>
        public static Vector3 Subtraction(Vector3 v1, Vector3 v2)
        {
            return new Vector3(v1.X - v2.X, v1.Y - v2.Y, v1.Z - v2.Z);
        }

        /// <summary>
        /// Performs a vector cross product.
        /// </summary>
        /// <param name="v1">The first vector.</param>
        /// <param name="v2">The second vector.</param>
        /// <returns>The new vector, which is the result of the cross product.</returns>
        public static Vector3 CrossProd(Vector3 v1, Vector3 v2)
        {
            Vector3 result = null;

            result = new Vector3();
            // Component order follows the right hand rule: CrossProd((1,0,0), (0,1,0)) gives
            // (0,0,1), and swapping the arguments flips the sign.
            result.X = v1.Y * v2.Z - v1.Z * v2.Y;
            result.Y = v1.Z * v2.X - v1.X * v2.Z;
            result.Z = v1.X * v2.Y - v1.Y * v2.X;

            return result;
        }

        /// <summary>
        /// Multiply two vectors.
        /// </summary>
        /// <param name="v1">The first vector.</param>
        /// <param name="v2">The second vector.</param>
        /// <returns>The result of the multiplication.</returns>
        public static float Multiply(Vector3 v1, Vector3 v2)
        {
            return v1.innerProd(v2);
        }

        /// <summary>
        /// Calculates the angle between to vectors.
        /// </summary>
        /// <param name="v1">The first vector.</param>
        /// <param name="v2">The second vector.</param>
        /// <returns>The angle between to vectors as float value.</returns>
        public static float Angle(Vector3 v1, Vector3 v2)
        {
            // If either vector has zero length the angle is reported as 0 degrees rather than NaN;
            // the cosine is kept in -1..1, which rounding can leave for parallel vectors.
            if (v1.magnitude() * v2.magnitude() != 0)
                return (float)(System.Math.Acos(System.Math.Max(-1.0, System.Math.Min(1.0, (double)(Multiply(v1, v2) / (v1.magnitude() * v2.magnitude()))))) * 180.0 / System.Math.PI);
            else
                return 0;
        }

    }
}
