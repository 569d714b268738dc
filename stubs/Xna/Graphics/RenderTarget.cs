// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.RenderTarget.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Base of the render targets: the stand-in keeps the size.
	/// </summary>
	public abstract class RenderTarget : GraphicsResource
	{
		private int mWidth;
		private int mHeight;

		internal RenderTarget(int width, int height)
		{
			mWidth = width;
			mHeight = height;
		}

		public int Width
		{
			get { return mWidth; }
		}

		public int Height
		{
			get { return mHeight; }
		}
	}
}
