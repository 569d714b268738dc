// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.VertexBuffer.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A vertex buffer holding its bytes, readable with GetData.
	/// </summary>
	public class VertexBuffer : GraphicsResource
	{
		private byte[] mData;

		internal VertexBuffer(int sizeInBytes)
		{
			mData = new byte[sizeInBytes];
		}

		/// <summary>
		/// Copies elementCount elements into data from startIndex on, the first read at offsetInBytes
		/// and each next one vertexStride bytes further.
		/// </summary>
		public void GetData<T>(int offsetInBytes, T[] data, int startIndex, int elementCount, int vertexStride) where T : struct
		{
			Span<byte> target = MemoryMarshal.AsBytes(new Span<T>(data, startIndex, elementCount));
			int size = target.Length / elementCount;
			for (int i = 0; i < elementCount; ++i)
			{
				new ReadOnlySpan<byte>(mData, offsetInBytes + i * vertexStride, size).CopyTo(target.Slice(i * size, size));
			}
		}

		public void SetData<T>(T[] data) where T : struct
		{
			ReadOnlySpan<byte> source = MemoryMarshal.AsBytes(new ReadOnlySpan<T>(data));
			source.Slice(0, Math.Min(mData.Length, source.Length)).CopyTo(mData);
		}
	}
}
