/*
 * Drives the program's main window through its real controls, checking the docked tool windows,
 * their View menu items, the colour bar's status text and File > Exit. MainFormRun reads private
 * fields and calls non-public methods by reflection, so a test can reach the menu items and panels
 * directly. Ui builds and shows a fresh form for each test and hands it to the test body. Open
 * presses the Open Dataset item and fills the file dialog from a timer. Tests run one at a time,
 * so no two forms exist together.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using flowvis;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MainForm.Tests
{
	internal static class MainFormRun
	{
		/// <summary>
		/// Instance only: static fields and methods are not found by these helpers.
		/// </summary>
		const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

		public static T Field<T>(object o, string name)
		{
			// Looks only at the object's runtime type, so a private field declared in a base class
			// is not found.
			return (T)o.GetType().GetField(name, All).GetValue(o);
		}

		public static object Call(object o, string method, params object[] args)
		{
			// Walks up from the runtime type, one level at a time, so protected members declared
			// on a base such as Control, like OnMouseMove, are reached.
			for (Type t = o.GetType(); ; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, All | BindingFlags.DeclaredOnly);
				if (m != null)
					return m.Invoke(o, args);
			}
		}

		// Each test runs the form on its own UI thread, as the program's main thread does.
		public static void Ui(Action<flowvis.MainForm> test)
		{
			Exception error = null;
			// Windows Forms needs a single-threaded apartment thread with its own message loop for
			// the form and its dialogs.
			Thread t = new Thread(() =>
			{
				flowvis.MainForm form = new flowvis.MainForm();
				try
				{
					form.Show();
					// Lets pending show and layout messages run, so docking is settled before the
					// test checks it.
					Application.DoEvents();
					test(form);
				}
				catch (Exception e) { error = e; }
				finally { form.Close(); form.Dispose(); }
			});
			t.SetApartmentState(ApartmentState.STA);
			t.Start();
			t.Join();
			// The exception is rethrown on the test thread as text, which keeps the UI thread's
			// stack trace in the failure message.
			if (error != null) throw new Exception(error.ToString());
		}

		// File > Open Dataset: the file name is typed into Mono's dialog and Open is pressed.
		public static void Open(flowvis.MainForm form, string gri)
		{
			System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
			timer.Interval = 50;
			// PerformClick below blocks inside the dialog's modal loop, and this timer fires
			// within that loop every 50 ms until the dialog appears.
			timer.Tick += delegate
			{
				Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Modal);
				if (dialog == null)
					return;
				// Stopped first, so the name is typed and Open pressed only once.
				timer.Stop();
				// Takes the combo box named fileNameComboBox, or else a drop-down combo box placed
				// directly on the dialog.
				Controls(dialog).OfType<ComboBox>().First(c => c.Name == "fileNameComboBox" || c.Parent == dialog && c.DropDownStyle == ComboBoxStyle.DropDown).Text = gri;
				Controls(dialog).OfType<Button>().First(b => b.Text == "Open").PerformClick();
			};
			timer.Start();
			// the dialog opens in the data's folder, not in the last folder a run left in Mono's settings
			Field<OpenFileDialog>(form, "openFileDialog1").InitialDirectory = Path.GetDirectoryName(gri);
			Field<MenuItem>(form, "openDatasetItem").PerformClick();
			// Reached only after the dialog has closed.
			timer.Dispose();
			Application.DoEvents();
		}

		/// <summary>
		/// Yields every descendant depth-first, each parent before its children.
		/// </summary>
		static System.Collections.Generic.IEnumerable<Control> Controls(Control c)
		{
			foreach (Control child in c.Controls)
			{
				yield return child;
				foreach (Control grandChild in Controls(child))
					yield return grandChild;
			}
		}
	}

	public class StartTests
	{
		[Fact]
		public void StartsWithFiveWindowsDockedAndTheirMenuItemsChecked()
		{
			MainFormRun.Ui(form =>
			{
				DockPanel dock = MainFormRun.Field<DockPanel>(form, "dockManager");

				Assert.Equal(DockState.DockRight, MainFormRun.Field<TransferFunction>(form, "transferFunction").DockState);
				foreach (string left in new[] { "dataOptions", "backgroundOptions", "flowFieldOptions", "arrowPlotOptions" })
					Assert.Equal(DockState.DockLeft, MainFormRun.Field<DockContent>(form, left).DockState);
				// Data Options is shown last, so it is the one in front.
				Assert.Same(MainFormRun.Field<DockContent>(form, "dataOptions"), MainFormRun.Field<DockContent>(form, "dataOptions").Pane.ActiveContent);
				Assert.True(MainFormRun.Field<MenuItem>(form, "dataOptionsItem").Checked);
				Assert.True(MainFormRun.Field<MenuItem>(form, "transferFunctionItem").Checked);
				foreach (string item in new[] { "backgroundOptionsItem", "flowFieldOptionsItem", "arrowPlotOptionsItem" })
					Assert.False(MainFormRun.Field<MenuItem>(form, item).Checked);
			});
		}

		[Fact]
		public void ClosingAWindowUnchecksItsViewItemAndTheItemShowsItAgain()
		{
			MainFormRun.Ui(form =>
			{
				foreach (string[] window in new[] { new[] { "dataOptions", "dataOptionsItem" }, new[] { "transferFunction", "transferFunctionItem" } })
				{
					DockContent content = MainFormRun.Field<DockContent>(form, window[0]);
					MenuItem item = MainFormRun.Field<MenuItem>(form, window[1]);

					// The window is hidden rather than removed, so the same content and menu item
					// can show it again.
					content.Pane.CloseActiveContent();
					Assert.Equal(DockState.Hidden, content.DockState);
					Assert.False(item.Checked);

					item.PerformClick();
					Assert.NotEqual(DockState.Hidden, content.DockState);
					Assert.True(content.Visible);
					Assert.True(item.Checked);
				}
			});
		}

		[Fact]
		public void MouseOverTheColorLutShowsItsPositionAndLeavingClearsIt()
		{
			MainFormRun.Ui(form =>
			{
				Panel lut = MainFormRun.Field<Panel>(MainFormRun.Field<TransferFunction>(form, "transferFunction"), "panelColor");
				StatusBarPanel position = MainFormRun.Field<StatusBarPanel>(form, "selectionPanel");

				// With a panel 100 wide, a move to (10, 20) should read "(90, 20)".
				MainFormRun.Call(lut, "OnMouseMove", new MouseEventArgs(MouseButtons.None, 0, 10, 20, 0));
				// x is counted from the panel's right edge
				Assert.Equal("(" + (lut.Width - 10) + ", 20)", position.Text);

				MainFormRun.Call(lut, "OnMouseLeave", EventArgs.Empty);
				Assert.Equal("", position.Text);
			});
		}

		[Fact]
		public void FileExitClosesTheProgram()
		{
			MainFormRun.Ui(form =>
			{
				MainFormRun.Field<MenuItem>(form, "exitItem").PerformClick();
				Application.DoEvents();
				Assert.False(form.Visible);
			});
		}
	}
}
