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
		private float mMinDepth;
		private float mMaxDepth;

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

		public float MinDepth
		{
			get { return mMinDepth; }
			set { mMinDepth = value; }
		}

		public float MaxDepth
		{
			get { return mMaxDepth; }
			set { mMaxDepth = value; }
		}

		public float AspectRatio
		{
			get { return mHeight == 0 ? 0f : (float)mWidth / mHeight; }
		}
	}
}
