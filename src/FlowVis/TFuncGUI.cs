/*
 * Holds a transfer function as a sorted list of stops, each a position from 0.0 to 1.0 mapped to a
 * colour, and draws it on screen and into a 4096-by-1 Direct3D texture. Both drawings go through
 * DrawGradients in texture space; on screen it is scaled by panel width over 4096. Stop markers,
 * hit tests and new keys use the panel width cached at the last paint. Construction and Clear
 * start with stops at 0.0 and 1.0, which RemoveGradientBorder refuses to remove. The owning
 * control passes mouse positions in, sets hover, selection and marking state, and calls
 * GenerateTexture after edits.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using System.Collections;

namespace Flowvis
{
    class TFuncGUI : Panel
    {
        /// <summary>
        /// height is the drawing height in pixels; lineStart, lineEnd, selStart and selEnd are
        /// guide-line and preview-band positions, with -1 meaning hidden; gradientCount is kept
        /// equal to the number of stops by the methods that add or remove them.
        /// </summary>
        private int height = 30, hovGradient = -1, selGradient = -1, lineStart = -1, lineEnd = -1, selStart = -1, selEnd = -1, gradientCount = 2;
        /// <summary>
        /// Panel width in pixels, refreshed in OnPaint; it converts between pixels and stop
        /// positions.
        /// </summary>
        private float width = 0;
        private bool isDataLoaded = false;
        private Rectangle textureRect = new Rectangle(0, 0, 4096, 1);
        private Pen linePen = new Pen(Color.FromArgb(128, Color.Turquoise));
        private Pen gradientBorderPen = new Pen(Color.FromArgb(128, Color.Turquoise));
        private Pen selectedGradientBorderPen = new Pen(Color.FromArgb(192, Color.White));
        private Pen hoveredGradientBorderPen = new Pen(Color.FromArgb(128, Color.White));
        private Pen backgroundRasterPen = new Pen(Color.FromArgb(55, 55, 55));
        private SolidBrush gradientBrush = new SolidBrush(Color.FromArgb(128, Color.White));
        private Device device = null;
        private Texture transfTexture = null;
        private float transferTextureWidth = 4096;
        /// <summary>
        /// Keys are double positions and values are Colors, kept in ascending key order, so indices
        /// run left to right; Add throws on a duplicate key.
        /// </summary>
        private SortedList gradientColors = new SortedList();
        private bool constantColorMode = false;

        public TFuncGUI()
        {
            width = this.Width;
            gradientColors.Add(0.0, Color.FromArgb(0, 255, 255, 255));
            gradientColors.Add(1.0, Color.FromArgb(255, 255, 255, 255));
            gradientBorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            hoveredGradientBorderPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
        }

        public void Clear(Color c1, Color c2)
        {
            gradientColors.Clear();
            gradientColors.Add(0.0, c1);
            gradientColors.Add(1.0, c2);
            gradientCount = 2;
            hovGradient = -1;
            selGradient = -1;
        }

        public void SetMarkingBorders(int markingLineStart, int markingLineEnd)
        {
            lineStart = markingLineStart;
            lineEnd = markingLineEnd;
        }

        /// <summary>
        /// Orders the ends so the band has non-negative width; CreateColorArea gives new stops this
        /// brush colour.
        /// </summary>
        public void SetMarkingArea(int start, int end, Color color)
        {
            selStart = start < end ? start : end;
            selEnd = start > end ? start : end;
            gradientBrush.Color = color;
        }

        /// <summary>
        /// Moves a stop by removing it and re-adding its colour at the new key; a key already in
        /// use is skipped, since Add would throw.
        /// </summary>
        public void RepositionGradientBorder(int index, int mousePos)
        {
            double key = (double)mousePos / width;
            if (!gradientColors.Contains(key))
            {
                Color col = (Color)gradientColors.GetByIndex(index);
                gradientColors.RemoveAt(index);
                gradientColors.Add(key, col);
            }
        }

        /// <summary>
        /// Adds two stops of the preview colour, which gives a flat band; at width 400, a drag from
        /// 100 to 200 adds keys 0.25 and 0.5. It is skipped if either key exists or either end lies
        /// outside 1..width-2, so the end stops stay outermost.
        /// </summary>
        public void CreateColorArea(double start, double end)
        {
            double key1 = start / width;
            double key2 = end / width;

            if (!gradientColors.ContainsKey(key1) && !gradientColors.ContainsKey(key2) && start >= 1 && start <= this.width - 2 && end >= 1 && end <= this.width - 2)
            {
                gradientColors.Add(key1, this.gradientBrush.Color);
                gradientColors.Add(key2, this.gradientBrush.Color);
                gradientCount += 2;
            }
        }

        public void DisableMarkingBorders()
        {
            lineStart = lineEnd = -1;
        }

        public void DisableColorArea()
        {
            selStart = selEnd = -1;
        }

        public bool ConstantColorMode
        {
            set { this.constantColorMode = value; }
            get { return constantColorMode; }
        }

        /// <summary>
        /// Returns the first stop within 5 pixels of mouseX, or -1, and writes the exclusive drag
        /// range into borders. For example, at width 400 with stops 0, 0.25, 0.5 and 1.0 and mouseX
        /// 102, stop 1 at pixel 100 is hit and borders becomes 0 and 200.
        /// </summary>
        public int MouseOverGradientBorder(int mouseX, int[] borders)
        {
            for (int i = 0; i < gradientColors.Count; i++)
            {
                double key = (double)gradientColors.GetKey(i);
                int pos = (int)(key * width);

                if (pos - 6 < mouseX && pos + 6 > mouseX)
                {
                    if (i == 0)
                    {
                        // These bounds admit only x = 0, whose key already exists, so dragging
                        // does not move the first stop; the last stop's bounds work the same way
                        // at x = width.
                        borders[0] = -1;        //left border
                        borders[1] = 1;	        //right border
                    }
                    else if (i + 1 == gradientColors.Count)
                    {
                        borders[0] = (int)width - 1;
                        borders[1] = (int)width + 1;
                    }
                    else
                    {
                        borders[0] = (int)(((double)gradientColors.GetKey(i - 1)) * width);

                        // A right neighbour that is the last stop is capped at width-1, where its
                        // marker is drawn.
                        if (i + 2 == gradientColors.Count)
                            borders[1] = (int)width - 1;
                        else
                            borders[1] = (int)(((double)gradientColors.GetKey(i + 1)) * width);
                    }

                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Index 0 and gradientCount-1 are kept; this relies on gradientCount matching the list.
        /// </summary>
        public void RemoveGradientBorder(int selectedGradientBorderIndex)
        {
            if (selectedGradientBorderIndex != 0 && selectedGradientBorderIndex != gradientCount - 1)
            {
                gradientColors.RemoveAt(selectedGradientBorderIndex);
                --gradientCount;
            }
        }

        /// <summary>
        /// The index must be valid; -1 makes GetByIndex throw.
        /// </summary>
        public Color GetColorOf(int selectedGradientBorderIndex)
        {
            return (Color)gradientColors.GetByIndex(selectedGradientBorderIndex);
        }

        public void UpdateGradientBorder(int selectedGradientBorderIndex, Color gradientColor)
        {
            gradientColors.SetByIndex(selectedGradientBorderIndex, gradientColor);
        }

        /// <summary>
        /// Draws the gradient into a 4096x1 bitmap and uploads it as a managed texture on the
        /// shader parameter. The Device must be set first. A new texture is created on every call,
        /// and the previous one is released once the effect holds the new one.
        /// </summary>
        public void GenerateTexture(Microsoft.DirectX.Direct3D.Effect effect, string shaderTextureTarget)
        {
            Bitmap bitmap = new Bitmap(textureRect.Width, textureRect.Height);
            Graphics g = Graphics.FromImage(bitmap);

            DrawGradients(g);

            g.Dispose();
            
            Texture previous = transfTexture;
            transfTexture = new Texture(device, bitmap, Usage.None, Pool.Managed);
            bitmap.Dispose();
            effect.SetValue(shaderTextureTarget, transfTexture);
            if (previous != null)
                previous.Dispose();
        }

        /// <summary>
        /// Fills each span between neighbouring stops with a horizontal linear gradient, in texture
        /// space. The brush rectangle r2 is one pixel wider on the left than the clip rectangle r.
        /// That way each span's first pixel is left to the previous span, which avoids a seam where
        /// the brush restarts; the first span starts at pixel 0.
        /// </summary>
        private void DrawGradients(Graphics g)
        {
            int pos, lastPos = 0;

            for (int i = 0; i + 1 < gradientColors.Count; i++)
            {
                // With stops 0, 0.5 and 1.0, the first span is clipped to pixels 0..2048 and uses
                // a brush over 0..2048; the second is clipped to 2049..4096 and its brush starts
                // at 2048. Because keys ascend, the brush width pos-lastPos+1 is at least 1.
                pos = (int)(((double)gradientColors.GetKey(i + 1)) * transferTextureWidth);
                Rectangle r = Rectangle.FromLTRB(i == 0 ? 0 : lastPos + 1, 0, pos + 1, height);
                Rectangle r2 = new Rectangle(lastPos, 0, pos - lastPos + 1, height);
                System.Drawing.Drawing2D.LinearGradientBrush brush = new System.Drawing.Drawing2D.LinearGradientBrush(
                    r2, (Color)gradientColors.GetByIndex(i), (Color)gradientColors.GetByIndex(i + 1), 0.0f);

                RectangleF prev = g.ClipBounds;
                g.SetClip(r);
                g.FillRectangle(brush, r2);
                g.SetClip(prev);
                brush.Dispose();
                lastPos = pos;
            }
        }

        /// <summary>
        /// Draws the selected marker, then the hovered one, then the plain ones; the last marker
        /// moves one pixel left so the 1.0 marker stays inside the panel.
        /// </summary>
        private void DrawGradientBorders(Graphics g)
        {
            for (int i = 0; i < gradientColors.Count; i++)
            {
                int pos = (int)(((double)gradientColors.GetKey(i)) * width);
                if (i + 1 == gradientColors.Count) pos -= 1;
                if (i == selGradient)
                    g.DrawLine(this.selectedGradientBorderPen, pos, 0, pos, height);
                else if (i == hovGradient)
                    g.DrawLine(this.hoveredGradientBorderPen, pos, 0, pos, height);
                else
                    g.DrawLine(this.gradientBorderPen, pos, 0, pos, height);
            }
        }

        /// <summary>
        /// Caches the panel width first. The gradient and markers are drawn only when a file is
        /// loaded and constant colour mode is off; the preview band and guide lines are always
        /// drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            width = this.Width;

            BufferedGraphicsContext context = BufferedGraphicsManager.Current;
            Graphics target = this.CreateGraphics();
            BufferedGraphics graph = context.Allocate(target, this.DisplayRectangle);
            Graphics g = graph.Graphics;

            if (isDataLoaded && !constantColorMode) //grid & colors
            {
                // Scales the 4096-wide layout down to the panel; markers are drawn after the
                // reset, in panel pixels.
                g.ScaleTransform(width / transferTextureWidth, 1);
                DrawGradients(g);
                g.ResetTransform();
                DrawGradientBorders(g);
            }

            if (selStart != -1 && selEnd != -1)
                g.FillRectangle(gradientBrush, selStart, 1, (selEnd - selStart), height-2);

            if (lineStart != -1)
                g.DrawLine(linePen, lineStart, 0, lineStart, height);
            if (lineEnd != -1)
                g.DrawLine(linePen, lineEnd, 0, lineEnd, height);

            // Double-buffered drawing is used to avoid flicker; the buffer and the panel's Graphics
            // are disposed after each paint.
            graph.Render();
            graph.Dispose();
            target.Dispose();
        }

        public int HoveredGradientBorderIndex
        {
            set { hovGradient = value; }
        }
        public int SelectedGradientBorderIndex
        {
            set { selGradient = value; }
        }

        public bool IsFileLoaded
        {
            get { return isDataLoaded; }
            set { isDataLoaded = value; }
        }

        public Microsoft.DirectX.Direct3D.Device Device
        {
            get { return device; }
            set { device = value; }
        }
        
        public int GradientBorderCount
        {
            get { return gradientCount; }
            set { gradientCount = value; }
        }
    }
}
