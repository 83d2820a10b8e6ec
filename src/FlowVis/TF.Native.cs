using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace FlowVis
{
    /// <summary>
    /// Transfer function edited by TFEditor: at most one point per position on the 0 to 100 scale,
    /// each with a colour (ARGB). The points at 0 and 100 are always there.
    /// </summary>
    public unsafe struct TransferFunction
    {
        public fixed byte m_Used[101];
        public fixed int m_Color[101];
    }

    public static unsafe partial class Native
    {
        /// <summary>
        /// Sets the colour of the point at pos, or adds a point there with that colour.
        /// </summary>
        public static void SetTFPoint(TransferFunction* tf, int pos, Color color)
        {
            if (pos < 0 || pos > 100) {
                return;
            }
            tf->m_Used[pos] = 1;
            tf->m_Color[pos] = color.ToArgb();
        }

        /// <summary>
        /// Position of the point nearest to pos within range (both sides inclusive), or -1.
        /// </summary>
        public static int GetTFPointIndex(TransferFunction* tf, int pos, int range)
        {
            for (int d = 0; d <= range; d++) {
                if (pos - d >= 0 && pos - d <= 100 && tf->m_Used[pos - d] != 0) {
                    return pos - d;
                }
                if (pos + d >= 0 && pos + d <= 100 && tf->m_Used[pos + d] != 0) {
                    return pos + d;
                }
            }
            return -1;
        }

        /// <summary>
        /// Removes the point at pos. The end points 0 and 100 stay.
        /// </summary>
        public static void RemoveTFPoint(TransferFunction* tf, int pos)
        {
            if (pos > 0 && pos < 100) {
                tf->m_Used[pos] = 0;
            }
        }

        /// <summary>
        /// Moves the point at from, with its colour, to the free position to. End points stay.
        /// </summary>
        public static void MoveTFPoint(TransferFunction* tf, int from, int to)
        {
            if (from <= 0 || from >= 100 || to <= 0 || to >= 100 || tf->m_Used[from] == 0 || tf->m_Used[to] != 0) {
                return;
            }
            tf->m_Used[to] = 1;
            tf->m_Color[to] = tf->m_Color[from];
            tf->m_Used[from] = 0;
        }

        /// <summary>
        /// Paints the whole area: the colour gradient between neighbouring points and a mark at each point.
        /// </summary>
        public static void DrawTF(TransferFunction* tf, Graphics g, int width, int height)
        {
            g.Clear(Color.White);
            int last = 0;
            for (int i = 1; i <= 100; i++) {
                if (tf->m_Used[i] == 0) {
                    continue;
                }
                float x0 = last * width / 100f;
                float x1 = i * width / 100f;
                if (x1 - x0 >= 1f && height > 0) {
                    RectangleF r = new RectangleF(x0, 0, x1 - x0, height);
                    using (LinearGradientBrush b = new LinearGradientBrush(r, Color.FromArgb(tf->m_Color[last]), Color.FromArgb(tf->m_Color[i]), LinearGradientMode.Horizontal)) {
                        b.WrapMode = WrapMode.TileFlipX;
                        g.FillRectangle(b, r);
                    }
                }
                last = i;
            }
            for (int i = 0; i <= 100; i++) {
                if (tf->m_Used[i] != 0) {
                    float x = Math.Max(4f, Math.Min(width - 5f, i * width / 100f));
                    using (SolidBrush b = new SolidBrush(Color.FromArgb(255, Color.FromArgb(tf->m_Color[i])))) {
                        g.FillRectangle(b, x - 4, height / 2 - 4, 8, 8);
                    }
                    g.DrawRectangle(Pens.Black, x - 4, height / 2 - 4, 8, 8);
                }
            }
        }
    }
}
