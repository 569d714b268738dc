// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.DisplayMode.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A display mode: the stand-in's display is 1280x720, Color format.
	/// </summary>
	public struct DisplayMode
	{
		public int Width
		{
			get { return 1280; }
		}

		public int Height
		{
			get { return 720; }
		}

		public SurfaceFormat Format
		{
			get { return SurfaceFormat.Color; }
		}
	}
}
