/*
 * Runs the main window of a flow-field viewer. It loads a dataset through Data, opens one
 * FlowFieldForm document per chosen file inside a DockPanel, and keeps five docked option windows
 * whose settings it reads when rendering. Rendering always targets dockManager.ActiveDocument and
 * is split into three layers: a background bitmap coloured through the transfer function,
 * streamlines drawn by the shared Integration object, and an arrow plot. Each layer is stored back
 * on the document, and each is recomputed only when its flag is on and "Recalculate on Crop" is
 * checked; otherwise it is switched off. Documents raise zoom, size, mouse and selection events
 * that become status-bar text. The option windows call back through the host interfaces to create
 * documents from crops, recalculate, reseed streamlines, and hide, show or delete documents by
 * file name, after which the remaining documents are renumbered against Data.
 */
namespace flowvis
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Imaging;
	using System.Collections;
	using System.Linq;
	using System.Windows.Forms;
	using Axiom.MathLib;
	using WeifenLuo.WinFormsUI.Docking;


	/// <summary>
	/// Main application form
	/// </summary>
	public class MainForm : System.Windows.Forms.Form, IDocumentsHost, IDataOptionsHost, IFlowFieldOptionsHost, IArrowPlotOptionsHost, ITransferFunctionHost, IBackgroundOptionsHost
	{
    	#region Windows Forms controls
		/// <summary>
		/// The menuItemN items are either "-" separators or items that InitializeComponent sets to
		/// Visible = false; none of them has a click handler.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.OpenFileDialog openFileDialog1;
	    private System.Windows.Forms.SaveFileDialog saveFileDialog1;
	    /// <summary>
	    /// Main message panel; handlers write success and failure messages here instead of
	    /// throwing.
	    /// </summary>
	    private System.Windows.Forms.StatusBarPanel statusBarPanel;
	    private System.Windows.Forms.StatusBarPanel zoomPanel;
		private System.Windows.Forms.StatusBarPanel sizePanel;
		/// <summary>
		/// Shows data.AdditionalFiles as plain text; it is refreshed after a dataset is opened and
		/// after DeleteData.
		/// </summary>
		private System.Windows.Forms.StatusBarPanel flowfieldPanel;
		private System.Windows.Forms.StatusBarPanel geometryPanel;
		private System.Windows.Forms.StatusBarPanel progressPanel;
		/// <summary>
		/// Passed into Data.Read, Data.DeleteAdditionalFile and the integrator, and driven directly
		/// by calculateBackground; it stays hidden except during the background pass.
		/// </summary>
		private System.Windows.Forms.ProgressBar progressBar;
		private System.Windows.Forms.MenuItem menuItem5;
		/// <summary>
		/// Hosts both the file documents and the option windows; its ActiveDocument is the single
		/// target of every calculate method.
		/// </summary>
		private DockPanel dockManager;
		private System.Windows.Forms.MenuItem fileItem;
		private System.Windows.Forms.MenuItem openDatasetItem;
		private System.Windows.Forms.MenuItem viewItem;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem windowItem;
		private System.Windows.Forms.MenuItem optionsItem;
		private System.Windows.Forms.MenuItem saveImageItem;
		private System.Windows.Forms.MenuItem exitItem;
		/// <summary>
		/// Shows the pointer position over a document or the LUT, or the last selection rectangle.
		/// </summary>
		private System.Windows.Forms.StatusBarPanel selectionPanel;
		private System.Windows.Forms.StatusBarPanel colorPanel;
		private System.Windows.Forms.MenuItem centerViewItem;
		private System.Windows.Forms.MainMenu mainMenu;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem showFirstItem;
		private System.Windows.Forms.MenuItem showAllItem;
		private System.Windows.Forms.MenuItem dataOptionsItem;
		private System.Windows.Forms.MenuItem flowFieldOptionsItem;
		private System.Windows.Forms.MenuItem arrowPlotOptionsItem;
		private System.Windows.Forms.MenuItem transferFunctionItem;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem backgroundOptionsItem;
		/// <summary>
		/// Its Checked state gates every recalculation. calculateBackground, calculateFlowField and
		/// calculateArrowPlot switch their layer off when it is unchecked.
		/// </summary>
		private System.Windows.Forms.MenuItem recalculateItem;
		/// <summary>
		/// Read by option windows through CreateNewDocumentOnChange; the form itself only toggles
		/// it.
		/// </summary>
		private System.Windows.Forms.MenuItem newDocumentItem;
        private System.ComponentModel.Container components = null;
		#endregion

		/// <summary>
		/// Counts calls to NewDocument; it is incremented once per crop document.
		/// </summary>
		private int unnamedNumber = 0;
		/// <summary>
		/// The one dataset object; the same instance is handed to DataOptions and Integration in
		/// the constructor, so reading a new file updates them all.
		/// </summary>
		Data data;
		DataOptions dataOptions;
		FlowFieldOptions flowFieldOptions;
		ArrowPlotOptions arrowPlotOptions;
		BackgroundOptions backgroundOptions;
		TransferFunction transferFunction;
		/// <summary>
		/// Shared streamline calculator; InitIntegrator must be called before each drawing pass
		/// because its settings come from the active document and FlowFieldOptions.
		/// </summary>
		Integration integrator;
		int[] texture;

		public MainForm()
		{
			// Must run first: the next lines write to zoomPanel and statusBarPanel, which it
			// creates.
			InitializeComponent();

			texture = new int[3];

			// Created before DataOptions and Integration, both of which take it as an argument.
			this.data = new Data();
			this.zoomPanel.Text = "100%";
			this.statusBarPanel.Text = "Load a dataset: open file menue -> open dataset!";

			dataOptions = new DataOptions(this.data, this);
			arrowPlotOptions = new ArrowPlotOptions(this);
			flowFieldOptions = new FlowFieldOptions(this);
			backgroundOptions = new BackgroundOptions(this);
			transferFunction = new TransferFunction(this);

			// The dock-state handlers uncheck the matching View item when a window is hidden,
			// keeping the menu in step with the panel.
			transferFunction.MouseLUTPosition += new flowvis.TransferFunction.SelectionEventHandler(transferFunction_MouseLUTPosition);
			transferFunction.DockStateChanged += new EventHandler(transferFunction_DockStateChanged);
			dataOptions.DockStateChanged += new EventHandler(dataOptions_DockStateChanged);
			arrowPlotOptions.DockStateChanged += new EventHandler(arrowPlotOptions_DockStateChanged);
			flowFieldOptions.DockStateChanged += new EventHandler(flowFieldOptions_DockStateChanged);
			backgroundOptions.DockStateChanged += new EventHandler(backgroundOptions_DockStateChanged);

			// InitArrows must precede initPictureBoxes, which reads Arrow1, Arrow2 and Arrow3 from
			// data.
			data.InitArrows();
			arrowPlotOptions.initPictureBoxes(data.Arrow1, data.Arrow2, data.Arrow3);
			integrator = new Integration(data);
		}
		
		/// <summary>
		/// Windows Forms needs a single-threaded apartment for the message loop and the common file
		/// dialogs used here.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		#region Windows Forms Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Components are disposed only on an explicit Dispose, not from the finalizer path.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent() {
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.fileItem = new System.Windows.Forms.MenuItem();
			this.openDatasetItem = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.showFirstItem = new System.Windows.Forms.MenuItem();
			this.showAllItem = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.saveImageItem = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.exitItem = new System.Windows.Forms.MenuItem();
			this.optionsItem = new System.Windows.Forms.MenuItem();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.recalculateItem = new System.Windows.Forms.MenuItem();
			this.newDocumentItem = new System.Windows.Forms.MenuItem();
			this.viewItem = new System.Windows.Forms.MenuItem();
			this.dataOptionsItem = new System.Windows.Forms.MenuItem();
			this.backgroundOptionsItem = new System.Windows.Forms.MenuItem();
			this.flowFieldOptionsItem = new System.Windows.Forms.MenuItem();
			this.arrowPlotOptionsItem = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.transferFunctionItem = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.centerViewItem = new System.Windows.Forms.MenuItem();
			this.windowItem = new System.Windows.Forms.MenuItem();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.statusBarPanel = new System.Windows.Forms.StatusBarPanel();
			this.geometryPanel = new System.Windows.Forms.StatusBarPanel();
			this.flowfieldPanel = new System.Windows.Forms.StatusBarPanel();
			this.sizePanel = new System.Windows.Forms.StatusBarPanel();
			this.zoomPanel = new System.Windows.Forms.StatusBarPanel();
			this.selectionPanel = new System.Windows.Forms.StatusBarPanel();
			this.colorPanel = new System.Windows.Forms.StatusBarPanel();
			this.progressPanel = new System.Windows.Forms.StatusBarPanel();
			this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.dockManager = new WeifenLuo.WinFormsUI.Docking.DockPanel();
			this.dockManager.Theme = new DockTheme.PlainTheme();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.geometryPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.flowfieldPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.sizePanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.zoomPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.selectionPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.colorPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.progressPanel)).BeginInit();
			this.SuspendLayout();
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.fileItem,
																					 this.optionsItem,
																					 this.viewItem,
																					 this.windowItem});
			// 
			// fileItem
			// 
			this.fileItem.Index = 0;
			this.fileItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.openDatasetItem,
																					 this.menuItem1,
																					 this.menuItem2,
																					 this.saveImageItem,
																					 this.menuItem5,
																					 this.exitItem});
			this.fileItem.Text = "&File";
			// 
			// openDatasetItem
			// 
			this.openDatasetItem.Index = 0;
			this.openDatasetItem.Text = "Open Dataset ";
			this.openDatasetItem.Click += new System.EventHandler(this.openDatasetItem_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.showFirstItem,
																					  this.showAllItem});
			this.menuItem1.Text = "On Open";
			this.menuItem1.Visible = false;
			// 
			// showFirstItem
			// 
			this.showFirstItem.Checked = true;
			this.showFirstItem.Index = 0;
			this.showFirstItem.Text = "Show First Additional File";
			this.showFirstItem.Click += new System.EventHandler(this.showFirstItem_Click);
			// 
			// showAllItem
			// 
			this.showAllItem.Index = 1;
			this.showAllItem.Text = "Show All Additional Files";
			this.showAllItem.Click += new System.EventHandler(this.showAllItem_Click);
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 2;
			this.menuItem2.Text = "-";
			// 
			// saveImageItem
			// 
			this.saveImageItem.Index = 3;
			this.saveImageItem.Text = "Save Image from Active Document";
			this.saveImageItem.Click += new System.EventHandler(this.saveImageItem_Click);
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 4;
			this.menuItem5.Text = "-";
			// 
			// exitItem
			// 
			this.exitItem.Index = 5;
			this.exitItem.Text = "Exit";
			this.exitItem.Click += new System.EventHandler(this.miExit_Click);
			// 
			// optionsItem
			// 
			this.optionsItem.Index = 1;
			this.optionsItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.menuItem6,
																						this.menuItem8,
																						this.recalculateItem,
																						this.newDocumentItem});
			this.optionsItem.Text = "&Options";
			// 
			// menuItem6
			// 
			this.menuItem6.Checked = true;
			this.menuItem6.Index = 0;
			this.menuItem6.Text = "Blending Layers";
			this.menuItem6.Visible = false;
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 1;
			this.menuItem8.Text = "Replace  Layers";
			this.menuItem8.Visible = false;
			// 
			// recalculateItem
			// 
			this.recalculateItem.Checked = true;
			this.recalculateItem.Index = 2;
			this.recalculateItem.Text = "Recalculate on Crop";
			this.recalculateItem.Click += new System.EventHandler(this.recalculateItem_Click);
			// 
			// newDocumentItem
			// 
			this.newDocumentItem.Checked = true;
			this.newDocumentItem.Index = 3;
			this.newDocumentItem.Text = "New Document on Crop";
			this.newDocumentItem.Click += new System.EventHandler(this.newDocumentItem_Click);
			// 
			// viewItem
			// 
			this.viewItem.Index = 2;
			this.viewItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					 this.dataOptionsItem,
																					 this.backgroundOptionsItem,
																					 this.flowFieldOptionsItem,
																					 this.arrowPlotOptionsItem,
																					 this.menuItem12,
																					 this.transferFunctionItem,
																					 this.menuItem7,
																					 this.centerViewItem});
			this.viewItem.Text = "&View";
			// 
			// dataOptionsItem
			// 
			this.dataOptionsItem.Checked = true;
			this.dataOptionsItem.Index = 0;
			this.dataOptionsItem.RadioCheck = true;
			this.dataOptionsItem.Text = "&Data Options";
			this.dataOptionsItem.Click += new System.EventHandler(this.dataOptionsItem_Click);
			// 
			// backgroundOptionsItem
			// 
			this.backgroundOptionsItem.Index = 1;
			this.backgroundOptionsItem.RadioCheck = true;
			this.backgroundOptionsItem.Text = "Background Options";
			this.backgroundOptionsItem.Click += new System.EventHandler(this.backgroundOptionsItem_Click);
			// 
			// flowFieldOptionsItem
			// 
			this.flowFieldOptionsItem.Index = 2;
			this.flowFieldOptionsItem.RadioCheck = true;
			this.flowFieldOptionsItem.Text = "Flow Field Options";
			this.flowFieldOptionsItem.Click += new System.EventHandler(this.flowFieldOptionsItem_Click);
			// 
			// arrowPlotOptionsItem
			// 
			this.arrowPlotOptionsItem.Index = 3;
			this.arrowPlotOptionsItem.RadioCheck = true;
			this.arrowPlotOptionsItem.Text = "Arrow Plot Options";
			this.arrowPlotOptionsItem.Click += new System.EventHandler(this.arrowPlotMenuItem_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 4;
			this.menuItem12.Text = "-";
			// 
			// transferFunctionItem
			// 
			this.transferFunctionItem.Checked = true;
			this.transferFunctionItem.Index = 5;
			this.transferFunctionItem.Text = "Color LUT";
			this.transferFunctionItem.Click += new System.EventHandler(this.transferFunctionItem_Click);
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 6;
			this.menuItem7.Text = "-";
			// 
			// centerViewItem
			// 
			this.centerViewItem.Index = 7;
			this.centerViewItem.Text = "&Center";
			this.centerViewItem.Click += new System.EventHandler(this.centerViewItem_Click);
			// 
			// windowItem
			// 
			this.windowItem.Index = 3;
			this.windowItem.MdiList = true;
			this.windowItem.MergeOrder = 3;
			this.windowItem.Text = "&Window";
			// 
			// statusBar
			// 
			this.statusBar.Location = new System.Drawing.Point(0, 523);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
																						 this.statusBarPanel,
																						 this.geometryPanel,
																						 this.flowfieldPanel,
																						 this.sizePanel,
																						 this.zoomPanel,
																						 this.selectionPanel,
																						 this.colorPanel,
																						 this.progressPanel});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(792, 22);
			this.statusBar.TabIndex = 1;
			this.statusBar.Text = "Status";
			// 
			// statusBarPanel
			// 
			this.statusBarPanel.MinWidth = 300;
			this.statusBarPanel.ToolTipText = "application status";
			this.statusBarPanel.Width = 300;
			// 
			// geometryPanel
			// 
			this.geometryPanel.MinWidth = 100;
			this.geometryPanel.ToolTipText = "geometry file name";
			this.geometryPanel.Width = 150;
			// 
			// flowfieldPanel
			// 
			this.flowfieldPanel.MinWidth = 30;
			this.flowfieldPanel.ToolTipText = "number of additional files loaded";
			this.flowfieldPanel.Width = 30;
			// 
			// sizePanel
			// 
			this.sizePanel.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.sizePanel.MinWidth = 80;
			this.sizePanel.ToolTipText = "dimensions (x dim, y dim, z dim) of loaded dataset";
			this.sizePanel.Width = 80;
			// 
			// zoomPanel
			// 
			this.zoomPanel.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.zoomPanel.MinWidth = 50;
			this.zoomPanel.ToolTipText = "zoom coefficient";
			this.zoomPanel.Width = 50;
			// 
			// selectionPanel
			// 
			this.selectionPanel.MinWidth = 100;
			// 
			// colorPanel
			// 
			this.colorPanel.MinWidth = 100;
			// 
			// progressPanel
			// 
			this.progressPanel.Alignment = System.Windows.Forms.HorizontalAlignment.Center;
			this.progressPanel.MinWidth = 100;
			this.progressPanel.ToolTipText = "progress of file loading and working application ";
			// 
			// progressBar
			// 
			this.progressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.progressBar.Location = new System.Drawing.Point(0, 0);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(792, 27);
			this.progressBar.TabIndex = 7;
			this.progressBar.Visible = false;
			// 
			// dockManager
			// 
			this.dockManager.ActiveAutoHideContent = null;
			this.dockManager.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dockManager.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.World);
			this.dockManager.Location = new System.Drawing.Point(0, 0);
			this.dockManager.Name = "dockManager";
			this.dockManager.Size = new System.Drawing.Size(792, 545);
			this.dockManager.TabIndex = 8;
			this.dockManager.ActiveDocumentChanged += new EventHandler(this.dockManager_ActiveDocumentChanged);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(792, 545);
			this.Controls.Add(this.progressBar);
			this.Controls.Add(this.dockManager);
			this.Controls.Add(this.statusBar);
			this.IsMdiContainer = true;
			this.Menu = this.mainMenu;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Flow Field Visualization";
			this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
			this.Closing += new System.ComponentModel.CancelEventHandler(this.MainForm_Closing);
			this.Load += new System.EventHandler(this.MainForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.geometryPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.flowfieldPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.sizePanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.zoomPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.selectionPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.colorPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.progressPanel)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region IDocumentHost
		/// <summary>
		/// Maps a persisted type name back to the existing option window. Type.ToString gives the
		/// full name, for example "flowvis.DataOptions". Any other string, including those of
		/// documents, yields null.
		/// </summary>
		private DockContent GetContentFromPersistString(string persistString)
		{
			if (persistString == typeof(DataOptions).ToString())
				return dataOptions; 
			else if (persistString == typeof(BackgroundOptions).ToString())
				return backgroundOptions;
			else if (persistString == typeof(FlowFieldOptions).ToString()) 
				return flowFieldOptions;
			else if (persistString == typeof(ArrowPlotOptions).ToString())
				return arrowPlotOptions;
			else if (persistString == typeof(TransferFunction).ToString())
				return transferFunction;
			else
				return null;
		}
		
		/// <summary>
		/// Activation of anything that is not a FlowFieldForm leaves the zoom and size panels
		/// showing their previous text.
		/// </summary>
		private void dockManager_ActiveDocumentChanged(object sender, EventArgs e)
		{
			DockContent content = (DockContent)this.dockManager.ActiveDocument;
			
			FlowFieldForm imgDoc = content as FlowFieldForm;
			
			if (imgDoc != null)
			{
				UpdateZoomStatus(imgDoc);
				UpdateSizeStatus(content);
			}
		}
		
		private void UpdateZoomStatus(FlowFieldForm imgDoc)
		{
			if (imgDoc != null)
			{
				// The cast truncates: a zoom of 1.25 shows "125%", and 0.333 shows "33%".
				int iPercent = (int)(imgDoc.Zoom * 100);
				zoomPanel.Text = iPercent.ToString() + "%";
			}
			else
				zoomPanel.Text = string.Empty;
		}
		
		/// <summary>
		/// Creates a w x h ARGB bitmap filled entirely with col. The caller owns the returned
		/// bitmap; calculateBackground stores it on a document.
		/// </summary>
		public Bitmap makeBitmapFromColor(Color col, int w, int h)
		{
			UnsafeBitmap bitmap = new UnsafeBitmap(new Bitmap (w, h, PixelFormat.Format32bppArgb));
			bitmap.changeColorCompleteUnsafeFaster(col);

			return bitmap.Bitmap;
		}

		/// <summary>
		/// The layers run in the order background, flow field, arrows. Each step re-reads the
		/// active document and the recalculate flag on its own.
		/// </summary>
		public void calculateAll (bool back, bool flow, bool arrow)
		{
			this.calculateBackground(back);
			this.calculateFlowField(flow);
			this.calculateArrowPlot(arrow);
		}

		private void UpdateSizeStatus(DockContent doc)
		{
			if (doc != null)
			{
				int width = 0;
				int height = 0;

				// Any other DockContent type reports "0 x 0" rather than clearing the panel.
				if (doc is FlowFieldForm)
				{
					width = ((FlowFieldForm)doc).ImageWidth;
					height = ((FlowFieldForm)doc).ImageHeight;
				}

				sizePanel.Text = width.ToString() + " x " + height.ToString();
			}
			else
				sizePanel.Text = string.Empty;
		}

		/// <summary>
		/// Only hides matching documents, so ShowDocument can bring them back. Every name match is
		/// affected, not just the first.
		/// </summary>
		public void HideDocument (string name)
		{
			this.dockManager.Refresh();
			foreach (FlowFieldForm doc in dockManager.DocumentsToArray())
			{
				if (doc.FileName == name)
					doc.Hide ();
			}
		}

		public void ShowDocument (string name)
		{
			this.dockManager.Refresh();
			// Looks in dockManager.Contents filtered to FlowFieldForm, copied to an array, instead
			// of the documents list used by HideDocument.
			foreach (FlowFieldForm doc in dockManager.Contents.OfType<FlowFieldForm>().ToArray())
			{
				if (doc.FileName == name)
				{
					doc.Show (this.dockManager);
					doc.Focus();
					// Re-shown documents lose their close button; only crop documents from
					// NewDocument get CloseButton = true.
					doc.CloseButton = false;
				}
			}
		}

		public bool DeleteData (string name)
		{
			this.dockManager.Refresh();
			// ToArray takes a snapshot because doc.Close inside the loop changes Contents, and
			// changing a collection while enumerating it throws.
			foreach (FlowFieldForm doc in dockManager.Contents.OfType<FlowFieldForm>().ToArray())
			{
				if (doc.FileName == name)
				{
					// A negative position means Data does not know the name; the document then
					// stays open and only the status text reports it.
					int position = data.getFileID (name);
					
					if (position >= 0)
					{
						// The data entry is removed before its document is closed, using the
						// position looked up just above.
						data.DeleteAdditionalFile (position, progressBar);
						doc.Close ();
					}
					else
						this.statusBarPanel.Text = "can't delete data from additional file: " + name;
				}
			}

			this.dockManager.Refresh();
			flowfieldPanel.Text = "" + data.AdditionalFiles;
			// Deleting a file can change the positions of the others, so every remaining document
			// re-reads its AdditionalFileNumber from Data.
			this.UpdateDocuments();
			// Returns true whether or not any document matched or was deleted.
			return true;
		}

		/// <summary>
		/// Sets each document's AdditionalFileNumber from Data by file name. A document whose name
		/// is no longer known keeps its old number and the status panel says so.
		/// </summary>
		public void UpdateDocuments ()
		{
			int position;
			foreach (FlowFieldForm doc in dockManager.Contents.OfType<FlowFieldForm>().ToArray())
			{
				position = data.getFileID (doc.FileName);
				if (position >= 0)
					doc.AdditionalFileNumber = position;
				else
					this.statusBarPanel.Text = "can't update document with additional file number: " + doc.FileName;
			}
		}

		public void calculateBackground (bool enable)
		{
			// A null active document skips all work.
			FlowFieldForm activeDoc = (FlowFieldForm)this.dockManager.ActiveDocument;
			if (activeDoc != null)
			{
				// Recomputes only when both the caller's flag and the recalculate item are on.
				// Otherwise the branch at the end just hides the background layer.
				if(enable && this.recalculateItem.Checked)
				{
					if ((activeDoc != null) && (data.DatasetLoaded == true))
					{
						// The new background keeps the size of the current one rather than the
						// size of the calculation area.
						int width = activeDoc.FlowFieldBackImage.Width;
						int height = activeDoc.FlowFieldBackImage.Height;
							
						// A constant colour takes precedence over the transfer function. If
						// neither option is set, the document is left unchanged.
						if (this.backgroundOptions.UseConstantBackgroundColor == true)
						{
							activeDoc.FlowFieldBackImage = makeBitmapFromColor(backgroundOptions.MyBackgroundColor, width, height);
							activeDoc.BackgroundItem = enable;
							activeDoc.Refresh();
						}
						else if (backgroundOptions.UseTransferFunction == true) {
							DataItem dataItem = new DataItem();
							Bitmap bitmap = new Bitmap(width, height);
							// The value range used for normalising; together with minimum it maps
							// a field value to the 0..1 input of the LUT.
							float maxmin = 0;
							float minimum = 0;
							float valtex = 0;
							int fid = activeDoc.AdditionalFileNumber;

							// The ranges of the document's file (its scalar i at NF * fid + i). An
							// unlisted coding type leaves minimum and range at 0.
							switch (backgroundOptions.ColorCodingType) {
								case "Velocity" :	minimum = data.MinimumVectorsLength[fid];
													maxmin = data.RangeVectorsLength[fid];
													break;
								case "Pressure" :	minimum = data.MinimumScalarValue[data.NF * fid];
													maxmin = data.RangeScalarValue[data.NF * fid];
													break;
								case "Vorticity" :	minimum = data.MinimumScalarValue[data.NF * fid + 1];
													maxmin = data.RangeScalarValue[data.NF * fid + 1];
													break;
							}

							// The bar advances once per image column.
							this.progressBar.Value = 0;
							this.progressBar.Maximum = data.xDim - 1;
							this.progressBar.Visible = true;

							// The corners of the document's CalculateArea in world space. Every
							// pixel is then sampled by walking from bottomleft in equal world
							// steps.
							Vector3 bottomleft = data.CalcToWorld(new Point(activeDoc.CalculateArea.X, activeDoc.CalculateArea.Y));
							Vector3 topright = data.CalcToWorld(new Point(activeDoc.CalculateArea.Width + activeDoc.CalculateArea.X, activeDoc.CalculateArea.Height + activeDoc.CalculateArea.Y));
							// World units per pixel. A world x-span of 10 across a 200-pixel image
							// gives an xStep of 0.05, so column u samples at startx + 0.05 * u.
							double xStep = (topright.x - bottomleft.x) / width;
							double yStep = (topright.y - bottomleft.y) / height;
							double startx = bottomleft.x;
							double starty = bottomleft.y;

							// Columns are the outer loop and rows the inner; starty is reset after
							// each column.
							for(int u = 0; u < width; u++) {
								for(int v = 0; v < height; v++) {

									dataItem = data.GetDataItemFromWorldPos(new Vector3((float)startx, (float)starty, 0));
									
									if(dataItem == null) {
										// A sample outside the data ends the current column. The
										// remaining pixels of that column keep their initial
										// value, and starty is reset at the end of the column.
										break;
									}
									else {
										// A coding type outside these three leaves valtex at its
										// value from the previous pixel.
										switch (backgroundOptions.ColorCodingType) {
											// the values of the active document's file
											case "Velocity" :	if (dataItem.HasLength && dataItem.HasVector) valtex = dataItem.PositionVectorLength[fid];
																else valtex = -1;
																break;
											case "Pressure" :	valtex = dataItem.ScalarField[data.NF * fid];
																break;
											case "Vorticity" :	valtex = dataItem.ScalarField[data.NF * fid + 1];
																break;
										}
										// Normalised against the file's range: a minimum of 2 and
										// a range of 8 map a value of 6 to 0.5. Velocity with no
										// vector uses -1, which lands below 0 for a non-negative
										// minimum.
										valtex = ((valtex - minimum) / maxmin);
										// The colour comes from the transfer-function window's
										// tpl, so changes to the LUT take effect on the next
										// recalculation.
										Color col = transferFunction.tpl.GetColor(valtex);
										bitmap.SetPixel(u, v, col);
										starty += yStep;
									}
								}

								this.progressBar.Value = u;
								startx += xStep;
								starty = bottomleft.y;
							}
							
							// The bar is reset and hidden once the whole image has been written.
							this.progressBar.Value = 0;
							this.progressBar.Visible = false;

							// The document keeps this bitmap and redraws with the layer enabled.
							activeDoc.FlowFieldBackImage = bitmap;
							activeDoc.BackgroundItem = enable;
							activeDoc.Refresh();
						}
					}
					else
						statusBarPanel.Text = "Active Document doesn't have the focuse for background calculation";
				}
				else 
				{
					activeDoc.BackgroundItem = false;
					activeDoc.Refresh();
				}
			}
		}

		/// <summary>
		/// Redraws the streamline layer of the active document into a new bitmap the size of its
		/// current flow-field image.
		/// </summary>
		public void calculateFlowField(bool enable)
		{
			FlowFieldForm activeDoc = (FlowFieldForm)this.dockManager.ActiveDocument;
			if (activeDoc != null)
			{
				if(enable && this.recalculateItem.Checked)
				{
					if ((activeDoc != null) && (data.DatasetLoaded == true))
					{
						int width = activeDoc.FlowFieldImage.Width;
						int height = activeDoc.FlowFieldImage.Height;
						
						int fileid = activeDoc.AdditionalFileNumber;
						float scale = activeDoc.Zoom;
						Rectangle calcRect = activeDoc.CalculateArea;
						Color streamLineColor = this.flowFieldOptions.FlowFieldColor;
						int integrationType = this.flowFieldOptions.IntegrationType;
						int seedingType		= this.flowFieldOptions.SeedingType;
						float alpha = flowFieldOptions.StreamLineAlpha;
						float streamLineDistance = flowFieldOptions.StreamLineDistance;
						float streamLineTestDistance = flowFieldOptions.StreamLineTestDistance;
						Pen streamLinePen = flowFieldOptions.StreamLinePen;
						float streamLineSize = flowFieldOptions.StreamLineSize;
						float stepSize = this.flowFieldOptions.StepSize;
						float timeSteps = this.flowFieldOptions.TimeSteps;
						int gridStepWidth = this.flowFieldOptions.StepWidth;
						int gridStepHeight = this.flowFieldOptions.StepHeight;
						int maximumIterations = this.flowFieldOptions.MaxIterations;
						bool adaptiveStepSize = flowFieldOptions.AdaptivStepSize;
						
						// The integrator is set up for this document's file number, calculation
						// area and image size before any of the seeding strategies below runs.
						this.integrator.InitIntegrator(fileid, calcRect, new Size (width, height), maximumIterations, timeSteps, stepSize, streamLineDistance, streamLineTestDistance, integrationType, seedingType, adaptiveStepSize);
						Bitmap ffimage = new Bitmap(width, height);
						Graphics ffimgraph = Graphics.FromImage (ffimage);
	
						// Seeding type 0 draws on a regular grid, 1 draws evenly spaced lines and
						// collects seeds into the document's list, and 2 redraws from the
						// document's stored seeds. Any other value leaves the new bitmap blank.
						switch (seedingType) 
						{
							// UndoSeeding and DoSeeding are called on the document before drawing,
							// according to whether the seeding type uses the stored seed list.
							case 0:	activeDoc.UndoSeeding ();
									integrator.calculateGridBased (ffimgraph, streamLinePen, gridStepWidth, gridStepHeight, this.progressBar);
									break;
							case 1: activeDoc.UndoSeeding ();
									integrator.calculateEvenlySpaced (ffimgraph, streamLinePen, activeDoc.SeedingPoints, this.progressBar);
									break;		 			
							case 2:	activeDoc.DoSeeding ();
									integrator.calculateFromSeedingList (activeDoc.SeedingPoints, ffimgraph, streamLinePen);
									break;
						}

						// The Graphics is released before the bitmap is copied. The copy goes to
						// the document so that ffimage can be disposed right away.
						ffimgraph.Dispose();
						activeDoc.FlowFieldImage = new Bitmap (ffimage);
						ffimage.Dispose();
						activeDoc.FlowFieldItem = enable;
						activeDoc.Refresh ();
					}
				}
				else 
				{
					activeDoc.FlowFieldItem = false;
					activeDoc.Refresh();
				}
			}
		}

		/// <summary>
		/// Draws an arrow glyph at each grid point of the active document's calculation area, sized
		/// by the chosen plot type and rotated to the local vector angle. The glyph is either a
		/// constant colour or coloured through the LUT.
		/// </summary>
		public void calculateArrowPlot (bool enable)
		{
			FlowFieldForm activeDoc = (FlowFieldForm)this.dockManager.ActiveDocument;
			if (activeDoc != null)
			{
				if(enable && this.recalculateItem.Checked)
				{
					if ((activeDoc != null) && (data.DatasetLoaded == true))
					{
						int fid = activeDoc.AdditionalFileNumber;
						float scale = activeDoc.Zoom;
						Rectangle calcRect = activeDoc.CalculateArea;
						int carx = calcRect.X;
						int cary = calcRect.Y;
						int carwidth = calcRect.Width;
						int carheight = calcRect.Height;
						// The output image matches the document's current arrow-plot image; grid
						// steps and positions are measured against this size.
						Size picsize = activeDoc.ArrowPlotImage.Size;

						bool drawGrid = this.arrowPlotOptions.DrawGrid;
						int arrowPlotType = this.arrowPlotOptions.ChoosenArrowPlotType;
						Bitmap arrowPlotBitmap = this.arrowPlotOptions.ChosenArrow;
						Color arrowColor = this.arrowPlotOptions.ArrowColor;
						Brush arrowBrush = new SolidBrush (arrowColor);
						Pen arrowPen = new Pen (arrowColor);
						float arrowSize = this.arrowPlotOptions.ArrowSize;
						int gridStepWidth = this.arrowPlotOptions.StepWidth;
						int gridStepHeight = this.arrowPlotOptions.StepHeight;
						float widthfactor = 1;
						float heightfactor = 1;
	
						// For a non-square area widthfactor is width/height and heightfactor is
						// height/width; a square area gives 1 and 1. A 200 x 100 area gives a
						// widthfactor of 2 and a heightfactor of 0.5.
						if(carwidth < carheight)
						{
							widthfactor = (float)carwidth / (float)carheight;
							heightfactor = (float)carheight / (float)carwidth;
						}
						else
							if (carheight < carwidth) 
							{
								widthfactor = (float)carwidth / (float)carheight;
								heightfactor = (float)carheight / (float)carwidth;
							}
						else
						{
							widthfactor = 1;
							heightfactor = 1;
						}

						// The glyph width uses heightfactor and its height uses widthfactor. A 20
						// x 20 glyph with arrowSize 1 and zoom 1 on a 200 x 100 area becomes 10
						// wide and 40 high.
						int originalWidth = (int)System.Math.Round((float)arrowPlotBitmap.Width * arrowSize * heightfactor * scale);
						int originalHeight = (int)System.Math.Round((float)arrowPlotBitmap.Height * arrowSize * widthfactor * scale);
						// Integer halving: 10 gives 5, and 11 also gives 5. These values centre
						// the glyph on its grid point.
						int originalHalfWidth = originalWidth >> 1;
						int originalHalfHeight = originalHeight >> 1;

						Size arrowBitmapSize = new Size(originalWidth, originalHeight);
						// The reference glyph is scaled once to the base size; newArrowBitmap
						// holds the per-point copy.
						Bitmap originalArrowBitmap = new Bitmap (arrowPlotBitmap, arrowBitmapSize);
						Rectangle originalArrowSourceRect = new Rectangle (new Point (0, 0), arrowBitmapSize);
						Rectangle originalArrowDestinationRect = new Rectangle (new Point (0, 0), arrowBitmapSize);

						Size newArrowBitmapSize = arrowBitmapSize;
						// A first copy exists so the loops can always Dispose the previous
						// newArrowBitmap before replacing it.
						Bitmap newArrowBitmap = new Bitmap (arrowPlotBitmap, arrowBitmapSize);
						Rectangle newArrowSourceRect = originalArrowSourceRect;
						Rectangle newArrowDestinationRect = originalArrowDestinationRect;
						
						int newArrowWidth = originalWidth;
						int newArrowHeight = originalHeight;
						int newArrowHalfWidth = originalHalfWidth;
						int newArrowHalfHeight = originalHalfHeight;

						Bitmap arrowPlotImage = new Bitmap(picsize.Width, picsize.Height);

						Point arrowLocation = new Point(0, 0);
						Point newArrowLocation = new Point(0, 0);
						DataItem dataItem;
						
						Matrix ArrowScaleMatrix;
						Matrix ArrowRotateMatrix;

						Graphics arrowPlotImGraph = Graphics.FromImage (arrowPlotImage);

						// Both factors stay 1, so the scale transform set in the loops leaves
						// coordinates unchanged; it is replaced by the rotation before each draw.
						float xZoomFactor = 1;
						float yZoomFactor = 1;
						float arrowLengthFactor = 0;
						float arrowDegrees = 1;
						
						double radToDeg = 180 / System.Math.PI;
						double arrowAngle = double.NaN;
	
						// Constant colour wins over colour coding. If neither is set, the arrow
						// layer is left as it was.
						if (this.arrowPlotOptions.UseConstantArrowColor == true)
						{
							Vector3 bottomLeft = data.CalcToWorld(new Point(calcRect.X, calcRect.Y));
							Vector3 topRight = data.CalcToWorld(new Point(calcRect.Width + calcRect.X, calcRect.Height + calcRect.Y));
							// World distance between grid points. A world width of 10,
							// gridStepWidth 20 and a 200-pixel image give a step of 1, which is
							// one arrow every 20 pixels.
							float xstep = (topRight.x - bottomLeft.x) * gridStepWidth / picsize.Width ;
							float ystep = (topRight.y - bottomLeft.y) * gridStepHeight / picsize.Height ;
							Vector3 loc = bottomLeft;
							
							// Row loop: each row restarts x at the left edge and runs until loc
							// passes the top-right corner.
							do 
							{
								loc.x = bottomLeft.x;
								do
								{
									if (loc.AreAllComponentsBetween (bottomLeft, topRight))
										dataItem = data.GetDataItemFromWorldPos (loc);
									else
									{
										// In a do-while, continue jumps straight to the condition,
										// so loc.x must be advanced first or the loop would never
										// end.
										loc.x = loc.x + xstep;
										continue;
									}
						
									// Points without a vector get no arrow; they only advance x.
									if(!(dataItem.HasVector))
										loc.x = loc.x + xstep;
									else
									{
										ArrowScaleMatrix = new System.Drawing.Drawing2D.Matrix();
										ArrowScaleMatrix.Scale(xZoomFactor, yZoomFactor);
										arrowPlotImGraph.Transform = ArrowScaleMatrix;
										// The grid point's pixel position in the output image; the
										// glyph is centred and rotated around it.
										arrowLocation = data.WorldToCalc(loc, picsize.Width, picsize.Height, bottomLeft, topRight);
										
										// Type 0 gives a fixed size, type 1 the vector length of
										// the document's file, and types 2 and 3 the normalised
										// first and second scalar of that file. Any other type is
										// treated like 0.
										switch (arrowPlotType)
										{
											case 0:	arrowLengthFactor = 1;
													break;
											case 1:	arrowLengthFactor = dataItem.PositionVectorLength[activeDoc.AdditionalFileNumber];
													break;
											// Normalises against the file's range: a minimum of
											// 2, a range of 8 and a value of 6 give 0.5. A zero
											// range makes this float division yield infinity or
											// NaN rather than throw.
											case 2: arrowLengthFactor = (dataItem.ScalarField[data.NF * fid] - data.MinimumScalarValue[data.NF * fid]) / data.RangeScalarValue[data.NF * fid];
													break;
											case 3: arrowLengthFactor = (dataItem.ScalarField[data.NF * fid + 1] - data.MinimumScalarValue[data.NF * fid + 1]) / data.RangeScalarValue[data.NF * fid + 1];
													break;
											default: arrowLengthFactor = 1;
													break;
										}
											
										// A factor of exactly 1 reuses the base size. A positive
										// factor rescales the glyph. Zero, negative or NaN factors
										// skip the point.
										if (arrowLengthFactor == 1)
										{
											newArrowWidth = originalWidth;
											newArrowHeight = originalHeight;
											newArrowHalfWidth = originalHalfWidth;
											newArrowHalfHeight = originalHalfHeight;
											newArrowBitmapSize = arrowBitmapSize;
											newArrowBitmap.Dispose();
											newArrowBitmap = new Bitmap (arrowPlotBitmap, arrowBitmapSize);
											newArrowSourceRect = new Rectangle (new Point (0, 0), arrowBitmapSize);
											newArrowDestinationRect = new Rectangle (new Point (0, 0), arrowBitmapSize);
										}
										else
											if (arrowLengthFactor > 0)
											{
												newArrowWidth = (int)System.Math.Round((float)(arrowPlotBitmap.Width) * arrowSize * heightfactor * scale * arrowLengthFactor);
												newArrowHeight = (int)System.Math.Round((float)(arrowPlotBitmap.Height) * arrowSize * widthfactor * scale * arrowLengthFactor);
												newArrowHalfWidth = (int)System.Math.Round(newArrowWidth * 0.5f);
												newArrowHalfHeight = (int)System.Math.Round(newArrowHeight * 0.5f);

												// Rounding can shrink a small factor to a zero size;
												// such points are skipped, because a bitmap with a
												// zero dimension cannot be created.
												if ((newArrowWidth > 0) && (newArrowHeight > 0))
												{
													newArrowBitmapSize = new Size(newArrowWidth, newArrowHeight);
													newArrowBitmap.Dispose();
													newArrowBitmap = new Bitmap (arrowPlotBitmap, newArrowBitmapSize);
													newArrowSourceRect = new Rectangle (new Point (0, 0), newArrowBitmapSize);
													newArrowDestinationRect = new Rectangle (new Point (0, 0), newArrowBitmapSize);
												}
												else
												{
													loc.x = loc.x + xstep;
													continue;
												}
											}
										else
										{
											loc.x = loc.x + xstep;
											continue;
										}
						
										// Top-left corner that puts the scaled glyph's centre on
										// arrowLocation. A 10 x 40 glyph at (100, 50) starts at
										// (95, 30).
										newArrowLocation = new Point(arrowLocation.X - newArrowHalfWidth, arrowLocation.Y - newArrowHalfHeight);

										// Without an angle nothing is drawn at this point; x still
										// advances below.
										if (dataItem.HasAngle == true)
										{
											arrowAngle = dataItem.PositionVectorAngle[activeDoc.AdditionalFileNumber];
											arrowDegrees = (float)(arrowAngle * radToDeg);
											
											//in the cases of pressure and vorticity we have to examine the solution to show the arrows in a correct manner!
											float tmpLength = dataItem.PositionVectorLength[activeDoc.AdditionalFileNumber];
											
											// For the scalar types the angle is turned by 180
											// degrees when the scalar factor and the stored vector
											// length have opposite signs.
											if((arrowPlotType == 2) || (arrowPlotType == 3))
												if ((arrowLengthFactor < 0) && (tmpLength > 0))
													arrowDegrees = 180 - arrowDegrees;
												else if ((arrowLengthFactor > 0) && (tmpLength < 0))
													arrowDegrees += 180;

											ArrowRotateMatrix = new System.Drawing.Drawing2D.Matrix();
											// Rotating about the grid point keeps the glyph's
											// centre fixed while the glyph turns to the vector's
											// direction.
											ArrowRotateMatrix.RotateAt (arrowDegrees, arrowLocation);
											arrowPlotImGraph.Transform = ArrowRotateMatrix;
											newArrowDestinationRect.Location = newArrowLocation;
											// the glyph in the chosen constant colour
											new UnsafeBitmap(newArrowBitmap).changeColorUnsafeFaster(arrowColor);
											arrowPlotImGraph.DrawImage (newArrowBitmap, newArrowDestinationRect, newArrowSourceRect, GraphicsUnit.Pixel);					
										}
									loc.x = loc.x + xstep;
									}
								} while (loc.x < topRight.x);

								loc.y = loc.y + ystep;
							} while (loc.y < topRight.y);

							// The Graphics is released before the document takes ownership of the
							// finished image.
							arrowPlotImGraph.Dispose();
							activeDoc.ArrowPlotImage = arrowPlotImage;
							activeDoc.ArrowPlotItem = enable;
							activeDoc.Refresh();
						}
						else if (arrowPlotOptions.UseColorCodingForArrowCheckBox)
						{
							Vector3 bottomLeft = data.CalcToWorld(new Point(calcRect.X, calcRect.Y));
							Vector3 topRight = data.CalcToWorld(new Point(calcRect.Width + calcRect.X, calcRect.Height + calcRect.Y));
							float xstep = (topRight.x - bottomLeft.x) * gridStepWidth / picsize.Width ;
							float ystep = (topRight.y - bottomLeft.y) * gridStepHeight / picsize.Height ;
							// The opacity slider's 0..1 value becomes a 0..255 alpha; 0.2 gives
							// 51. Color.FromArgb below throws for values outside 0..255.
							int alpha = (int)System.Math.Round(this.arrowPlotOptions.ArrowAlpha * 255);
							
							Vector3 loc = bottomLeft;
							
							do 
							{
								loc.x = bottomLeft.x;
								do
								{
									if (loc.AreAllComponentsBetween (bottomLeft, topRight))
										dataItem = data.GetDataItemFromWorldPos (loc);
									else
									{
										loc.x = loc.x + xstep;
										continue;
									}
						
									// Same grid walk and sizing as the constant-colour branch;
									// only the colouring of each glyph differs.
									if(!(dataItem.HasVector))
										loc.x = loc.x + xstep;
									else
									{
										ArrowScaleMatrix = new System.Drawing.Drawing2D.Matrix();
										ArrowScaleMatrix.Scale(xZoomFactor, yZoomFactor);
										arrowPlotImGraph.Transform = ArrowScaleMatrix;
										arrowLocation = data.WorldToCalc(loc, picsize.Width, picsize.Height, bottomLeft, topRight);
										
										switch (arrowPlotType)
										{
											case 0:	arrowLengthFactor = 1;
													break;
											case 1:	arrowLengthFactor = dataItem.PositionVectorLength[activeDoc.AdditionalFileNumber];
													break;
											// The same normalisation as the constant-colour
											// branch, using the first or second scalar of the
											// document's file.
											case 2: arrowLengthFactor = (dataItem.ScalarField[data.NF * fid] - data.MinimumScalarValue[data.NF * fid]) / data.RangeScalarValue[data.NF * fid];
													break;
											case 3: arrowLengthFactor = (dataItem.ScalarField[data.NF * fid + 1] - data.MinimumScalarValue[data.NF * fid + 1]) / data.RangeScalarValue[data.NF * fid + 1];
													break;
											default: arrowLengthFactor = 1;
													break;
										}
									

										if (arrowLengthFactor == 1)
										{
											newArrowWidth = originalWidth;
											newArrowHeight = originalHeight;
											newArrowHalfWidth = originalHalfWidth;
											newArrowHalfHeight = originalHalfHeight;
											newArrowBitmapSize = arrowBitmapSize;
											newArrowBitmap.Dispose();
											newArrowBitmap = new Bitmap (arrowPlotBitmap, arrowBitmapSize);
											newArrowSourceRect = new Rectangle (new Point (0, 0), arrowBitmapSize);
											newArrowDestinationRect = new Rectangle (new Point (0, 0), arrowBitmapSize);
										}
										else
											if (arrowLengthFactor > 0)
												{
													newArrowWidth = (int)System.Math.Round((float)arrowPlotBitmap.Width * arrowSize * heightfactor * scale * arrowLengthFactor);
													newArrowHeight = (int)System.Math.Round((float)arrowPlotBitmap.Height * arrowSize * widthfactor * scale * arrowLengthFactor);
													newArrowHalfWidth = (int)System.Math.Round(newArrowWidth * 0.5f);
													newArrowHalfHeight = (int)System.Math.Round(newArrowHeight * 0.5f);

													if ((newArrowWidth > 0) && (newArrowHeight > 0))
													{
														newArrowBitmapSize = new Size(newArrowWidth, newArrowHeight);
														newArrowBitmap.Dispose();
														newArrowBitmap = new Bitmap (arrowPlotBitmap, newArrowBitmapSize);
														newArrowSourceRect = new Rectangle (new Point (0, 0), newArrowBitmapSize);
														newArrowDestinationRect = new Rectangle (new Point (0, 0), newArrowBitmapSize);
													}
													else
													{
														loc.x = loc.x + xstep;
														continue;
													}
												}
											else
											{
												loc.x = loc.x + xstep;
												continue;
											}
						
										newArrowLocation = new Point(arrowLocation.X - newArrowHalfWidth, arrowLocation.Y - newArrowHalfHeight);

										if (dataItem.HasAngle == true)
										{
											arrowAngle = dataItem.PositionVectorAngle[activeDoc.AdditionalFileNumber];
											arrowDegrees = (float)(arrowAngle * radToDeg);

											//in the case of colorcoding we have to examine the solution to show the arrows in a correct manner!
											float tmpLength = dataItem.PositionVectorLength[activeDoc.AdditionalFileNumber];
											
											if((arrowPlotType == 2) || (arrowPlotType == 3))
												if ((arrowLengthFactor < 0) && (tmpLength > 0))
													arrowDegrees = 180 - arrowDegrees;
												else if ((arrowLengthFactor > 0) && (tmpLength < 0))
													arrowDegrees += 180;

											System.Drawing.Color arrowDrawColor;
											float coeff, min, val;
											float factor;
											// The colour uses the LUT coding type, which can
											// differ from the plot type used for size. Any other
											// coding type gives 0/0, so GetColor receives NaN.
											switch (this.arrowPlotOptions.ColorCodingType) {
												case "Velocity" :	min = data.MinimumVectorsLength[fid];
																		coeff = data.RangeVectorsLength[fid];
																		if (dataItem.HasLength && dataItem.HasVector) val = dataItem.PositionVectorLength[fid];
																		else val = -1;
																		break;
												case "Pressure" :	min = data.MinimumScalarValue[data.NF * fid];
																		coeff = data.RangeScalarValue[data.NF * fid];
																		val = dataItem.ScalarField[data.NF * fid];
																		break;
												case "Vorticity" :	min = data.MinimumScalarValue[data.NF * fid + 1];
														coeff = data.RangeScalarValue[data.NF * fid + 1];
														val = dataItem.ScalarField[data.NF * fid + 1];
														break;
												default: min = 0;
													coeff = 0;
													val = 0;
													break;
											}
											// Position of val in the file's range: min 2, range 8
											// and val 6 give 0.5. A velocity point without a
											// length uses -1.
											factor = (val - min) / coeff;
											arrowDrawColor = transferFunction.tpl.GetColor(factor);
											// Keeps the LUT colour but replaces its alpha with the
											// slider value.
											Color drawColor = System.Drawing.Color.FromArgb(alpha, arrowDrawColor);
											UnsafeBitmap unsafeBitmap = new UnsafeBitmap(newArrowBitmap);
											unsafeBitmap.changeColorUnsafeFaster(drawColor);
											Bitmap dBitmap = unsafeBitmap.Bitmap;

											ArrowRotateMatrix = new System.Drawing.Drawing2D.Matrix();
											ArrowRotateMatrix.RotateAt (arrowDegrees, arrowLocation);
											arrowPlotImGraph.Transform = ArrowRotateMatrix;
											newArrowDestinationRect.Location = newArrowLocation;
											arrowPlotImGraph.DrawImage (dBitmap, newArrowDestinationRect, newArrowSourceRect, GraphicsUnit.Pixel);
										}

									loc.x = loc.x + xstep;
									}
								} while (loc.x < topRight.x);

								loc.y = loc.y + ystep;
							} while (loc.y < topRight.y);
							
							// Same ending as the constant-colour branch: the image replaces the
							// document's arrow layer and the layer is enabled.
							arrowPlotImGraph.Dispose();
							activeDoc.ArrowPlotImage = arrowPlotImage;
							activeDoc.ArrowPlotItem = enable;
							activeDoc.Refresh();
						}
					}
				}
				else 
				{
					// With the flag off or recalculation unchecked, the arrow layer is only
					// hidden, not recomputed.
					activeDoc.ArrowPlotItem = false;
					activeDoc.Refresh();
				}
			}
		}

		public int getActiveDocumentFileNumber()
		{
			// Needs an active FlowFieldForm; with no active document the member access throws.
			return ((FlowFieldForm)this.dockManager.ActiveDocument).AdditionalFileNumber;
		}

		public int getAdditionalFileID (string filename)
		{
			// Callers in this file treat a negative result as an unknown file name.
			return data.getFileID(filename);
		}


		#endregion

		#region IDataOptionsHost Members

		/// <summary>
		/// Exposes the "New Document on Crop" check to the option windows.
		/// </summary>
		public bool CreateNewDocumentOnChange
		{
			get
			{
				return this.newDocumentItem.Checked;
			}
		}

		/// <summary>
		/// Exposes the "Recalculate on Crop" check; the calculate methods read the item directly as
		/// well.
		/// </summary>
		public bool RecalculateOnChange
		{
			get
			{
				return this.recalculateItem.Checked;
			}
		}
		
		/// <summary>
		/// Opens a crop document with copies of every passed bitmap and seed list, so the new
		/// document never shares them with the caller. Returns true in every case.
		/// </summary>
		public bool NewDocument(Rectangle calcArea, Size imgSize, Bitmap image, Bitmap bI, Bitmap ffI, Bitmap apI, string name, string filename, int nr, ArrayList spl)
		{
			unnamedNumber++;

			FlowFieldForm doc = new FlowFieldForm(calcArea, imgSize, new Bitmap(image), new Bitmap(bI), new Bitmap(ffI), new Bitmap(apI), this);
			doc.Text = name;
			doc.FileName = filename;
			doc.GeometryFile = this.data.GeometryFile;
			doc.AdditionalFileNumber = nr;
			doc.FromCrop = true;
			doc.SeedingPoints = new SeedPointList (new ArrayList (spl));
			
			doc.BackgroundItem = this.backgroundOptions.UseBackground;
			doc.FlowFieldItem = this.flowFieldOptions.UseStreamLines;
			doc.ArrowPlotItem = this.arrowPlotOptions.UseArrowPlot;

			// The document is shown and focused before calculateAll, because every calculate step
			// works on dockManager.ActiveDocument.
			doc.Show(this.dockManager);
			doc.Focus();
			doc.CloseButton = true;

			// The layers are recalculated only while "Recalculate on Crop" is checked; otherwise
			// the copied images are shown as they are.
			if (this.recalculateItem.Checked == true)
				this.calculateAll(this.backgroundOptions.UseBackground, this.flowFieldOptions.UseStreamLines, this.arrowPlotOptions.UseArrowPlot);
			
			// Events are wired after the first calculation, so that pass raises no status updates
			// through these handlers.
			SetupDocumentEvents(doc);

			return true;
		}

		/// <summary>
		/// These three only forward a flag to the matching option window; no recalculation happens
		/// here.
		/// </summary>
		public void NotifyBackOptions (bool enable)
		{
			this.backgroundOptions.UseBackground = enable;
		}

		public void NotifyFlowOptions (bool enable)
		{
			this.flowFieldOptions.UseStreamLines = enable;
		}

		public void NotifyArrowOptions (bool enable)
		{
			this.arrowPlotOptions.UseArrowPlot =	enable;
		}

		/// <summary>
		/// Redraws streamlines from the active document's seed points, either adding only the
		/// newest seed or redrawing all of them.
		/// </summary>
		public void NotifySeeding (bool append) // true: add at last position / false: totally recalculate
		{
			FlowFieldForm activeDoc = (FlowFieldForm)this.dockManager.ActiveDocument;
			if ((activeDoc != null) && (data.DatasetLoaded == true))
			{
				int fileid = activeDoc.AdditionalFileNumber;
				float scale = activeDoc.Zoom;
				Rectangle calcRect = activeDoc.CalculateArea;
				Color streamLineColor = this.flowFieldOptions.FlowFieldColor;
				int integrationType = this.flowFieldOptions.IntegrationType;
				int seedingType = this.flowFieldOptions.SeedingType;
				float alpha = flowFieldOptions.StreamLineAlpha;
				float streamLineDistance = flowFieldOptions.StreamLineDistance;
				float streamLineTestDistance = flowFieldOptions.StreamLineTestDistance;
				Pen streamLinePen = flowFieldOptions.StreamLinePen;
				float streamLineSize = flowFieldOptions.StreamLineSize;
				float stepSize = this.flowFieldOptions.StepSize;
				float timeSteps = this.flowFieldOptions.TimeSteps;
				int maximumIterations = this.flowFieldOptions.MaxIterations;
				bool adaptiveStepSize = flowFieldOptions.AdaptivStepSize;

				// Unlike calculateFlowField, the integrator gets the calculation area's size, not
				// the current flow-field image's size.
				this.integrator.InitIntegrator(fileid, calcRect, new Size(calcRect.Width, calcRect.Height), maximumIterations, timeSteps, stepSize, streamLineDistance, streamLineTestDistance, integrationType, seedingType, adaptiveStepSize);

				// Appending draws only the newest seed's streamline onto the existing image. A
				// full recalculation starts from an empty bitmap of CalculateArea's size and
				// redraws every seed.
				if (append == true)
				{
					Bitmap streamLineBitmap = activeDoc.FlowFieldImage;
					Graphics ffimgraph = Graphics.FromImage (streamLineBitmap);
	
					// Only the last seed is integrated; earlier lines stay on the existing bitmap.
					integrator.calculateSeedingStreamLine (activeDoc.SeedingPoints.GetLastSeedingPoint(), ffimgraph, streamLinePen);
					ffimgraph.Dispose();

					// The document gets a copy of the bitmap that was just drawn on.
					activeDoc.FlowFieldImage = new Bitmap (streamLineBitmap);
					activeDoc.FlowFieldItem = true;
					activeDoc.Refresh ();
				}
				else
				{
					// A full redraw starts from a new empty ARGB bitmap.
					Bitmap streamLineBitmap = new Bitmap(calcRect.Width, calcRect.Height, PixelFormat.Format32bppArgb);
					Graphics ffimgraph = Graphics.FromImage (streamLineBitmap);

					integrator.calculateFromSeedingList (activeDoc.SeedingPoints, ffimgraph, streamLinePen);
					ffimgraph.Dispose();

					activeDoc.FlowFieldImage = new Bitmap(streamLineBitmap);
					activeDoc.FlowFieldItem = true;
					activeDoc.Refresh ();
				}
			}	
		}

		/// <summary>
		/// opens a FlowFieldForm with the current data set and the current geometry file.
		/// </summary>
		/// <param name="nradd">number of additional file to show</param>
		private void OpenFlowFieldForm (int nradd)
		{
			// Opens an uncropped document for additional file nradd, with a background in the
			// chosen colour and empty layers for the rest.
			FlowFieldForm doc = null;

			try
			{
				// Image size is one less than the grid size in each axis: a 101 x 51 grid gives a
				// 100 x 50 image.
				int width = this.data.xDim - 1;
				int height = this.data.yDim - 1;

				Bitmap blank = new Bitmap(width, height);

				Bitmap background = makeBitmapFromColor (this.backgroundOptions.MyBackgroundColor, this.data.xDim - 1, this.data.yDim - 1);

				// The same blank bitmap is passed as the image, the flow-field layer and the arrow
				// layer. The calculation area covers the whole grid.
				doc = new FlowFieldForm(new Rectangle(0, 0, this.data.xDim - 1, this.data.yDim - 1), blank.Size, blank, background, blank, blank, this);
				doc.Text = this.data.DatasetName + " - " + this.data.FileArray[nradd];
				doc.FileName = (string)this.data.FileArray[nradd];
				doc.GeometryFile = this.data.GeometryFile;
				doc.AdditionalFileNumber = nradd;
				doc.BackgroundItem = this.backgroundOptions.UseBackground;
				doc.FlowFieldItem = this.flowFieldOptions.UseStreamLines;
				doc.ArrowPlotItem = this.arrowPlotOptions.UseArrowPlot;
				doc.FromCrop = false;
			}
			catch (ApplicationException ex)
			{
				MessageBox.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
			}

			if (doc != null)
			{
				doc.Show(this.dockManager);
				doc.Focus();
				SetupDocumentEvents(doc);
			}
		}
		
		/// <summary>
		/// Wires the document's zoom, size, pointer and selection events to the status-bar
		/// handlers.
		/// </summary>
		private void SetupDocumentEvents(FlowFieldForm doc)
		{
			doc.DocumentChanged += new System.EventHandler(this.document_DocumentChanged);
			doc.MouseImagePosition += new flowvis.FlowFieldForm.SelectionEventHandler(this.document_MouseImagePosition);
			doc.SelectionChanged += new flowvis.FlowFieldForm.SelectionEventHandler(this.document_SelectionChanged);
			doc.ZoomChanged += new System.EventHandler(this.document_ZoomChanged);
		}
		
		private void document_DocumentChanged(object sender, EventArgs e)
		{
			this.UpdateSizeStatus((FlowFieldForm)sender);
		}
		
		private void document_ZoomChanged(object sender, EventArgs e)
		{
			this.UpdateZoomStatus((FlowFieldForm)sender);
		}
		
		private void transferFunction_MouseLUTPosition(object sender, SelectionEventArgs e)
		{
			// A negative X marks the pointer leaving the LUT and clears both panels.
			if (e.Location.X >= 0)
			{
				this.selectionPanel.Text = "(" + e.Location.X + ", " + e.Location.Y + ")";
			}
			else
			{
				this.selectionPanel.Text = "";
				this.colorPanel.Text = "";
			}	
		}
		
		private void document_MouseImagePosition(object sender, SelectionEventArgs e)
		{
			FlowFieldForm activeDoc = (FlowFieldForm)sender;
			
			if (activeDoc != null)
			{
				if (e.Location.X >= 0)
				{
					this.selectionPanel.Text = "(" + e.Location.X + ", " + e.Location.Y + ")";
					
					Bitmap image = activeDoc.Image;
					// GetPixel needs the position to lie inside the document's Image, which it
					// receives as a pixel coordinate.
					Color color = image.GetPixel(e.Location.X, e.Location.Y);
					
					this.colorPanel.Text = "RGB: " + color.R + "; " + color.G + "; " + color.B;				
				}
				else
				{
					this.selectionPanel.Text = "";
					this.colorPanel.Text = "";
				}
			}
		}
		
		private void document_SelectionChanged(object sender, SelectionEventArgs e)
		{
			// Shows the selection's origin and size, for example "(10, 20) - 50 x 30".
			this.selectionPanel.Text = "(" + e.Location.X + ", " + e.Location.Y + ") - " + e.Size.Width + " x " + e.Size.Height;
		}


		#endregion
		
		#region Event handlers
		/// <summary>
		/// Loads a .gri dataset, replacing every open document, and opens documents for its
		/// additional files.
		/// </summary>
		private void openDatasetItem_Click(object sender, System.EventArgs e) 
		{
			this.openFileDialog1.Filter = "Flow Field Data File (*.gri)|*.gri";
			this.openFileDialog1.FileName = "";

			if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
			{
				// All current documents are closed before the read, because they refer to the old
				// dataset. The array snapshot allows closing while iterating.
				foreach (FlowFieldForm doc in dockManager.Contents.OfType<FlowFieldForm>().ToArray())
					doc.Close();

				// Read returns false for a file it cannot load; the status panel then asks for
				// another one.
				if (data.Read(openFileDialog1.FileName, progressBar))
				{
					statusBarPanel.Text = "opened file: " + data.GeometryFile;
					geometryPanel.Text = data.GeometryFile;
					flowfieldPanel.Text = "" + data.AdditionalFiles;
					sizePanel.Text = "(" + data.xDim + ", " + data.yDim + ", " + data.zDim + ")";

					if (data.DatasetLoaded)
					{
						// Opens every additional file or only the first, depending on the hidden
						// "On Open" radio pair; the first file is at index 0.
						if (this.showAllItem.Checked)
							for (int i = 0; i < data.AdditionalFiles; i++) 
								OpenFlowFieldForm(i);
						else
							OpenFlowFieldForm (0);
						
						// Option windows that list files or size their grid step are refreshed
						// after the new documents exist.
						this.dataOptions.RefreshDataListBox ();
						this.arrowPlotOptions.initStepSizer();
					}
				}
				else
					statusBarPanel.Text = "can't open file please try another one!";
			}
			// The filter is cleared so the shared dialog carries no state into the next use.
			this.openFileDialog1.Filter = "";
		}
		
		/// <summary>
		/// These two items act as a radio pair: checking one unchecks the other.
		/// </summary>
		private void showFirstItem_Click(object sender, System.EventArgs e) 
		{
			showFirstItem.Checked = true;
			showAllItem.Checked = false;
		}

		private void showAllItem_Click(object sender, System.EventArgs e) 
		{
			showFirstItem.Checked = false;
			showAllItem.Checked = true;
		}
		
		/// <summary>
		/// Passing false does nothing, so clicking an already checked item leaves its window open.
		/// The four left-side option items are checked one at a time.
		/// </summary>
		private void ShowDataOptions (bool show)
		{
			if (show)
			{
				this.dataOptionsItem.Checked = show;
				this.flowFieldOptionsItem.Checked = !show;
				this.arrowPlotOptionsItem.Checked = !show;
				this.backgroundOptionsItem.Checked = !show;
				dataOptions.Show (this.dockManager);
			}
		}

		private void ShowFlowFieldOptions (bool show)
		{	
			if (show)
			{
				flowFieldOptionsItem.Checked = show;
				this.dataOptionsItem.Checked = !show;
				this.arrowPlotOptionsItem.Checked = !show;
				this.backgroundOptionsItem.Checked = !show;
				flowFieldOptions.Show (dockManager);
			}
		}

		private void ShowArrowPlotOptions (bool show)
		{	
			if (show)
			{
				this.arrowPlotOptionsItem.Checked = show;
				this.flowFieldOptionsItem.Checked = !show;
				this.dataOptionsItem.Checked = !show;
				this.backgroundOptionsItem.Checked = !show;
				arrowPlotOptions.Show (dockManager);
			}
		}

		private void ShowBackgroundOptions (bool show)
		{	
			if (show)
			{
				this.backgroundOptionsItem.Checked = show;
				this.dataOptionsItem.Checked = !show;
				this.flowFieldOptionsItem.Checked = !show;
				this.arrowPlotOptionsItem.Checked = !show;
				backgroundOptions.Show (dockManager);
			}
		}

		/// <summary>
		/// The LUT window is separate from the four option items and does not uncheck them.
		/// </summary>
		private void ShowTransferFunction (bool show)
		{	
			if (show)
			{
				this.transferFunctionItem.Checked = show;
				transferFunction.Show (dockManager);
			}
		}
		
		private void miExit_Click(object sender, System.EventArgs e) 
		{
			Close();
		}	

		/// <summary>
		/// Acts only when the active document is a FlowFieldForm.
		/// </summary>
		private void centerViewItem_Click(object sender, System.EventArgs e) 
		{
			DockContent content = (DockContent)this.dockManager.ActiveDocument;
			
			if (content != null && content is FlowFieldForm) 
				((FlowFieldForm)content).Center();			
		}

		/// <summary>
		/// The click passes the negated check state, so only an unchecked item shows its window.
		/// </summary>
		private void dataOptionsItem_Click(object sender, System.EventArgs e) 
		{
			this.ShowDataOptions(!this.dataOptionsItem.Checked);
		}

		/// <summary>
		/// Docks the LUT window on the right and the four option windows on the left when the form
		/// first loads.
		/// </summary>
		private void MainForm_Load(object sender, System.EventArgs e) 
		{
			transferFunction.Show (dockManager, DockState.DockRight);
			backgroundOptions.Show (dockManager, DockState.DockLeft);
			flowFieldOptions.Show (dockManager, DockState.DockLeft);
			arrowPlotOptions.Show (dockManager, DockState.DockLeft);
			dataOptions.Show (dockManager, DockState.DockLeft);
			// A first Show passes each window through DockState.Hidden, which unchecks its item.
			dataOptionsItem.Checked = transferFunctionItem.Checked = true;
		}

		/// <summary>
		/// Closes every document before the form goes away; the close is not cancelled here.
		/// </summary>
		private void MainForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) 
		{
			foreach (FlowFieldForm doc in dockManager.DocumentsToArray())
				doc.Close();			
		}

		private void flowFieldOptionsItem_Click(object sender, System.EventArgs e) 
		{
			this.ShowFlowFieldOptions (!this.flowFieldOptionsItem.Checked);
		}

		private void arrowPlotMenuItem_Click(object sender, System.EventArgs e) 
		{
			this.ShowArrowPlotOptions (!this.arrowPlotOptionsItem.Checked);
		}

		private void transferFunctionItem_Click(object sender, System.EventArgs e) 
		{
			this.ShowTransferFunction (!this.transferFunctionItem.Checked);
		}

		/// <summary>
		/// Only the Hidden state unchecks the item; docking, floating or auto-hide leave it as it
		/// is.
		/// </summary>
		private void transferFunction_DockStateChanged(object sender, System.EventArgs e)
		{
			if (this.transferFunction.DockState == DockState.Hidden)
			{
				this.transferFunctionItem.Checked = false;
			}
		}

		private void flowFieldOptions_DockStateChanged(object sender, System.EventArgs e)
		{
			if (this.flowFieldOptions.DockState == DockState.Hidden)
			{
				this.flowFieldOptionsItem.Checked = false;
			}
		}

		private void dataOptions_DockStateChanged(object sender, System.EventArgs e)
		{
			if (this.dataOptions.DockState == DockState.Hidden)
			{
				this.dataOptionsItem.Checked = false;
			}
		}

		private void arrowPlotOptions_DockStateChanged(object sender, System.EventArgs e)
		{
			if (this.arrowPlotOptions.DockState == DockState.Hidden)
			{
				this.arrowPlotOptionsItem.Checked = false;
			}
		}

		private void backgroundOptionsItem_Click(object sender, System.EventArgs e)
		{
			this.ShowBackgroundOptions (!this.backgroundOptionsItem.Checked);
		}

		private void backgroundOptions_DockStateChanged(object sender, System.EventArgs e)
		{
			if (this.backgroundOptions.DockState == DockState.Hidden)
			{
				this.backgroundOptionsItem.Checked = false;
			}
		}

		/// <summary>
		/// Saves the active document's rendered image under a .jpg name; there is no active
		/// document, nothing happens.
		/// </summary>
		private void saveImageItem_Click(object sender, System.EventArgs e)
		{
			FlowFieldForm activeDoc = (FlowFieldForm)this.dockManager.ActiveDocument;
			if (activeDoc != null)
			{
				this.saveFileDialog1.Filter = "Save Rendered Image (*.jpg)|*.jpg";
				this.saveFileDialog1.FileName = "";

				if (this.saveFileDialog1.ShowDialog() == DialogResult.OK)
					activeDoc.SaveRendered (this.saveFileDialog1.FileName);

				this.saveFileDialog1.Filter = "";
			}
		}

		private void recalculateItem_Click(object sender, System.EventArgs e)
		{
			if (!this.recalculateItem.Checked)
			{
				// checked first: calculateAll only recalculates while the item is checked
				this.recalculateItem.Checked = true;
				this.calculateAll (this.backgroundOptions.UseBackground, this.flowFieldOptions.UseStreamLines, this.arrowPlotOptions.UseArrowPlot);
			}
			else
				this.recalculateItem.Checked = false;
		}

		/// <summary>
		/// Flips the check each click; the form itself only reports it through
		/// CreateNewDocumentOnChange.
		/// </summary>
		private void newDocumentItem_Click(object sender, System.EventArgs e)
		{
			if (!this.newDocumentItem.Checked)
				this.newDocumentItem.Checked = true;
			else
				this.newDocumentItem.Checked = false;
		}

		#endregion
		
	}
}
