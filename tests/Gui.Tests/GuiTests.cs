/*
 * Drives the Direct3D Flowvis.Gui end to end on a single UI thread that is shared by every test.
 * Each test builds a Gui on that thread, loads a vortex grid and data file through the load
 * worker, and waits for the renderer's streamline worker to finish. It then inspects private
 * fields, effect parameters, locked vertex buffers and texture bytes through reflection. Runs are
 * compared through a short signature of all line vertices. Tests run one after another because
 * they share the static host form.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Flowvis;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Gui.Tests
{
	public class GuiTests
	{
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		/// <summary>
		/// GetField on a derived type does not return private fields of its base classes, so the
		/// search walks up the hierarchy. It throws MissingFieldException if no type declares the
		/// name.
		/// </summary>
		static object F(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, All);
				if (f != null) return f.GetValue(o);
			}
			throw new MissingFieldException(name);
		}

		static T C<T>(Flowvis.Gui g, string name) { return (T)F(g, name); }

		static void Raise(Control c, string method, EventArgs e)
		{
			// The overload is matched on e's exact runtime type, as in Form1Tests.Raise, but
			// public methods are searched too.
			c.GetType().GetMethod(method, All, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });
		}

		/// <summary>
		/// y is always 5, with a single click and an optional wheel delta.
		/// </summary>
		static MouseEventArgs Mouse(MouseButtons b, int x, int delta = 0) { return new MouseEventArgs(b, 1, x, 5, delta); }

		static void Pump(Func<bool> done)
		{
			DateTime end = DateTime.Now.AddSeconds(30);
			// The condition is tested before each round, so nothing is pumped when it already
			// holds. DoEvents runs queued messages and worker completions on the calling UI
			// thread.
			while (!done())
			{
				// Stops the test after 30 seconds instead of letting it hang.
				if (DateTime.Now > end) throw new TimeoutException();
				Application.DoEvents();
				Thread.Sleep(2);
			}
		}

		/// <summary>
		/// Created once and kept for the whole process; its handle is the target of every
		/// BeginInvoke.
		/// </summary>
		static Form s_host;

		// All tests run in the message loop of one UI thread (WinForms under Mono posts to the first one), as in Main.
		static void Ui(Action<Flowvis.Gui> test)
		{
			lock (typeof(GuiTests))
				if (s_host == null)
				{
					ManualResetEvent ready = new ManualResetEvent(false);
					Thread t = new Thread(() =>
					{
						s_host = new Form();
						// Reading Handle forces the window handle into existence, so BeginInvoke
						// works before Application.Run starts. Only then is ready set.
						s_host.Handle.ToString();
						ready.Set();
						Application.Run();
					});
					// A background thread does not keep the test process alive after the run.
					t.IsBackground = true;
					t.SetApartmentState(ApartmentState.STA);
					t.Start();
					ready.WaitOne();
				}
			Exception error = null;
			// The test runs on the UI thread. Any exception is caught there, and the Gui is closed
			// and disposed whether the test fails or not.
			IAsyncResult run = s_host.BeginInvoke(new Action(() =>
			{
				Flowvis.Gui g = new Flowvis.Gui();
				try
				{
					g.Show();
					Application.DoEvents();
					test(g);
				}
				catch (Exception e) { error = e; }
				finally { g.Close(); g.Dispose(); }
			}));
			Assert.True(run.AsyncWaitHandle.WaitOne(60000), "hangs");
			// The exception is rethrown on the test thread wrapped with its ToString, so the
			// original stack trace is kept in the message.
			if (error != null) throw new Exception(error.ToString());
		}

		// The shared vortex (tests/Shared/Vortex.cs), one time step, points j*dy apart in y: the grid and the
		// data file. A broken data file loses its second half.
		static string[] Write(int nx, int ny, float dy = 1, bool broken = false)
		{
			string gri = Vortex.Write(nx, ny, 1, dy: dy), dat = Path.ChangeExtension(gri, ".00000.dat");
			if (broken)
				using (FileStream f = File.OpenWrite(dat)) f.SetLength(f.Length / 2);
			return new[] { gri, dat };
		}

		static void Load(Flowvis.Gui g, string[] files)
		{
			BackgroundWorker bw = C<BackgroundWorker>(g, "backgroundWorkerLoad");
			// The worker takes the grid path and the data path together as one array.
			bw.RunWorkerAsync(files);
			Pump(() =>
			{
				// a broken file shows its error in a message box: close it like a user
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
					if (f != g && f.IsHandleCreated) f.BeginInvoke(new Action(f.Close));
				return !bw.IsBusy;
			});
			// Loading also starts the streamline worker, which must finish before a test looks at
			// the lines.
			Lines(g);
		}

		static Renderer R(Flowvis.Gui g) { return C<Renderer>(g, "renderer"); }

		// Waits for the streamline worker and returns the vertices of every line.
		static CustomVertex.PositionColored[][] Lines(Flowvis.Gui g)
		{
			// The field name is used as it stands in Renderer.
			BackgroundWorker bw = (BackgroundWorker)F(R(g), "bwSteamlineCreator");
			Pump(() => !bw.IsBusy);
			return ((IList)F(R(g), "_streamlines")).Cast<object>().Select(s =>
				((CustomVertex.PositionColored[])((VertexBuffer)F(s, "vb")).Lock(0, LockFlags.None))).ToArray();
		}

		static string Sig(CustomVertex.PositionColored[][] lines)
		{
			// The result is the line count, the vertex count, then the sum of X + Y plus each
			// colour as a uint times 1e-9. For example, three lines of 100 vertices give
			// "3:300:…", and a colour change shifts only the small decimals.
			return lines.Length + ":" + lines.Sum(l => l.Length) + ":" + lines.Sum(l => l.Sum(v => (double)v.X + v.Y + (uint)v.Color * 1e-9));
		}

		static object Fx(Flowvis.Gui g, string name)
		{
			// The effect's parameter values are kept in a dictionary that is read under a lock on
			// itself. An absent name gives null.
			var values = (System.Collections.Generic.Dictionary<string, object>)F(R(g)._effect, "m_values");
			object v;
			lock (values) values.TryGetValue(name, out v);
			return v;
		}

		static byte[] Bytes(Texture t)
		{
			// Returns level 0 of the texture as raw bytes; the stream is disposed on return.
			using (GraphicsStream s = t.LockRectangle(0, LockFlags.None)) return s.ToArray();
		}

		[Fact]
		public void Starts_with_settings_disabled_until_a_file_is_loaded()
		{
			Ui(g =>
			{
				Assert.True(C<Button>(g, "buttonOpen").Enabled);
				Assert.False(C<Panel>(g, "panelSettings").Enabled);
				foreach (string t in new[] { "transferBg", "transferArrows", "transferStreamlines" })
					Assert.False(C<Control>(g, t).Enabled);

				Load(g, Write(20, 15));

				Assert.True(C<Panel>(g, "panelSettings").Enabled);
				Assert.True(C<Control>(g, "transferStreamlines").Enabled);
				Assert.True(C<CheckBox>(g, "checkBoxArrows").Checked && C<CheckBox>(g, "checkBoxStreamlines").Checked);
				Assert.NotEmpty(Lines(g));
			});
		}

		[Fact]
		public void Rendering_while_the_worker_builds_the_lines_neither_throws_nor_stops_the_load()
		{
			Ui(g =>
			{
				// the README's dataset, rendered again and again (as a mouse move over a strip does) until the lines are built
				BackgroundWorker load = C<BackgroundWorker>(g, "backgroundWorkerLoad");
				load.RunWorkerAsync(Write(20, 15));
				Pump(() =>
				{
					// Render is called 1000 times in each pumping round while either worker is
					// still busy.
					for (int i = 0; i < 1000; i++)
						R(g).Render();
					return !load.IsBusy && !((BackgroundWorker)F(R(g), "bwSteamlineCreator")).IsBusy;
				});

				Assert.True(C<Panel>(g, "panelSettings").Enabled && C<CheckBox>(g, "checkBoxArrows").Checked);
				Assert.True(Lines(g).Length > 1);
			});
		}

		[Fact]
		public void Loading_finds_extremes_and_resamples_onto_a_grid_without_empty_cells()
		{
			Ui(g =>
			{
				// 10 x 4 points 3 apart in y on a 10 x 10 grid: rows 1, 2, 4, 5, 7, 8 are filled in between
				// (read under a locale with a decimal comma: the header's "0.1" is still a tenth)
				CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("fr-FR");
				Load(g, Write(10, 4, 3));
				// The culture is reset so later tests and threads use the default again.
				CultureInfo.DefaultThreadCurrentCulture = null;
				Loader l = C<Loader>(g, "loader");
				Assert.Equal(0.1f, l.MainData._fDuration);
				// Only four rows were given, yet the grid is 10 by 10.
				Assert.Equal(new Vector3(10, 10, 1), l.MainData.gridExpSize);
				// Rows sit 3 apart at y = −4.5, −1.5, 1.5, 4.5. The corner has r² = 40.5, which
				// gives 10 − 0.405 = 9.595, and the point (0.5, 1.5) has r² = 2.5, which gives
				// 9.975.
				Assert.Equal(10 - 0.01f * (4.5f * 4.5f + 4.5f * 4.5f), l.ExtremWerte.minPressure, 4);
				Assert.Equal(10 - 0.01f * (0.5f * 0.5f + 1.5f * 1.5f), l.ExtremWerte.maxPressure, 4);
				// With 10 columns, i reaches 9, so the vorticity maximum is 2 + 9/4 = 4.25. The
				// smallest speed is √2.5 ≈ 1.581.
				Assert.Equal(2 + 9 / 4f, l.ExtremWerte.maxVorticity, 4);
				Assert.Equal((float)Math.Sqrt(0.5 * 0.5 + 1.5 * 1.5), l.ExtremWerte.minVelocity, 4);

				// cell (2, 4) lies between the samples of rows 3 and 6 (y = -1.5 and 4.5, x = -2.5)
				Vector3 v = new Vector3(-(-1.5f + 1 / 3f * 3), -2.5f, 0);
				// For example, y = −1.5 + 1/3 × 3 = −0.5 gives the flow (0.5, −2.5), which
				// normalises to about (0.196, −0.981).
				v.Normalize();
				Assert.Equal(v.X, l.Streamvectors[2, 4].X, 4);
				Assert.Equal(v.Y, l.Streamvectors[2, 4].Y, 4);
				// Every resampled vector, filled-in cells included, has unit length.
				Assert.All(l.Streamvectors.Cast<Vector3>(), s => Assert.Equal(1f, s.Length(), 3));

				float[] f = new float[400];
				// 10 × 10 texels × 4 channels = 400 floats = 1600 bytes.
				Buffer.BlockCopy(Bytes(l.DataTexture32F), 0, f, 0, 1600);
				Assert.All(f, x => Assert.False(float.IsNaN(x)));
				// Channels 1 and 2 are normalised into the range 0 to 1.
				Assert.All(f.Where((x, i) => i % 4 == 1 || i % 4 == 2), x => Assert.InRange(x, 0f, 1f));
				ushort[] u = new ushort[400];
				Buffer.BlockCopy(Bytes(l.DataTexture16), 0, u, 0, 800);
				// the highest pressure is 1.0, kept as 65535
				Assert.Equal(65535, Enumerable.Range(0, 100).Max(i => u[i * 4 + 1]));
				// Texel 4 × 10 + 2 = 42, channel 1: the 16-bit value equals the float times 65535,
				// truncated by the cast.
				Assert.Equal((ushort)(f[(4 * 10 + 2) * 4 + 1] * 65535), u[(4 * 10 + 2) * 4 + 1]);
			});
		}

		[Fact]
		public void Streamlines_follow_dSep_dTest_and_the_integration_method()
		{
			Ui(g =>
			{
				Load(g, Write(20, 15));
				var lines = Lines(g);
				Assert.True(lines.Length > 1);

				TrackBar dsep = C<TrackBar>(g, "trackBarDSep");
				dsep.Value = 25;
				// Value is set, then a mouse-up is raised, as at the end of a drag.
				Raise(dsep, "OnMouseUp", Mouse(MouseButtons.Left, 0));
				var denser = Lines(g);
				Assert.True(denser.Length > lines.Length, denser.Length + " <= " + lines.Length);
				// Track bar value 25 is shown as 0.025.
				Assert.Equal("0.025", C<Label>(g, "lblDsepValue").Text);

				TrackBar dtest = C<TrackBar>(g, "trackBarDTest");
				dtest.Value = 90;
				Raise(dtest, "OnMouseUp", Mouse(MouseButtons.Left, 0));
				var shorter = Lines(g);
				Assert.True(shorter.Sum(l => l.Length) < denser.Sum(l => l.Length));

				C<ComboBox>(g, "comboBoxStreamlineIntegrationMethod").SelectedIndex = Flowvis.Gui.Euler;
				// Changing the method's selected index alone rebuilds the lines, with a different
				// signature.
				Assert.NotEqual(Sig(shorter), Sig(Lines(g)));
			});
		}

		[Fact]
		public void Tapering_texture_and_glyphs_change_the_vertex_data()
		{
			Ui(g =>
			{
				Load(g, Write(20, 15));
				var plain = Lines(g);
				// Without texture or tapering, every vertex is fully opaque.
				Assert.All(plain.SelectMany(l => l), v => Assert.Equal(255, Color.FromArgb(v.Color).A));

				// a device reset raises Created on each line's buffer: each keeps its own vertices
				string before = Sig(plain);
				foreach (object s in (IList)F(R(g), "_streamlines"))
					((EventHandler)F(F(s, "vb"), "Created"))(F(s, "vb"), EventArgs.Empty);
				Assert.Equal(before, Sig(Lines(g)));

				CheckBox tap = C<CheckBox>(g, "checkBoxTapering");
				tap.Checked = true;
				var tapered = Lines(g);
				Assert.NotEqual(Sig(plain), Sig(tapered));
				TrackBar width = C<TrackBar>(g, "trackBarTapering");
				width.Value = 50;
				Raise(width, "OnMouseUp", Mouse(MouseButtons.Left, 0));
				Assert.NotEqual(Sig(tapered), Sig(Lines(g)));
				tap.Checked = false;

				C<ComboBox>(g, "cmbTexture").SelectedIndex = (int)TextureTypeEnum.SINE;
				var sine = Lines(g);
				// The sine texture changes only the alpha values: the vertex count stays, but some
				// alpha values fall below 128.
				Assert.Equal(plain.Sum(l => l.Length), sine.Sum(l => l.Length));
				Assert.Contains(sine.SelectMany(l => l), v => Color.FromArgb(v.Color).A < 128);
				TrackBar period = C<TrackBar>(g, "tbPeriodlength");
				period.Value = 7;
				Raise(period, "OnMouseUp", Mouse(MouseButtons.Left, 0));
				Assert.NotEqual(Sig(sine), Sig(Lines(g)));
				C<ComboBox>(g, "cmbTexture").SelectedIndex = (int)TextureTypeEnum.NONE;

				C<CheckBox>(g, "chkGlyph").Checked = true;
				var glyphs = Lines(g);
				Assert.NotEqual(Sig(plain), Sig(glyphs));
				TrackBar size = C<TrackBar>(g, "tbGlyphSize");
				size.Value = 4;
				Raise(size, "OnMouseUp", Mouse(MouseButtons.Left, 0));
				Assert.NotEqual(Sig(glyphs), Sig(Lines(g)));
			});
		}

		[Fact]
		public void Layers_background_and_arrow_controls_reach_the_renderer()
		{
			Ui(g =>
			{
				Load(g, Write(20, 15));
				Assert.False(R(g).RenderBackground);
				Raise(C<CheckBox>(g, "checkBoxBg"), "OnMouseClick", Mouse(MouseButtons.Left, 10));
				Assert.True(R(g).RenderBackground && C<Panel>(g, "panelBg").Enabled);
				C<ComboBox>(g, "comboBoxBgColor").SelectedIndex = Flowvis.Gui.Vorticity;
				// The combo box index is passed straight through to the effect's backgroundType.
				Assert.Equal(Flowvis.Gui.Vorticity, Fx(g, "backgroundType"));

				Raise(C<CheckBox>(g, "checkBoxStreamlines"), "OnMouseClick", Mouse(MouseButtons.Left, 10));
				// Turning streamlines off empties the line list and disables their settings panel.
				Assert.Empty(Lines(g));
				Assert.False(C<Panel>(g, "panelStreamline").Enabled);

				TrackBar size = C<TrackBar>(g, "trackBarArrowsSize");
				size.Value = 50;
				Raise(size, "OnScroll", EventArgs.Empty);
				// Size 50 gives 0.5, divided by the grid's aspect ratio 20 / 15, which is 0.375.
				Assert.Equal(0.5f / (20f / 15f), (float)Fx(g, "arrowSize"), 4);

				// the last arrow drawn sits one step (distance/2) before 1
				Assert.Equal(0.975f, ((Vector4)Fx(g, "arrowPos")).X, 3);
				TrackBar dist = C<TrackBar>(g, "trackBarArrowsDistance");
				dist.Value = 300;
				Raise(dist, "OnScroll", EventArgs.Empty);
				Assert.Equal(0.9f, ((Vector4)Fx(g, "arrowPos")).X, 3);

				C<ComboBox>(g, "comboBoxArrowsColor").SelectedIndex = 2;
				Assert.Equal(Flowvis.Gui.Pressure, Fx(g, "arrowColorAccordingTo"));
				C<ComboBox>(g, "comboBoxArrowsSize").SelectedIndex = 3;
				Assert.Equal(Flowvis.Gui.Vorticity, Fx(g, "arrowSizeAccordingTo"));
			});
		}

		[Fact]
		public void Transfer_strip_edits_change_its_lookup_table()
		{
			Ui(g =>
			{
				Load(g, Write(20, 15));
				Control strip = (Control)F(C<Control>(g, "transferBg"), "tFuncGUI");
				Func<int, byte[]> texel = x =>
				{
					byte[] b = Bytes((Texture)Fx(g, "texTransferBg"));
					// Strip pixel x maps to one of 4096 texels of 4 bytes each, with integer
					// division. For example, on a 400-pixel strip x = 150 gives texel 1536, at
					// byte 6144.
					return b.Skip(x * 4096 / strip.Width * 4).Take(4).ToArray();
				};
				// B, G, R, A; the first stop is transparent white, the last opaque white
				Assert.InRange(texel(150)[3], 1, 254);

				// drag on empty space: a white area from 100 to 200
				Raise(strip, "OnMouseMove", Mouse(MouseButtons.None, 100));
				Raise(strip, "OnMouseDown", Mouse(MouseButtons.Left, 100));
				Raise(strip, "OnMouseMove", Mouse(MouseButtons.Left, 200));
				Raise(strip, "OnMouseUp", Mouse(MouseButtons.Left, 200));
				Assert.Equal(255, texel(150)[3]);

				// select a border, then set its opacity
				TrackBar opacity = (TrackBar)F(C<Control>(g, "transferBg"), "trackBarOpacity");
				Action<int, int> setOpacity = (x, a) =>
				{
					Raise(strip, "OnMouseMove", Mouse(MouseButtons.None, x));
					Raise(strip, "OnMouseDown", Mouse(MouseButtons.Left, x));
					opacity.Value = a;
					Raise(opacity, "OnScroll", EventArgs.Empty);
					Raise(strip, "OnMouseUp", Mouse(MouseButtons.Left, x));
				};
				// Pixel 201 picks the border left at 200. Opacity 0 pulls the alpha near it down
				// to at most 60.
				setOpacity(201, 0);
				Assert.InRange(texel(190)[3], 1, 60);

				// right click on the border at 100 removes it
				Raise(strip, "OnMouseMove", Mouse(MouseButtons.None, 99));
				Raise(strip, "OnMouseDown", Mouse(MouseButtons.Right, 99));
				Raise(strip, "OnMouseUp", Mouse(MouseButtons.Right, 99));
				// With the border at 100 gone, the area is transparent at 150.
				Assert.Equal(0, texel(150)[3]);

				// the first texel takes the first stop's colour
				setOpacity(2, 255);
				Assert.Equal(new byte[] { 255, 255, 255, 255 }, texel(0));
			});
		}

		[Fact]
		public void Loading_twice_and_a_broken_file_keep_a_usable_state()
		{
			Ui(g =>
			{
				Load(g, Write(20, 15));
				Load(g, Write(12, 12));
				Loader l = C<Loader>(g, "loader");
				Assert.Equal(new Vector3(12, 12, 1), R(g).MainData.gridExpSize);
				int lines = Lines(g).Length;
				Assert.True(lines > 1);

				// The broken file leaves the same Loader, the 12 × 12 grid, the enabled controls
				// and the same number of lines.
				Load(g, Write(20, 15, 1, true));
				Assert.Same(l, C<Loader>(g, "loader"));
				Assert.Equal(new Vector3(12, 12, 1), R(g).MainData.gridExpSize);
				Assert.True(C<Button>(g, "buttonOpen").Enabled && C<Panel>(g, "panelSettings").Enabled);
				Assert.Equal(lines, Lines(g).Length);
			});
		}

		[Fact]
		public void Mouse_pans_and_zooms_and_resizing_redraws()
		{
			Ui(g =>
			{
				Load(g, Write(20, 15));
				Panel p = g.panelRenderer;
				Raise(p, "OnMouseDown", Mouse(MouseButtons.Left, 50));
				Raise(p, "OnMouseMove", Mouse(MouseButtons.Left, 10));
				Raise(p, "OnMouseUp", Mouse(MouseButtons.Left, 10));
				// A drag from 50 to 10 is 40 pixels, and 40 × 0.4 / 100 = 0.16 is the expected
				// camera shift in x.
				Assert.Equal(40 * 0.4f / 100, ((Vector3)F(R(g), "_camViewPos")).X, 4);

				// One wheel notch is a delta of 120.
				Raise(p, "OnMouseWheel", Mouse(MouseButtons.None, 0, 120));
				Assert.True(R(g).Zoom < 0.4f);

				Matrix before = (Matrix)Fx(g, "xViewProjectionM");
				g.Width -= 300;
				// DoEvents lets the resize be handled before the matrix is read again.
				Application.DoEvents();
				Assert.NotEqual(before.M11, ((Matrix)Fx(g, "xViewProjectionM")).M11);
			});
		}

		[Fact]
		public void A_streamline_through_an_undefined_field_ends_at_the_step_cap()
		{
			Ui(g =>
			{
				Load(g, Write(20, 15));
				Renderer r = R(g);
				// The existing lines are deleted first, so the only line built here is the one
				// from the NaN field.
				r.DeleteStreamlines(true);
				for (int i = 0; i < 20; i++)
					for (int j = 0; j < 15; j++)
						r.Streamvectors[i, j] = new Vector3(float.NaN, float.NaN, 0);
				MethodInfo create = typeof(Renderer).GetMethod("CreateStreamline", All);
				// CreateStreamline runs on a pool thread from the seed (0.5, 0.5) with the two
				// other arguments null. The Wait fails the test if it has not returned within 20
				// seconds.
				Task t = Task.Run(() => create.Invoke(r, new object[] { new Vector2(0.5f, 0.5f), null, null }));
				Assert.True(t.Wait(20000), "the line never ends");
			});
		}
	}
}
