/*
 * Fills an RGB image with one texel for each cell of the dataset's first slice, coloured by a
 * chosen scalar, and hands it to a BackgroundDrawModel for drawing. The full constructor allocates
 * an unmanaged frame buffer sized from the volume's first two dimensions and builds the draw
 * model. calculate walks every cell, blends LowColor toward HighColor by the cell's value over the
 * dataset maximum for that scalar, writes the texel, and passes the buffer to the model. render
 * only asks the model to draw, so calculate must run first. The parameterless constructor leaves
 * both the buffer and the model null.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using FlowVis.Interfaces;
using FlowVis.DrawModels;

namespace FlowVis.Renderer
{
    public class BackgroundRenderer : IRenderer
    {

        public unsafe BackgroundRenderer(Color n_HighColor, Color n_LowColor, float n_ImageWidth, float n_ImageHeight, byte n_BackgroundColorMode, Dataset n_Dataset) {

            m_LowColor = n_LowColor;
            m_HighColor = n_HighColor;
            m_ImageWidth = n_ImageWidth;
            m_ImageHeight = n_ImageHeight;
            m_BackgroundColorMode = n_BackgroundColorMode;
            m_Dataset = n_Dataset;

            // Only the first two volume dimensions are used, because calculate always reads slice
            // z = 0.
            uint width = m_Dataset.VolumeDimension[0];
            uint height = m_Dataset.VolumeDimension[1];

            // Each cell takes three bytes in R, G, B order, and rows of width cells follow one
            // another, so a 4 x 3 volume needs 36 bytes.
            uint memsize = 3 * height * width * sizeof(byte);
            // AllocHGlobal gives memory outside the garbage collector, so the raw byte pointer
            // stays valid across calls to calculate.
            m_FrameBuffer = (byte*)Marshal.AllocHGlobal((int)memsize);

            // The model gets the image size and the grid size in cells, which must match the
            // buffer layout above. Later changes to ImageWidth or ImageHeight do not reach it.
            m_DrawModel = new BackgroundDrawModel(m_ImageWidth,m_ImageHeight,m_Dataset.VolumeDimension[0],m_Dataset.VolumeDimension[1]);
        }
        public unsafe BackgroundRenderer() {

            m_FrameBuffer = null;
            m_DrawModel = null;
        }


        /// <summary>
        /// Keeps n_ColorValue within [n_MinValue, n_MaxValue]. For example, with bounds 0 and 255,
        /// 300 becomes 255 and -4 becomes 0.
        /// </summary>
        private int clampColorValue(int n_ColorValue, int n_MinValue, int n_MaxValue) {

            if (n_ColorValue > n_MaxValue)
            {

                n_ColorValue = n_MaxValue;
            }
            else if (n_ColorValue < n_MinValue) {

                n_ColorValue = n_MinValue;
            }

            return n_ColorValue;
        }
        private float bilinearInterpolate(float[] n_GridValues, float n_C0, float n_R0) {

            float result = n_GridValues[0] * (1f - n_R0) * (1f - n_C0) + n_GridValues[1] * (1f - n_R0) * n_C0 + n_GridValues[2] * n_R0 * (1f - n_C0) + n_GridValues[3] * n_R0 * n_C0;

            return result;
        }

        /// <summary>
        /// Setting either colour or BackgroundColorMode only affects the next calculate; the buffer
        /// keeps the old texels until then.
        /// </summary>
        public Color HighColor {

            get {

                return this.m_HighColor;
            }

            set {
                this.m_HighColor = value;
            }
        }
        public Color LowColor {

            get {
                return this.m_LowColor;
            }

            set {
                this.m_LowColor = value;
            }
        }
        /// <summary>
        /// ImageWidth and ImageHeight only store values here, and the draw model keeps the sizes it
        /// got in the constructor.
        /// </summary>
        public float ImageWidth {

            get {
                return this.m_ImageWidth;
            }

            set {
                this.m_ImageWidth = value;
            }
        }
        public float ImageHeight {

            get {
                return this.m_ImageHeight;
            }

            set {
                this.m_ImageHeight = value;
            }
        }
        public byte BackgroundColorMode {

            get {

                return this.m_BackgroundColorMode;
            }

            set {
                this.m_BackgroundColorMode = value;
            }
        }

        /// <summary>
        /// Rewrites the whole frame buffer each time it runs and then gives it to the draw model.
        /// </summary>
        public virtual void calculate() {

            float currentRate = 0f;

            int greenValue;

            int rValue;

            int blueValue;

            unsafe
            {

                Dataset.DatasetItem datasetItem = new Dataset.DatasetItem();

                ushort[] volumeDimension = m_Dataset.VolumeDimension;


                for (int dY = 0; dY < volumeDimension[1]; dY++)
                {
                    for (int dX = 0; dX < volumeDimension[0]; dX++)
                    {

                       // Every cell is read from slice z = 0.
                       datasetItem = m_Dataset.getDatasetItem((ushort)dX, (ushort)dY, 0);

                        switch (m_BackgroundColorMode) {
                            case CONSTANT:

                                rValue = m_LowColor.R;
                                greenValue = m_LowColor.G;
                                blueValue = m_LowColor.B;

                                break;
                            // The rate is the cell's scalar over the dataset's maximum for that
                            // scalar, so rate 0 gives LowColor and rate 1 gives HighColor. With
                            // LowColor (0, 0, 255), HighColor (255, 0, 0) and rate 0.25, red is
                            // round(63.75) = 64 and blue is round(191.25) = 191.
                            case PRESSURE:

                                currentRate = datasetItem.extraSkalarValues[(int)Dataset.PRESSURE] / m_Dataset.MaximumSkalarValues[(int)Dataset.PRESSURE];

                                rValue = Convert.ToInt32(Math.Round((1f- currentRate) * m_LowColor.R + currentRate *m_HighColor.R));
                                greenValue = Convert.ToInt32(Math.Round((1f - currentRate) * m_LowColor.G + currentRate * m_HighColor.G));
                                blueValue = Convert.ToInt32(Math.Round((1f - currentRate) * m_LowColor.B + currentRate * m_HighColor.B));

                                // A rate below 0 or above 1, from a negative value or one above
                                // the stored maximum, puts channels outside 0..255. Clamping keeps
                                // them in byte range before the byte cast below.
                                rValue = clampColorValue(rValue, 0, 255);
                                greenValue = clampColorValue(greenValue, 0, 255);
                                blueValue = clampColorValue(blueValue, 0, 255);


                                break;
                            case VORTICITY:

                                currentRate = datasetItem.extraSkalarValues[(int)Dataset.VORTICITY] / m_Dataset.MaximumSkalarValues[(int)Dataset.VORTICITY];

                                rValue = Convert.ToInt32(Math.Round((1f - currentRate) * m_LowColor.R + currentRate * m_HighColor.R));
                                greenValue = Convert.ToInt32(Math.Round((1f - currentRate) * m_LowColor.G + currentRate * m_HighColor.G));
                                blueValue = Convert.ToInt32(Math.Round((1f - currentRate) * m_LowColor.B + currentRate * m_HighColor.B));

                                rValue = clampColorValue(rValue, 0, 255);
                                greenValue = clampColorValue(greenValue, 0, 255);
                                blueValue = clampColorValue(blueValue, 0, 255);

                                break;
                            // Speed reads flowSpeed from the item rather than an entry of
                            // extraSkalarValues, but divides by the SPEED entry of
                            // MaximumSkalarValues.
                            case SPEED:

                                currentRate = datasetItem.flowSpeed / m_Dataset.MaximumSkalarValues[(int)Dataset.SPEED];

                                rValue = Convert.ToInt32(Math.Round((1f - currentRate) * m_LowColor.R + currentRate * m_HighColor.R));
                                greenValue = Convert.ToInt32(Math.Round((1f - currentRate) * m_LowColor.G + currentRate * m_HighColor.G));
                                blueValue = Convert.ToInt32(Math.Round((1f - currentRate) * m_LowColor.B + currentRate * m_HighColor.B));

                                rValue = clampColorValue(rValue, 0, 255);
                                greenValue = clampColorValue(greenValue, 0, 255);
                                blueValue = clampColorValue(blueValue, 0, 255);

                                break;
                            // Any mode value other than the four constants draws the same as
                            // CONSTANT.
                            default:

                                // constant color mode
                                rValue = m_LowColor.R;
                                greenValue = m_LowColor.G;
                                blueValue = m_LowColor.B;

                                break;
                        }

                        // one RGB texel per cell, rows of volumeDimension[0] texels
                        int offset = 3 * (dY * volumeDimension[0] + dX);
                        // For cell dX 2, dY 1 in a volume 4 cells wide, the texel starts at byte 3
                        // * (1 * 4 + 2) = 18.
                        m_FrameBuffer[offset] = (byte)rValue;
                        m_FrameBuffer[offset + 1] = (byte)greenValue;
                        m_FrameBuffer[offset + 2] = (byte)blueValue;
                    }
                }
                 

                // The draw model gets the buffer only here, so calculate must run before render
                // has pixels to show.
                m_DrawModel.Framebuffer = m_FrameBuffer;
            }
        }

        public virtual void render() {
            m_DrawModel.draw();
        }

        private Color m_HighColor;
        private Color m_LowColor;
        private float m_ImageWidth;
        private float m_ImageHeight;
        private byte m_BackgroundColorMode;


        /// <summary>
        /// Values for BackgroundColorMode, matched in the switch in calculate.
        /// </summary>
        public const byte CONSTANT = 0;
        public const byte PRESSURE = 1;
        public const byte VORTICITY = 2;
        public const byte SPEED = 3;


        private unsafe byte* m_FrameBuffer;
        private BackgroundDrawModel m_DrawModel;
        private Dataset m_Dataset;


    }
}
