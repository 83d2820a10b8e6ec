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
    /// Module as seen from namespace FlowVis: the GL imports and constants come from the global Module,
    /// the sizes of the small coordinate arrays are kept here.
    /// </summary>
    internal class Module : global::Module
    {
        public const int h = 2;
        public const int i = 2;
        public const int j = 2;
        public const int k = 4;
        public const int l = 4;
        public const int m = 4;
        public const int n = 4;
        public const int o = 4;
        public const int al = 3;
        public const int an = 2;
        public const int ao = 2;
    }
}
