/*
 * A WinForms control that holds pointers to native rendering objects and forwards painting,
 * resizing and data updates to them through Native calls. Each single Update method pushes new
 * data to one renderer, while UpdateVelocityTextures uploads the velocity field and then refreshes
 * the channel, streamline and arrow-plot renderers in turn. OnPaint, Refresh and OnResize all end
 * in a core render, and OnResize first hands the core the new size. DestroyContent releases the
 * native objects and nulls their pointers, and Dispose calls it only when disposing explicitly.
 */
using System;
using System.Windows.Forms;
using D3D10Core;

namespace FlowVis
{
    public partial class D3D10Renderer : UserControl
    {
        #region Private data
        /// <summary>
        /// Native core object: every render and resize call passes it, and DestroyContent releases
        /// it after the renderers and the texture manager.
        /// </summary>
        unsafe protected Core* core = null;

        unsafe protected CoreTexture1D* transferTex = null;
        unsafe protected ID3D10ShaderResourceView* transferView = null;

        unsafe protected ArrowPlotRenderer* arrowPlot = null;
        unsafe protected ChannelTextureManager* texMan = null;
        unsafe protected ChannelRenderer* channelRenderer = null;
        unsafe protected GPUStreamlineRenderer* streamlineRenderer = null;
        unsafe protected Streamline* eslStreamlineRenderer = null;

		private bool mouseDown = false;
		private int mouseOldX = 0;
		private int mouseOldY = 0;
        #endregion

        #region Public API
        unsafe public void Render()
        {
            Native.CoreRender(core);
        }

        unsafe public void UpdateStremlineRenderer()
        {
            Native.StreamLineUpdate(streamlineRenderer);
        }

        unsafe public void UpdateArrowPlotRenderer()
        {
            Native.ArrowPlotUpdate(arrowPlot);
        }

        unsafe public void UpdateEslStreamlineRenderer()
        {
            Native.EslStreamlineUpdate(eslStreamlineRenderer);
        }

        unsafe public void UpdateVelocityTextures()
        {
            // The field is uploaded first, so the channel reinitialization and the streamline and
            // arrow-plot updates that follow all run after the new data is on the texture manager.
            Native.TextureUploadVelocityField(texMan);
            Native.ScalarInitialize(channelRenderer);
            Native.StreamLineUpdate(streamlineRenderer);
            Native.ArrowPlotUpdate(arrowPlot);
        }
        unsafe public void UpdateTransferfunctionTexture(TransferFunction *tf, uint channel)
        {
            Native.TextureInitializeTransferFunction(texMan, tf, channel);
        }

        unsafe void DestroyContent()
        {
            // Each pointer is tested and then set to null, so a second DestroyContent call skips
            // every object it already released.
            if (texMan != null) {
                Native.DestroyTextureManager(texMan, 1u);
                texMan = null;
            }            
            if (streamlineRenderer != null) {
                Native.DestroyStreamlineRenderer(streamlineRenderer, 1u);
                streamlineRenderer = null;
            }
            if (arrowPlot != null) {
                Native.DestroyArrowPlotRenderer(arrowPlot, 1u);
                arrowPlot = null;
            }
            if (channelRenderer != null) {
                Native.DestroyChannelRenderer(channelRenderer, 1u);
                channelRenderer = null;
            }
            if (core != null) {
                // DestroyCore takes the core through its ICoreBase pointer type and, unlike the
                // other Destroy calls here, gets no second argument.
                Native.DestroyCore((ICoreBase*)core);
                core = null;
            }                
        }

        #endregion

        #region Overrides
        protected override void OnPaint(PaintEventArgs e)
        {
			Render();
        }

        unsafe protected override void OnResize(EventArgs e)
        {
            // Both sides are raised to at least 8 before CoreUpdate; for example, a control sized
            // 0 by 300 sends 8 by 300.
            uint w = (uint)this.Width;
            if (w < 8) {
                w = 8;
            }            
            uint h = (uint)this.Height;
            if (h < 8) {
                h = 8;
            }
            Native.CoreUpdate(core, w, h);
			Render();
        }

		public override void Refresh()
		{
			Render();
		}

		/// <summary>
		/// Records that a button is held and where it went down; the MouseUp handler clears the
		/// flag again.
		/// </summary>
		private void D3D10Renderer_MouseDown(object sender, MouseEventArgs e)
		{
			mouseDown = true;
			mouseOldX = e.X;
			mouseOldY = e.Y;
		}

		private void D3D10Renderer_MouseUp(object sender, MouseEventArgs e)
		{
			mouseDown = false;
		}
        #endregion

        #region dispose
        protected override void Dispose(bool disposing)
        {
            // Native content is released only on an explicit dispose; the finally makes the base
            // dispose run even if a Destroy call throws.
            if (disposing) {
                try {
                    DestroyContent();
                } finally {
                    base.Dispose(true);
                }
            } else {
                base.Dispose(false);
            }
        }
        #endregion
    }

}
