// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.DepthStencilBuffer.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A depth/stencil buffer; the stand-in keeps its description.
	/// </summary>
	public class DepthStencilBuffer : IDisposable
	{
		private GraphicsDevice mGraphicsDevice;
		private int mWidth;
		private int mHeight;
		private DepthFormat mFormat;
		private MultiSampleType mMultiSampleType;
		private int mMultiSampleQuality;
		private bool mIsDisposed;

		public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format)
			: this(graphicsDevice, width, height, format, MultiSampleType.None, 0)
		{
		}

		public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format,
			MultiSampleType multiSampleType, int multiSampleQuality)
		{
			mGraphicsDevice = graphicsDevice;
			mWidth = width;
			mHeight = height;
			mFormat = format;
			mMultiSampleType = multiSampleType;
			mMultiSampleQuality = multiSampleQuality;
		}

		public GraphicsDevice GraphicsDevice
		{
			get { return mGraphicsDevice; }
		}

		public int Width
		{
			get { return mWidth; }
		}

		public int Height
		{
			get { return mHeight; }
		}

		public DepthFormat Format
		{
			get { return mFormat; }
		}

		public MultiSampleType MultiSampleType
		{
			get { return mMultiSampleType; }
		}

		public int MultiSampleQuality
		{
			get { return mMultiSampleQuality; }
		}

		public bool IsDisposed
		{
			get { return mIsDisposed; }
		}

		public void Dispose()
		{
			mIsDisposed = true;
		}
	}
}
