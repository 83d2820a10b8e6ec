/*
 * Edits a transfer function: a 190-pixel strip on the left holds a colour button and an opacity
 * slider, and a TFuncGUI panel fills the rest. Mouse events on that panel are handled here to
 * select, move, remove and recolour stops, or to mark a range that becomes two new stops. After
 * each change the gradient is rebuilt as a texture on the renderer's effect under
 * ShaderTextureTarget, and the renderer redraws. Renderer, Device and ShaderTextureTarget must be
 * set before Reset or any mouse or colour event. In constant colour mode the editor is disabled,
 * and the strip's colour goes straight to the renderer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Flowvis
{
    class TFunc : Panel
    {
        private string shaderTexture;
        /// <summary>
        /// Indices into the editor's sorted stop list for the stop under the cursor and the
        /// selected stop; -1 means none.
        /// </summary>
        private int hovGradient = -1, selGradient = -1;
        /// <summary>
        /// While the button is held, mouseOverGradient keeps its value from the press, so a drag
        /// that began on a stop keeps moving that stop.
        /// </summary>
        private bool mouseDown = false, mouseOverGradient = false;
        /// <summary>
        /// Exclusive pixel range a dragged stop may move in, filled by MouseOverGradientBorder;
        /// staying inside it keeps the stop between its neighbours.
        /// </summary>
        private int[] mouseBorderDraggingBounds = new int[2];
        private int mouseStartX = -1;
        /// <summary>
        /// Working colour, with alpha, used for new ranges and for the selected stop; the button
        /// shows it opaque and the slider holds its alpha.
        /// </summary>
        private Color gradientColor = Color.White;
        private Renderer renderer;
        private TFuncGUI tFuncGUI;
        private System.Windows.Forms.ColorDialog colorDialog;
        private Panel panelTransfColor;
        private Button buttonColor;
        private TrackBar trackBarOpacity;
        private Label label100;
        private Label label0;

        public TFunc()
        {
            tFuncGUI = new TFuncGUI();
            panelTransfColor = new System.Windows.Forms.Panel();
            buttonColor = new System.Windows.Forms.Button();
            trackBarOpacity = new System.Windows.Forms.TrackBar();
            label0 = new System.Windows.Forms.Label();
            label100 = new System.Windows.Forms.Label();
            this.colorDialog = new System.Windows.Forms.ColorDialog();

            tFuncGUI.SuspendLayout();
            this.panelTransfColor.SuspendLayout();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).BeginInit();

            // 
            // colorDialog
            // 
            this.colorDialog.Color = Color.White;
            // 
            // tFuncGUI
            // 
            this.tFuncGUI.BackColor = System.Drawing.Color.Black;
            // The editor starts right of the 190-pixel strip; OnPaint and UpdateSize give it the
            // remaining width.
            this.tFuncGUI.Location = new System.Drawing.Point(190, 0);
            this.tFuncGUI.MouseLeave += new System.EventHandler(this.transfer_MouseLeave);
            this.tFuncGUI.MouseMove += new System.Windows.Forms.MouseEventHandler(this.transfer_MouseMove);
            this.tFuncGUI.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.transfer_MouseDoubleClick);
            this.tFuncGUI.MouseDown += new System.Windows.Forms.MouseEventHandler(this.transfer_MouseDown);
            this.tFuncGUI.MouseUp += new System.Windows.Forms.MouseEventHandler(this.transfer_MouseUp);
            this.tFuncGUI.MouseEnter += new System.EventHandler(this.transfer_MouseEnter);

            // 
            // panelTransfColor
            // 
            this.panelTransfColor.BackColor = System.Drawing.SystemColors.Menu;
            this.panelTransfColor.Controls.Add(this.buttonColor);
            this.panelTransfColor.Controls.Add(this.trackBarOpacity);
            this.panelTransfColor.Controls.Add(this.label100);
            this.panelTransfColor.Controls.Add(this.label0);
            this.panelTransfColor.Location = new System.Drawing.Point(0, 0);
            this.panelTransfColor.Size = new System.Drawing.Size(190, 29);
            this.panelTransfColor.TabIndex = 29;
            // 
            // buttonColor
            // 
            this.buttonColor.BackColor = System.Drawing.SystemColors.Menu;
            this.buttonColor.FlatAppearance.BorderColor = System.Drawing.SystemColors.Menu;
            this.buttonColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.buttonColor.Location = new System.Drawing.Point(4, 3);
            this.buttonColor.Size = new System.Drawing.Size(55, 23);
            this.buttonColor.TabIndex = 28;
            this.buttonColor.UseVisualStyleBackColor = false;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // trackBarOpacity
            // 
            this.trackBarOpacity.AutoSize = false;
            this.trackBarOpacity.Location = new System.Drawing.Point(77, 6);
            // Range 0..255 matches the alpha byte; the slider starts fully opaque.
            this.trackBarOpacity.Maximum = 255;
            this.trackBarOpacity.Size = new System.Drawing.Size(80, 20);
            this.trackBarOpacity.TabIndex = 27;
            this.trackBarOpacity.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBarOpacity.Value = 255;
            this.trackBarOpacity.Scroll += new System.EventHandler(this.trackBarOpacity_Scroll);
            this.trackBarOpacity.BackColor = System.Drawing.SystemColors.Menu;
            // 
            // label0
            // 
            this.label0.AutoSize = true;
            this.label0.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label0.Location = new System.Drawing.Point(61, 8);
            this.label0.Size = new System.Drawing.Size(21, 13);
            this.label0.Text = "0%";
            //
            // label100
            //
            this.label100.AutoSize = true;
            this.label100.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label100.Location = new System.Drawing.Point(154, 8);
            this.label100.Size = new System.Drawing.Size(33, 13);
            this.label100.Text = "100%";

            //
            // TFunc
            //
            this.Controls.Add(this.panelTransfColor);
            this.Controls.Add(this.tFuncGUI);
            ((System.ComponentModel.ISupportInitialize)(this.trackBarOpacity)).EndInit();
            this.panelTransfColor.ResumeLayout(false);
            this.tFuncGUI.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Resizes and repaints the editor on every paint, which also refreshes the width it caches
        /// for hit tests and new stop positions.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            tFuncGUI.Width = this.Width - 190;
            tFuncGUI.Refresh();
            base.OnPaint(e);
        }


        /// <summary>
        /// Restores two stops, transparent white at the left end and opaque white at the right, and
        /// clears hover, selection and the press point. It regenerates the texture so the renderer
        /// uses the default at once; fileLoaded decides whether the editor draws the gradient at
        /// all.
        /// </summary>
        public void Reset(bool fileLoaded)
        {
            selGradient = -1;
            hovGradient = -1;
            mouseStartX = -1;

            tFuncGUI.Clear(Color.FromArgb(0, 255, 255, 255), Color.FromArgb(255, 255, 255, 255));
            tFuncGUI.IsFileLoaded = fileLoaded;
            tFuncGUI.GenerateTexture(renderer._effect, shaderTexture);
            buttonColor.BackColor = Color.FromArgb(255, gradientColor);

            hovGradient = selGradient = -1;
        }

        public void UpdateSize()
        {
            tFuncGUI.Width = this.Width - 190;
            tFuncGUI.Refresh();
        }

        /// <summary>
        /// Loads the hovered stop's colour into the working colour, the button and the slider. It
        /// is called right after a press has set selGradient to hovGradient, which must not be -1.
        /// </summary>
        private void UpdateBrushes()
        {
            gradientColor = tFuncGUI.GetColorOf(hovGradient);
            buttonColor.BackColor = Color.FromArgb(255, gradientColor);
            trackBarOpacity.Value = gradientColor.A;
        }

        public Microsoft.DirectX.Direct3D.Device Device
        {
            get { return this.tFuncGUI.Device; }
            set { tFuncGUI.Device = value; }
        }
        public Renderer Renderer
        {
            get { return renderer; }
            set { renderer = value; }
        }
        public string ShaderTextureTarget
        {
            get { return shaderTexture; }
            set { shaderTexture = value; }
        }
        /// <summary>
        /// Setting true disables the editor panel, so stops can't be edited and the strip drives
        /// the renderer's fixed colour instead.
        /// </summary>
        public bool ConstantColorMode
        {
            set { 
                tFuncGUI.ConstantColorMode = value;
                tFuncGUI.Enabled = !value;
            }
            get { return tFuncGUI.ConstantColorMode; }
        }
        /// <summary>
        /// Alpha comes from the slider, RGB from the button: slider 128 and a red button give
        /// half-transparent red.
        /// </summary>
        public Color Color
        {
            get { return Color.FromArgb(trackBarOpacity.Value, buttonColor.BackColor); }
        }
        /// <summary>
        /// The slider is left unchanged, so Color keeps the old alpha.
        /// </summary>
        public Color FixedColor
        {
            set { buttonColor.BackColor = gradientColor = value; }
        }

        /// <summary>
        /// The picked RGB keeps the current alpha. A double-click also calls this, with null
        /// arguments.
        /// </summary>
        private void buttonColor_Click(object sender, System.EventArgs e)
        {
            colorDialog.FullOpen = true;
            if (colorDialog.ShowDialog() == DialogResult.OK)
            {
                gradientColor = Color.FromArgb(gradientColor.A, colorDialog.Color);
                buttonColor.BackColor = Color.FromArgb(255, gradientColor);

                // With no stop selected, the new colour is only kept for later ranges.
                if (selGradient != -1)
                {
                    tFuncGUI.UpdateGradientBorder(selGradient, gradientColor);
                    tFuncGUI.Refresh();
                    tFuncGUI.GenerateTexture(renderer._effect, shaderTexture);
                    renderer.Render();
                }
                if (ConstantColorMode)
                {
                    // A target name containing arrow, in any case, sets the arrow colour; any
                    // other name sets the streamline colour.
                    if (shaderTexture.ToLower().Contains("arrow"))
                        renderer.ColArrowFix = Color;
                    else
                        renderer.ColStreamlineFix = Color;

                    renderer.Render();
                }
            }

            trackBarOpacity.Focus();
        }

        /// <summary>
        /// Keeps the RGB, takes alpha from the slider, and then pushes the colour on in the same
        /// way as the colour button.
        /// </summary>
        private void trackBarOpacity_Scroll(object sender, System.EventArgs e)
        {
            gradientColor = Color.FromArgb(trackBarOpacity.Value, gradientColor);
            buttonColor.BackColor = Color.FromArgb(255, gradientColor);

            if (selGradient != -1)
            {
                tFuncGUI.UpdateGradientBorder(selGradient, gradientColor);
                tFuncGUI.Refresh();
                tFuncGUI.GenerateTexture(renderer._effect, shaderTexture);
                renderer.Render();
            }
            if (ConstantColorMode)
            {
                if (shaderTexture.ToLower().Contains("arrow"))
                    renderer.ColArrowFix = Color;
                else
                    renderer.ColStreamlineFix = Color;

                renderer.Render();
            }
        }

        /// <summary>
        /// While the button is up, this re-tests which stop is under the cursor; while it is held,
        /// the hover index stays fixed, so the drag acts on the stop picked at the press. Every
        /// move ends by rebuilding the texture and rendering.
        /// </summary>
        private void transfer_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!this.mouseDown)
                this.hovGradient = tFuncGUI.MouseOverGradientBorder(e.X, mouseBorderDraggingBounds);
            tFuncGUI.HoveredGradientBorderIndex = hovGradient;

            if (hovGradient != -1)
            {
                // End stops get a hand cursor, since their drag bounds keep them in place; inner
                // stops get a resize cursor.
                if (hovGradient == 0 || hovGradient == tFuncGUI.GradientBorderCount - 1)
                    this.Cursor = Cursors.Hand;
                else
                    this.Cursor = Cursors.SizeWE;
                tFuncGUI.DisableMarkingBorders();
                mouseOverGradient = true;
            }
            else if (!this.mouseDown)
            {
                mouseOverGradient = false;
            }
            // Moves stay inside the neighbour bounds, so the stop's index in the sorted list does
            // not change during the drag.
            if (this.mouseDown && mouseOverGradient && e.X > mouseBorderDraggingBounds[0] && e.X < mouseBorderDraggingBounds[1] && e.Button == MouseButtons.Left)
                tFuncGUI.RepositionGradientBorder(hovGradient, e.X);
            // A left drag that began off any stop shows both range ends and a preview band in the
            // working colour.
            if (this.mouseDown && !mouseOverGradient && e.Button == MouseButtons.Left)
            {
                tFuncGUI.SetMarkingBorders(e.X, this.mouseStartX);
                tFuncGUI.SetMarkingArea(e.X, this.mouseStartX, gradientColor);
            }
            // When idle and off any stop, a single guide line follows the cursor.
            if (!this.mouseDown && !mouseOverGradient)
            {
                tFuncGUI.SetMarkingBorders(e.X, -1);
                this.Cursor = Cursors.Arrow;
            }

            tFuncGUI.Refresh();
            tFuncGUI.GenerateTexture(renderer._effect, shaderTexture);
            renderer.Render();
        }

        /// <summary>
        /// With no stop hovered, the selection becomes -1 and the picker changes only the working
        /// colour.
        /// </summary>
        private void transfer_MouseDoubleClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                selGradient = hovGradient;
                buttonColor_Click(null, null);
            }
        }

        /// <summary>
        /// A left press on a stop selects it and loads its colour into the strip; any other press
        /// clears the selection. A left press off any stop starts a range at that point.
        /// </summary>
        private void transfer_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            mouseDown = true;
            mouseStartX = e.X;

            if (mouseOverGradient && this.mouseStartX == e.X && e.Button == MouseButtons.Left)
            {
                tFuncGUI.SelectedGradientBorderIndex = selGradient = hovGradient;
                UpdateBrushes();
                tFuncGUI.Refresh();
            }
            else
            {
                tFuncGUI.SelectedGradientBorderIndex = selGradient = -1;
            }
            if (!mouseOverGradient && e.Button == MouseButtons.Left)
                tFuncGUI.SetMarkingBorders(e.X, -1);
        }

        private void transfer_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // A left drag off any stop with nonzero width adds a range; a right release on a stop
            // removes it, and RemoveGradientBorder keeps the end stops; a left release on a stop
            // commits its final position to the texture.
            if (!mouseOverGradient && this.mouseStartX != e.X && e.Button == MouseButtons.Left)		//create new thingy
            {
                tFuncGUI.CreateColorArea(this.mouseStartX, e.X);
                // The preview band is cleared even when CreateColorArea rejects the range.
                tFuncGUI.DisableColorArea();
                tFuncGUI.GenerateTexture(renderer._effect, shaderTexture);
                renderer.Render();
            }
            else if (mouseOverGradient && e.Button == MouseButtons.Right)
            {
                tFuncGUI.RemoveGradientBorder(hovGradient);
                tFuncGUI.GenerateTexture(renderer._effect, shaderTexture);
                renderer.Render();
            }
            else if (mouseOverGradient && e.Button == MouseButtons.Left)
            {
                tFuncGUI.GenerateTexture(renderer._effect, shaderTexture);
                renderer.Render();
            }

            tFuncGUI.Refresh();
            this.mouseDown = false;
            // Clearing both flags makes the next move re-test hover.
            this.mouseOverGradient = false;
        }

        /// <summary>
        /// Leaving the editor hides the guide lines and gives focus to the renderer.
        /// </summary>
        private void transfer_MouseLeave(object sender, System.EventArgs e)
        {
            this.Cursor = Cursors.Arrow;
            tFuncGUI.DisableMarkingBorders();
            tFuncGUI.Refresh();
            renderer.Focus();
        }

        private void transfer_MouseEnter(object sender, System.EventArgs e)
        {
            trackBarOpacity.Focus();
        }
    }
}
