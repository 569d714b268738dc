// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.DisplayMode.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A display mode: the stand-in's display uses the Color format.
	/// </summary>
	public struct DisplayMode
	{
		public SurfaceFormat Format
		{
			get { return SurfaceFormat.Color; }
		}
	}
}
