// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.RenderTarget.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Base of the render targets.
	/// </summary>
	public abstract class RenderTarget : GraphicsResource
	{
		private int mWidth;
		private int mHeight;
		private SurfaceFormat mFormat;
		private MultiSampleType mMultiSampleType;
		private int mMultiSampleQuality;

		internal RenderTarget(GraphicsDevice graphicsDevice, int width, int height, SurfaceFormat format,
			MultiSampleType multiSampleType, int multiSampleQuality) : base(graphicsDevice)
		{
			mWidth = width;
			mHeight = height;
			mFormat = format;
			mMultiSampleType = multiSampleType;
			mMultiSampleQuality = multiSampleQuality;
		}

		public int Width
		{
			get { return mWidth; }
		}

		public int Height
		{
			get { return mHeight; }
		}

		public SurfaceFormat Format
		{
			get { return mFormat; }
		}

		public MultiSampleType MultiSampleType
		{
			get { return mMultiSampleType; }
		}

		public int MultiSampleQuality
		{
			get { return mMultiSampleQuality; }
		}
	}
}
