using System.Collections;

namespace FlowVis.Tools
{
    /// <summary>
    /// Shared state and helpers for streamline generators: the stored lines, the spacing grid,
    /// colors and distances.
    /// </summary>
    public abstract class StreamLines
    {

        public abstract void createStreamline(float[] n_ScreenCoord);
        public abstract void createRandomStreamline(float[] n_ScreenCoord);

        /// <summary>
        /// Limits the value to [min, max]. Values inside the range are returned unchanged.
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

        /// <summary>
        /// Holds one streamline's data in three separate lists.
        /// </summary>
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


        /// <summary>
        /// Same numbering as the BackgroundRenderer color modes.
        /// </summary>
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
