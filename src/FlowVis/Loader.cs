/*
 * Turns the first slice of a scattered sample set into a regular 2D grid and uploads that grid to
 * Direct3D textures. The constructor sizes the grid from the sample counts and the grid's aspect
 * ratio. Resample then snaps each sample to its nearest cell and fills gaps along rows with
 * InterpolateRow, then along columns with InterpolateColumn, with NaN marking empty cells. From
 * that grid the constructor builds a 16-bit and a 32-bit float texture of normalized speed,
 * pressure and vorticity, a float texture of raw velocity, and an array of unit velocity vectors.
 * The grid lives only during construction, so everything that reads it must be built before it is
 * dropped.
 */
using System;

namespace Flowvis
{
    /// <summary>
    /// All work happens in the constructor; afterwards an instance only holds its inputs and the
    /// results built from them.
    /// </summary>
    class Loader
{
        private Gui.SamplePoint[,,] data; //Werte
        /// <summary>
        /// Working grid of gridExpSize cells, indexed [x, y]; NaN in velocity.X marks a cell with
        /// no value yet. It is set to null at the end of the constructor.
        /// </summary>
        private Gui.SamplePoint[,] resampledData;
        private Microsoft.DirectX.Vector3[,] streamvectors;
        /// <summary>
        /// Cell count along the longer side of the grid: the larger of the two sample counts.
        /// </summary>
        private float resolution;
        private Microsoft.DirectX.Direct3D.Texture dataTexture32F, dataTexture16, streamVecTexture;
        private Microsoft.DirectX.Direct3D.Device device;
        /// <summary>
        /// Shared settings; the constructor writes gridExpSize into it, and every later step takes
        /// its grid size from there.
        /// </summary>
        private Gui.MainData md;
        /// <summary>
        /// Minimum and maximum speed, pressure and vorticity, used to map the data texture channels
        /// into 0..1.
        /// </summary>
        private Gui.Extremwerte _extremWerte;


        public Loader(Gui.SamplePoint[,,] data, Gui.MainData mainData, Gui.Extremwerte extrem, Microsoft.DirectX.Direct3D.Device device)
        {
            this.data = data;
            this.md = mainData;
            _extremWerte = extrem;
            resolution = (mainData._countX>mainData._countY ? mainData._countX : mainData._countY);
            this.device = device;

            // The longer side gets resolution cells, and the shorter side is scaled by the aspect
            // ratio and rounded. Example: resolution 100 and gridSize 4 by 2 give 100 by 50 cells;
            // gridSize 2 by 4 gives 50 by 100; equal sides give 100 by 100.
            if (md.gridSize.X > md.gridSize.Y)
                md.gridExpSize = new Microsoft.DirectX.Vector3(resolution, (float)Math.Round(resolution/(md.gridSize.X/md.gridSize.Y)), 1);
            else
                md.gridExpSize = new Microsoft.DirectX.Vector3((float)Math.Round(resolution*(md.gridSize.X/md.gridSize.Y)), resolution, 1);


            resampledData = new Gui.SamplePoint[(int)md.gridExpSize.X, (int)md.gridExpSize.Y];

            // Must run before the texture builders, which read resampledData.
            Resample();
            //create data textures
            dataTexture16 = GenerateDataTexture(Microsoft.DirectX.Direct3D.Format.A16B16G16R16);
            dataTexture32F = GenerateDataTexture(Microsoft.DirectX.Direct3D.Format.A32B32G32R32F);
            // Receives the raw velocities; only the streamvectors copies below are normalized.
            streamVecTexture = GenerateStreamvectorTexture();


            
            //streamvectors generieren auf resampledData
            streamvectors = new Microsoft.DirectX.Vector3[(int)md.gridExpSize.X, (int)md.gridExpSize.Y];
            for (int i = 0; i < (int)md.gridExpSize.X; i++)
            {
                for (int j = 0; j < (int)md.gridExpSize.Y; j++)
                {
                    // Vector3 is a value type, so normalizing this copy leaves resampledData
                    // unchanged.
                    streamvectors[i, j] = resampledData[i, j].velocity;
                    // A zero velocity stays zero, and a cell still NaN
                    // after interpolation stays NaN.
                    streamvectors[i, j].Normalize();
                }
               
            }
            // Drops the working grid once the textures and vectors exist; the methods that read it
            // must not run after this.
            resampledData = null;
        }


        /// <summary>
        /// Fills resampledData in three passes: every cell to NaN, nearest-cell placement of each
        /// sample, then linear gap filling along rows and afterwards along columns. Because the
        /// column pass runs second, it can start from and end on row-filled cells. A cell that lies
        /// between known cells neither in its row nor, after the row pass, in its column keeps NaN.
        /// </summary>
        private void Resample()
        {
            for (int i = 0; i < (int)md.gridExpSize.X; i++)
            {
                for (int j = 0; j < (int)md.gridExpSize.Y; j++)
                {
                    // NaN is the empty-cell marker; the later passes test only velocity.X for it.
                    resampledData[i, j].velocity.X = float.NaN;
                    resampledData[i, j].velocity.Y = float.NaN;
                    resampledData[i, j].velocity.Z = float.NaN;
                    resampledData[i, j].pressure = float.NaN;
                    resampledData[i, j].vorticity = float.NaN;
                }
            }
           
            // Only slice 0 of data is read, indexed [0, j, i] with j as the y index and i as the x
            // index.
            for (int i = 0; i < md._countX; i++)
            {
                for (int j = 0; j < md._countY; j++)
                {
                    Microsoft.DirectX.Vector3 tmp = data[0, j, i].position;
                   
                    // Converts the position into cell units. Example: gridMinPos.X 0, gridSize.X
                    // 4, gridExpSize.X 101, position 2 gives 50.
                    tmp.X = (tmp.X - (md.gridMinPos.X)) / md.gridSize.X*(md.gridExpSize.X - 1);
                    tmp.Y = (tmp.Y - (md.gridMinPos.Y)) / md.gridSize.Y * (md.gridExpSize.Y - 1);
                    tmp.Z = 0;
                    // Clamping puts positions outside gridMinPos..gridMinPos+gridSize on the
                    // border cells.
                    tmp.X = (tmp.X < 0 ? 0 : tmp.X);
                    tmp.X = (tmp.X > (md.gridExpSize.X -1) ? (md.gridExpSize.X -1): tmp.X);
                    tmp.Y = (tmp.Y < 0 ? 0 : tmp.Y);
                    tmp.Y = (tmp.Y > (md.gridExpSize.Y - 1) ? (md.gridExpSize.Y - 1) : tmp.Y);
                    // Each sample goes to the nearest cell; if several land in one cell, the last
                    // one read overwrites the others.
                    resampledData[(int)Math.Round(tmp.X), (int)Math.Round(tmp.Y)].velocity.X = data[0, j, i].velocity.X;
                    resampledData[(int)Math.Round(tmp.X), (int)Math.Round(tmp.Y)].velocity.Y = data[0, j, i].velocity.Y;
                    resampledData[(int)Math.Round(tmp.X), (int)Math.Round(tmp.Y)].velocity.Z = data[0, j, i].velocity.Z;
                    resampledData[(int)Math.Round(tmp.X), (int)Math.Round(tmp.Y)].pressure = data[0, j, i].pressure;
                    resampledData[(int)Math.Round(tmp.X), (int)Math.Round(tmp.Y)].vorticity = data[0, j, i].vorticity;
                  
                }
            }

            //InterpolateRows
            for (int gridY = 0; gridY < (int)md.gridExpSize.Y; gridY++)
            {
                for (int gridX = 0; gridX < (int)md.gridExpSize.X; )
                {
                    // float.CompareTo treats NaN as equal to NaN, so == 0 tests for NaN and != 0
                    // for a value. A gap starts where a known cell is followed by an empty one,
                    // and the scan resumes at the index InterpolateRow returns, so each gap is
                    // filled once.
                    if (resampledData[gridX, gridY].velocity.X.CompareTo(float.NaN) != 0  && gridX + 1 < md.gridExpSize.X && resampledData[gridX+1, gridY].velocity.X.CompareTo(float.NaN) == 0)
                        gridX = InterpolateRow(resampledData[gridX, gridY], gridX, gridY);
                    else
                        gridX++;
                }
            }


            //InterpolateColumns
            for (int gridX = 0; gridX < (int)md.gridExpSize.X; gridX++)
            {
                // Same scan as the row pass, down each column, working on the grid the row pass
                // has already filled.
                for (int gridY = 0; gridY < (int)md.gridExpSize.Y; )
                {
                    if (resampledData[gridX, gridY].velocity.X.CompareTo(float.NaN) != 0 && gridY + 1 < md.gridExpSize.Y && resampledData[gridX, gridY+1].velocity.X.CompareTo(float.NaN) == 0)
                        gridY = InterpolateColumn(resampledData[gridX, gridY], gridX, gridY);
                    else
                        gridY++;
                }
            }
        }

        /// <summary>
        /// Fills the empty cells below startSample in column xStart by linear interpolation to the
        /// next known cell and returns that cell's index, where the caller's scan continues.
        /// Example: yStart 2 and the next known cell at 5 give length 3, so cells 3 and 4 get the
        /// start value plus 1/3 and 2/3 of the difference.
        /// </summary>
        private int InterpolateColumn(Gui.SamplePoint startSample, int xStart, int yStart)
        {
            float endSample = float.NaN;
            int count = yStart + 1;


            // Walks down until a cell that is not NaN is read or the column ends; count stops one
            // past the cell last read.
            while (count < md.gridExpSize.Y && endSample.CompareTo(float.NaN) == 0)
            {
                endSample = resampledData[xStart, count].velocity.X;
                count++;
            }
            if ((count = count - 1) == md.gridExpSize.Y)
                return yStart + 1;


            Gui.SamplePoint endSampleData = resampledData[xStart, count];
            float length = count - yStart;
            float velX = endSampleData.velocity.X - startSample.velocity.X;
            float velY = endSampleData.velocity.Y - startSample.velocity.Y;
            float velZ = endSampleData.velocity.Z - startSample.velocity.Z;
            float pressure = endSampleData.pressure - startSample.pressure;
            float vorticity = endSampleData.vorticity - startSample.vorticity;

            // fill / length is a float division because length is a float, and only cells strictly
            // between the two ends are written.
            for (int fill = 1; fill < length; fill++)
            {
                resampledData[xStart, yStart + fill].velocity.X = startSample.velocity.X + fill / length * velX;
                resampledData[xStart, yStart + fill].velocity.Y = startSample.velocity.Y + fill / length * velY;
                resampledData[xStart, yStart + fill].velocity.Z = startSample.velocity.Z + fill / length * velZ;
                resampledData[xStart, yStart + fill].pressure = startSample.pressure + fill / length * pressure;
                resampledData[xStart, yStart + fill].vorticity = startSample.vorticity + fill / length * vorticity;
            }
            
            return count;
        }

        /// <summary>
        /// Same as InterpolateColumn, but works along row yStart towards larger x.
        /// </summary>
        private int InterpolateRow(Gui.SamplePoint startSample, int xStart, int yStart)
        {
            float endSample = float.NaN;
            int count = xStart + 1;


            while (count < md.gridExpSize.X && endSample.CompareTo(float.NaN) == 0)
            {
                endSample = resampledData[count, yStart].velocity.X;
                count++;
            }
            if ((count = count - 1) == md.gridExpSize.X)
                return xStart + 1;


            Gui.SamplePoint endSampleData = resampledData[count, yStart];
            float length = count - xStart;
            float velX = endSampleData.velocity.X - startSample.velocity.X;
            float velY = endSampleData.velocity.Y - startSample.velocity.Y;
            float velZ = endSampleData.velocity.Z - startSample.velocity.Z;
            float pressure = endSampleData.pressure - startSample.pressure;
            float vorticity = endSampleData.vorticity - startSample.vorticity;

            // The end cell keeps its own value; only the cells between xStart and count change.
            for (int fill = 1; fill < length; fill++)
            {
                resampledData[xStart + fill, yStart].velocity.X = startSample.velocity.X + fill / length * velX;
                resampledData[xStart + fill, yStart].velocity.Y = startSample.velocity.Y + fill / length * velY;
                resampledData[xStart + fill, yStart].velocity.Z = startSample.velocity.Z + fill / length * velZ;
                resampledData[xStart + fill, yStart].pressure = startSample.pressure + fill / length * pressure;
                resampledData[xStart + fill, yStart].vorticity = startSample.vorticity + fill / length * vorticity;
            }
            
            return count;
        }
        
        /// <summary>
        /// Builds a texture of gridExpSize texels in the given format and fills level 0 with one
        /// texel per cell. Channel 0 holds the speed (velocity length), channel 1 the pressure and
        /// channel 2 the vorticity, each mapped to 0..1 between the extremes, and channel 3 holds
        /// zero. Any format other than A32B32G32R32F is written as 16-bit values.
        /// </summary>
        private Microsoft.DirectX.Direct3D.Texture GenerateDataTexture(Microsoft.DirectX.Direct3D.Format textureFormat)
        {      
            try
            {
                float[] vectorData = null;
                short[] vectorData16 = null;
                // A level count of 0 asks Direct3D for a full mipmap chain; only level 0 is locked
                // and written here.
                Microsoft.DirectX.Direct3D.Texture texture = new Microsoft.DirectX.Direct3D.Texture(device, (int)md.gridExpSize.X,
                                                             (int)md.gridExpSize.Y, 0, Microsoft.DirectX.Direct3D.Usage.None,
                                                             textureFormat, Microsoft.DirectX.Direct3D.Pool.Managed);
                Microsoft.DirectX.GraphicsStream pointData = texture.LockRectangle(0, Microsoft.DirectX.Direct3D.LockFlags.None);
                // Four values per texel, with rows of gridExpSize.X texels one after another: cell
                // (i, j) starts at (j * X + i) * 4.
                vectorData = new float[(int)md.gridExpSize.X * (int)md.gridExpSize.Y * 4];
                vectorData16 = new short[(int)md.gridExpSize.X * (int)md.gridExpSize.Y * 4];
                // Ranges for the 0..1 mapping. Example: minVelocity 0 and maxVelocity 2 map a
                // speed of 1 to 0.5, stored as 0.5 in the float format and as 32767 in 16 bits.
                float deltaVel = _extremWerte.maxVelocity - _extremWerte.minVelocity;
                float deltaPres = _extremWerte.maxPressure - _extremWerte.minPressure;
                float deltaVort = _extremWerte.maxVorticity - _extremWerte.minVorticity;

                for (int j = 0; j < (int)md.gridExpSize.Y; j++)
                {
                    for (int i = 0; i < (int)md.gridExpSize.X; i++)
                    {
                        if (textureFormat == Microsoft.DirectX.Direct3D.Format.A32B32G32R32F)
                        {
                            vectorData[i * 4 + j * (int)md.gridExpSize.X * 4] = (resampledData[i, j].velocity.Length() - _extremWerte.minVelocity) / deltaVel;
                            vectorData[1 + i * 4 + j * (int)md.gridExpSize.X * 4] = (resampledData[i, j].pressure - _extremWerte.minPressure) / deltaPres;
                            vectorData[2 + i * 4 + j * (int)md.gridExpSize.X * 4] = (resampledData[i, j].vorticity - _extremWerte.minVorticity) / deltaVort;
                            vectorData[3 + i * 4 + j * (int)md.gridExpSize.X * 4] = 0;
                        }
                        else
                        {
                            // 0..1 is scaled to the unsigned 16-bit range 0..65535; the bits are kept
                            // in a short.
                            vectorData16[i * 4 + j * (int)md.gridExpSize.X * 4] = (short)(ushort)(((resampledData[i, j].velocity.Length() - _extremWerte.minVelocity) / deltaVel)*65535);
                            vectorData16[1 + i * 4 + j * (int)md.gridExpSize.X * 4] = (short)(ushort)(((resampledData[i, j].pressure - _extremWerte.minPressure) / deltaPres)*65535);
                            vectorData16[2 + i * 4 + j * (int)md.gridExpSize.X * 4] = (short)(ushort)(((resampledData[i, j].vorticity - _extremWerte.minVorticity) / deltaVort)*65535);
                            vectorData16[3 + i * 4 + j * (int)md.gridExpSize.X * 4] = 0;
                        }
                    }
                }


                

                // Only the array that matches the format is copied into the locked level.
                if (textureFormat == Microsoft.DirectX.Direct3D.Format.A32B32G32R32F)
                    pointData.Write(vectorData);
                else
                    pointData.Write(vectorData16);
                // The level is unlocked after the write so the texture can be used for drawing.
                texture.UnlockRectangle(0);
                return texture;
            }
            catch (Exception)
            {
                // A failure is passed on, so the caller's load fails and reports it, and no Loader
                // with a null texture is kept.
                throw;
            }
        }


        /// <summary>
        /// Builds a 32-bit float texture with the same layout as the data texture, holding each
        /// cell's velocity X, Y and Z unscaled in the first three channels and zero in the fourth.
        /// Cells still NaN are written as NaN.
        /// </summary>
        private Microsoft.DirectX.Direct3D.Texture GenerateStreamvectorTexture()
        {
            try
            {
                float[] vectorData = null;
                Microsoft.DirectX.Direct3D.Texture texture = new Microsoft.DirectX.Direct3D.Texture(device, (int)md.gridExpSize.X,
                                                             (int)md.gridExpSize.Y, 0, Microsoft.DirectX.Direct3D.Usage.None,
                                                             Microsoft.DirectX.Direct3D.Format.A32B32G32R32F, Microsoft.DirectX.Direct3D.Pool.Managed);
                Microsoft.DirectX.GraphicsStream pointData = texture.LockRectangle(0, Microsoft.DirectX.Direct3D.LockFlags.None);
                vectorData = new float[(int)md.gridExpSize.X * (int)md.gridExpSize.Y * 4];

                for (int j = 0; j < (int)md.gridExpSize.Y; j++)
                {
                    for (int i = 0; i < (int)md.gridExpSize.X; i++)
                    {
                        vectorData[i * 4 + j * (int)md.gridExpSize.X * 4] = resampledData[i, j].velocity.X;
                        vectorData[1 + i * 4 + j * (int)md.gridExpSize.X * 4] = resampledData[i, j].velocity.Y;
                        vectorData[2 + i * 4 + j * (int)md.gridExpSize.X * 4] = resampledData[i, j].velocity.Z;
                        vectorData[3 + i * 4 + j * (int)md.gridExpSize.X * 4] = 0;
                    }
                }
                pointData.Write(vectorData);
                texture.UnlockRectangle(0);
                return texture;
            }
            catch (Exception)
            {
                throw;
            }
        }

        //Getter und Setter
        public Gui.SamplePoint[,,] Data { get { return data; } }
        /// <summary>
        /// Unit-length copies of the resampled velocities, indexed [x, y] like the grid.
        /// </summary>
        public Microsoft.DirectX.Vector3[,] Streamvectors { get { return streamvectors; } }
        public Microsoft.DirectX.Direct3D.Texture DataTexture32F { get { return dataTexture32F; } }
        public Microsoft.DirectX.Direct3D.Texture DataTexture16 { get { return dataTexture16; } }
        public Microsoft.DirectX.Direct3D.Texture StreamvectorTexture { get { return streamVecTexture; } }
        /// <summary>
        /// Carries the gridExpSize the constructor computed, which gives the size of every texture
        /// and of Streamvectors.
        /// </summary>
        public Gui.MainData MainData { get { return md; } }
        public Gui.Extremwerte ExtremWerte { get { return _extremWerte; } }


    }
}
