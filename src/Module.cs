/*
 * Binds a set of OpenGL, GLU and GLUT functions from their native libraries and builds on them a
 * small drawing layer for one main GLUT window and two half-width subwindows (left and right
 * canvas), each showing a user renderer or a coloured placeholder plus the seed points added by
 * left clicks. All shared state sits in static fields of GlutWindow: the window identifiers, the
 * last window size, the applied zoom, the draw and canvas modes, the renderers and one seed-point
 * list per canvas. initScene has to run first, because it compiles the diamond display list that
 * every display method replays through displaySeedPoints. reshape lays out the subwindows, sets a
 * pixel projection with its origin at the top left, resets the zoom and clears all seed points.
 * renderAll picks which windows are shown and drawn, and WinMain only runs Form1 on a single
 * threaded apartment thread.
 */
using System.Drawing;

using System.Threading;

using FlowVis;
using FlowVis.Tools;

partial class Module
{
    #region Constants

    /// <summary>
    /// These values go straight into glBegin, glMatrixMode, glNewList and glClear, so each one must
    /// equal the OpenGL enumerant of the same name; glBegin gets GL_QUADS for the placeholder
    /// canvases and GL_POLYGON for the seed-point diamond.
    /// </summary>
    public const uint GL_QUADS = 7;
    private const uint GL_POLYGON = 9;
    /// <summary>
    /// Compile mode makes glNewList in initScene record the diamond's commands into the list
    /// without drawing them at that time.
    /// </summary>
    private const uint GL_COMPILE = 4864;
    /// <summary>
    /// The display methods pass only this bit to glClear, so only the colour buffer is reset, and
    /// only in OVERWRITE draw mode.
    /// </summary>
    private const uint GL_COLOR_BUFFER_BIT = 16384;
    public const uint GL_MODELVIEW = 5888;
    public const uint GL_PROJECTION = 5889;
    /// <summary>
    /// mouseProcessing compares GLUT's button and state arguments with these two values; both are
    /// 0, so a left-button press arrives as button 0 with state 0.
    /// </summary>
    private const int GLUT_LEFT_BUTTON = 0;
    private const int GLUT_DOWN = 0;

    /// <summary>
    /// Public primitive modes and a dimension count that other code can reach through Module; the
    /// drawing methods below use only GL_QUADS and GL_POLYGON.
    /// </summary>
    public const uint GL_POINTS = 0;
    public const uint GL_LINE_STRIP = 3;
    public const uint DIMENSION = 2;

    /// <summary>
    /// Display-list name that initScene gets from glGenLists. It is 0 until then, and
    /// displaySeedPoints replays it once per seed point, so initScene must run before the first
    /// display callback.
    /// </summary>
    public static uint SeedPoint;

    #endregion

    #region Functions
    #region forward declarations

    /// <summary>
    /// Each import binds one native export by its exact name, since ExactSpelling turns off the
    /// search for A or W suffixed names. SuppressUnmanagedCodeSecurity skips the runtime's security
    /// stack walk on every call, which adds up for per-vertex calls such as glVertex2d.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glBegin(uint mode);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glBindTexture(uint target, uint texture);

    /// <summary>
    /// Replays a display list under the current matrices, so the translate and scale set just
    /// before the call decide where each seed diamond lands.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glCallList(uint list);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glClearColor(float red, float green, float blue, float alpha);
    
    /// <summary>
    /// Takes a bit mask of buffers; the display methods pass GL_COLOR_BUFFER_BIT alone.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glClear(uint mask);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glColor3d(double red, double green, double blue);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glCopyTexImage2D(uint target, int level, uint internalFormat, int x, int y, int width, int height, int border);
    
    /// <summary>
    /// The pointer forms read or write a block of count texture names, so callers need an unsafe
    /// context and memory for at least count uints, such as a fixed array.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe static extern void glDeleteTextures(int count, uint* texNames);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glDisable(uint cap);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glEnable(uint cap);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glEnd();
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glEndList();
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glFlush();
    
    /// <summary>
    /// Returns the first of count consecutive unused list names, or 0 if none could be reserved;
    /// initScene asks for exactly one.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern uint glGenLists(int count);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe static extern void glGenTextures(int count, uint* texNames);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glLoadIdentity();
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glMatrixMode(uint mode);
    
    /// <summary>
    /// Everything issued between this call and glEndList is recorded into the list instead of being
    /// drawn, given GL_COMPILE as the mode.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glNewList(uint list, uint mode);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glPointSize(float size);
    
    /// <summary>
    /// Every push in the draw helpers here is paired with a pop, so that a translate or scale made
    /// for one shape does not carry over into the next drawing or the next frame.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glPopMatrix();
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glPixelStorei(uint pname, int param);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glPushMatrix();
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glRotated(double angle, double x, double y, double z);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glScaled(double x, double y, double z);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glTexCoord2d(double s, double t);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glTexEnvf(uint target, uint pname, float param);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glTexParameteri(uint target, uint pname, int param);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glTranslated(double x, double y, double z);
    
    /// <summary>
    /// Valid only between glBegin and glEnd; the coordinates are in the pixel units set up by
    /// reshape2.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glVertex2d(double x, double y);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glVertex2f(float x, float y);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glViewport(int x, int y, int width, int height);
    
    /// <summary>
    /// The @ prefix lets the C# keyword new serve as the method name, and with ExactSpelling the
    /// export looked up is new. Unlike the GL imports, this one and delete use the Cdecl
    /// convention.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe static extern void* @new(uint size);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public unsafe static extern void delete(void* pVoid);

    /// <summary>
    /// GLU returns a pointer to a null-terminated byte string that it owns, so the text is read
    /// through the pointer and never freed by the caller.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("glu32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe static extern byte* gluErrorString(uint errorCode);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("opengl32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern byte glIsTexture(uint texture);

    /// <summary>
    /// Returns the identifier of the current GLUT window. Inside a callback GLUT makes the window
    /// the event belongs to current, which is how displaySeedPoints and mouseProcessing tell the
    /// three canvases apart.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int glutGetWindow();
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutSwapBuffers();
    
    /// <summary>
    /// GL drawing and most GLUT window calls act on the current window, so each method here selects
    /// a window with this call before it hides, shows, moves, resizes or draws it.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutSetWindow(int win);
    
    /// <summary>
    /// Show and hide act on the current window, which is why renderAll sets each subwindow before
    /// calling them.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutShowWindow();
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutHideWindow();
    
    /// <summary>
    /// Sets a 2D orthographic projection. reshape2 passes bottom as the height and top as 0, which
    /// turns the y axis downward.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("glu32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void gluOrtho2D(double left, double right, double bottom, double top);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("glu32.dll", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public unsafe static extern int gluBuild2DMipmaps(uint target, int components, int width, int height, uint format, uint type, void* data);
    
    /// <summary>
    /// GLUT applies a size request like this one later, when it processes its events, not at the
    /// moment of the call.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutReshapeWindow(int width, int height);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutPositionWindow(int x, int y);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutDestroyWindow(int win);

    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutMainLoop();
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int glutCreateSubWindow(int win, int x, int y, int width, int height);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutInitWindowSize(int width, int height);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutInitWindowPosition(int x, int y);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutInitDisplayMode(uint mode);

    /// <summary>
    /// argcp is marshalled as a pointer to an int, so GLUT can lower the count when it takes out
    /// the command-line options it recognises.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutInit(ref int argcp, string[] argv);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern int glutCreateWindow(string title);
    
    /// <summary>
    /// GLUT keeps only the native function pointer made from the delegate. The caller must keep the
    /// delegate referenced for as long as it stays registered, or the garbage collector may collect
    /// it while GLUT still calls it.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutDisplayFunc(GlutDisplayCallback func);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutReshapeFunc(GlutReshapeCallback func);
    
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutMouseFunc(GlutMouseCallback func);
    
    /// <summary>
    /// The idle callback takes no arguments either, so it reuses the display delegate type.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutIdleFunc(GlutDisplayCallback func);
    
    /// <summary>
    /// Marks only the current window for redisplay; GLUT calls that window's display callback on a
    /// later pass of its loop.
    /// </summary>
    [System.Security.SuppressUnmanagedCodeSecurity]
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Unmanaged | System.Runtime.CompilerServices.MethodImplOptions.PreserveSig)]
    [global::System.Runtime.InteropServices.DllImport("GLUT32.DLL", ExactSpelling=true, CallingConvention=global::System.Runtime.InteropServices.CallingConvention.StdCall)]
    public static extern void glutPostRedisplay();

    /// <summary>
    /// The attribute fixes how native code calls these delegates once they are turned into function
    /// pointers.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public delegate void GlutDisplayCallback();
    /// <summary>
    /// Width and height are the new client size in pixels, the same values reshape expects.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public delegate void GlutReshapeCallback(int width, int height);
    /// <summary>
    /// x and y are pixel coordinates within the window the event came from, with the origin at the
    /// top left.
    /// </summary>
    [global::System.Runtime.InteropServices.UnmanagedFunctionPointer(global::System.Runtime.InteropServices.CallingConvention.Cdecl)]
    public delegate void GlutMouseCallback(int button, int state, int x, int y);

    #endregion
    #endregion

    #region Method

    /// <summary>
    /// Emits one diamond around the origin, 1 unit wide and 2 tall, with its vertices in order
    /// around the outline. initScene compiles this into SeedPoint, and displaySeedPoints scales it
    /// by 5, so on screen it spans 5 by 10 pixels centred on the seed.
    /// </summary>
    public static void drawSeedPoint()
    {
        glBegin(GL_POLYGON);
        glVertex2d(0, -1);
        glVertex2d(0.5, 0);
        glVertex2d(0, 1);
        glVertex2d(-0.5, 0);
        glEnd();
    }

    /// <summary>
    /// Draws the seed points of the current window as diamonds of the SeedPoint display list.
    /// </summary>
    public static void displaySeedPoints()
    {
        // Filled with the seed list of whichever canvas is current; each window keeps its own list
        // because each canvas has its own coordinates.
        System.Collections.ArrayList seedPoints = null;

        if (GlutWindow.m_glutLeftWindow == glutGetWindow())
            seedPoints = GlutWindow.m_SeedPointsLeftCanvas;
        else if (GlutWindow.m_glutRightWindow == glutGetWindow())
            seedPoints = GlutWindow.m_SeedPointsRightCanvas;
        else if (GlutWindow.m_glutMainWindow == glutGetWindow())
            seedPoints = GlutWindow.m_SeedPointsMainCanvas;

        // The compiled list contains no colour call, so this white applies to every diamond drawn
        // below.
        glColor3d(1, 1, 1);

        // ToArray takes a snapshot of the ArrayList, and each boxed element is unboxed to Point as
        // the loop visits it.
        foreach (Point p in seedPoints.ToArray())
        {
            // The matrix is saved and restored around each diamond, so the translations do not
            // pile up: without the pop, the second seed would be offset by the first.
            glPushMatrix();
            glTranslated(p.X, p.Y, 0);
            // Scaling after the translation makes the diamond grow about the seed point rather
            // than the window origin; the vertex at (0.5, 0) lands 2.5 pixels right of p.
            glScaled(5, 5, 1);
            glCallList(SeedPoint);
            glPopMatrix();
        }
    }

    /**
     * This method draws a red rectangle, which represents the default main canvas. It's only painted, 
     * when no MainCanvasRenderer has been set by the user. 
     */
    public static void drawDefaultMainCanvas()
    {
        // The matrix push keeps the translation below local to this quad.
        glPushMatrix();

        // Puts the lower corner of the quad one tenth of the size short of the centre. For an 800
        // by 600 window the offset is (320, 240), and the 160 by 120 quad then covers 320..480 by
        // 240..360, centred in the window.
        glTranslated(GlutWindow.m_Width / 2.0 - GlutWindow.m_Width / 10.0, GlutWindow.m_Height / 2.0 - GlutWindow.m_Height / 10.0, 0);

        glColor3d(1, 0, 0);

        glBegin(GL_QUADS);

        // The quad is one fifth of the window in each direction, and its four corners are given in
        // order around the edge, as GL_QUADS needs.
        glVertex2d(GlutWindow.m_Width / 5.0, GlutWindow.m_Height / 5.0);
        glVertex2d(GlutWindow.m_Width / 5.0, 0);
        glVertex2d(0, 0);
        glVertex2d(0, GlutWindow.m_Height / 5.0);

        glEnd();

        glPopMatrix();
    }

    /**
     * This method draws a green rectangle, which represents the default left canvas. It's only painted, 
     * when no LeftCanvasRenderer has been set by the user. 
     */
    public static void drawDefaultLeftCanvas()
    {
        // Same layout as the main placeholder, but the left subwindow is only half as wide.
        glPushMatrix();

        // m_Width holds the full window width, so a quarter of it is the centre of the half-width
        // subwindow. For 800 by 600 the offset is (160, 240), and the 80 by 120 quad covers
        // 160..240 by 240..360.
        glTranslated(GlutWindow.m_Width / 4.0 - GlutWindow.m_Width / 20.0, GlutWindow.m_Height / 2.0 - GlutWindow.m_Height / 10.0, 0);

        glColor3d(0, 1, 0);

        glBegin(GL_QUADS);

        glVertex2d(GlutWindow.m_Width / 10.0, GlutWindow.m_Height / 5.0);
        glVertex2d(GlutWindow.m_Width / 10.0, 0);
        glVertex2d(0, 0);
        glVertex2d(0, GlutWindow.m_Height / 5.0);

        glEnd();

        glPopMatrix();
    }


    /**
     * This method draws a blue rectangle, which represents the default right canvas. It's only painted, 
     * when no RightCanvasRenderer has been set by the user. 
     */
    public static void drawDefaultRightCanvas()
    {
        glPushMatrix();

        // The right subwindow has its own origin at its left edge, so the same offset as the left
        // canvas centres the blue quad in its half as well.
        glTranslated(GlutWindow.m_Width / 4.0 - GlutWindow.m_Width / 20.0, GlutWindow.m_Height / 2.0 - GlutWindow.m_Height / 10.0, 0);

        glColor3d(0, 0, 1);

        glBegin(GL_QUADS);

        glVertex2d(GlutWindow.m_Width / 10.0, GlutWindow.m_Height / 5.0);
        glVertex2d(GlutWindow.m_Width / 10.0, 0);
        glVertex2d(0, 0);
        glVertex2d(0, GlutWindow.m_Height / 5.0);

        glEnd();

        glPopMatrix();

    }

    /// <summary>
    /// Needs a current GL context, and must run once before any display callback, because
    /// displaySeedPoints calls the list compiled here.
    /// </summary>
    public static void initScene()
    {
        // Set the clearing color to black!

        glClearColor(0, 0, 0, 0);

        // The new list name is kept in SeedPoint, and glCallList uses it later to replay the
        // diamond.
        SeedPoint = glGenLists(1);
        // drawSeedPoint's glBegin, glVertex2d and glEnd calls are recorded here, not drawn, up to
        // glEndList.
        glNewList(SeedPoint, GL_COMPILE);
        drawSeedPoint();
        glEndList();
    }

    /// <summary>
    /// Frame order for the left canvas: select the window, clear in OVERWRITE mode, draw the user
    /// renderer or the green placeholder, draw the seeds on top, then swap buffers.
    /// </summary>
    public static void displayLeftCanvas()
    {
        // sets the currently focused window to the left window

        glutSetWindow(GlutWindow.m_glutLeftWindow);

        // The buffer is cleared only in overwrite mode, so in any other draw mode the new frame is
        // painted over what the buffer already holds.
        if (GlutWindow.m_DrawMode == GlutWindow.OVERWRITE)
            // clearing the current drawing to black color
            glClear(GL_COLOR_BUFFER_BIT);

        // uses the user implementation, which has been set to the LeftCanvasRenderer
        // before and does the custom drawing of the left canvas.
        if (GlutWindow.m_LeftCanvasRenderer != null)
            GlutWindow.m_LeftCanvasRenderer.render();
        else
            drawDefaultLeftCanvas();

        // Draws the Seed points.
        displaySeedPoints();

        // The swap shows the back buffer that was just drawn. Because it comes after
        // displaySeedPoints, the seed points appear in the same frame above the canvas drawing.
        glutSwapBuffers();

    }

    /// <summary>
    /// Draws the right subwindow through the same steps as the left canvas, with the right renderer
    /// and the blue placeholder.
    /// </summary>
    public static void displayRightCanvas()
    {
        // sets the currently focused window to the right window

        glutSetWindow(GlutWindow.m_glutRightWindow);

        // Clears only in OVERWRITE mode, the same as the other two canvases.
        if (GlutWindow.m_DrawMode == GlutWindow.OVERWRITE)
        // clearing the current drawing to black color
            glClear(GL_COLOR_BUFFER_BIT);

        // uses the user implementation, which has been set to the RightCanvasRenderer
        // before and does the custom drawing of the right canvas.
        if (GlutWindow.m_RightCanvasRenderer != null)
            GlutWindow.m_RightCanvasRenderer.render();
        else
            drawDefaultRightCanvas();

        // Draws the Seed points.
        displaySeedPoints();

        // Swaps the right subwindow's buffers alone; the other windows are presented by their own
        // display methods.
        glutSwapBuffers();

    }

    /// <summary>
    /// Draws the main window through the same steps, with the main renderer or the red placeholder.
    /// </summary>
    public static void displayMainCanvas()
    {
        // sets the currently focused window to the main window

        glutSetWindow(GlutWindow.m_glutMainWindow);

        if (GlutWindow.m_DrawMode == GlutWindow.OVERWRITE)
            // clearing the current drawing to black color
            glClear(GL_COLOR_BUFFER_BIT);

        // uses the user implementation, which has been set to the MainCanvasRenderer
        // before and does the custom drawing of the main canvas.
        if (GlutWindow.m_MainCanvasRenderer != null)
            GlutWindow.m_MainCanvasRenderer.render();
        else
            drawDefaultMainCanvas();

        // Draws the Seed points.
        displaySeedPoints();

        // Presents the main window's frame, with its seed points drawn over the canvas.
        glutSwapBuffers();

    }

    /// <summary>
    /// Switches between one full-size canvas and two half-size canvases by hiding or showing the
    /// subwindows, then draws the windows that stay visible.
    /// </summary>
    public static void renderAll()
    {

        // In MAINCANVAS mode both subwindows are hidden so the main window shows through, and only
        // it is redrawn; in any other mode the subwindows, which reshape sizes to cover both
        // halves, are shown and drawn instead of the main window.
        if (GlutWindow.m_CanvasMode == GlutWindow.MAINCANVAS)
        {
            glutSetWindow(GlutWindow.m_glutLeftWindow);

            // Hides the window selected just before; the same set-then-act order repeats for the
            // right subwindow.
            glutHideWindow();

            glutSetWindow(GlutWindow.m_glutRightWindow);

            glutHideWindow();

            // displayMainCanvas selects the main window itself, so the current window does not
            // need to be restored after the hiding.
            displayMainCanvas();
        }
        else
        {
            glutSetWindow(GlutWindow.m_glutLeftWindow);

            glutShowWindow();

            glutSetWindow(GlutWindow.m_glutRightWindow);

            glutShowWindow();

            // Each of these two calls selects its own subwindow, so the left and right frames are
            // drawn and swapped one after the other.
            displayLeftCanvas();
            displayRightCanvas();
        }

    }

    /// <summary>
    /// GLUT mouse callback: a left-button press records a seed point for the window that was
    /// clicked and asks for a redraw; other buttons and releases do nothing.
    /// </summary>
    public static void mouseProcessing(int button, int state, int x, int y)
    {

        // left mouse button has been clicked --> set SeedPoint
        if (button == GLUT_LEFT_BUTTON && state == GLUT_DOWN)
        {
            // x and y are window coordinates of the clicked window, with the origin at the top
            // left, which matches the flipped projection set up in reshape2; they are mapped back
            // through the zoom that GlutWindow applied about the canvas centre.
            double centerX = glutGetWindow() == GlutWindow.m_glutMainWindow ? GlutWindow.m_Width / 2.0 : GlutWindow.m_Width / 4.0;
            // The zoom centre is half the stored width for the main window and a quarter of it for
            // a subwindow. For an 800 by 600 main window with zoom 2, a click at (500, 200) gives
            // (400 + 100 * 2, 300 - 100 * 2) = (600, 100); with zoom 1 the point equals the click.
            Point p = new Point((int)System.Math.Round(centerX + (x - centerX) * GlutWindow.m_AppliedZoom), (int)System.Math.Round(GlutWindow.m_Height / 2.0 + (y - GlutWindow.m_Height / 2.0) * GlutWindow.m_AppliedZoom));

            // if the current window is the left canvas, add the current seed point to the arry list of the left canvas
            if (GlutWindow.m_glutLeftWindow == glutGetWindow())
                GlutWindow.m_SeedPointsLeftCanvas.Add(p);
            // if the current window is the right canvas, add the current seed point to the arry list of the right canvas
            else if (GlutWindow.m_glutRightWindow == glutGetWindow())
                GlutWindow.m_SeedPointsRightCanvas.Add(p);
            // if the current window is the main canvas, add the current seed point to the arry list of the main canvas
            else if (GlutWindow.m_glutMainWindow == glutGetWindow())
                GlutWindow.m_SeedPointsMainCanvas.Add(p);

            // Marks the clicked window for redisplay, so its new seed point shows up on the next
            // display pass.
            glutPostRedisplay();
        }

    }

    /// <summary>
    /// Sets a pixel projection for the current window: one unit per pixel, origin at the top left,
    /// y growing downward, which matches GLUT mouse coordinates.
    /// </summary>
    public static void reshape2(int n_Width, int n_Height)
    {
        glMatrixMode(GL_PROJECTION);
        glLoadIdentity();
        glViewport(0, 0, n_Width, n_Height);
        // Giving the height as bottom and 0 as top flips the y axis; in a 400 pixel high window, y
        // = 0 is the top row and y = 400 the bottom.
        gluOrtho2D(0.0, (double)(n_Width), (double)(n_Height), 0.0);
        // Leaves the modelview matrix as identity, so each frame's drawing starts from pixel
        // coordinates.
        glMatrixMode(GL_MODELVIEW);
        glLoadIdentity();
    }

    

    /// <summary>
    /// Called with the main window's new size. It gives each subwindow one half and fits the
    /// projections to the new sizes; then it stores the size and drops zoom and seed points, since
    /// both were measured against the old layout.
    /// </summary>
    public static void reshape(int n_Width, int n_Height)
    {
        // Prevent a divide by zero
        if (n_Height == 0)
            n_Height = 1;

        // The subwindow is selected first, so the move, resize and projection calls below apply to
        // it and not to the main window.
        glutSetWindow(GlutWindow.m_glutLeftWindow);

        glutPositionWindow(0, 0);

        // Set Viewport to window dimensions
        glutReshapeWindow(n_Width / 2, n_Height);
        // glutReshapeWindow only requests the new size, so the subwindow's projection is set here
        // directly to the half width. For a width of 500 that is 250 by the full height.
        reshape2(n_Width / 2, n_Height);

        glutSetWindow(GlutWindow.m_glutRightWindow);

        // The right half starts at the middle, so for a width of 500 it covers 250..499.
        glutPositionWindow(n_Width / 2, 0);

        // Set Viewport to window dimensions
        glutReshapeWindow(n_Width / 2, n_Height);
        // Integer halving drops the odd pixel: for a width of 501 both halves are 250 wide and the
        // right one starts at 250.
        reshape2(n_Width / 2, n_Height);

        // Reselects the main window so its projection is set to the full size and it is current
        // again once reshape returns.
        glutSetWindow(GlutWindow.m_glutMainWindow);

        // Set Viewport to window dimensions
        reshape2(n_Width, n_Height);

        // The placeholder drawings and the zoom mapping in mouseProcessing read these stored
        // values, so they must match the latest window size.
        GlutWindow.m_Width = n_Width;
        GlutWindow.m_Height = n_Height;
        // The zoom goes back to 1, so a click is recorded at exactly the pixel it hit until
        // GlutWindow applies a zoom again.
        GlutWindow.m_AppliedZoom = 1.0f;

        // Seed points are kept in pixel coordinates of the old layout, so they are removed rather
        // than left in the wrong places.
        GlutWindow.clearAllSeedPoints();
    }

    /// <summary>
    /// Native WinMain signature; the body ignores its arguments and runs the forms application.
    /// </summary>
    public static unsafe int WinMain(HINSTANCE__* hInstance, HINSTANCE__* hPrevInstance, sbyte* lpCmdLine, int nCmdShow)
    {
        // Windows Forms needs a single threaded apartment on the UI thread, and the state must be
        // set before any form or COM object is created; [STAThread] on Main has set it already.
        if (System.Threading.Thread.CurrentThread.GetApartmentState() != ApartmentState.STA)
            System.Threading.Thread.CurrentThread.ApartmentState = ApartmentState.STA;
        // Application.Run creates Form1, runs the message loop on this thread and returns only
        // when that form closes.
        System.Windows.Forms.Application.Run(new Form1());

	    // The value 0 is returned as the exit code once the form has closed.
	    return 0;
    }

    #endregion
}
