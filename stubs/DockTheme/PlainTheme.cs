// Stand-in for the DockPanelSuite theme packages (not served; the package's own default theme is
// internal and shows nothing): a plain theme on the public API of DockPanelSuite 3.1.1. Panes get a
// tab strip and tool windows a caption with a title and a close box. The auto-hide strip stays 0x0,
// since Mono does not clip a control by its Region; as Mono has no focus hook, the strip tells the
// panel when another tab became active (ActiveDocument).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace DockTheme
{
	public class PlainTheme : ThemeBase
	{
		public PlainTheme()
		{
			// The other parts (splitters, windows, indicators, outline) are the package's own.
			using (DockPanel panel = new DockPanel())
			{
				DockPanelExtender d = panel.Theme.Extender;
				Extender.DockPaneSplitterControlFactory = d.DockPaneSplitterControlFactory;
				Extender.WindowSplitterControlFactory = d.WindowSplitterControlFactory;
				Extender.DockWindowFactory = d.DockWindowFactory;
				Extender.AutoHideWindowFactory = d.AutoHideWindowFactory;
				Extender.PaneIndicatorFactory = d.PaneIndicatorFactory;
				Extender.PanelIndicatorFactory = d.PanelIndicatorFactory;
				Extender.DockOutlineFactory = d.DockOutlineFactory;
				Extender.DockIndicatorFactory = d.DockIndicatorFactory;
			}
			Extender.DockPaneStripFactory = new Factory();
			Extender.DockPaneCaptionFactory = new Factory();
			Extender.AutoHideStripFactory = new Factory();
		}

		private class Factory : DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IAutoHideStripFactory
		{
			public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new PlainStrip(pane); }
			public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new PlainCaption(pane); }
			public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new PlainAutoHideStrip(panel); }
		}
	}

	internal class PlainStrip : DockPaneStripBase
	{
		private const int TabHeight = 20;

		public PlainStrip(DockPane pane) : base(pane)
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			Font = SystemFonts.MenuFont;
		}

		protected override int MeasureHeight()
		{
			// A tool window alone in its pane needs no tab.
			return Appearance == DockPane.AppearanceStyle.Document || Tabs.Count > 1 ? TabHeight : 0;
		}

		// Tabs as wide as their text, narrowed alike when they don't fit.
		private Rectangle TabRectangle(int index)
		{
			int x = 0, total = 0;
			for (int i = 0; i < Tabs.Count; i++)
			{
				if (i == index)
					x = total;
				total += TabWidth(Tabs[i]);
			}
			int room = Width - (Appearance == DockPane.AppearanceStyle.Document ? TabHeight : 0);
			float f = total > room && room > 0 ? (float)room / total : 1;
			return new Rectangle((int)(x * f), 0, (int)(TabWidth(Tabs[index]) * f), TabHeight);
		}

		private int TabWidth(Tab tab)
		{
			return TextRenderer.MeasureText(tab.Content.DockHandler.TabText ?? "", Font).Width + 12;
		}

		// The close box of the active document, at the right end of a document strip.
		private Rectangle CloseBox
		{
			get { return new Rectangle(Width - TabHeight, 2, TabHeight - 4, TabHeight - 4); }
		}

		private bool HasCloseBox
		{
			get
			{
				IDockContent c = DockPane.ActiveContent;
				return Appearance == DockPane.AppearanceStyle.Document && c != null && c.DockHandler.CloseButton && c.DockHandler.CloseButtonVisible;
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(SystemColors.Control);
			for (int i = 0; i < Tabs.Count; i++)
			{
				Rectangle r = TabRectangle(i);
				bool active = Tabs[i].Content == DockPane.ActiveContent;
				e.Graphics.FillRectangle(active ? SystemBrushes.Window : SystemBrushes.ControlLight, r);
				e.Graphics.DrawRectangle(SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
				TextRenderer.DrawText(e.Graphics, Tabs[i].Content.DockHandler.TabText, Font, r, SystemColors.ControlText, TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
			if (HasCloseBox)
				DrawCloseBox(e.Graphics, CloseBox);
		}

		internal static void DrawCloseBox(Graphics g, Rectangle r)
		{
			g.DrawLine(SystemPens.ControlText, r.Left + 4, r.Top + 4, r.Right - 4, r.Bottom - 4);
			g.DrawLine(SystemPens.ControlText, r.Left + 4, r.Bottom - 4, r.Right - 4, r.Top + 4);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left && HasCloseBox && CloseBox.Contains(e.Location))
				DockPane.CloseActiveContent();
		}

		protected override void OnRefreshChanges()
		{
			Invalidate();
			// Mono has no focus hook: the dock panel takes a newly active tab (ActiveDocument) only
			// when its focus tracking resumes.
			DockPane.DockPanel.SuspendLayout(false);
			DockPane.DockPanel.ResumeLayout(false, false);
		}

		protected override Rectangle GetTabBounds(Tab tab)
		{
			return TabRectangle(Tabs.IndexOf(tab));
		}

		protected override int HitTest(Point point)
		{
			for (int i = 0; i < Tabs.Count; i++)
				if (TabRectangle(i).Contains(point))
					return i;
			return -1;
		}

		protected override void EnsureTabVisible(IDockContent content)
		{
			Invalidate();
		}

		public override GraphicsPath GetOutline(int index)
		{
			GraphicsPath path = new GraphicsPath();
			path.AddRectangle(RectangleToScreen(index >= 0 && index < Tabs.Count ? TabRectangle(index) : ClientRectangle));
			path.AddRectangle(DockPane.RectangleToScreen(DockPane.ClientRectangle));
			return path;
		}
	}

	internal class PlainCaption : DockPaneCaptionBase
	{
		private const int CaptionHeight = 18;

		public PlainCaption(DockPane pane) : base(pane)
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.UserPaint, true);
			Font = SystemFonts.MenuFont;
		}

		private Rectangle CloseBox
		{
			get { return new Rectangle(Width - CaptionHeight, 1, CaptionHeight - 2, CaptionHeight - 2); }
		}

		protected override int MeasureHeight()
		{
			return CaptionHeight;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			e.Graphics.Clear(DockPane.IsActivated ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
			Rectangle text = new Rectangle(2, 0, Width - CaptionHeight - 2, CaptionHeight);
			TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, text, DockPane.IsActivated ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText, TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis);
			if (DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButtonVisible)
				PlainStrip.DrawCloseBox(e.Graphics, CloseBox);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			// A press on the close box must not start dragging the pane.
			if (!CloseBox.Contains(e.Location))
				base.OnMouseDown(e);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left && CloseBox.Contains(e.Location) && DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton)
				DockPane.CloseActiveContent();
		}

		protected override void OnRefreshChanges()
		{
			Invalidate();
		}
	}

	internal class PlainAutoHideStrip : AutoHideStripBase
	{
		public PlainAutoHideStrip(DockPanel panel) : base(panel)
		{
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			base.SetBoundsCore(x, y, 0, 0, specified);
		}

		protected override int MeasureHeight()
		{
			return 0;
		}

		protected override Rectangle GetTabBounds(Tab tab)
		{
			return Rectangle.Empty;
		}

		protected override IDockContent HitTest(Point point)
		{
			return null;
		}
	}
}
