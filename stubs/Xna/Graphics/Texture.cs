// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.Texture.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Base of the textures.
	/// </summary>
	public abstract class Texture : GraphicsResource
	{
		internal Texture()
		{
		}
	}
}
