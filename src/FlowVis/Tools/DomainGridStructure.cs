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

            m_VolumeDimension  = n_VolumeDimension;
            m_Dsep = n_Dsep;
            m_Dtest = n_Dtest;
            // Every cell starts null, and its list is created on the first add.
            m_GridStructure = Array.CreateInstance(typeof(ArrayList), m_VolumeDimension[0], m_VolumeDimension[1]);
            // The cell size is the volume extent divided by Dsep. Example: an extent of 200 with
            // Dsep 10 gives 20, so a point with x = 45 lands in column 2.
            m_GridLengthX = (float)m_VolumeDimension[0] / m_Dsep;
            m_GridLengthY = (float)m_VolumeDimension[1] / m_Dsep;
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
            }
        }
        public float Dsep {

            get { return this.m_Dsep; }
            set { this.m_Dsep = value; }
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


        private Array m_GridStructure;
        private ushort[] m_VolumeDimension;
        private float m_Dsep;
        private float m_Dtest;
        private float m_GridLengthX;
        private float m_GridLengthY;
    }
}
