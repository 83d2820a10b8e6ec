using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using FlowVis;
using Xunit;

namespace FlowVis.Tests
{
	// writes NAME.gri and NAME.0000t.dat: a vortex v = (-y, x) around the grid centre,
	// pressure 10 - 0.01 r^2, vorticity 2 + t
	internal static class Vortex
	{
		public static string Write(int nx, int ny, int nt, string tag = "SN4DB")
		{
			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			string gri = Path.Combine(dir, "vortex.gri");
			using (BinaryWriter w = new BinaryWriter(File.Create(gri)))
			{
				w.Write(Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} 1 2 {3} 0.1", tag, nx, ny, nt).PadRight(40)));
				for (int j = 0; j < ny; j++)
					for (int i = 0; i < nx; i++)
						foreach (float f in new float[] { i, j, 0 }) w.Write(f);
			}
			for (int t = 0; t < nt; t++)
				using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, string.Format("vortex.{0:00000}.dat", t)))))
					for (int j = 0; j < ny; j++)
						for (int i = 0; i < nx; i++)
						{
							float x = i - (nx - 1) / 2f, y = j - (ny - 1) / 2f;
							foreach (float f in new float[] { -y, x, 0, 10 - 0.01f * (x * x + y * y), 2 + t }) w.Write(f);
						}
			return gri;
		}

		public static T Field<T>(object o, string name)
		{
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}
	}

	public class DatasetTests
	{
		[Fact]
		public void WrittenDatasetIsReadWithItsDimensionsAndRanges()
		{
			Dataset ds = new Dataset(Vortex.Write(20, 15, 2));

			Assert.Equal(new ushort[] { 20, 15, 1 }, ds.VolumeDimension);
			Assert.Equal(2, ds.NumOfDatasets);
			// pressure 10 - 0.01 r^2 with r^2 from 0.25 to 9.5^2 + 7^2
			Assert.Equal(10 - 0.01f * 139.25f, ds.MinimumSkalarValues[Dataset.PRESSURE], 4);
			Assert.Equal(10 - 0.01f * 0.25f, ds.MaximumSkalarValues[Dataset.PRESSURE], 4);
			// the last time step's vorticity, 3 everywhere
			Assert.Equal(3f, ds.MinimumSkalarValues[Dataset.VORTICITY]);
			Assert.Equal(3f, ds.MaximumSkalarValues[Dataset.VORTICITY]);
			Assert.Equal(0.5f, ds.MinimumSkalarValues[Dataset.SPEED], 4);
			Assert.Equal((float)Math.Sqrt(139.25), ds.MaximumSkalarValues[Dataset.SPEED], 4);
			Assert.Equal(-1f, ds.getFlowVector(0, 7, 0).Y, 4);
		}

		[Fact]
		public void BadHeaderOrMissingDatFileFails()
		{
			Exception bad = Assert.ThrowsAny<Exception>(() => new Dataset(Vortex.Write(4, 3, 1, "sn4db")));
			Assert.Contains("header", bad.Message);

			string gri = Vortex.Write(4, 3, 2);
			File.Delete(Path.Combine(Path.GetDirectoryName(gri), "vortex.00001.dat"));
			Exception missing = Assert.ThrowsAny<Exception>(() => new Dataset(gri));
			Assert.Contains("vortex.00001.dat", missing.Message);
		}
	}
}
