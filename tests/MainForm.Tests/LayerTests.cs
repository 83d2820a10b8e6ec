using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Axiom.MathLib;
using WeifenLuo.WinFormsUI.Docking;
using flowvis;
using Xunit;

namespace MainForm.Tests
{
	public class LayerTests
	{
		static FlowFieldForm Open(flowvis.MainForm form, int nx, int ny)
		{
			return Open(form, Vortex.Write(nx, ny, 2));
		}

		static FlowFieldForm Open(flowvis.MainForm form, string gri)
		{
			MainFormRun.Open(form, gri);
			return (FlowFieldForm)MainFormRun.Field<DockPanel>(form, "dockManager").ActiveDocument;
		}

		// the 20 x 15 vortex with two files; change rewrites the second file's point i (20 bytes each)
		static string VortexWithSecondFile(float x0, float y0, Action<byte[], int> change)
		{
			string gri = Vortex.Write(20, 15, 2, x0, y0);
			string second = Path.ChangeExtension(gri, null) + ".00001.dat";
			byte[] values = File.ReadAllBytes(second);
			for (int i = 0; i < 20 * 15; i++)
				change(values, i);
			File.WriteAllBytes(second, values);
			return gri;
		}

		static void Click(Control c)
		{
			MainFormRun.Call(c, "OnClick", EventArgs.Empty);
		}

		[Fact]
		public void TheBackgroundFollowsTheLutForTheChosenScalar()
		{
			MainFormRun.Ui(form =>
			{
				FlowFieldForm doc = Open(form, 20, 15);
				BackgroundOptions options = MainFormRun.Field<BackgroundOptions>(form, "backgroundOptions");
				TransferPointList lut = MainFormRun.Field<TransferFunction>(form, "transferFunction").tpl;
				Data data = MainFormRun.Field<Data>(form, "data");

				MainFormRun.Field<RadioButton>(options, "rbUseTransferFunction").Checked = true;
				Click(MainFormRun.Field<CheckBox>(options, "chbPressure"));

				// pixel (u, v) shows grid point (u, v): pressure 10 - 0.01 r^2 about (9.5, 7)
				for (int u = 0; u < 19; u += 3)
					for (int v = 0; v < 14; v += 3)
					{
						float x = u - 9.5f, y = v - 7f;
						float p = 10 - 0.01f * (x * x + y * y);
						Assert.Equal(lut.GetColor((p - data.MinimumScalarValue[0]) / data.RangeScalarValue[0]), doc.FlowFieldBackImage.GetPixel(u, v));
					}
				// the highest pressure, next to the centre, is red, the lowest, at the corner, blue
				Assert.Equal(Color.Red.ToArgb(), doc.FlowFieldBackImage.GetPixel(9, 7).ToArgb());
				Assert.Equal(Color.Blue.ToArgb(), doc.FlowFieldBackImage.GetPixel(0, 0).ToArgb());
			});
		}

		[Fact]
		public void TheBackgroundShowsTheVelocityOfTheDocumentsOwnFile()
		{
			// the second file flows along x at the speed of its column i
			string gri = VortexWithSecondFile(0, 0, (values, i) =>
			{
				BitConverter.GetBytes((float)(i % 20)).CopyTo(values, 20 * i);
				BitConverter.GetBytes(0f).CopyTo(values, 20 * i + 4);
			});

			MainFormRun.Ui(form =>
			{
				MainFormRun.Field<MenuItem>(form, "showAllItem").PerformClick();
				FlowFieldForm doc = Open(form, gri);
				TransferPointList lut = MainFormRun.Field<TransferFunction>(form, "transferFunction").tpl;
				Assert.Equal(1, doc.AdditionalFileNumber);

				MainFormRun.Field<RadioButton>(MainFormRun.Field<BackgroundOptions>(form, "backgroundOptions"), "rbUseTransferFunction").Checked = true;

				// speeds 0 to 19: pixel (u, v) shows u / 19 of the LUT
				for (int u = 0; u < 19; u += 3)
					for (int v = 0; v < 14; v += 3)
						Assert.Equal(lut.GetColor(u / 19f), doc.FlowFieldBackImage.GetPixel(u, v));
			});
		}

		// (screen) points of the streamlines of one seeding and integration on a vortex about (9.5, 7)
		// in a world from (-50, -20): image pixels are world units from its corner.
		static List<PointF[]> Trace(int seeding, int integration, int file = 0, string gri = null)
		{
			Data data = new Data();
			data.Read(gri ?? Vortex.Write(20, 15, 2, -50, -20), new ProgressBar());
			Integration integrator = new Integration(data);
			integrator.InitIntegrator(file, new Rectangle(0, 0, 19, 14), new Size(19, 14), 100, 1, 0.05f, 0.1f, 0.5f, integration, seeding, false);
			SeedPointList seeds = new SeedPointList(new ArrayList { new Point(14, 7), new Point(9, 11) });
			using (Bitmap b = new Bitmap(19, 14))
			using (Graphics g = Graphics.FromImage(b))
			{
				switch (seeding)
				{
					case 0: integrator.calculateGridBased(g, Pens.White, 5, 5, new ProgressBar()); break;
					case 1: integrator.calculateEvenlySpaced(g, Pens.White, seeds, new ProgressBar()); break;
					case 2: integrator.calculateFromSeedingList(seeds, g, Pens.White); break;
				}
			}
			return integrator.ResultStreamLines.Cast<GraphicsPath>().Select(l => l.PathPoints).ToList();
		}

		[Theory]
		[InlineData(0)]
		[InlineData(1)]
		[InlineData(2)]
		public void StreamLinesOfEachIntegrationStayInTheFieldAndDifferByMethod(int seeding)
		{
			List<PointF[]>[] lines = Enumerable.Range(0, 3).Select(integration => Trace(seeding, integration)).ToArray();

			foreach (List<PointF[]> method in lines)
			{
				Assert.True(method.Count >= 2);
				Assert.All(method.SelectMany(l => l), p => Assert.True(p.X >= 0 && p.X <= 19 && p.Y >= 0 && p.Y <= 14));
			}
			Assert.NotEqual(lines[0][0], lines[1][0]);
			Assert.NotEqual(lines[1][0], lines[2][0]);
		}

		[Fact]
		public void EvenlySpacedStreamLinesLeaveNoGapOfTwiceTheirDistance()
		{
			// 40 x 30 points: dSep is 0.05 * 39 = 1.95 world units, and a pixel is a world unit
			Data data = new Data();
			data.Read(Vortex.Write(40, 30, 1), new ProgressBar());
			Integration integrator = new Integration(data);
			integrator.InitIntegrator(0, new Rectangle(0, 0, 39, 29), new Size(39, 29), 100, 1, 0.05f, 0.05f, 0.5f, 2, 1, false);
			using (Bitmap b = new Bitmap(39, 29))
			using (Graphics g = Graphics.FromImage(b))
				integrator.calculateEvenlySpaced(g, Pens.White, new SeedPointList(new ArrayList { new Point(29, 14) }), new ProgressBar());

			PointF[] points = integrator.ResultStreamLines.Cast<GraphicsPath>().SelectMany(l => l.PathPoints).ToArray();
			for (int x = 0; x <= 39; x++)
				for (int y = 0; y <= 29; y++)
					Assert.InRange(points.Min(p => Math.Sqrt((p.X - x) * (p.X - x) + (p.Y - y) * (p.Y - y))), 0, 2 * 1.95);
		}

		[Fact]
		public void TheSeparationGridPaintsItsOccupiedCellsWhereTheyLie()
		{
			// cells 2 world units wide over 20 x 15 world units, painted at 2 pixels a unit
			Grid grid = new Grid(2, 0.5f, new Point(40, 30), new Vector3(20, 15, 0), new Vector3(-50, -20, 0));
			grid.Add(new Vector3(-46, -14, 0));
			grid.Add(new Vector3(-34, -8, 0));
			string nr = Guid.NewGuid().ToString("N");

			grid.Paint(nr);

			using (Bitmap painted = new Bitmap("grid" + nr + ".jpg"))
			{
				// cells (2, 3) and (8, 6): 4 x 4 pixel squares from (8, 12) and (32, 24)
				Assert.True(painted.GetPixel(8, 12).GetBrightness() > 0.5);
				Assert.True(painted.GetPixel(32, 24).GetBrightness() > 0.5);
				Assert.True(painted.GetPixel(20, 5).GetBrightness() < 0.2);
			}
			File.Delete("grid" + nr + ".jpg");
		}

		[Fact]
		public void RungeKutta4KeepsTheVortexsCircleWhereEulerSpiralsOut()
		{
			// the seed (14, 7) lies 4.5 from the centre
			Func<int, double> drift = integration => Trace(2, integration)[0].Max(p => Math.Abs(Math.Sqrt((p.X - 9.5) * (p.X - 9.5) + (p.Y - 7) * (p.Y - 7)) - 4.5));

			double euler = drift(0), rk2 = drift(1), rk4 = drift(2);

			Assert.True(euler > 0.3);
			Assert.True(rk2 < 0.01);
			Assert.True(rk4 < rk2);
		}

		[Fact]
		public void ALaterTimeStepIsTracedInItsOwnFile()
		{
			// the second file turns the other way round: its streamlines are the first file's
			string gri = VortexWithSecondFile(-50, -20, (values, i) =>
			{
				values[20 * i + 3] ^= 0x80;
				values[20 * i + 7] ^= 0x80;
			});

			for (int seeding = 1; seeding <= 2; seeding++)
				for (int integration = 0; integration < 3; integration++)
					Assert.Equal(Trace(seeding, integration, 0, gri)[0].OrderBy(p => p.X).ThenBy(p => p.Y), Trace(seeding, integration, 1, gri)[0].OrderBy(p => p.X).ThenBy(p => p.Y));
		}

		[Fact]
		public void ArrowsAreDrawnWhereTheFieldHasVectorsInTheChosenColour()
		{
			MainFormRun.Ui(form =>
			{
				// 41 x 31 points: the vortex's centre (20, 15) is a grid point with no velocity
				FlowFieldForm doc = Open(form, 41, 31);
				ArrowPlotOptions options = MainFormRun.Field<ArrowPlotOptions>(form, "arrowPlotOptions");
				MainFormRun.Field<NumericUpDown>(options, "nudSize").Value = 0.3m;
				MainFormRun.Field<NumericUpDown>(options, "nudStepWidth").Value = 10;
				MainFormRun.Field<NumericUpDown>(options, "nudStepHeight").Value = 5;
				MainFormRun.Field<Panel>(options, "panelArrowColor").BackColor = Color.Lime;
				options.UseArrowPlot = true;

				// the drawn pixels next to an arrow's place
				Func<int, int, Color[]> at = (x, y) => Enumerable.Range(0, 9).Select(i => new Point(x - 1 + i % 3, y - 1 + i / 3))
					.Where(p => p.X >= 0 && p.Y >= 0).Select(p => doc.ArrowPlotImage.GetPixel(p.X, p.Y)).Where(c => c.A > 32).ToArray();
				Assert.True(doc.ArrowPlotItem);
				Assert.NotEmpty(at(20, 10));
				Assert.All(at(20, 10), c => Assert.True(c.G > 200 && c.R < 60 && c.B < 60));

				MainFormRun.Field<RadioButton>(options, "rbColorCoding").Checked = true;

				// velocity through the LUT: blue at the still centre, red at the fast corner
				Assert.NotEmpty(at(20, 15));
				Assert.All(at(20, 15), c => Assert.True(c.B > c.R));
				Assert.NotEmpty(at(0, 0));
				Assert.All(at(0, 0), c => Assert.True(c.R > c.B));
			});
		}

		[Fact]
		public void GetColorGivesTheLutsColoursAtAndBetweenItsPoints()
		{
			// blue at 0, yellow at 0.25, red at 1
			TransferPointList lut = new TransferPointList();

			Assert.Equal(Color.Blue.ToArgb(), lut.GetColor(0).ToArgb());
			Assert.Equal(Color.Yellow.ToArgb(), lut.GetColor(0.25f).ToArgb());
			Assert.Equal(Color.Red.ToArgb(), lut.GetColor(1).ToArgb());
			// half way between two points: rounded half to even
			Assert.Equal(Color.FromArgb(128, 128, 127).ToArgb(), lut.GetColor(0.125f).ToArgb());
			Assert.Equal(Color.FromArgb(255, 127, 0).ToArgb(), lut.GetColor(0.625f).ToArgb());
			Assert.Equal(Color.Black.ToArgb(), lut.GetColor(1.5f).ToArgb());

			lut.Remove(0);
			Assert.Equal(new[] { 0.25f, 1f }, lut.Positions);
		}
	}
}
