/*
 * Fills the renderer's save dialog with a temporary path and a 320 by 200 size, then clicks its
 * save button. It checks that the written file is a BMP of exactly that size and deletes the file
 * however the test ends.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FlowVis;
using Xunit;

namespace D3D10.Tests
{
    public class SaveDialogTests
    {
        [Fact]
        public void SaveWritesABmpOfTheTypedSize()
        {
            // The GUID gives each run its own file, so runs cannot read or delete each other's
            // output.
            string file = Path.Combine(Path.GetTempPath(), "d3d10save_" + System.Guid.NewGuid() + ".bmp");
            try {
                using (D3D10Renderer renderer = new D3D10Renderer())
                using (SaveDialog dialog = new SaveDialog(renderer)) {
                    // The dialog is shown first because WinForms ignores PerformClick on a button
                    // that is not visible.
                    dialog.Show();
                    dialog.Controls["textBox1"].Text = file;
                    dialog.Controls["maskedTextBox2"].Text = "320";
                    dialog.Controls["maskedTextBox1"].Text = "200";
                    ((Button)dialog.Controls["button1"]).PerformClick();
                }
                // The Bitmap is disposed inside the try, because GDI+ keeps the file open and
                // File.Delete would fail.
                using (Bitmap bmp = new Bitmap(file)) {
                    Assert.Equal(new Size(320, 200), bmp.Size);
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Bmp.Guid, bmp.RawFormat.Guid);
                }
            } finally {
                File.Delete(file);
            }
        }
    }
}
