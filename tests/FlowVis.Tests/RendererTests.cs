/*
 * Checks the arrow plot renderer, the background renderer and Vector3.Angle on vortex datasets
 * drawn into a 400 by 300 image. The arrow tests calculate a 30 by 30 arrow array. They check that
 * positions stay in the image, that arrows point opposite ways through the centre, and that length
 * and colour scale with speed between Low and High. The background test compares every texel's
 * bytes with the speed ratio. Private results are read through Form1Tests.Field or, for a pointer
 * field, through emitted IL.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Reflection.Emit;
using FlowVis;
using FlowVis.DrawModels;
using FlowVis.Renderer;
using Xunit;

namespace FlowVis.Tests
{
	public class RendererTests
	{
		/// <summary>
		/// Low is black, so a colour scaled from Low to High has each channel equal to the rate
		/// times High's channel.
		/// </summary>
		static readonly Color Low = Color.FromArgb(0, 0, 0), High = Color.FromArgb(200, 100, 40);

		static ArrowPlotDrawModel.ArrowItem[,] Arrows(Dataset ds, byte lengthMode, byte colorMode)
		{
			// 30 × 30 arrows on a 400 × 300 image. The same byte picks both the length mode and
			// the colour mode.
			ArrowPlotRenderer r = new ArrowPlotRenderer(High, Low, new float[] { 30, 30 }, 400, 300, lengthMode, colorMode, ds);
			r.calculate();
			return Form1Tests.Field<ArrowPlotDrawModel.ArrowItem[,]>(r, "m_CalculatedArray");
		}

		[Fact]
		public void DefaultArrowCountSamplesInsideTheGridAndFollowsTheVortex()
		{
			// one time step: a sample past the grid would read past the data
			ArrowPlotDrawModel.ArrowItem[,] a = Arrows(new Dataset(Vortex.Write(20, 15, 1)), ArrowPlotRenderer.CONSTANT, ArrowPlotRenderer.CONSTANT);

			for (int i = 0; i < 30; i++)
				for (int j = 0; j < 30; j++)
				{
					Assert.InRange(a[i, j].arrowPosition.X, 0f, 400f);
					Assert.InRange(a[i, j].arrowPosition.Y, 0f, 300f);
					Assert.Equal(1f, a[i, j].length);
					Assert.Equal(Low.ToArgb(), a[i, j].color.ToArgb());
					// opposite sides of the vortex centre flow opposite ways
					float dot = a[i, j].arrowDirection.X * a[29 - i, 29 - j].arrowDirection.X + a[i, j].arrowDirection.Y * a[29 - i, 29 - j].arrowDirection.Y;
					Assert.True(dot < -0.99f, "arrow " + i + "," + j);
				}
			// left of the centre the flow (-y, x) points to -y, right of it to +y
			Assert.True(a[0, 15].arrowDirection.Y < -0.9f);
			Assert.True(a[29, 15].arrowDirection.Y > 0.9f);
		}

		[Fact]
		public void ArrowsBuiltThroughTheSettersAreDrawn()
		{
			ArrowPlotRenderer r = new ArrowPlotRenderer { ArrowCount = new float[] { 2, 1 }, ImageWidth = 400, ImageHeight = 300 };
			ArrowPlotDrawModel model = Form1Tests.Field<ArrowPlotDrawModel>(r, "m_DrawModel");
			ArrowPlotDrawModel.ArrowItem arrow = new ArrowPlotDrawModel.ArrowItem { arrowPosition = new FlowVis.Tools.Vector3(100, 150, 0), arrowDirection = new FlowVis.Tools.Vector3(0, -1, 0), length = 1, color = High };
			// Two rows of one arrow each, matching the ArrowCount of {2, 1}. The test passes if
			// render does not throw.
			model.CalculatedArray = new ArrowPlotDrawModel.ArrowItem[,] { { arrow }, { arrow } };

			r.render();
		}

		[Fact]
		public void AngleOfParallelVectorsIs0Or180()
		{
			FlowVis.Tools.Vector3 v = new FlowVis.Tools.Vector3(1, 1, 0);
			// Vectors in the same direction give 0 degrees, and opposite ones give 180, whatever
			// their lengths.
			Assert.Equal(0f, FlowVis.Tools.Vector3.Angle(v, new FlowVis.Tools.Vector3(2, 2, 0)));
			Assert.Equal(180f, FlowVis.Tools.Vector3.Angle(v, new FlowVis.Tools.Vector3(-1, -1, 0)));
		}

		[Fact]
		public void SpeedLengthAndColourScaleBetweenLowAndHigh()
		{
			ArrowPlotDrawModel.ArrowItem[,] a = Arrows(new Dataset(Vortex.Write(20, 15, 2)), ArrowPlotRenderer.SPEED, ArrowPlotRenderer.SPEED);

			// the centre is slow, the corner fast
			Assert.True(a[14, 14].length < 0.2f);
			Assert.True(a[0, 0].length > 0.9f);
			foreach (ArrowPlotDrawModel.ArrowItem item in a)
			{
				Assert.InRange(item.length, 0f, 1.0001f);
				Assert.InRange(item.color.R, (byte)0, High.R);
				// Since Low is black, each channel is length × High's channel. For example, length
				// 0.5 gives G = 50 and R = 100, compared after rounding to whole numbers.
				Assert.Equal(item.length * High.G, item.color.G, 0);
				Assert.Equal(item.length * High.R, item.color.R, 0);
			}
		}

		[Fact]
		public unsafe void BackgroundTexelsFollowTheChosenScalar()
		{
			Dataset ds = new Dataset(Vortex.Write(20, 15, 2));
			BackgroundRenderer r = new BackgroundRenderer(High, Low, 400, 300, BackgroundRenderer.SPEED, ds);
			r.calculate();
			// reads the private byte* field as an IntPtr (reflection's GetValue does not take pointers under Mono)
			DynamicMethod read = new DynamicMethod("texels", typeof(IntPtr), new[] { typeof(BackgroundRenderer) }, typeof(BackgroundRenderer), true);
			ILGenerator il = read.GetILGenerator();
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldfld, typeof(BackgroundRenderer).GetField("m_FrameBuffer", BindingFlags.NonPublic | BindingFlags.Instance));
			il.Emit(OpCodes.Ret);
			// The dynamic method is static, so Invoke takes null as its target and the renderer as
			// its only argument.
			byte* texels = (byte*)(IntPtr)read.Invoke(null, new object[] { r });

			for (ushort y = 0; y < 15; y++)
				for (ushort x = 0; x < 20; x++)
				{
					// The expected brightness is the speed at the cell divided by the dataset's
					// maximum speed.
					float rate = ds.getFlowSpeed(x, y, 0) / ds.MaximumSkalarValues[Dataset.SPEED];
					// There are three bytes per texel in row-major order over the 20-wide grid,
					// asserted as R, G, B.
					int t = 3 * (y * 20 + x);
					Assert.Equal(Math.Round(rate * High.R), texels[t]);
					Assert.Equal(Math.Round(rate * High.G), texels[t + 1]);
					Assert.Equal(Math.Round(rate * High.B), texels[t + 2]);
				}
		}
	}
}
