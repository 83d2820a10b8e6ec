// Stands in for Managed DirectX 1.1 Direct3D (Microsoft.DirectX.Direct3D.dll), with only the members Flowvis.Gui's
// files call. Device, effect and drawing calls do nothing; the device reports shader model 3.0; vertex buffers and
// textures keep what is written into them and the effect keeps the values set on it, so they can be read back.
// No shader file is read: the effect stands for the renderer's shaders.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace Microsoft.DirectX.Direct3D
{
	public enum DeviceType { Hardware = 1 }
	[Flags] public enum CreateFlags { HardwareVertexProcessing = 0x40, PureDevice = 0x10 }
	public enum SwapEffect { Discard = 1 }
	public enum DepthFormat { D16 = 80 }
	public enum ShaderFlags { None = 0 }
	[Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
	public enum PrimitiveType { LineStrip = 3, TriangleList = 4, TriangleStrip = 5 }
	[Flags] public enum VertexFormats { Position = 2, Diffuse = 0x40, Texture1 = 0x100 }
	public enum Usage { None = 0, WriteOnly = 8, Dynamic = 0x200 }
	public enum Pool { Default = 0, Managed = 1 }
	public enum Format { A16B16G16R16 = 36, A32B32G32R32F = 116 }
	public enum LockFlags { None = 0 }
	public enum Cull { None = 1 }
	public enum Blend { SourceAlpha = 5, InvSourceAlpha = 6 }
	public enum FillMode { WireFrame = 2 }
	public enum TextureFilter { Linear = 2 }
	public enum LightType { Directional = 3 }

	public class Caps
	{
		public Version VertexShaderVersion = new Version(3, 0);
		public Version PixelShaderVersion = new Version(3, 0);
	}

	public static class Manager
	{
		public static Caps GetDeviceCaps(int adapter, DeviceType type) { return new Caps(); }
	}

	public class PresentParameters
	{
		public bool Windowed;
		public SwapEffect SwapEffect;
		public bool EnableAutoDepthStencil;
		public DepthFormat AutoDepthStencilFormat;
	}

	public class RenderStates
	{
		public Cull CullMode;
		public Blend SourceBlend, DestinationBlend;
		public bool AlphaBlendEnable, ZBufferEnable, Lighting;
		public FillMode FillMode;
	}

	public class Sampler
	{
		public TextureFilter MinFilter, MagFilter;
	}

	public class Light
	{
		public LightType Type;
		public Color Diffuse;
		public Vector3 Direction;
		public bool Enabled;
	}

	public struct Material
	{
		public Color Ambient, Diffuse;
		public float SpecularSharpness;
	}

	public class Transforms
	{
		public Matrix View, Projection, World;
	}

	public class Device
	{
		public RenderStates RenderState = new RenderStates();
		/// <summary>
		/// Only index 0 exists here, so any other sampler or light index throws; Managed DirectX
		/// offers one per sampler stage and light slot.
		/// </summary>
		public Sampler[] SamplerState = { new Sampler() };
		public Light[] Lights = { new Light() };
		public Material Material;
		public Transforms Transform = new Transforms();
		public VertexFormats VertexFormat;
		public event EventHandler DeviceReset;

		public Device(int adapter, DeviceType type, Control renderWindow, CreateFlags flags, PresentParameters presentParameters) { }

		public void Reset(params PresentParameters[] presentParameters)
		{
			if (DeviceReset != null)
				DeviceReset(this, EventArgs.Empty);
		}

		public void Clear(ClearFlags flags, Color color, float z, int stencil) { }
		public void BeginScene() { }
		public void EndScene() { }
		public void Present() { }
		public void SetStreamSource(int stream, VertexBuffer source, int offset) { }
		public void DrawPrimitives(PrimitiveType type, int startVertex, int primitiveCount) { }
	}

	public class Effect
	{
		readonly Dictionary<string, object> m_values = new Dictionary<string, object>();

		public string Technique;

		public static Effect FromFile(Device device, string sourceFile, object includeFile, string skipConstants, ShaderFlags flags, object pool)
		{
			return new Effect();
		}

		// The renderer sets values from its streamline worker too.
		public void SetValue(string name, object value) { lock (m_values) m_values[name] = value; }

		/// <summary>
		/// This stub always reports one pass, whatever the technique; Managed DirectX returns the
		/// pass count of the current technique.
		/// </summary>
		public int Begin(int flags) { return 1; }
		public void BeginPass(int pass) { }
		public void EndPass() { }
		public void End() { }
	}

	/// <summary>The vertices live in a typed array; Lock hands out that array itself.</summary>
	public class VertexBuffer : IDisposable
	{
		readonly Array m_vertices;

		public event EventHandler Created;

		public VertexBuffer(Type vertexType, int numVerts, Device device, Usage usage, VertexFormats format, Pool pool)
		{
			m_vertices = Array.CreateInstance(vertexType, numVerts);
		}

		/// <summary>
		/// offsetToLock is ignored here, unlike Managed DirectX, which locks from that byte offset
		/// on.
		/// </summary>
		public Array Lock(int offsetToLock, LockFlags flags) { return m_vertices; }
		public void Unlock() { }
		public void Dispose() { }
	}

	/// <summary>Level 0 only, kept as bytes in the texel layout of its format (A8R8G8B8 for a bitmap).</summary>
	public class Texture
	{
		readonly byte[] m_bytes;

		public Texture(Device device, int width, int height, int levels, Usage usage, Format format, Pool pool)
		{
			m_bytes = new byte[width * height * (format == Format.A32B32G32R32F ? 16 : 8)];
		}

		public Texture(Device device, Bitmap image, Usage usage, Pool pool)
		{
			m_bytes = new byte[image.Width * image.Height * 4];
			BitmapData bd = image.LockBits(new Rectangle(0, 0, image.Width, image.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			for (int y = 0; y < image.Height; y++)
				System.Runtime.InteropServices.Marshal.Copy(bd.Scan0 + y * bd.Stride, m_bytes, y * image.Width * 4, image.Width * 4);
			image.UnlockBits(bd);
		}

		public GraphicsStream LockRectangle(int level, LockFlags flags) { return new GraphicsStream(m_bytes); }
		public void UnlockRectangle(int level) { }
		public void Dispose() { }
	}

	public struct CustomVertex
	{
		public struct PositionColored
		{
			public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse;
			public float X, Y, Z;
			public int Color;

			public PositionColored(float x, float y, float z, int color) { X = x; Y = y; Z = z; Color = color; }
			public PositionColored(Vector3 position, int color) : this(position.X, position.Y, position.Z, color) { }

			public Vector3 Position { get { return new Vector3(X, Y, Z); } }
		}

		public struct PositionTextured
		{
			public const VertexFormats Format = VertexFormats.Position | VertexFormats.Texture1;
			public float X, Y, Z, Tu, Tv;

			public PositionTextured(float x, float y, float z, float u, float v) { X = x; Y = y; Z = z; Tu = u; Tv = v; }
		}
	}
}
