// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.Texture2D.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A 2D texture; the stand-in keeps only its size.
	/// </summary>
	public class Texture2D : Texture
	{
		private int mWidth;
		private int mHeight;

		public Texture2D(GraphicsDevice graphicsDevice, int width, int height)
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

		/// <summary>
		/// Fills the texture (the stand-in keeps no pixels).
		/// </summary>
		public void SetData<T>(T[] data) where T : struct
		{
		}
	}
}
