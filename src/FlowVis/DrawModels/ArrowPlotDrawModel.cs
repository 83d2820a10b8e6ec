/*
 * Draws a grid of arrows with immediate-mode OpenGL calls, one per entry of an array of positions,
 * directions, lengths and colors that is handed in through CalculatedArray. That array must be at
 * least ArrowCount[0] by ArrowCount[1] before draw runs. The cell size on each axis is the image
 * size divided by the arrow count, and it is recomputed whenever the width, height or count
 * changes. Entries whose length is exactly zero are drawn as a dot instead of an arrow.
 */
using System.Windows.Forms;
using FlowVis.Tools;
using System.Drawing;

namespace FlowVis.DrawModels
{
    public class ArrowPlotDrawModel
    {
        public struct ArrowItem
        {
            public Vector3 arrowPosition;
            public Vector3 arrowDirection;
            public float length;
            public Color color;
        }

        private ArrowItem[,] m_CalculatedArray;
        private float[] m_ArrowCount;
        private float m_ImageWidth, m_ImageHeight;
        private float m_GridSizeX, m_GridSizeY;
        private Vector3 m_StandardArrowDirection;

       private uint m_TheArrow;

        /// <summary>
        /// Unit arrow along +x: a shaft from -0.5 to 0.5 centered on the origin, and two head
        /// strokes running back from the tip. draw positions it by translating, rotating and
        /// scaling, so the shape must stay centered and one unit long.
        /// </summary>
        private void drawArrow()
        {
           

            Module.glBegin(Module.GL_LINE_STRIP);
            Module.glVertex2d(-0.5, 0.0);
            Module.glVertex2d(0.5, 0.0);
            Module.glEnd();
            Module.glBegin(Module.GL_LINE_STRIP);
            Module.glVertex2d(0.5, 0.0);
            Module.glVertex2d(0.1, -0.2);
            Module.glEnd();

            Module.glBegin(Module.GL_LINE_STRIP);
            Module.glVertex2d(0.5, 0.0);
            Module.glVertex2d(0.1, 0.2);
            Module.glEnd();
        }

        /// <summary>
        /// glPointSize changes OpenGL state, so the 2-pixel size stays in effect after this call
        /// returns.
        /// </summary>
        private void drawPoint()
        {
            Module.glPointSize(2.0f);

            Module.glBegin(Module.GL_POINTS);
            Module.glVertex2d(0.0, 0.0);
            Module.glEnd();
        }

        /// <summary>
        /// Example: arrow counts {20, 10} on a 400 by 300 image give cells 20 wide and 30 high.
        /// </summary>
        public ArrowPlotDrawModel(float[] n_ArrowCount, float n_ImageWidth, float n_ImageHeight)
        {
            m_ArrowCount = n_ArrowCount;
            m_ImageWidth = n_ImageWidth;
            m_ImageHeight = n_ImageHeight;

            m_GridSizeX = m_ImageWidth / ArrowCount[0];
            m_GridSizeY = m_ImageHeight / ArrowCount[1];

            m_StandardArrowDirection = new Vector3(1.0f, 0.0f, 0.0f);
        }

        public ArrowPlotDrawModel()
        {
            m_StandardArrowDirection = new Vector3(1.0f, 0.0f, 0.0f);
        }

        public void draw()
        {
            ArrowItem actArrowItem = new ArrowItem();
            double actArrowAngle = 0.0f;

            for (int j = 0; j < m_ArrowCount[1]; j++)
            {
                for (int i = 0; i < m_ArrowCount[0]; i++)
                {
                    actArrowItem = m_CalculatedArray[i, j];

                    if (actArrowItem.length == 0.0)
                    {
                        //render point
                        Module.glPushMatrix();
                        Module.glColor3d((double)actArrowItem.color.R / 255, (double)actArrowItem.color.G / 255, (double)actArrowItem.color.B / 255);
                        Module.glTranslated(actArrowItem.arrowPosition.X, actArrowItem.arrowPosition.Y, 0.0);
                        drawPoint();
                        Module.glPopMatrix();
                    }
                    else
                    {
                        //caclculate the angel of the arrow
                        actArrowAngle = Vector3.Angle(actArrowItem.arrowDirection, m_StandardArrowDirection);
                        // The angle to +x has no sign, so it is negated for directions pointing to
                        // negative Y; glRotated then turns the arrow about the z axis.
                        if (actArrowItem.arrowDirection.Y < 0) actArrowAngle = -actArrowAngle;

                        Module.glPushMatrix();
                        Module.glColor3d((double)actArrowItem.color.R / 255, (double)actArrowItem.color.G / 255, (double)actArrowItem.color.B / 255);
                        Module.glTranslated(actArrowItem.arrowPosition.X, actArrowItem.arrowPosition.Y, 0.0);
                        Module.glRotated(actArrowAngle, 0.0, 0.0, 1.0);
                        // The vertices are scaled before they are rotated, so the arrow's length
                        // follows the cell width and its head spread follows the cell height. With
                        // a 20 by 30 cell and length 0.5, the shaft is 8 long. A z scale of 0
                        // flattens the arrow.
                        Module.glScaled(0.8 * m_GridSizeX * actArrowItem.length, 0.8 * m_GridSizeY * actArrowItem.length, 0.0);
                        drawArrow(); 
                        Module.glPopMatrix();
                    }
                }
            }
        }

        public ArrowItem[,] CalculatedArray
        {
            set { m_CalculatedArray = value; }
        }

        public float[] ArrowCount
        {
            get { return m_ArrowCount; }
            // Both cell sizes are derived from the new counts, and a zero count yields an infinite
            // size.
            set 
            { 
                m_ArrowCount = value;
                m_GridSizeX = m_ImageWidth / ArrowCount[0];
                m_GridSizeY = m_ImageHeight / ArrowCount[1];
            }
        }

        public float ImageWidth
        {
            get { return m_ImageWidth; }
            // The setter reads ArrowCount, so ArrowCount must be set first when the parameterless
            // constructor was used.
            set 
            { 
                m_ImageWidth = value;
                m_GridSizeX = m_ImageWidth / ArrowCount[0];
            }
        }

        public float ImageHeight
        {
            get { return m_ImageHeight; }
            set 
            { 
                m_ImageHeight = value;
                m_GridSizeY = m_ImageHeight / ArrowCount[1];
            }
        }
    }
}
