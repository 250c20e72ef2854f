// Stand-in for Managed DirectX's Direct3D device side (Microsoft.DirectX.Direct3D), which no registry
// serves and which cannot run here. Direct3D is a renderer and a device: this is a plain stand-in that
// stores what it is given and draws nothing. Loading a texture still reads the image, so a missing
// file fails.
namespace Microsoft.DirectX.Direct3D
{
	using System;
	using System.Drawing;
	using System.IO;

	public enum Format { Unknown = 0, X8R8G8B8 = 22 }
	public enum DepthFormat { Unknown = 0, D16 = 80 }
	public enum MultiSampleType { None = 0 }
	public enum SwapEffect { Discard = 1 }
	public enum DeviceType { Hardware = 1, Reference = 2 }
	[Flags] public enum CreateFlags { SoftwareVertexProcessing = 0x20, HardwareVertexProcessing = 0x40 }
	[Flags] public enum Usage { None = 0, QueryPostPixelShaderBlending = 0x80000 }
	public enum ResourceType { Textures = 3 }
	public enum Pool { Default = 0 }
	[Flags] public enum VertexFormats { None = 0, Position = 0x002, Transformed = 0x004, Normal = 0x010, Diffuse = 0x040 }
	[Flags] public enum LockFlags { None = 0 }
	[Flags] public enum ClearFlags { Target = 1, ZBuffer = 2 }
	public enum Cull { CounterClockwise = 3 }
	public enum FillMode { Solid = 3 }
	public enum PrimitiveType { TriangleList = 4 }
	[Flags] public enum SpriteFlags { AlphaBlend = 16 }
	public enum FontWeight { Bold = 700 }
	public enum CharacterSet { Default = 1 }
	public enum Precision { Default = 0 }
	public enum FontQuality { Default = 0 }
	public enum PitchAndFamily { DefaultPitch = 0 }
	[Flags] public enum ShaderFlags { }

	public struct ColorValue
	{
		public float Red, Green, Blue, Alpha;

		public ColorValue(float red, float green, float blue)
		{
			Red = red;
			Green = green;
			Blue = blue;
			Alpha = 1.0f;
		}
	}

	public struct Material
	{
		public Color Diffuse;
		public Color Ambient;
	}

	public struct Viewport
	{
		public int X, Y, Width, Height;
		public float MinZ, MaxZ;
	}

	public struct SurfaceDescription
	{
		public Format Format;
		public int Width;
		public int Height;
	}

	public struct Caps
	{
		public int AdapterOrdinal;
		public DeviceType DeviceType;
	}

	public class PresentParameters
	{
		public SwapEffect SwapEffect;
		public bool Windowed;
		public bool EnableAutoDepthStencil;
		public DepthFormat AutoDepthStencilFormat;
		public Format BackBufferFormat;
		public int BackBufferWidth;
		public int BackBufferHeight;
	}

	/// <summary>The stand-in device accepts every format on every adapter.</summary>
	public class Manager
	{
		public static Caps GetDeviceCaps(int adapter, DeviceType deviceType)
		{
			Caps caps = new Caps();
			caps.AdapterOrdinal = adapter;
			caps.DeviceType = deviceType;
			return caps;
		}

		public static bool CheckDeviceFormat(int adapter, DeviceType deviceType, Format adapterFormat,
			Usage usage, ResourceType resourceType, Format checkFormat)
		{
			// This stub always returns true, while Managed DirectX asks the driver and returns
			// false for a format the adapter cannot use.
			return true;
		}
	}

	public class RenderStateManager
	{
		public bool ZBufferEnable;
		public Color Ambient;
		public bool Lighting;
		public Cull CullMode;
		public FillMode FillMode;
	}

	public class Transforms
	{
		public Matrix View;
		public Matrix Projection;
		public Matrix World;
	}

	public class StateBlock
	{
	}

	public class Device : IDisposable
	{
		RenderStateManager renderState = new RenderStateManager();
		Transforms transform = new Transforms();
		public Material Material;
		public Viewport Viewport;
		public VertexFormats VertexFormat;

		public Device(int adapter, DeviceType deviceType, System.Windows.Forms.Control renderWindow,
			CreateFlags behaviorFlags, params PresentParameters[] presentationParameters)
		{
			// The adapter, window and flags are ignored and nothing is created, so this stub
			// constructor never fails, while the real one throws when Direct3D cannot create the
			// device.
			Viewport.Width = presentationParameters[0].BackBufferWidth;
			Viewport.Height = presentationParameters[0].BackBufferHeight;
			Viewport.MaxZ = 1;
		}

		public RenderStateManager RenderState
		{
			get { return renderState; }
		}

		public Transforms Transform
		{
			get { return transform; }
		}

		public void SetDialogBoxesEnabled(bool value)
		{
		}

		public void Clear(ClearFlags flags, int color, float zdepth, int stencil)
		{
		}

		public void BeginScene()
		{
		}

		public void EndScene()
		{
		}

		public void Present(System.Windows.Forms.Control overrideWindow)
		{
		}

		public void SetTexture(int stage, BaseTexture texture)
		{
		}

		public void SetStreamSource(int streamNumber, VertexBuffer streamData, int offsetInBytes)
		{
		}

		public void DrawPrimitives(PrimitiveType primitiveType, int startVertex, int primitiveCount)
		{
		}

		public void BeginStateBlock()
		{
		}

		public StateBlock EndStateBlock()
		{
			return new StateBlock();
		}

		public void Dispose()
		{
		}
	}

	public class BaseTexture : IDisposable
	{
		public void Dispose()
		{
		}
	}

	public class Texture : BaseTexture
	{
	}

	public class TextureLoader
	{
		public static Texture FromFile(Device device, string srcFile)
		{
			using (FileStream stream = File.OpenRead(srcFile))
				return FromStream(device, stream);
		}

		public static Texture FromStream(Device device, Stream stream)
		{
			// Reading the image checks that it is one; the pixels are not kept.
			System.Drawing.Image.FromStream(stream).Dispose();
			return new Texture();
		}
	}

	public class Sprite : IDisposable
	{
		public Sprite(Device device)
		{
		}

		public void Begin(SpriteFlags flags)
		{
		}

		public void Draw2D(Texture srcTexture, Rectangle srcRectangle, Rectangle destinationRectangle,
			Point rotationCenter, float rotationAngle, Point position, int color)
		{
		}

		public void End()
		{
		}

		public void Dispose()
		{
		}
	}

	public class Font : IDisposable
	{
		public Font(Device device, int height, int width, FontWeight weight, int miplevels, bool italic,
			CharacterSet charset, Precision outputPrecision, FontQuality quality, PitchAndFamily pitchFamily, string faceName)
		{
		}

		public int DrawText(Sprite sprite, string text, int x, int y, Color color)
		{
			// This stub always returns 0, while the real DrawText returns the height of the text
			// it drew.
			return 0;
		}

		public void Dispose()
		{
		}
	}

	public class VertexBuffer : IDisposable
	{
		Array vertices;
		byte[] data;

		public event EventHandler Created;

		public VertexBuffer(Type typeVertexType, int numVerts, Device device, Usage usage,
			VertexFormats vertexFormat, Pool pool)
		{
			vertices = Array.CreateInstance(typeVertexType, numVerts);
		}

		internal VertexBuffer(byte[] data)
		{
			this.data = data;
		}

		/// <summary>The typed vertices; changes to the array stay in the buffer.</summary>
		public Array Lock(int offsetToLock, LockFlags flags)
		{
			return vertices;
		}

		public GraphicsStream Lock(int offsetToLock, int sizeToLock, LockFlags flags)
		{
			return new GraphicsStream(data);
		}

		public void Unlock()
		{
		}

		public void Dispose()
		{
		}
	}

	public class CustomVertex
	{
		public struct PositionColored
		{
			public const VertexFormats Format = VertexFormats.Position | VertexFormats.Diffuse;
			public float X, Y, Z;
			public int Color;
		}

		public struct TransformedColored
		{
			public const VertexFormats Format = VertexFormats.Transformed | VertexFormats.Diffuse;
		}
	}
}
