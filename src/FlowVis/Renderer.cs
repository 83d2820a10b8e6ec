using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

using Flowvis;

namespace Flowvis
{
	/// <summary>
	/// Draws into the GUI's panelRenderer rather than into itself: the device, the aspect ratio and
	/// all mouse handlers use that panel.
	/// </summary>
	class Renderer : Panel
	{
		#region Structs
		/// <summary>
		/// One traced line: its GPU vertex buffer, the sample points in render space that later
		/// seed neighbours, and the vertex count used to size the draw call.
		/// </summary>
		struct Streamline
		{
			/// <summary>
			/// Created in the default pool, so it is refilled from its own vertex array whenever
			/// its Created event fires (see CreateStreamline).
			/// </summary>
			public VertexBuffer vb;
			/// <summary>
			/// Ordered from the end of the forward trace through the seed to the end of the
			/// backward trace, so consecutive pairs give the line's direction in FindSeedpoint.
			/// </summary>
			public List<Vector2> streamlineSamplepoints;
			/// <summary>
			/// Drawing uses numVerts - 2 triangles for a strip or numVerts - 1 segments for a line
			/// strip.
			/// </summary>
			public int numVerts;

			public Streamline(VertexBuffer vb, List<Vector2> streamlineSamplepoints, int numVerts)
			{
				this.vb = vb;
				this.streamlineSamplepoints = streamlineSamplepoints;
				this.numVerts = numVerts;
			}
		}
		#endregion
		#region Fields
		/// <summary>
		/// Panel the device presents to; its size drives the projection's aspect ratio.
		/// </summary>
		private Panel _d3dPanel = null;
		private Device _device = null;
		private PresentParameters _presentParams = new PresentParameters();
		private Matrix _matView;
		private Matrix _matProjection;
		private VertexBuffer _vbBg = null;
		private VertexBuffer _vbArrow = null;
		/// <summary>
		/// Its techniques "Background", "Arrows" and "Streamlines" are selected per layer in
		/// Render, and most property setters push their value into it.
		/// </summary>
		public Effect _effect = null;
		/// <summary>
		/// Render draws nothing while _dataTex16 is null, so assigning DataTexture16 is what
		/// enables drawing.
		/// </summary>
		private Texture _dataTex16 = null, _dataTex32F = null;
		private Texture streamVecTexture = null;

		/// <summary>
		/// Current camera position, eased each frame toward _camViewPos, the target set by panning
		/// and ResetView.
		/// </summary>
		private Vector3 _camPos = new Vector3();
		private Vector3 _camViewPos = new Vector3();

		/// <summary>
		/// Each current value (_fAlpha, _fBeta, _fZoom) chases its target in SetViewProjection;
		/// alpha and beta rotate the world about X and Y.
		/// </summary>
		private float _fAlpha;
		private float _fTargetAlpha;
		private float _fBeta;
		private float _targetBeta;
		/// <summary>
		/// Width of the view volume at the near plane; larger values show more of the plane, so it
		/// works as an inverse zoom.
		/// </summary>
		private float _fZoom;
		private float _fTargetZoom;

		/// <summary>
		/// Shapes the data rectangle in render space: below 1 it spans x in [-ratio, ratio] and y
		/// in [-1, 1], otherwise x in [-1, 1] and y in [-1/ratio, 1/ratio]. Background, arrows,
		/// line coordinates and seed conversion all branch on it.
		/// </summary>
		private float _fRatio2D;

		private bool _bWireframe = false;

		private bool _bRenderBackground;
		private bool _bRenderArrows;
		private bool _bRenderStreamlines;

		private int _iBackgroundType;

		/// <summary>
		/// Arrow spacing in the [0, 1] arrow-position space, halved when stepping; see the arrow
		/// loop in Render.
		/// </summary>
		private float _fArrowDist;
		private float _fArrowSize;
		private int _iArrowColor;
		private int _iArrowSize;
		private Color _colArrowFix;

		private int _iIntegrationType;
		private int _colStreamline;

		#region Data-Fields
		/// <summary>
		/// Separating distance between streamlines in render space, and also the cell size of the
		/// sample-point hash.
		/// </summary>
		private float _fDsep = 0.05f;
		/// <summary>
		/// Fraction of _fDsep at which a line being traced stops near another line; with the
		/// defaults a line stops within 0.05 * 0.5 = 0.025 of an existing point.
		/// </summary>
		private float _fDtest = 0.5f;
		/// <summary>
		/// Integration step multiplied with the field vector in Integrate.
		/// </summary>
		private float dT = 1.0f;
		/// <summary>
		/// Divisor for the half width of tapered lines: the offset is thicknessCoef / _fTapWidth,
		/// 0.005 at full thickness with the default 200.
		/// </summary>
		private float _fTapWidth = 200f;
		/// <summary>
		/// Finished lines; appended by the worker and drawn by Render, both under a lock on this
		/// list.
		/// </summary>
		private List<Streamline> _streamlines = new List<Streamline>();
		/// <summary>
		/// Scratch vertex list for the line being built; cleared at the start of each
		/// CreateStreamline and copied into an array before its buffer is made.
		/// </summary>
		private List<CustomVertex.PositionColored> _streamlineVertices = new List<CustomVertex.PositionColored>();
		/// <summary>
		/// Spatial hash of finished lines' sample points, keyed by each coordinate divided by
		/// _fDsep and truncated toward zero; only points of stored lines enter it.
		/// </summary>
		private Dictionary<Point, List<Vector2>> _samplePointGrid = new Dictionary<Point, List<Vector2>>();

		/// <summary>
		/// Field vectors in grid units indexed [x, y] by truncated grid coordinates; Integrate
		/// clamps indices to the grid extent from MainData.
		/// </summary>
		private Microsoft.DirectX.Vector3[,] streamvectors;
		#endregion
		private Color _colSteamlineFix = Color.Aquamarine;

		private bool _bMouseDown = false;

		private bool _bShuttingDown = false;
		/// <summary>
		/// Reentrancy guard: Render pumps messages and is also called from the worker, and a second
		/// call returns at once while one is drawing.
		/// </summary>
		private bool _bRendering = false;

		private float mouseMoveX;
		private float mouseMoveY;
		private float mouseDownX;
		private float mouseDownY;

		/// <summary>
		/// When set, lines are built as triangle strips whose width shrinks as neighbours get
		/// close.
		/// </summary>
		private bool _bTapering = false;

		/// <summary>
		/// Runs CreateEvenlyspacedStreamlines; CleanUp and StopStreamline cancel it and wait before
		/// lines are cleared.
		/// </summary>
		private BackgroundWorker bwSteamlineCreator = new BackgroundWorker();

		private Flowvis.Gui.MainData _md;
		/// <summary>
		/// Number of points per texture period along a line, used by GetTextureCoefForPointCount.
		/// </summary>
		private float _fPeriodLength = 100;

		/// <summary>
		/// Selects the alpha pattern along a line: sine, linear fade, or constant 1.
		/// </summary>
		int _iTexType = 0;
		private bool _bUseGlyph = false;
		/// <summary>
		/// Points per glyph when _bUseGlyph is set; every that many points the last vertices are
		/// replaced by one glyph shape.
		/// </summary>
		private int _iGlyphSize = 10;
		#endregion
		#region public methods

		/// <summary>
		/// Needs a GUI exposing panelRenderer and fails with a readable message if the device or
		/// effect can't be created. Afterwards wires the worker and the panel's mouse events and
		/// calls Reset, which draws once and starts tracing if streamlines are on.
		/// </summary>
		public Renderer(Flowvis.Gui Gui)
		{
			_d3dPanel = Gui.panelRenderer;
			try
			{
				InitializeGraphics();
			}
			catch (DirectXException e)
			{
				// DirectXException carries its text in ErrorString, so it is reported apart from
				// other failures.
				throw new Exception("Could not start the rendering-engine.\n\nDetails: " + e.ErrorString);
			}
			catch (Exception e)
			{
				throw new Exception("Could not start the rendering-engine.\n\nDetails: " + e.GetBaseException().Message);
			}

			InitializeBw();
			_d3dPanel.Focus();

			_d3dPanel.MouseEnter += new EventHandler(OnMouseEnter);
			_d3dPanel.MouseDown += new MouseEventHandler(OnMouseDown);
			_d3dPanel.MouseMove += new MouseEventHandler(OnMouseMove);
			_d3dPanel.MouseUp += new MouseEventHandler(OnMouseUp);
			_d3dPanel.MouseWheel += new MouseEventHandler(OnMouseWheel);
			// Must follow InitializeBw, since Reset may start the worker.
			Reset();
		}

		/// <summary>
		/// Cancels the worker and drops all lines first. ResetView then runs, and only after that
		/// is rendering enabled again and the lines are built anew.
		/// </summary>
		public void Reset()
		{
			// CleanUp leaves _bShuttingDown set, which keeps Render and CreateStreamline idle
			// until it is cleared two lines down.
			CleanUp();
			ResetView(true);
			_bShuttingDown = false;
			RestartStreamline();
		}

		public void CleanUp()
		{
			// CancelAsync only requests cancellation; the trace loops check CancellationPending
			// and return.
			bwSteamlineCreator.CancelAsync();
			// Pumps messages while waiting so the worker's completion, posted to the UI thread,
			// can be handled and IsBusy can turn false.
			while (bwSteamlineCreator.IsBusy)
				Application.DoEvents();
			DeleteStreamlines(true);
			_bShuttingDown = true;
		}

		public void DeleteStreamlines(bool bClear)
		{
			// With false nothing is cleared, so CreateEvenlyspacedStreamlines keeps any lines
			// already present.
			if (bClear)
			{
				// Buffers are disposed before the list is cleared, since each line owns its
				// buffer.
				_streamlines.ForEach(DisposeStreamline);
				_streamlines.Clear();
				_samplePointGrid.Clear();
			}
		}

		/// <summary>
		/// Always resets the targets; with true the current values are set too, so the view jumps
		/// there, and with false Render eases toward them over many frames.
		/// </summary>
		public void ResetView(bool bSmooth)
		{
			_fTargetAlpha = _targetBeta = 0f;

			_camViewPos.X = _camViewPos.Y = 0;
			_camViewPos.Z = 5;
			_fTargetZoom = 0.4f;

			if (bSmooth)
			{
				_fAlpha = _fBeta = 0f;
				_camPos.X = _camPos.Y = 0;
				_camPos.Z = 5;
				_fZoom = 0.4f;
			}
		}
		#endregion
		#region Rendering
		/// <summary>
		/// Draws one frame, then more while any eased camera value is still more than 0.005 from
		/// its target. Each frame closes a tenth of the gap, so easing zoom from 0.4 to 0.5 takes
		/// 29 frames, since 0.1 * 0.9^29 is about 0.0047.
		/// </summary>
		public void Render()
		{
			// Skipped without a device, while shutting down or clearing, while another call is
			// drawing, or before data arrives.
			if (_device == null || _bShuttingDown || _bRendering || _dataTex16 == null)
				return;

			_bRendering = true;
			// The worker renders too; a render cut short by an exception must not leave _bRendering set.
			try
			{
			do
			{
				// Lets input events change targets between frames of the easing loop.
				Application.DoEvents();
				SetViewProjection();

				// The device transforms are also set in SetViewProjection; the effect uses its own
				// copies.
				_effect.SetValue("xViewProjectionM", _matView * _matProjection);

				_effect.SetValue("viewRotationM",
					Matrix.RotationX(_fAlpha) *
					Matrix.RotationY(-_fBeta));

				// Depth is cleared to 1.0, the far end of the range, so the first layer drawn
				// passes the depth test.
				_device.Clear(ClearFlags.Target | ClearFlags.ZBuffer, Color.Black, 1.0f, 0);

				_device.BeginScene();

				//background
				if (_bRenderBackground)
				{
					// Two triangles as a strip over the four vertices of _vbBg.
					_effect.Technique = "Background";
					_device.VertexFormat = CustomVertex.PositionTextured.Format;
					_device.SetStreamSource(0, _vbBg, 0);

					int numPasses = _effect.Begin(0);
					for (int pass = 0; pass < numPasses; pass++)
					{
						_effect.BeginPass(pass);
						_device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, 2);
						_effect.EndPass();
					}
					_effect.End();
				}

				//arrows
				if (_bRenderArrows)
				{
					_effect.Technique = "Arrows";
					_device.VertexFormat = CustomVertex.PositionColored.Format;
					_device.SetStreamSource(0, _vbArrow, 0);

					// Steps are halved spacings scaled by the ratio so arrows keep square spacing
					// on a non-square field: with dist 0.1 and ratio 0.5 the x step is 0.1 and the
					// y step 0.05, giving 10 by 20 arrows.
					for (float x = 0; x < 1; x += _fRatio2D < 1 ? _fArrowDist / _fRatio2D / 2 : _fArrowDist / 2)
					{
						for (float y = 0; y < 1; y += _fRatio2D < 1 ? _fArrowDist / 2 : _fArrowDist * _fRatio2D / 2)
						{
							//move arrowcenter
							_effect.SetValue("arrowPos", new Vector4(x, y, 0, 0));

							int numPasses = _effect.Begin(0);
							for (int pass = 0; pass < numPasses; pass++)
							{
								_effect.BeginPass(pass);
								// Three triangles from the nine vertices of _vbArrow, one full
								// effect pass set per arrow.
								_device.DrawPrimitives(PrimitiveType.TriangleList, 0, 3);
								_effect.EndPass();
							}
							_effect.End();
						}
					}
				}

				//streamlines
				if(_bRenderStreamlines)
				{
					// Each line sets its own stream source in RenderStreamline.
					_effect.Technique = "Streamlines";
					_device.VertexFormat = CustomVertex.PositionColored.Format;

					// the worker adds lines while they are drawn, so both hold the list's lock
					lock (_streamlines)
						_streamlines.ForEach(RenderStreamline);
				}

				_device.EndScene();
				_device.Present();
			} while (Math.Abs(_camViewPos.X - _camPos.X) > 0.005 || Math.Abs(_camViewPos.Y - _camPos.Y) > 0.005
				|| Math.Abs(_fTargetAlpha - _fAlpha) > 0.005 || Math.Abs(_targetBeta - _fBeta) > 0.005
				|| Math.Abs(_fTargetZoom - _fZoom) > 0.005 || Math.Abs(_camViewPos.X - _camPos.X) > 0.005 || Math.Abs(_camViewPos.Y - _camPos.Y) > 0.005);
			}
			finally
			{
				// Released even when drawing throws, so later calls are not blocked.
				_bRendering = false;
			}
		}
		#endregion
		#region Initializing and Resetting Graphics
		/// <summary>
		/// Requires vertex and pixel shader 3.0 on adapter 0. After creating the device it builds
		/// the fixed buffers and render states once and resets the device with the same parameters;
		/// DeviceReset then reapplies the render states after every reset.
		/// </summary>
		private void InitializeGraphics()
		{
			try
			{
				// Set up our presentation parameters
				_presentParams.Windowed = true;
				// Discard lets the driver drop back buffer contents after Present; each frame
				// clears and redraws everything.
				_presentParams.SwapEffect = SwapEffect.Discard;
				// A 16-bit depth buffer is created with the swap chain, used once ZBufferEnable is
				// set in OnResetDevice.
				_presentParams.EnableAutoDepthStencil = true;
				_presentParams.AutoDepthStencilFormat = DepthFormat.D16;

				Caps DCaps = Manager.GetDeviceCaps(0, DeviceType.Hardware);

				// check if the video card can support pixel and vertex shaders
				if (DCaps.VertexShaderVersion >= new Version(3, 0) && DCaps.PixelShaderVersion >= new Version(3, 0))
				{
					CreateFlags Flags =
						CreateFlags.HardwareVertexProcessing;
					Flags |= CreateFlags.PureDevice;

					_device = new Device(0, DeviceType.Hardware, _d3dPanel, Flags, _presentParams);
					
					_device.DeviceReset += new EventHandler(OnResetDevice);

					// Loaded by relative path, so shader.fx is looked up in the process's current
					// directory.
					_effect = Effect.FromFile(_device, "shader.fx", null, "", ShaderFlags.None, null);

					// OnCreateDevice is not subscribed to any device event, so this is its only
					// call; OnResetDevice is called here because DeviceReset only fires on later
					// resets.
					OnCreateDevice(_device, null);
					OnResetDevice(_device, null);

					_device.Reset(new PresentParameters[] { _presentParams });
				}
				else
					throw new Exception("You need at least a pixel/vertexshader 3.0 graphics card.");

			}
			catch (DirectXException e)
			{
				throw e;
			}
		}

		/// <summary>
		/// Allocates both fixed vertex buffers in the managed pool, which the runtime restores
		/// after device loss, and fills them through their Created handlers, also called directly
		/// once here.
		/// </summary>
		private void OnCreateDevice(Object sender, EventArgs e)
		{
			Device device = (Device)sender;
			if (_vbBg != null)
				_vbBg.Dispose();
			// Four textured vertices for the background strip; positions depend on _fRatio2D and
			// are rewritten when Ratio2D is set.
			_vbBg = new VertexBuffer(
				typeof(CustomVertex.PositionTextured),
				4,
				device,
				Usage.WriteOnly,
				CustomVertex.PositionTextured.Format,
				Pool.Managed);
			_vbBg.Created += new System.EventHandler(OnCreateVbBg);
			OnCreateVbBg(_vbBg, null);

			//vb for Arrows
			if (_vbArrow != null)
				_vbArrow.Dispose();
			// Nine vertices forming three triangles: the arrowhead and two halves of the shaft.
			_vbArrow = new VertexBuffer(
				typeof(CustomVertex.PositionColored),
				9,
				device,
				Usage.WriteOnly,
				CustomVertex.PositionColored.Format,
                Pool.Managed);
			_vbArrow.Created += new System.EventHandler(OnCreateVbArrow);
			OnCreateVbArrow(_vbArrow, null);
		}

		/// <summary>
		/// Render states belong to the device and are lost on reset, so this runs after every
		/// reset.
		/// </summary>
		private void OnResetDevice(object sender, EventArgs e)
		{
			// set up render states
			_device.RenderState.CullMode = Cull.None;
			// Standard alpha blending, so the alpha carried in vertex colours fades streamlines
			// and arrows over the background.
			_device.RenderState.SourceBlend = Blend.SourceAlpha;
			_device.RenderState.DestinationBlend = Blend.InvSourceAlpha;
			_device.RenderState.AlphaBlendEnable = true;
			_device.RenderState.ZBufferEnable = true;

			if (_bWireframe)
				_device.RenderState.FillMode = FillMode.WireFrame;

			_device.SamplerState[0].MinFilter = TextureFilter.Linear;
            _device.SamplerState[0].MagFilter = TextureFilter.Linear;

            _device.Lights[0].Type = LightType.Directional;
            _device.Lights[0].Diffuse = Color.White;
            _device.Lights[0].Direction = new Vector3(0f, 0f, -1f);
            _device.Lights[0].Enabled = true;
            _device.RenderState.Lighting = true;

            Material material = new Material();
            material.Ambient = material.Diffuse = Color.FromArgb(200, Color.White);
            material.SpecularSharpness = 0.1f; // harness our glossiness
            _device.Material = material;
		}

		/// <summary>
		/// The quad covers the data rectangle set by _fRatio2D, with texture coordinates 0 to 1 at
		/// its corners. Ratio 0.5 gives x from -0.5 to 0.5 and y from -1 to 1; ratio 2 gives x from
		/// -1 to 1 and y from -0.5 to 0.5.
		/// </summary>
		private void OnCreateVbBg(object sender, EventArgs e)
		{
			VertexBuffer vertexBuffer = (VertexBuffer)sender;
			CustomVertex.PositionTextured[] verts = (CustomVertex.PositionTextured[])vertexBuffer.Lock(0, 0);

			if (_fRatio2D < 1.0f)
			{
				verts[0] = new CustomVertex.PositionTextured(-1 * _fRatio2D, -1, 0, 0, 0);
				verts[1] = new CustomVertex.PositionTextured(1 * _fRatio2D, -1, 0, 1, 0);
				verts[2] = new CustomVertex.PositionTextured(-1 * _fRatio2D, 1, 0, 0, 1);
				verts[3] = new CustomVertex.PositionTextured(1 * _fRatio2D, 1, 0, 1, 1);
			}

			else
			{
				verts[0] = new CustomVertex.PositionTextured(-1, -1 / _fRatio2D, 0, 0, 0);
				verts[1] = new CustomVertex.PositionTextured(1, -1 / _fRatio2D, 0, 1, 0);
				verts[2] = new CustomVertex.PositionTextured(-1, 1 / _fRatio2D, 0, 0, 1);
				verts[3] = new CustomVertex.PositionTextured(1, 1 / _fRatio2D, 0, 1, 1);
			}
			vertexBuffer.Unlock();
		}

		//arrow
		private void OnCreateVbArrow(object sender, EventArgs e)
		{
			// Arrow points along +X with its tip at x = 0.030 and a shaft 0.008 wide ending at
			// -0.030; vertices 0 to 2 form the head, 3 to 8 the two shaft triangles, all
			// translucent with alpha 100.
			VertexBuffer vb = (VertexBuffer)sender;
			CustomVertex.PositionColored[] verts = (CustomVertex.PositionColored[])vb.Lock(0, 0);
			verts[0] = new CustomVertex.PositionColored(0.030f, 0, 0, Color.FromArgb(100, 0, 200, 0).ToArgb());
			verts[1] = new CustomVertex.PositionColored(0, -0.012f, 0, Color.FromArgb(100, 0, 200, 0).ToArgb());
			verts[2] = new CustomVertex.PositionColored(0, 0.012f, 0, Color.FromArgb(100, 0, 200, 0).ToArgb());
			verts[3] = new CustomVertex.PositionColored(0, -0.004f, 0, Color.FromArgb(100, 0, 200, 0).ToArgb());
			verts[4] = new CustomVertex.PositionColored(0, 0.004f, 0, Color.FromArgb(100, 0, 200, 0).ToArgb());
			verts[5] = new CustomVertex.PositionColored(-0.030f, 0.004f, 0, Color.FromArgb(100, 0, 200, 0).ToArgb());
			verts[6] = new CustomVertex.PositionColored(-0.030f, -0.004f, 0, Color.FromArgb(100, 0, 200, 0).ToArgb());
			verts[7] = new CustomVertex.PositionColored(-0.030f, 0.004f, 0, Color.FromArgb(100, 0, 200, 0).ToArgb());
			verts[8] = new CustomVertex.PositionColored(0, -0.004f, 0, Color.FromArgb(100, 0, 200, 0).ToArgb());
			vb.Unlock();
		}

		//streamlines
		private void OnCreateStreamline(VertexBuffer vertexBuffer, CustomVertex.PositionColored[] vertices)
		{
			// Any failure while filling is swallowed, leaving that buffer's contents as they were.
			try
			{
				// Copies the line's own vertices, taken from _streamlineVertices when it was built,
				// so a later Created event refills each buffer with its own line.
				CustomVertex.PositionColored[] verts = (CustomVertex.PositionColored[])vertexBuffer.Lock(0, 0);
				vertices.CopyTo(verts, 0);
				vertexBuffer.Unlock();

			}
			catch (Exception)
			{
			}
		}
		#endregion
		#region bwStreamline
		/// <summary>
		/// Registers the handlers once; the same worker is started again by every
		/// RestartStreamline.
		/// </summary>
		private void InitializeBw()
		{
			bwSteamlineCreator.DoWork += new DoWorkEventHandler(bwDoWork);
			bwSteamlineCreator.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwRunCompleted);
			bwSteamlineCreator.WorkerReportsProgress = true;
			bwSteamlineCreator.WorkerSupportsCancellation = true;
		}

		private void bwDoWork(object sender, DoWorkEventArgs e)
		{
			BackgroundWorker worker = sender as BackgroundWorker;
			CreateEvenlyspacedStreamlines(worker, e);
		}

		/// <summary>
		/// Exceptions thrown on the worker arrive here and are only written to the console.
		/// </summary>
		private void bwRunCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
				Console.WriteLine(e.Error.Message);
		}

		/// <summary>
		/// Builds the first line at the field's center, then walks the list in order: each line is
		/// searched for seed points until none is left, and lines appended at the end are searched
		/// in turn, so the loop ends when the last line yields no seed, or on cancellation.
		/// </summary>
		private void CreateEvenlyspacedStreamlines(BackgroundWorker worker, DoWorkEventArgs e)
		{
			DeleteStreamlines(false);
			//Create first Streamline in the center
			CreateStreamline(new Vector2(0.5f, 0.5f), worker, e);

			// Kept across FindSeedpoint calls, so after a seed is used the next search resumes at
			// that sample index rather than at the start.
			int curStreamline = 0;
			int currentPositionWithinStreamline = 0;
			Vector2 newSeedPoint = new Vector2();

			while (curStreamline != _streamlines.Count)
			{
				if (worker.CancellationPending)
				{
					e.Cancel = true;
					break;
				}
                if (!_bShuttingDown && FindSeedpoint(_streamlines[curStreamline], ref currentPositionWithinStreamline, ref newSeedPoint, worker, e))
				{
					CreateStreamline(newSeedPoint, worker, e);
					// Called from the worker thread so each new line appears while tracing goes
					// on; the _bRendering guard makes it return if the UI is already drawing.
					Render();
				}
				else
					curStreamline++;
			}
		}

		/// <summary>
		/// For each segment from sample i to i + 1, tries a point _fDsep to the left of sample i,
		/// then to the right, and accepts it when no finished line's sample lies within _fDsep. An
		/// accepted point is converted from render space back to the [0, 1] seed space
		/// CreateStreamline expects; false means the line has no free spot, cancellation, or an
		/// exception.
		/// </summary>
		private bool FindSeedpoint(Streamline streamline, ref int currentPositionWithinStreamline, ref Vector2 newSeedPoint, BackgroundWorker worker, DoWorkEventArgs e)
		{
			bool foundOne = false;
			try
			{
				//try on the left side
				List<Vector2> samplepoints = streamline.streamlineSamplepoints;
				int i = currentPositionWithinStreamline;

				while (i + 1 < samplepoints.Count && foundOne == false)
				{
					if (worker.CancellationPending)
					{
						e.Cancel = true;
						return false;
					}

					// GetNormalDistance turns the segment direction by +90 degrees and scales it
					// to _fDsep.
					newSeedPoint = samplepoints[i] + GetNormalDistance(samplepoints[i], samplepoints[i + 1], (float)Math.PI / 2, _fDsep);
					// TestDistance returns 0 when a point is within the distance, so any non-zero
					// result means free space.
					foundOne = TestDistance(newSeedPoint, _fDsep) != 0;
					//if no point was found on the left side, we try the right side
					if (!foundOne)
					{
						newSeedPoint = samplepoints[i] + GetNormalDistance(samplepoints[i], samplepoints[i + 1], -1 * (float)Math.PI / 2, _fDsep);
						foundOne = TestDistance(newSeedPoint, _fDsep) != 0;
					}

					if (foundOne)
					{
						// Inverse of the mapping in FollowStreamline: with ratio 0.5, render x
						// 0.25 becomes 0.25 / 2 / 0.5 + 0.5 = 0.75.
						newSeedPoint.X = _fRatio2D < 1 ? newSeedPoint.X / 2 / _fRatio2D + 0.5f : newSeedPoint.X / 2 + 0.5f;
						newSeedPoint.Y = _fRatio2D < 1 ? newSeedPoint.Y / 2 + 0.5f : newSeedPoint.Y / 2 * _fRatio2D + 0.5f;
						// Storing i lets the next call start at this segment, which may still have
						// room on its other side.
						currentPositionWithinStreamline = i;
					}

					i++;
				}

				//if the method didn't succeed, start from the beginning
				if (!foundOne)
					currentPositionWithinStreamline = 0;
			}
			catch (Exception)
			{
				return false;
			}
			return foundOne;
		}

		//Creates the streamlines line by line and saves sample points and vertexbuffer for rendering
		private void CreateStreamline(Vector2 pos, BackgroundWorker worker, DoWorkEventArgs e)
		{
			// The seed is in [0, 1] on both axes and is scaled to grid units. Traces forward,
			// reorders, traces backward, then stores the line only if it has vertices and no
			// shutdown is under way; only then do its points enter the shared hash, so a line
			// never blocks itself through _samplePointGrid.
			if (worker != null && worker.CancellationPending)
			{
				e.Cancel = true;
				return;
			}

			_streamlineVertices.Clear();
			List<Vector2> samplepoints = new List<Vector2>();
			Vector3 startPoint = new Vector3(pos.X * MainData.gridExpSize.X, pos.Y * MainData.gridExpSize.Y, 0);

			FollowStreamline(startPoint, ref samplepoints, true, worker, e);

			//Remove the second vertex, if tapering is enabled
            int rearStreamlineCounter = 0;
			// Tapered strips need the first vertex changed: it is removed and a copy of the vertex
			// now at index 1 is put in front. The count taken afterwards marks where the backward
			// trace's vertices will begin once the list is reversed.
			if (_bTapering)
			{
				if (_streamlineVertices.Count > 2)
				{
					_streamlineVertices.RemoveAt(0);
					_streamlineVertices.Insert(0, new CustomVertex.PositionColored(_streamlineVertices[1].Position, _streamlineVertices[1].Color));
				}
				rearStreamlineCounter = _streamlineVertices.Count;
			}

			//Add 2 vertices to get glpyph with two triangles
			if(_bUseGlyph && _streamlineVertices.Count > 3)
			{
				// Glyph mode prepends two copies of a helper point, the first vertex shifted back
				// by the offset from vertex 2 to vertex 3, so the strip starts with a degenerate
				// pair there.
				Vector3 helper = _streamlineVertices[0].Position - (_streamlineVertices[3].Position - _streamlineVertices[2].Position);
				_streamlineVertices.Insert(0, new CustomVertex.PositionColored(helper, _colSteamlineFix.ToArgb()));
				_streamlineVertices.Insert(0, new CustomVertex.PositionColored(helper, _colSteamlineFix.ToArgb()));
			}

			// Reversing both lists puts the forward trace's far end first and the seed last, so
			// the backward trace appends onward from the seed and the line ends up ordered end to
			// end.
			_streamlineVertices.Reverse();
			samplepoints.Reverse();
			//Go the other way round, from startpoint to the margin
			FollowStreamline(startPoint, ref samplepoints, false, worker, e);

			// Drops the first vertex the backward trace added, which lies at the seed again.
			if (_bTapering && rearStreamlineCounter > 0 && rearStreamlineCounter < _streamlineVertices.Count)
			{
				_streamlineVertices.RemoveAt(rearStreamlineCounter);
			}

			if (_streamlineVertices.Count > 0 && !_bShuttingDown)
			{
				samplepoints.ForEach(AddToGrid);
				// Default pool with dynamic usage: contents must be refilled after a device reset,
				// which the Created handler does from the captured array.
				VertexBuffer vb = new VertexBuffer(typeof(CustomVertex.PositionColored), _streamlineVertices.Count, _device, Usage.Dynamic, CustomVertex.PositionColored.Format, Pool.Default);
				CustomVertex.PositionColored[] vertices = _streamlineVertices.ToArray();
				OnCreateStreamline(vb, vertices);
				// The array is captured per line, since _streamlineVertices is reused for the next
				// line.
				vb.Created += delegate { OnCreateStreamline(vb, vertices); };
				// Locked because Render may be iterating the list on another thread.
				lock (_streamlines)
					_streamlines.Add(new Streamline(vb, samplepoints, _streamlineVertices.Count));
			}
		}

		//returns the normal vector for the specified line with a given angle and (square)distance
		private Vector2 GetNormalDistance(Vector2 p1, Vector2 p2, float angle, float distance)
		{
			// Normalises p2 - p1, rotates it about Z and scales it, giving an offset vector: for a
			// segment along +X, angle +pi/2 yields (0, distance) and -pi/2 yields (0, -distance).
			Vector2 diff = p2 - p1;
			diff.Normalize();
			diff.TransformCoordinate(Matrix.RotationZ(angle));
			diff.Multiply(distance);
			return diff;
		}

		//create parts of streamline
		private void FollowStreamline(Vector3 startPoint, ref List<Vector2> samplepoints, bool direction, BackgroundWorker worker, DoWorkEventArgs e)
		{
			#region Execution conditions
			// Traces one direction from startPoint in grid units, converting each point to render
			// space. It stops when a point lies within _fDsep * _fDtest of a finished line or of
			// this trace's own earlier points, when it leaves the grid, when it returns within
			// 0.001 of a saved point, or after 5000 steps. Each accepted point becomes a vertex
			// with alpha from the texture pattern and a sample point, with further vertex edits
			// for tapering or glyphs.
			Vector3 currPoint = new Vector3(startPoint.X, startPoint.Y, startPoint.Z);
			Vector2 backup = new Vector2(float.MaxValue, float.MaxValue);
			Vector2 v = new Vector2();
			List<Vector2> currGridPoints = new List<Vector2>();
			int currGridCount = 1;
			// Hash of this trace's own points, so a line stops when it curls back onto itself;
			// kept apart from _samplePointGrid until the line is stored.
			Dictionary<Point, List<Vector2>> currGrid = new Dictionary<Point, List<Vector2>>();

			bool bVectorIsValid = true;
			int counter = 0;
			int backupEveryXCount = 0;
			#endregion

			while (bVectorIsValid && backupEveryXCount < 5000)
			{
				#region Worker-Stuff
				if (worker != null && worker.CancellationPending)
				{
					e.Cancel = true;
					return;
				}
				#endregion
				#region Vector-Layouting
				//Layout rendering-specific vectors
				v.X = (currPoint.X / _md.gridExpSize.X - 0.5f) * 2;
				// Grid to render space: grid x 75 of 100 gives (0.75 - 0.5) * 2 = 0.5, and ratio
				// 0.5 then scales it to 0.25.
				v.Y = (currPoint.Y / _md.gridExpSize.Y - 0.5f) * 2;
				if (_fRatio2D < 1) v.X = v.X * _fRatio2D; else v.Y = v.Y / _fRatio2D;
				#endregion
				#region Adding to grid
				// This overload also checks currGrid, but only for cells the shared hash has no
				// entry for.
				float distance = TestDistance(v, _fDsep * _fDtest, currGrid);
				//Increase performance by not adding values to the grid every time - only for lines but NOT the whole grid
				if (currGridCount % 16 == 0)
				{
					// Once per 16 accepted points, only the first half of the pending batch goes
					// into currGrid and the rest is dropped, so the newest points never block the
					// next step.
					AddToGridCurr(currGridPoints, ref currGrid);
					currGridPoints.Clear();
				}
				#endregion

				#region Valid-Currpoint
				//If the distance is acceptable (ie: no other line in range)
				if (distance != 0)
				{
					// counter numbers accepted points from 1 and drives the texture pattern and
					// glyph spacing.
					counter++;
					currGridCount++;
					float textureCoef = GetTextureCoefForPointCount(counter, _fPeriodLength, direction);
					// Alpha is textureCoef * 255 on the fixed streamline colour.
					int colorStreamline = Color.FromArgb((int)(textureCoef * 255), _colSteamlineFix).ToArgb();
					_streamlineVertices.Add(new CustomVertex.PositionColored(v.X, v.Y, 0.0f, colorStreamline));

					samplepoints.Add(v);
					currGridPoints.Add(v);

					// thicknessCoef is 1 at or beyond _fDsep and falls linearly to 0 at the
					// stopping distance: with defaults 0.05 and 0.5, a distance of 0.0375 gives
					// (0.0375 - 0.025) / 0.025 = 0.5.
					if (_bTapering && counter > 2)
					{
						float thicknessCoef = distance >= _fDsep ? 1 : (distance - _fDtest * _fDsep) / (_fDsep - _fDtest * _fDsep);
						TaperStreamline(samplepoints, v, direction, thicknessCoef, textureCoef, _streamlineVertices);
					}

					// Every _iGlyphSize-th point collapses the last stretch of vertices into one
					// glyph.
					if (_bUseGlyph && counter % _iGlyphSize == 0)
						RenderGlyph(samplepoints, _streamlineVertices, direction, v);

					//if point has not changed much
					bool bPosNotChanged = Math.Abs(backup.X - v.X) < 0.001f && Math.Abs(backup.Y - v.Y) < 0.001f;

					//if point is out of bounds
					if (currPoint.X > _md.gridExpSize.X || currPoint.X < 0 || currPoint.Y > _md.gridExpSize.Y || currPoint.Y < 0 || bPosNotChanged)
						bVectorIsValid = false;
					else
						currPoint += Integrate(currPoint, direction, dT, _iIntegrationType);

					//Make a backup every X points
					if (backupEveryXCount % 2000 == 0)
					{
						// Taken at steps 0, 2000 and 4000; a later point within 0.001 of it on
						// both axes ends the trace as stalled. A point already outside the grid is
						// still added before the trace ends.
						backup.X = v.X;
						backup.Y = v.Y;
					}

				}
				//If distance is unacceptable - don't examine the other points
				else
				{
					// One rejected point ends the trace, and that point is not added.
					bVectorIsValid = false;
				}
				// Counts every iteration, capping the trace at 5000 points per direction.
				backupEveryXCount++;
				#endregion
			}

			//Last glyph - fill up with last point
			if (_bUseGlyph && counter % _iGlyphSize != 0)
				_streamlineVertices.RemoveRange(_streamlineVertices.Count-(counter % _iGlyphSize),(counter % _iGlyphSize ) - 1);
		}

		/// <summary>
		/// Returns the step to add to currPoint, signed by direction. Euler uses the vector at the
		/// truncated, clamped cell of currPoint; the Runge-Kutta case looks half a step ahead along
		/// that vector and uses the vector found there for the full step. Any other method value
		/// returns a zero step.
		/// </summary>
		private Vector3 Integrate(Vector3 currPoint, bool direction, float dT, int integrationMethod)
		{
			Vector3 change = new Vector3();
			Vector3 currVec = new Vector3();

			int i = ValidateOutOfBounds((int)currPoint.X, 0, (int)MainData.gridExpSize.X - 1);
			int j = ValidateOutOfBounds((int)currPoint.Y, 0, (int)MainData.gridExpSize.Y - 1);

			switch (integrationMethod)
			{
				case Gui.RungeKutta:
					// At (10.7, 4.2) with vector (2, 0) and dT 1, the half step reaches x 11.7, so
					// the vector is read from cell (11, 4).
					int x = ValidateOutOfBounds((int)(currPoint.X + (direction ? 1 : -1) * streamvectors[i, j].X * dT / 2), 0, (int)MainData.gridExpSize.X - 1);
					int y = ValidateOutOfBounds((int)(currPoint.Y + (direction ? 1 : -1) * streamvectors[i, j].Y * dT / 2), 0, (int)MainData.gridExpSize.Y - 1);
					currVec = (streamvectors[x, y]);
					change = (direction ? 1 : -1) * currVec * dT;
					break;
				case Gui.Euler:
					currVec = (streamvectors[i, j]);
					change = (direction ? 1 : -1) * currVec * dT;
					break;

			}
			return change;
		}

		/// <summary>
		/// Turns the last vertex pair into a strip triple: the vertex before the newest is moved
		/// against the local normal, and a vertex at the previous sample moved along the normal is
		/// inserted before the newest. The normal runs from the sample three back to the new point,
		/// with length thicknessCoef / _fTapWidth.
		/// </summary>
		private void TaperStreamline(List<Vector2> streamlineSamplepoints, Vector2 newSamplePoint, bool direction, float thicknessCoef, float textureCoef, List<CustomVertex.PositionColored> streamlineVerts)
		{
			Vector2 normal1 = GetNormalDistance(streamlineSamplepoints[streamlineSamplepoints.Count - 3], newSamplePoint, direction ? (float)Math.PI / 2 : -1 * (float)Math.PI / 2, thicknessCoef * 1 / _fTapWidth);

			CustomVertex.PositionColored helper = new CustomVertex.PositionColored(streamlineVerts[streamlineVerts.Count - 2].Position, streamlineVerts[streamlineVerts.Count - 2].Color);
			helper.X -= normal1.X;
			helper.Y -= normal1.Y;

			normal1.Add(streamlineSamplepoints[streamlineSamplepoints.Count - 2]);

			streamlineVerts.RemoveAt(streamlineVerts.Count - 2);
			streamlineVerts.Insert(streamlineVerts.Count - 1, helper);
			streamlineVerts.Insert(streamlineVerts.Count - 1, new CustomVertex.PositionColored(normal1.X, normal1.Y, 0, Color.FromArgb((int)(textureCoef * 255), _colSteamlineFix).ToArgb()));
		}

		/// <summary>
		/// Maps a point count to an alpha factor in [0, 1]. Sine with period 100 gives 1 at point
		/// 25 and 0 at point 75; fade rises linearly, giving 50 / 99, about 0.505, at point 50 and
		/// 0 at each multiple of the period. The backward trace uses 1 minus the value for
		/// patterned types.
		/// </summary>
		private float GetTextureCoefForPointCount(float pos, float textureWidth, bool direction)
		{
			float result;
			//sine-texture
			switch (_iTexType)
			{
				case (int)TextureTypeEnum.SINE:
					result = (float)((0.5 * (1 + Math.Sin(2 * Math.PI * (pos) / _fPeriodLength))));
					break;
				case (int)TextureTypeEnum.FADE:
					result = (pos % _fPeriodLength) / (_fPeriodLength - 1);
					break;
				default:
					result = 1;
					break;
			}

			if(!direction && _iTexType != (int)TextureTypeEnum.NONE)
				result = 1 - result;

			return result;
		}

		/// <summary>
		/// Clamps into [min, max]: 120 with range 0..99 gives 99 and -3 gives 0; if min exceeds
		/// max, min wins.
		/// </summary>
		private int ValidateOutOfBounds(int value, int min, int max)
		{
			value = value > max ? max : value;
			value = value < min ? min : value;

			return value;
		}

		#region grid stuff

		/// <summary>
		/// Searches the 3 by 3 cells around p. Returns 0 if any point is within distance, else the
		/// nearest distance found in _samplePointGrid, or float.MaxValue if none; points in
		/// currGrid can only force 0. Truncation toward zero makes cell 0 span from -_fDsep to
		/// _fDsep on each axis.
		/// </summary>
		private float TestDistance(Vector2 p, float distance, Dictionary<Point, List<Vector2>> currGrid)
		{
			Point gridPos = new Point((int)(p.X / _fDsep), (int)(p.Y / _fDsep));
			Point[] gridPoints = new Point[9];
			gridPoints[0] = new Point(gridPos.X, gridPos.Y);
			gridPoints[1] = new Point(gridPos.X + 1, gridPos.Y + 1);
			gridPoints[2] = new Point(gridPos.X + 1, gridPos.Y);
			gridPoints[3] = new Point(gridPos.X + 1, gridPos.Y - 1);
			gridPoints[4] = new Point(gridPos.X, gridPos.Y + 1);
			gridPoints[5] = new Point(gridPos.X, gridPos.Y - 1);
			gridPoints[6] = new Point(gridPos.X - 1, gridPos.Y + 1);
			gridPoints[7] = new Point(gridPos.X - 1, gridPos.Y);
			gridPoints[8] = new Point(gridPos.X - 1, gridPos.Y - 1);

			float result = float.MaxValue;
			// Once result is 0 the remaining cells are skipped.
			for (int i = 0; i < gridPoints.Length && result != 0; i++)
			{
				//Test old grid
				if (_samplePointGrid.ContainsKey(gridPoints[i]))
				{
					try
					{
						List<Vector2> curPoints = _samplePointGrid[gridPoints[i]];
						foreach (Vector2 curPoint in curPoints)
						{
							float currDistance = Distance(p, curPoint);
							if (currDistance < result)
								result = currDistance;

							if (currDistance <= distance)
								result = 0;
						}
					}
					catch (KeyNotFoundException)
					{
                    }
				}
				else
				{
					//Test curr grid
					if (currGrid.ContainsKey(gridPoints[i]))
					{
						try
						{
							// Only reached when the shared hash has no entry for this cell.
							List<Vector2> curPoints = currGrid[gridPoints[i]];
							foreach (Vector2 curPoint in curPoints)
							{
								float currDistance = Distance(p, curPoint);
								if (currDistance <= distance)
									result = 0;
							}
						}
						catch (KeyNotFoundException)
						{
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Same search over finished lines only; FindSeedpoint calls it with _fDsep to test seed
		/// candidates.
		/// </summary>
		private float TestDistance(Vector2 p, float distance)
		{
			Point gridPos = new Point((int)(p.X / _fDsep), (int)(p.Y / _fDsep));
			Point[] gridPoints = new Point[9];
			gridPoints[0] = new Point(gridPos.X, gridPos.Y);
			gridPoints[1] = new Point(gridPos.X + 1, gridPos.Y + 1);
			gridPoints[2] = new Point(gridPos.X + 1, gridPos.Y);
			gridPoints[3] = new Point(gridPos.X + 1, gridPos.Y - 1);
			gridPoints[4] = new Point(gridPos.X, gridPos.Y + 1);
			gridPoints[5] = new Point(gridPos.X, gridPos.Y - 1);
			gridPoints[6] = new Point(gridPos.X - 1, gridPos.Y + 1);
			gridPoints[7] = new Point(gridPos.X - 1, gridPos.Y);
			gridPoints[8] = new Point(gridPos.X - 1, gridPos.Y - 1);

			float result = float.MaxValue;
			for (int i = 0; i < gridPoints.Length && result != 0; i++)
			{
				//Test old grid
				if (_samplePointGrid.ContainsKey(gridPoints[i]))
				{
					try
					{
						List<Vector2> curPoints = _samplePointGrid[gridPoints[i]];
						foreach (Vector2 curPoint in curPoints)
						{
							float currDistance = Distance(p, curPoint);
							if (currDistance < result)
								result = currDistance;

							if (currDistance <= distance)
								result = 0;
						}
					}
					catch (KeyNotFoundException)
					{
					}
				}
			}

			return result;
		}

		private float Distance(Vector2 p1, Vector2 p2)
		{
			return (float)Math.Sqrt(Math.Pow(p2.X - p1.X, 2) + Math.Pow(p2.Y - p1.Y, 2));
		}

		/// <summary>
		/// Adds only the first l.Count / 2 points; with 15 pending points, 7 are added.
		/// </summary>
		private void AddToGridCurr(List<Vector2> l, ref Dictionary<Point, List<Vector2>> currGrid)
		{
			for (int i = 0; i < l.Count / 2; i++)
			{
				Vector2 curVec = l[i];
				Point gridPos = new Point((int)(curVec.X / _fDsep), (int)(curVec.Y / _fDsep));

				if (currGrid.ContainsKey(gridPos))
				{
					currGrid[gridPos].Add(new Vector2(curVec.X, curVec.Y));
				}
				else
				{
					List<Vector2> newL = new List<Vector2>();
					newL.Add(new Vector2(curVec.X, curVec.Y));

					currGrid.Add(gridPos, newL);
				}
			}
		}

		/// <summary>
		/// Adds one sample of a stored line to its cell, creating the cell's list on first use.
		/// </summary>
		private void AddToGrid(Vector2 v)
		{
			Point gridPos = new Point((int)(v.X / _fDsep), (int)(v.Y / _fDsep));

			if (_samplePointGrid.ContainsKey(gridPos))
			{
				_samplePointGrid[gridPos].Add(new Vector2(v.X, v.Y));
			}
			else
			{
				List<Vector2> newL = new List<Vector2>();
				newL.Add(new Vector2(v.X, v.Y));

				_samplePointGrid.Add(gridPos, newL);
			}
		}
		#endregion
		#region View

		/// <summary>
		/// Eases rotation, zoom and pan a tenth of the way toward their targets, then picks a
		/// perspective view volume. Every branch keeps width to height equal to the panel's aspect,
		/// and which one applies depends on whether the panel or the data rectangle is relatively
		/// wider, so the field fits the panel; near and far planes are 1 and 100.
		/// </summary>
		private void SetViewProjection()
		{
			// Float cast avoids integer division: 800 by 600 gives 1.333.
			float aspect = _d3dPanel.Width / (float)_d3dPanel.Height;
			_fAlpha += (_fTargetAlpha - _fAlpha) / 10f;
			_fBeta += (_targetBeta - _fBeta) / 10f;
			_fZoom += (_fTargetZoom - _fZoom) / 10f;
			_camPos.X += (_camViewPos.X - _camPos.X) / 10f;
			_camPos.Y += (_camViewPos.Y - _camPos.Y) / 10f;

			if (_fRatio2D < 1)
			{
				if (aspect / _fRatio2D < 1.0)
				{
					if (_d3dPanel.Width / _fRatio2D > _d3dPanel.Height)
						_matProjection = Matrix.PerspectiveLH(_fZoom * aspect * _fRatio2D, _fZoom * _fRatio2D, 1f, 100f);
					else
						_matProjection = Matrix.PerspectiveLH(_fZoom * _fRatio2D, _fZoom / aspect * _fRatio2D, 1f, 100f);
				}
				else
				{
					if (_d3dPanel.Width > _d3dPanel.Height * _fRatio2D)
						_matProjection = Matrix.PerspectiveLH(_fZoom * aspect, _fZoom, 1f, 100f);
					else
						_matProjection = Matrix.PerspectiveLH(_fZoom, _fZoom / aspect, 1f, 100f);
				}
			}
			else
			{
				if (aspect / _fRatio2D > 1.0)
				{
					if (_d3dPanel.Width > _d3dPanel.Height * _fRatio2D)
						_matProjection = Matrix.PerspectiveLH(_fZoom * aspect / _fRatio2D, _fZoom / _fRatio2D, 1f, 100f);
					else
						_matProjection = Matrix.PerspectiveLH(_fZoom / _fRatio2D, _fZoom / aspect / _fRatio2D, 1f, 100f);
				}
				else
				{
					if (_d3dPanel.Width / _fRatio2D > _d3dPanel.Height)
						_matProjection = Matrix.PerspectiveLH(_fZoom * aspect, _fZoom, 1f, 100f);
					else
						_matProjection = Matrix.PerspectiveLH(_fZoom, _fZoom / aspect, 1f, 100f);
				}
			}

			// The camera looks straight down -Z from _camPos to the point below it with -Y as up,
			// so panning moves only the camera while the data stays on the z = 0 plane.
			_matView = Matrix.LookAtLH(_camPos, new Vector3(_camPos.X, _camPos.Y, 0), new Vector3(0, -1, 0));
			_device.Transform.View = _matView;
			_device.Transform.Projection = _matProjection;
			// The effect gets the same rotation as viewRotationM in Render.
			_device.Transform.World = Matrix.RotationX(_fAlpha) * Matrix.RotationY(-1 * _fBeta);
		}
		#endregion
		#region Glyph
		/// <summary>
		/// Every _iGlyphSize points, removes the _iGlyphSize - 1 vertices before the newest,
		/// duplicates the newest and inserts a side vertex before the pair, turning ten vertices
		/// into three at the default size. The side vertex is offset _iGlyphSize * 0.0007 (0.007 at
		/// size 10) from the sample _iGlyphSize + 1 back on the forward trace, or from the new
		/// point on the backward trace.
		/// </summary>
		private void RenderGlyph(List<Vector2> points, List<CustomVertex.PositionColored> verts, bool direction, Vector2 newPoint)
		{
			Vector2 normalDist = GetNormalDistance(points[points.Count - _iGlyphSize], newPoint, direction ? -1f * (float)Math.PI/2 : 1 * (float)Math.PI/2, _iGlyphSize*0.0007f);
			// Clamped so a glyph at the very start reads index 0: with 10 points and size 10, 10 -
			// 11 = -1 becomes 0.
			int position = ValidateOutOfBounds(points.Count - _iGlyphSize - 1,0,(points.Count - 1));
			normalDist.Add( direction ? points[position] : newPoint );

			verts.RemoveRange(verts.Count - _iGlyphSize, _iGlyphSize - 1);
			verts.Add(verts[verts.Count - 1]);
			verts.Insert(verts.Count - 2, new CustomVertex.PositionColored(new Vector3(normalDist.X, normalDist.Y, 0), _colSteamlineFix.ToArgb()));
		}
		#endregion
		#region rendering
		/// <summary>
		/// Tapered and glyph lines are drawn as triangle strips, plain lines as line strips, sized
		/// from the line's stored numVerts. An access violation during a draw is ignored so the
		/// pass is still ended.
		/// </summary>
		private void RenderStreamline(Streamline streamline)
		{
			_device.SetStreamSource(0, streamline.vb, 0);

			int numPasses = _effect.Begin(0);
			for (int pass = 0; pass < numPasses; pass++)
			{
				_effect.BeginPass(pass);
				try
				{
					if (_bTapering || _bUseGlyph)
					{
						_device.DrawPrimitives(PrimitiveType.TriangleStrip, 0, streamline.numVerts - 2);
					}
					else
					{
						_device.DrawPrimitives(PrimitiveType.LineStrip, 0, streamline.numVerts - 1);
					}
				}
				catch (AccessViolationException)
				{ 
				}
				_effect.EndPass();
			}
			_effect.End();
		}
		#endregion
		#region disposing
		private void DisposeStreamline(Streamline streamline)
		{
			streamline.vb.Dispose();
		}

		/// <summary>
		/// Waits for the worker to finish before dropping lines, because the worker adds to
		/// _streamlines and _samplePointGrid while it runs.
		/// </summary>
		private void StopStreamline()
		{
			// Same cancellation wait as CleanUp, but leaves _bShuttingDown alone and redraws so
			// the cleared lines vanish at once.
			bwSteamlineCreator.CancelAsync();
			while (bwSteamlineCreator.IsBusy)
				Application.DoEvents();
			DeleteStreamlines(true);
			Render();
		}

		/// <summary>
		/// Draws once, then starts tracing only when streamlines are shown; callers must have
		/// stopped the worker first, since RunWorkerAsync throws while it is busy.
		/// </summary>
		private void RestartStreamline()
		{
			Render();
			if (_bRenderStreamlines)
			{
				bwSteamlineCreator.RunWorkerAsync();
			}
		}
		#endregion
		#region controls
		/// <summary>
		/// The press position is the starting point for drag deltas.
		/// </summary>
		void OnMouseDown(object sender, MouseEventArgs e)
		{
			_bMouseDown = true;
			mouseDownX = mouseMoveX = e.X;
			mouseDownY = mouseMoveY = e.Y;
		}

		void OnMouseUp(object sender, MouseEventArgs e)
		{
			_bMouseDown = false;
		}

		void OnMouseMove(object sender, MouseEventArgs e)
		{
			if (_bMouseDown && e.Button == MouseButtons.Left)
			{
				// Drag pans the target by pixels times zoom / 100: moving 10 pixels right at zoom
				// 0.4 shifts it by -0.04, and Render eases the camera there.
				_camViewPos.X += (mouseMoveX - e.X) * _fZoom / 100f;
				_camViewPos.Y += (mouseMoveY - e.Y) * _fZoom / 100f;
				mouseMoveX = e.X;
				mouseMoveY = e.Y;
				Render();
			}

		}
		void OnMouseEnter(object sender, EventArgs e)
		{
			//give the panel focus for keyboard-navigation
			_d3dPanel.Focus();
		}

		private void OnMouseWheel(object sender, MouseEventArgs e)
		{
			// One wheel notch of 120 lowers the target by 12 percent of the current zoom, so 0.4
			// becomes 0.352 and the view narrows.
			_fTargetZoom -= e.Delta / 1000.0f * _fZoom;
			Render();
		}
		#endregion
		#endregion
		#region Properties
		/**
		 * Interface
		 * */
		public Device Device
		{
			// Only swaps the reference; buffers, effect and states stay those made in
			// InitializeGraphics.
			set { _device = value; }
			get { return _device; }
		}

		/**
		 * Controls
		 * */
		public float Zoom
		{
			set
			{
				// Sets current and target together, so the change is immediate with no easing.
				_fZoom = _fTargetZoom = value;

			}
			get { return _fZoom; }
		}

		public float Ratio2D
		{
			set
			{
				// Pushes the ratio to the effect and rewrites the background quad; lines already
				// traced keep their coordinates.
				_fRatio2D = value;
				_effect.SetValue("ratio2D", _fRatio2D);
				OnCreateVbBg(_vbBg, null);
			}
			get { return _fRatio2D; }
		}

		/**
		 * Textures
		 * */
		public Microsoft.DirectX.Vector3[,] Streamvectors
		{
			// Read by Integrate on the worker thread while lines are traced.
			set { streamvectors = value; }
			get { return streamvectors; }
		}

		public Flowvis.Gui.MainData MainData
		{
			// Supplies gridExpSize, the grid extent used to convert between grid and render space.
			get { return _md; }
			set { _md = value; }
		}

		public Texture DataTexture16
		{
			set
			{
				// Render returns while this texture is null, so setting it enables drawing.
				_dataTex16 = value;
				_effect.SetValue("texData16", _dataTex16);
			}
			get
			{
				return _dataTex16;
			}
		}

		public Texture DataTexture32F
		{
			set
			{
				_dataTex32F = value;
				_effect.SetValue("texData32F", _dataTex32F);
			}
			get
			{
				return _dataTex32F;
			}
		}
		public Texture StreamvectorTexture
		{
			set
			{
				streamVecTexture = value;
				_effect.SetValue("texStreamvector", streamVecTexture);
			}
			get
			{
				return streamVecTexture;
			}
		}
		/**
		 * Background 
		 * */
		public bool RenderBackground
		{
			set { _bRenderBackground = value; }
			get { return _bRenderBackground; }
		}

		public int BackgroundType
		{
			set { 
				_iBackgroundType = value;
				_effect.SetValue("backgroundType", _iBackgroundType);
			}
			get { return _iBackgroundType; }
		}

		/**
		 * Arrows
		 * */
		public bool RenderArrows
		{
			set { _bRenderArrows = value; }
			get { return _bRenderArrows; }
		}

		public float ArrowDist
		{
			set { _fArrowDist = value; }
			get { return _fArrowDist; }
		}

		public float ArrowSize
		{
			set 
			{
				_fArrowSize = value;
				// The effect gets the size scaled toward the shorter side: size 1 becomes 0.5 with
				// ratio 2 and also with ratio 0.5.
				_effect.SetValue("arrowSize",_fRatio2D < 1 ? _fArrowSize * _fRatio2D : _fArrowSize / _fRatio2D);
			}
			get { return _fArrowSize; }
		}

		public Color ColArrowFix
		{
			set
			{
				_colArrowFix = value;
				// Components go to ColorValue as 0 to 255 byte values.
				_effect.SetValue("arrowFixedColor", new ColorValue(_colArrowFix.R, _colArrowFix.G, _colArrowFix.B, _colArrowFix.A));
			}
			get { return _colArrowFix; }
		}

		public int ArrowColor
		{
			set {
				_iArrowColor = value;
				_effect.SetValue("arrowColorAccordingTo", _iArrowColor);
			}
			get { return _iArrowColor; }
		}

		public int iArrowSize
		{
			set {
				_iArrowSize = value;
				_effect.SetValue("arrowSizeAccordingTo", _iArrowSize);
			}
			get { return _iArrowSize; }
		}

		/**
		 * Streamlines
		 * */
		public bool RenderStreamlines
		{
			set 
			{
				// StopStreamline already clears the lines; the flag changes only once the worker
				// has stopped, and RestartStreamline then traces if it is now on.
				StopStreamline();
				DeleteStreamlines(true);

				_bRenderStreamlines = value;

				RestartStreamline();
			}
			get { return _bRenderStreamlines; }
		}

		public Color ColStreamlineFix
		{
			set
			{
				_colSteamlineFix = value;
				_effect.SetValue("streamlineFixedColor", new ColorValue(_colSteamlineFix.R, _colSteamlineFix.G, _colSteamlineFix.B, _colSteamlineFix.A));
			}
			get { return _colSteamlineFix; }
		}

		public int StreamlineColor
		{
			set {
				_colStreamline = value;
				_effect.SetValue("streamlineColorAccordingTo", _colStreamline);
			}
			get { return _colStreamline; }
		}

		public int IntegrationMethod
		{
			set
			{
				// Like the setters below: stop and wait for the worker, change the value, then
				// redraw and trace all lines again, since existing lines were built with the old
				// value.
				StopStreamline();
				_iIntegrationType = value;
				RestartStreamline();
			}
			get { return _iIntegrationType; }
		}

		public float DSep
		{
			set 
			{
				
				StopStreamline();
				_fDsep = value;
				// Rebuilds the hash with capacity near the cell count of the data rectangle: ratio
				// 0.5 and DSep 0.05 give 2 * 0.5 / 0.05 * 40 = 800.
				if (_fRatio2D < 1)
					_samplePointGrid = new Dictionary<Point, List<Vector2>>((int)(2 * _fRatio2D / _fDsep * (int)(2 / _fDsep)));
				else
					_samplePointGrid = new Dictionary<Point, List<Vector2>>((int)(2 / _fDsep * (int)(2 / _fRatio2D / _fDsep)));
				RestartStreamline();
			}
			get { return _fDsep; }
		}

		public float DTest
		{
			set
			{
				StopStreamline();
				_fDtest = value;
				RestartStreamline();
			}
			get { return _fDtest; }
		}

		public float DT
		{
			set
			{
				StopStreamline();
				dT = value;
				RestartStreamline();
			}
			get { return dT; }
		}

		public bool Tapering
		{
			set
			{
				// Switches lines between line strips and tapered triangle strips, so all are
				// rebuilt.
				StopStreamline();
				_bTapering = value;
				RestartStreamline();
			}
			get { return _bTapering; }
		}

		public float TapWidth
		{
			set
			{
				StopStreamline();
				_fTapWidth = value;
				RestartStreamline();
			}
			get { return _fTapWidth; }
		}

		public int TextureType
		{
			set
			{
				StopStreamline();
				_iTexType = value;
				RestartStreamline();
			}
			get { return _iTexType; }
		}

		public float PeriodLength
		{
			set
			{
				StopStreamline();
				_fPeriodLength = value;
				RestartStreamline();
			}
			get { return _fPeriodLength; }
		}

		public bool UseGlyph
		{
			set
			{
				StopStreamline();
				_bUseGlyph = value;
				RestartStreamline();
			}
			get { return _bUseGlyph; }
		}

		public int GlyphSize
		{
			set
			{
				// Sets how many points each glyph spans and also the glyph's side offset,
				// _iGlyphSize * 0.0007.
				StopStreamline();
				_iGlyphSize = value;
				RestartStreamline();
			}
			get { return _iGlyphSize; }
		}
		#endregion
	}
}
