namespace FlowVis
{
    partial class D3D10Renderer
    {
        unsafe public D3D10Renderer()
        {
            InitializeComponent();
            core = Native.CreateCore(this.Handle, (uint)this.Width, (uint)this.Height);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "D3D10Renderer";
            this.Size = new System.Drawing.Size(400, 300);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.D3D10Renderer_MouseDown);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.D3D10Renderer_MouseUp);
            this.ResumeLayout(false);
        }
    }
}
