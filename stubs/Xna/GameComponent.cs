// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GameComponent.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// A component that Game.Update updates every frame.
	/// </summary>
	public class GameComponent : IGameComponent, IDisposable
	{
		private Game mGame;

		public GameComponent(Game game)
		{
			mGame = game;
		}

		public Game Game
		{
			get { return mGame; }
		}

		public virtual void Initialize()
		{
		}

		public virtual void Update(GameTime gameTime)
		{
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if (disposing && mGame != null)
			{
				mGame.Components.Remove(this);
			}
		}
	}
}
