/*
 * Checks Form1 from outside by reading its private fields through reflection and raising its
 * protected On... handlers directly. The tests cover the empty start state with disabled rendering
 * controls and the legend for a chosen scalar. They also cover loading through the open-file
 * dialog's FileOk, a failed load that leaves the earlier dataset in place, and the clamping of the
 * arrow-count text boxes. The "GLUT" collection keeps these tests from running at the same time as
 * the GLUT window tests.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FlowVis;
using Xunit;

namespace FlowVis.Tests
{
	[Collection("GLUT")]
	public class Form1Tests
	{
		internal static T Field<T>(object o, string name)
		{
			// Looks only at fields declared on the runtime type, because private fields of base
			// classes are not returned this way. A wrong name makes GetValue be called on null,
			// which throws NullReferenceException.
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		// raises a control's event the way WinForms does, through its protected On... method
		internal static void Raise(object control, string method, EventArgs e)
		{
			// The handler overload is chosen by the exact runtime type of e, so e must be the
			// handler's own argument type, for example CancelEventArgs for OnFileOk.
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
				.Invoke(control, new object[] { e });
		}

		[Fact]
		public void NewForm1HasNoDatasetAndDisabledRenderingControls()
		{
			Form1 form = new Form1();

			Assert.Null(Field<Dataset>(form, "m_Dataset"));
			Assert.False(Field<GroupBox>(form, "grb_RenderingMode").Enabled);
			Assert.False(Field<Button>(form, "but_RenderForeGround").Enabled);
			Assert.False(Field<Button>(form, "but_RenderBackGround").Enabled);
			Assert.False(Field<GroupBox>(form, "grb_Zoom").Enabled);
			Assert.Equal("No Data loaded", Field<Label>(form, "lab_DatasetName").Text);

			// the legend of a picked scalar shows its name without a range
			Field<ComboBox>(form, "cob_ForegroundColor").SelectedIndex = 1;
			Field<MenuItem>(form, "mei_Legend").PerformClick();
			// Single also asserts that exactly one legend window is open.
			LegendWin legend = Application.OpenForms.OfType<LegendWin>().Single();
			Assert.Equal("PRESSURE", Field<Label>(legend, "lab_ForegroundLegend").Text);
			// The chosen scalar has no range yet because no dataset is loaded.
			Assert.Equal("", Field<Label>(legend, "lab_ForegroundMaxValue").Text);
			legend.Close();
		}

		[Fact]
		public void LoadShowsNameAndScalarRangesAndAFailedLoadKeepsTheEarlierDataset()
		{
			Form1 form = new Form1();
			OpenFileDialog dialog = Field<OpenFileDialog>(form, "openFileDia_Load");
			// the failed load's message box is closed as a user would
			Timer close = new Timer { Interval = 100 };
			// A WinForms timer ticks on the UI thread even while a modal message box runs its own
			// loop, so the box can be closed and the load can return.
			close.Tick += (s, e) => { foreach (Form f in Application.OpenForms.Cast<Form>().ToArray()) if (f != form) f.Close(); };
			close.Start();

			foreach (string gri in new[] { Vortex.Write(3, 3, 1), Vortex.Write(5, 4, 1) })
			{
				dialog.FileName = gri;
				Raise(dialog, "OnFileOk", new CancelEventArgs());
			}

			Assert.NotNull(Field<Dataset>(form, "m_Dataset"));
			Assert.True(Field<Button>(form, "but_RenderForeGround").Enabled);
			// Only the file name is shown, not the directory that Vortex.Write created.
			Assert.Equal("vortex.gri", Field<Label>(form, "lab_DatasetName").Text);
			// the second dataset's ranges only: x -2..2, y -1.5..1.5, vorticity 2 + i/4
			foreach (string combo in new[] { "cob_ForegroundColor", "cob_BackgroundColor" })
			{
				ComboBox.ObjectCollection items = Field<ComboBox>(form, combo).Items;
				Assert.Equal("constant", items[0]);
				// On the 5 by 4 grid, r² runs from 0.25 to 2² + 1.5² = 6.25. Pressure is therefore
				// 10 − 0.0625 = 9.9375 up to 10 − 0.0025 = 9.9975, and speed is 0.5 up to √6.25 =
				// 2.5.
				Assert.Equal("pressure  9.9375 to 9.9975", items[1]);
				Assert.Equal("vorticity  2 to 3", items[2]);
				Assert.Equal("speed  0.5 to 2.5", items[3]);
			}

			Dataset loaded = Field<Dataset>(form, "m_Dataset");
			// The lower-case tag makes this load fail. Assert.Same below proves that the very same
			// Dataset instance stays loaded.
			dialog.FileName = Vortex.Write(3, 3, 1, tag: "sn4db");
			Raise(dialog, "OnFileOk", new CancelEventArgs());
			close.Stop();

			Assert.Same(loaded, Field<Dataset>(form, "m_Dataset"));
			Assert.True(Field<Button>(form, "but_RenderForeGround").Enabled);
			Assert.True(Field<Button>(form, "but_RenderBackGround").Enabled);
			Assert.Equal("vortex.gri", Field<Label>(form, "lab_DatasetName").Text);
		}

		[Fact]
		public void EnterInArrowCountBoxClampsTo1To100AndFallsBackTo30()
		{
			Form1 form = new Form1();
			TextBox texX = Field<TextBox>(form, "tex_ArrowCountX");
			TextBox texY = Field<TextBox>(form, "tex_ArrowCountY");
			TrackBar trbX = Field<TrackBar>(form, "trb_ArrowCountX");
			TrackBar trbY = Field<TrackBar>(form, "trb_ArrowCountY");

			texX.Text = "250";
			Raise(texX, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			// 250 is clamped to 100, and the track bar follows the text.
			Assert.Equal("100", texX.Text);
			Assert.Equal(100, trbX.Value);

			texY.Text = "-4";
			Raise(texY, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Assert.Equal("1", texY.Text);
			Assert.Equal(1, trbY.Value);

			texX.Text = "lots";
			Raise(texX, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			// Text that is not a number falls back to 30.
			Assert.Equal("30", texX.Text);
			Assert.Equal(30, trbX.Value);

			// other keys leave the text as typed
			texY.Text = "77";
			Raise(texY, "OnKeyDown", new KeyEventArgs(Keys.D7));
			Assert.Equal("77", texY.Text);
			// The track bar keeps the 1 from the earlier Enter, because only Enter applies the
			// text.
			Assert.Equal(1, trbY.Value);
		}
	}
}
