/*
 * Estimates flow values at fractional grid coordinates by bilinear interpolation over the four
 * grid points around them. Every public method floors and ceils the x and y coordinates to find
 * the corners, reads those corners from the dataset and uses the fractions inside the cell as
 * weights. Each quantity then goes through BilinearInterpolate on its own. InterpolateDatasetItem
 * fills a whole item in one pass. The other four methods return one quantity each and fetch the
 * corners again, so calling several of them for one point reads the dataset repeatedly.
 */
using FlowVis.DrawModels;
using System;

namespace FlowVis.Tools
{
    /// <summary>
    /// Holds only static methods; the instance constructor does nothing.
    /// </summary>
    public class BilinearInterpolation
    {
        public BilinearInterpolation()
        {
        }

        public static Dataset.DatasetItem InterpolateDatasetItem(float[] n_GridCoords, Dataset n_Dataset)
        {
            float[] temp = null;
            Dataset.DatasetItem[] corners = null;
            temp = null;
            Dataset.DatasetItem localDatasetItemResult = new Dataset.DatasetItem();

            // Floor and ceiling give the cell corners. On a whole-number coordinate both are
            // equal, the fraction is 0 and the result is that grid point's value. Convert.ToUInt16
            // throws OverflowException for a negative floor, so -0.3, which floors to -1, fails
            // here.
            ushort minC = Convert.ToUInt16(Math.Floor(n_GridCoords[0]));
            ushort maxC = Convert.ToUInt16(Math.Ceiling(n_GridCoords[0]));
            ushort minR = Convert.ToUInt16(Math.Floor(n_GridCoords[1]));
            ushort maxR = Convert.ToUInt16(Math.Ceiling(n_GridCoords[1]));
            
            corners = new Dataset.DatasetItem[FlowVis.Module.CORNERS];
            corners.Initialize();
            // Corner order matters to BilinearInterpolate: 0 is (minC, minR), 1 steps in x, 2
            // steps in y and 3 steps in both.
            corners[0] = n_Dataset.getDatasetItem(minC, minR, 0);
            corners[1] = n_Dataset.getDatasetItem(maxC, minR, 0);
            corners[2] = n_Dataset.getDatasetItem(minC, maxR, 0);
            corners[3] = n_Dataset.getDatasetItem(maxC, maxR, 0);

            // Fractions inside the cell, each in 0..1 for non-negative input; coordinate (5.25,
            // 15.5) gives C = 0.25 and R = 0.5.
            float C = n_GridCoords[0] - minC;
            float R = n_GridCoords[1] - minR;

            temp = new float[FlowVis.Module.CORNERS];
            temp.Initialize();

            // temp is refilled for each quantity and interpolated on its own: X, Y and Z in turn.
            temp[0] = corners[0].flowVector.X;
            temp[1] = corners[1].flowVector.X;
            temp[2] = corners[2].flowVector.X;
            temp[3] = corners[3].flowVector.X;

            float fInterpolated = BilinearInterpolate(temp, C, R);
            temp[0] = corners[0].flowVector.Y;
            temp[1] = corners[1].flowVector.Y;
            temp[2] = corners[2].flowVector.Y;
            temp[3] = corners[3].flowVector.Y;

            float sInterpolated = BilinearInterpolate(temp, C, R);
            temp[0] = corners[0].flowVector.Z;
            temp[1] = corners[1].flowVector.Z;
            temp[2] = corners[2].flowVector.Z;
            temp[3] = corners[3].flowVector.Z;
            float tInterpolated = BilinearInterpolate(temp, C, R);

            // When the interpolated vector is exactly zero, speed, pressure and vorticity are set
            // to 0 instead of being interpolated from the corners.
            if (fInterpolated == 0 && sInterpolated == 0 && tInterpolated == 0)
            {
                localDatasetItemResult.flowVector = Vector3.CreateNormalizedVector(new Vector3(fInterpolated, sInterpolated, tInterpolated));
                localDatasetItemResult.flowSpeed = 0;
                // Sized by NumOfDatasets, but only the PRESSURE and VORTICITY slots are written;
                // the rest keep the array default of 0.
                localDatasetItemResult.extraSkalarValues = new float[(int)n_Dataset.NumOfDatasets];
                localDatasetItemResult.extraSkalarValues.Initialize();
                localDatasetItemResult.extraSkalarValues[(int)Dataset.PRESSURE] = 0;
                localDatasetItemResult.extraSkalarValues[(int)Dataset.VORTICITY] = 0;
            }
            else
            {
                // The direction goes through CreateNormalizedVector, while speed is interpolated
                // separately from the corner speeds, so speed is not taken from the interpolated
                // vector.
                localDatasetItemResult.flowVector = Vector3.CreateNormalizedVector(new Vector3(fInterpolated, sInterpolated, tInterpolated));

                temp[0] = corners[0].flowSpeed;
                temp[1] = corners[1].flowSpeed;
                temp[2] = corners[2].flowSpeed;
                temp[3] = corners[3].flowSpeed;
                fInterpolated = BilinearInterpolate(temp, C, R);
                localDatasetItemResult.flowSpeed = fInterpolated;

                // fInterpolated and sInterpolated are reused, so from here on they hold
                // pressure and vorticity, not vector components.
                temp[0] = corners[0].extraSkalarValues[(int)Dataset.PRESSURE];
                temp[1] = corners[1].extraSkalarValues[(int)Dataset.PRESSURE];
                temp[2] = corners[2].extraSkalarValues[(int)Dataset.PRESSURE];
                temp[3] = corners[3].extraSkalarValues[(int)Dataset.PRESSURE];

                fInterpolated = BilinearInterpolate(temp, C, R);

                temp[0] = corners[0].extraSkalarValues[(int)Dataset.VORTICITY];
                temp[1] = corners[1].extraSkalarValues[(int)Dataset.VORTICITY];
                temp[2] = corners[2].extraSkalarValues[(int)Dataset.VORTICITY];
                temp[3] = corners[3].extraSkalarValues[(int)Dataset.VORTICITY];

                sInterpolated = BilinearInterpolate(temp, C, R);

                // Same layout as in the zero case, so callers can index PRESSURE and VORTICITY in
                // either branch.
                localDatasetItemResult.extraSkalarValues = new float[(int)n_Dataset.NumOfDatasets];
                localDatasetItemResult.extraSkalarValues.Initialize();
                localDatasetItemResult.extraSkalarValues[(int)Dataset.PRESSURE] = fInterpolated;
                localDatasetItemResult.extraSkalarValues[(int)Dataset.VORTICITY] = sInterpolated;


            }
            
            return localDatasetItemResult;
        }

        /// <summary>
        /// Uses the same corners and weights as InterpolateDatasetItem, but returns only the flow
        /// vector after CreateNormalizedVector and does not touch speed or the scalar values.
        /// </summary>
        public static Vector3 InterpolateFlowVector(float[] n_GridCoords, Dataset n_Dataset)
        {
            Dataset.DatasetItem[] corners = null;
            float[] temp = null;

            ushort minC = Convert.ToUInt16(Math.Floor(n_GridCoords[0]));
            ushort maxC = Convert.ToUInt16(Math.Ceiling(n_GridCoords[0]));
            ushort minR = Convert.ToUInt16(Math.Floor(n_GridCoords[1]));
            ushort maxR = Convert.ToUInt16(Math.Ceiling(n_GridCoords[1]));
            corners = new Dataset.DatasetItem[FlowVis.Module.CORNERS];
            corners.Initialize();

            corners[0] = n_Dataset.getDatasetItem(minC, minR, 0);
            corners[1] = n_Dataset.getDatasetItem(maxC, minR, 0);
            corners[2] = n_Dataset.getDatasetItem(minC, maxR, 0);
            corners[3] = n_Dataset.getDatasetItem(maxC, maxR, 0);

            float C = n_GridCoords[0] - minC;
            float R = n_GridCoords[1] - minR;

            temp = new float[FlowVis.Module.CORNERS];
            temp.Initialize();

            temp[0] = corners[0].flowVector.X;
            temp[1] = corners[1].flowVector.X;
            temp[2] = corners[2].flowVector.X;
            temp[3] = corners[3].flowVector.X;

            float fInterpolated = BilinearInterpolate(temp, C, R);

            temp[0] = corners[0].flowVector.Y;
            temp[1] = corners[1].flowVector.Y;
            temp[2] = corners[2].flowVector.Y;
            temp[3] = corners[3].flowVector.Y;

            float sInterpolated = BilinearInterpolate(temp, C, R);

            temp[0] = corners[0].flowVector.Z;
            temp[1] = corners[1].flowVector.Z;
            temp[2] = corners[2].flowVector.Z;
            temp[3] = corners[3].flowVector.Z;

            float tInterpolated = BilinearInterpolate(temp, C, R);

            Vector3 localVectorResult = new Vector3(fInterpolated, sInterpolated, tInterpolated);
            localVectorResult = Vector3.CreateNormalizedVector(localVectorResult);

            return localVectorResult;
        }

        /// <summary>
        /// Interpolates the flowSpeed field of the corners. No vector is involved, so a zero flow
        /// vector does not force 0 here as it does in InterpolateDatasetItem.
        /// </summary>
        public static float InterpolateVelocity(float[] n_GridCoords, Dataset n_Dataset)
        {
            Dataset.DatasetItem[] corners = null;
            float[] temp = null;

            ushort minC = Convert.ToUInt16(Math.Floor(n_GridCoords[0]));
            ushort maxC = Convert.ToUInt16(Math.Ceiling(n_GridCoords[0]));
            ushort minR = Convert.ToUInt16(Math.Floor(n_GridCoords[1]));
            ushort maxR = Convert.ToUInt16(Math.Ceiling(n_GridCoords[1]));

            corners = new Dataset.DatasetItem[FlowVis.Module.CORNERS];
            corners.Initialize();

            corners[0] = n_Dataset.getDatasetItem(minC, minR, 0);
            corners[1] = n_Dataset.getDatasetItem(maxC, minR, 0);
            corners[2] = n_Dataset.getDatasetItem(minC, maxR, 0);
            corners[3] = n_Dataset.getDatasetItem(maxC, maxR, 0);

            float C = n_GridCoords[0] - minC;
            float R = n_GridCoords[1] - minR;

            temp = new float[FlowVis.Module.CORNERS];
            temp.Initialize();

            float speedInterpolated = corners[0].flowSpeed;
            temp[0] = corners[0].flowSpeed;
            temp[1] = corners[1].flowSpeed;
            temp[2] = corners[2].flowSpeed;
            temp[3] = corners[3].flowSpeed;

            speedInterpolated = BilinearInterpolate(temp, C, R);

            return speedInterpolated;
        }

        /// <summary>
        /// Reads only the PRESSURE slot of each corner's extraSkalarValues and interpolates it on
        /// its own.
        /// </summary>
        public static float InterpolatePressure(float[] n_GridCoords, Dataset n_Dataset)
        {
            Dataset.DatasetItem[] corners = null;
            float[] temp = null;

            ushort minC = Convert.ToUInt16(Math.Floor(n_GridCoords[0]));
            ushort maxC = Convert.ToUInt16(Math.Ceiling(n_GridCoords[0]));
            ushort minR = Convert.ToUInt16(Math.Floor(n_GridCoords[1]));
            ushort maxR = Convert.ToUInt16(Math.Ceiling(n_GridCoords[1]));

            corners = new Dataset.DatasetItem[FlowVis.Module.CORNERS];
            corners.Initialize();

            corners[0] = n_Dataset.getDatasetItem(minC, minR, 0);
            corners[1] = n_Dataset.getDatasetItem(maxC, minR, 0);
            corners[2] = n_Dataset.getDatasetItem(minC, maxR, 0);
            corners[3] = n_Dataset.getDatasetItem(maxC, maxR, 0);

            float C = n_GridCoords[0] - minC;
            float R = n_GridCoords[1] - minR;

            temp = new float[FlowVis.Module.CORNERS];
            temp.Initialize();

            float pressureInterpolated = corners[0].extraSkalarValues[(int)Dataset.PRESSURE];
            temp[0] = corners[0].extraSkalarValues[(int)Dataset.PRESSURE];
            temp[1] = corners[1].extraSkalarValues[(int)Dataset.PRESSURE];
            temp[2] = corners[2].extraSkalarValues[(int)Dataset.PRESSURE];
            temp[3] = corners[3].extraSkalarValues[(int)Dataset.PRESSURE];
            pressureInterpolated = BilinearInterpolate(temp, C, R);

            return pressureInterpolated;
        }

        /// <summary>
        /// Works like InterpolatePressure, for the VORTICITY slot.
        /// </summary>
        public static float InterpolateVorticity(float[] n_GridCoords, Dataset n_Dataset)
        {
            Dataset.DatasetItem[] corners = null;
            float[] temp = null;

            ushort minC = Convert.ToUInt16(Math.Floor(n_GridCoords[0]));
            ushort maxC = Convert.ToUInt16(Math.Ceiling(n_GridCoords[0]));
            ushort minR = Convert.ToUInt16(Math.Floor(n_GridCoords[1]));
            ushort maxR = Convert.ToUInt16(Math.Ceiling(n_GridCoords[1]));

            corners = new Dataset.DatasetItem[FlowVis.Module.CORNERS];
            corners.Initialize();

            corners[0] = n_Dataset.getDatasetItem(minC, minR, 0);
            corners[1] = n_Dataset.getDatasetItem(maxC, minR, 0);
            corners[2] = n_Dataset.getDatasetItem(minC, maxR, 0);
            corners[3] = n_Dataset.getDatasetItem(maxC, maxR, 0);

            float C = n_GridCoords[0] - minC;
            float R = n_GridCoords[1] - minR;

            temp = new float[FlowVis.Module.CORNERS];
            temp.Initialize();

            float vorticityInterpolated = corners[0].extraSkalarValues[(int)Dataset.VORTICITY];
            temp[0] = corners[0].extraSkalarValues[(int)Dataset.VORTICITY];
            temp[1] = corners[1].extraSkalarValues[(int)Dataset.VORTICITY];
            temp[2] = corners[2].extraSkalarValues[(int)Dataset.VORTICITY];
            temp[3] = corners[3].extraSkalarValues[(int)Dataset.VORTICITY];
            vorticityInterpolated = BilinearInterpolate(temp, C, R);

            return vorticityInterpolated;
        }

        /// <summary>
        /// Weights each corner by the area of the opposite part of the cell, and the four weights
        /// sum to 1. Example: values 0, 4, 8, 12 with C = 0.25 and R = 0.5 give 4 * 0.125 + 8 *
        /// 0.375 + 12 * 0.125 = 0.5 + 3 + 1.5 = 5.
        /// </summary>
        private static float BilinearInterpolate(float[] n_GridValues, float n_C0, float n_R0)
        {
            float result = n_GridValues[0] * (1 - n_R0) * (1 - n_C0) + n_GridValues[1] * (1 - n_R0) * n_C0 + n_GridValues[2] * n_R0 * (1 - n_C0) + n_GridValues[3] * n_R0 * n_C0;

            return result;
        }
    }
}
