// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.GraphicsResource.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Base of the device resources; the stand-in's resources hold data only.
	/// </summary>
	public abstract class GraphicsResource : IDisposable
	{
		private GraphicsDevice mGraphicsDevice;
		private bool mIsDisposed;

		internal GraphicsResource(GraphicsDevice graphicsDevice)
		{
			mGraphicsDevice = graphicsDevice;
		}

		public GraphicsDevice GraphicsDevice
		{
			get { return mGraphicsDevice; }
		}

		public bool IsDisposed
		{
			get { return mIsDisposed; }
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			mIsDisposed = true;
		}
	}
}
