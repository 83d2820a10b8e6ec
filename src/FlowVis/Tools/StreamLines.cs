/*
 * Base for streamline tracers: it holds the dataset, integration step size, colours and separation
 * distances that subclasses share, and subclasses implement the two create methods. The
 * constructor stores colours as floats in 0..1, converts Dsep and Dtest to grid cells, and builds
 * a DomainGridStructure with the converted values. Traced lines are kept in SLines.
 */
using System.Collections;

namespace FlowVis.Tools
{
    public abstract class StreamLines
    {
        /// <summary>
        /// n_Dsep and n_Dtest come in pixels of the image; the grid structure keeps them in grid cells.
        /// </summary>
        protected StreamLines(Dataset n_Dataset, float n_StepSize, float n_ImageWidth, float n_ImageHeight, System.Drawing.Color n_HighColor, System.Drawing.Color n_LowColor, float n_Dsep, float n_Dtest, byte n_ColorMode) {
            m_Dataset = n_Dataset;
            m_StepSize = n_StepSize;
            m_ImageWidth = n_ImageWidth;
            m_ImageHeight = n_ImageHeight;
            // Channels are stored scaled to 0..1, so a byte of 255 becomes 1.0 and 51 becomes 0.2.
            m_HighColor.red = n_HighColor.R / 255.0f;
            m_HighColor.green = n_HighColor.G / 255.0f;
            m_HighColor.blue = n_HighColor.B / 255.0f;
            m_LowColor.red = n_LowColor.R / 255.0f;
            m_LowColor.green = n_LowColor.G / 255.0f;
            m_LowColor.blue = n_LowColor.B / 255.0f;
            // Both distances scale by the width ratio alone. With a volume 100 cells wide on a 500
            // pixel image, a Dsep of 10 becomes 2 cells.
            m_Dsep = n_Dsep * m_Dataset.VolumeDimension[0] / m_ImageWidth;
            m_Dtest = n_Dtest * m_Dataset.VolumeDimension[0] / m_ImageWidth;
            m_ColorMode = n_ColorMode;
            m_StreamLines = new ArrayList();
            // This must come after m_Dsep and m_Dtest are converted, so the grid is cut with the
            // cell-based distances.
            m_GridStructure = new DomainGridStructure(m_Dataset.VolumeDimension, m_Dsep, m_Dtest);
        }

        public abstract void createStreamline(float[] n_ScreenCoord);
        public abstract void createRandomStreamline(float[] n_ScreenCoord);

        /// <summary>
        /// Keeps a float between the bounds; with bounds 0 and 1, 1.2 becomes 1.0, matching the
        /// range of Col.
        /// </summary>
        public float clampColorValue(float n_ColorValue, float n_MinValue, float n_MaxValue) {

            if (n_ColorValue > n_MaxValue)
            {

                n_ColorValue = n_MaxValue;
            }
            else if (n_ColorValue < n_MinValue) {

                n_ColorValue = n_MinValue;
            }

            return n_ColorValue;
        }

        public ArrayList SLines {

            get {
                return this.m_StreamLines;
            }

            set {
                this.m_StreamLines = value;
            }
        }
        /// <summary>
        /// Replacing the grid structure here leaves m_Dsep and m_Dtest unchanged.
        /// </summary>
        public DomainGridStructure GridStructure {

            get {
                return this.m_GridStructure;
            }

            set {
                this.m_GridStructure = value;
            }
        }

        public struct Col {

            public float red;
            public float green;
            public float blue;
        }

        public struct StreamLine {

            public ArrayList points;
            public ArrayList colors;
            public ArrayList directions;
        }

        protected enum Indices : int {

            X = 0,
            Y = 1,
            Z = 2
        }


        public const byte CONSTANT = 0;
        public const byte PRESSURE = 1;
        public const byte VORTICITY = 2;
        public const byte SPEED = 3;
        public const int MAXSTEPS = 50000;


        protected Dataset m_Dataset;
        protected float m_StepSize;
        protected float m_ImageWidth;
        protected float m_ImageHeight;
        protected ArrayList m_StreamLines;
        protected DomainGridStructure m_GridStructure;
        protected Col m_HighColor;
        protected Col m_LowColor;
        protected float m_Dsep;
        protected float m_Dtest;
        protected byte m_ColorMode;
    }
}
