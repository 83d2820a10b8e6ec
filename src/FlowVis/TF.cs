/*
 * TFEditor draws a native transfer function and edits its points with the mouse, and TFEdit is a
 * form that hosts one TFEditor. Mouse x and the pick radius are both scaled from pixels to a 0 to
 * 100 range, and GetTFPointIndex returns -1 when no point lies within that radius; the code uses a
 * point's index and its position on that range as the same number. Right click removes a point, a
 * left double click recolours a point or adds one, and a left press on an inner point starts a
 * drag that MouseMove carries on until MouseUp. After each change Refresh redraws the editor and
 * then the main panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FlowVis
{
    public partial class TFEditor : UserControl
    {
        /// <summary>
        /// Pick radius in pixels, scaled per call; with a width of 386 it becomes 5 * 100 / 386 =
        /// 1.29, truncated to 1.
        /// </summary>
        private static int RANGE = 5;

        /// <summary>
        /// Set from outside through SetTransferFunction; nothing in this class frees it, and every
        /// handler does nothing while it is null.
        /// </summary>
        unsafe private TransferFunction* m_TF = null;
        private ColorDialog colorDialog;
        private bool lButtonDown;

        /// <summary>
        /// Position of the point being dragged, kept in step with each move so the next MoveTFPoint
        /// names the point at its new place.
        /// </summary>
        private int mouseIndexPoint;
        /// <summary>
        /// Panel refreshed after every edit so the view drawn with this transfer function follows
        /// the change.
        /// </summary>
        private Panel m_panelMainTF = null;

        unsafe public TFEditor()
        {
            m_TF = null;

            lButtonDown = false;

            MouseMove += new MouseEventHandler(panelTF_MouseMove);
            MouseDoubleClick += new MouseEventHandler(panelTF_MouseDoubleClick);
            MouseClick += new MouseEventHandler(panelTF_MouseClick);
            MouseDown += new MouseEventHandler(panelTF_MouseDown);
            MouseUp += new MouseEventHandler(panelTF_MouseUp);

            colorDialog = new ColorDialog();

        }

        public void SetMainPanel(Panel mainPanel)
        {
            m_panelMainTF = mainPanel;
        }

        #region dispose
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion

        unsafe protected override void OnPaint(PaintEventArgs e)
        {
            
            //Draw TF
            if (m_TF != null) {
                Native.DrawTF(m_TF, e.Graphics, this.Width, this.Height);
            }
        }

        unsafe public void SetTransferFunction(TransferFunction* tf)
        {
            m_TF = tf;
        }

        unsafe private void panelTF_MouseClick(object sender, MouseEventArgs e)
        {
            
            if (m_TF != null && e.Button == MouseButtons.Right) {
                // Only a point within the pick radius of the cursor is removed; a right click on
                // empty space changes nothing.
                int index = Native.GetTFPointIndex(m_TF, GetRelativePos(e.X), GetRelativeRange(RANGE));

                if (index != -1) {
                    Native.RemoveTFPoint(m_TF, index);
                    Refresh();
                }
            }
        }

        /// <summary>
        /// A double click sets the colour of the point near the cursor, or puts a new point there.
        /// </summary>
        unsafe private void panelTF_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (m_TF != null && e.Button == MouseButtons.Left) {
                // The first press of a double click can start a drag in MouseDown, so the flag is
                // cleared before the colour dialog opens.
                lButtonDown = false;
                int index = Native.GetTFPointIndex(m_TF, GetRelativePos(e.X), GetRelativeRange(RANGE));
                if (index == -1) {
                    // With no point nearby the cursor position itself becomes the new point; at x
                    // = 193 on a width of 386 that is 50.
                    index = GetRelativePos(e.X);
                }
                if (colorDialog.ShowDialog() == DialogResult.OK) {
                    Native.SetTFPoint(m_TF, index, colorDialog.Color);
                    Refresh();
                }
            }
        }

        unsafe private void panelTF_MouseDown(object sender, MouseEventArgs e)
        {
            if (m_TF != null && e.Button == MouseButtons.Left) {
                int index = Native.GetTFPointIndex(m_TF, GetRelativePos(e.X), GetRelativeRange(RANGE));

                // Points 0 and 100 are the ends of the range and are never dragged; -1 means the
                // press hit no point.
                if (index != -1 && index != 0 && index != 100) {
                    lButtonDown = true;
                    mouseIndexPoint = index;
                }
            }
        }

        unsafe private void panelTF_MouseUp(object sender, MouseEventArgs e)
        {
            if (m_TF != null && e.Button == MouseButtons.Left) {
                lButtonDown = false;
            }
        }
        
        unsafe private void panelTF_MouseMove(object sender, MouseEventArgs e)
        {    
            if (m_TF != null && lButtonDown) {
                int x = e.X;
                // x is clamped to 0 to Width so the scaled position stays within 0 to 100, e.g. x
                // = -20 gives 0 and any x past the right edge gives 100.
                x = x < 0 ? 0 : x;
                x = x > this.Width ? this.Width : x;
                x = GetRelativePos(x);
                // The point moves only to a spot with no point within the pick radius and
                // different from where it is now, so a drag never lands on another point.
                if (Native.GetTFPointIndex(m_TF, x, GetRelativeRange(RANGE)) == -1 && x != mouseIndexPoint) {
                    Native.MoveTFPoint(m_TF, mouseIndexPoint, x);
                    mouseIndexPoint = x;
                    Refresh();
                }
            }                    
        }       

        // Get Relative Pos of Mouse Position
        int GetRelativePos(int x) {
            // Truncates toward zero, so with a width of 386 the pixels 0 to 3 all map to 0 and 386
            // maps to 100.
            return (int)(x * 100.0 / Width);
        }

        // Get Relative Range of Mouse Range
        int GetRelativeRange(int range) {
            return (int)(range * 100.0 / Width);
        }

        /// <summary>
        /// Refreshes the TF Panel
        /// </summary>
        unsafe public override void Refresh() {   
            
            if (m_TF != null) {
                // Draws straight away through a temporary Graphics that the using block disposes,
                // without calling the base Refresh.
                using (Graphics g = this.CreateGraphics()) {
                    Native.DrawTF(m_TF, g, this.Width, this.Height);
                }
            }                

            if (m_panelMainTF != null) {
                m_panelMainTF.Refresh();
            }
        }
    }

    /// <summary>
    /// Define a TransferFunction Form to create and manipulate the transfer functions
    /// uses TFEditor for editing
    /// </summary>
    public class TFEdit : Form
    {
        private System.ComponentModel.Container components;

        private Panel m_panelMainTF = null;

        unsafe private TransferFunction* m_TF = null;

        TFEditor panelTF;

        /// <summary>
        /// The main panel is passed to the editor here, before any transfer function is set.
        /// </summary>
        unsafe public TFEdit(Panel mainPanel)
        {
            InitializeComponent();
            m_TF = null;    
            m_panelMainTF = mainPanel;

            panelTF.SetMainPanel(mainPanel);
        }

        /// <summary>
        /// Hands the function to the editor and redraws at once so the new curve shows without
        /// waiting for a paint.
        /// </summary>
        unsafe public void SetTransferFunction(TransferFunction* tf)
        {
            m_TF = tf;
            panelTF.SetTransferFunction(tf);
            panelTF.Refresh();
        }

        #region Dispose
        protected override void Dispose(bool disposing)
        {
            if (disposing) {
                try {
                    if (components != null) components.Dispose();
                } finally {
                    base.Dispose(true);
                }
            } else {
                base.Dispose(false);
            }
        }
        #endregion Dispose

        private void InitializeComponent()
        {
            panelTF = new TFEditor();
            SuspendLayout();
            panelTF.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            panelTF.Location = new Point(12, 12);
            panelTF.Name = "panelTF";
            panelTF.Size = new Size(386, 93);
            panelTF.TabIndex = 0;
            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(410, 117);
            Controls.Add(panelTF);
            Name = "TFEdit";
            Text = "Edit Transferfunction";
            SizeChanged += TFEdit_SizeChanged;
            FormClosing += TFEdit_FormClosing;
            ResumeLayout(false);
        }

        /// <summary>
        /// Intercepts closing by the user and only hides the window,
        /// so that it can be shown again later.
        /// </summary>
        private void TFEdit_FormClosing(object sender, FormClosingEventArgs e) {
            // Any other reason, such as an application exit or Windows shutting down, lets the
            // close go ahead and the form be disposed.
            if (e.CloseReason != CloseReason.UserClosing) return;
            this.Hide();
            e.Cancel = true;
        }

        private void TFEdit_SizeChanged(object sender, EventArgs e) {
            // Redraws the editor as soon as the form's size changes.
            panelTF.Refresh();
        }

        /// <summary>
        /// Refreshes the TF Panel
        /// </summary>
        public void RefreshTFPanel() {
            panelTF.Refresh();
        }        
    }
}
