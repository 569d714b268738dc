// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.VertexDeclaration.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A vertex format made of vertex elements.
	/// </summary>
	public class VertexDeclaration : GraphicsResource
	{
		private VertexElement[] mElements;

		public VertexDeclaration(GraphicsDevice graphicsDevice, VertexElement[] elements) : base(graphicsDevice)
		{
			mElements = (VertexElement[])elements.Clone();
		}

		public VertexElement[] GetVertexElements()
		{
			return (VertexElement[])mElements.Clone();
		}
	}
}
