using FlowVis.Interfaces;
using FlowVis.Tools;
using System.Collections;
using System.Threading;

namespace FlowVis.Tools
{
	/// <summary>
	/// Summary description for GlutWindow.
	/// </summary>
	public class GlutWindow
	{
		//Attributes
		public static int m_glutMainWindow;
		public static int m_glutLeftWindow;		
		public static int m_glutRightWindow;

		public static IRenderer m_LeftCanvasRenderer;
		public static IRenderer m_RightCanvasRenderer;
		public static IRenderer m_MainCanvasRenderer;

		public static double m_Width;
		public static double m_Height;

		public static byte m_CanvasMode;
		public static byte m_DrawMode;

		public static System.Collections.ArrayList m_SeedPointsMainCanvas;
		public static System.Collections.ArrayList m_SeedPointsLeftCanvas;
		public static System.Collections.ArrayList m_SeedPointsRightCanvas;

		/// <summary>
		/// The static constructor sets the modes but not the seed lists; those are only created by
		/// the instance constructor, so clearAllSeedPoints fails before the first GlutWindow is
		/// built.
		/// </summary>
		static GlutWindow()
		{
			m_CanvasMode = MAINCANVAS;
			m_DrawMode = OVERWRITE;
		}

		public GlutWindow()
		{
			//Initial settings
			//default (overwrite)
			m_DrawMode = OVERWRITE;
			//default mainwindow
			m_CanvasMode = MAINCANVAS;
			
			//initial seed point arraylists
			m_SeedPointsLeftCanvas = new ArrayList();
			m_SeedPointsRightCanvas = new ArrayList();
			m_SeedPointsMainCanvas = new ArrayList();
		}

		//GLUT Functions

		// the callbacks are kept here, so the garbage collector leaves them to GLUT
		private static Module.GlutDisplayCallback s_RenderAll = new Module.GlutDisplayCallback(Module.renderAll);
		private static Module.GlutDisplayCallback s_DisplayLeftCanvas = new Module.GlutDisplayCallback(Module.displayLeftCanvas);
		private static Module.GlutDisplayCallback s_DisplayRightCanvas = new Module.GlutDisplayCallback(Module.displayRightCanvas);
		private static Module.GlutReshapeCallback s_Reshape = new Module.GlutReshapeCallback(Module.reshape);
		private static Module.GlutMouseCallback s_MouseProcessing = new Module.GlutMouseCallback(Module.mouseProcessing);
		private static Module.GlutDisplayCallback s_Idle = new Module.GlutDisplayCallback(idle);

		private static int s_Started;
		private static float m_Zoom = 1.0f;
		// the zoom applied to the projections since the last reshape; clicks are mapped back through it
		public static float m_AppliedZoom = 1.0f;
		private static bool m_Redisplay;

		/// <summary>
		/// Creates the main window and the left and right canvas inside it and runs the GLUT loop.
		/// GLUT can be started only once in a process.
		/// </summary>
		public void createWindows(int n_PosX, int n_PosY, int n_Width, int n_Height)
		{
			int argc = 1;

			if (Interlocked.Exchange(ref s_Started, 1) == 1)
				return;

			Module.glutInit(ref argc, new string[] { "FlowVis" });
			Module.glutInitDisplayMode(GLUT_DOUBLE | GLUT_RGB);
			Module.glutInitWindowPosition(n_PosX, n_PosY);
			Module.glutInitWindowSize(n_Width, n_Height);

			m_Width = n_Width;
			m_Height = n_Height;

			m_glutMainWindow = Module.glutCreateWindow("FlowVis");
			Module.glutDisplayFunc(s_RenderAll);
			Module.glutReshapeFunc(s_Reshape);
			Module.glutMouseFunc(s_MouseProcessing);
			Module.initScene();

			m_glutLeftWindow = Module.glutCreateSubWindow(m_glutMainWindow, 0, 0, n_Width / 2, n_Height);
			Module.glutDisplayFunc(s_DisplayLeftCanvas);
			Module.glutMouseFunc(s_MouseProcessing);
			Module.initScene();

			m_glutRightWindow = Module.glutCreateSubWindow(m_glutMainWindow, n_Width / 2, 0, n_Width / 2, n_Height);
			Module.glutDisplayFunc(s_DisplayRightCanvas);
			Module.glutMouseFunc(s_MouseProcessing);
			Module.initScene();

			Module.glutSetWindow(m_glutMainWindow);
			Module.glutIdleFunc(s_Idle);
			Module.glutMainLoop();
		}

		/// <summary>
		/// Runs on the GLUT thread: applies a pending zoom and redraws after a change made by the form.
		/// </summary>
		private static void idle()
		{
			if (!m_Redisplay)
			{
				Thread.Sleep(10);
				return;
			}
			m_Redisplay = false;

			float zoom = m_Zoom;
			m_Zoom = 1.0f;
			if (zoom != 1.0f)
			{
				m_AppliedZoom *= zoom;
				zoomWindow(m_glutMainWindow, m_Width / 2.0, zoom);
				zoomWindow(m_glutLeftWindow, m_Width / 4.0, zoom);
				zoomWindow(m_glutRightWindow, m_Width / 4.0, zoom);
			}

			Module.glutSetWindow(m_glutMainWindow);
			Module.glutPostRedisplay();
		}

		private static void zoomWindow(int n_Window, double n_CenterX, float n_Zoom)
		{
			Module.glutSetWindow(n_Window);
			Module.glMatrixMode(Module.GL_PROJECTION);
			Module.glTranslated(n_CenterX, m_Height / 2.0, 0);
			Module.glScaled(1.0 / n_Zoom, 1.0 / n_Zoom, 1);
			Module.glTranslated(-n_CenterX, -m_Height / 2.0, 0);
			Module.glMatrixMode(Module.GL_MODELVIEW);
		}

		/// <summary>
		/// Zooms the canvases: a factor below 1 shows less of the picture (zoom in), above 1 more.
		/// </summary>
		public void zoom(float n_Factor)
		{
			m_Zoom *= n_Factor;
			m_Redisplay = true;
		}

		/// <summary>
		/// Changes the window position 
		/// </summary>
		/// <param name="n_PosX"></param>
		/// <param name="n_PosY"></param>
		public void changePosition(int n_PosX, int n_PosY)
		{
			Module.glutPositionWindow(n_PosX, n_PosY);
		}

		/// <summary>
		/// Changes the window size 
		/// </summary>
		/// <param name="n_Width"></param>
		/// <param name="n_Height"></param>
		public void changeSize(int n_Width, int n_Height)
		{
			Module.glutReshapeWindow(n_Width, n_Height);
			m_Width = n_Width;
			m_Height = n_Height;
			// Seeds are stored in screen coordinates, so a resize makes them invalid and clears
			// them on every canvas.
			clearAllSeedPoints();
		}

		//clear functions

		/// <summary>
		/// Clears the seedpoints of the current canvas
		/// </summary>
		public void clearSeedPoints()
		{
			// An unknown canvas mode clears nothing.
			switch(m_CanvasMode)
			{
				case MAINCANVAS:
				{
					m_SeedPointsMainCanvas.Clear();
					break;
				}
					
				case LEFTCANVAS:
				{
					m_SeedPointsLeftCanvas.Clear();
					break;
				}
					
				case RIGHTCANVAS:
				{
					m_SeedPointsRightCanvas.Clear();
					break;
				}
			}
			m_Redisplay = true;
		}
		
		/// <summary>
		/// clears the seed points of all canvases
		/// </summary>
		public static void clearAllSeedPoints()
		{
			m_SeedPointsMainCanvas.Clear();
			m_SeedPointsLeftCanvas.Clear();
			m_SeedPointsRightCanvas.Clear();
		}

		//SETTER & GETTER
		public byte CanvasMode
		{
			set
			{
				m_CanvasMode = value;
				m_Redisplay = true;
			}
		}

		public byte DrawMode
		{
			set
			{
				m_DrawMode = value;
			}
		}
		
		/// <summary>
		/// Returns the Renderer of the current canvas
		/// </summary>
		public IRenderer Renderer
		{
			get
			{
				// The renderer belongs to whichever canvas is selected; set CanvasMode first. An
				// unknown mode returns null on get and is ignored on set.
				switch(m_CanvasMode)
				{
					case MAINCANVAS:
					{
						return m_MainCanvasRenderer;
					}
					
					case LEFTCANVAS:
					{
						return m_LeftCanvasRenderer;
					}
					
					case RIGHTCANVAS:
					{
						return m_RightCanvasRenderer;
					}

					default:
					{
						return null;
					}
				}
			}
			set
			{
				switch(m_CanvasMode)
				{
					case MAINCANVAS:
					{
						m_MainCanvasRenderer = value;
						break;
					}
					
					case LEFTCANVAS:
					{
						m_LeftCanvasRenderer = value;
						break;
					}
					
					case RIGHTCANVAS:
					{
						m_RightCanvasRenderer = value;
						break;
					}
				}
				m_Redisplay = true;
			}
		}

		//Constants
		public const byte MAINCANVAS = 0;
		public const byte LEFTCANVAS = 1;
		public const byte RIGHTCANVAS = 2;
		
		/// <summary>
		/// Draw modes: BLEND is 1 and OVERWRITE is 2; OVERWRITE is the default.
		/// </summary>
		public const byte BLEND = 1;
		public const byte OVERWRITE = 2;

		private const uint GLUT_RGB = 0;
		private const uint GLUT_DOUBLE = 2;
	}
}
