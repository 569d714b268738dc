// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.IndexBuffer.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// An index buffer; the stand-in holds no indices.
	/// </summary>
	public class IndexBuffer : GraphicsResource
	{
		internal IndexBuffer()
		{
		}
	}
}
