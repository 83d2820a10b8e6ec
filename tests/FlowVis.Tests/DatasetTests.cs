/*
 * Checks how Dataset reads a .gri header and its per-time-step .dat files. The files are written
 * either by the shared Vortex helper or by hand as raw little-endian floats. The tests assert the
 * grid size, the step count, each scalar's minimum and maximum and one flow vector. They also
 * assert the error messages for a bad header and for a missing data file.
 */
using System;
using System.IO;
using System.Linq;
using FlowVis;
using Xunit;

namespace FlowVis.Tests
{
	public class DatasetTests
	{
		[Fact]
		public void WrittenDatasetIsReadWithItsDimensionsAndRanges()
		{
			// 20 by 15 points and two time steps; the grid's third dimension comes back as 1.
			Dataset ds = new Dataset(Vortex.Write(20, 15, 2));

			Assert.Equal(new ushort[] { 20, 15, 1 }, ds.VolumeDimension);
			Assert.Equal(2, ds.NumOfDatasets);
			// pressure 10 - 0.01 r^2 with r^2 from 0.25 to 9.5^2 + 7^2
			Assert.Equal(10 - 0.01f * 139.25f, ds.MinimumSkalarValues[Dataset.PRESSURE], 4);
			Assert.Equal(10 - 0.01f * 0.25f, ds.MaximumSkalarValues[Dataset.PRESSURE], 4);
			// the last time step's vorticity, 3 + i/4
			Assert.Equal(3f, ds.MinimumSkalarValues[Dataset.VORTICITY]);
			Assert.Equal(7.75f, ds.MaximumSkalarValues[Dataset.VORTICITY]);
			// Speed is the radius here: 0.5 at the point nearest the centre, and √139.25 ≈ 11.8 at
			// the corner.
			Assert.Equal(0.5f, ds.MinimumSkalarValues[Dataset.SPEED], 4);
			Assert.Equal((float)Math.Sqrt(139.25), ds.MaximumSkalarValues[Dataset.SPEED], 4);
			Assert.Equal(-1f, ds.getFlowVector(0, 7, 0).Y, 4);
		}

		[Fact]
		public void AThirdScalarKeepsItsRangeApartFromTheSpeed()
		{
			// two points, speeds 3 and 5, three scalars each
			string gri = Path.Combine(Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data-" + Guid.NewGuid().ToString("N"))).FullName, "three.gri");
			// The header text is padded to 40 ASCII bytes and is followed directly by six floats.
			File.WriteAllBytes(gri, System.Text.Encoding.ASCII.GetBytes("SN4DB 2 1 1 3 1 0.1".PadRight(40)).Concat(Floats(0, 0, 0, 1, 0, 0)).ToArray());
			// Each point has six floats, a velocity and three scalars. (3,0,0) has speed 3 with 1,
			// 2, 100, and (0,5,0) has speed 5 with 4, 6, 200. The expected arrays therefore put
			// speed at index 2 and the third scalar at index 3.
			File.WriteAllBytes(Path.ChangeExtension(gri, ".00000.dat"), Floats(3, 0, 0, 1, 2, 100, 0, 5, 0, 4, 6, 200).ToArray());

			Dataset ds = new Dataset(gri);

			Assert.Equal(new float[] { 1, 2, 3, 100 }, ds.MinimumSkalarValues);
			Assert.Equal(new float[] { 4, 6, 5, 200 }, ds.MaximumSkalarValues);
		}

		static System.Collections.Generic.IEnumerable<byte> Floats(params float[] values)
		{
			// BitConverter uses the machine's byte order, and the bytes of every value are
			// concatenated in order.
			return values.SelectMany(BitConverter.GetBytes);
		}

		[Fact]
		public void BadHeaderOrMissingDatFileFails()
		{
			// The lower-case tag makes the header invalid, and the message must say "header".
			Exception bad = Assert.ThrowsAny<Exception>(() => new Dataset(Vortex.Write(4, 3, 1, tag: "sn4db")));
			Assert.Contains("header", bad.Message);

			string gri = Vortex.Write(4, 3, 2);
			// Only the second step's file is removed, and the error must name exactly that file.
			File.Delete(Path.Combine(Path.GetDirectoryName(gri), "vortex.00001.dat"));
			Exception missing = Assert.ThrowsAny<Exception>(() => new Dataset(gri));
			Assert.Contains("vortex.00001.dat", missing.Message);
		}
	}
}
