/*
 * Buckets world-space streamline sample points into a square grid whose cell width is the
 * separating distance dSep, so spacing tests only need to look at nearby cells. Add files a point
 * under the cell that its position relative to minimum rounds to. IsSeedPoint and IsSamplePoint
 * ask whether a candidate keeps at least dSep, or dSep*dTest, from every stored point in the 3x3
 * block around its cell. The cell lists are created lazily and shared by these calls, so a test
 * only sees points added before it. Paint writes the occupied cells to a JPEG.
 */
using System;
using System.Collections;
using System.Drawing;
using Axiom.MathLib;

namespace flowvis
{
    public class Grid
    {
        /// <summary>
        /// Cell lists of Vector3 points, indexed [x, y]; a cell stays null until the first point is
        /// added to it.
        /// </summary>
        private ArrayList[,] dSepGrid;
        private float dSep;
        private float dTest;
        /// <summary>
        /// The smaller threshold used by IsSamplePoint; with dSep 0.1 and dTest 0.5 it is 0.05.
        /// </summary>
        private float dST;

        /// <summary>
        /// Cell counts per axis, one more than the rounded index of the range so the far edge still
        /// has a cell.
        /// </summary>
        private int width;
        private int height;

        private int screenWidth;
        private int screenHeight;

        private float rangeWidth;
        private float rangeHeight;
        private Vector3 minimum;


        /// <summary>
        /// Returns the cell's list, or null when no point has fallen into that cell.
        /// </summary>
        public ArrayList this[int x, int y]
        {
            get { return dSepGrid[x, y]; }
        }

        public Grid(float sep, float test, Point screenSize, Vector3 rangeSize, Vector3 minimumPosition)
        {
            minimum = minimumPosition;
            dSep = sep;
            dTest = test;
            dST = dSep * dTest;
            screenWidth = screenSize.X;
            screenHeight = screenSize.Y;
            rangeWidth = rangeSize.x;
            rangeHeight = rangeSize.y;
            // With range 1.0 and dSep 0.3, 1.0/0.3 = 3.33 rounds to 3, giving 4 columns.
            width = ToGridIndex(rangeSize.x) + 1;
            height = ToGridIndex(rangeSize.y) + 1;
            Point gridIndex = ToGridIndex(rangeSize);
            dSepGrid = new ArrayList[gridIndex.X+1, gridIndex.Y+1];
        }

        public void Add(Vector3 pos)
        {
            // The cell is chosen from the position relative to minimum, but the list stores the
            // absolute position, which is what the distance tests compare against.
            Point index = ToGridIndex(new Vector3(pos.x - minimum.x, pos.y - minimum.y, 0));
            // Points outside the grid are dropped without any signal, so they never constrain
            // later tests.
            if (index.X >= 0 && index.X < width && index.Y >= 0 && index.Y < height)
            {
                if (dSepGrid[index.X, index.Y] == null)
                    dSepGrid[index.X, index.Y] = new ArrayList();
                dSepGrid[index.X, index.Y].Add( pos );
            }
        }

        private Point ToGridIndex(Vector3 pos )
        {
            return new Point(ToGridIndex(pos.x), ToGridIndex(pos.y));
        }

        private int ToGridIndex(float val)
        {
            // Rounds to the nearest cell, so cell i holds values within half a cell of i*dSep;
            // 0.26 with dSep 0.1 lands in cell 3.
            return (int)Math.Round(val / dSep);
        }

        private float Distance(Vector3 a, Vector3 b)
        {
            // Max minus min is the absolute difference, so the result is the Euclidean distance in
            // the xy plane; z is ignored.
            float v1 = Math.Max(a.x, b.x) - Math.Min(a.x, b.x);
            float v2 = Math.Max(a.y, b.y) - Math.Min(a.y, b.y);
            return (float)Math.Sqrt(v1 * v1 + v2 * v2);
        }

        public bool DistanceGEQdSep(Vector3 a, Vector3 b)
        {
            return Distance(a, b) >= dSep;
        }

        public bool DistanceGEQdST(Vector3 a, Vector3 b)
        {
            return Distance(a, b) >= dST;
        }

        public bool IsSamplePoint(Vector3 pos)
        {
            return IsValidPosition(pos, "dSep*dTest");
        }

        public bool IsSeedPoint(Vector3 pos)
        {
            return IsValidPosition(pos, "dSepOnly");
        }

        private bool IsValidPosition(Vector3 a, string type)
        {
            // Positions outside [minimum, minimum + range) are rejected before any lookup, so no
            // negative index reaches the array.
            Vector3 rel = new Vector3(a.x - minimum.x, a.y - minimum.y, 0);
            if (rel.x < 0 || rel.x >= rangeWidth || rel.y < 0 || rel.y >= rangeHeight)
                return false;
            Point index = ToGridIndex(rel);
            // Two values less than dSep apart round to indices at most one apart, so the clamped
            // 3x3 block holds every stored point that could be closer than dSep.
            int x1 = Math.Max(index.X - 1, 0);
            int x2 = Math.Min(index.X + 1, width-1);
            int y1 = Math.Max(index.Y - 1, 0);
            int y2 = Math.Min(index.Y + 1, height-1);
            for (int x = x1; x <= x2; x++)
            {
                for (int y = y1; y <= y2; y++)
                {
                    if (Exists(x, y))
                    {
                        ArrayList elem = dSepGrid[x, y];
                        for (int k = 0; k < elem.Count; k++)
                        {
                            // A type string other than the two cases tests nothing, so the
                            // position passes.
                            switch (type)
                            {
                                case "dSepOnly":
                                    // A single neighbour closer than the threshold rejects the
                                    // position at once.
                                    if (!DistanceGEQdSep(a, (Vector3)elem[k]))
                                        return false;
                                    break;
                                case "dSep*dTest":
                                    if (!DistanceGEQdST(a, (Vector3)elem[k]))
                                        return false;
                                    break;
                            }
                        }
                    }
                }
            }
            return true;
        }

        private bool Exists(int x, int y)
        {
            return dSepGrid[x,y] != null;
        }

        public void Paint(string nr)
        {
            // Image test -> create bitmap
            using Bitmap bmpFarbe = new Bitmap(screenWidth, screenHeight);
            using Graphics g = Graphics.FromImage(bmpFarbe);

            // pixels per world unit
            float stepSize = screenHeight / rangeHeight;

            // Cell x is drawn at x*dSep*stepSize with the vertical scale used for both axes; only
            // occupied cells get an outline.
            for (int x = 0; x < dSepGrid.GetLength(0); x++)
            {
                for (int y = 0; y < dSepGrid.GetLength(1); y++)
                {
                    if (dSepGrid[x, y] != null)
                        g.DrawRectangle(Pens.White, x*dSep*stepSize, y*dSep*stepSize, dSep*stepSize, dSep*stepSize);
                }
            }
            // The file name is relative, so the image lands in the process's current directory.
            bmpFarbe.Save("grid" + nr + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
        }
    }
}
