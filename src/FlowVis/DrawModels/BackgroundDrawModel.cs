/*
 * Draws one image as a texture stretched over a quad from the origin to ImageWidth by ImageHeight.
 * Setting Framebuffer only stores the pointer and raises a flag. The next draw sees the flag,
 * creates the texture name on first use, uploads the buffer with mipmaps and then draws. The
 * buffer is read during that upload, not when it is set, so it has to stay valid until the
 * following draw has run.
 */
namespace FlowVis.DrawModels
{
    public class BackgroundDrawModel
    {
        private float m_ImageWidth;

        private float m_ImageHeight;

        private int m_TexWidth;

        private int m_TexHeight;

        /// <summary>
        /// Held as a raw pointer and read only inside uploadTexture; nothing here frees it.
        /// </summary>
        private unsafe byte* m_FrameBuffer;

        /// <summary>
        /// Zero means no texture name has been generated yet; uploadTexture fills it once and
        /// reuses it for every later frame, so the constructor makes no GL call.
        /// </summary>
        private uint m_TexureID;

        // set on the form's thread by Framebuffer, uploaded by draw on the GLUT thread
        private volatile bool m_NewFrame;

        public unsafe BackgroundDrawModel(float n_ImageWidth, float n_ImageHeight, int n_TexWidth, int n_TexHeight)
        {
            m_ImageWidth = n_ImageWidth;
            m_ImageHeight = n_ImageHeight;
            m_TexWidth = n_TexWidth;
            m_TexHeight = n_TexHeight;
            m_FrameBuffer = null;
        }

        /// <summary>
        /// The RGB buffer of m_TexWidth x m_TexHeight texels; draw uploads it on the GLUT thread.
        /// </summary>
        public unsafe byte* Framebuffer
        {
            set
            {
                m_FrameBuffer = value;
                m_NewFrame = true;
            }
        }

        private unsafe void uploadTexture()
        {
            if (m_TexureID == 0)
            {
                uint t_TextureID;
                Module.glGenTextures(1, &t_TextureID);
                m_TexureID = t_TextureID;
            }
            Module.glBindTexture(0xde1, m_TexureID);
            // GL_UNPACK_ALIGNMENT 1: rows of 3 * m_TexWidth bytes are not padded
            Module.glPixelStorei(0xcf5, 1);
            // linear filters, clamped to the edge (GL_CLAMP_TO_EDGE)
            Module.glTexParameteri(0xde1, 0x2801, 0x2601);
            Module.glTexParameteri(0xde1, 0x2800, 0x2601);
            Module.glTexParameteri(0xde1, 0x2802, 0x812f);
            Module.glTexParameteri(0xde1, 0x2803, 0x812f);
            // GL_RGB, GL_UNSIGNED_BYTE
            Module.gluBuild2DMipmaps(0xde1, 3, m_TexWidth, m_TexHeight, 0x1907, 0x1401, m_FrameBuffer);
        }

        public void draw()
        {
            if (m_NewFrame)
            {
                // The flag is cleared before the upload, so a frame set while the upload runs
                // raises it again and is picked up by the next draw rather than lost.
                m_NewFrame = false;
                uploadTexture();
            }
            Module.glEnable(0xde1);
            Module.glTexEnvf(0x2300, 0x2200, 7681);
            Module.glBindTexture(0xde1, m_TexureID);
            // The current matrix is reset to identity for the quad and restored afterwards, so the
            // image spans 0..ImageWidth and 0..ImageHeight whatever transform was active.
            Module.glPushMatrix();
            Module.glLoadIdentity();
            Module.glBegin(Module.GL_QUADS);
            // Texture coordinate (0,0), the start of the buffer, is pinned to vertex (0,0), and
            // (1,1) to (ImageWidth, ImageHeight).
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
            // Texturing is switched off again so that later drawing is not textured.
            Module.glDisable(0xde1);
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
