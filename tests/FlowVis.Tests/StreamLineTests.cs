/*
 * Checks the grid-based, evenly spaced and interactive streamline renderers, with Euler and
 * Runge-Kutta, on a 20 by 15 vortex drawn at 400 by 300. The shared checks require every point to
 * lie inside the image, every direction to run across the radius, and the distance from the centre
 * to change little between points. The tests then add line counts, Dtest spacing between lines,
 * lines through the seeds, differences between the methods and colour ranges. The last test checks
 * DomainGridStructure.checkPoint directly.
 */
using System;
using System.Collections;
using System.Drawing;
using FlowVis;
using FlowVis.Interfaces;
using FlowVis.Renderer;
using FlowVis.Tools;
using Xunit;

namespace FlowVis.Tests
{
	public class StreamLineTests
	{
		/// <summary>
		/// Each grid cell spans 400 / 20 = 300 / 15 = 20 pixels, so Step × W / 20 = 2 pixels is
		/// used as one step's length in the tolerances.
		/// </summary>
		const float W = 400, H = 300, Step = 0.1f;
		/// <summary>
		/// One dataset is shared by every test in the class.
		/// </summary>
		static readonly Dataset Data = new Dataset(Vortex.Write(20, 15, 2));
		static readonly Color Low = Color.FromArgb(0, 0, 255), High = Color.FromArgb(255, 0, 0);

		static ArrayList Lines(IRenderer r)
		{
			r.calculate();
			// calculate must run first; the lines are read from the renderer's private
			// StreamLines.
			return Form1Tests.Field<StreamLines>(r, "m_StreamLines").SLines;
		}

		static float Distance(PointF a, PointF b)
		{
			return (float)Math.Sqrt((a.X - b.X) * (a.X - b.X) + (a.Y - b.Y) * (a.Y - b.Y));
		}

		static void AssertInDomainAndAlongTheFlow(ArrayList lines)
		{
			Assert.NotEmpty(lines);
			foreach (StreamLines.StreamLine line in lines)
			{
				Assert.Equal(line.points.Count, line.colors.Count);
				for (int i = 0; i < line.points.Count; i++)
				{
					PointF p = (PointF)line.points[i];
					Assert.InRange(p.X, 0, W);
					Assert.InRange(p.Y, 0, H);
					// each point's direction is the flow there, across the radius
					Vector3 d = (Vector3)line.directions[i];
					// (190, 140) is the vortex centre (9.5, 7) times 20 pixels per cell.
					float r = Distance(p, new PointF(190, 140));
					if (r > 20)
						Assert.InRange((d.X * (p.X - 190) + d.Y * (p.Y - 140)) / r, -0.2f, 0.2f);
					// a vortex: the line keeps its distance from the centre (9.5, 7) within a cell
					if (i > 0)
						Assert.InRange(Distance(p, new PointF(190, 140)) - Distance((PointF)line.points[i - 1], new PointF(190, 140)), -2f, 2f);
				}
			}
		}

		[Theory]
		[InlineData(GridBasedStreamLineRenderer.EULER)]
		[InlineData(GridBasedStreamLineRenderer.RUNGEKUTTA)]
		public void GridBasedLinesStayInTheDomain(byte method)
		{
			ArrayList lines = Lines(new GridBasedStreamLineRenderer(High, Low, W, H, 0.2f, Step, GridBasedStreamLineRenderer.CONSTANT, method, Data));

			// The test asserts exactly four lines for either integration method.
			Assert.Equal(4, lines.Count);
			AssertInDomainAndAlongTheFlow(lines);
		}

		[Theory]
		[InlineData(EvenlyBasedStreamLineRenderer.EULER)]
		[InlineData(EvenlyBasedStreamLineRenderer.RUNGEKUTTA)]
		public void EvenlySpacedLinesKeepDtestFromEachOther(byte method)
		{
			const float dsep = 40, dtest = 20;
			ArrayList lines = Lines(new EvenlyBasedStreamLineRenderer(High, Low, W, H, dsep, dtest, Step, EvenlyBasedStreamLineRenderer.CONSTANT, method, Data));

			Assert.True(lines.Count > 5, lines.Count + " lines");
			int longest = 0;
			foreach (StreamLines.StreamLine line in lines)
				longest = Math.Max(longest, line.points.Count);
			Assert.True(longest > 100, "longest " + longest);
			AssertInDomainAndAlongTheFlow(lines);
			float closest = float.MaxValue;
			for (int a = 0; a < lines.Count; a++)
				for (int b = a + 1; b < lines.Count; b++)
					foreach (PointF p in ((StreamLines.StreamLine)lines[a]).points)
						foreach (PointF q in ((StreamLines.StreamLine)lines[b]).points)
							closest = Math.Min(closest, Distance(p, q));
			// less one step: an Euler seed is not in the grid structure
			Assert.True(closest >= dtest - Step * W / 20, "closest " + closest);
		}

		[Theory]
		[InlineData(InteractivStreamLineRenderer.EULER)]
		[InlineData(InteractivStreamLineRenderer.RUNGEKUTTA)]
		public void InteractiveGivesOneLineThroughEachSeed(byte method)
		{
			ArrayList seeds = new ArrayList { new Point(100, 140), new Point(300, 200) };
			ArrayList lines = Lines(new InteractivStreamLineRenderer(High, Low, W, H, Step, InteractivStreamLineRenderer.CONSTANT, method, seeds, Data));

			Assert.Equal(2, lines.Count);
			AssertInDomainAndAlongTheFlow(lines);
			for (int s = 0; s < 2; s++)
			{
				float nearest = float.MaxValue;
				foreach (PointF p in ((StreamLines.StreamLine)lines[s]).points)
					nearest = Math.Min(nearest, Distance(p, (Point)seeds[s]));
				// Each line must pass within 2 × 0.1 × 20 = 4 pixels of its seed.
				Assert.True(nearest <= 2 * Step * W / 20, "seed " + s + " at " + nearest);
			}
		}

		[Fact]
		public void RenderBeforeAnyLineIsCalculatedDrawsNothing()
		{
			// Renderers built without arguments render before calculate has run; the test only
			// requires that no exception is thrown.
			new GridBasedStreamLineRenderer().render();
			new EvenlyBasedStreamLineRenderer().render();
			new InteractivStreamLineRenderer().render();
		}

		[Fact]
		public void EulerAndRungeKuttaTraceDifferentLines()
		{
			ArrayList seeds = new ArrayList { new Point(100, 140) };
			StreamLines.StreamLine euler = (StreamLines.StreamLine)Lines(new InteractivStreamLineRenderer(High, Low, W, H, 0.5f, 0, 0, seeds, Data))[0];
			// The two renderers differ only in the last byte before the seeds, 0 for one and 1 for
			// the other.
			StreamLines.StreamLine rk = (StreamLines.StreamLine)Lines(new InteractivStreamLineRenderer(High, Low, W, H, 0.5f, 0, 1, seeds, Data))[0];

			// Euler drifts outwards on a circular flow, Runge-Kutta stays on the circle
			float eulerEnd = Distance((PointF)euler.points[euler.points.Count - 1], new PointF(190, 140));
			float rkEnd = Distance((PointF)rk.points[rk.points.Count - 1], new PointF(190, 140));
			// Both the number of points and the final radius must differ, the latter by more than
			// one pixel.
			Assert.NotEqual(euler.points.Count, rk.points.Count);
			Assert.True(Math.Abs(eulerEnd - rkEnd) > 1, eulerEnd + " / " + rkEnd);
		}

		[Theory]
		[InlineData(StreamLines.PRESSURE)]
		[InlineData(StreamLines.SPEED)]
		public void ColourModeGivesColoursBetweenLowAndHigh(byte mode)
		{
			// Low is pure blue and High pure red, so every interpolated colour has red + blue = 1
			// and no green.
			ArrayList lines = Lines(new GridBasedStreamLineRenderer(High, Low, W, H, 0.2f, Step, mode, 1, Data));

			float min = 1, max = 0;
			foreach (StreamLines.StreamLine line in lines)
				foreach (StreamLines.Col c in line.colors)
				{
					Assert.InRange(c.red, 0f, 1f);
					Assert.Equal(1f, c.red + c.blue, 3);
					Assert.Equal(0f, c.green);
					min = Math.Min(min, c.red);
					max = Math.Max(max, c.red);
				}
			// The colours must vary across the lines, not all sit at a single value.
			Assert.True(max > min);
		}

		[Fact]
		public void CheckPointRefusesOutsideAndNearOtherLinesButNotTheLinesOwnLastPoints()
		{
			ushort[] dims = { 20, 15, 1 };
			// built at once or through the properties
			foreach (DomainGridStructure grid in new[] { new DomainGridStructure(dims, 2f, 1f), new DomainGridStructure { VolumeDimension = dims, Dsep = 2f, Dtest = 1f } })
			{
				for (float x = 2; x <= 5; x += 0.1f)
				{
					// Each new point lies only 0.1 from the line's own previous point, yet it is
					// accepted.
					Assert.True(grid.checkPoint(x, 4));
					grid.addPoint(x, 4);
				}

				Assert.False(grid.checkPoint(-0.1f, 4));
				Assert.False(grid.checkPoint(10, 14.5f));
				// a new line beside the first
				Assert.False(grid.checkPoint(3, 4.5f));
				Assert.True(grid.checkPoint(3, 5.5f));
			}
		}
	}
}
