// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.VertexDeclaration.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A vertex format made of vertex elements (nothing is read from it in the stand-in).
	/// </summary>
	public class VertexDeclaration : GraphicsResource
	{
		public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements)
		{
		}
	}
}
