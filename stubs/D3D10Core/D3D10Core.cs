// Stand-in for the native Direct3D 10 core (C++) behind the C++/CLI front end D3D10Renderer:
// opaque types and the core calls the front end makes. Nothing is drawn; created objects are
// one byte of unmanaged memory so that the destroy calls have something to release.
using System;
using System.Runtime.InteropServices;
using D3D10Core;

namespace D3D10Core
{
    public struct ICoreBase { }
    public struct Core { }
    public struct CoreTexture1D { }
    public struct ID3D10ShaderResourceView { }
    public struct ChannelTextureManager { }
    public struct ChannelRenderer { }
    public struct GPUStreamlineRenderer { }
    public struct Streamline { }
    public struct ArrowPlotRenderer { }
}

namespace FlowVis
{
    public static unsafe partial class Native
    {
        public static Core* CreateCore(IntPtr hwnd, uint width, uint height)
        {
            return (Core*)Marshal.AllocHGlobal(1);
        }

        public static void CoreUpdate(Core* core, uint width, uint height) { }
        public static void CoreRender(Core* core) { }

        public static void StreamLineUpdate(GPUStreamlineRenderer* r) { }
        public static void ArrowPlotUpdate(ArrowPlotRenderer* r) { }
        public static void EslStreamlineUpdate(Streamline* r) { }
        public static void TextureUploadVelocityField(ChannelTextureManager* texMan) { }
        public static void ScalarInitialize(ChannelRenderer* r) { }
        public static void TextureInitializeTransferFunction(ChannelTextureManager* texMan, TransferFunction* tf, uint channel) { }

        public static void DestroyTextureManager(ChannelTextureManager* p, uint flags) { Free(p, flags); }
        public static void DestroyStreamlineRenderer(GPUStreamlineRenderer* p, uint flags) { Free(p, flags); }
        public static void DestroyArrowPlotRenderer(ArrowPlotRenderer* p, uint flags) { Free(p, flags); }
        public static void DestroyChannelRenderer(ChannelRenderer* p, uint flags) { Free(p, flags); }
        public static void DestroyCore(ICoreBase* core) { Free(core, 1u); }

        static void Free(void* p, uint flags)
        {
            if (p != null && (flags & 1u) != 0) {
                Marshal.FreeHGlobal((IntPtr)p);
            }
        }
    }
}
