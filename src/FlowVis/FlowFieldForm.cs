/*
 * Shows one document as up to three bitmap layers. composeImage draws the enabled layers onto
 * white to build image, then calls placePicture. placePicture sizes and positions the picture box,
 * and zoomImage enlarges the result pixel by pixel into zoomedImage, which Paint draws. Each layer
 * setter and Crop recomposes. Mouse positions are divided by zoom into image pixels, and
 * selections and seed points are held in those pixels. Crop converts them to calculation
 * coordinates through the ratio of calculateArea to imageSize. It then either hands the pieces to
 * the host as a new document or applies them here.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace flowvis
{
	/// <summary>
	/// The document of one additional file: the background, streamline and arrow plot layers of
	/// CalculateArea (calculation coordinates, one image pixel each), drawn over each other at Zoom.
	/// Dragging selects an area that Crop hands to the host; in seeding mode a click adds a seed point.
	/// </summary>
	public class FlowFieldForm : WeifenLuo.WinFormsUI.Docking.DockContent
	{
		public delegate void SelectionEventHandler(object sender, SelectionEventArgs e);
		/// <summary>
		/// Raised on every mouse move with the image pixel under the cursor, or with (-1, -1) when
		/// the cursor is outside the image or leaves the picture.
		/// </summary>
		public event SelectionEventHandler MouseImagePosition;
		/// <summary>
		/// Raised with the selection in image pixels on every change, including clearing to an
		/// empty rectangle.
		/// </summary>
		public event SelectionEventHandler SelectionChanged;
		public event EventHandler DocumentChanged;
		public event EventHandler ZoomChanged;

		private System.Windows.Forms.Panel viewPanel;
		private System.Windows.Forms.PictureBox pictureBox;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem backgroundMenuItem;
		private System.Windows.Forms.MenuItem flowFieldMenuItem;
		private System.Windows.Forms.MenuItem arrowPlotMenuItem;
		private System.Windows.Forms.MenuItem zoomInMenuItem;
		private System.Windows.Forms.MenuItem zoomOutMenuItem;
		private System.Windows.Forms.MenuItem originalSizeMenuItem;
		private System.Windows.Forms.MenuItem cropMenuItem;
		private System.Windows.Forms.MenuItem removeSeedMenuItem;

		private IDocumentsHost host;
		/// <summary>
		/// calculateArea is in calculation coordinates and imageSize in image pixels. Crop scales
		/// between the two by their ratio.
		/// </summary>
		private Rectangle calculateArea;
		private Size imageSize;
		private Bitmap image;
		private Bitmap zoomedImage;
		private Bitmap flowFieldBackImage;
		private Bitmap flowFieldImage;
		private Bitmap arrowPlotImage;
		private bool backgroundItem;
		private bool flowFieldItem;
		private bool arrowPlotItem;
		private string fileName;
		private string geometryFile;
		private int additionalFileNumber;
		private bool fromCrop;
		private SeedPointList seedingPoints = new SeedPointList();
		/// <summary>
		/// Screen pixels per image pixel.
		/// </summary>
		private float zoom = 1;
		/// <summary>
		/// Set only by Center and never reset, so later zooms and resizes re-centre the picture.
		/// </summary>
		private bool centered = false;
		private bool seeding = false;
		private bool selecting = false;
		private Point selectionStart;
		/// <summary>
		/// Selection in image pixels; Empty means there is none.
		/// </summary>
		private Rectangle selection = Rectangle.Empty;

		public FlowFieldForm(Rectangle calcArea, Size imgSize, Bitmap image, Bitmap bI, Bitmap ffI, Bitmap apI, IDocumentsHost host)
		{
			this.host = host;
			this.calculateArea = calcArea;
			this.imageSize = imgSize;
			this.image = image;
			this.flowFieldBackImage = bI;
			this.flowFieldImage = ffI;
			this.arrowPlotImage = apI;
			// placePicture uses viewPanel and pictureBox, so it must follow InitializeComponent.
			// composeImage is not called here, so image stays the bitmap passed in until a layer
			// property is set.
			InitializeComponent();
			placePicture();
		}

		#region Properties
		public string FileName
		{
			get { return fileName; }
			set { fileName = value; }
		}

		public string GeometryFile
		{
			get { return geometryFile; }
			set { geometryFile = value; }
		}

		public int AdditionalFileNumber
		{
			get { return additionalFileNumber; }
			set { additionalFileNumber = value; }
		}

		public bool FromCrop
		{
			get { return fromCrop; }
			set { fromCrop = value; }
		}

		public SeedPointList SeedingPoints
		{
			get { return seedingPoints; }
			set { seedingPoints = value; }
		}

		public Rectangle CalculateArea
		{
			get { return calculateArea; }
		}

		public bool BackgroundItem
		{
			get { return backgroundItem; }
			// Each layer setter recomposes at once, so setting several layers composes once per
			// setter.
			set { backgroundItem = value; composeImage(); }
		}

		public bool FlowFieldItem
		{
			get { return flowFieldItem; }
			set { flowFieldItem = value; composeImage(); }
		}

		public bool ArrowPlotItem
		{
			get { return arrowPlotItem; }
			set { arrowPlotItem = value; composeImage(); }
		}

		public Bitmap FlowFieldBackImage
		{
			get { return flowFieldBackImage; }
			set { flowFieldBackImage = value; composeImage(); }
		}

		public Bitmap FlowFieldImage
		{
			get { return flowFieldImage; }
			set { flowFieldImage = value; composeImage(); }
		}

		public Bitmap ArrowPlotImage
		{
			get { return arrowPlotImage; }
			set { arrowPlotImage = value; composeImage(); }
		}

		/// <summary>
		/// The enabled layers drawn over each other (on white), ImageWidth x ImageHeight pixels.
		/// </summary>
		public Bitmap Image
		{
			get { return image; }
		}

		public int ImageWidth
		{
			get { return imageSize.Width; }
		}

		public int ImageHeight
		{
			get { return imageSize.Height; }
		}

		public float Zoom
		{
			get { return zoom; }
			set
			{
				// No limit is checked here. Only the context menu restrains Zoom In, by disabling
				// it at large sizes.
				zoom = value;
				placePicture();
				if (ZoomChanged != null)
					ZoomChanged(this, EventArgs.Empty);
			}
		}
		#endregion

		private void InitializeComponent()
		{
			this.viewPanel = new System.Windows.Forms.Panel();
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.backgroundMenuItem = new System.Windows.Forms.MenuItem();
			this.flowFieldMenuItem = new System.Windows.Forms.MenuItem();
			this.arrowPlotMenuItem = new System.Windows.Forms.MenuItem();
			this.zoomInMenuItem = new System.Windows.Forms.MenuItem();
			this.zoomOutMenuItem = new System.Windows.Forms.MenuItem();
			this.originalSizeMenuItem = new System.Windows.Forms.MenuItem();
			this.cropMenuItem = new System.Windows.Forms.MenuItem();
			this.removeSeedMenuItem = new System.Windows.Forms.MenuItem();
			this.viewPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.backgroundMenuItem,
																						this.flowFieldMenuItem,
																						this.arrowPlotMenuItem,
																						new System.Windows.Forms.MenuItem("-"),
																						this.zoomInMenuItem,
																						this.zoomOutMenuItem,
																						this.originalSizeMenuItem,
																						new System.Windows.Forms.MenuItem("-"),
																						this.cropMenuItem,
																						this.removeSeedMenuItem});
			this.contextMenu.Popup += new System.EventHandler(this.contextMenu_Popup);
			this.backgroundMenuItem.Text = "Background";
			this.backgroundMenuItem.Click += new System.EventHandler(this.backgroundMenuItem_Click);
			this.flowFieldMenuItem.Text = "Stream Lines";
			this.flowFieldMenuItem.Click += new System.EventHandler(this.flowFieldMenuItem_Click);
			this.arrowPlotMenuItem.Text = "Arrow Plot";
			this.arrowPlotMenuItem.Click += new System.EventHandler(this.arrowPlotMenuItem_Click);
			this.zoomInMenuItem.Text = "Zoom In";
			this.zoomInMenuItem.Click += new System.EventHandler(this.zoomInMenuItem_Click);
			this.zoomOutMenuItem.Text = "Zoom Out";
			this.zoomOutMenuItem.Click += new System.EventHandler(this.zoomOutMenuItem_Click);
			this.originalSizeMenuItem.Text = "Original Size";
			this.originalSizeMenuItem.Click += new System.EventHandler(this.originalSizeMenuItem_Click);
			this.cropMenuItem.Text = "Crop to Selection";
			this.cropMenuItem.Click += new System.EventHandler(this.cropMenuItem_Click);
			this.removeSeedMenuItem.Text = "Remove Last Seed Point";
			this.removeSeedMenuItem.Click += new System.EventHandler(this.removeSeedMenuItem_Click);
			// 
			// pictureBox
			// 
			this.pictureBox.ContextMenu = this.contextMenu;
			this.pictureBox.Location = new System.Drawing.Point(0, 0);
			this.pictureBox.Name = "pictureBox";
			this.pictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_Paint);
			this.pictureBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseDown);
			this.pictureBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseMove);
			this.pictureBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_MouseUp);
			this.pictureBox.MouseLeave += new System.EventHandler(this.pictureBox_MouseLeave);
			// 
			// viewPanel
			// 
			this.viewPanel.AutoScroll = true;
			this.viewPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
			this.viewPanel.ContextMenu = this.contextMenu;
			this.viewPanel.Controls.Add(this.pictureBox);
			this.viewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.viewPanel.Name = "viewPanel";
			this.viewPanel.Resize += new System.EventHandler(this.viewPanel_Resize);
			// 
			// FlowFieldForm
			// 
			this.ClientSize = new System.Drawing.Size(400, 300);
			this.Controls.Add(this.viewPanel);
			this.Name = "FlowFieldForm";
			this.viewPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Centres the picture in the window (and keeps it centred when zooming).
		/// </summary>
		public void Center()
		{
			centered = true;
			placePicture();
		}

		/// <summary>
		/// Seeding mode: a click on the picture adds a seed point instead of selecting.
		/// </summary>
		public void DoSeeding()
		{
			seeding = true;
			pictureBox.Cursor = Cursors.Cross;
			// Paint draws the seed crosses only in seeding mode, so the repaint makes them appear.
			pictureBox.Invalidate();
		}

		public void UndoSeeding()
		{
			seeding = false;
			pictureBox.Cursor = Cursors.Default;
			pictureBox.Invalidate();
		}

		/// <summary>
		/// Writes the layered picture as a JPEG.
		/// </summary>
		public void SaveRendered(string filename)
		{
			// Saves the composed image at its own size, not the zoomed copy.
			image.Save(filename, ImageFormat.Jpeg);
		}

		/// <summary>
		/// Crops to the selection: the selected part of the calculation area with the seed points in it,
		/// as a new document of the host or in this one, as the host's options say.
		/// </summary>
		public void Crop()
		{
			if (selection.IsEmpty)
				return;
			Rectangle sel = selection;
			// Integer division truncates. For example, calculateArea (10, 20, 100 x 50), imageSize
			// 200 x 100 and selection (40, 10, 20 x 30) give (30, 25, 10 x 15). Max keeps at least
			// one unit; for example, a selection 1 pixel wide gives 1 * 100 / 200 = 0, which
			// becomes 1.
			Rectangle area = new Rectangle(
				calculateArea.X + sel.X * calculateArea.Width / imageSize.Width,
				calculateArea.Y + sel.Y * calculateArea.Height / imageSize.Height,
				Math.Max(1, sel.Width * calculateArea.Width / imageSize.Width),
				Math.Max(1, sel.Height * calculateArea.Height / imageSize.Height));
			ArrayList seeds = new ArrayList();
			// Seeds inside the selection are moved to its origin; for example, with the selection
			// above, seed (45, 20) becomes (5, 10).
			foreach (Point p in seedingPoints.SeedPoints)
				if (sel.Contains(p))
					seeds.Add(new Point(p.X - sel.X, p.Y - sel.Y));
			// The selection is cleared, raising SelectionChanged, before either branch changes
			// documents.
			setSelection(Rectangle.Empty);

			if (host.CreateNewDocumentOnChange)
			{
				string name = Text + " [" + area.X + ", " + area.Y + "; " + area.Width + " x " + area.Height + "]";
				host.NewDocument(area, sel.Size, cut(image, sel), cut(flowFieldBackImage, sel), cut(flowFieldImage, sel), cut(arrowPlotImage, sel), name, fileName, additionalFileNumber, seeds);
			}
			else
			{
				// image itself is not cut here. composeImage rebuilds it from the cut layers at
				// the new imageSize.
				calculateArea = area;
				imageSize = sel.Size;
				flowFieldBackImage = cut(flowFieldBackImage, sel);
				flowFieldImage = cut(flowFieldImage, sel);
				arrowPlotImage = cut(arrowPlotImage, sel);
				seedingPoints = new SeedPointList(seeds);
				fromCrop = true;
				composeImage();
				if (DocumentChanged != null)
					DocumentChanged(this, EventArgs.Empty);
				// The recalculation is asked for the layers currently switched on.
				if (host.RecalculateOnChange)
					host.calculateAll(backgroundItem, flowFieldItem, arrowPlotItem);
			}
		}

		private static Bitmap cut(Bitmap b, Rectangle r)
		{
			// SourceCopy copies alpha unchanged instead of blending onto the empty bitmap.
			// Nearest-neighbour sampling with a half-pixel offset copies pixel for pixel.
			Bitmap part = new Bitmap(r.Width, r.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(part))
			{
				g.CompositingMode = CompositingMode.SourceCopy;
				g.InterpolationMode = InterpolationMode.NearestNeighbor;
				g.PixelOffsetMode = PixelOffsetMode.Half;
				g.DrawImage(b, new Rectangle(0, 0, r.Width, r.Height), r, GraphicsUnit.Pixel);
			}
			return part;
		}

		private void composeImage()
		{
			// Layers go onto a white base in a fixed order: background, then stream lines, then
			// arrows. A switched-off or null layer is skipped.
			Bitmap layered = new Bitmap(imageSize.Width, imageSize.Height, PixelFormat.Format32bppArgb);
			using (Graphics g = Graphics.FromImage(layered))
			{
				g.Clear(Color.White);
				if (backgroundItem)
					drawLayer(g, flowFieldBackImage);
				if (flowFieldItem)
					drawLayer(g, flowFieldImage);
				if (arrowPlotItem)
					drawLayer(g, arrowPlotImage);
			}
			image = layered;
			// placePicture needs the controls, so it is skipped while pictureBox does not exist
			// yet.
			if (pictureBox != null)
				placePicture();
		}

		// libgdiplus smooths every scaled DrawImage, so the zoomed picture is made pixel by pixel.
		private unsafe Bitmap zoomImage()
		{
			// Nearest-neighbour sampling: destination pixel x reads source pixel x / zoom
			// truncated. At zoom 2, pixels 0 and 1 read pixel 0; at zoom 0.5, pixel 1 reads pixel
			// 2. Min keeps the last row and column inside the source where rounding of w and h
			// reaches past it.
			int w = Math.Max(1, (int)Math.Round(image.Width * zoom)), h = Math.Max(1, (int)Math.Round(image.Height * zoom));
			Bitmap z = new Bitmap(w, h, PixelFormat.Format32bppArgb);
			BitmapData src = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData dst = z.LockBits(new Rectangle(0, 0, w, h), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < h; y++)
			{
				// Rows are addressed through Stride because a row can be longer than its pixels;
				// each 32-bit pixel is read as one uint.
				uint* s = (uint*)((byte*)src.Scan0 + Math.Min((int)(y / zoom), image.Height - 1) * src.Stride);
				uint* d = (uint*)((byte*)dst.Scan0 + y * dst.Stride);
				for (int x = 0; x < w; x++)
					d[x] = s[Math.Min((int)(x / zoom), image.Width - 1)];
			}
			z.UnlockBits(dst);
			image.UnlockBits(src);
			return z;
		}

		private static void drawLayer(Graphics g, Bitmap layer)
		{
			if (layer != null)
				g.DrawImage(layer, new Rectangle(0, 0, layer.Width, layer.Height), new Rectangle(0, 0, layer.Width, layer.Height), GraphicsUnit.Pixel);
		}

		private void placePicture()
		{
			// Uses the same rounding as zoomImage so the box matches the zoomed picture. When
			// centred, a picture narrower than the view sits at half the free space; for example,
			// view 400 and picture 200 put it at x = 100. A wider picture sits at 0 and is
			// scrolled to its middle; for example, a picture 800 wide is scrolled to 200.
			Size size = new Size((int)Math.Round(imageSize.Width * zoom), (int)Math.Round(imageSize.Height * zoom));
			Size view = viewPanel.ClientSize;
			Point location = Point.Empty;
			if (centered)
				location = new Point(Math.Max((view.Width - size.Width) / 2, 0), Math.Max((view.Height - size.Height) / 2, 0));
			// AutoScrollPosition is negative when scrolled, so adding it places the box in the
			// scrolled content rather than in the visible corner.
			Point scroll = viewPanel.AutoScrollPosition;
			pictureBox.Bounds = new Rectangle(location.X + scroll.X, location.Y + scroll.Y, size.Width, size.Height);
			if (centered)
				viewPanel.AutoScrollPosition = new Point(Math.Max((size.Width - view.Width) / 2, 0), Math.Max((size.Height - view.Height) / 2, 0));
			zoomedImage = zoomImage();
			pictureBox.Invalidate();
		}

		private Point toImage(int x, int y)
		{
			// Floor, unlike a cast, keeps positions left of or above the picture negative; for
			// example, x = -1 at zoom 2 gives -1, not 0, so MouseMove reports them as outside.
			return new Point((int)Math.Floor(x / zoom), (int)Math.Floor(y / zoom));
		}

		private Rectangle toScreen(Rectangle r)
		{
			// DrawRectangle covers one pixel more than the width and height, so 1 is subtracted to
			// keep the outline on the selected pixels.
			return new Rectangle((int)Math.Round(r.X * zoom), (int)Math.Round(r.Y * zoom), (int)Math.Round(r.Width * zoom) - 1, (int)Math.Round(r.Height * zoom) - 1);
		}

		private void setSelection(Rectangle r)
		{
			selection = r;
			if (SelectionChanged != null)
				SelectionChanged(this, new SelectionEventArgs(r.Location, r.Size));
			pictureBox.Invalidate();
		}

		private void pictureBox_Paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			g.DrawImage(zoomedImage, new Rectangle(0, 0, zoomedImage.Width, zoomedImage.Height), new Rectangle(0, 0, zoomedImage.Width, zoomedImage.Height), GraphicsUnit.Pixel);
			if (seeding)
			{
				foreach (Point p in seedingPoints.SeedPoints)
				{
					// Crosses sit at the centre of the seed pixel; for example, seed (3, 4) at
					// zoom 2 gives (7, 9), with arms 4 pixels long.
					int x = (int)((p.X + 0.5f) * zoom), y = (int)((p.Y + 0.5f) * zoom);
					g.DrawLine(Pens.Red, x - 4, y, x + 4, y);
					g.DrawLine(Pens.Red, x, y - 4, x, y + 4);
				}
			}
			if (!selection.IsEmpty)
			{
				Pen pen = new Pen(Color.White);
				pen.DashStyle = DashStyle.Dash;
				// A white dashed line over a solid black one gives a black-and-white outline.
				g.DrawRectangle(Pens.Black, toScreen(selection));
				g.DrawRectangle(pen, toScreen(selection));
				pen.Dispose();
			}
		}

		private void pictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			// Only the left button selects or seeds; the right button opens the context menu.
			if (e.Button != MouseButtons.Left)
				return;
			Point p = toImage(e.X, e.Y);
			// Clamping means a press on the very edge still lands on an image pixel.
			p = new Point(Math.Max(0, Math.Min(p.X, imageSize.Width - 1)), Math.Max(0, Math.Min(p.Y, imageSize.Height - 1)));
			if (seeding)
			{
				seedingPoints.SeedPoints.Add(p);
				// Adding a point calls the host with true; removing one passes false.
				host.NotifySeeding(true);
				pictureBox.Invalidate();
			}
			else
			{
				selecting = true;
				selectionStart = p;
				// A new press clears the old selection, and a click without dragging leaves it
				// empty.
				setSelection(Rectangle.Empty);
			}
		}

		private void pictureBox_MouseMove(object sender, MouseEventArgs e)
		{
			Point p = toImage(e.X, e.Y);
			bool inside = p.X >= 0 && p.Y >= 0 && p.X < image.Width && p.Y < image.Height;
			if (MouseImagePosition != null)
				MouseImagePosition(this, new SelectionEventArgs(inside ? p : new Point(-1, -1)));
			if (selecting)
			{
				p = new Point(Math.Max(0, Math.Min(p.X, imageSize.Width - 1)), Math.Max(0, Math.Min(p.Y, imageSize.Height - 1)));
				// Both corner pixels are included, hence the + 1; for example, start (2, 3) and
				// current (5, 1) give left 2, top 1, right 6, bottom 4, a 4 x 3 selection.
				if (p == selectionStart)
					setSelection(Rectangle.Empty);
				else
					setSelection(Rectangle.FromLTRB(Math.Min(p.X, selectionStart.X), Math.Min(p.Y, selectionStart.Y), Math.Max(p.X, selectionStart.X) + 1, Math.Max(p.Y, selectionStart.Y) + 1));
			}
		}

		private void pictureBox_MouseUp(object sender, MouseEventArgs e)
		{
			selecting = false;
		}

		private void pictureBox_MouseLeave(object sender, EventArgs e)
		{
			if (MouseImagePosition != null)
				MouseImagePosition(this, new SelectionEventArgs(new Point(-1, -1)));
		}

		private void viewPanel_Resize(object sender, EventArgs e)
		{
			if (centered)
				placePicture();
		}

		private void contextMenu_Popup(object sender, EventArgs e)
		{
			backgroundMenuItem.Checked = backgroundItem;
			flowFieldMenuItem.Checked = flowFieldItem;
			arrowPlotMenuItem.Checked = arrowPlotItem;
			// the zoomed picture is held whole, so it stays below 8192 pixels a side
			zoomInMenuItem.Enabled = Math.Max(imageSize.Width, imageSize.Height) * zoom * 2 <= 8192;
			// Crop returns at once on an empty selection, and the menu item is greyed out to
			// match.
			cropMenuItem.Enabled = !selection.IsEmpty;
			removeSeedMenuItem.Enabled = seeding && seedingPoints.SeedPoints.Count > 0;
		}

		// The document's own layer switches: shown or hidden here at once, and handed to the
		// options windows, which recalculate the layer when it is switched on.
		private void backgroundMenuItem_Click(object sender, EventArgs e)
		{
			BackgroundItem = !backgroundItem;
			host.NotifyBackOptions(backgroundItem);
		}

		private void flowFieldMenuItem_Click(object sender, EventArgs e)
		{
			FlowFieldItem = !flowFieldItem;
			host.NotifyFlowOptions(flowFieldItem);
		}

		private void arrowPlotMenuItem_Click(object sender, EventArgs e)
		{
			ArrowPlotItem = !arrowPlotItem;
			host.NotifyArrowOptions(arrowPlotItem);
		}

		private void zoomInMenuItem_Click(object sender, EventArgs e)
		{
			// Zoom steps by powers of two from 1, so image pixels map to whole or half screen
			// pixels.
			Zoom = zoom * 2;
		}

		private void zoomOutMenuItem_Click(object sender, EventArgs e)
		{
			Zoom = zoom / 2;
		}

		private void originalSizeMenuItem_Click(object sender, EventArgs e)
		{
			Zoom = 1;
		}

		private void cropMenuItem_Click(object sender, EventArgs e)
		{
			Crop();
		}

		private void removeSeedMenuItem_Click(object sender, EventArgs e)
		{
			// Removes the most recently added seed. The menu item is enabled only in seeding mode
			// with at least one seed, so the list is not empty here.
			seedingPoints.SeedPoints.RemoveAt(seedingPoints.SeedPoints.Count - 1);
			host.NotifySeeding(false);
			pictureBox.Invalidate();
		}
	}
}
