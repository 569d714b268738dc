// Stand-in for XNA Framework 3.1: the Microsoft.Xna.Framework.Graphics enumerations the game uses.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
	public enum SurfaceFormat
	{
		Unknown = -1,
		Color = 1,
		Bgr32 = 2,
		Rgba32 = 4,
		Rgba64 = 8,
		Bgr565 = 9,
		Alpha8 = 15,
		Single = 22,
		Vector2 = 23,
		Vector4 = 24,
		HalfSingle = 25,
		HalfVector2 = 26,
		HalfVector4 = 27,
	}

	public enum MultiSampleType
	{
		None = 0,
		NonMaskable = 1,
		TwoSamples = 2,
		FourSamples = 4,
		EightSamples = 8,
		SixteenSamples = 16,
	}

	public enum DepthFormat
	{
		Unknown = -1,
		Depth15Stencil1 = 56,
		Depth16 = 54,
		Depth24 = 51,
		Depth24Stencil4 = 50,
		Depth24Stencil8 = 48,
		Depth24Stencil8Single = 49,
		Depth32 = 52,
	}

	public enum PrimitiveType
	{
		PointList = 1,
		LineList = 2,
		LineStrip = 3,
		TriangleList = 4,
		TriangleStrip = 5,
		TriangleFan = 6,
	}

	public enum CullMode
	{
		None = 1,
		CullClockwiseFace = 2,
		CullCounterClockwiseFace = 3,
	}

	public enum Blend
	{
		Zero = 1,
		One = 2,
		SourceColor = 4,
		InverseSourceColor = 8,
		SourceAlpha = 16,
		InverseSourceAlpha = 32,
		DestinationAlpha = 64,
		InverseDestinationAlpha = 128,
		DestinationColor = 256,
		InverseDestinationColor = 512,
	}

	[Flags]
	public enum ClearOptions
	{
		Target = 1,
		DepthBuffer = 2,
		Stencil = 4,
	}

	public enum SpriteBlendMode
	{
		None = 0,
		AlphaBlend = 1,
		Additive = 2,
	}

	[Flags]
	public enum SpriteEffects
	{
		None = 0,
		FlipHorizontally = 1,
		FlipVertically = 256,
	}

	public enum DeviceType
	{
		Hardware = 1,
		Reference = 2,
		NullReference = 4,
	}

	[Flags]
	public enum TextureUsage
	{
		None = 0,
		AutoGenerateMipMap = 1024,
	}

	[Flags]
	public enum QueryUsages
	{
		None = 0,
	}

	public enum ResourceType
	{
		DepthStencilBuffer = 1,
		Texture3DVolume = 2,
		Texture2D = 3,
		Texture3D = 4,
		TextureCube = 5,
		VertexBuffer = 6,
		IndexBuffer = 7,
		RenderTarget = 8,
	}

	public enum VertexElementFormat
	{
		Single = 0,
		Vector2 = 1,
		Vector3 = 2,
		Vector4 = 3,
		Color = 4,
	}

	public enum VertexElementMethod
	{
		Default = 0,
	}

	public enum VertexElementUsage
	{
		Position = 0,
		Normal = 3,
		TextureCoordinate = 5,
		Color = 10,
	}
}
