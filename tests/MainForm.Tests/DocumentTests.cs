/*
 * Exercises one document opened from a 20 x 15 two-file vortex: mouse tracking in the status bar,
 * cropping into a new document or in place, recalculation, seeding a streamline, the background
 * layer switch and JPEG export. OpenVortex opens the dataset through the main form and takes the
 * dock's active document. Mouse calls the picture box's mouse handler named by e with a
 * left-button event, so input is simulated without moving a real pointer. Panel reads a status bar
 * panel's text. Mouse positions are screen pixels, so tests multiply image pixels by the zoom.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using flowvis;
using Xunit;

namespace MainForm.Tests
{
	public class DocumentTests
	{
		static FlowFieldForm OpenVortex(flowvis.MainForm form)
		{
			MainFormRun.Open(form, Vortex.Write(20, 15, 2));
			return (FlowFieldForm)MainFormRun.Field<DockPanel>(form, "dockManager").ActiveDocument;
		}

		static void Mouse(FlowFieldForm doc, string e, int x, int y)
		{
			// One click and no wheel delta; only the position and the button vary.
			MainFormRun.Call(MainFormRun.Field<PictureBox>(doc, "pictureBox"), e, new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		static string Panel(flowvis.MainForm form, string name)
		{
			return MainFormRun.Field<StatusBarPanel>(form, name).Text;
		}

		[Fact]
		public void MouseOverTheDocumentShowsThePixelAndItsColourAndLeavingClearsThem()
		{
			MainFormRun.Ui(form =>
			{
				FlowFieldForm doc = OpenVortex(form);
				// At zoom 4 the screen point (23, 12) falls in image pixel (5, 3), since 23 / 4
				// and 12 / 4 are truncated to 5 and 3.
				doc.Zoom = 4;

				Mouse(doc, "OnMouseMove", 4 * 5 + 3, 4 * 3);
				Color c = doc.Image.GetPixel(5, 3);
				Assert.Equal("(5, 3)", Panel(form, "selectionPanel"));
				Assert.Equal("RGB: " + c.R + "; " + c.G + "; " + c.B, Panel(form, "colorPanel"));

				// Leaving the picture clears both panels.
				MainFormRun.Call(MainFormRun.Field<PictureBox>(doc, "pictureBox"), "OnMouseLeave", EventArgs.Empty);
				Assert.Equal("", Panel(form, "selectionPanel"));
				Assert.Equal("", Panel(form, "colorPanel"));
			});
		}

		[Fact]
		public void CroppingMakesANewDocumentOverTheChosenArea()
		{
			MainFormRun.Ui(form =>
			{
				FlowFieldForm doc = OpenVortex(form);
				// the background through the LUT, so that every pixel tells its place
				MainFormRun.Field<RadioButton>(MainFormRun.Field<BackgroundOptions>(form, "backgroundOptions"), "rbUseTransferFunction").Checked = true;
				doc.Zoom = 2;

				// At zoom 2, (4, 7) is image pixel (2, 3) and, below, (17, 20) is (8, 10); both
				// corners count, giving 7 x 8.
				Mouse(doc, "OnMouseDown", 2 * 2, 2 * 3 + 1);
				Mouse(doc, "OnMouseMove", 2 * 8 + 1, 2 * 10);
				Mouse(doc, "OnMouseUp", 2 * 8 + 1, 2 * 10);
				Assert.Equal("(2, 3) - 7 x 8", Panel(form, "selectionPanel"));
				// With the default options, cropping opens a new document over the selection.
				MainFormRun.Field<MenuItem>(doc, "cropMenuItem").PerformClick();

				DockPanel dock = MainFormRun.Field<DockPanel>(form, "dockManager");
				FlowFieldForm crop = (FlowFieldForm)dock.ActiveDocument;
				Assert.Equal(2, dock.DocumentsToArray().Length);
				Assert.NotSame(doc, crop);
				Assert.True(crop.FromCrop);
				// The crop keeps the selection as its calculation area, and its image is that
				// size.
				Assert.Equal(new Rectangle(2, 3, 7, 8), crop.CalculateArea);
				Assert.Equal(new[] { 7, 8 }, new[] { crop.ImageWidth, crop.ImageHeight });
				Assert.Equal(doc.FileName, crop.FileName);
				// recalculated over its area, the background is the original's there
				for (int u = 0; u < 7; u++)
					for (int v = 0; v < 8; v++)
						Assert.Equal(doc.FlowFieldBackImage.GetPixel(2 + u, 3 + v), crop.FlowFieldBackImage.GetPixel(u, v));
			});
		}

		[Fact]
		public void WithoutNewDocumentOrRecalculationTheDocumentItselfIsCutDown()
		{
			MainFormRun.Ui(form =>
			{
				FlowFieldForm doc = OpenVortex(form);
				MainFormRun.Field<RadioButton>(MainFormRun.Field<BackgroundOptions>(form, "backgroundOptions"), "rbUseTransferFunction").Checked = true;
				Bitmap before = new Bitmap(doc.Image);
				// Per the test's name, these two clicks turn off cropping into a new document and
				// recalculating.
				MainFormRun.Field<MenuItem>(form, "newDocumentItem").PerformClick();
				MainFormRun.Field<MenuItem>(form, "recalculateItem").PerformClick();

				// At zoom 1, dragging from (10, 4) to (14, 5) selects 5 x 2 pixels. Crop is called
				// with no mouse up.
				Mouse(doc, "OnMouseDown", 10, 4);
				Mouse(doc, "OnMouseMove", 14, 5);
				doc.Crop();

				Assert.Single(MainFormRun.Field<DockPanel>(form, "dockManager").DocumentsToArray());
				Assert.Equal(new Rectangle(10, 4, 5, 2), doc.CalculateArea);
				Assert.Equal("5 x 2", Panel(form, "sizePanel"));
				// The cut image is the old one shifted by the selection's corner.
				for (int u = 0; u < 5; u++)
					for (int v = 0; v < 2; v++)
						Assert.Equal(before.GetPixel(10 + u, 4 + v), doc.Image.GetPixel(u, v));
			});
		}

		[Fact]
		public void CheckingRecalculateAgainRecalculatesTheLayers()
		{
			MainFormRun.Ui(form =>
			{
				FlowFieldForm doc = OpenVortex(form);
				MenuItem recalculate = MainFormRun.Field<MenuItem>(form, "recalculateItem");
				// The first click unchecks recalculation, so the background change below is not
				// drawn until the second click checks it again.
				recalculate.PerformClick();
				MainFormRun.Field<RadioButton>(MainFormRun.Field<BackgroundOptions>(form, "backgroundOptions"), "rbUseTransferFunction").Checked = true;

				recalculate.PerformClick();

				Assert.True(recalculate.Checked);
				Assert.True(doc.BackgroundItem);
				// the velocity through the LUT: blue at (9, 7), 0.5 from the centre, the slowest
				Assert.Equal(Color.Blue.ToArgb(), doc.Image.GetPixel(9, 7).ToArgb());
			});
		}

		[Fact]
		public void ASeedClickAddsThePointAndTracesItsStreamline()
		{
			MainFormRun.Ui(form =>
			{
				FlowFieldForm doc = OpenVortex(form);
				FlowFieldOptions options = MainFormRun.Field<FlowFieldOptions>(form, "flowFieldOptions");
				MainFormRun.Field<RadioButton>(options, "rbSeedList").Checked = true;
				MainFormRun.Field<RadioButton>(options, "rbRK4").Checked = true;
				options.UseStreamLines = true;
				// The streamline layer is transparent where nothing was drawn, so any pixel with
				// alpha is part of a line.
				Func<Point[]> drawn = () => Enumerable.Range(0, 19 * 14).Select(i => new Point(i % 19, i / 19)).Where(p => doc.FlowFieldImage.GetPixel(p.X, p.Y).A > 0).ToArray();
				Assert.Empty(drawn());

				// With seed list seeding on, a press adds a seed at the image pixel and traces
				// from it at once.
				Mouse(doc, "OnMouseDown", 14, 7);

				Assert.Equal(new Point(14, 7), doc.SeedingPoints.GetLastSeedingPoint());
				Assert.True(doc.FlowFieldItem);
				// the streamline circles the centre (9.5, 7) at the seed's distance
				Point[] line = drawn();
				Assert.True(line.Length > 15);
				// Pixel centres sit half a pixel in. The seed is 4.5 from the centre, and each
				// point must stay 3 to 6 away.
				Assert.All(line, p => Assert.InRange(Math.Sqrt((p.X + 0.5 - 9.5) * (p.X + 0.5 - 9.5) + (p.Y + 0.5 - 7) * (p.Y + 0.5 - 7)), 3, 6));
			});
		}

		[Fact]
		public void TheDocumentsLayerSwitchGoesToTheOptionsWindow()
		{
			MainFormRun.Ui(form =>
			{
				FlowFieldForm doc = OpenVortex(form);
				BackgroundOptions options = MainFormRun.Field<BackgroundOptions>(form, "backgroundOptions");
				Assert.True(doc.BackgroundItem);

				// The document's own menu item also unchecks the background in the options window.
				MainFormRun.Field<MenuItem>(doc, "backgroundMenuItem").PerformClick();

				Assert.False(doc.BackgroundItem);
				Assert.False(options.UseBackground);
				Assert.Equal(Color.White.ToArgb(), doc.Image.GetPixel(3, 3).ToArgb());
			});
		}

		[Fact]
		public void SaveRenderedWritesAJpegOfTheDocumentsSize()
		{
			MainFormRun.Ui(form =>
			{
				FlowFieldForm doc = OpenVortex(form);
				// A fresh name keeps runs from reading an older file.
				string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Guid.NewGuid().ToString("N") + ".jpg");

				doc.SaveRendered(file);

				using (Image saved = Image.FromFile(file))
				{
					Assert.Equal(ImageFormat.Jpeg.Guid, saved.RawFormat.Guid);
					// The saved image has the document's size: 19 x 14 for 20 x 15 grid points.
					Assert.Equal(new Size(19, 14), saved.Size);
					// the black constant background
					Assert.True(((Bitmap)saved).GetPixel(9, 7).GetBrightness() < 0.1);
				}
			});
		}
	}
}
