/*
 * Checks Form1's GLUT windows, whose state lives in static GlutWindow fields that are shared by
 * every form. The tests cover which canvas renderer and which draw and canvas mode the radio
 * buttons select. They also cover the Dsep and Dtest that evenly spaced lines take from a half
 * canvas, clearing seed points for one canvas or for all of them, and seeding by a left click
 * before and after zooming. Several tests check the main canvas again at the end, and the "GLUT"
 * collection keeps them from running alongside the Form1 tests.
 */
using System.Collections;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using FlowVis;
using FlowVis.Interfaces;
using FlowVis.Tools;
using Xunit;

namespace FlowVis.Tests
{
	[Collection("GLUT")]
	public class GlutWindowTests
	{
		class EmptyRenderer : IRenderer
		{
			/// <summary>
			/// Set on the first render call, so a test can block until GLUT has really drawn a
			/// frame.
			/// </summary>
			public ManualResetEvent Drawn = new ManualResetEvent(false);
			public void calculate() { }
			public void render() { Drawn.Set(); }
		}

		// a new Form1 whose GLUT windows have been shaped and drawn (the first reshape clears all seeds)
		static Form1 NewFormWithGlutDrawn()
		{
			Form1 form = new Form1();
			EmptyRenderer main = new EmptyRenderer();
			Form1Tests.Field<GlutWindow>(form, "m_GlutWindows").Renderer = main;
			// Fails the test if no frame is drawn within 30 seconds.
			Assert.True(main.Drawn.WaitOne(30000));
			return form;
		}

		static void Check(Form1 form, string radio)
		{
			// Setting Checked raises the radio button's CheckedChanged event, the same event a
			// user's click raises.
			Form1Tests.Field<RadioButton>(form, radio).Checked = true;
		}

		[Fact]
		public void CanvasAndDrawModeButtonsSelectTheCanvasRendererAndMode()
		{
			Form1 form = new Form1();
			GlutWindow glut = Form1Tests.Field<GlutWindow>(form, "m_GlutWindows");
			IRenderer left = new EmptyRenderer(), right = new EmptyRenderer();

			Check(form, "rab_LeftCanvas");
			// The Renderer setter stores into the static field of whichever canvas is currently
			// selected.
			glut.Renderer = left;
			Check(form, "rab_RightCanvas");
			glut.Renderer = right;

			Assert.Same(left, GlutWindow.m_LeftCanvasRenderer);
			Assert.Same(right, GlutWindow.m_RightCanvasRenderer);
			Assert.Same(right, glut.Renderer);
			Check(form, "rab_LeftCanvas");
			// Going back to the left canvas makes the getter return the left renderer again.
			Assert.Same(left, glut.Renderer);

			Check(form, "rab_CanvasBlend");
			Assert.Equal(GlutWindow.BLEND, GlutWindow.m_DrawMode);
			Check(form, "rab_CanvasWriteOver");
			Assert.Equal(GlutWindow.OVERWRITE, GlutWindow.m_DrawMode);

			Check(form, "rab_MainCanvas");
			Assert.Equal(GlutWindow.MAINCANVAS, GlutWindow.m_CanvasMode);
		}

		[Fact]
		public void EvenlySpacedLinesOnAHalfCanvasTakeDsepFromItsWidth()
		{
			Form1 form = NewFormWithGlutDrawn();
			OpenFileDialog dialog = Form1Tests.Field<OpenFileDialog>(form, "openFileDia_Load");
			dialog.FileName = Vortex.Write(20, 15, 1);
			Form1Tests.Raise(dialog, "OnFileOk", new System.ComponentModel.CancelEventArgs());
			Form1Tests.Field<TabControl>(form, "tac_RenderingMode").SelectedTab = Form1Tests.Field<TabPage>(form, "tap_Streamlines");
			Check(form, "rab_EvenlyBased");
			// The value 10 is the percentage that the existing assertions below apply to the half
			// canvas's width.
			Form1Tests.Field<NumericUpDown>(form, "nud_Dsep").Value = 10;
			Check(form, "rab_LeftCanvas");
			// The renderer must be built while the left canvas is selected, so that it lands in
			// m_LeftCanvasRenderer.
			Form1Tests.Raise(Form1Tests.Field<Button>(form, "but_RenderForeGround"), "OnClick", System.EventArgs.Empty);
			Check(form, "rab_MainCanvas");

			// 10 % of the half canvas's width, Dtest half of that
			Assert.Equal(0.1f * (float)GlutWindow.m_Width / 2, Form1Tests.Field<float>(GlutWindow.m_LeftCanvasRenderer, "m_Dsep"), 3);
			Assert.Equal(0.05f * (float)GlutWindow.m_Width / 2, Form1Tests.Field<float>(GlutWindow.m_LeftCanvasRenderer, "m_Dtest"), 3);
		}

		[Fact]
		public void ClearSeedsClearsOnlyTheChosenCanvasAndClearAllEveryCanvas()
		{
			Form1 form = NewFormWithGlutDrawn();
			foreach (ArrayList seeds in new[] { GlutWindow.m_SeedPointsMainCanvas, GlutWindow.m_SeedPointsLeftCanvas, GlutWindow.m_SeedPointsRightCanvas })
				seeds.Add(new Point(5, 5));

			Check(form, "rab_RightCanvas");
			// The button name is used as it stands in Form1.
			Form1Tests.Raise(Form1Tests.Field<Button>(form, "but_CearSelection"), "OnClick", System.EventArgs.Empty);

			Assert.Empty(GlutWindow.m_SeedPointsRightCanvas);
			Assert.Single(GlutWindow.m_SeedPointsLeftCanvas);
			Assert.Single(GlutWindow.m_SeedPointsMainCanvas);

			// The right canvas is already empty, so only the other two lists show the effect.
			GlutWindow.clearAllSeedPoints();
			Assert.Empty(GlutWindow.m_SeedPointsLeftCanvas);
			Assert.Empty(GlutWindow.m_SeedPointsMainCanvas);
			Check(form, "rab_MainCanvas");
		}

		[Fact]
		public void LeftClickAddsOneSeedToTheCurrentWindowAtThePointUnderThePointer()
		{
			Form1 form = NewFormWithGlutDrawn();
			// Lets GLUT finish creating its windows before the current window id is read.
			Thread.Sleep(500);

			// Maps a GLUT window id to its seed list; any id other than the left or right window
			// counts as the main canvas.
			System.Func<int, ArrayList> seedsOf = window => window == GlutWindow.m_glutLeftWindow ? GlutWindow.m_SeedPointsLeftCanvas
				: window == GlutWindow.m_glutRightWindow ? GlutWindow.m_SeedPointsRightCanvas : GlutWindow.m_SeedPointsMainCanvas;
			int current = Module.glutGetWindow();
			ArrayList seeds = seedsOf(current);
			int total = GlutWindow.m_SeedPointsMainCanvas.Count + GlutWindow.m_SeedPointsLeftCanvas.Count + GlutWindow.m_SeedPointsRightCanvas.Count;

			// press and release of the left button, then a right click
			Module.mouseProcessing(0, 0, 12, 34);
			Module.mouseProcessing(0, 1, 12, 34);
			Module.mouseProcessing(2, 0, 56, 78);

			Assert.Equal(new Point(12, 34), seeds[seeds.Count - 1]);
			// The total rises by exactly one, so neither the release nor the right click added a
			// seed.
			Assert.Equal(total + 1, GlutWindow.m_SeedPointsMainCanvas.Count + GlutWindow.m_SeedPointsLeftCanvas.Count + GlutWindow.m_SeedPointsRightCanvas.Count);

			// two zoom-ins scale the picture by 1 / 0.81 about the canvas centre
			Button zoomIn = Form1Tests.Field<Button>(form, "but_ZoomIn");
			Form1Tests.Raise(zoomIn, "OnClick", System.EventArgs.Empty);
			Form1Tests.Raise(zoomIn, "OnClick", System.EventArgs.Empty);
			// Waits up to 300 × 10 ms for the applied zoom to reach 0.81, then a further 200 ms.
			for (int i = 0; i < 300 && System.Math.Abs(GlutWindow.m_AppliedZoom - 0.81f) > 1e-4; i++)
				Thread.Sleep(10);
			Thread.Sleep(200);
			current = Module.glutGetWindow();
			// The main window's centre is at half its width, and a half canvas's centre is at a
			// quarter of the full width.
			int centerX = (int)(current == GlutWindow.m_glutMainWindow ? GlutWindow.m_Width / 2 : GlutWindow.m_Width / 4), centerY = (int)GlutWindow.m_Height / 2;
			Module.mouseProcessing(0, 0, centerX + 100, centerY - 100);
			seeds = seedsOf(current);
			// A click 100 pixels from the centre is stored 100 × 0.81 = 81 pixels from it.
			Assert.Equal(new Point(centerX + 81, centerY - 81), seeds[seeds.Count - 1]);
		}
	}
}
