// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.GraphicsResource.
using System;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Base of the device resources; the stand-in's resources hold data only, so disposing frees nothing.
	/// </summary>
	public abstract class GraphicsResource : IDisposable
	{
		internal GraphicsResource()
		{
		}

		public void Dispose()
		{
		}
	}
}
