// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.RenderTarget2D.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A 2D render target; GetTexture returns a texture of the target's size.
	/// </summary>
	public class RenderTarget2D : RenderTarget
	{
		private Texture2D mTexture;

		public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format)
			: this(graphicsDevice, width, height, numberLevels, format, MultiSampleType.None, 0)
		{
		}

		public RenderTarget2D(GraphicsDevice graphicsDevice, int width, int height, int numberLevels, SurfaceFormat format,
			MultiSampleType multiSampleType, int multiSampleQuality)
			: base(width, height)
		{
			mTexture = new Texture2D(graphicsDevice, width, height);
		}

		public Texture2D GetTexture()
		{
			return mTexture;
		}
	}
}
