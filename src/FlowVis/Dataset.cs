using System;
using FlowVis.Tools;
using System.IO;
using System.Windows.Forms;

namespace FlowVis
{
    public partial class Dataset
    {
        /// <summary>
        /// Copy of one grid point's data, assembled from the flat m_Data array.
        /// </summary>
        public struct DatasetItem
        {
            public Vector3 geomtryVector;
            public Vector3 flowVector;
            public float flowSpeed;
            public float[] extraSkalarValues;
        };

        /// <summary>
        /// Indexes into the extra scalar values and into the min/max arrays. SPEED indexes only the
        /// min/max arrays, whose ranges of a third and further scalar follow it one slot later.
        /// </summary>
        public static UInt16 PRESSURE = 0;
        public static UInt16 VORTICITY = 1;
        public static UInt16 SPEED = 2;

        /// <summary>
        /// Bytes in the .gri file before the geometry floats start.
        /// </summary>
        public static Byte HEADERLENGTH = 40;

        /// <summary>
        /// Float offsets inside one item record: 3 geometry, 3 flow direction, 1 speed, and the
        /// extra scalars from index 7 onward.
        /// </summary>
        public static Byte GEO_X = 0;
        public static Byte GEO_Y = 1;
        public static Byte GEO_Z = 2;
        public static Byte FLOW_X = 3;
        public static Byte FLOW_Y = 4;
        public static Byte FLOW_Z = 5;
        public static Byte FLOW_SPEED = 6;
        public static Byte SKALAR = 7;

        private float[] m_Data;
        private float[] m_MinimumSkalarValues;
        private float[] m_MaximumSkalarValues;
        private float m_TimeStepDifference;
        private UInt16[] m_VolumeDimension;
        private UInt16 m_NumOfSDatasets;
        private UInt16 m_NumOfTimeSteps;

        // some values, which are calculatee one per new dataset to fast up the 
        // access to the structure
        private int m_ItemsPerSlice;
        /// <summary>
        /// Strides in floats for stepping one row (y) or one slice (z).
        /// </summary>
        private int m_ItemsPerRow;
        private int m_ElementsPerItem;

        private Vector3 m_LeftUpperPos, m_RightButtomPos;

        /// <summary>
        /// Reads the grid file (header plus geometry) and then one .dat file per time step. The
        /// .dat files sit in the same directory and are named from the grid file's base name. Any
        /// failure clears the fields and rethrows.
        /// </summary>
        public Dataset(string n_FileName)
        {
            FileStream t_FileStream = null;
            BinaryReader t_FileReader = null;
            FileInfo t_FileInfo = null;
            string t_FileName = null;
            string t_TempFileName = null;

            Exception t_Exception = null;

            t_FileStream = null;
            t_FileReader = null;

            m_VolumeDimension = new UInt16[3];

            try
            {
                // Open the file
                t_FileStream = new FileStream(n_FileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                t_FileReader = new BinaryReader(t_FileStream);

                // and load the header
                loadGRIHeader(t_FileReader);

                // Zero time steps would load no flow data at all, so the file is rejected.
                if (m_NumOfTimeSteps == 0)
                {
                    throw new Exception("The timestep value is zero. No valid dataset!");
                }

                // 7 fixed floats plus one per extra scalar, so 3 scalars give 10 floats per item.
                m_ElementsPerItem = m_NumOfSDatasets + SKALAR;

                // create a container for the actual dataset, which has the right size and for
                // the max and minmum skalar values
                m_Data = new float[m_VolumeDimension[0] * m_VolumeDimension[1] * m_VolumeDimension[2] * m_NumOfTimeSteps * m_ElementsPerItem];
                // These have one slot more than the scalar count.
                m_MinimumSkalarValues = new float[m_NumOfSDatasets + 1];
                m_MaximumSkalarValues = new float[m_NumOfSDatasets + 1];

                // The x index varies fastest. With dimensions 4 by 3 and 10 elements, a row is 40
                // floats and a slice is 120.
                m_ItemsPerSlice = m_VolumeDimension[0] * m_VolumeDimension[1]  * m_ElementsPerItem;
                m_ItemsPerRow = m_VolumeDimension[0] * m_ElementsPerItem;

                // load the geometry of the volume
                loadGRIData(t_FileReader);

                // load the vector field data
                t_FileInfo = new FileInfo(n_FileName);
                t_TempFileName = null;
                // The base name is everything before the first dot. A backslash is prepended
                // because Directory is joined without a separator.
                t_FileName = "\\" + t_FileInfo.Name.Substring(0, t_FileInfo.Name.IndexOf('.'));

                // The step index is zero padded to five digits, so i = 7 gives name.00007.dat.
                // From 10000 on, no padding is added.
                for (int i = 0; i < m_NumOfTimeSteps; i++)
                {
                    //create the current filename
                    if (i < 10)
                    {
                        t_TempFileName = t_FileInfo.Directory + t_FileName + ".0000" + i.ToString() + ".dat";
                    }
                    else if (i < 100)
                    {
                        t_TempFileName = t_FileInfo.Directory + t_FileName + ".000" + i.ToString() + ".dat";
                    }
                    else if (i < 1000)
                    {
                        t_TempFileName = t_FileInfo.Directory + t_FileName + ".00" + i.ToString() + ".dat";
                    }
                    else if (i < 10000)
                    {
                        t_TempFileName = t_FileInfo.Directory + t_FileName + ".0" + i.ToString() + ".dat";
                    }
                    else
                    {
                        t_TempFileName = t_FileInfo.Directory + t_FileName + "." + i.ToString() + ".dat";
                    }
                    

                    //check if the file exist
                    if (File.Exists(t_TempFileName) == false)
                    {
                        throw new Exception("The file \"" + t_TempFileName + "\" has not been found!");
                    }
                    
                    //close the current reader and stream
                    t_FileReader.Close();
                    t_FileStream.Close();
                   
                    //create a new one
                    t_FileStream = new FileStream(t_TempFileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                    t_FileReader = new BinaryReader(t_FileStream);

                    //load the dat data
                    loadDATData(t_FileReader);
                }
            }
            catch (Exception e)
            {
                // The fields are cleared so the object never holds partial data. The error is
                // rethrown with the same message and the cause kept as the inner exception.
                t_Exception = e;

                // set all values to the old were it was at the save state
                m_MaximumSkalarValues = null;
                m_MinimumSkalarValues = null;
                m_Data = null;
                m_VolumeDimension = null;
                m_NumOfTimeSteps = 0;
                m_NumOfSDatasets = 0;
                m_TimeStepDifference = 0.0f;
                m_RightButtomPos = null;
                m_LeftUpperPos = null;

                // the file being read is closed on this path too
                if (t_FileStream != null)
                {
                    t_FileStream.Close();
                }

                throw new Exception(t_Exception.Message, t_Exception);
            }

            // Only reached on success, where it closes the last file that was opened.
            t_FileReader.Close();
            t_FileStream.Close();
        }

        /// <summary>
        /// Creates an empty dataset with no data. Every accessor fails until data is loaded.
        /// </summary>
        public Dataset()
        {
             m_MaximumSkalarValues = null;
            m_MinimumSkalarValues = null;
            m_Data = null;
            m_VolumeDimension = null;
            m_NumOfTimeSteps = 0;
            m_NumOfSDatasets = 0;
            m_TimeStepDifference = 0.0f;
            m_RightButtomPos = null;
            m_LeftUpperPos = null;
        }
        //-----------------------------------GETTER----------------------------------------

        public UInt16[] VolumeDimension
        {
            get { return m_VolumeDimension; }
        }

        public float[] MinimumSkalarValues
        {
            get { return m_MinimumSkalarValues; }
        }

        public float[] MaximumSkalarValues
        {
            get { return m_MaximumSkalarValues; }
        }

        public UInt16 NumOfDatasets
        {
            get { return m_NumOfSDatasets; }
        }

        //--------------------------------------GET-VALUES-------------------------------------
        /* access the geometry part of the dataset item as vector
         * 
         * @param n_Coords the dimension of the current point
         * @return the vector
         */
        public Vector3 getGeometryVector(UInt16[] n_Coords)
        { 
            int t_Offset;
            Vector3 t_Vector = null;
            
            // offset = z * slice + y * row + x * elements. For the 4 by 3 by 10 layout, point
            // (1,2,0) starts at 2*40 + 1*10 = 90.
            t_Offset = m_ItemsPerSlice * n_Coords[2] + m_ItemsPerRow * n_Coords[1] + n_Coords[0] * m_ElementsPerItem;

            t_Vector = new Vector3(m_Data[t_Offset + GEO_X],
                                   m_Data[t_Offset + GEO_Y],
                                   m_Data[t_Offset + GEO_Z]);
            return t_Vector;
        }

        /* access the geometry part of the dataset item as vector
         * 
         * @param n_X the x coord
         * @param n_Y the y coord
         * @param n_Z the z coord
         * @return the vector
         */
        public Vector3 getGeometryVector(UInt16 n_X, UInt16 n_Y, UInt16 n_Z)
        {
            int t_Offset;
            Vector3 t_Vector = null;

            t_Offset = m_ItemsPerSlice * n_Z + m_ItemsPerRow * n_Y + n_X * m_ElementsPerItem;

            t_Vector = new Vector3(m_Data[t_Offset + GEO_X],
                                   m_Data[t_Offset + GEO_Y],
                                   m_Data[t_Offset + GEO_Z]);
            return t_Vector;
        }

        /* access the flow part of the dataset item as vector
         * 
         * @param n_Coords the dimension of the current point
         * @return the vector
         */
        public Vector3 getFlowVector(UInt16[] n_Coords)
        {
            int t_Offset;
            Vector3 t_Vector = null;

            t_Offset = m_ItemsPerSlice * n_Coords[2] + m_ItemsPerRow * n_Coords[1] + n_Coords[0] * m_ElementsPerItem;

            t_Vector = new Vector3(m_Data[t_Offset + FLOW_X],
                                   m_Data[t_Offset + FLOW_Y],
                                   m_Data[t_Offset + FLOW_Z]);
            return t_Vector;
        }

        /* access the flow part of the dataset item as vector
         * 
         * @param n_X the x coord
         * @param n_Y the y coord
         * @param n_Z the z coord
         * @return the vector
         */
        public Vector3 getFlowVector(UInt16 n_X, UInt16 n_Y, UInt16 n_Z)
        {
            int t_Offset;
            Vector3 t_Vector = null;

            t_Offset = m_ItemsPerSlice * n_Z + m_ItemsPerRow * n_Y + n_X * m_ElementsPerItem;

            t_Vector = new Vector3(m_Data[t_Offset + FLOW_X],
                                   m_Data[t_Offset + FLOW_Y],
                                   m_Data[t_Offset + FLOW_Z]);
            return t_Vector;
        }

        /* access the flow speed part of the dataset item
         * 
         * @param n_Coords the dimension of the current point
         * @return the flow speed
         */
        public float getFlowSpeed(UInt16[] n_Coords)
        {
            float t_Speed;
            int t_Offset = m_ItemsPerSlice * n_Coords[2] + m_ItemsPerRow * n_Coords[1] + n_Coords[0] * m_ElementsPerItem;

            t_Speed = m_Data[t_Offset + FLOW_SPEED];

            return t_Speed;
        }

        /* access the flow speed part of the dataset item
         * 
         * @param n_X the x coord
         * @param n_Y the y coord
         * @param n_Z the z coord
         * @return the flow speed
         */
        public float getFlowSpeed(UInt16 n_X, UInt16 n_Y, UInt16 n_Z)
        {
            float t_Speed;
            int t_Offset = m_ItemsPerSlice * n_Z + m_ItemsPerRow * n_Y + n_X * m_ElementsPerItem;

            t_Speed = m_Data[t_Offset + FLOW_SPEED];

            return t_Speed;
        }

        /* direct access to an extra skalar value of an dataset item
         * 
         * @param n_Coords the dimension of the current point
         * @param n_ValueType the valuetype we need e.g. Dataset.[PRESSURE | VORTICITY]
         * @return the value
         */
        public float getExtraSkalarValue(UInt16[] n_Coords, UInt16 n_ValueType)
        {
            float t_Value;
            int t_Offset = m_ItemsPerSlice * n_Coords[2] + m_ItemsPerRow * n_Coords[1] + n_Coords[0] * m_ElementsPerItem;

            // n_ValueType counts from the first extra scalar and must be below NumOfDatasets.
            t_Value = m_Data[t_Offset + SKALAR + n_ValueType];

            return t_Value;
        }

        /* direct access to an extra skalar value of an dataset item
         * 
         * @param n_X the x coord
         * @param n_Y the y coord
         * @param n_Z the z coord
         * @param n_ValueType the valuetype we need e.g. Dataset.[PRESSURE | VORTICITY]
         * @return the value
         */
        public float getExtraSkalarValue(UInt16 n_X, UInt16 n_Y, UInt16 n_Z, UInt16 n_ValueType)
        {
            float t_Value;
            int t_Offset = m_ItemsPerSlice * n_Z + m_ItemsPerRow * n_Y + n_X * m_ElementsPerItem;

            t_Value = m_Data[t_Offset + SKALAR + n_ValueType];

            return t_Value;
        }

        /// <summary>
        /// Returns a new array holding the point's scalars, so changing it does not touch the
        /// dataset.
        /// </summary>
        public float[] getAllExtraSkalarValues(UInt16[] n_Coords)
        { 
            float[] t_Skalars = null;
            t_Skalars = new float[m_NumOfSDatasets];
            int t_Offset = m_ItemsPerSlice * n_Coords[2] + m_ItemsPerRow * n_Coords[1] + n_Coords[0] * m_ElementsPerItem;

            for (int i = 0; i < m_NumOfSDatasets; i++)
            {
                t_Skalars[i] = m_Data[t_Offset + SKALAR + i];
            }

            return t_Skalars;
        }

        /* direct access to all extra skalar values of an dataset item
         * 
         * @param n_X the x coord
         * @param n_Y the y coord
         * @param n_Z the z coord
         * @return the values
         */
        public float[] getAllExtraSkalarValues(UInt16 n_X, UInt16 n_Y, UInt16 n_Z)
        {
            float[] t_Skalars = null;
            t_Skalars = new float[m_NumOfSDatasets];
            int t_Offset = m_ItemsPerSlice * n_Z + m_ItemsPerRow * n_Y + n_X * m_ElementsPerItem;

            for (int i = 0; i < m_NumOfSDatasets; i++)
            {
                t_Skalars[i] = m_Data[t_Offset + SKALAR + i];
            }

            return t_Skalars;
        }
        /* direct access to an item
         * 
         * @param n_Coords the dimension of the current point
         * @return the item
         */
        public DatasetItem getDatasetItem(UInt16[] n_Coords)
        {
            int t_Offset = m_ItemsPerSlice * n_Coords[2] + m_ItemsPerRow * n_Coords[1] + n_Coords[0] * m_ElementsPerItem;
            DatasetItem t_DatasetItem = new DatasetItem();

            t_DatasetItem.geomtryVector = new Vector3(m_Data[t_Offset + GEO_X],
                                                      m_Data[t_Offset + GEO_Y],
                                                      m_Data[t_Offset + GEO_Z]);

            t_DatasetItem.flowVector = new Vector3(m_Data[t_Offset + FLOW_X],
                                                   m_Data[t_Offset + FLOW_Y],
                                                   m_Data[t_Offset + FLOW_Z]);

            t_DatasetItem.flowSpeed = m_Data[t_Offset + FLOW_SPEED];

            t_DatasetItem.extraSkalarValues = new float[m_NumOfSDatasets];


            for (int i = 0; i < m_NumOfSDatasets; i++)
            {
                t_DatasetItem.extraSkalarValues[i] = m_Data[t_Offset + SKALAR + i];
            }

            return t_DatasetItem;
        }

        /* direct access to an item
         * 
         * @param n_X the x coord
         * @param n_Y the y coord
         * @param n_Z the z coord
         * @return the item
         */
        public DatasetItem getDatasetItem(UInt16 n_X, UInt16 n_Y, UInt16 n_Z)
        {
            int t_Offset = m_ItemsPerSlice * n_Z + m_ItemsPerRow * n_Y + n_X * m_ElementsPerItem;
            DatasetItem t_DatasetItem = new DatasetItem();

            t_DatasetItem.geomtryVector = new Vector3(m_Data[t_Offset + GEO_X],
                                                      m_Data[t_Offset + GEO_Y],
                                                      m_Data[t_Offset + GEO_Z]);

            t_DatasetItem.flowVector = new Vector3(m_Data[t_Offset + FLOW_X],
                                                   m_Data[t_Offset + FLOW_Y],
                                                   m_Data[t_Offset + FLOW_Z]);

            t_DatasetItem.flowSpeed = m_Data[t_Offset + FLOW_SPEED];

            t_DatasetItem.extraSkalarValues = new float[m_NumOfSDatasets];


            for (int i = 0; i < m_NumOfSDatasets; i++)
            {
                t_DatasetItem.extraSkalarValues[i] = m_Data[t_Offset + SKALAR + i];
            }

            return t_DatasetItem;
        }
        //-------------------------SET-VALUES------------------------
        public void setGeometryVector(UInt16 n_X, UInt16 n_Y, UInt16 n_Z, float n_XValue, float n_YValue, float n_ZValue)
        {
            int t_Offset = m_ItemsPerSlice * n_Z + m_ItemsPerRow * n_Y + n_X * m_ElementsPerItem;

            m_Data[t_Offset + GEO_X] = n_XValue;
            m_Data[t_Offset + GEO_Y] = n_YValue;
            m_Data[t_Offset + GEO_Z] = n_ZValue;
        }

        /// <summary>
        /// Stores the unit direction and the magnitude separately and returns the magnitude. For
        /// example, (3,4,0) stores speed 5 and direction (0.6,0.8,0).
        /// </summary>
        public float setFlowVector(UInt16 n_X, UInt16 n_Y, UInt16 n_Z, float n_XValue, float n_YValue, float n_ZValue)
        {
            Vector3 t_Vector = null;
            float t_Magnitude = 0.0f;

            int t_Offset = m_ItemsPerSlice * n_Z + m_ItemsPerRow * n_Y + n_X * m_ElementsPerItem;
            t_Vector = new Vector3(n_XValue, n_YValue, n_ZValue);
            
            t_Magnitude = t_Vector.magnitude();
            m_Data[t_Offset + FLOW_SPEED] = t_Magnitude;
            t_Vector.normalize();
            m_Data[t_Offset + FLOW_X] = t_Vector.X;
            m_Data[t_Offset + FLOW_Y] = t_Vector.Y;
            m_Data[t_Offset + FLOW_Z] = t_Vector.Z;

            return t_Magnitude;
        }

        /// <summary>
        /// n_Offset counts from the first extra scalar slot.
        /// </summary>
        public void setExtraSkalarValue(UInt16 n_X, UInt16 n_Y, UInt16 n_Z, UInt16 n_Offset, float n_Value)
        {
            int t_Offset = m_ItemsPerSlice * n_Z + m_ItemsPerRow * n_Y + n_X * m_ElementsPerItem;

            m_Data[t_Offset + SKALAR + n_Offset] = n_Value;
        }

        //----------------LOADING-------------------

        private void loadGRIData(BinaryReader n_FileReader)
        {
            // Skips the header. Geometry is three floats per point with x varying fastest, then y,
            // then z, matching the m_Data layout.
            n_FileReader.BaseStream.Position = HEADERLENGTH;

            for (int k = 0; k < m_VolumeDimension[2]; k++)
            {
                for (int j = 0; j < m_VolumeDimension[1]; j++)
                {
                    for (int i = 0; i < m_VolumeDimension[0]; i++)
                    {
                        this.setGeometryVector((UInt16)i, (UInt16)j, (UInt16)k,
                                                n_FileReader.ReadSingle(), n_FileReader.ReadSingle(), n_FileReader.ReadSingle());
                    }
                }
            }
            //remembers the left upper and right bottom pos of the grid
            m_LeftUpperPos = new Vector3(this.getGeometryVector((UInt16)0, (UInt16)0, (UInt16)0));
            m_RightButtomPos = new Vector3(this.getGeometryVector((UInt16)(m_VolumeDimension[0] - 1),
                                                     (UInt16)(m_VolumeDimension[1] - 1),
                                                     (UInt16)(m_VolumeDimension[2] - 1)));
        }

        /// <summary>
        /// A .dat file has no header. Each point holds 3 flow floats followed by the extra scalars,
        /// in the same x-fastest order as the grid. Every step writes into the same m_Data slots.
        /// </summary>
        private void loadDATData(BinaryReader n_FileReader)
        {
            int t_ExtraSkalarIndex, t_RangeIndex;
            float t_TempValue = 0.0f;
            float[] t_MinValues = null;
            float[] t_MaxValues = null;

            t_MinValues = new float[m_NumOfSDatasets + 1];
            t_MaxValues = new float[m_NumOfSDatasets + 1];
            for (int i = 0; i <= m_NumOfSDatasets; i++)
            {
                t_MinValues[i] = float.MaxValue;
                t_MaxValues[i] = float.MinValue;
            }

            t_TempValue = 0.0f;

            int z, y, x;

            // Rewinds because each .dat file is read from its start.
            n_FileReader.BaseStream.Position = 0;

            for (z = 0; z < m_VolumeDimension[2]; z++)
            {
                for (y = 0; y < m_VolumeDimension[1]; y++)
                {
                    for (x = 0; x < m_VolumeDimension[0]; x++)
                    {
                        //set the vector field data
                        t_TempValue = setFlowVector((UInt16)x, (UInt16)y, (UInt16)z,
                                                    n_FileReader.ReadSingle(), n_FileReader.ReadSingle(), n_FileReader.ReadSingle());
                        // Tracks the speed range over all points in this file.
                        t_MinValues[SPEED] = Math.Min(t_MinValues[SPEED], t_TempValue);
                        t_MaxValues[SPEED] = Math.Max(t_MaxValues[SPEED], t_TempValue);
                        //set the skalar field data
                        for (t_ExtraSkalarIndex = 0; t_ExtraSkalarIndex < m_NumOfSDatasets; t_ExtraSkalarIndex++)
                        {
                            t_TempValue = n_FileReader.ReadSingle();
                            setExtraSkalarValue((UInt16)x, (UInt16)y, (UInt16)z, (UInt16)t_ExtraSkalarIndex, t_TempValue);
                            // Tracks the range of each scalar separately; from the third scalar on the
                            // range sits one slot later, after the speed's slot SPEED.
                            t_RangeIndex = (t_ExtraSkalarIndex < SPEED) ? t_ExtraSkalarIndex : t_ExtraSkalarIndex + 1;
                            t_MinValues[t_RangeIndex] = Math.Min(t_MinValues[t_RangeIndex], t_TempValue);
                            t_MaxValues[t_RangeIndex] = Math.Max(t_MaxValues[t_RangeIndex], t_TempValue);
                        }

                    }
                }
            }
            // The ranges are copied into the existing arrays, which must hold NumOfDatasets + 1
            // entries. The range kept is the one from the file read last.
            Array.Copy(t_MinValues, m_MinimumSkalarValues, m_NumOfSDatasets + 1);
            Array.Copy(t_MaxValues, m_MaximumSkalarValues, m_NumOfSDatasets + 1);
        }
    }
}
