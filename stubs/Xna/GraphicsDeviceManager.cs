// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GraphicsDeviceManager.
using System;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// Creates the game's graphics device when Game.Run starts; the back buffer is 1280x720 unless preferred otherwise.
	/// </summary>
	public class GraphicsDeviceManager : IGraphicsDeviceService, IDisposable
	{
		private GraphicsDevice mDevice;
		private int mPreferredWidth = 1280;
		private int mPreferredHeight = 720;

		public GraphicsDeviceManager(Game game)
		{
			game.Services.AddService(typeof(IGraphicsDeviceService), this);
		}

		public GraphicsDevice GraphicsDevice
		{
			get { return mDevice; }
		}

		public int PreferredBackBufferWidth
		{
			get { return mPreferredWidth; }
			set { mPreferredWidth = value; }
		}

		public int PreferredBackBufferHeight
		{
			get { return mPreferredHeight; }
			set { mPreferredHeight = value; }
		}

		internal void CreateDevice()
		{
			if (mDevice == null)
			{
				mDevice = new GraphicsDevice(mPreferredWidth, mPreferredHeight);
			}
		}

		public void Dispose()
		{
			if (mDevice != null)
			{
				mDevice.Dispose();
			}
		}
	}
}
