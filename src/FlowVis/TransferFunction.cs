/*
 * Holds the window's state and a model of the colour lookup table. TransferPointList keeps
 * TransferPoints in a SortedList keyed by position, so index order is ascending position. Its
 * Colors and Positions arrays feed a ColorBlend that PaintLUT uses to fill the panel with a
 * gradient, and GetColor interpolates the same points linearly. TransferPoint and the list's
 * drawing methods turn position and opacity into pixels by dividing by Config.scaleX and scaleY,
 * which the window's Resize sets, so Resize must run before any drawing.
 */
using System;
using System.Drawing;

namespace flowvis
{
    public partial class TransferFunction : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        private ITransferFunctionHost host;
        private Graphics dcColorAlpha;
        private Graphics dcColor;
        private Point mc;
        /// <summary>
        /// tpl returns this same instance, so changes made through it appear on the next repaint.
        /// </summary>
        private TransferPointList tpList;
        /// <summary>
        /// start and end are panel coordinates clipped to the panel, and startW and endW are the
        /// matching screen coordinates, all set on a left press.
        /// </summary>
        private Point start, end, startW, endW;


        public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);
        /// <summary>
        /// Receives the mirrored pointer position over the colour panel, or (-1,-1) when the
        /// pointer is outside it.
        /// </summary>
        public event SelectionEventHandler MouseLUTPosition;

        public TransferPointList tpl
        {
            get
            {
                return tpList;
            }
        }

        public TransferFunction(ITransferFunctionHost host)
        {
            this.host = host;
            tpList = new TransferPointList();
            InitializeComponent();
            // The LUT paints into dcColor, which otherwise only the first Resize creates.
            TransferFunction_Resize(this, EventArgs.Empty);
        }

        // The pointer position clipped to the colour panel, and the same point on the screen.
        private void GetImageAndScreenPoints(Point p, out Point image, out Point screen)
        {
            image = new Point(Math.Max(0, Math.Min(p.X, panelColor.Width - 1)), Math.Max(0, Math.Min(p.Y, panelColor.Height - 1)));
            screen = panelColor.PointToScreen(image);
        }
    }

    /// <summary>
    /// A position from 0 to 1 along the table, plus a colour whose alpha is read as opacity.
    /// </summary>
    [Serializable]
    public class TransferPoint
    {
        private Color _Color;
        private float _Percentage;

        public float Percentage
        {
            get { return _Percentage; }
            set { _Percentage = value; }
        }

        public Color Color
        {
            get { return _Color; }
            set { _Color = value; }
        }

        public TransferPoint()
            : this(0.0f, Color.Black)
        { }

        public TransferPoint(float ti, Color tc)
        {
            _Percentage = ti;
            _Color = tc;
        }

        /// <summary>
        /// Color is a value type, so the new point does not share state with tp.
        /// </summary>
        public TransferPoint(TransferPoint tp)
        {
            _Percentage = tp.Percentage;
            _Color = tp.Color;
        }

        /// <summary>
        /// A selected point is drawn all red; otherwise it has a black border filled with its own
        /// colour.
        /// </summary>
        public void Paint(Graphics dc, bool IsSelected)
        {
            if (!IsSelected)
                PaintTP(dc, Color.Black, _Color);
            else
                PaintTP(dc, Color.Red, Color.Red);
        }

        private void PaintTP(Graphics dc, Color BorderColor, Color FillColor)
        {
            // Alpha 255 gives y 0 (top). The marker is a 5-pixel band around y, as wide as
            // dc.DpiX, for example 96 pixels at 96 dpi.
            int y = (int)Math.Round((255 - _Color.A) / Config.scaleY);
            using (Pen pen = new Pen(BorderColor))
                dc.DrawRectangle(pen, 0, y - 3, (int)Math.Round(dc.DpiX), 5);
            using (SolidBrush brush = new SolidBrush(FillColor))
                dc.FillRectangle(brush, 1, y - 2, (int)Math.Round(dc.DpiX) - 1, 4);
        }
    }

    public partial class TransferPointList
    {
        /// <summary>
        /// Float keys sorted ascending, so GetByIndex(i) and GetKey(i) walk the points from 0 to 1
        /// in step.
        /// </summary>
        private System.Collections.SortedList _TransferPoints;
        /// <summary>
        /// An index into the sorted order, compared with the loop index when drawing.
        /// </summary>
        private int _SelectedTP;


        public bool Add(TransferPoint tp)
        {
            // A duplicate position is refused: false is returned and the list is unchanged.
            if (!_TransferPoints.ContainsKey(tp.Percentage))
            {
                _TransferPoints.Add(tp.Percentage, tp);
                return true;
            }
            else
                return false;
        }

        public Color[] Colors
        {
            get
            {
                // Built in the same index order as Positions, so the two arrays pair up for the
                // ColorBlend.
                Color[] c = new Color[_TransferPoints.Count];
                for (int i = 0; i < c.Length; i++)
                {
                    c[i] = ((TransferPoint)_TransferPoints.GetByIndex(i)).Color;
                }
                return c;
            }
        }

        public float[] Positions
        {
            get
            {
                float[] p = new float[_TransferPoints.Count];
                for (int i = 0; i < p.Length; i++)
                    p[i] = Convert.ToSingle(_TransferPoints.GetKey(i));
                return p;
            }
        }

        public int SelectedTP
        {
            get
            {
                return _SelectedTP;
            }
            set
            {
                _SelectedTP = value;
            }
        }

        public TransferPointList()
        {
            initialize();
        }
        private void initialize()
        {
            // Replaces the whole list, so Reset drops every added point. The defaults are blue at
            // 0, yellow at 0.25 and red at 1, all fully opaque, which matches a ColorBlend's need
            // to start at 0 and end at 1.
            _TransferPoints = new System.Collections.SortedList();

            TransferPoint tp = new TransferPoint(0.0f, Color.Blue);
            TransferPoint tp2 = new TransferPoint(0.25f, Color.Yellow);
            TransferPoint tp3 = new TransferPoint(1.0f, Color.Red);

            _TransferPoints.Add(tp.Percentage, tp);
            _TransferPoints.Add(tp2.Percentage, tp2);
            _TransferPoints.Add(tp3.Percentage, tp3);
        }

        public void Reset()
        {
            initialize();
        }

        public TransferPoint Exists(int Intensity, int Opacity)
        {
            return new TransferPoint(-1.0f, Color.Black);
        }

        public TransferPoint Remove(int Intensity, int Opacity)
        {
            return null;
        }

        public void Remove(int Intensity)
        {
            // The key is compared as a float, so Intensity 1 removes the point at 1.0. A key that
            // is not present leaves the list unchanged.
            _TransferPoints.Remove((float)Intensity);
        }

        public void DrawTransferFunction(Graphics dcTF)
        {
            Point[] points = CalcPoints();
            // DrawLines needs at least two points, which the default list provides.
            dcTF.DrawLines(new System.Drawing.Pen(Color.Green), points);

            DrawTransferPoints(dcTF);
        }

        // The transfer function as a line: x from the position (0..1), y from the opacity (255 at the top).
        public Point[] CalcPoints()
        {
            Point[] points = new Point[_TransferPoints.Count];
            for (int i = 0; i < points.Length; i++)
            {
                TransferPoint tp = (TransferPoint)_TransferPoints.GetByIndex(i);
                // With scaleX 5.3125 (width 48), position 0.25 gives x = 63.75 / 5.3125 = 12.
                points[i] = new Point((int)Math.Round(tp.Percentage * 255 / Config.scaleX), (int)Math.Round((255 - tp.Color.A) / Config.scaleY));
            }
            return points;
        }

        private void DrawTransferPoints(Graphics dcTF)
        {
            for (int i = 0; i < _TransferPoints.Count; i++)
            {
                TransferPoint tp = (TransferPoint)_TransferPoints.GetByIndex(i);
                tp.Paint(dcTF, (i == _SelectedTP));
            }
        }

        public void PaintLUT(Graphics dc, int width, int height)
        {
            Rectangle area = new Rectangle(0, 0, width, height);
            System.Drawing.Drawing2D.ColorBlend cb = new System.Drawing.Drawing2D.ColorBlend();
            // An angle of 270 runs the gradient upward, so position 0 is at the bottom by MIN and
            // position 1 at the top by MAX.
            System.Drawing.Drawing2D.LinearGradientBrush lgb = new System.Drawing.Drawing2D.LinearGradientBrush(area, Color.Black, Color.White, 270.0f);
            cb.Colors = Colors;
            cb.Positions = Positions;
            // Replaces the black-to-white pair passed to the constructor.
            lgb.InterpolationColors = cb;

            dc.FillRectangle(lgb, area);
            lgb.Dispose();
        }

        public Color GetColor(float percentage)
        {
            // Positions outside 0..1 give black.
            if ((percentage < 0) || (percentage > 1))
            {
                return Color.Black;
            }
            else
            {
                int r, g, b, i;
                TransferPoint tp = new TransferPoint(0.0f, Color.White);
                TransferPoint ntp = new TransferPoint(1.0f, Color.White);

                // Stops at the first point beyond percentage. For 0.5 with the defaults, the loop
                // breaks at i=1, giving tp yellow (0.25) and ntp red (1.0), with fraction 1/3. The
                // result is (255, 255-85, 0) = (255,170,0). For exactly 1.0 the loop ends with
                // i=2, so tp and ntp are both red.
                for (i = 0; i < _TransferPoints.Count - 1; i++)
                {
                    ntp = (TransferPoint)_TransferPoints.GetByIndex(i + 1);
                    if (ntp.Percentage > percentage)
                        break;
                }

                tp = ((TransferPoint)_TransferPoints.GetByIndex(i));

                // position of percentage between tp and ntp (0 past the last point)
                float fraction = (ntp.Percentage > tp.Percentage) ? (percentage - tp.Percentage) / (ntp.Percentage - tp.Percentage) : 0;

                Color c1 = ntp.Color;
                Color c2 = tp.Color;

                r = c2.R + (int)Math.Round((c1.R - c2.R) * fraction);
                g = c2.G + (int)Math.Round((c1.G - c2.G) * fraction);
                b = c2.B + (int)Math.Round((c1.B - c2.B) * fraction);


                // FromArgb with three values sets alpha to 255, so point opacity is not carried
                // into the result.
                return Color.FromArgb(r, g, b);
            }
        }
    }
}
