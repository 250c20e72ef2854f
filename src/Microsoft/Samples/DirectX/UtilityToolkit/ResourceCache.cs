/*
 * Two internal value types record how an effect was created (source and shader flags) or a texture
 * (source, size, mip levels, usage, format, pool, type).
 */
namespace Microsoft.Samples.DirectX.UtilityToolkit
{
	using System;
	using Microsoft.DirectX;
    using Microsoft.DirectX.Direct3D;

	internal struct CachedEffect
	{
		public string Source;
		public ShaderFlags Flags;
	}

	internal struct CachedTexture
	{
		public string Source;
		public int Width;
		public int Height;
		public int Depth;
		public int MipLevels;
		public Microsoft.DirectX.Direct3D.Usage Usage;
		public Format Format;
		public Microsoft.DirectX.Direct3D.Pool Pool;
		public ResourceType Type;
	}
}
