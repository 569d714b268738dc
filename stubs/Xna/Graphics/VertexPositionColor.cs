// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.VertexPositionColor.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A vertex with position and colour.
	/// </summary>
	public struct VertexPositionColor
	{
		public Vector3 Position;
		public Color Color;

		/// <summary>
		/// Unlike XNA's struct, this one has no static SizeInBytes.
		/// </summary>
		public static readonly VertexElement[] VertexElements = new VertexElement[]
		{
			new VertexElement(0, 0, VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position, 0),
			new VertexElement(0, 12, VertexElementFormat.Color, VertexElementMethod.Default, VertexElementUsage.Color, 0),
		};

		public VertexPositionColor(Vector3 position, Color color)
		{
			Position = position;
			Color = color;
		}
	}
}
