/*
 * Turns one time step of a flow dataset into a grid of arrows and hands them to an
 * ArrowPlotDrawModel for drawing. calculate samples the dataset at ArrowCount[0] by ArrowCount[1]
 * points through bilinear interpolation and maps each sample to image pixels. It gives every arrow
 * a length and a color chosen by the two mode bytes, while render only draws the last array that
 * calculate produced. The dataset, arrow count and image size must be set before calculate runs.
 * Changes to colors, modes or image size show only after calculate runs again, because positions,
 * lengths and colors are stored in the arrow items.
 */
using System;
using System.Drawing;
using FlowVis.Tools;
using FlowVis.DrawModels;
using FlowVis.Interfaces;

namespace FlowVis.Renderer
{
    public class ArrowPlotRenderer : IRenderer
    {
        #region Private members
        private Dataset m_Dataset;

        /// <summary>
        /// Result of the last calculate, indexed [x, y]; null until calculate has run. Each
        /// calculate builds a new array and passes it to the draw model.
        /// </summary>
        private ArrowPlotDrawModel.ArrowItem[,] m_CalculatedArray;

        private ArrowPlotDrawModel m_DrawModel;

        private Color m_HighColor;

        private Color m_LowColor;

        /// <summary>
        /// Arrows along x in [0] and along y in [1]. The values are used as float divisors for the
        /// spacing and, truncated to int, as the sizes of the result array.
        /// </summary>
        private float[] m_ArrowCount;

        private float m_ImageWidth;

        private float m_ImageHeight;

        byte m_ArrowLengthMode;

        byte m_ArrowColorMode;
        #endregion

        /// <summary>
        /// The same codes serve m_ArrowLengthMode and m_ArrowColorMode; any other value falls back
        /// to length 1 or to LowColor.
        /// </summary>
        public const byte CONSTANT = 0;
        public const byte PRESSURE = 1;
        public const byte VORTICITY = 2;
        public const byte SPEED = 3;

        /// <summary>
        /// Limits a blended channel to the inclusive range n_MinValue..n_MaxValue, so that
        /// Color.FromArgb gets channel values it accepts even when a ratio lies outside 0..1.
        /// </summary>
        private int clampColorValue(int n_ColorValue, int n_MinValue, int n_MaxValue)
        {
            if (n_ColorValue > n_MaxValue)
            {
                n_ColorValue = n_MaxValue;
            }
            else if (n_ColorValue < n_MinValue)
            {
                n_ColorValue = n_MinValue;
            }

            return n_ColorValue;
        }
        
        #region Constructors
        /// <summary>
        /// Public Constructor
        /// </summary>
        /// <param name="n_ArrowCount">The Array with the number of arrows in x and y direction</param>
        /// <param name="n_ImageWidth">Width of the complete image</param>
        /// <param name="n_ImageHeight">Height of the complete image</param>
        /// <param name="n_ArrowLengthMode">Mode which defines what effects the length of the arrows</param>
        /// <param name="n_ArrowColorMode">Mode which defines what effects the color of the arrows</param>
        /// <param name="n_Dataset">Reference to the dataset</param>
        public ArrowPlotRenderer(Color n_HighColor, Color n_LowColor, float[] n_ArrowCount, float n_ImageWidth, float n_ImageHeight, byte n_ArrowLengthMode, byte n_ArrowColorMode, Dataset n_Dataset)
        {
            m_HighColor = new Color();
            m_LowColor = new Color();
            m_HighColor = n_HighColor;
            m_LowColor = n_LowColor;
            m_ArrowCount = n_ArrowCount;
            m_ImageWidth = n_ImageWidth;
            m_ImageHeight = n_ImageHeight;
            m_ArrowLengthMode = n_ArrowLengthMode;
            m_ArrowColorMode = n_ArrowColorMode;
            m_Dataset = n_Dataset;

            // The draw model receives the same count and image size, so both sides agree on the
            // grid layout.
            m_DrawModel = new ArrowPlotDrawModel(m_ArrowCount, m_ImageWidth, m_ImageHeight);
            m_CalculatedArray = null;
        }

        /// <summary>
        /// Public Standard Constructor
        /// </summary>
        public ArrowPlotRenderer()
        {
            m_HighColor = new Color();
            m_LowColor = new Color();
            m_HighColor = Color.Black;
            m_LowColor = Color.Black;
            m_ArrowCount = null;
            m_ImageWidth = 0;
            m_ImageHeight = 0;
            m_ArrowLengthMode = 0;
            m_ArrowColorMode = 0;
            m_Dataset = null;

            // Here the arrow count is null, so calculate must not run before ArrowCount and a
            // dataset are given; the draw model gets them through the setters.
            m_DrawModel = new ArrowPlotDrawModel();
            m_CalculatedArray = null;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Calculate the arrows for one time step
        /// </summary>
        public virtual void calculate()
        {
            float[] gridCoords = null;
            float[] spacing = null;
            gridCoords = null;
            float tmpScaling;
            // The samples share the grid index range 0..dim-1, so the last one stays inside the grid.
            float arrowDisX = (m_Dataset.VolumeDimension[0] - 1) / m_ArrowCount[0];
            float arrowDisY = (m_Dataset.VolumeDimension[1] - 1) / m_ArrowCount[1];
            int i, j;
            int red, green, blue;
            float[] vectorLength = null;
            vectorLength = null;

            gridCoords = new float[FlowVis.Module.DIMENSION];
            gridCoords.Initialize();

            // Starts half a step before zero, and the first increment in each loop moves it onto
            // the first sample. Example: VolumeDimension[0] = 101 and ArrowCount[0] = 10 give
            // arrowDisX = 10, so samples fall at x = 5, 15, ..., 95.
            gridCoords[0] = -arrowDisX / 2;
            gridCoords[1] = -arrowDisY / 2;
            spacing = new float[FlowVis.Module.DIMENSION];
            spacing.Initialize();

            // The same start in pixels, with grid units scaled by ImageWidth / VolumeDimension.
            // With ImageWidth 505 and dimension 101 that is 5 pixels per unit, so spacing starts
            // at -25.
            spacing[0] = -(arrowDisX / 2) * (m_ImageWidth / m_Dataset.VolumeDimension[0]);
            spacing[1] = -(arrowDisY / 2) * (m_ImageHeight / m_Dataset.VolumeDimension[1]);

            vectorLength = new float[FlowVis.Module.DIMENSION];
            vectorLength.Initialize();

            // Pixel distance between neighbouring arrows. With the numbers above it is 10 * 5 =
            // 50, so arrow x positions run 25, 75, ..., 475, which is grid x 5..95 times 5.
            vectorLength[0] = arrowDisX * (m_ImageWidth / m_Dataset.VolumeDimension[0]);
            vectorLength[1] = arrowDisY * (m_ImageHeight / m_Dataset.VolumeDimension[1]);

            m_CalculatedArray = new ArrowPlotDrawModel.ArrowItem[(int)m_ArrowCount[0], (int)m_ArrowCount[1]];
            m_CalculatedArray.Initialize();

            for (j = 0; j < m_ArrowCount[1]; j++)
            {
                // Each row resets x to the half-step start and advances y by one step, in grid
                // units and in pixels alike, so the two coordinate sets stay in step.
                gridCoords[0] = -arrowDisX / 2;
                gridCoords[1] += arrowDisY;

                spacing[1] += vectorLength[1];
                spacing[0] = -(arrowDisX / 2) * (m_ImageWidth / m_Dataset.VolumeDimension[0]);
                for (i = 0; i < m_ArrowCount[0]; i++)
                {
                    gridCoords[0] += arrowDisX;
                    spacing[0] += vectorLength[0];
                    ArrowPlotDrawModel.ArrowItem localArrowItem = new ArrowPlotDrawModel.ArrowItem();

                    // gridCoords is passed as grid coordinates in 0..dim-1.
                    Dataset.DatasetItem localDatasetItem = BilinearInterpolation.InterpolateDatasetItem(gridCoords, m_Dataset);
                    // The arrow is placed at the pixel position, not the grid position. Its
                    // direction is the flow vector from InterpolateDatasetItem, and its length and
                    // color are set separately by the modes below.
                    localArrowItem.arrowPosition = new Vector3(spacing[0], spacing[1], 1.0f);
                    localArrowItem.arrowDirection = localDatasetItem.flowVector;

                    // A sample whose three components are all zero gets length 0 and LowColor
                    // without consulting either mode, so no ratio is computed for it.
                    if ((localArrowItem.arrowDirection.X == 0) &&
                        (localArrowItem.arrowDirection.Y == 0) &&
                        (localArrowItem.arrowDirection.Z == 0))
                    {
                        localArrowItem.color = m_LowColor;
                        localArrowItem.length = 0;
                    }
                    else
                    {
                        // Length is the sample value divided by the dataset maximum for that
                        // quantity. With SPEED, a speed of 2 against a maximum of 8 gives length
                        // 0.25, and a zero maximum makes the ratio infinite or NaN.
                        switch (m_ArrowLengthMode)
                        {
                            case CONSTANT:
                                localArrowItem.length = 1.0f;
                                break;
                            case PRESSURE:
                                localArrowItem.length = localDatasetItem.extraSkalarValues[(int)Dataset.PRESSURE] / m_Dataset.MaximumSkalarValues[(int)Dataset.PRESSURE];
                                break;
                            case VORTICITY:
                                localArrowItem.length = localDatasetItem.extraSkalarValues[(int)Dataset.VORTICITY] / m_Dataset.MaximumSkalarValues[(int)Dataset.VORTICITY];
                                break;
                            case SPEED:
                                localArrowItem.length = localDatasetItem.flowSpeed / m_Dataset.MaximumSkalarValues[(int)Dataset.SPEED];
                                break;
                            default:
                                localArrowItem.length = 1.0f;
                                break;
                        }

                        // Color modes blend LowColor into HighColor by a ratio t, channel by
                        // channel, as round((1 - t) * low + t * high). Example: low (0,0,255),
                        // high (255,0,0) and t = 0.25 give red round(63.75) = 64 and blue
                        // round(191.25) = 191.
                        switch (m_ArrowColorMode)
                        {
                            case CONSTANT:
                                localArrowItem.color = m_LowColor;
                                break;
                            case PRESSURE:
                                tmpScaling = localDatasetItem.extraSkalarValues[(int)Dataset.PRESSURE] / m_Dataset.MaximumSkalarValues[(int)Dataset.PRESSURE];

                                // A zero maximum turns t into infinity or NaN, and Convert.ToInt32
                                // then throws OverflowException before clamping is reached.
                                red = Convert.ToInt32(Math.Round((1 - tmpScaling) * m_LowColor.R + tmpScaling * m_HighColor.R));
                                green = Convert.ToInt32(Math.Round((1 - tmpScaling) * m_LowColor.G + tmpScaling * m_HighColor.G));
                                blue = Convert.ToInt32(Math.Round((1 - tmpScaling) * m_LowColor.B + tmpScaling * m_HighColor.B));

                                // Clamping matters when t leaves 0..1, for example with a negative
                                // pressure. With the colors above, t = -0.5 gives blue
                                // round(382.5) = 382 and red -128, which are clamped to 255 and 0.
                                red = clampColorValue(red, 0, 255);
                                green = clampColorValue(green, 0, 255);
                                blue = clampColorValue(blue, 0, 255);
                                
                                localArrowItem.color = Color.FromArgb(red, green, blue);
                                break;
                            case VORTICITY:
                                tmpScaling = localDatasetItem.extraSkalarValues[(int)Dataset.VORTICITY] / m_Dataset.MaximumSkalarValues[(int)Dataset.VORTICITY];

                                red = Convert.ToInt32(Math.Round((1 - tmpScaling) * m_LowColor.R + tmpScaling * m_HighColor.R));
                                green = Convert.ToInt32(Math.Round((1 - tmpScaling) * m_LowColor.G + tmpScaling * m_HighColor.G));
                                blue = Convert.ToInt32(Math.Round((1 - tmpScaling) * m_LowColor.B + tmpScaling * m_HighColor.B));

                                red = clampColorValue(red, 0, 255);
                                green = clampColorValue(green, 0, 255);
                                blue = clampColorValue(blue, 0, 255);

                                localArrowItem.color = Color.FromArgb(red, green, blue);
                                break;
                            case SPEED:
                                tmpScaling = localDatasetItem.flowSpeed / m_Dataset.MaximumSkalarValues[(int)Dataset.SPEED]; 

                                red = Convert.ToInt32(Math.Round((1 - tmpScaling) * m_LowColor.R + tmpScaling * m_HighColor.R));
                                green = Convert.ToInt32(Math.Round((1 - tmpScaling) * m_LowColor.G + tmpScaling * m_HighColor.G));
                                blue = Convert.ToInt32(Math.Round((1 - tmpScaling) * m_LowColor.B + tmpScaling * m_HighColor.B));

                                red = clampColorValue(red, 0, 255);
                                green = clampColorValue(green, 0, 255);
                                blue = clampColorValue(blue, 0, 255);

                                localArrowItem.color = Color.FromArgb(red, green, blue);
                                break;
                            default:
                                localArrowItem.color = m_LowColor;
                                break;
                        }
                    }
                    // Stored at [i, j], so the first index runs along x and the second along y.
                    m_CalculatedArray[i, j] = localArrowItem;
                }
            }
            // Only at this point does the draw model see the new arrows; until then render keeps
            // drawing the previous array.
            m_DrawModel.CalculatedArray = m_CalculatedArray;
        }

        /// <summary>
        /// render
        /// </summary>
        public virtual void render()
        {
            // Draws whatever the draw model last received and does not recalculate, so calculate
            // has to run first for each new time step.
            m_DrawModel.draw();
        }
        #endregion

        #region Accessors
        /// <summary>
        /// ArrowCount Encapsulation
        /// </summary>
        public float[] ArrowCount
        {
            set
            {
                m_ArrowCount = value;
                // Forwarded to the draw model so the drawn layout follows the new count, while the
                // stored arrows keep the old count until calculate runs again.
                m_DrawModel.ArrowCount = m_ArrowCount;
            }
            get
            {
                return m_ArrowCount;
            }
        }
        /// <summary>
        /// ImageWidth Encapsulation
        /// </summary>
        public float ImageWidth
        {
            set
            {
                m_ImageWidth = value;
                // Forwarded to the draw model, but arrow positions stay in pixels computed from
                // the old width until the next calculate.
                m_DrawModel.ImageWidth = m_ImageWidth;
            }
            get
            {
                return m_ImageWidth;
            }
        }
        /// <summary>
        /// ImageHeight Encapsulation
        /// </summary>
        public float ImageHeight
        {
            set
            {
                m_ImageHeight = value;
                // As with ImageWidth, arrow positions follow the new height only after calculate
                // runs again.
                m_DrawModel.ImageHeight = m_ImageHeight;
            }
            get
            {
                return m_ImageHeight;
            }
        }
        /// <summary>
        /// HighColor Encapsulation
        /// </summary>
        public Color HighColor
        {
            get
            {
                return m_HighColor;
            }
            set
            {
                // Colors are read only inside calculate, so a change shows after the next
                // calculate.
                m_HighColor = value;
            }
        }
        /// <summary>
        /// LowColor Encapsulation
        /// </summary>
        public Color LowColor
        {
            get
            {
                return m_LowColor;
            }
            set
            {
                m_LowColor = value;
            }
        }
        /// <summary>
        /// ArrowLengthMode Encapsulation
        /// </summary>
        public byte ArrowLengthMode
        {
            get
            {
                return m_ArrowLengthMode;
            }
            set
            {
                // Takes the mode constants above and is read only inside calculate.
                m_ArrowLengthMode = value;
            }
        }
        /// <summary>
        /// ArrowColorMode Encapsulation
        /// </summary>
        public byte ArrowColorMode
        {
            get
            {
                return m_ArrowColorMode;
            }
            set
            {
                m_ArrowColorMode = value;
            }
        }
        #endregion
    }
}
