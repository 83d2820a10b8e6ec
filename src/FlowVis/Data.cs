/*
 * Loads a binary dataset into memory and answers queries about it. Read parses the geometry header
 * and positions, loads every time-step file into a flat float array, derives the bounding box and
 * per-file statistics, and publishes the grid size to Config. The bounding box defines a regular
 * grid. CalcToWorld, WorldToCalc and GetDataItemFromWorldPos convert between grid indices, world
 * positions and picture pixels. GetDataItemFromWorldPos also interpolates the stored values.
 * DeleteAdditionalFile keeps the file name list and the value list aligned and rebuilds the
 * statistics.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;
using Axiom.MathLib;

namespace flowvis
{
	/// <summary>
	/// A dataset: the geometry file NAME.gri (header "SN4DB xDim yDim zDim NF NT DT", then x y z per
	/// point) and its time steps NAME.00000.dat ... (per point vx vy vz and NF scalars) as the
	/// "additional files". The grid is taken as regular between its minimum and maximum position;
	/// calculation coordinates are grid indices.
	/// </summary>
	public class Data
	{
		private string geometryFile = "";
		private string datasetName = "";
		private ArrayList fileArray = new ArrayList();
		// per additional file: (3 + NF) floats per point
		private ArrayList fileValues = new ArrayList();
		private int xdim, ydim, zdim, nf, nt;
		private float dt;
		private bool datasetLoaded = false;
		private float minX, maxX, minY, maxY, minZ, maxZ;
		/// <summary>
		/// Per-file statistics, filled by CalcStatistics and empty until a dataset is read.
		/// </summary>
		private float[] minimumVectorsLength = new float[0];
		private float[] maximumVectorsLength = new float[0];
		private float[] rangeVectorsLength = new float[0];
		/// <summary>
		/// Scalar statistics are flat: file f's scalar s is at nf * f + s.
		/// </summary>
		private float[] minimumScalarValue = new float[0];
		private float[] maximumScalarValue = new float[0];
		private float[] rangeScalarValue = new float[0];
		private Bitmap arrow1, arrow2, arrow3;

		#region Properties
		public string GeometryFile { get { return geometryFile; } }
		public string DatasetName { get { return datasetName; } }
		public ArrayList FileArray { get { return fileArray; } }
		public int AdditionalFiles { get { return fileArray.Count; } }
		public bool DatasetLoaded { get { return datasetLoaded; } }
		public int xDim { get { return xdim; } }
		public int yDim { get { return ydim; } }
		public int zDim { get { return zdim; } }
		public int NF { get { return nf; } }
		public int NT { get { return nt; } }
		public float DT { get { return dt; } }
		public float MinimumXPosition { get { return minX; } }
		public float MaximumXPosition { get { return maxX; } }
		public float MinimumYPosition { get { return minY; } }
		public float MaximumYPosition { get { return maxY; } }
		public float MinimumZPosition { get { return minZ; } }
		public float MaximumZPosition { get { return maxZ; } }
		public float RangeWidth { get { return maxX - minX; } }
		public float RangeHeight { get { return maxY - minY; } }
		public float RangeDepth { get { return maxZ - minZ; } }
		public float[] MinimumVectorsLength { get { return minimumVectorsLength; } }
		public float[] MaximumVectorsLength { get { return maximumVectorsLength; } }
		public float[] RangeVectorsLength { get { return rangeVectorsLength; } }
		public float[] MinimumScalarValue { get { return minimumScalarValue; } }
		public float[] MaximumScalarValue { get { return maximumScalarValue; } }
		public float[] RangeScalarValue { get { return rangeScalarValue; } }
		public Bitmap Arrow1 { get { return arrow1; } }
		public Bitmap Arrow2 { get { return arrow2; } }
		public Bitmap Arrow3 { get { return arrow3; } }
		#endregion

		/// <summary>
		/// Reads the geometry file and its time-step files. On any error nothing is changed and
		/// false is returned.
		/// </summary>
		public bool Read(string gri, ProgressBar pb)
		{
			try
			{
				int x, y, z, f, t, n;
				string[] head;
				float[] pos;
				using (BinaryReader br = new BinaryReader(File.OpenRead(gri)))
				{
					// A null separator splits on whitespace, and empty entries are dropped, so
					// spaces padding the header are ignored.
					head = System.Text.Encoding.ASCII.GetString(br.ReadBytes(40)).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
					if (head.Length < 7 || head[0] != "SN4DB")
						return false;
					// A non-numeric field throws FormatException and ends in the catch, which
					// returns false.
					x = int.Parse(head[1]); y = int.Parse(head[2]); z = int.Parse(head[3]);
					f = int.Parse(head[4]); t = int.Parse(head[5]);
					// n is the point count. The positions follow the header as n x, y, z triples
					// of 32-bit floats; for example, a 10 x 10 x 1 grid gives 100 points and 300
					// floats.
					n = x * y * z;
					pos = new float[n * 3];
					for (int i = 0; i < pos.Length; i++)
						pos[i] = br.ReadSingle();
				}
				string dir = Path.GetDirectoryName(Path.GetFullPath(gri));
				string name = Path.GetFileNameWithoutExtension(gri);

				// The progress bar counts loaded steps, from 0 up to t.
				pb.Value = 0;
				pb.Maximum = t;
				pb.Visible = true;
				ArrayList files = new ArrayList();
				ArrayList values = new ArrayList();
				for (int s = 0; s < t; s++)
				{
					// Step s is looked up beside the .gri file with a five-digit number; for
					// example, step 7 of flow.gri is flow.00007.dat. A missing file or a short
					// read throws and ends the whole read.
					string file = name + "." + s.ToString("00000") + ".dat";
					// Each point holds 3 vector components followed by f scalars, so with f = 2 a
					// step file has n * 5 floats.
					float[] v = new float[n * (3 + f)];
					using (BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(dir, file))))
						for (int i = 0; i < v.Length; i++)
							v[i] = br.ReadSingle();
					files.Add(file);
					values.Add(v);
					pb.Value = s + 1;
				}
				pb.Visible = false;
				pb.Value = 0;

				// The bounds start at the opposite float extremes so that the first point sets
				// both. With n = 0 they stay at those extremes.
				minX = minY = minZ = float.MaxValue;
				maxX = maxY = maxZ = float.MinValue;
				for (int i = 0; i < n; i++)
				{
					minX = Math.Min(minX, pos[3 * i]); maxX = Math.Max(maxX, pos[3 * i]);
					minY = Math.Min(minY, pos[3 * i + 1]); maxY = Math.Max(maxY, pos[3 * i + 1]);
					minZ = Math.Min(minZ, pos[3 * i + 2]); maxZ = Math.Max(maxZ, pos[3 * i + 2]);
				}
				geometryFile = Path.GetFileName(gri);
				datasetName = name;
				xdim = x; ydim = y; zdim = z; nf = f; nt = t;
				// The invariant culture makes "0.5" parse the same under every locale.
				dt = float.Parse(head[6], CultureInfo.InvariantCulture);
				fileArray = files;
				fileValues = values;
				// CalcStatistics reads fileValues, nf and the dimensions, so it has to follow
				// their assignment.
				CalcStatistics();
				datasetLoaded = true;
				// ArrowPlotOptions.initStepSizer reads these Config dimensions to limit the grid
				// steps.
				Config.xDim = xdim; Config.yDim = ydim; Config.zDim = zdim; Config.DataSetLoaded = true;
				return true;
			}
			catch (Exception)
			{
				pb.Visible = false;
				return false;
			}
		}

		// minimum, maximum and range of the vector lengths and of each scalar, per file
		private void CalcStatistics()
		{
			// stride is the float count per point. For point p the vector is at p * stride .. p *
			// stride + 2 and scalar s at p * stride + 3 + s; for example, with nf = 2, point 4 has
			// its vector at 20..22 and its scalars at 23 and 24.
			int files = fileValues.Count, stride = 3 + nf, n = xdim * ydim * zdim;
			minimumVectorsLength = new float[files];
			maximumVectorsLength = new float[files];
			rangeVectorsLength = new float[files];
			minimumScalarValue = new float[files * nf];
			maximumScalarValue = new float[files * nf];
			rangeScalarValue = new float[files * nf];
			for (int f = 0; f < files; f++)
			{
				float[] v = (float[])fileValues[f];
				float min = float.MaxValue, max = float.MinValue;
				for (int p = 0; p < n; p++)
				{
					float l = Length(v[p * stride], v[p * stride + 1], v[p * stride + 2]);
					min = Math.Min(min, l);
					max = Math.Max(max, l);
				}
				minimumVectorsLength[f] = min;
				maximumVectorsLength[f] = max;
				rangeVectorsLength[f] = max - min;
				for (int s = 0; s < nf; s++)
				{
					min = float.MaxValue;
					max = float.MinValue;
					for (int p = 0; p < n; p++)
					{
						min = Math.Min(min, v[p * stride + 3 + s]);
						max = Math.Max(max, v[p * stride + 3 + s]);
					}
					// For example, with nf = 2, file 1's scalar 0 goes to index 2.
					minimumScalarValue[nf * f + s] = min;
					maximumScalarValue[nf * f + s] = max;
					rangeScalarValue[nf * f + s] = max - min;
				}
			}
		}

		private static float Length(float x, float y, float z)
		{
			return (float)Math.Sqrt(x * x + y * y + z * z);
		}

		/// <summary>
		/// The number of an additional file by its name, -1 if it is not loaded.
		/// </summary>
		public int getFileID(string name)
		{
			// ArrayList.IndexOf compares with Equals, so the name must match exactly, case
			// included. The first match wins.
			return fileArray.IndexOf(name);
		}

		/// <summary>
		/// Drops an additional file and its data; the files after it move up one number.
		/// </summary>
		public void DeleteAdditionalFile(int position, ProgressBar pb)
		{
			// Both lists are removed at the same index so they stay aligned; the statistics arrays
			// are then rebuilt one file shorter.
			fileArray.RemoveAt(position);
			fileValues.RemoveAt(position);
			CalcStatistics();
		}

		/// <summary>
		/// World position of a point in calculation (grid index) coordinates.
		/// </summary>
		public Vector3 CalcToWorld(Point p)
		{
			// For example, minX 0, maxX 10 and xdim 11 give a spacing of 1, so p.X = 3 maps to x =
			// 3. z is always the first layer, minZ.
			return new Vector3(minX + p.X * Step(RangeWidth, xdim), minY + p.Y * Step(RangeHeight, ydim), minZ);
		}

		private static float Step(float range, int dim)
		{
			// A single-point dimension has no spacing. Returning 0 avoids dividing by zero and
			// maps every index to the minimum.
			return dim > 1 ? range / (dim - 1) : 0;
		}

		/// <summary>
		/// Pixel of a world position in a picture of width x height that shows bottomLeft..topRight.
		/// </summary>
		public Point WorldToCalc(Vector3 pos, int width, int height, Vector3 bottomLeft, Vector3 topRight)
		{
			// Maps the shown rectangle linearly onto the picture and rounds; for example,
			// bottomLeft.x 0, topRight.x 10 and width 200 put x = 2.5 at pixel 50. y grows with
			// world y, and positions outside the rectangle give pixels outside 0..width and
			// 0..height.
			int x = (int)Math.Round((double)(pos.x - bottomLeft.x) * width / (topRight.x - bottomLeft.x));
			int y = (int)Math.Round((double)(pos.y - bottomLeft.y) * height / (topRight.y - bottomLeft.y));
			return new Point(x, y);
		}

		/// <summary>
		/// The data at a world position, bilinearly interpolated between the grid points of the
		/// nearest z layer (a flat dimension is not checked); null outside the grid.
		/// </summary>
		public DataItem GetDataItemFromWorldPos(Vector3 pos)
		{
			// ToIndex turns a world coordinate into a fractional grid index; with a zero range it
			// gives 0.
			float fx = ToIndex(pos.x, minX, RangeWidth, xdim);
			float fy = ToIndex(pos.y, minY, RangeHeight, ydim);
			float fz = ToIndex(pos.z, minZ, RangeDepth, zdim);
			const float eps = 1e-3f;
			// The tolerance of a thousandth of an index admits positions that rounding puts just
			// past an edge. A NaN coordinate fails every comparison and also returns null.
			if (!(fx >= -eps && fx <= xdim - 1 + eps && fy >= -eps && fy <= ydim - 1 + eps && fz >= -eps && fz <= zdim - 1 + eps))
				return null;

			// Clamping to dim - 2 makes the last column use the cell to its left with tx = 1; for
			// example, xdim 5 and fx 4.0 give i0 3, i1 4 and tx 1. With xdim 1, Max raises -1 to
			// 0, and i0 and i1 are both 0.
			int i0 = Math.Max(0, Math.Min((int)Math.Floor(fx), xdim - 2)), i1 = Math.Min(i0 + 1, xdim - 1);
			int j0 = Math.Max(0, Math.Min((int)Math.Floor(fy), ydim - 2)), j1 = Math.Min(j0 + 1, ydim - 1);
			// z is not interpolated; the nearest layer is chosen by rounding.
			int k = Math.Max(0, Math.Min((int)Math.Round(fz), zdim - 1));
			// Clamping keeps the weights within 0..1 where eps lets fx or fy run slightly past the
			// grid; for example, fx = -0.0005 gives i0 0 and tx 0.
			float tx = Math.Max(0, Math.Min(fx - i0, 1)), ty = Math.Max(0, Math.Min(fy - j0, 1));
			int layer = xdim * ydim * k;
			int p00 = layer + j0 * xdim + i0, p10 = layer + j0 * xdim + i1;
			int p01 = layer + j1 * xdim + i0, p11 = layer + j1 * xdim + i1;
			// The four weights sum to 1; for example, tx 0.25 and ty 0.5 give 0.375, 0.125, 0.375
			// and 0.125.
			float w00 = (1 - tx) * (1 - ty), w10 = tx * (1 - ty), w01 = (1 - tx) * ty, w11 = tx * ty;

			int files = fileValues.Count, stride = 3 + nf;
			DataItem item = new DataItem();
			item.Position = pos;
			item.PositionVector = new Vector3[files];
			item.PositionVectorLength = new float[files];
			item.PositionVectorAngle = new double[files];
			item.ScalarField = new float[files * nf];
			for (int f = 0; f < files; f++)
			{
				float[] v = (float[])fileValues[f];
				float[] c = new float[stride];
				for (int q = 0; q < stride; q++)
					c[q] = w00 * v[p00 * stride + q] + w10 * v[p10 * stride + q] + w01 * v[p01 * stride + q] + w11 * v[p11 * stride + q];
				item.PositionVector[f] = new Vector3(c[0], c[1], c[2]);
				item.PositionVectorLength[f] = Length(c[0], c[1], c[2]);
				// Atan2(y, x) gives the angle in the xy plane, within -π..π, with 0 along +x.
				item.PositionVectorAngle[f] = Math.Atan2(c[1], c[0]);
				for (int s = 0; s < nf; s++)
					item.ScalarField[nf * f + s] = c[3 + s];
			}
			// With no files loaded the arrays are empty and all three flags are false.
			item.HasVector = item.HasLength = item.HasAngle = files > 0;
			return item;
		}

		private static float ToIndex(float v, float min, float range, int dim)
		{
			return range > 0 ? (v - min) / range * (dim - 1) : 0;
		}

		/// <summary>
		/// The three arrow glyphs offered by the arrow plot options: black on transparent,
		/// pointing along +x.
		/// </summary>
		public void InitArrows()
		{
			// Arrow1, Arrow2 and Arrow3 stay null until this has run.
			arrow1 = NewArrowBitmap();
			using (Graphics g = Graphics.FromImage(arrow1))
			using (Pen pen = new Pen(Color.Black, 2))
			{
				g.DrawLine(pen, 1, 10, 18, 10);
				g.DrawLine(pen, 18, 10, 12, 4);
				g.DrawLine(pen, 18, 10, 12, 16);
			}
			arrow2 = NewArrowBitmap();
			using (Graphics g = Graphics.FromImage(arrow2))
			{
				g.FillRectangle(Brushes.Black, 1, 8, 11, 5);
				g.FillPolygon(Brushes.Black, new Point[] { new Point(11, 3), new Point(19, 10), new Point(11, 17) });
			}
			arrow3 = NewArrowBitmap();
			using (Graphics g = Graphics.FromImage(arrow3))
			{
				g.DrawLine(Pens.Black, 1, 10, 13, 10);
				g.FillPolygon(Brushes.Black, new Point[] { new Point(13, 6), new Point(19, 10), new Point(13, 14) });
			}
		}

		private static Bitmap NewArrowBitmap()
		{
			Bitmap b = new Bitmap(20, 20, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(b))
				g.Clear(Color.Transparent);
			return b;
		}
	}
}
