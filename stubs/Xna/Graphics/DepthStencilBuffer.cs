// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.DepthStencilBuffer.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A depth/stencil buffer; the stand-in keeps its multisampling settings.
	/// </summary>
	public class DepthStencilBuffer : IDisposable
	{
		private MultiSampleType mMultiSampleType;
		private int mMultiSampleQuality;

		public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format)
			: this(graphicsDevice, width, height, format, MultiSampleType.None, 0)
		{
		}

		/// <summary>
		/// Unlike XNA, this stub drops the device, width, height and format and allocates no
		/// surface.
		/// </summary>
		public DepthStencilBuffer(GraphicsDevice graphicsDevice, int width, int height, DepthFormat format,
			MultiSampleType multiSampleType, int multiSampleQuality)
		{
			mMultiSampleType = multiSampleType;
			mMultiSampleQuality = multiSampleQuality;
		}

		public MultiSampleType MultiSampleType
		{
			get { return mMultiSampleType; }
		}

		public int MultiSampleQuality
		{
			get { return mMultiSampleQuality; }
		}

		public void Dispose()
		{
		}
	}
}
