using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[assembly: InternalsVisibleTo("FlowVis.Tests")]

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 1)]
internal struct HINSTANCE__
{
}

partial class Module
{
    [STAThread]
    public static unsafe int Main()
    {
        return WinMain(null, null, null, 1);
    }
}

namespace FlowVis
{
    /// <summary>
    /// Module as seen from namespace FlowVis: the GL imports and constants come from the global Module
    /// (DIMENSION sizes the x, y arrays), the sizes of the other small coordinate arrays are kept here.
    /// </summary>
    internal class Module : global::Module
    {
        // the corners a bilinear interpolation blends
        public const int CORNERS = 4;
        // x, y and z of a seed point
        public const int POINT_COORDS = 3;
    }
}
