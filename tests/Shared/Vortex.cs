using System;
using System.Globalization;
using System.IO;
using System.Text;

// Shared by the FlowVis and MainForm tests: writes NAME.gri and NAME.0000t.dat in a new folder
// under the test output, nx*ny points (x0 + i, y0 + j*dy, 0), the vortex v = (-y, x) about the grid
// centre, pressure 10 - 0.01 r^2, vorticity 2 + t + i/4 (growing along x).
internal static class Vortex
{
	public static string Write(int nx, int ny, int nt, float x0 = 0, float y0 = 0, string tag = "SN4DB", float dy = 1)
	{
		string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		string gri = Path.Combine(dir, "vortex.gri");
		using (BinaryWriter w = new BinaryWriter(File.Create(gri)))
		{
			w.Write(Encoding.ASCII.GetBytes(string.Format(CultureInfo.InvariantCulture, "{0} {1} {2} 1 2 {3} 0.1", tag, nx, ny, nt).PadRight(40)));
			for (int j = 0; j < ny; j++)
				for (int i = 0; i < nx; i++)
					foreach (float f in new float[] { x0 + i, y0 + j * dy, 0 }) w.Write(f);
		}
		for (int t = 0; t < nt; t++)
			using (BinaryWriter w = new BinaryWriter(File.Create(Path.Combine(dir, string.Format("vortex.{0:00000}.dat", t)))))
				for (int j = 0; j < ny; j++)
					for (int i = 0; i < nx; i++)
					{
						float x = i - (nx - 1) / 2f, y = (j - (ny - 1) / 2f) * dy;
						foreach (float f in new float[] { -y, x, 0, 10 - 0.01f * (x * x + y * y), 2 + t + i / 4f }) w.Write(f);
					}
		return gri;
	}
}
