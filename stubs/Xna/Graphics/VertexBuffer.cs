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
		/// Copies the buffer's first bytes into data, as many as data holds.
		/// </summary>
		public void GetData<T>(T[] data) where T : struct
		{
			Span<byte> target = MemoryMarshal.AsBytes(new Span<T>(data));
			new ReadOnlySpan<byte>(mData, 0, Math.Min(mData.Length, target.Length)).CopyTo(target);
		}

		public void SetData<T>(T[] data) where T : struct
		{
			ReadOnlySpan<byte> source = MemoryMarshal.AsBytes(new ReadOnlySpan<T>(data));
			source.Slice(0, Math.Min(mData.Length, source.Length)).CopyTo(mData);
		}
	}
}
