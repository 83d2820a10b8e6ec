using System;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using System.Text;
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
			return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
		}

		// raises a control's event the way WinForms does, through its protected On... method
		internal static void Raise(object control, string method, EventArgs e)
		{
			control.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { e.GetType() }, null)
				.Invoke(control, new object[] { e });
		}

		// 3x3 vortex: v = (-y, x), pressure 5 + r^2 (5..7), vorticity 2 + x (1..3)
		static string WriteVortex()
		{
			string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "form1-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			using (BinaryWriter gri = new BinaryWriter(File.Create(Path.Combine(dir, "vortex.gri"))))
			using (BinaryWriter dat = new BinaryWriter(File.Create(Path.Combine(dir, "vortex.00000.dat"))))
			{
				gri.Write(Encoding.ASCII.GetBytes("SN4DB 3 3 1 2 1 0.1".PadRight(40)));
				for (int y = -1; y <= 1; y++)
					for (int x = -1; x <= 1; x++)
					{
						foreach (float f in new float[] { x + 1, y + 1, 0 }) gri.Write(f);
						foreach (float f in new float[] { -y, x, 0, 5 + x * x + y * y, 2 + x }) dat.Write(f);
					}
			}
			return Path.Combine(dir, "vortex.gri");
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
		}

		[Fact]
		public void LoadShowsNameAndScalarRangesInTheColourCombos()
		{
			Form1 form = new Form1();
			OpenFileDialog dialog = Field<OpenFileDialog>(form, "openFileDia_Load");
			string gri = WriteVortex();
			dialog.FileName = gri;

			Raise(dialog, "OnFileOk", new CancelEventArgs());

			Assert.NotNull(Field<Dataset>(form, "m_Dataset"));
			Assert.True(Field<Button>(form, "but_RenderForeGround").Enabled);
			Assert.Equal("vortex.gri", Field<Label>(form, "lab_DatasetName").Text);
			foreach (string combo in new[] { "cob_ForegroundColor", "cob_BackgroundColor" })
			{
				ComboBox.ObjectCollection items = Field<ComboBox>(form, combo).Items;
				Assert.Equal("constant", items[0]);
				Assert.Equal("pressure  5 to 7", items[1]);
				Assert.Equal("vorticity  1 to 3", items[2]);
				Assert.StartsWith("speed  0 to 1.41", (string)items[3]);
			}
			Directory.Delete(Path.GetDirectoryName(gri), true);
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
			Assert.Equal("100", texX.Text);
			Assert.Equal(100, trbX.Value);

			texY.Text = "-4";
			Raise(texY, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Assert.Equal("1", texY.Text);
			Assert.Equal(1, trbY.Value);

			texX.Text = "lots";
			Raise(texX, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Assert.Equal("30", texX.Text);
			Assert.Equal(30, trbX.Value);

			// other keys leave the text as typed
			texY.Text = "77";
			Raise(texY, "OnKeyDown", new KeyEventArgs(Keys.D7));
			Assert.Equal("77", texY.Text);
			Assert.Equal(1, trbY.Value);
		}
	}
}
