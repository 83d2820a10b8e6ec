using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections;

namespace FlowVis.Tools
{
    /// <summary>
    /// Buckets points by grid cell, so a search for nearby points only has to scan a few lists
    /// instead of all of them.
    /// </summary>
    public class DomainGridStructure
    {

        public DomainGridStructure(ushort[] n_VolumeDimension, float n_Dsep, float n_Dtest) {

            m_Dsep = n_Dsep;
            m_Dtest = n_Dtest;
            // the setter cuts the grid for the volume
            VolumeDimension = n_VolumeDimension;
        }
        public DomainGridStructure() {

            m_GridStructure = null;
            m_GridLengthY = 0f;
            m_GridLengthX = 0f;
            m_Dtest = 0f;
            m_Dsep = 0f;
        }

        public ushort[] VolumeDimension {

            get {

                return this.m_VolumeDimension;
            }

            set {

                this.m_VolumeDimension = value;
                // A new volume gets a new empty grid: every cell starts null, and its list is
                // created on the first add.
                m_GridStructure = Array.CreateInstance(typeof(ArrayList), m_VolumeDimension[0], m_VolumeDimension[1]);
                // The cell size is the volume extent divided by Dsep. Example: an extent of 200 with
                // Dsep 10 gives 20, so a point with x = 45 lands in column 2.
                m_GridLengthX = (float)m_VolumeDimension[0] / m_Dsep;
                m_GridLengthY = (float)m_VolumeDimension[1] / m_Dsep;
            }
        }
        public float Dsep {

            get { return this.m_Dsep; }
            set {
                this.m_Dsep = value;
                // A new Dsep cuts a new empty grid for the volume set before, if any.
                if (this.m_VolumeDimension != null) {
                    this.VolumeDimension = this.m_VolumeDimension;
                }
            }
        }
        public float Dtest {
            get { return this.m_Dtest; }
            set { this.m_Dtest = value; }
        }

        public void addPoint(PointF n_Point) {

            ArrayList box = null;
            // Floor rounds negative coordinates downward. An index outside the array makes
            // GetValue throw.
            int xPos = Convert.ToInt32(Math.Floor(n_Point.X / m_GridLengthX));
            int yPos = Convert.ToInt32(Math.Floor(n_Point.Y / m_GridLengthY));

            box = (ArrayList)m_GridStructure.GetValue(xPos, yPos);
            if (box == null)
            {

                box = new ArrayList();
            }

            box.Add(n_Point);
            extendLine(n_Point.X, n_Point.Y);

            // Needed when the list was just created, because it is not yet stored in the array.
            m_GridStructure.SetValue(box, xPos, yPos);
        }
        public void addPoint(float n_X, float n_Y) {

            ArrayList box = null;
            int xPos = Convert.ToInt32(Math.Floor(n_X / m_GridLengthX));
            int yPos = Convert.ToInt32(Math.Floor(n_Y / m_GridLengthY));

            box = (ArrayList)m_GridStructure.GetValue(xPos, yPos);
            if (box == null)
            {

                box = new ArrayList();
            }
            PointF p = new PointF(n_X, n_Y);
            box.Add(p);
            extendLine(n_X, n_Y);

            m_GridStructure.SetValue(box, xPos, yPos);
        }
        /// <summary>
        /// ArrayList.Remove drops only the first equal entry. Nothing happens if the cell is empty
        /// or the point is absent.
        /// </summary>
        public void removePoint(PointF n_Point) {

            ArrayList box = null;
            int xPos = Convert.ToInt32(Math.Floor(n_Point.X / m_GridLengthX));
            int yPos = Convert.ToInt32(Math.Floor(n_Point.Y / m_GridLengthY));

            box = (ArrayList)m_GridStructure.GetValue(xPos, yPos);
            if (box == null) {
                return;
            }

            box.Remove(n_Point);
        }
        public void removePoint(float n_X, float n_Y) {

            ArrayList box = null;
            int xPos = Convert.ToInt32(Math.Floor(n_X / m_GridLengthX));
            int yPos = Convert.ToInt32(Math.Floor(n_Y / m_GridLengthY));

            box = (ArrayList)m_GridStructure.GetValue(xPos, yPos);
            if (box == null)
            {
                return;
            }

            // PointF equality compares coordinates, so a freshly built point matches the stored
            // one.
            PointF p = new PointF(n_X, n_Y);
            box.Remove(p);
        }


        /// <summary>
        /// False outside the volume or closer than Dtest to a stored point. Points of the line being
        /// traced count only when they lie more than 2 Dtest back along the line, so a line does not
        /// stop on its own last points but does on a loop into itself.
        /// </summary>
        public bool checkPoint(float n_X, float n_Y) {

            return isFree(n_X, n_Y, m_Dtest, true);
        }

        /// <summary>
        /// A seed for a new line: inside the volume and no stored point closer than Dsep.
        /// </summary>
        public bool checkSeed(float n_X, float n_Y) {

            return isFree(n_X, n_Y, m_Dsep, false);
        }

        private bool isFree(float n_X, float n_Y, float n_Distance, bool n_OwnLine) {

            if (n_X < 0 || n_Y < 0 || n_X > m_VolumeDimension[0] - 1 || n_Y > m_VolumeDimension[1] - 1)
            {
                return false;
            }

            float arc = 0f;
            bool sameLine = n_OwnLine && lineArc(n_X, n_Y, out arc) != 0;

            int minX = Math.Max(0, Convert.ToInt32(Math.Floor((n_X - n_Distance) / m_GridLengthX)));
            int maxX = Math.Min(m_GridStructure.GetLength(0) - 1, Convert.ToInt32(Math.Floor((n_X + n_Distance) / m_GridLengthX)));
            int minY = Math.Max(0, Convert.ToInt32(Math.Floor((n_Y - n_Distance) / m_GridLengthY)));
            int maxY = Math.Min(m_GridStructure.GetLength(1) - 1, Convert.ToInt32(Math.Floor((n_Y + n_Distance) / m_GridLengthY)));

            for (int x = minX; x <= maxX; x++)
            {
                for (int y = minY; y <= maxY; y++)
                {
                    ArrayList box = (ArrayList)m_GridStructure.GetValue(x, y);
                    if (box == null)
                    {
                        continue;
                    }
                    foreach (PointF p in box)
                    {
                        float dx = p.X - n_X;
                        float dy = p.Y - n_Y;
                        if (dx * dx + dy * dy >= n_Distance * n_Distance)
                        {
                            continue;
                        }
                        float pArc;
                        if (sameLine && m_LineArcs.TryGetValue(p, out pArc) && Math.Abs(pArc - arc) < 2 * m_Dtest)
                        {
                            continue;
                        }
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// A point within a few steps of one end of the line being traced (within Dtest while it has
        /// one point) continues it from that end, its arc position counting on from there; any other
        /// point starts a new line.
        /// </summary>
        private int lineArc(float n_X, float n_Y, out float n_Arc) {

            n_Arc = 0f;
            if (m_LineArcs.Count == 0)
            {
                return 0;
            }
            float dPlus = (float)Math.Sqrt((m_HeadPlus.X - n_X) * (m_HeadPlus.X - n_X) + (m_HeadPlus.Y - n_Y) * (m_HeadPlus.Y - n_Y));
            float dMinus = (float)Math.Sqrt((m_HeadMinus.X - n_X) * (m_HeadMinus.X - n_X) + (m_HeadMinus.Y - n_Y) * (m_HeadMinus.Y - n_Y));
            if (Math.Min(dPlus, dMinus) > (m_LineArcs.Count == 1 ? m_Dtest : 2.5f * m_LineStep))
            {
                return 0;
            }
            if (dPlus <= dMinus)
            {
                n_Arc = m_ArcPlus + dPlus;
                return 1;
            }
            n_Arc = m_ArcMinus - dMinus;
            return -1;
        }

        private void extendLine(float n_X, float n_Y) {

            float arc;
            PointF p = new PointF(n_X, n_Y);
            int end = lineArc(n_X, n_Y, out arc);
            if (end == 0)
            {
                m_LineArcs.Clear();
                m_HeadPlus = m_HeadMinus = p;
                m_ArcPlus = m_ArcMinus = 0f;
                m_LineStep = 0f;
            }
            else if (end > 0)
            {
                m_LineStep = Math.Max(m_LineStep, arc - m_ArcPlus);
                m_HeadPlus = p;
                m_ArcPlus = arc;
            }
            else
            {
                m_LineStep = Math.Max(m_LineStep, m_ArcMinus - arc);
                m_HeadMinus = p;
                m_ArcMinus = arc;
            }
            m_LineArcs[p] = arc;
        }

        // points of the line being traced with their arc position, and its two ends
        private Dictionary<PointF, float> m_LineArcs = new Dictionary<PointF, float>();
        private PointF m_HeadPlus, m_HeadMinus;
        private float m_ArcPlus, m_ArcMinus, m_LineStep;

        private Array m_GridStructure;
        private ushort[] m_VolumeDimension;
        private float m_Dsep;
        private float m_Dtest;
        private float m_GridLengthX;
        private float m_GridLengthY;
    }
}
