/*
 * Tests the Data loader and its grid lookups against a generated vortex dataset, then drives the
 * main form to see how a loaded dataset reaches the document dock, the status bar and the data
 * options window. Read is the shared entry point: it reads the geometry file into a new Data and
 * asserts success, so the tests after it start from a loaded dataset. Judging by the asserted
 * ranges, Vortex.Write takes the grid size, the file count and an optional grid origin. UI tests
 * run inside MainFormRun.Ui and reach private controls by field name, so renaming such a field in
 * the form breaks them.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Axiom.MathLib;
using WeifenLuo.WinFormsUI.Docking;
using flowvis;
using Xunit;

namespace MainForm.Tests
{
	public class DataTests
	{
		static Data Read(string gri)
		{
			Data data = new Data();
			// The read must succeed here, so a bad dataset fails at this assert and not at a
			// later, less telling one.
			Assert.True(data.Read(gri, new ProgressBar()));
			return data;
		}

		[Fact]
		public void ReadsTheDatasetItsFilesAndTheirRanges()
		{
			// the grid lies at x 5..24, y -2..12
			Data data = Read(Vortex.Write(20, 15, 2, 5, -2));

			Assert.True(data.DatasetLoaded);
			Assert.Equal("vortex.gri", data.GeometryFile);
			Assert.Equal("vortex", data.DatasetName);
			// NF is the number of scalars per point (two here: pressure and vorticity) and NT the
			// number of files, one per time step; zDim is 1 for the flat grid.
			Assert.Equal(new[] { 20, 15, 1, 2, 2 }, new[] { data.xDim, data.yDim, data.zDim, data.NF, data.NT });
			Assert.Equal(0.1f, data.DT);
			Assert.Equal(new[] { "vortex.00000.dat", "vortex.00001.dat" }, data.FileArray.Cast<string>());
			Assert.Equal(2, data.AdditionalFiles);
			// Maximum x is the origin plus one step per column after the first: 5 + 19 = 24. Y
			// runs -2 + 14 = 12, so width is 19 and height is 14.
			Assert.Equal(new[] { 5f, 24f, 19f, -2f, 12f, 14f }, new[] { data.MinimumXPosition, data.MaximumXPosition, data.RangeWidth, data.MinimumYPosition, data.MaximumYPosition, data.RangeHeight });
			// lengths from the centre's 0.5 to the corner's sqrt(9.5^2 + 7^2); pressure 10 - 0.01 r^2
			Assert.Equal(0.5f, data.MinimumVectorsLength[1], 4);
			// The corner grid point (0, 0) lies (9.5, 7) from the centre, so its length is
			// sqrt(90.25 + 49).
			Assert.Equal((float)Math.Sqrt(139.25), data.MaximumVectorsLength[1], 4);
			Assert.Equal(10 - 1.3925f, data.MinimumScalarValue[0], 4);
			// Pressure peaks at 10 - 0.01 * 0.25 = 9.9975 next to the centre and is lowest at the
			// corner, 8.6075, so the range is 1.39.
			Assert.Equal(1.39f, data.RangeScalarValue[0], 4);
			// file f's scalar i at NF * f + i: vorticity 2 + t + i/4
			Assert.Equal(new[] { 2f, 6.75f, 3f, 7.75f }, new[] { data.MinimumScalarValue[1], data.MaximumScalarValue[1], data.MinimumScalarValue[3], data.MaximumScalarValue[3] });
		}

		[Fact]
		public void MapsBetweenGridWorldAndPictureAndFindsTheData()
		{
			Data data = Read(Vortex.Write(20, 15, 2, 5, -2));

			// The grid origin (5, -2) is added to the grid indices: (3, 4) gives (8, 2).
			Vector3 world = data.CalcToWorld(new Point(3, 4));
			Assert.Equal(new[] { 8f, 2f }, new[] { world.x, world.y });
			// in a 190 x 140 picture of the whole grid, one grid step is 10 pixels
			Assert.Equal(new Point(30, 40), data.WorldToCalc(world, 190, 140, data.CalcToWorld(new Point(0, 0)), data.CalcToWorld(new Point(19, 14))));

			// grid point (3, 4) is (-6.5, -3) from the centre: v = (3, -6.5), pressure 10 - 0.01 * 51.25, vorticity 2.75 + t
			DataItem item = data.GetDataItemFromWorldPos(world);
			Assert.True(item.HasVector && item.HasLength && item.HasAngle);
			// The vortex's velocity turns the offset (-6.5, -3) a quarter turn: (3, -6.5).
			Assert.Equal(new[] { 3f, -6.5f }, new[] { item.PositionVector[0].x, item.PositionVector[0].y });
			Assert.Equal((float)Math.Sqrt(51.25), item.PositionVectorLength[1], 4);
			Assert.Equal(Math.Atan2(-6.5, 3), item.PositionVectorAngle[0], 4);
			// ScalarField holds NF values per file in file order: pressure and vorticity of file
			// 0, then of file 1. Rounding to four places absorbs float error.
			Assert.Equal(new[] { 10 - 0.5125f, 2.75f, 10 - 0.5125f, 3.75f }, item.ScalarField.Select(f => (float)Math.Round(f, 4)));

			// half way to the next grid point in x the vector lies between both
			DataItem between = data.GetDataItemFromWorldPos(new Vector3(8.5f, 2, 0));
			// At x 8.5 the offset from the centre is -6 in x, so the interpolated vector is (3,
			// -6).
			Assert.Equal(new[] { 3f, -6f }, new[] { between.PositionVector[0].x, between.PositionVector[0].y });

			// Just left of the minimum x of 5 and, below, just above the maximum y of 12, no item
			// is found.
			Assert.Null(data.GetDataItemFromWorldPos(new Vector3(4.9f, 2, 0)));
			Assert.Null(data.GetDataItemFromWorldPos(new Vector3(8, 12.1f, 0)));
		}

		[Fact]
		public void AFileThatCantBeReadGivesFalseAndTheStatusBarSaysSo()
		{
			string gri = Vortex.Write(4, 3, 2);
			// The second time step's file loses its last four bytes, so it is too short for the
			// grid.
			using (FileStream f = File.OpenWrite(Path.ChangeExtension(gri, null) + ".00001.dat"))
				f.SetLength(f.Length - 4);
			Assert.False(new Data().Read(gri, new ProgressBar()));

			string lower = Vortex.Write(4, 3, 1);
			byte[] bytes = File.ReadAllBytes(lower);
			// Overwriting the first byte of a one-file dataset's geometry file must also make Read
			// fail.
			bytes[0] = (byte)'s';
			File.WriteAllBytes(lower, bytes);
			Assert.False(new Data().Read(lower, new ProgressBar()));

			// Through the form, the failed read only shows a message and opens no document.
			MainFormRun.Ui(form =>
			{
				MainFormRun.Open(form, gri);
				Assert.Equal("can't open file please try another one!", MainFormRun.Field<StatusBarPanel>(form, "statusBarPanel").Text);
				Assert.Empty(MainFormRun.Field<DockPanel>(form, "dockManager").DocumentsToArray());
			});
		}

		[Fact]
		public void DeletingAFileRenumbersTheRest()
		{
			Data data = Read(Vortex.Write(4, 3, 3));

			// Removing the first of three files shifts the others down by one.
			data.DeleteAdditionalFile(0, new ProgressBar());

			Assert.Equal(new[] { "vortex.00001.dat", "vortex.00002.dat" }, data.FileArray.Cast<string>());
			Assert.Equal(0, data.getFileID("vortex.00001.dat"));
			// A deleted file's name is no longer found and gives -1.
			Assert.Equal(-1, data.getFileID("vortex.00000.dat"));
			// the statistics and the data move along: vorticity 2 + t + i/4
			Assert.Equal(new[] { 3f, 4f }, new[] { data.MinimumScalarValue[1], data.MinimumScalarValue[3] });
			// World (1, 1) lies in column 1, where vorticity is 2.25 plus the time index; the
			// remaining files 1 and 2 give 3.25 and 4.25.
			Assert.Equal(new[] { 3.25f, 4.25f }, data.GetDataItemFromWorldPos(new Vector3(1, 1, 0)).ScalarField.Where((v, i) => i % 2 == 1));
		}

		[Fact]
		public void OpenDatasetShowsTheFirstFileAsADocument()
		{
			MainFormRun.Ui(form =>
			{
				MainFormRun.Open(form, Vortex.Write(20, 15, 2));
				DockPanel dock = MainFormRun.Field<DockPanel>(form, "dockManager");
				// The document's title joins the dataset name and the shown file's name.
				Assert.Equal(new[] { "vortex - vortex.00000.dat" }, dock.DocumentsToArray().Select(d => ((Form)d).Text));
				Assert.Equal("opened file: vortex.gri", MainFormRun.Field<StatusBarPanel>(form, "statusBarPanel").Text);
				Assert.Equal("vortex.gri", MainFormRun.Field<StatusBarPanel>(form, "geometryPanel").Text);
				// The flowfield panel shows the number of data files.
				Assert.Equal("2", MainFormRun.Field<StatusBarPanel>(form, "flowfieldPanel").Text);
			});
		}

		[Fact]
		public void DataOptionsListTheDatasetAndTheStatisticsOfTheCheckedFiles()
		{
			MainFormRun.Ui(form =>
			{
				MainFormRun.Open(form, Vortex.Write(20, 15, 2));
				DataOptions options = MainFormRun.Field<DataOptions>(form, "dataOptions");
				CheckedListBox files = MainFormRun.Field<CheckedListBox>(options, "dataListBox");
				ListBox statistics = MainFormRun.Field<ListBox>(options, "additionalListBox");

				Assert.Contains("Dimensions (x, y, z): (20, 15, 1)", MainFormRun.Field<ListBox>(options, "datasetListBox").Items.Cast<string>());
				Assert.Equal(new[] { "vortex.00000.dat", "vortex.00001.dat" }, files.Items.Cast<string>());
				// Statistics stay empty until a checked file is selected.
				Assert.Empty(statistics.Items);

				files.SetItemChecked(1, true);
				files.SelectedIndex = 1;
				string[] lines = statistics.Items.Cast<string>().ToArray();
				Assert.Equal("file: vortex.00001.dat nr: 1", lines[0]);
				// vorticity 2 + t + i/4 is 3 to 7.75 in the second file
				Assert.Contains("Minimum Scalar1: 3", lines);
				// 7.75 - 3 gives the range of 4.75.
				Assert.Contains("Range Scalar1: 4.75", lines);
			});
		}

		[Fact]
		public void DataOptionsShowHideAndDeleteTheCheckedFilesDocument()
		{
			MainFormRun.Ui(form =>
			{
				// With show all on, opening the dataset docks one document per file, not only the
				// first.
				MainFormRun.Field<MenuItem>(form, "showAllItem").PerformClick();
				MainFormRun.Open(form, Vortex.Write(20, 15, 3));
				DockPanel dock = MainFormRun.Field<DockPanel>(form, "dockManager");
				DataOptions options = MainFormRun.Field<DataOptions>(form, "dataOptions");
				CheckedListBox files = MainFormRun.Field<CheckedListBox>(options, "dataListBox");
				// Names are sorted because only the set of documents is checked, not their order
				// in the dock.
				Func<string[]> shown = () => dock.DocumentsToArray().Select(d => ((FlowFieldForm)d).FileName).OrderBy(n => n).ToArray();
				Action<string, int> press = (button, file) =>
				{
					files.SetItemChecked(file, true);
					MainFormRun.Field<Button>(options, button).PerformClick();
					// The message pump lets the dock apply the button's changes before the next
					// assert.
					Application.DoEvents();
				};
				Assert.Equal(new[] { "vortex.00000.dat", "vortex.00001.dat", "vortex.00002.dat" }, shown());
				// the last one opened is the active document, which the calculations work on
				Assert.Equal("vortex.00002.dat", ((FlowFieldForm)dock.ActiveDocument).FileName);

				press("hideButton", 1);
				Assert.Equal(new[] { "vortex.00000.dat", "vortex.00002.dat" }, shown());
				// a hidden document is still among the dock's contents
				Assert.Equal(3, dock.Contents.OfType<FlowFieldForm>().Count());

				press("showButton", 1);
				Assert.Equal(new[] { "vortex.00000.dat", "vortex.00001.dat", "vortex.00002.dat" }, shown());

				press("DeleteButton", 0);
				Assert.Equal(new[] { "vortex.00001.dat", "vortex.00002.dat" }, shown());
				Assert.Equal(new[] { "vortex.00001.dat", "vortex.00002.dat" }, files.Items.Cast<string>());
				// After the deletion, the remaining documents' file numbers follow the new list
				// positions.
				Assert.Equal(new[] { 0, 1 }, dock.DocumentsToArray().Cast<FlowFieldForm>().OrderBy(d => d.FileName).Select(d => d.AdditionalFileNumber));
			});
		}
	}
}
