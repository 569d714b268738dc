// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.Viewport.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// The area of the render target drawn to.
	/// </summary>
	public struct Viewport
	{
		private int mX;
		private int mY;
		private int mWidth;
		private int mHeight;
		public int X
		{
			get { return mX; }
			set { mX = value; }
		}

		public int Y
		{
			get { return mY; }
			set { mY = value; }
		}

		public int Width
		{
			get { return mWidth; }
			set { mWidth = value; }
		}

		public int Height
		{
			get { return mHeight; }
			set { mHeight = value; }
		}
	}
}
