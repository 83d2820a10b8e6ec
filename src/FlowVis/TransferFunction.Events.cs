/*
 * Handles painting, mouse and resize events for the colour panel. Painting draws the gradient into
 * the cached dcColor graphics. Resize recreates that graphics object along with the Config scale
 * factors, so painting depends on Resize having run for the current size. Mouse movement reports
 * the pointer position to MouseLUTPosition subscribers, and (-1,-1) means the pointer is outside
 * the panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace flowvis
{
    public partial class TransferFunction : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        private void FullRefresh()
        {
            panelColor.Refresh();
        }

        private void PaintColorTable()
        {
        }

        private void panelColor_Paint(object sender, PaintEventArgs e)
        {
            // Uses the cached dcColor, not e.Graphics, so the gradient only matches the panel if
            // Resize has refreshed dcColor for its current size.
            tpList.PaintLUT(dcColor, panelColor.Width, panelColor.Height);
        }

        private void panelColor_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                return;

            // A left press captures the mouse and records the clipped start point in panel and
            // screen coordinates. The end point starts out equal to it.
            if (e.Button == MouseButtons.Left)
            {
                Capture = true;
                GetImageAndScreenPoints(new Point(e.X, e.Y), out start, out startW);
                end = start;
                endW = startW;
                Graphics dcMain = this.CreateGraphics();
                dcMain.Dispose();
            }
        }

        private void panelColor_MouseUp(object sender, MouseEventArgs e)
        {
        }

        private void panelColor_MouseMove(object sender, MouseEventArgs e)
        {
            if (MouseLUTPosition != null)
            {
                int wp = panelColor.Width;
                int hp = panelColor.Height;

                int xp = 0;
                int yp = 0;

                // X is mirrored and Y passed through: with width 48, e.X 0 reports 48 and e.X 47
                // reports 1.
                if ((e.X >= xp) && (e.Y >= yp) && (e.X < (xp + wp)) && (e.Y < (yp + hp)))
                    MouseLUTPosition(this, new SelectionEventArgs(new Point(xp + wp - e.X, yp + e.Y)));
                else
                    MouseLUTPosition(this, new SelectionEventArgs(new Point(-1, -1)));
            }
        }

        private void panelColor_MouseLeave(object sender, EventArgs e)
        {
            // Leaving sends the same (-1,-1) as a move outside the bounds.
            if (MouseLUTPosition != null)
                MouseLUTPosition(this, new SelectionEventArgs(new Point(-1, -1)));
        }

        private void TransferFunction_Resize(object sender, EventArgs e)
        {
            // The old Graphics objects are released before new ones are made for the resized
            // panels.
            if (dcColor != null) dcColor.Dispose();
            if (dcColorAlpha != null) dcColorAlpha.Dispose();
            dcColor = panelColor.CreateGraphics();
            dcColorAlpha = panelColorAlpha.CreateGraphics();
            // TransferPoint divides by these: opacity and position per pixel of the alpha panel.
            Config.scaleX = 255.0 / panelColorAlpha.Width;
            // With a height of 354, scaleY is about 0.72, so opacity 255 maps to y 0 and opacity 0
            // to y 354.
            Config.scaleY = 255.0 / panelColorAlpha.Height;
        }
    }



}
