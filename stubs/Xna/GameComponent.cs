// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GameComponent.
using System;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// A component that Game.Update updates while it is Enabled, in UpdateOrder.
	/// </summary>
	public class GameComponent : IGameComponent, IDisposable
	{
		private Game mGame;
		private bool mEnabled = true;
		private int mUpdateOrder;

		public GameComponent(Game game)
		{
			mGame = game;
		}

		public Game Game
		{
			get { return mGame; }
		}

		public bool Enabled
		{
			get { return mEnabled; }
			set { mEnabled = value; }
		}

		public int UpdateOrder
		{
			get { return mUpdateOrder; }
			set { mUpdateOrder = value; }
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
