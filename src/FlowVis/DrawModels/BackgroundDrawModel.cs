namespace FlowVis.DrawModels
{
    /// <summary>
    /// Draws a textured quad the size of the image behind the arrows, using texture m_TexureID.
    /// </summary>
    public class BackgroundDrawModel
    {
        private float m_ImageWidth;

        private float m_ImageHeight;

        private int m_TexWidth;

        private int m_TexHeight;

        private unsafe byte* m_FrameBuffer;

        private uint m_TexureID;

        public unsafe BackgroundDrawModel(float n_ImageWidth, float n_ImageHeight, int n_TexWidth, int n_TexHeight)
        {
            m_ImageWidth = n_ImageWidth;
            m_ImageHeight = n_ImageHeight;
            m_TexWidth = n_TexWidth;
            m_TexHeight = n_TexHeight;
            m_FrameBuffer = null;
        }

        public void draw()
        {
            // The texture bindings and enables are kept around the quad so the texturing does not
            // leak into later drawing.
            Module.glEnable((uint)(0xde1));
            Module.glTexEnvf((uint)(0x2300), (uint)(0x2200), 7681);
            Module.glBindTexture((uint)(0xde1), m_TexureID);
            // Pushing and loading the identity makes the quad use image coordinates whatever the
            // current modelview is; the pop restores it for the arrows.
            Module.glPushMatrix();
            Module.glLoadIdentity();
            Module.glBegin((uint)(7));
            // Texture corners (0,0) to (1,1) map onto (0,0) to the image size, so the whole
            // texture stretches over the image.
            Module.glTexCoord2d(0, 0);
            Module.glVertex2d(0, 0);
            Module.glTexCoord2d(1, 0);
            Module.glVertex2d(m_ImageWidth, 0);
            Module.glTexCoord2d(1, 1);
            Module.glVertex2d(m_ImageWidth, m_ImageHeight);
            Module.glTexCoord2d(0, 1);
            Module.glVertex2d(0, m_ImageHeight);
            Module.glEnd();
            Module.glPopMatrix();
            Module.glDisable((uint)(0xde1));
        }

        public float ImageWidth
        {
            get
            {
                return m_ImageWidth;
            }
            set
            {
                m_ImageWidth = value;
            }
        }

        public float ImageHeight
        {
            get
            {
                return m_ImageHeight;
            }
            set
            {
                m_ImageHeight = value;
            }
        }
    }

}
