// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.VertexElement.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// One element of a vertex format.
	/// </summary>
	public struct VertexElement
	{
		public VertexElement(short stream, short offset, VertexElementFormat elementFormat, VertexElementMethod elementMethod,
			VertexElementUsage elementUsage, byte usageIndex)
		{
		}
	}
}
