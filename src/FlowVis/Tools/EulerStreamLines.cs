/*
 * Traces streamlines through a 2D flow field with explicit Euler steps and appends each finished
 * line to the shared collection. Each seed arrives in image coordinates and is mapped into volume
 * coordinates. The line is traced forward along the interpolated flow, then backward along the
 * negated flow, and every accepted step stores an image-space point, a direction and a colour in
 * three parallel lists. The two halves are joined as reversed backward points, then the seed, then
 * forward points, so a line runs from its upstream end to its downstream end. createStreamline
 * consults and fills m_GridStructure, so later lines stop where earlier ones already lie;
 * createRandomStreamline traces the same way without touching the grid.
 */
using System.Collections;
using System.Drawing;

namespace FlowVis.Tools
{
	/// <summary>
	/// Summary for EulerStreamLines.
	/// </summary>
	public class EulerStreamLines : StreamLines
	{
		/// <summary>
		/// Passes every setting to the base class; Euler integration needs no extra state of its
		/// own.
		/// </summary>
		public EulerStreamLines(Dataset n_Dataset, float n_StepSize, float n_ImageWidth, float n_ImageHeight, Color n_HighColor, Color n_LowColor, float n_Dsep, float n_Dtest, byte n_ColorMode)
			: base(n_Dataset, n_StepSize, n_ImageWidth, n_ImageHeight, n_HighColor, n_LowColor, n_Dsep, n_Dtest, n_ColorMode)
		{
		}

		/// <summary>
		/// Creates a Stream Line by using the Euler Method.
		/// </summary>
		/// <param name="n_ScreenCoord"></param>
		public override void createStreamline(float[] n_ScreenCoord)
		{
			// Each pass ends at the first of four events: the position leaves 0 to dim-1 on either
			// axis, the interpolated flow is exactly zero, the grid refuses the point, or more
			// than MAXSTEPS steps have been stored. A pass therefore stores at most MAXSTEPS+1
			// points. A seed whose volume coordinate is 0 on either axis, or whose flow is zero,
			// yields a line holding only the seed, which the draw model skips because a strip
			// needs two points.
			PointF point;
			float rate;
			float mag;
			float mag2;
			float mag3;
			Vector3 currentFlowPoint = new Vector3();
			Vector3 newFlowPoint = new Vector3();
			float[] currentPos = new float[2];
			// Screen to volume coordinates: with VolumeDimension[0]=64 and m_ImageWidth=512,
			// screen x 256 becomes 256*64/512 = 32. Stored points use the inverse mapping,
			// 32/64*512 = 256.
			currentPos[0] = n_ScreenCoord[0]* m_Dataset.VolumeDimension[0] /m_ImageWidth;
			currentPos[1] = n_ScreenCoord[1]* m_Dataset.VolumeDimension[1] /m_ImageHeight;
			float[] newPos = new float[2];

			// The first Euler step uses the velocity at the seed. negativeSpeed is taken here,
			// before the forward pass overwrites Speed's components, so the backward pass starts
			// from the seed's own reversed velocity.
			Vector3 Speed = BilinearInterpolation.InterpolateFlowVector(currentPos, m_Dataset);
			Vector3 negativeSpeed = Speed.getNegativeVector();

			// Suffix 1 holds the forward half and suffix 2 the backward half. Within each half,
			// the points, colours and directions lists grow together, one entry per accepted step,
			// so index i refers to the same step in all three.
			ArrayList newLinePoints1 = new ArrayList();
			ArrayList newLineColors1 = new ArrayList();
			ArrayList newLineDirections1 = new ArrayList();
			ArrayList newLinePoints2 = new ArrayList();
			ArrayList newLineColors2 = new ArrayList();
			ArrayList newLineDirections2 = new ArrayList();
			Col color;

			//status for negative search direction
			bool status = true;
				
			//initial seed point
			currentFlowPoint = new Vector3(currentPos[0], currentPos[1], 0);

			// steps counts the points this pass has stored and is compared against MAXSTEPS after
			// each one.
			int steps = 0;
			while((currentFlowPoint.X <= m_Dataset.VolumeDimension[0] - 1)
				&& (currentFlowPoint.Y <= m_Dataset.VolumeDimension[1] - 1)
				&& (currentFlowPoint.X > 0)
				&& (currentFlowPoint.Y > 0))
			{
				//calculate new position 
				currentFlowPoint = Vector3.Addition(currentFlowPoint, Speed.multSkalar(m_StepSize));

				// newPos holds the new position as the float pair the interpolation calls take.
				// The tests below keep it within [0, dim-1) on both axes, so a step landing on or
				// past the last grid index ends the pass without storing that point.
				newPos = new float[2];
				newPos[0] = currentFlowPoint.X;
				newPos[1] = currentFlowPoint.Y;

				//check new position
				if(newPos[0] < 0 || newPos[0] >= m_Dataset.VolumeDimension[0] - 1)
				{
					break;
				}
				if(newPos[1] < 0 || newPos[1] >= m_Dataset.VolumeDimension[1] - 1)
				{
					break;
				}

				//calculate new velocity
				newFlowPoint = BilinearInterpolation.InterpolateFlowVector(newPos, m_Dataset);

				//check new velocity
				if(newFlowPoint.X==0 && newFlowPoint.Y==0 && newFlowPoint.Z==0)
				{
					break;
				}

				//resolution rate
				Speed.X = newFlowPoint.X;
				Speed.Y = newFlowPoint.Y;
				Speed.Z = newFlowPoint.Z;

				// checkPoint tests against every point registered so far, which during the
				// backward pass includes this line's own forward points. An accepted point is
				// registered with addPoint before it is stored, so later steps and later lines
				// test against it. A refusal ends only this pass, and the refused point is not
				// stored.
				status = m_GridStructure.checkPoint(currentFlowPoint.X, currentFlowPoint.Y);
				if(status)
				{
					m_GridStructure.addPoint(currentFlowPoint.X, currentFlowPoint.Y);
					// Maps volume coordinates back to the image by dividing by the full dimension,
					// the inverse of the seed mapping.
					point = new PointF((currentFlowPoint.X )/ m_Dataset.VolumeDimension[0] * m_ImageWidth,(currentFlowPoint.Y )/ m_Dataset.VolumeDimension[1]  * m_ImageHeight);
					newLinePoints1.Add(point);
					// The stored direction is the interpolated velocity at this point in volume
					// units. The renderer turns it into a normal to place neighbouring seeds dsep
					// away.
					newLineDirections1.Add(new Vector3(Speed));
				}
				else
				{
					status = true;
					break;
				}

				// Every path through this switch adds exactly one colour, so the colour list stays
				// as long as the point list. The colour is sampled at newPos, the same position as
				// the stored point.
				color = new Col();
				switch(m_ColorMode)
				{
					case CONSTANT:
					{
						//CONSTANT
						newLineColors1.Add(m_LowColor);
						break;
					}
						
					case PRESSURE:
					{
						//PRESSURE
						mag = BilinearInterpolation.InterpolatePressure(newPos, m_Dataset);
						// rate is the scalar divided by the dataset maximum for that scalar, and
						// each channel is blended linearly. With maximum 10 and pressure 2.5, rate
						// is 0.25, so a low red of 0 and a high red of 1 give red 0.25. The rate
						// stays within 0..1 only while the scalar lies between 0 and that maximum.
						rate = mag / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors1.Add(color);
						break;
					}
						
					case VORTICITY:
					{
						//VORTICITY
						mag2 = BilinearInterpolation.InterpolateVorticity(newPos, m_Dataset);
						rate = mag2 / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors1.Add(color);
						break;
					}
					
					case SPEED:
					{
						//SPEED
						mag3 = BilinearInterpolation.InterpolateVelocity(newPos, m_Dataset);
						rate = mag3 / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors1.Add(color);
						break;
					}

					// A colour mode other than the four constants colours the point like CONSTANT,
					// with the low colour.
					default:
					{
						newLineColors1.Add(m_LowColor);
						break;
					}
				}

				steps++;
				if(steps>MAXSTEPS)
					break;
			}
			// The backward pass restarts from the seed with a fresh step count. Its points go into
			// the suffix-2 lists in order of distance from the seed, moving upstream.
			steps = 0;
			currentFlowPoint = new Vector3(currentPos[0], currentPos[1], 0);
			while( (currentFlowPoint.X <= m_Dataset.VolumeDimension[0]-1) && 
				(currentFlowPoint.Y <= m_Dataset.VolumeDimension[1]-1) && 
				(currentFlowPoint.X > 0) && (currentFlowPoint.Y >0))
			{
				//calculate new position 
				currentFlowPoint = Vector3.Addition(currentFlowPoint, negativeSpeed.multSkalar(m_StepSize));

				newPos = new float[2];
				newPos[0] = currentFlowPoint.X;
				newPos[1] = currentFlowPoint.Y;
				//check new position
				if(newPos[0] < 0 || newPos[0] >= (m_Dataset.VolumeDimension[0] - 1))
				{
					break;
				}
				if(newPos[1] < 0 || newPos[1] >= (m_Dataset.VolumeDimension[1] -1))
				{
					break;
				}

				//calculate new velocity
				newFlowPoint = BilinearInterpolation.InterpolateFlowVector(newPos, m_Dataset);
				//check new velocity
				if(newFlowPoint.X==0 && newFlowPoint.Y==0 && newFlowPoint.Z==0)
				{
					break;
				}
				//note: no resolution or scaling to 1 for backward integration
				negativeSpeed = newFlowPoint.getNegativeVector();
				status = m_GridStructure.checkPoint(currentFlowPoint.X, currentFlowPoint.Y);
				if(status)
				{
					m_GridStructure.addPoint(currentFlowPoint.X, currentFlowPoint.Y);
					point = new PointF((currentFlowPoint.X ) / m_Dataset.VolumeDimension[0]  * m_ImageWidth, (currentFlowPoint.Y ) / m_Dataset.VolumeDimension[1]  * m_ImageHeight);
					newLinePoints2.Add(point);
					// Backward directions are the reversed flow. The renderer seeds on both sides
					// of each direction's normal, so this sign does not change the set of seed
					// positions it tries.
					newLineDirections2.Add(negativeSpeed);
				}
				else
				{
					status = true;
					break;
				}
				
				color = new Col();
				switch(m_ColorMode)
				{
					case CONSTANT:
					{
						//CONSTANT
						newLineColors2.Add(m_LowColor);
						break;
					}

					case PRESSURE:
					{
						//PRESSURE
						mag = BilinearInterpolation.InterpolatePressure(newPos, m_Dataset);
						rate = mag / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors2.Add(color);
						break;
					}

					case VORTICITY:
					{
						//VORTICITY
						mag2 = BilinearInterpolation.InterpolateVorticity(newPos, m_Dataset);
						rate = mag2 / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors2.Add(color);
						break;
					}
						
					case SPEED:
					{
						//SPEED
						mag3 = BilinearInterpolation.InterpolateVelocity(newPos, m_Dataset);
						rate = mag3 / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors2.Add(color);
						break;
					}

					default:
					{
						newLineColors2.Add(m_LowColor);
						break;
					}
				}
				
				steps++;
				if(steps>MAXSTEPS)
					break;
			}

			//connect Lines
			StreamLine streamLine = new StreamLine();
			// The three lists below are filled in the same order, so the finished line keeps equal
			// lengths and shared indexing.
			streamLine.points = new ArrayList();
			streamLine.directions = new ArrayList();
			streamLine.colors = new ArrayList();

			// Backward points were collected moving away from the seed. Walking them from the last
			// one puts the upstream end first, so the line passes continuously through the seed.
			for(int i = newLinePoints2.Count - 1; i >= 0; --i)
			{
				streamLine.points.Add(newLinePoints2[i]);
				streamLine.directions.Add(newLineDirections2[i]);
				streamLine.colors.Add(newLineColors2[i]);
			}

			// The seed is stored at the exact screen coordinate given and is not checked against
			// the grid or added to it.
			point = new PointF(n_ScreenCoord[0], n_ScreenCoord[1]);
			Col seedColor = new Col();
			streamLine.points.Add(point);
			// The seed's direction is the flow at the seed. Its colour below is computed at
			// currentPos, the seed in volume coordinates, with the same blend the steps use.
			streamLine.directions.Add(BilinearInterpolation.InterpolateFlowVector(currentPos,  m_Dataset));
			switch(m_ColorMode)
			{
				case CONSTANT:
				{
					//CONSTANT
					seedColor = m_LowColor;
					break;
				}
					
				case PRESSURE:
				{
					//PRESSURE
					mag = BilinearInterpolation.InterpolatePressure(currentPos, m_Dataset);
					rate = mag / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
					seedColor.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
					seedColor.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
					seedColor.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
					break;
				}

				case VORTICITY:
				{
					//VORTICITY
					mag2 = BilinearInterpolation.InterpolateVorticity(currentPos, m_Dataset);
					rate = mag2 / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
					seedColor.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
					seedColor.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
					seedColor.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
					break;
				}

				case SPEED:
				{
					//SPEED
					mag3 = BilinearInterpolation.InterpolateVelocity(currentPos, m_Dataset);
					rate = mag3 / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
					seedColor.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
					seedColor.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
					seedColor.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
					break;
				}

				default:
				{
					seedColor = m_LowColor;
					break;
				}
			}
			streamLine.colors.Add(seedColor);

			for(int i = 0; i < newLinePoints1.Count; ++i)
			{
				streamLine.points.Add(newLinePoints1[i]);
				streamLine.directions.Add(newLineDirections1[i]);
				streamLine.colors.Add(newLineColors1[i]);
			}

			// Appending to the shared collection makes the line available to the renderer, which
			// reads its points and directions to derive further seeds.
			m_StreamLines.Add(streamLine);
		}


		/// <summary>
		/// Creates a Stream Line by using the Euler Method.
		/// </summary>
		/// <param name="n_ScreenCoord"></param>
		public override void createRandomStreamline(float[] n_ScreenCoord)
		{
			// Uses the same tracing, joining and colouring as createStreamline, but never calls
			// checkPoint or addPoint. A pass ends only at the bounds, at zero flow or after
			// MAXSTEPS steps, so these lines may run close to or across others, and the grid is
			// left unchanged for later seeds.
			PointF point;
			float rate;
			float mag;
			float mag2;
			float mag3;
			Vector3 currentFlowPoint = new Vector3();
			Vector3 newFlowPoint = new Vector3();
			float[] currentPos = new float[2];
			// Uses the same screen-to-volume mapping as createStreamline: screen x 256 in a
			// 512-wide image over 64 columns becomes 32.
			currentPos[0] = n_ScreenCoord[0] * m_Dataset.VolumeDimension[0] / m_ImageWidth;
			currentPos[1] = n_ScreenCoord[1] * m_Dataset.VolumeDimension[1] / m_ImageHeight;
			float[] newPos = new float[2];

			Vector3 Speed = BilinearInterpolation.InterpolateFlowVector(currentPos, m_Dataset);
			Vector3 negativeSpeed = Speed.getNegativeVector();

			ArrayList newLinePoints1 = new ArrayList();
			ArrayList newLineColors1 = new ArrayList();
			ArrayList newLineDirections1 = new ArrayList();
			ArrayList newLinePoints2 = new ArrayList();
			ArrayList newLineColors2 = new ArrayList();
			ArrayList newLineDirections2 = new ArrayList();
			Col color;

				
			//initial seed point
			currentFlowPoint = new Vector3(currentPos[0], currentPos[1], 0);

			// Without the grid, every forward step that stays inside the bounds and has nonzero
			// flow is stored.
			int steps = 0;
			while( (currentFlowPoint.X <= m_Dataset.VolumeDimension[0]-1) && 
				(currentFlowPoint.Y <= m_Dataset.VolumeDimension[1]-1) && 
				(currentFlowPoint.X > 0) && (currentFlowPoint.Y >0) )
			{
				//calculate new position 
				currentFlowPoint = Vector3.Addition(currentFlowPoint, Speed.multSkalar(m_StepSize));

				newPos = new float[2];
				newPos[0] = currentFlowPoint.X;
				newPos[1] = currentFlowPoint.Y;

				//check new position
				if(newPos[0] < 0 || newPos[0] >= m_Dataset.VolumeDimension[0] - 1)
				{
					break;
				}
				if(newPos[1] < 0 || newPos[1] >= m_Dataset.VolumeDimension[1] - 1)
				{
					break;
				}

				//calculate new velocity
				newFlowPoint = BilinearInterpolation.InterpolateFlowVector(newPos, m_Dataset);

				//check new velocity
				if(newFlowPoint.X == 0 && newFlowPoint.Y == 0 && newFlowPoint.Z == 0)
				{
					break;
				}

				//resolution rate
				Speed.X = newFlowPoint.X;
				Speed.Y = newFlowPoint.Y;
				Speed.Z = newFlowPoint.Z;

				point = new PointF( (currentFlowPoint.X) / m_Dataset.VolumeDimension[0] * m_ImageWidth,
					(currentFlowPoint.Y) / m_Dataset.VolumeDimension[1] * m_ImageHeight);
				newLinePoints1.Add(point);
				newLineDirections1.Add(new Vector3(Speed));

				color = new Col();
				switch(m_ColorMode)
				{
					case CONSTANT:
					{
						//CONSTANT
						newLineColors1.Add(m_LowColor);
						break;
					}
						
					case PRESSURE:
					{
						//PRESSURE
						mag = BilinearInterpolation.InterpolatePressure(newPos, m_Dataset);
						rate = mag / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors1.Add(color);
						break;
					}
						
					case VORTICITY:
					{
						//VORTICITY
						mag2 = BilinearInterpolation.InterpolateVorticity(newPos, m_Dataset);
						rate = mag2 / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors1.Add(color);
						break;
					}
					
					case SPEED:
					{
						//SPEED
						mag3 = BilinearInterpolation.InterpolateVelocity(newPos, m_Dataset);
						rate = mag3 / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors1.Add(color);
						break;
					}

					default:
					{
						newLineColors1.Add(m_LowColor);
						break;
					}
				}

				steps++;
				if(steps > MAXSTEPS)
					break;
			}
			// The backward pass restarts from the seed. As in createStreamline, its stored
			// directions are the reversed flow.
			steps = 0;
			currentFlowPoint = new Vector3(currentPos[0], currentPos[1], 0);
			while( (currentFlowPoint.X <= m_Dataset.VolumeDimension[0] - 1) && 
				(currentFlowPoint.Y <= m_Dataset.VolumeDimension[1] - 1) && 
				(currentFlowPoint.X > 0) && (currentFlowPoint.Y > 0))
			{
				//calculate new position 
				currentFlowPoint = Vector3.Addition(currentFlowPoint, negativeSpeed.multSkalar(m_StepSize));

				newPos = new float[2];
				newPos[0] = currentFlowPoint.X;
				newPos[1] = currentFlowPoint.Y;
				//check new position
				if(newPos[0] < 0 || newPos[0] >= m_Dataset.VolumeDimension[0] - 1)
				{
					break;
				}
				if(newPos[1] < 0 || newPos[1] >= m_Dataset.VolumeDimension[1] - 1)
				{
					break;
				}

				//calculate new velocity
				newFlowPoint = BilinearInterpolation.InterpolateFlowVector(newPos, m_Dataset);
				//check new velocity
				if(newFlowPoint.X == 0 && newFlowPoint.Y == 0 && newFlowPoint.Z == 0)
				{
					break;
				}
				//note: no resolution or scaling to 1 for backward integration
				negativeSpeed = newFlowPoint.getNegativeVector();
				point = new PointF((currentFlowPoint.X) / m_Dataset.VolumeDimension[0] * m_ImageWidth, 
					(currentFlowPoint.Y) / m_Dataset.VolumeDimension[1] * m_ImageHeight);
				newLinePoints2.Add(point);
				newLineDirections2.Add(negativeSpeed);

				color = new Col();
				switch(m_ColorMode)
				{
					case CONSTANT:
					{
						//CONSTANT
						newLineColors2.Add(m_LowColor);
						break;
					}

					case PRESSURE:
					{
						//PRESSURE
						mag = BilinearInterpolation.InterpolatePressure(newPos, m_Dataset);
						rate = mag / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors2.Add(color);
						break;
					}

					case VORTICITY:
					{
						//VORTICITY
						mag2 = BilinearInterpolation.InterpolateVorticity(newPos, m_Dataset);
						rate = mag2 / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors2.Add(color);
						break;
					}
						
					case SPEED:
					{
						//SPEED
						mag3 = BilinearInterpolation.InterpolateVelocity(newPos, m_Dataset);
						rate = mag3 / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
						color.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
						color.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
						color.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
						newLineColors2.Add(color);
						break;
					}

					default:
					{
						newLineColors2.Add(m_LowColor);
						break;
					}
				}
				
				steps++;
				if(steps>MAXSTEPS)
					break;
			}

			//connect Lines
			StreamLine streamLine = new StreamLine();
			streamLine.points = new ArrayList();
			streamLine.directions = new ArrayList();
			streamLine.colors = new ArrayList();

			// Orders the line as reversed backward half, then seed, then forward half, running
			// from upstream to downstream.
			for(int i = newLinePoints2.Count - 1; i >= 0; --i)
			{
				streamLine.points.Add(newLinePoints2[i]);
				streamLine.directions.Add(newLineDirections2[i]);
				streamLine.colors.Add(newLineColors2[i]);
			}

			point = new PointF(n_ScreenCoord[0], n_ScreenCoord[1]);
			Col seedColor = new Col();
			streamLine.points.Add(point);
			streamLine.directions.Add(BilinearInterpolation.InterpolateFlowVector(currentPos,  m_Dataset));
			switch(m_ColorMode)
			{
				case CONSTANT:
				{
					//CONSTANT
					seedColor = m_LowColor;
					break;
				}
					
				case PRESSURE:
				{
					//PRESSURE
					mag = BilinearInterpolation.InterpolatePressure(currentPos, m_Dataset);
					rate = mag / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
					seedColor.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
					seedColor.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
					seedColor.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
					break;
				}

				case VORTICITY:
				{
					//VORTICITY
					mag2 = BilinearInterpolation.InterpolateVorticity(currentPos, m_Dataset);
					rate = mag2 / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
					seedColor.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
					seedColor.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
					seedColor.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
					break;
				}

				case SPEED:
				{
					//SPEED
					mag3 = BilinearInterpolation.InterpolateVelocity(currentPos, m_Dataset);
					rate = mag3 / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
					seedColor.red   = (1 - rate) * m_LowColor.red + rate * m_HighColor.red;
					seedColor.green = (1 - rate) * m_LowColor.green + rate * m_HighColor.green;
					seedColor.blue  = (1 - rate) * m_LowColor.blue + rate * m_HighColor.blue;
					break;
				}

				default:
				{
					seedColor = m_LowColor;
					break;
				}
			}
			streamLine.colors.Add(seedColor);

			for(int i = 0; i < newLinePoints1.Count; ++i)
			{
				streamLine.points.Add(newLinePoints1[i]);
				streamLine.directions.Add(newLineDirections1[i]);
				streamLine.colors.Add(newLineColors1[i]);
			}

			// The line joins the same collection as the grid-checked lines, so it is drawn and
			// read in the same way.
			m_StreamLines.Add(streamLine);
		}
	}
}
