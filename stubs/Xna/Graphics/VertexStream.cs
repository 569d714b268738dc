// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.VertexStream and VertexStreamCollection.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// One vertex stream of the device (the stand-in draws nothing from it).
	/// </summary>
	public sealed class VertexStream
	{
		internal VertexStream()
		{
		}

		public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride)
		{
		}
	}

	/// <summary>
	/// The device's vertex streams.
	/// </summary>
	public sealed class VertexStreamCollection
	{
		private VertexStream[] mStreams = new VertexStream[16];

		internal VertexStreamCollection()
		{
			for (int i = 0; i < mStreams.Length; i++)
			{
				mStreams[i] = new VertexStream();
			}
		}

		public VertexStream this[int index]
		{
			get { return mStreams[index]; }
		}
	}
}
