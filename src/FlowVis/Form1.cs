/*
 * Lets the user load a .gri flow dataset, choose foreground and background rendering settings, and
 * send the resulting renderer to a separate GLUT window. Choosing a file in openFileDia_Load
 * triggers the FileOk handler, which builds m_Dataset and then switches the controls from their
 * no-data state to their ready state. The render buttons read the current control values, build an
 * IRenderer, run its calculate step and hand it to m_GlutWindows. The colour dialogs double as the
 * stored colour settings, so their Color values are read at render time, when the legend panels
 * paint and when the legend window opens. Canvas size and interactive seed points come from static
 * members of GlutWindow.
 */
namespace FlowVis
{
	using FlowVis.Interfaces;
	using FlowVis.Tools;
	using FlowVis.Renderer;
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections;
	using System.IO;
	using System.Windows.Forms;
	using System.Threading;
	
	public partial class Form1 : System.Windows.Forms.Form
	{
		#region Variables
		
		private System.Windows.Forms.MainMenu mam_MainMenu;
		private System.Windows.Forms.MenuItem mei_Data;
		private System.Windows.Forms.MenuItem mei_Load;
		private System.Windows.Forms.Button but_Load;
		private System.Windows.Forms.GroupBox grb_RenderingMode;
		private System.Windows.Forms.TabPage tap_Arrow;
		private System.Windows.Forms.TabPage tap_Streamlines;
		private System.Windows.Forms.TabControl tac_RenderingMode;
		private System.Windows.Forms.Label lab_ArrowLength;
		private System.Windows.Forms.ComboBox cob_ArrowLength;
		private System.Windows.Forms.MenuItem mei_Exit;
		private System.Windows.Forms.OpenFileDialog openFileDia_Load;
		private System.Windows.Forms.Label lab_StreamIntegrationMethod;
		private System.Windows.Forms.ComboBox cob_StreamIntegrationMethod;
		private System.Windows.Forms.Label lab_StreamDsep;
		private System.Windows.Forms.Label lab_StreamDtest;
		private System.Windows.Forms.Label lab_ForegroundHighColor;
		private System.Windows.Forms.Label lab_ForegroundLowColor;
		private System.Windows.Forms.ComboBox cob_ForegroundColor;
		private System.Windows.Forms.Button but_ForegroundHighColor;
		private System.Windows.Forms.Button but_ForegroundLowColor;
		private System.Windows.Forms.ColorDialog colDia_ForegroundHighColor;
		private System.Windows.Forms.ColorDialog colDia_ForegroundLowColor;
		private System.Windows.Forms.GroupBox grb_ForegroudColor;
		private System.Windows.Forms.GroupBox grb_BackgroundColor;
		private System.Windows.Forms.Label lab_BackgroundLowColor;
		private System.Windows.Forms.ComboBox cob_BackgroundColor;
		private System.Windows.Forms.Button but_BackgroundHighColor;
		private System.Windows.Forms.Button but_BackgroundLowColor;
		private System.Windows.Forms.ColorDialog colDia_BackgroundHighColor;
		private System.Windows.Forms.ColorDialog colDia_BackgroundLowColor;
		private System.Windows.Forms.Label lab_BackgroundHighColor;
		private System.Windows.Forms.ImageList iml_Icons;
		private System.Windows.Forms.GroupBox grb_Zoom;
		private System.Windows.Forms.Button but_ZoomIn;
		private System.Windows.Forms.Button but_ZoomOut;
		private System.Windows.Forms.Label lab_ZoomIn;
		private System.Windows.Forms.Label lab_ZoomOut;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox grp_RenderControl;
		private System.Windows.Forms.Panel pan_ForeGroundLegend;
		private System.Windows.Forms.Label lab_ForeGroundLegendMax;
		private System.Windows.Forms.Label lab_ForeGroundLegendMin;
		private System.Windows.Forms.Label lab_BackGroundLegendMin;
		private System.Windows.Forms.Label lab_BackGroundLegendMax;
		private System.Windows.Forms.Panel pan_BackGroundLegend;
		private System.Windows.Forms.Label lab_DatasetName;
		private System.Windows.Forms.TrackBar trb_ArrowCountX;
		private System.Windows.Forms.Label lab_ArrowCount;
		private System.Windows.Forms.Label lab_ArrowCountX;
		private System.Windows.Forms.Label lab_ArrowCountY;
		private System.Windows.Forms.TextBox tex_ArrowCountY;
		private System.Windows.Forms.TrackBar trb_ArrowCountY;
		private System.Windows.Forms.TextBox tex_ArrowCountX;
		private System.Windows.Forms.Label lab_StepSize;
		private System.Windows.Forms.NumericUpDown nud_StepSize;
		private System.Windows.Forms.Button but_RenderForeGround;
		private System.Windows.Forms.Button but_RenderBackGround;
		private System.Windows.Forms.CheckBox chb_SameArrowCount;
		private System.Windows.Forms.MenuItem meiWindow;
		private System.Windows.Forms.MenuItem mei_Legend;
		
		/// <summary>
		/// Null until a file has been read successfully; the rendering controls stay disabled while
		/// it is null, so the render paths can use it directly.
		/// </summary>
		private Dataset m_Dataset;
		private System.Windows.Forms.RadioButton rab_EvenlyBased;
		private NumericUpDown nud_Dsep;
		private RadioButton rab_Interactiv;
		private Button but_CearSelection;
		private RadioButton rab_GridBased;
		private Label lab_GridSize;
		private NumericUpDown nud_GridSize;
		private NumericUpDown nud_Dtest;
		private RadioButton rab_CanvasWriteOver;
		private RadioButton rab_CanvasBlend;
		private Panel pan_CanvasDrawMode;
		private RadioButton rab_LeftCanvas;
		private RadioButton rab_MainCanvas;
		private RadioButton rab_RightCanvas;
		/// <summary>
		/// Created in the constructor before the start-up thread runs, because that thread calls
		/// createWindows on it.
		/// </summary>
		private GlutWindow m_GlutWindows;
		#endregion
		
		/// <summary>
		/// InitializeComponent must run first, because initializeElements sets properties on the
		/// designer-created controls and would fail on null fields.
		/// </summary>
		public Form1()
		{
			InitializeComponent();
			
			m_GlutWindows = new GlutWindow();
			
			initializeElements();
		}
		
		/// <summary>
		/// Releases the designer container's components when called with disposing true, then lets
		/// the base Form release its own resources.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Resets the form to its no-data state and starts the GLUT windows on a separate thread,
		/// so the form's constructor returns without waiting for window creation.
		/// </summary>
		private void initializeElements ()
		{
			Thread startGlutWindowsThread = null;
			
			m_Dataset = null;
			setGUIElementsToNoDataLoadedStatus();
			
			startGlutWindowsThread  = new Thread (new ThreadStart (this.startGlutWindows));
			// A background thread does not keep the process alive, so closing the form can end the
			// program even while this thread is still running.
			startGlutWindowsThread.IsBackground = true;
			startGlutWindowsThread.Name = "Starting GlutWindows";
			startGlutWindowsThread.Start ();
			
		}
		
		/// <summary>
		/// Runs on the start-up thread; the null check only guards the call and does not wait for
		/// or report anything.
		/// </summary>
		private void startGlutWindows ()
		{
			if (m_GlutWindows != null)
			{
				m_GlutWindows.createWindows (400,200, 600,500);
			}
		}
		
		
		
		/// <summary>
		/// Puts the form in its no-data state: every control that needs a dataset is disabled,
		/// while the colour controls stay enabled with default colours so they can be set before a
		/// file is loaded.
		/// </summary>
		private void setGUIElementsToNoDataLoadedStatus()
		{
			// en-/disable elements
			grb_RenderingMode.Enabled = false;
			
			tap_Streamlines.Enabled = false;
			tac_RenderingMode.Enabled = false;
			tap_Arrow.Enabled = false;
			
			lab_ArrowCount.Enabled = false;
			lab_ArrowCountX.Enabled = false;
			lab_ArrowCountY.Enabled = false;
			tex_ArrowCountX.Enabled = false;
			tex_ArrowCountY.Enabled = false;
			trb_ArrowCountX.Enabled = false;
			trb_ArrowCountY.Enabled = false;
			
			lab_ArrowLength.Enabled = false;
			cob_ArrowLength.Enabled = false;
			
			lab_StreamIntegrationMethod.Enabled = false;
			cob_StreamIntegrationMethod.Enabled = false;
			
			lab_StepSize.Enabled = false;
			nud_StepSize.Enabled = false;
			
			lab_GridSize.Enabled = false;
			nud_GridSize.Enabled = false;
			
			lab_StreamDsep.Enabled = false;
			lab_StreamDtest.Enabled = false;
			nud_Dsep.Enabled = false;
			nud_Dtest.Enabled = false;
			
			but_CearSelection.Enabled = false;
			
			rab_EvenlyBased.Enabled = false;
			rab_GridBased.Enabled = false;
			rab_Interactiv.Enabled = false;
			
			but_RenderForeGround.Enabled = false;
			but_RenderBackGround.Enabled = false;
			
			//Color Menu
			grb_ForegroudColor.Enabled = true;
			
			cob_ForegroundColor.Enabled = true;
			// Index 0 is the constant-colour entry, the only choice that needs no scalar range
			// from a dataset.
			cob_ForegroundColor.SelectedIndex = 0;
			
			lab_ForegroundLowColor.Enabled = true;
			but_ForegroundLowColor.Enabled = true;
			
			lab_ForegroundHighColor.Enabled = true;
			but_ForegroundHighColor.Enabled = true;
			
			// Each colour dialog holds the chosen colour, and its label shows it as a swatch; both
			// are set together so they agree.
			this.colDia_ForegroundLowColor.Color  = System.Drawing.Color.Blue;
			this.lab_ForegroundLowColor.BackColor = this.colDia_ForegroundLowColor.Color;
			
			this.colDia_ForegroundHighColor.Color  = System.Drawing.Color.Yellow;
			this.lab_ForegroundHighColor.BackColor = this.colDia_ForegroundHighColor.Color;
			
			grb_BackgroundColor.Enabled = true;
			
			cob_BackgroundColor.Enabled = true;
			cob_BackgroundColor.SelectedIndex = 0;
			
			lab_BackgroundLowColor.Enabled  = true;
			but_BackgroundLowColor.Enabled  = true;
			
			lab_ForegroundHighColor.Enabled  = true;
			but_BackgroundHighColor.Enabled  = true;

			this.colDia_BackgroundLowColor.Color  = System.Drawing.Color.Black;
			this.lab_BackgroundLowColor.BackColor = this.colDia_BackgroundLowColor.Color;
			
			this.colDia_BackgroundHighColor.Color  = System.Drawing.Color.GreenYellow;
			this.lab_BackgroundHighColor.BackColor = this.colDia_BackgroundHighColor.Color;

			grb_Zoom.Enabled = false;

			but_ZoomIn.Enabled  = false;
			but_ZoomOut.Enabled = false;

			// Also the value a failed first load leaves in place, because only a successful load
			// overwrites this text.
			lab_DatasetName.Text = "No Data loaded";
			
		}
		
		
		/// <summary>
		/// Enables the rendering controls and sets their defaults once m_Dataset is set; the FileOk
		/// handler calls it only after the Dataset constructor has returned.
		/// </summary>
		private void setGUIElementsToReadyStatus()
		{
			String items = null;
			FileInfo fi = null;
			
			// en-/disable elemnts
			
			grb_RenderingMode.Enabled = true;
			
			tac_RenderingMode.Enabled = true;
			tap_Arrow.Enabled = true;
			tap_Streamlines.Enabled = true;
			
			lab_ArrowCount.Enabled = true;
			lab_ArrowCountX.Enabled = true;
			lab_ArrowCountY.Enabled = true;
			tex_ArrowCountX.Enabled = true;
			tex_ArrowCountY.Enabled = true;
			trb_ArrowCountX.Enabled = true;
			trb_ArrowCountY.Enabled = true;
			
			// The text boxes and track bars are set to the same value so the two views of each
			// arrow count start in agreement.
			tex_ArrowCountX.Text    = "30";
			tex_ArrowCountY.Text    = "30";
			trb_ArrowCountX.Value = 30;
			trb_ArrowCountY.Value = 30;
			
			lab_ArrowLength.Enabled = true;
			cob_ArrowLength.Enabled = true;
			cob_ArrowLength.SelectedIndex = 0;
			
			lab_StreamIntegrationMethod.Enabled = true;
			cob_StreamIntegrationMethod.Enabled = true;
			cob_StreamIntegrationMethod.SelectedIndex = 0;
			
			lab_StepSize.Enabled = true;
			nud_StepSize.Enabled = true;
			// Default integration step size, passed on to every streamline renderer.
			nud_StepSize.Value = (decimal) 0.05;
			
			lab_GridSize.Enabled = true;
			nud_GridSize.Enabled = true;
			
			// Grid-based seeding is checked below as the default, so only the grid-size controls
			// are enabled here and the Dsep/Dtest controls stay off.
			lab_StreamDsep.Enabled = false;
			lab_StreamDtest.Enabled = false;
			nud_Dsep.Enabled = false;
			// Dsep and Dtest are percentages: Dsep of the canvas width and Dtest of the resulting
			// dsep, as used in startRenderingForeGround.
			nud_Dsep.Value = (decimal) 2.0;
			nud_Dtest.Enabled = false;
			nud_Dtest.Value = (decimal) 50.0;
			
			but_CearSelection.Enabled = false;
			
			rab_EvenlyBased.Enabled = true;
			rab_GridBased.Enabled = true;
			// Setting Checked raises CheckedChanged if it was not already checked; the handler
			// then enables the same grid-size controls as above.
			rab_GridBased.Checked = true;
			
			rab_Interactiv.Enabled = true;
			
			but_RenderForeGround.Enabled = true;
			but_RenderBackGround.Enabled = true;

			grb_Zoom.Enabled = true;

			but_ZoomIn.Enabled  = true;
			but_ZoomOut.Enabled = true;
			

			// Uses the dialog's file name, which at this point is the file just read into
			// m_Dataset.
			fi = new FileInfo(this.openFileDia_Load.FileName);

			lab_DatasetName.Text = fi.Name;
			
			// Each scalar entry shows its name and this dataset's range in the foreground list,
			// and the same text is copied into the background list. Both lists therefore need the
			// same items at indices 1 to 3.
			items = ((String)cob_ForegroundColor.Items[1 ]).Split(' ')[0] + "  " + m_Dataset.MinimumSkalarValues[Dataset.PRESSURE].ToString()  + " to " + m_Dataset.MaximumSkalarValues[Dataset.PRESSURE].ToString();
			// Split(' ')[0] keeps only the first word of the current entry, so a second load
			// replaces the old range instead of adding another one, e.g. "Name  0.1 to 5.2"
			// becomes "Name" before the new range is added.
			cob_ForegroundColor.Items[1]  = items;
			cob_BackgroundColor.Items[1]  = items;
			
			items = ((String)cob_ForegroundColor.Items[2 ]).Split(' ')[0] + "  " + m_Dataset.MinimumSkalarValues[Dataset.VORTICITY].ToString() + " to " + m_Dataset.MaximumSkalarValues[Dataset.VORTICITY].ToString();
			cob_ForegroundColor.Items[2]  = items;
			cob_BackgroundColor.Items[2]  = items;
			
			items = ((String)cob_ForegroundColor.Items[3 ]).Split(' ')[0] + "  " + m_Dataset.MinimumSkalarValues[Dataset.SPEED].ToString()    + " to " + m_Dataset.MaximumSkalarValues[Dataset.SPEED].ToString();
			cob_ForegroundColor.Items[3]  = items;
			cob_BackgroundColor.Items[3]  = items;

		}
		
		
		/// <summary>
		/// Builds the foreground renderer from the selected tab and seeding mode, runs calculate
		/// and passes the renderer to the GLUT window, which replaces the one it had.
		/// </summary>
		private void startRenderingForeGround ()
		{
			IRenderer renderer = null;
			ArrayList seedPoints = null;
			
			float width  = (float)GlutWindow.m_Width;
			float height = (float)GlutWindow.m_Height;
			
			// For the left or right canvas each half gets half the window width and the full
			// height, e.g. 600 x 500 becomes 300 x 500.
			if (!rab_MainCanvas.Checked)
			{
				width  = (float)(GlutWindow.m_Width / 2.0);
				height = (float)GlutWindow.m_Height;
			}
			
			if (this.tac_RenderingMode.SelectedTab.Equals (this.tap_Arrow))
			{
				// Entries 0 and 1 hold the X and Y arrow counts from the track bars; any further
				// entries keep the zero they get when the array is created.
				float [] arrowCount = new float [(int)Module.DIMENSION];
				arrowCount.Initialize ();
				
				arrowCount [0] = (float) this.trb_ArrowCountX.Value;
				arrowCount [1] = (float) this.trb_ArrowCountY.Value;
				
				// Colours are passed high first, then low; the arrow-length and colour-map choices
				// are passed as their list indices.
				renderer = new ArrowPlotRenderer (this.colDia_ForegroundHighColor.Color, this.colDia_ForegroundLowColor.Color,
				                                  arrowCount, 
				                                  width, height, 
				                                  (byte)this.cob_ArrowLength.SelectedIndex, (byte)this.cob_ForegroundColor.SelectedIndex,
				                                  this.m_Dataset);
				
				// The renderer is calculated before it is assigned, so the window receives a
				// renderer whose data is already computed.
				renderer.calculate ();
				m_GlutWindows.Renderer = renderer;
			}
			else if (this.tac_RenderingMode.SelectedTab.Equals (this.tap_Streamlines))
			{
				// Example: Dsep 2 % of a 600-pixel canvas gives dsep = 0.02 * 600 = 12 (6 on a half
				// canvas); Dtest 50 % of that gives dtest = 6.
				float dsep  = (float)(Decimal.ToDouble (this.nud_Dsep.Value)/100) * width;
				float dtest = (float)(Double.Parse (this.nud_Dtest.Value.ToString ())/100)*dsep;
				// Exactly one seeding radio button is checked after the ready state, which decides
				// the streamline renderer type.
				if (this.rab_GridBased.Checked)
				{
					renderer = new GridBasedStreamLineRenderer (this.colDia_ForegroundHighColor.Color, this.colDia_ForegroundLowColor.Color,
					                                            width, height,
					                                            (float)(Decimal.ToDouble (this.nud_GridSize.Value) / 100),
					                                            Single.Parse (this.nud_StepSize.Value.ToString ()),
					                                            (byte)this.cob_ForegroundColor.SelectedIndex, (byte)this.cob_StreamIntegrationMethod.SelectedIndex,
					                                            this.m_Dataset);
				}
				else if (this.rab_EvenlyBased.Checked)
				{
					// Only this mode uses the dsep and dtest values computed above; the grid and
					// interactive renderers ignore them.
					renderer = new EvenlyBasedStreamLineRenderer (this.colDia_ForegroundHighColor.Color, this.colDia_ForegroundLowColor.Color,
					                                              width, height,
					                                              dsep, dtest,
					                                              Single.Parse (this.nud_StepSize.Value.ToString ()),
					                                              (byte)this.cob_ForegroundColor.SelectedIndex, (byte)this.cob_StreamIntegrationMethod.SelectedIndex,
					                                              this.m_Dataset);
				}
				
				else if (this.rab_Interactiv.Checked)
				{
					// Interactive seeding uses the seed points collected in GlutWindow's static
					// list for the canvas chosen below the render controls.
					if (this.rab_MainCanvas.Checked)
					{
						seedPoints = GlutWindow.m_SeedPointsMainCanvas;
					}
					else if (this.rab_LeftCanvas.Checked)
					{
						seedPoints = GlutWindow.m_SeedPointsLeftCanvas;
					}
					else if (this.rab_RightCanvas.Checked)
					{
						seedPoints = GlutWindow.m_SeedPointsRightCanvas;
					}
					
					renderer = new InteractivStreamLineRenderer (this.colDia_ForegroundHighColor.Color, this.colDia_ForegroundLowColor.Color,
					                                             width, height,
					                                             Single.Parse (this.nud_StepSize.Value.ToString ()),
					                                             (byte)this.cob_ForegroundColor.SelectedIndex, (byte)this.cob_StreamIntegrationMethod.SelectedIndex,
																 seedPoints, this.m_Dataset);
				}
				
				
				// Shared by all three streamline modes, so it runs for whichever renderer the
				// branches above built.
				renderer.calculate ();
				m_GlutWindows.Renderer = renderer;
			}
		}

		/// <summary>
		/// Builds a BackgroundRenderer from the background colours and scalar choice and hands it
		/// to the GLUT window the same way as the foreground path.
		/// </summary>
		private void startRenderingBackGround ()
		{
			IRenderer renderer = null;
			float width  = (float)GlutWindow.m_Width;
			float height = (float)GlutWindow.m_Height;
			
			// For a split canvas the background halves the width; each half keeps the full height.
			if (!rab_MainCanvas.Checked)
			{
				width  = (float)(GlutWindow.m_Width / 2.0);
				height = (float)GlutWindow.m_Height;
			}
			
			renderer = new BackgroundRenderer (this.colDia_BackgroundHighColor.Color, this.colDia_BackgroundLowColor.Color,
			                                   width, height,
			                                   (byte)this.cob_BackgroundColor.SelectedIndex,
			                                   this.m_Dataset);
			renderer.calculate ();
			m_GlutWindows.Renderer = renderer;
		}
		#region Eventhandling

		/// <summary>
		/// Shared Scroll handler for both arrow-count track bars: copies the moved bar's value into
		/// its text box and, with chb_SameArrowCount checked, also into the other axis.
		/// </summary>
		private void action_trb_scroll (Object sender, EventArgs e)
		{
			if (((TrackBar)sender).Equals (this.trb_ArrowCountX))
			{
				tex_ArrowCountX.Text = Convert.ToString ((float)trb_ArrowCountX.Value);
				if (this.chb_SameArrowCount.Checked)
				{
					// Setting Value in code does not raise Scroll, so mirroring into the other bar
					// does not call this handler again.
					trb_ArrowCountY.Value = trb_ArrowCountX.Value;
					tex_ArrowCountY.Text  = Convert.ToString ((float)trb_ArrowCountY.Value);
				}
			}
			else if (((TrackBar)sender).Equals (this.trb_ArrowCountY))
			{
				tex_ArrowCountY.Text = Convert.ToString ((float)trb_ArrowCountY.Value);
				if (this.chb_SameArrowCount.Checked)
				{
					trb_ArrowCountX.Value = trb_ArrowCountY.Value;
					tex_ArrowCountX.Text  = Convert.ToString ((float)trb_ArrowCountX.Value);
				}
			}
		}
		
		/// <summary>
		/// Applies a typed arrow count only when Enter (key code 13) is pressed; other keys just
		/// edit the text.
		/// </summary>
		private void action_tex_keyDown (Object sender, KeyEventArgs e)
		{
			if (e.KeyValue == 13)
			{
				int value;
				try
				{
					if (((TextBox)sender).Equals (this.tex_ArrowCountX))
					{
						// Typed values are clamped to 1..100, e.g. "250" becomes 100 and "0"
						// becomes 1, and the clamped number is written back so the box shows the
						// value in use.
						value = System.Convert.ToInt32 (tex_ArrowCountX.Text);
						if (value > 100)
						{
							value = 100;
						}
						if (value < 1)
						{
							value = 1;
						}
						tex_ArrowCountX.Text = value.ToString ();
						trb_ArrowCountX.Value  = value;
					}
					else if (((TextBox)sender).Equals (this.tex_ArrowCountY))
					{
						value = System.Convert.ToInt32 (tex_ArrowCountY.Text);
						
						if (value > 100)
						{
							value = 100;
						}
						if (value < 1)
						{
							value = 1;
						}
						tex_ArrowCountY.Text = value.ToString ();
						
						trb_ArrowCountY.Value  = value;
					}
				}
				catch (Exception )
				{
					// Text that is not a whole number, or does not fit in an Int32, throws in
					// ToInt32 and resets that axis to the default 30.
					if (((TextBox)sender).Equals (this.tex_ArrowCountX))
					{
						tex_ArrowCountX.Text = "30";
						trb_ArrowCountX.Value = 30;
					}
					else if (((TextBox)sender).Equals (this.tex_ArrowCountY))
					{
						tex_ArrowCountY.Text = "30";
						trb_ArrowCountY.Value = 30;
					}
				}
			}
		}
		
		private void action_cob_selectedIndexChanged (Object sender, EventArgs e)
		{
		}
		
		/// <summary>
		/// Shared Click handler for all buttons; it picks the action by comparing the sender with
		/// each button field.
		/// </summary>
		private void action_but_click (Object sender, EventArgs e)
		{
			if (((Button)sender).Equals (this.but_Load))
			{
				// Only opens the dialog; reading the file happens in action_openFileDia_FileOk
				// when the user confirms a file.
				this.openFileDia_Load.ShowDialog ();
			}
			else if (((Button)sender).Equals (this.but_RenderForeGround))
			{
				startRenderingForeGround ();
			}
			else if (((Button)sender).Equals (this.but_RenderBackGround))
			{
				startRenderingBackGround ();
			}
			else if (((Button)sender).Equals (this.but_ForegroundHighColor))
			{
				// A cancelled dialog leaves both the stored colour and its swatch unchanged.
				if (this.colDia_ForegroundHighColor.ShowDialog () == DialogResult.OK)
				{
					this.lab_ForegroundHighColor.BackColor = this.colDia_ForegroundHighColor.Color;
					// Invalidate makes the legend panel repaint, so its gradient picks up the new
					// colour.
					this.pan_ForeGroundLegend.Invalidate ();
				}
			}
			else if (((Button)sender).Equals (this.but_ForegroundLowColor))
			{
				if (this.colDia_ForegroundLowColor.ShowDialog () == DialogResult.OK)
				{
					this.lab_ForegroundLowColor.BackColor = this.colDia_ForegroundLowColor.Color;
					this.pan_ForeGroundLegend.Invalidate ();
				}
			}
			else if (((Button)sender).Equals (this.but_BackgroundHighColor))
			{
				if (this.colDia_BackgroundHighColor.ShowDialog () == DialogResult.OK)
				{
					this.lab_BackgroundHighColor.BackColor = this.colDia_BackgroundHighColor.Color;
					this.pan_BackGroundLegend.Invalidate ();
				}
			}
			else if (((Button)sender).Equals (this.but_BackgroundLowColor))
			{
				if (this.colDia_BackgroundLowColor.ShowDialog () == DialogResult.OK)
				{
					this.lab_BackgroundLowColor.BackColor = this.colDia_BackgroundLowColor.Color;
					this.pan_BackGroundLegend.Invalidate ();
				}
			}
			else if (((Button)sender).Equals (this.but_ZoomIn))
			{
				// Zoom in passes 0.9 and zoom out 1.1 to GlutWindow.zoom.
				m_GlutWindows.zoom (0.9f);
			}
			else if (((Button)sender).Equals (this.but_ZoomOut))
			{
				m_GlutWindows.zoom (1.1f);
			}
			else if (((Button)sender).Equals (this.but_CearSelection))
			{
				// Clears the interactive seed points held by the GLUT window.
				m_GlutWindows.clearSeedPoints ();
			}
		}
		
		/// <summary>
		/// Shared Click handler for the menu items: Load opens the file dialog, Legend opens a
		/// legend window with the current colours and ranges, and Exit disposes the form.
		/// </summary>
		private void action_mei_click (Object sender, EventArgs e)
		{
			String fgColorMapSkalar  = null;
			String bgColorMapSkalar = null;
			
			float fgMax, fgMin;
			float bgMax, bgMin;
			
			if (((MenuItem)sender).Equals (this.mei_Load))
			{
				this.openFileDia_Load.ShowDialog ();
			}
			
			else if (((MenuItem)sender).Equals (this.mei_Legend))
			{
				// Compute max/min values of the Skalars
				// Compute Colormaptype
				if (this.cob_ForegroundColor.SelectedIndex == 0)
				{
					fgMax = 0;
					fgMin = 0;
					fgColorMapSkalar = "constant";
				}
				else
				{
					// Colour index n refers to scalar slot n-1 because index 0 is the constant
					// colour; without a loaded dataset there is no range (0 to 0).
					fgMax = (m_Dataset != null) ? m_Dataset.MaximumSkalarValues [this.cob_ForegroundColor.SelectedIndex-1] : 0;
					fgMin = (m_Dataset != null) ? m_Dataset.MinimumSkalarValues [this.cob_ForegroundColor.SelectedIndex-1] : 0;
					fgColorMapSkalar = (String) this.cob_ArrowLength.Items [this.cob_ForegroundColor.SelectedIndex];
				}
				
				
				// Same choice as for the foreground, using the background colour list.
				if (this.cob_BackgroundColor.SelectedIndex == 0)
				{
					bgMax = 0;
					bgMin = 0;
					bgColorMapSkalar = "constant";
				}
				else
				{
					bgMax = (m_Dataset != null) ? m_Dataset.MaximumSkalarValues [this.cob_BackgroundColor.SelectedIndex-1] : 0;
					bgMin = (m_Dataset != null) ? m_Dataset.MinimumSkalarValues [this.cob_BackgroundColor.SelectedIndex-1] : 0;
					bgColorMapSkalar = (String) this.cob_ArrowLength.Items [this.cob_BackgroundColor.SelectedIndex];
				}
				
				// The legend gets the colours and ranges as they are at the moment of the click.
				LegendWin legendWin = new LegendWin (this.colDia_ForegroundHighColor.Color, this.colDia_ForegroundLowColor.Color,
				                                    this.colDia_BackgroundHighColor.Color, this.colDia_BackgroundLowColor.Color,
				                                    fgMax, fgMin,
				                                    bgMax, bgMin,
				                                    fgColorMapSkalar, bgColorMapSkalar);
				legendWin.Show ();
			}
			
			else if (((MenuItem)sender).Equals (this.mei_Exit))
			{
				Dispose (true);
			}	
		}
		
		/// <summary>
		/// Checks the chosen file before building a Dataset from it. Both checks only show a
		/// message and do not set e.Cancel.
		/// </summary>
		private void action_openFileDia_FileOk (Object sender, System.ComponentModel.CancelEventArgs e)
		{
			FileInfo fi = null;
			if (((OpenFileDialog)sender).Equals (this.openFileDia_Load))
			{
				fi = new FileInfo (this.openFileDia_Load.FileName);
				
				if (!fi.Exists)
				{
					MessageBox.Show (this,
					                 "The choosen file does not exist.", 
					                 "Error by reading the .gri-File", 
					                 MessageBoxButtons.OK, 
					                 MessageBoxIcon.Error);
				}
				else if (!fi.Extension.ToLower ().EndsWith (".gri"))
				{
					MessageBox.Show (this, 
					                 "The choosen file is apparently not a .gri file.",
					                 "Error by reading the .gri-File",
					                 MessageBoxButtons.OK, 
					                 MessageBoxIcon.Error);
				}
				else
				{
					try
					{
						// The dataset is assigned before setGUIElementsToReadyStatus, which reads
						// its minimum and maximum scalar values to fill the colour lists.
						this.m_Dataset = new Dataset (this.openFileDia_Load.FileName);
						
						setGUIElementsToReadyStatus ();
					}
					catch (Exception exc)
					{
						MessageBox.Show (this, exc.Message,
						                 "Error by reading the .GRI-File",
						                 MessageBoxButtons.OK,
						                 MessageBoxIcon.Error);
						
						// A failed read keeps the dataset loaded before, if any, and the
						// controls as they are for it.
					}
				}
			}
		}
		
		/// <summary>
		/// Shared Paint handler for the two legend panels: fills the client area with a vertical
		/// gradient from the high colour at the top to the low colour at the bottom.
		/// </summary>
		private void action_pan__Paint (Object sender, PaintEventArgs e)
		{
			Rectangle  rect = new Rectangle ();
			Rectangle  dRect = new Rectangle ();
			
			LinearGradientBrush lGB = null;
			LinearGradientBrush dLGB = null;
			
			Graphics pgraphics = null;
			Graphics dGraphics = null;
			
			dLGB = null;
			lGB  = null;
			
			pgraphics = null;
			dGraphics = null;
			
			if (((Panel) sender).Equals (this.pan_ForeGroundLegend))
			{
				pgraphics = this.pan_ForeGroundLegend.CreateGraphics ();
				rect = this.pan_ForeGroundLegend.ClientRectangle;
				
				lGB = new LinearGradientBrush (rect, this.colDia_ForegroundHighColor.Color, this.colDia_ForegroundLowColor.Color, LinearGradientMode.Vertical);
				pgraphics.FillRectangle (lGB, rect);
				// The brush and Graphics are created on every paint and disposed right after use.
				lGB.Dispose ();
				pgraphics.Dispose ();
			}
			
			else if (((Panel) sender).Equals (this.pan_BackGroundLegend))
			{
				dGraphics  = this.pan_BackGroundLegend.CreateGraphics ();
				dRect = this.pan_BackGroundLegend.ClientRectangle;
				
				dLGB  = new LinearGradientBrush (dRect, this.colDia_BackgroundHighColor.Color, this.colDia_BackgroundLowColor.Color, LinearGradientMode.Vertical);
				dGraphics.FillRectangle (dLGB, dRect);
				dLGB.Dispose ();
				dGraphics.Dispose ();
			}
		}
		/// <summary>
		/// Shared CheckedChanged handler for the seeding, draw-mode and canvas radio buttons.
		/// </summary>
		private void action_rab_CheckedChanged (Object sender, EventArgs e)
		{
			if (((RadioButton) sender).Equals (this.rab_GridBased))
			{
				// CheckedChanged fires both for the button losing its check and for the one
				// gaining it, so each branch acts only when its button is now checked.
				if (this.rab_GridBased.Checked)
				{
					// Grid seeding needs only the grid size; the Dsep/Dtest inputs and the
					// seed-clearing button are disabled.
					this.lab_GridSize.Enabled = true;
					this.nud_GridSize.Enabled = true;
					
					this.lab_StreamDsep.Enabled = false;
					this.lab_StreamDtest.Enabled = false;
					this.nud_Dsep.Enabled = false;
					this.nud_Dtest.Enabled = false;
					
					this.but_CearSelection.Enabled = false;
				}
			}
			else if (((RadioButton) sender).Equals (this.rab_EvenlyBased))
			{
				if (this.rab_EvenlyBased.Checked)
				{
					this.lab_GridSize.Enabled = false;
					this.nud_GridSize.Enabled = false;
					
					// Evenly spaced seeding needs only Dsep and Dtest, so the grid-size and
					// clear-selection controls are disabled.
					this.lab_StreamDsep.Enabled = true;
					this.lab_StreamDtest.Enabled = true;
					this.nud_Dsep.Enabled = true;
					this.nud_Dtest.Enabled = true;
					
					this.but_CearSelection.Enabled = false;
				}
			}
			else if (((RadioButton) sender).Equals (this.rab_Interactiv))
			{
				if (this.rab_Interactiv.Checked)
				{
					this.lab_GridSize.Enabled = false;
					this.nud_GridSize.Enabled = false;
					
					this.lab_StreamDsep.Enabled = false;
					this.lab_StreamDtest.Enabled = false;
					this.nud_Dsep.Enabled = false;
					this.nud_Dtest.Enabled = false;
					
					// Interactive seeding has no numeric parameters here; only the button that
					// clears the picked seed points is enabled.
					this.but_CearSelection.Enabled = true;
				}
			}
			else if (((RadioButton)sender).Equals (rab_CanvasBlend))
			{
				if (this.rab_CanvasBlend.Checked)
				{
					// Draw mode and canvas choice go straight to the GLUT window; the canvas
					// choice also decides the width the render paths use.
					this.m_GlutWindows.DrawMode = GlutWindow.BLEND;
				}
			}
			else if (((RadioButton)sender).Equals (rab_CanvasWriteOver))
			{
				if (this.rab_CanvasWriteOver.Checked)
				{
					this.m_GlutWindows.DrawMode = GlutWindow.OVERWRITE;
				}
			}
			else if (((RadioButton)sender).Equals (rab_MainCanvas))
			{
				if (this.rab_MainCanvas.Checked)
				{
					this.m_GlutWindows.CanvasMode = GlutWindow.MAINCANVAS;
				}
			}
			else if (((RadioButton)sender).Equals (rab_LeftCanvas))
			{
				if (this.rab_LeftCanvas.Checked)
				{
					this.m_GlutWindows.CanvasMode = GlutWindow.LEFTCANVAS;
				}
			}
			else if (((RadioButton)sender).Equals (rab_RightCanvas))
			{
				if (this.rab_RightCanvas.Checked)
				{
					this.m_GlutWindows.CanvasMode = GlutWindow.RIGHTCANVAS;
				}
			}
		}

		#endregion
	}
}
