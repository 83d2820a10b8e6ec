/*
 * Traces two-dimensional streamlines through a flow dataset from one seed point, using midpoint
 * (second-order Runge-Kutta) steps in both directions. The seed is converted from image pixels to
 * grid units. A forward branch and a backward branch then advance alternately in one loop, and
 * each branch stops at the grid border, on a failed interpolation, on exactly zero flow, after
 * MAXSTEPS steps, or, in createStreamline only, when m_GridStructure refuses the point. Every kept
 * point is stored in image pixels together with its flow direction and a colour taken from the
 * chosen scalar. The reversed backward list and the forward list are joined into one StreamLine
 * and appended to the base collection.
 */
namespace FlowVis.Tools
{
	/* klasse RungeKuttaStreamLines, die den Streamline mit einem Runge-Kutta Schritt integriert
	*/
	using System;
	using Microsoft.VisualC;
	using System.Windows.Forms;
	using System.Drawing;
	using System.Collections;
	
	
	/// <summary>
	/// Each midpoint step samples the flow half a step ahead of the current point and then moves a
	/// full step along that sample.
	/// </summary>
	public class RungeKuttaStreamLines : StreamLines
	{		
		/// <summary>
		/// Passes everything to the base; both renderers shown pass 0 for n_Dsep and n_Dtest.
		/// </summary>
		public RungeKuttaStreamLines(Dataset n_Dataset, float n_StepSize, float n_ImageWidth, float n_ImageHeight, Color n_HighColor, Color n_LowColor, float n_Dsep, float n_Dtest, byte n_ColorMode)
			: base(n_Dataset, n_StepSize, n_ImageWidth, n_ImageHeight, n_HighColor, n_LowColor, n_Dsep, n_Dtest, n_ColorMode)
		{
		}

		/* Erstellen von Streamlines von einem Startpunkt mit Runge-Kutta-Verfahren
		* die Streamline wird in vorwaerts- und rueckwaertsrichtung erstellt
		*/
		public override void createStreamline(float[] n_ScreenCoord)
		{
			// The suffix _s marks the forward branch and _r the backward branch; the two share one
			// loop and one colour switch layout.
			Vector3 v_PVektor_s = null;
			Vector3 v_PVektor_r = null;
			Vector3 v_FlowVektor_s = null;
			Vector3 v_NegFlowVektor_r = null;
			Vector3 vNeg_FlowVektor = null;
			Vector3 vFlow_Data = null;
			float [] vFloat_PVektor = null, xFloat_QVektor = null;
			bool v_End_s=false, v_End_r=false;
			System.Collections.ArrayList v_Points_s=null, v_Points_r=null;
			System.Collections.ArrayList v_Colors_s=null, v_Colors_r=null;
			System.Collections.ArrayList v_SLDirection_s = null;
			System.Collections.ArrayList v_SLDirection_r = null;
			StreamLines.Col v_Col_s, v_Col_r;
			int i, count_r;
			int count_s;
			float t_Gewicht;
			StreamLines.StreamLine v_SL;
			float nx, ny;
			float tempScalar_s, tempScalar;

			// nx and ny turn image pixels into grid units: a grid 100 cells wide shown 500 pixels
			// wide gives nx = 0.2, so seed x = 250 becomes grid x = 50.
			nx = m_Dataset.VolumeDimension[0] / m_ImageWidth;
			ny = m_Dataset.VolumeDimension[1] / m_ImageHeight;

			// Only entries 0 and 1 are written, so Module.DIMENSION must be at least two; any
			// further entry stays zero.
			xFloat_QVektor = new float[Module.DIMENSION];
			xFloat_QVektor.Initialize();
			
			xFloat_QVektor[0] = n_ScreenCoord[0] * nx;
			xFloat_QVektor[1] = n_ScreenCoord[1] * ny;
			
			// Half step for the midpoint sample: a step size of 0.5 gives 0.25.
			t_Gewicht = m_StepSize / 2;
			
			// Flow at the seed is the first sample for the forward branch, and its negation is the
			// first sample for the backward branch.
			v_FlowVektor_s = BilinearInterpolation.InterpolateFlowVector(xFloat_QVektor, m_Dataset);
			v_NegFlowVektor_r = v_FlowVektor_s.getNegativeVector();

			v_Points_s = new System.Collections.ArrayList();
			v_Points_r = new System.Collections.ArrayList();
			v_SLDirection_s = new System.Collections.ArrayList();
			v_SLDirection_r = new System.Collections.ArrayList();
			v_Colors_s = new System.Collections.ArrayList();
			v_Colors_r = new System.Collections.ArrayList();
			v_End_s =false;
			v_End_r =false;
			v_PVektor_s=new Vector3(xFloat_QVektor[0],xFloat_QVektor[1],0.0f);
			v_PVektor_r=new Vector3(xFloat_QVektor[0],xFloat_QVektor[1],0.0f);
			
			// Moves the forward start one midpoint step against the flow, so the forward branch
			// begins behind the seed and its first step lands back near it, while the backward
			// branch starts at the seed itself.
			vNeg_FlowVektor = Vector3.Addition(v_PVektor_s, v_NegFlowVektor_r.multSkalar(t_Gewicht));
			vNeg_FlowVektor = BilinearInterpolation.InterpolateFlowVector(vNeg_FlowVektor.getFloatArrayOfVector(),m_Dataset);
			vNeg_FlowVektor = vNeg_FlowVektor.getNegativeVector();

			v_PVektor_s = Vector3.Addition(v_PVektor_s, vNeg_FlowVektor.multSkalar(m_StepSize));

			// PointF is a struct, so each Add boxes a copy; reusing pointTemp leaves points
			// already recorded unchanged.
			System.Drawing.PointF pointTemp = new PointF();
			count_r = 0;
			count_s=0;
			// Each pass advances every branch still running by one step, so forward and backward
			// points are produced alternately until both have ended.
			while (!v_End_r || !v_End_s)
			{
				// Border test on the current point: with 100 cells in x, x must lie in [1, 98),
				// which keeps the point away from the outermost cells; y is tested the same way.
				if ((v_PVektor_s.X < 1) || (v_PVektor_s.X >= (m_Dataset.VolumeDimension[0]-2)) || (v_PVektor_s.Y < 1) || (v_PVektor_s.Y >= (m_Dataset.VolumeDimension[1]-2)))
				{
					v_End_s = true;
				}
				 
				if ((v_PVektor_r.X < 1) || (v_PVektor_r.X >= (m_Dataset.VolumeDimension[0]-2)) || (v_PVektor_r.Y < 1) || (v_PVektor_r.Y >= (m_Dataset.VolumeDimension[1]-2)))
				{
					v_End_r = true;
				}
				 
				if (!v_End_s) 
				{
					// Midpoint position: current point plus the last flow sample times half the
					// step; the variable holds this position until the next line replaces it with
					// the flow sampled there.
					v_FlowVektor_s = Vector3.Addition(v_PVektor_s, (v_FlowVektor_s.multSkalar(t_Gewicht)));
					try
					{
						v_FlowVektor_s = BilinearInterpolation.InterpolateFlowVector(v_FlowVektor_s.getFloatArrayOfVector(),m_Dataset);
						// Full step along the flow sampled at the midpoint.
						v_PVektor_s = Vector3.Addition(v_PVektor_s, (v_FlowVektor_s.multSkalar(m_StepSize)));
						
						// A point refused by m_GridStructure ends the branch before it is
						// registered or recorded; continue skips the backward step for this pass
						// only, and the loop runs it on the next pass.
						if (!m_GridStructure.checkPoint(v_PVektor_s.X,v_PVektor_s.Y))
						{
							v_End_s =true;
							continue;
						}
						// Registering the point makes it count in this branch's and the backward
						// branch's later checkPoint calls.
						m_GridStructure.addPoint(v_PVektor_s.X,v_PVektor_s.Y);
							
						vFloat_PVektor = v_PVektor_s.getFloatArrayOfVector();
						// Flow at the new point serves both for the zero test and as the first
						// sample of the next step.
						vFlow_Data = BilinearInterpolation.InterpolateFlowVector(vFloat_PVektor,m_Dataset);							
					}
					catch (System.Exception)
					{
						// Any exception from the midpoint step, the grid structure or the
						// interpolation ends only this branch; the other keeps going.
						v_End_s = true;
						continue;
					}

					// Only an exactly zero flow vector ends the branch, and that point is not
					// recorded; very small but nonzero flow continues.
					if ((vFlow_Data.X==0.0f) && (vFlow_Data.Y==0.0f) && (vFlow_Data.Z==0.0f))
					{
						v_End_s=true;
					}
					else
					{
						// Copying the components makes v_FlowVektor_s the flow at the new point,
						// the base for the next midpoint.
						v_FlowVektor_s.X=vFlow_Data.X;
						v_FlowVektor_s.Y=vFlow_Data.Y;
						v_FlowVektor_s.Z=vFlow_Data.Z;

						// Back to image pixels: grid x = 20 with 100 cells and a width of 500
						// gives 100 pixels.
						pointTemp.X = v_PVektor_s.X / m_Dataset.VolumeDimension[0] * m_ImageWidth;
						pointTemp.Y = v_PVektor_s.Y / m_Dataset.VolumeDimension[1] * m_ImageHeight;

						v_Points_s.Add(pointTemp);

						// The direction list stays index-aligned with the point list; forward
						// directions point along the flow.
						v_SLDirection_s.Add(v_FlowVektor_s);
					
						v_Col_s = new StreamLines.Col();
						// CONSTANT and any unknown mode record m_LowColor itself; the three scalar
						// modes record a blended Col.
						switch (m_ColorMode)
						{
							case CONSTANT:
								v_Colors_s.Add(m_LowColor);
								break;
							case PRESSURE:
								// The scalar is divided by the dataset maximum for that quantity
								// and gives the mix weight t: pressure 30 with maximum 120 gives t
								// = 0.25, so each channel is 0.75 of low plus 0.25 of high; a
								// scalar of zero gives LowColor and the maximum gives HighColor.
								tempScalar_s = BilinearInterpolation.InterpolatePressure(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar_s =  tempScalar_s / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
								// Farbe interpolieren
								v_Col_s.red = (1.0f - tempScalar_s) * m_LowColor.red + tempScalar_s * m_HighColor.red;
								v_Col_s.green = (1.0f - tempScalar_s) * m_LowColor.green + tempScalar_s * m_HighColor.green;
								v_Col_s.blue = (1.0f - tempScalar_s) * m_LowColor.blue + tempScalar_s * m_HighColor.blue;
								v_Colors_s.Add(v_Col_s);
								break;
							case VORTICITY:
								// Same normalise-and-mix as pressure, weighted by the vorticity
								// maximum.
								tempScalar_s = BilinearInterpolation.InterpolateVorticity(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar_s =  tempScalar_s / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
								// Farbe interpolieren
								v_Col_s.red = (1.0f - tempScalar_s) * m_LowColor.red + tempScalar_s * m_HighColor.red;
								v_Col_s.green = (1.0f - tempScalar_s) * m_LowColor.green + tempScalar_s * m_HighColor.green;
								v_Col_s.blue = (1.0f - tempScalar_s) * m_LowColor.blue + tempScalar_s * m_HighColor.blue;
								v_Colors_s.Add(v_Col_s);
								break;
							case SPEED:
								// The value InterpolateVelocity returns, normalised by the SPEED
								// maximum and mixed the same way.
								tempScalar_s = BilinearInterpolation.InterpolateVelocity(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar_s =  tempScalar_s / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
								// Farbe interpolieren
								v_Col_s.red = (1.0f - tempScalar_s) * m_LowColor.red + tempScalar_s * m_HighColor.red;
								v_Col_s.green = (1.0f - tempScalar_s) * m_LowColor.green + tempScalar_s * m_HighColor.green;
								v_Col_s.blue = (1.0f - tempScalar_s) * m_LowColor.blue + tempScalar_s * m_HighColor.blue;
								v_Colors_s.Add(v_Col_s);
								break;
							default:
								v_Colors_s.Add(m_LowColor);
								break;
						}

						// The branch ends once the count exceeds MAXSTEPS, so it records at most
						// MAXSTEPS + 1 points.
						count_s++;
						if (count_s>MAXSTEPS)
						{
							v_End_s = true;
						}
					}
				}
					
				if (!v_End_r) 
				{
					// Backward branch: the same midpoint step, but the sampled flow is negated
					// before use, so the point moves against the flow.
					v_NegFlowVektor_r = Vector3.Addition(v_PVektor_r, (v_NegFlowVektor_r.multSkalar(t_Gewicht)));
					try
					{
						v_NegFlowVektor_r = BilinearInterpolation.InterpolateFlowVector(v_NegFlowVektor_r.getFloatArrayOfVector(),m_Dataset);
						v_NegFlowVektor_r = v_NegFlowVektor_r.getNegativeVector();
						v_PVektor_r = Vector3.Addition(v_PVektor_r, (v_NegFlowVektor_r.multSkalar(m_StepSize)));
						
						// Same spacing test as the forward branch; a refusal ends only the
						// backward branch.
						if (!m_GridStructure.checkPoint(v_PVektor_r.X,v_PVektor_r.Y))
						{
							v_End_r =true;
							continue;
						}
						m_GridStructure.addPoint(v_PVektor_r.X,v_PVektor_r.Y);

						vFloat_PVektor = v_PVektor_r.getFloatArrayOfVector();
						vFlow_Data = BilinearInterpolation.InterpolateFlowVector(vFloat_PVektor,m_Dataset);					
					}
					catch (System.Exception)
					{
						v_End_r = true;
						continue;
					}
							
					if ((vFlow_Data.X==0.0f) && (vFlow_Data.Y==0.0f) && (vFlow_Data.Z==0.0f))
					{
						v_End_r=true;
					}
					else
					{
						// Stores the negated flow, so backward directions point upstream and the
						// next midpoint again moves against the flow.
						v_NegFlowVektor_r = vFlow_Data.getNegativeVector();

						pointTemp.X = v_PVektor_r.X / m_Dataset.VolumeDimension[0] * m_ImageWidth;
						pointTemp.Y = v_PVektor_r.Y / m_Dataset.VolumeDimension[1] * m_ImageHeight;

						v_Points_r.Add(pointTemp);

						v_SLDirection_r.Add(v_NegFlowVektor_r);

						v_Col_r = new StreamLines.Col();
						switch (m_ColorMode)
						{
							case CONSTANT:
								v_Colors_r.Add(m_LowColor);
								break;
							case PRESSURE:
								// Colours for backward points follow the same rules, taken at the
								// backward point's position.
								tempScalar = BilinearInterpolation.InterpolatePressure(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar =  tempScalar / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
								// Farbe interpolieren
								v_Col_r.red = (1.0f - tempScalar) * m_LowColor.red + tempScalar * m_HighColor.red;
								v_Col_r.green = (1.0f - tempScalar) * m_LowColor.green + tempScalar * m_HighColor.green;
								v_Col_r.blue = (1.0f - tempScalar) * m_LowColor.blue + tempScalar * m_HighColor.blue;
								v_Colors_r.Add(v_Col_r);
								break;
							case VORTICITY:
								tempScalar = BilinearInterpolation.InterpolateVorticity(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar =  tempScalar / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
								// Farbe interpolieren
								v_Col_r.red = (1.0f - tempScalar) * m_LowColor.red + tempScalar * m_HighColor.red;
								v_Col_r.green = (1.0f - tempScalar) * m_LowColor.green + tempScalar * m_HighColor.green;
								v_Col_r.blue = (1.0f - tempScalar) * m_LowColor.blue + tempScalar * m_HighColor.blue;
								v_Colors_r.Add(v_Col_r);
								break;
							case SPEED:
								tempScalar = BilinearInterpolation.InterpolateVelocity(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar =  tempScalar / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
								// Farbe interpolieren
								v_Col_r.red = (1.0f - tempScalar) * m_LowColor.red + tempScalar * m_HighColor.red;
								v_Col_r.green = (1.0f - tempScalar) * m_LowColor.green + tempScalar * m_HighColor.green;
								v_Col_r.blue = (1.0f - tempScalar) * m_LowColor.blue + tempScalar * m_HighColor.blue;
								v_Colors_r.Add(v_Col_r);
								break;
							default:
								v_Colors_r.Add(m_LowColor);
								break;
						}

						// Same step cap as the forward branch, counted separately.
						count_r++;
						if (count_r>MAXSTEPS)
						{
							v_End_r = true;
						}
					}
				}
			}

			// Join: backward points in reverse order, then forward points, so the line runs from
			// its upstream end past the seed to its downstream end, with points, directions and
			// colours kept index-aligned.
			v_SL = new StreamLines.StreamLine();
			v_SL.points = new System.Collections.ArrayList();
			v_SL.directions = new System.Collections.ArrayList();
			v_SL.colors = new System.Collections.ArrayList();
			for (i=v_Points_r.Count - 1; i >= 0; i--)
			{
				v_SL.points.Add(v_Points_r[i]);
				v_SL.directions.Add(v_SLDirection_r[i]);
				v_SL.colors.Add(v_Colors_r[i]);
			}
			for (i=0; i < v_Points_s.Count; i++)
			{
				v_SL.points.Add(v_Points_s[i]);
				v_SL.directions.Add(v_SLDirection_s[i]);
				v_SL.colors.Add(v_Colors_s[i]);
			}
			// Appended even when both branches ended at once and the line has no points.
			m_StreamLines.Add(v_SL);
		}

		//Erstellen von Streamlines von einem zufaelligen Startpunkt mit Runge-Kutta-Verfahren
		//die Streamline wird in vorwaerts- und rueckwaertsrichtung erstellt
		// biliniear Verfahren
		
		public override void createRandomStreamline(float[] n_ScreenCoord)
		{
			// Same tracing as createStreamline but without checkPoint or addPoint, so this line
			// neither stops near existing lines nor marks cells for later ones; both renderers
			// call this form.
			Vector3 v_PVektor_s = null;
			Vector3 v_PVektor_r = null;
			Vector3 v_FlowVektor_s = null;
			Vector3 v_NegFlowVektor_r = null;
			Vector3 vNeg_FlowVektor = null;
			Vector3 vFlow_Data = null;
			float [] vFloat_PVektor = null, xFloat_QVektor = null;
			bool v_End_s=false, v_End_r=false;
			System.Collections.ArrayList v_Points_s=null, v_Points_r=null;
			System.Collections.ArrayList v_Colors_s=null, v_Colors_r=null;
			System.Collections.ArrayList v_SLDirection_s = null;
			System.Collections.ArrayList v_SLDirection_r = null;
			StreamLines.Col v_Col_s, v_Col_r;
			int i, count_r;
			int count_s;
			float t_Gewicht;
			StreamLines.StreamLine v_SL;
			float nx, ny;
			float tempScalar_s, tempScalar;

			// Seed conversion, half step and starting samples match createStreamline.
			nx = m_Dataset.VolumeDimension[0] / m_ImageWidth;
			ny = m_Dataset.VolumeDimension[1] / m_ImageHeight;

			xFloat_QVektor = new float[Module.DIMENSION];
			xFloat_QVektor.Initialize();
			
			xFloat_QVektor[0] = n_ScreenCoord[0] * nx;
			xFloat_QVektor[1] = n_ScreenCoord[1] * ny;
			
			t_Gewicht = m_StepSize / 2;
			
			v_FlowVektor_s = BilinearInterpolation.InterpolateFlowVector(xFloat_QVektor, m_Dataset);
			v_NegFlowVektor_r = v_FlowVektor_s.getNegativeVector();

			v_Points_s = new System.Collections.ArrayList();
			v_Points_r = new System.Collections.ArrayList();
			v_SLDirection_s = new System.Collections.ArrayList();
			v_SLDirection_r = new System.Collections.ArrayList();
			v_Colors_s = new System.Collections.ArrayList();
			v_Colors_r = new System.Collections.ArrayList();
			v_End_s =false;
			v_End_r =false;
			v_PVektor_s=new Vector3(xFloat_QVektor[0],xFloat_QVektor[1],0.0f);
			v_PVektor_r=new Vector3(xFloat_QVektor[0],xFloat_QVektor[1],0.0f);
			
			vNeg_FlowVektor = Vector3.Addition(v_PVektor_s, v_NegFlowVektor_r.multSkalar(t_Gewicht));
			vNeg_FlowVektor = BilinearInterpolation.InterpolateFlowVector(vNeg_FlowVektor.getFloatArrayOfVector(),m_Dataset);
			vNeg_FlowVektor = vNeg_FlowVektor.getNegativeVector();

			// Same one-step backward offset of the forward start point as in createStreamline.
			v_PVektor_s = Vector3.Addition(v_PVektor_s, vNeg_FlowVektor.multSkalar(m_StepSize));

			System.Drawing.PointF pointTemp = new PointF();
			count_r = 0;
			count_s=0;
			// Alternating loop; each branch ends on its own conditions, and the loop stops when
			// both have ended.
			while (!v_End_r || !v_End_s)
			{
				// Same border rule: each coordinate must stay at least 1 and below the dimension
				// minus 2.
				if ((v_PVektor_s.X < 1) || (v_PVektor_s.X >= (m_Dataset.VolumeDimension[0]-2)) || (v_PVektor_s.Y < 1) || (v_PVektor_s.Y >= (m_Dataset.VolumeDimension[1]-2)))
				{
					v_End_s = true;
				}
				 
				if ((v_PVektor_r.X < 1) || (v_PVektor_r.X >= (m_Dataset.VolumeDimension[0]-2)) || (v_PVektor_r.Y < 1) || (v_PVektor_r.Y >= (m_Dataset.VolumeDimension[1]-2)))
				{
					v_End_r = true;
				}
				 
				if (!v_End_s) 
				{
					v_FlowVektor_s = Vector3.Addition(v_PVektor_s, (v_FlowVektor_s.multSkalar(t_Gewicht)));
					try
					{
						v_FlowVektor_s = BilinearInterpolation.InterpolateFlowVector(v_FlowVektor_s.getFloatArrayOfVector(),m_Dataset);
						// With no spacing test, the new point goes straight to interpolation and
						// is kept whenever the flow there is nonzero.
						v_PVektor_s = Vector3.Addition(v_PVektor_s, (v_FlowVektor_s.multSkalar(m_StepSize)));
						vFloat_PVektor = v_PVektor_s.getFloatArrayOfVector();
						vFlow_Data = BilinearInterpolation.InterpolateFlowVector(vFloat_PVektor,m_Dataset);							
					}
					catch (System.Exception)
					{
						v_End_s = true;
						continue;
					}

					// Exactly zero flow ends the forward branch and drops the point.
					if ((vFlow_Data.X==0.0f) && (vFlow_Data.Y==0.0f) && (vFlow_Data.Z==0.0f))
					{
						v_End_s=true;
					}
					else
					{
						v_FlowVektor_s.X=vFlow_Data.X;
						v_FlowVektor_s.Y=vFlow_Data.Y;
						v_FlowVektor_s.Z=vFlow_Data.Z;

						// Grid units back to image pixels with the inverse of nx and ny.
						pointTemp.X = v_PVektor_s.X / m_Dataset.VolumeDimension[0] * m_ImageWidth;
						pointTemp.Y = v_PVektor_s.Y / m_Dataset.VolumeDimension[1] * m_ImageHeight;

						v_Points_s.Add(pointTemp);

						v_SLDirection_s.Add(v_FlowVektor_s);
					
						v_Col_s = new StreamLines.Col();
						// Same colour rules as createStreamline: low colour for CONSTANT and
						// unknown modes, a linear mix for scalar modes.
						switch (m_ColorMode)
						{
							case CONSTANT:
								v_Colors_s.Add(m_LowColor);
								break;
							case PRESSURE:
								tempScalar_s = BilinearInterpolation.InterpolatePressure(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar_s =  tempScalar_s / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
								// Farbe interpolieren
								v_Col_s.red = (1.0f - tempScalar_s) * m_LowColor.red + tempScalar_s * m_HighColor.red;
								v_Col_s.green = (1.0f - tempScalar_s) * m_LowColor.green + tempScalar_s * m_HighColor.green;
								v_Col_s.blue = (1.0f - tempScalar_s) * m_LowColor.blue + tempScalar_s * m_HighColor.blue;
								v_Colors_s.Add(v_Col_s);
								break;
							case VORTICITY:
								tempScalar_s = BilinearInterpolation.InterpolateVorticity(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar_s =  tempScalar_s / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
								// Farbe interpolieren
								v_Col_s.red = (1.0f - tempScalar_s) * m_LowColor.red + tempScalar_s * m_HighColor.red;
								v_Col_s.green = (1.0f - tempScalar_s) * m_LowColor.green + tempScalar_s * m_HighColor.green;
								v_Col_s.blue = (1.0f - tempScalar_s) * m_LowColor.blue + tempScalar_s * m_HighColor.blue;
								v_Colors_s.Add(v_Col_s);
								break;
							case SPEED:
								tempScalar_s = BilinearInterpolation.InterpolateVelocity(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar_s =  tempScalar_s / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
								// Farbe interpolieren
								v_Col_s.red = (1.0f - tempScalar_s) * m_LowColor.red + tempScalar_s * m_HighColor.red;
								v_Col_s.green = (1.0f - tempScalar_s) * m_LowColor.green + tempScalar_s * m_HighColor.green;
								v_Col_s.blue = (1.0f - tempScalar_s) * m_LowColor.blue + tempScalar_s * m_HighColor.blue;
								v_Colors_s.Add(v_Col_s);
								break;
							default:
								v_Colors_s.Add(m_LowColor);
								break;
						}

						count_s++;
						// At most MAXSTEPS + 1 forward points.
						if (count_s>MAXSTEPS)
						{
							v_End_s = true;
						}
					}
				}
					
				if (!v_End_r) 
				{
					v_NegFlowVektor_r = Vector3.Addition(v_PVektor_r, (v_NegFlowVektor_r.multSkalar(t_Gewicht)));
					try
					{
						v_NegFlowVektor_r = BilinearInterpolation.InterpolateFlowVector(v_NegFlowVektor_r.getFloatArrayOfVector(),m_Dataset);
						v_NegFlowVektor_r = v_NegFlowVektor_r.getNegativeVector();
						// Step against the flow using the negated midpoint sample.
						v_PVektor_r = Vector3.Addition(v_PVektor_r, (v_NegFlowVektor_r.multSkalar(m_StepSize)));
						vFloat_PVektor = v_PVektor_r.getFloatArrayOfVector();
						vFlow_Data = BilinearInterpolation.InterpolateFlowVector(vFloat_PVektor,m_Dataset);					
					}
					catch (System.Exception)
					{
						v_End_r = true;
						continue;
					}
							
					if ((vFlow_Data.X==0.0f) && (vFlow_Data.Y==0.0f) && (vFlow_Data.Z==0.0f))
					{
						v_End_r=true;
					}
					else
					{
						// Negated flow is both the stored direction and the next step's sample.
						v_NegFlowVektor_r = vFlow_Data.getNegativeVector();

						pointTemp.X = v_PVektor_r.X / m_Dataset.VolumeDimension[0] * m_ImageWidth;
						pointTemp.Y = v_PVektor_r.Y / m_Dataset.VolumeDimension[1] * m_ImageHeight;

						v_Points_r.Add(pointTemp);

						v_SLDirection_r.Add(v_NegFlowVektor_r);

						v_Col_r = new StreamLines.Col();
						switch (m_ColorMode)
						{
							case CONSTANT:
								v_Colors_r.Add(m_LowColor);
								break;
							case PRESSURE:
								tempScalar = BilinearInterpolation.InterpolatePressure(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar =  tempScalar / m_Dataset.MaximumSkalarValues[Dataset.PRESSURE];
								// Farbe interpolieren
								v_Col_r.red = (1.0f - tempScalar) * m_LowColor.red + tempScalar * m_HighColor.red;
								v_Col_r.green = (1.0f - tempScalar) * m_LowColor.green + tempScalar * m_HighColor.green;
								v_Col_r.blue = (1.0f - tempScalar) * m_LowColor.blue + tempScalar * m_HighColor.blue;
								v_Colors_r.Add(v_Col_r);
								break;
							case VORTICITY:
								tempScalar = BilinearInterpolation.InterpolateVorticity(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar =  tempScalar / m_Dataset.MaximumSkalarValues[Dataset.VORTICITY];
								// Farbe interpolieren
								v_Col_r.red = (1.0f - tempScalar) * m_LowColor.red + tempScalar * m_HighColor.red;
								v_Col_r.green = (1.0f - tempScalar) * m_LowColor.green + tempScalar * m_HighColor.green;
								v_Col_r.blue = (1.0f - tempScalar) * m_LowColor.blue + tempScalar * m_HighColor.blue;
								v_Colors_r.Add(v_Col_r);
								break;
							case SPEED:
								tempScalar = BilinearInterpolation.InterpolateVelocity(vFloat_PVektor,m_Dataset);
								// Normalisieren
								tempScalar =  tempScalar / m_Dataset.MaximumSkalarValues[Dataset.SPEED];
								// Farbe interpolieren
								v_Col_r.red = (1.0f - tempScalar) * m_LowColor.red + tempScalar * m_HighColor.red;
								v_Col_r.green = (1.0f - tempScalar) * m_LowColor.green + tempScalar * m_HighColor.green;
								v_Col_r.blue = (1.0f - tempScalar) * m_LowColor.blue + tempScalar * m_HighColor.blue;
								v_Colors_r.Add(v_Col_r);
								break;
							default:
								v_Colors_r.Add(m_LowColor);
								break;
						}

						count_r++;
						if (count_r>MAXSTEPS)
						{
							v_End_r = true;
						}
					}
				}
			}

			// Reversed backward points followed by forward points form one line in flow order.
			v_SL = new StreamLines.StreamLine();
			v_SL.points = new System.Collections.ArrayList();
			v_SL.directions = new System.Collections.ArrayList();
			v_SL.colors = new System.Collections.ArrayList();
			for (i=v_Points_r.Count - 1; i >= 0; i--)
			{
				v_SL.points.Add(v_Points_r[i]);
				v_SL.directions.Add(v_SLDirection_r[i]);
				v_SL.colors.Add(v_Colors_r[i]);
			}
			for (i=0; i < v_Points_s.Count; i++)
			{
				v_SL.points.Add(v_Points_s[i]);
				v_SL.directions.Add(v_SLDirection_s[i]);
				v_SL.colors.Add(v_Colors_s[i]);
			}
			// Added to the base collection whatever its length, including zero points.
			m_StreamLines.Add(v_SL);
		}
	}
}
