// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Game.
using System;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The game loop. Run() initializes the game, then runs frames with a fixed 1/60 s step and no waiting
	/// until Exit() is called or the keyboard script on standard input ends. After each frame's Draw the
	/// strings drawn that frame are printed when they changed (see SpriteBatch).
	/// </summary>
	public class Game : IDisposable
	{
		private static readonly TimeSpan sFrameTime = TimeSpan.FromTicks(TimeSpan.TicksPerSecond / 60);

		private GameServiceContainer mServices = new GameServiceContainer();
		private GameComponentCollection mComponents = new GameComponentCollection();
		private GameWindow mWindow = new GameWindow();
		private ContentManager mContent;
		private bool mExitRequested;
		private bool mContentLoaded;
		private bool mDisposed;

		public Game()
		{
			mContent = new ContentManager(mServices);
		}

		public GameServiceContainer Services
		{
			get { return mServices; }
		}

		public GameComponentCollection Components
		{
			get { return mComponents; }
		}

		public GameWindow Window
		{
			get { return mWindow; }
		}

		public ContentManager Content
		{
			get { return mContent; }
		}

		public GraphicsDevice GraphicsDevice
		{
			get
			{
				IGraphicsDeviceService service = (IGraphicsDeviceService)mServices.GetService(typeof(IGraphicsDeviceService));
				return service != null ? service.GraphicsDevice : null;
			}
		}

		public void Run()
		{
			GraphicsDeviceManager manager = mServices.GetService(typeof(IGraphicsDeviceService)) as GraphicsDeviceManager;
			if (manager != null)
			{
				manager.CreateDevice();
			}
			mExitRequested = false;
			Keyboard.BeginRun();
			SpriteBatch.BeginRun();
			Initialize();

			GameTime gameTime = new GameTime();
			int frame = 0;
			while (!mExitRequested && Keyboard.NextFrame())
			{
				frame++;
				gameTime.ElapsedGameTime = sFrameTime;
				Update(gameTime);
				if (mExitRequested)
				{
					break;
				}
				SpriteBatch.BeginFrame();
				Draw(gameTime);
				SpriteBatch.EndFrame(frame);
			}
		}

		public void Exit()
		{
			mExitRequested = true;
		}

		/// <summary>
		/// Initializes the registered components, then loads content.
		/// </summary>
		protected virtual void Initialize()
		{
			mComponents.InitializeAll();
			if (GraphicsDevice != null)
			{
				LoadContent();
				mContentLoaded = true;
			}
		}

		protected virtual void LoadContent()
		{
		}

		protected virtual void UnloadContent()
		{
		}

		/// <summary>
		/// Updates the game components.
		/// </summary>
		protected virtual void Update(GameTime gameTime)
		{
			foreach (IGameComponent component in mComponents)
			{
				GameComponent updateable = component as GameComponent;
				if (updateable != null)
				{
					updateable.Update(gameTime);
				}
			}
		}

		protected virtual void Draw(GameTime gameTime)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (!disposing || mDisposed)
			{
				return;
			}
			mDisposed = true;
			if (mContentLoaded)
			{
				UnloadContent();
				mContentLoaded = false;
			}
			IGameComponent[] components = new IGameComponent[mComponents.Count];
			mComponents.CopyTo(components, 0);
			foreach (IGameComponent component in components)
			{
				IDisposable disposable = component as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			mContent.Unload();
		}
	}
}
