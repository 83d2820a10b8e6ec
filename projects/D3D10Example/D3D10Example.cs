/*
 * Builds a test window: a D3D10Renderer fills the space between a 30-pixel panel at the top and a
 * button strip at the bottom, and the top panel is painted by Native.DrawTF from the struct at tf.
 * That one pointer is captured by the paint handler and passed to TFEdit, so they share a single
 * struct. TFEdit is shown when the form first appears and on each Edit TF click. Save... opens a
 * new SaveDialog each time.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FlowVis
{
    /// <summary>
    /// Example for the D3D10 library: a window with a D3D10Renderer and a panel showing a transfer
    /// function; opens TFEdit on the transfer function and SaveDialog on the renderer.
    /// </summary>
    static class D3D10Example
    {
        [STAThread]
        unsafe static void Main()
        {
            // Memory from AllocHGlobal is not moved by the garbage collector, so the pointer
            // captured below stays valid for the paint handler and TFEdit.
            TransferFunction* tf = (TransferFunction*)Marshal.AllocHGlobal(sizeof(TransferFunction));
            *tf = new TransferFunction();
            Native.SetTFPoint(tf, 0, Color.Blue);
            Native.SetTFPoint(tf, 50, Color.Yellow);
            Native.SetTFPoint(tf, 100, Color.Red);

            Form form = new Form { Text = "D3D10 example", ClientSize = new Size(400, 360) };
            Panel panel = new Panel { Dock = DockStyle.Top, Height = 30 };
            panel.Paint += (s, e) => Native.DrawTF(tf, e.Graphics, panel.Width, panel.Height);
            D3D10Renderer renderer = new D3D10Renderer { Dock = DockStyle.Fill };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            Button edit = new Button { Text = "Edit TF", AutoSize = true };
            Button save = new Button { Text = "Save...", AutoSize = true };
            buttons.Controls.Add(edit);
            buttons.Controls.Add(save);
            // Docking is laid out from the last added control back to the first. The Top panel and
            // the Bottom buttons therefore take their edges before the Fill renderer, which gets
            // the rest.
            form.Controls.Add(renderer);
            form.Controls.Add(panel);
            form.Controls.Add(buttons);

            TFEdit tfEdit = new TFEdit(panel);
            tfEdit.SetTransferFunction(tf);
            edit.Click += (s, e) => tfEdit.Show();
            save.Click += (s, e) => new SaveDialog(renderer).Show();
            form.Shown += (s, e) => tfEdit.Show();
            Application.Run(form);
        }
    }
}
