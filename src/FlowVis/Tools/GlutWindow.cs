using FlowVis.Interfaces;
using FlowVis.Tools;
using System.Collections;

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
	}
}
