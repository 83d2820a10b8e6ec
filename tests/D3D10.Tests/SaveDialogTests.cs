using System.Drawing;
using System.IO;
using System.Windows.Forms;
using FlowVis;
using Xunit;

namespace D3D10.Tests
{
    public class SaveDialogTests
    {
        // Fills the dialog's boxes, presses Save and closes any message box it shows; returns the message boxes seen.
        static int Save(string file, string width, string height)
        {
            int messages = 0;
            using (D3D10Renderer renderer = new D3D10Renderer())
            using (SaveDialog dialog = new SaveDialog(renderer))
            using (Timer timer = new Timer { Interval = 50 }) {
                dialog.Show();
                dialog.Controls["textBox1"].Text = file;
                dialog.Controls["maskedTextBox2"].Text = width;
                dialog.Controls["maskedTextBox1"].Text = height;
                timer.Tick += (s, e) => {
                    foreach (Form f in Application.OpenForms) {
                        if (f != dialog && f.Modal) {
                            messages++;
                            f.Close();
                            return;
                        }
                    }
                };
                timer.Start();
                ((Button)dialog.Controls["button1"]).PerformClick();
            }
            return messages;
        }

        [Fact]
        public void SaveWritesABmpOfTheTypedSize()
        {
            string file = Path.Combine(Path.GetTempPath(), "d3d10save_" + System.Guid.NewGuid() + ".bmp");
            try {
                Assert.Equal(0, Save(file, "320", "200"));
                using (Bitmap bmp = new Bitmap(file)) {
                    Assert.Equal(new Size(320, 200), bmp.Size);
                    Assert.Equal(System.Drawing.Imaging.ImageFormat.Bmp.Guid, bmp.RawFormat.Guid);
                }
            } finally {
                File.Delete(file);
            }
        }

        [Fact]
        public void SaveRefusesABadSizeOrMissingFileWithAMessage()
        {
            string file = Path.Combine(Path.GetTempPath(), "d3d10save_" + System.Guid.NewGuid() + ".bmp");
            Assert.Equal(1, Save(file, "12a", "200"));
            Assert.Equal(1, Save(file, "320", ""));
            Assert.Equal(1, Save(file, "0", "200"));
            Assert.Equal(1, Save("", "320", "200"));
            Assert.False(File.Exists(file));
        }
    }
}
