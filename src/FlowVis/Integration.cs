/*
 * Traces streamlines through the vector field in Data and collects them as GraphicsPaths in
 * resultStreamLines, seeding them from a list of screen points, from a regular lattice over the
 * window, or with the evenly-spaced method. InitIntegrator fixes the world window
 * TopLeft..BottomRight, the world-to-screen matrix, the spacing grid and the queue, so it has to
 * run before any calculation. Each calculation rebuilds the shared streamLine field by stepping
 * backward and then forward from a seed with an Euler, RK2 or RK4 step, and the draw methods paint
 * that field. In the evenly-spaced path, calculateEvenlySpacedSamples thins each new line into the
 * grid and queue, and calculateEvenlySpaced walks queued lines for new seeds beside them.
 */
using System;
using System.Collections;
using System.Drawing.Drawing2D;
using Axiom.MathLib;

namespace flowvis
{
	/// <summary>
	/// Die Klasse Integration berechnet die Stromlinien.
	/// Sie verwendet dazu die Integrationsmethoden: Euler, RK2 oder RK4 mit fixer Schrittweite oder mit Adaption.
	/// Gesampelt werden die Punkte der Stromlinien mit dem für andere "evenly-spaced-StreamLines" Streamline-Algorithmen
	///  verwendeten Wert testdistance-factor.
	/// </summary>
	public partial class Integration
	{
		/// <summary>
		/// World-space corners of calcArea; every integration step must stay inside this window.
		/// </summary>
		private Vector3 TopLeft;
		private Vector3 BottomRight;
        private Data data;
		private System.Drawing.Rectangle calcArea;
		private System.Drawing.Size imgSize;
		private float dTest;
		/// <summary>
		/// After InitIntegrator this is the separating distance in calc-area pixels; dSepWorld
		/// holds the same fraction in world units and is what the grid and seeding use.
		/// </summary>
		private float dSep;
        private float dST;
		private System.Drawing.Point dSeedPoint;
		private SeedPointList seedingPoints;
		private float stepSize;
		private float timeSteps;
		/// <summary>
		/// The line most recently computed; each calculation replaces it, and
		/// drawCalculatedStreamLine paints it.
		/// </summary>
		private GraphicsPath streamLine;
		private int filenr;
		/// <summary>
		/// Sampled lines in world coordinates, waiting for a search for seed points beside them.
		/// </summary>
		private Queue sampledSLQueue;
		private ArrayList resultStreamLines;
		private int integrationType;
		private int seedType;
		private int maxIterations;
        private int halfMaxIterations;
        private bool adaptiveStepSize;

        /// <summary>
        /// Spacing grid in world units; it fills up across all lines of one evenly-spaced run.
        /// </summary>
        private Grid dSepGrid;
        private float dSepWorld;
        /// <summary>
        /// Maps world coordinates onto the image: TopLeft goes to (0,0) and BottomRight to
        /// (imgSize.Width, imgSize.Height).
        /// </summary>
        private System.Drawing.Drawing2D.Matrix WorldToScreenMatrix;

        #region Properties

        /// <summary>
        /// When true, the integrators use dt = 1/maxIterations and ignore stepSize.
        /// </summary>
        public bool AdaptiveStepSize
        {
            get
            {
                return adaptiveStepSize;
            }
            set
            {
                adaptiveStepSize = value;
            }
        }

        public int MaxIterations
        {
            get
            {
                return maxIterations;
            }
            set
            {
                maxIterations = value;
            }
        }

        public float TimeSteps
        {
            get
            {
                return timeSteps;
            }
            set
            {
                timeSteps = value;
            }
        }

		public SeedPointList SeedingPoints
		{
			get
			{
				return seedingPoints;
			}
			set
			{
				seedingPoints = value;
			}
		}

		public System.Drawing.Rectangle CalcArea
		{
			get
			{
				return calcArea;
			}
			set
			{
				calcArea = value;
			}
		}

		public int IntegrationType
		{
			get
			{
				return integrationType;
			}
			set
			{
				integrationType = value;
			}
		}

		public int SeedType
		{
			get
			{
				return seedType;
			}
			set
			{
				seedType = value;
			}
		}

		public ArrayList ResultStreamLines
		{
			get
			{
				return resultStreamLines;
			}
		}

		public float DTEST
		{
			get
			{
				return dTest;
			}
			set
			{
				dTest = value;
			}
		}

		/// <summary>
		/// InitIntegrator overwrites this with the fraction times the larger calc-area side, so
		/// afterwards it returns pixels.
		/// </summary>
		public float DSEP
		{
			get
			{
				return dSep;
			}
			set
			{
				dSep = value;
			}
		}

		public System.Drawing.Point DSeedPoint
		{
			get
			{
				return dSeedPoint;
			}
			set
			{
				dSeedPoint = value;
			}
		}

		public float StepSize
		{
			get
			{
				return stepSize;
			}
			set
			{
				stepSize = value;
			}
		}

		public GraphicsPath StreamLine
		{
			get
			{
				return streamLine;
			}
		}
		#endregion

		/// <summary>
		/// Only sets defaults; the window, grid, queue and matrix stay unset until InitIntegrator
		/// runs.
		/// </summary>
		public Integration(Data d)
		{
            data = d;
            dTest = 0.0f;
            dSep = 0.0f;
            stepSize = 1.0f;
            timeSteps = 1.0f;
            dSeedPoint = new System.Drawing.Point();
            streamLine = new GraphicsPath();
            resultStreamLines = new ArrayList();
            integrationType = 0;
            seedType = 0;
            maxIterations = 0;
            adaptiveStepSize = false;
		}
        
		/// <summary>
		/// ds and dt are fractions: ds scales the larger side of the calc area or window, and dt
		/// scales that separation into the closer limit a line may approach an old sample.
		/// </summary>
		public void InitIntegrator(int fnr, System.Drawing.Rectangle calcA, System.Drawing.Size imgSize, int maxIter, float ts, float sz, float ds, float dt, int intType, int sType, bool adapSS)
		{
			filenr = fnr;
			this.calcArea = calcA;
			// The window corners come from the calc area, so all later in-window tests use this
			// rectangle in world units.
			TopLeft = data.CalcToWorld(new System.Drawing.Point(calcArea.X, calcArea.Y));
			BottomRight = data.CalcToWorld(new System.Drawing.Point(calcArea.Width + calcArea.X, calcArea.Height + calcArea.Y));
			this.imgSize = imgSize;
			maxIterations = maxIter;
            // Rounded half of maxIterations; for example, 100 gives 50.
            halfMaxIterations = (int)Math.Round(maxIterations * 0.5f);
			timeSteps = ts;
			stepSize = sz;
			dTest = dt;
            // For example, ds 0.02 on a 500x400 calc area gives dSep 10 pixels.
            dSep = ds * Math.Max(calcArea.Width, calcArea.Height);
            dSepWorld = ds * Math.Max(BottomRight.x - TopLeft.x, BottomRight.y - TopLeft.y);
            dST = dSep * dTest;
			integrationType = intType;
			seedType = sType;
			adaptiveStepSize = adapSS;
			seedingPoints = new SeedPointList();
			resultStreamLines = new ArrayList();
			sampledSLQueue = new Queue();
            WorldToScreenMatrix = new System.Drawing.Drawing2D.Matrix(1, 0, 0, 1, 0, 0);
            // Translate is applied first and the scale is appended after it, so points are shifted
            // by TopLeft before being stretched; the other order would scale the offset too.
            WorldToScreenMatrix.Translate(-TopLeft.x, -TopLeft.y);
            WorldToScreenMatrix.Scale(imgSize.Width / (BottomRight.x - TopLeft.x), imgSize.Height / (BottomRight.y - TopLeft.y), System.Drawing.Drawing2D.MatrixOrder.Append);
            // The grid covers the data range from its minimum position, while dSepWorld sets its
            // cell width.
            dSepGrid = new Grid(dSepWorld, dTest, new System.Drawing.Point(calcArea.Width, calcArea.Height)  , new Vector3(data.RangeWidth, data.RangeHeight, 0), new Vector3(data.MinimumXPosition, data.MinimumYPosition, 0));
		}
        #region helper Functions

        // transforms a point from screen space to world space
        private Vector3 ScreenToWorld(System.Drawing.Point p)
        {
            // Inverse of WorldToScreen, computed in double: with an image 400 wide and a window
            // from 0 to 2 in x, pixel 100 maps to 0.5.
            float x = (float)(p.X * (double)(BottomRight.x - TopLeft.x) / imgSize.Width) + TopLeft.x;
            float y = (float)(p.Y * (double)(BottomRight.y - TopLeft.y) / imgSize.Height) + TopLeft.y;
            return new Vector3(x, y, 0);
        }

        // transforms a point from world space to screen space
        private System.Drawing.Point WorldToScreen(Vector3 v)
        {
            // Rounds to the nearest pixel; WorldToScreenMatrix gives the same mapping without
            // rounding.
            int x = (int)Math.Round((double)(v.x - TopLeft.x) * imgSize.Width / (BottomRight.x - TopLeft.x));
            int y = (int)Math.Round((double)(v.y - TopLeft.y) * imgSize.Height / (BottomRight.y - TopLeft.y));
            return new System.Drawing.Point(x, y);
        }

        // transforme a point on the screen into world space
        private Vector3 ScreenPointFToWorld(System.Drawing.PointF p)
        {
            // Unlike ScreenToWorld, this spreads the full data range over calcArea rather than the
            // window over the image.
            float x = p.X * data.RangeWidth / calcArea.Width + data.MinimumXPosition;
            float y = p.Y * data.RangeHeight / calcArea.Height + data.MinimumYPosition;
            return new Vector3(x, y, 0);
        }

        // transform a point in world-space to screen-space
        private System.Drawing.PointF WorldToScreenPointF(Vector3 v)
        {
            float x = (v.x - data.MinimumXPosition) * calcArea.Width / data.RangeWidth;
            float y = (v.y - data.MinimumYPosition) * calcArea.Height / data.RangeHeight;
            return new System.Drawing.PointF(x, y);
        }

        // scales the angle by 180/PI and rounds it to an integer
        private int Rad2Deg(double radAngle)
        {
            double pi180 = 180 / Math.PI;
            // For example, π/2 gives 90.
            return (int)Math.Round(radAngle * pi180);
        }
        #endregion

        #region public seeding functions

        public int calculateFromSeedingList(SeedPointList spl, System.Drawing.Graphics g, System.Drawing.Pen p)
        {
            int streamlines = 0;
            // The count grows for every list entry, so it includes seeds that yield no line.
            for (int i = 0; i < spl.SeedPoints.Count; i++)
            {
                System.Drawing.Point sp = (System.Drawing.Point) spl.SeedPoints[i];
                calculateSeedingStreamLine(sp, g, p);
                streamlines++;
            }
            return streamlines;
        }

        public void calculateSeedingStreamLine(System.Drawing.Point sp, System.Drawing.Graphics g, System.Drawing.Pen p)
        {
            // The seed goes through the image mapping, and integration then starts from the data
            // item's own position rather than the converted point.
            Vector3 v = ScreenToWorld(sp);
            if (v.AreAllComponentsBetween(TopLeft, BottomRight))
            {
                DataItem dataItem = data.GetDataItemFromWorldPos(v);
                if (dataItem.HasVector && dataItem.HasLength)
                {
                    if (calculateStreamLine(dataItem.Position))
                        drawCalculatedStreamLine(g, p);
                }
            }
        }


		public int calculateEvenlySpaced(System.Drawing.Graphics g, System.Drawing.Pen p, SeedPointList spl, System.Windows.Forms.ProgressBar pb)
		{
			GraphicsPath freshSampledStreamLine;
			System.Drawing.PointF[] sampledPoints;
			System.Drawing.Point p1;
			p1 = new System.Drawing.Point();
			int seededStreamLines=0;

			// initial seedingpoint
			for (int i = 0; i < spl.SeedPoints.Count; i++)
			{
				// Phase one: each listed seed that hits a vector starts a line. The line is
				// sampled into the grid and queue before drawing, so later seeds are checked
				// against it.
				System.Drawing.Point sp = (System.Drawing.Point) spl.SeedPoints[i];
                Vector3 v = ScreenToWorld(sp);
                DataItem dataItem = data.GetDataItemFromWorldPos(v);
                if (!dataItem.HasVector || !dataItem.HasLength)
                    continue;

				if (calculateEvenlySpacedStreamLine(dataItem.Position))
				{
                    calculateEvenlySpacedSamples();
                    drawCalculatedStreamLine(g, p);
				}
			}
			
			// Without any sampled line there is nothing to seed beside, and -1 signals that.
			if (sampledSLQueue.Count == 0)
				return -1;

			freshSampledStreamLine = (GraphicsPath)sampledSLQueue.Dequeue();
			sampledPoints = freshSampledStreamLine.PathPoints;
            System.Drawing.PointF firstPoint;
            firstPoint = new System.Drawing.PointF();
			DataItem dataItem2 = new DataItem();
            Vector3 rot = Vector3.Zero;
            Vector3 rotperp = Vector3.Zero;
            Vector3 firstPointVector = Vector3.Zero;
            Vector3 newSeedPoint = Vector3.Zero;
			// side starts at -1 so the first pass loads point 0; each pass then flips it, so side
			// +1 and then side -1 are tried at one point before the next point is loaded.
			int side = -1; 
			int j = 0;
			int lastSampledPointReached = sampledPoints.Length;
			bool done = false;
            bool searchSeedPoint=false;
			do
			{
				searchSeedPoint=false;

				do
				{
					if (side == -1)						/* in first loop set seedPoint=StartPoint of streamLine and continue circling counterclockwise*/
					{
						// every point of this line has been tried: the next queued line is taken below
						if (j == sampledPoints.Length)
							break;
						// Sampled points are in world coordinates, so the field is read there
						// directly; the perpendicular of the unit flow direction points across the
						// line.
						firstPoint = sampledPoints[j++];
						firstPointVector = new Vector3(firstPoint.X, firstPoint.Y, 0);
						dataItem2 = data.GetDataItemFromWorldPos(firstPointVector);
						rot = dataItem2.PositionVector[filenr].ToNormalized();
						rotperp = rot.PerpendicularXY();
					}
					
                    side *= -1;
					
					// The candidate lies dSepWorld across the line: at (1,1) with rotperp (0,1)
					// and dSepWorld 0.1, side +1 tries (1,1.1) and side -1 tries (1,0.9).
					newSeedPoint = firstPointVector+side*dSepWorld*rotperp;
					// The candidate must keep dSepWorld from every stored sample and sit where the
					// field has a length.
					searchSeedPoint = dSepGrid.IsSeedPoint(newSeedPoint) && dataItem2.HasLength;
				}
				while (!searchSeedPoint);
                
                // After a seed is used, the inner loop resumes where it stopped: if the seed came
                // from side +1, side -1 of the same point is tried next.
                if (searchSeedPoint)
				{
                    if (calculateEvenlySpacedStreamLine(newSeedPoint))
					{
                        calculateEvenlySpacedSamples();
                        drawCalculatedStreamLine(g, p);
					}
				}
				else if (sampledSLQueue.Count > 0)
				{
					// Reached once every point of the current line has failed on both sides; the
					// next queued line restarts at its first point.
					freshSampledStreamLine = (GraphicsPath)sampledSLQueue.Dequeue();
					sampledPoints = freshSampledStreamLine.PathPoints;
					j = 0;
					side = -1;
					lastSampledPointReached = sampledPoints.Length;
					// The returned value counts these moves to a further queued line.
					seededStreamLines++;
				}
				else
					done = true;
			}
			while (!done);
			return seededStreamLines;
		}

        /// <summary>
        /// Sample a streamline with given dSep value (== dt(x, u, f^d(x)).
        /// The sample points are in world coordinates.
        /// </summary>
        /// <returns>true if streamline could be sampled and false otherwise.</returns>
        private bool calculateEvenlySpacedSamples()
        {
            GraphicsPath sampledStreamLine = new GraphicsPath();
            // Rewritten for every point below, so the returned value reflects only the last point
            // tested, and it is false when nothing was enqueued.
            bool evenlySpacedSLFound = false;

            // Only called after a successful integration, so streamLine holds at least one segment
            // and allPoints[0] exists; its points are still in world units here.
            System.Drawing.PointF[] allPoints = streamLine.PathPoints;
			int numPointsInNewSampledSL = 0;
            // LAST world-space point added to sampled streamline
            Vector3 point = new Vector3(allPoints[0].X, allPoints[0].Y, 0.0f);
            Vector3 newPoint = Vector3.Zero;


            // The start point is stored only if it keeps dSep from earlier samples, but it always
            // becomes the anchor for the first spacing test.
            if(dSepGrid.IsSeedPoint(point))
                dSepGrid.Add(point);

            for (int i = 0; i < streamLine.PointCount; i++)
            {
                // A point is kept when it is at least dSepWorld from the last kept point and from
                // every stored sample; with dSepWorld 0.1 and last sample (0,0), (0.05,0) is
                // skipped and (0.12,0) is kept if no other sample lies within 0.1.
                System.Drawing.PointF spF = allPoints[i];
                newPoint = new Vector3(spF.X, spF.Y, 0);

                // check if there is enough distance to the last sample point
                if (dSepGrid.DistanceGEQdSep(newPoint, point))
                {
                    // check if there is enough distance to all other points
                    if (dSepGrid.IsSeedPoint(newPoint))
                    {
                        // Storing the point at once means later points of this same line are
                        // spaced against it too.
                        dSepGrid.Add(newPoint);
                        sampledStreamLine.AddLine(point.To2DPointF(), newPoint.To2DPointF());
                        point = new Vector3(newPoint.x, newPoint.y, 0);
						numPointsInNewSampledSL++;
                        evenlySpacedSLFound = true;
                    }
                    else
                        evenlySpacedSLFound = false;
                }
                else
                    evenlySpacedSLFound = false;
            }

            // Enqueue sampled streamline if it has at least two points
            if( sampledStreamLine.PointCount > 0)
                sampledSLQueue.Enqueue(sampledStreamLine);
            else 
                evenlySpacedSLFound = false;

            // overwrite work result with screen space result
            streamLine.Transform(WorldToScreenMatrix);

            // The transform above also changes the path already stored in resultStreamLines,
            // because that list holds this same GraphicsPath object.
            return evenlySpacedSLFound;
        }

        public bool calculateEvenlySpacedStreamLine(Vector3 position)
        {
            // streamLine is reset even when the seed is rejected, so a draw that follows paints an
            // empty path.
            streamLine = new GraphicsPath();
            if (position.AreAllComponentsBetween(TopLeft, BottomRight))
            {
                DataItem dataItem = data.GetDataItemFromWorldPos(position);
                if (!dataItem.HasVector || !dataItem.HasLength)
                    return false;
                else
                    return calculateEvenlySpacedStreamLine(dataItem);
            }
            return false;
        }

        /// <summary>
        /// Traces like calculateStreamLine but keeps the points in world units. It also stops at
        /// any point within dSepWorld*dTest of a stored sample, so new lines end before running
        /// into old ones.
        /// </summary>
        public bool calculateEvenlySpacedStreamLine(DataItem aktDataItem)
        {
            // init datavariables
			bool evenlySpacedSLFound = true;
			// adaptiveStepSize = true --> fixed integration time interval for streamline
            float dt = stepSize;
            // For example, maxIterations 200 gives dt 0.005, so 200 steps span one time unit.
            if (adaptiveStepSize) dt = 1.0f / maxIterations;

            // init pre-startPoint
            Vector3 point1 = new Vector3(aktDataItem.Position.x, aktDataItem.Position.y, 0);

            // if first point is NOT a sampling point, return false;
            if (!dSepGrid.IsSamplePoint(point1))
                return false;
			// if startpoint isn't in VF & window --> ignore
			if (Single.IsNaN(point1.x) || Single.IsNaN(point1.y) || !point1.AreAllComponentsBetween(TopLeft, BottomRight)) 
				return false;

            // start integration
            for (int orientation = -1; orientation <= 1; orientation += 2)
            {
                // Orientation -1 traces backward along the field first and +1 forward second; each
                // half starts again from the seed item.
                GraphicsPath halfPath = new GraphicsPath();
                Vector3 derivation = aktDataItem.PositionVector[filenr];
                Vector3 point2;
                Vector3 point3 = new Vector3(aktDataItem.Position.x, aktDataItem.Position.y, 0);
                DataItem dataItem = aktDataItem;
                
                int runs = 0;
                bool done = false;
                do
                {
                    point2 = point3;
                    switch (integrationType)
                    {
                        case 0: point3 = CalculateEulerStep(dataItem, orientation, dt, derivation); break;
                        case 1: point3 = CalculateRK2Step(dataItem, orientation, dt, derivation); break;
                        case 2: point3 = CalculateRK4Step(dataItem, orientation, dt, derivation); break;
                        default: evenlySpacedSLFound = false; break;
                    }
                    // nur die punkte zum path (zul. streamline) hinzufuegen, die es auch tatsaechlich gibt..
                    // und nur die streamlines, die innerhalb des fensters eingezeichnet werden..
					if (dSepGrid.IsSamplePoint(point3))
					{
						if (!(Single.IsNaN(point3.x) || Single.IsNaN(point3.y)) && point3.AreAllComponentsBetween(TopLeft, BottomRight))
						{
							// The new item supplies both the start position and the derivation for
							// the next step.
							dataItem = data.GetDataItemFromWorldPos(point3);
							if (dataItem.HasVector && dataItem.HasLength)
							{
								derivation = dataItem.PositionVector[filenr];
								halfPath.AddLine(point2.To2DPointF(), point3.To2DPointF());

								// runs counts accepted segments, so one half has at most
								// maxIterations of them.
								runs++;
							}
							else
								done = true;
						}
						else
							done = true;
					}
					else
						done = true;
				}
                while (!done && runs < maxIterations);

					if (halfPath.PointCount > 0)
					{
						// Reversing the backward half makes the joined path run from its upstream
						// end through the seed and on downstream; AddPath with false keeps the two
						// halves as separate figures.
						if (orientation == -1)
							halfPath.Reverse();
					
						// combine both parts of the streamline
						streamLine.AddPath(halfPath, false);
					}

            }
            // The grid is not updated here; calculateEvenlySpacedSamples stores the spacing
            // samples afterwards.
            if (streamLine.PointCount > 0)
            {
                resultStreamLines.Add(streamLine);
                evenlySpacedSLFound = true;
            }
            else
                evenlySpacedSLFound = false;
            return evenlySpacedSLFound;
        }

        public int calculateGridBased(System.Drawing.Graphics g, System.Drawing.Pen p, int stepWidth, int stepHeight, System.Windows.Forms.ProgressBar pb)
		{
			pb.Visible = true;
			pb.Value = 0;
            pb.Minimum = 0;
            // Number of lattice columns: width 400 and stepWidth 20 give round(19.95)+1 = 21.
            pb.Maximum = (int)Math.Round((float)(imgSize.Width - 1) / (float)stepWidth) + 1;
			int seededStreamLines = 0;
			// One lattice step in world units, the part of the window that stepWidth image pixels
			// span.
			double helpStepWidth = (double)(BottomRight.x - TopLeft.x) * stepWidth / imgSize.Width;
			double helpStepHeight = (double)(BottomRight.y - TopLeft.y) * stepHeight / imgSize.Height;
			for (double i = TopLeft.x; i < BottomRight.x; i += helpStepWidth)
			{
				for (double j = TopLeft.y; j < BottomRight.y; j += helpStepHeight)
				{
                    // Lattice points seed at their exact world position without consulting the
                    // spacing grid, and only successful lines are counted.
                    if (calculateStreamLine(new Vector3((float)i, (float)j, 0)))
					{
                        
                        drawCalculatedStreamLine(g, p);
						seededStreamLines++;
					}
				}
				pb.Value += 1;
			}
			pb.Value = 0;
			pb.Visible = false;
			
			return seededStreamLines;
		}
#endregion

		/// <summary>
		/// Berechnet die Stromlinie für die Startposition in Weltkoordinaten.
		/// Speichert sie in Seitengrafik ab.
		/// </summary>
		public bool calculateStreamLine(Vector3 pos)
		{
			// Unlike the evenly-spaced path, this integrates from pos as given and checks the item
			// for null.
			DataItem dataItemBuffer = data.GetDataItemFromWorldPos(pos);
            if (dataItemBuffer == null || !dataItemBuffer.HasVector || !dataItemBuffer.HasLength)
                return false;

            bool found = true;
			// adaptiveStepSize = true --> fixed integration time interval for streamline
            float dt = stepSize;
            if (adaptiveStepSize) dt = 1.0f / maxIterations;

            // init target(for measurment) and tempGraph for streamline computing
            streamLine = new GraphicsPath();

			for (int orientation=-1; orientation <= 1; orientation+=2)
			{
				// Each half collects into its own path so the backward part can be reversed before
				// joining.
				GraphicsPath tempStreamLine = new GraphicsPath();
                Vector3 derivation = dataItemBuffer.PositionVector[filenr];
                Vector3 prevPos;
                Vector3 nextPos = new Vector3(dataItemBuffer.Position.x, dataItemBuffer.Position.y, 0);
                DataItem dataItem = dataItemBuffer;

                int runs = 0;
                bool valid = true;
				do
				{
                    // update positions for next integration
                    prevPos = nextPos;


                    // calulate next state of streamline integration
                    switch (integrationType)
					{
                        // The step functions return NaN in x when a probe leaves the window or
                        // lands on an item without a vector, and the x check below then ends this
                        // half.
                        case 0: nextPos = CalculateEulerStep(dataItem, orientation, dt, derivation); break;
                        case 1: nextPos = CalculateRK2Step(dataItem, orientation, dt, derivation); break;
                        case 2: nextPos = CalculateRK4Step(dataItem, orientation, dt, derivation); break;
                        default: found = false; break;
                    }

                    // only add line between p1 and p2 if p2 is valid (on the windos and within VF)
                    if (Single.IsNaN(nextPos.x) || !nextPos.AreAllComponentsBetween(TopLeft, BottomRight))
                        valid = false;
                    else
                    {
                        dataItem = data.GetDataItemFromWorldPos(nextPos);
                        if (dataItem.HasVector && dataItem.HasLength)
                        {
                            derivation = dataItem.PositionVector[filenr];
                            tempStreamLine.AddLine(prevPos.To2DPointF(), nextPos.To2DPointF());
                            runs++;
                        }
                        else
                            valid = false;
                    }



					
				}
				while (valid && runs < maxIterations);
					
				// transform position to screen position
                if (tempStreamLine.PointCount > 0)
                {
                    // Each half is moved to screen space here, so streamLine is ready to draw on
                    // return.
                    if (orientation == -1)
                        tempStreamLine.Reverse();

                    // transform points back from world to screen space
                    tempStreamLine.Transform(WorldToScreenMatrix);

                    // combine both parts of the streamline
                    streamLine.AddPath(tempStreamLine, false);
                }
			}

            // return true if streamline has at least 2 points otherwise return false;
            if (streamLine.PointCount > 0)
            {
                // resultStreamLines holds this same path object, so it keeps the screen-space
                // points.
                resultStreamLines.Add(streamLine);
                found = true;
            }
            else
                found = false;

            return found;
        }

        /// <summary>
        /// Calculates the next step for the euler integration in world space.
        /// </summary>
        private Vector3 CalculateEulerStep(DataItem aktDataItem, int orientation, float dt, Vector3 derivation)
        {
            // Steps start from aktDataItem.Position, the point the previous step returned.
            float posX = aktDataItem.Position.x + orientation*dt*derivation.x;
            float posY = aktDataItem.Position.y + orientation*dt*derivation.y;
            // For example, position (1,1), derivation (2,0), dt 0.1 and orientation -1 give
            // (0.8,1).
            return new Vector3(posX, posY, 0);
        }

        /// <summary>
        /// Calculates the next step for the RK2 integration in world space.
        /// </summary>
        private Vector3 CalculateRK2Step(DataItem aktDataItem, int orientation, float dt, Vector3 derivation)
        {
            // calculate euler couple
            float posX = aktDataItem.Position.x;
            float posY = aktDataItem.Position.y;
            
            // calculate euler step for positional derivative
            float dtHalf = orientation*(dt/2);
            // The derivation at the half-step point replaces the one passed in, which makes this
            // the midpoint method; aktDataItem is only reassigned locally.
            bool probeValid = true;
            float hpposX = posX + dtHalf * derivation.x;
            float hpposY = posY + dtHalf * derivation.y;
            Vector3 hpPoint = new Vector3(hpposX, hpposY, 0);
            if (hpPoint.AreAllComponentsBetween(TopLeft, BottomRight))
            {
                aktDataItem = data.GetDataItemFromWorldPos(hpPoint);
                if (aktDataItem.HasVector && aktDataItem.HasLength)
                    derivation = aktDataItem.PositionVector[filenr];
                else
                    probeValid = false;
            }
            else
                probeValid = false;

            // step with new derivation
            if (probeValid)
            {
                // The full step starts again from the original position but uses the midpoint
                // derivation.
                posX += orientation * dt * derivation.x;
                posY += orientation * dt * derivation.y;
                return new Vector3(posX, posY, 0);
            }
            else
                return new Vector3(float.NaN, 0, 0);
        }


        /// <summary>
        /// Calculates the next step for the RK4 integration in world space.
        /// </summary>
        private Vector3 CalculateRK4Step(DataItem aktDataItem, int orientation, float dt, Vector3 derivation)
        {
            float posX = aktDataItem.Position.x;
            float posY = aktDataItem.Position.y;

            // k1 is the given derivation, k2 and k3 are taken half a step ahead and k4 a whole step
            // ahead; as in RK2, NaN in x marks a probe that left the window or has no vector.
            Vector3 k1 = derivation;
            Vector3 k2 = CalculateRK4Probe(posX, posY, orientation * (dt / 2), k1);
            if (Single.IsNaN(k2.x))
                return k2;
            Vector3 k3 = CalculateRK4Probe(posX, posY, orientation * (dt / 2), k2);
            if (Single.IsNaN(k3.x))
                return k3;
            Vector3 k4 = CalculateRK4Probe(posX, posY, orientation * dt, k3);
            if (Single.IsNaN(k4.x))
                return k4;

            // Classic RK4 weighting, (k1 + 2k2 + 2k3 + k4)/6, in which the two half-step slopes
            // count twice.
            posX += orientation * dt / 6 * (k1.x + 2 * k2.x + 2 * k3.x + k4.x);
            posY += orientation * dt / 6 * (k1.y + 2 * k2.y + 2 * k3.y + k4.y);
            return new Vector3(posX, posY, 0);
        }

        // the derivation at (posX, posY) + h * k
        private Vector3 CalculateRK4Probe(float posX, float posY, float h, Vector3 k)
        {
            // h already carries the orientation, so the probe moves backward while the backward
            // half is traced.
            Vector3 probe = new Vector3(posX + h * k.x, posY + h * k.y, 0);
            if (probe.AreAllComponentsBetween(TopLeft, BottomRight))
            {
                DataItem dataItem = data.GetDataItemFromWorldPos(probe);
                if (dataItem.HasVector && dataItem.HasLength)
                    return dataItem.PositionVector[filenr];
            }
            return new Vector3(float.NaN, 0, 0);
        }

		public void drawAllStreamLines(System.Drawing.Graphics g, System.Drawing.Pen p)
		{
		}

		public void drawLastStreamLine(System.Drawing.Graphics g, System.Drawing.Pen p)
		{
			// draws the last streamline in the arraylist resultStreamLines.
			GraphicsPath lastline = (GraphicsPath)resultStreamLines[resultStreamLines.Count-1];
			// Needs at least one stored line; with an empty list the index -1 throws.
			g.DrawPath(p, lastline);
		}

		/// <summary>
		/// Paints streamLine as it stands: in screen space after calculateStreamLine or
		/// calculateEvenlySpacedSamples, in world units if only calculateEvenlySpacedStreamLine
		/// ran.
		/// </summary>
		public void drawCalculatedStreamLine(System.Drawing.Graphics g, System.Drawing.Pen p)
		{
            // zeichnet den gerade berechneten streamline.
            g.DrawPath(p, streamLine);
		}

		public void drawStreamLine(System.Drawing.Graphics g, System.Drawing.Pen p, int index)
		{
		}

		public void drawStreamLines(System.Drawing.Graphics g, System.Drawing.Pen p, int start, int range)
		{
		}
	}
}
