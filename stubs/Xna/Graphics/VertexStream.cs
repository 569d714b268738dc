// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.VertexStream and VertexStreamCollection.
namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// One vertex stream of the device.
	/// </summary>
	public sealed class VertexStream
	{
		private VertexBuffer mVertexBuffer;
		private int mOffsetInBytes;
		private int mVertexStride;

		internal VertexStream()
		{
		}

		public VertexBuffer VertexBuffer
		{
			get { return mVertexBuffer; }
		}

		public int OffsetInBytes
		{
			get { return mOffsetInBytes; }
		}

		public int VertexStride
		{
			get { return mVertexStride; }
		}

		public void SetSource(VertexBuffer vertexBuffer, int offsetInBytes, int vertexStride)
		{
			mVertexBuffer = vertexBuffer;
			mOffsetInBytes = offsetInBytes;
			mVertexStride = vertexStride;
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
