using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Bowling.Game;
using Burst.GUI;
using Burst.Game;

namespace Bowling
{
	/// <summary>
	/// This is the main type for your game
	/// </summary>
	public class MainGame : TBaseGame
	{
		private bool mIsPhysicsStart;

		/// <summary>
		/// Passes the window title through to the base game.
		/// </summary>
		public MainGame(string windowTitle)
		:base(windowTitle)
		{
		}

		/// <summary>
		/// The program argument "physics" opens the physics sandbox instead of the title.
		/// </summary>
		public MainGame(string windowTitle, string[] args)
		:this(windowTitle)
		{
			mIsPhysicsStart = args.Length > 0 && args[0] == "physics";
		}

		/// <summary>
		/// Allows the game to perform any initialization it needs to before starting to run.
		/// This is where it can query for any required services and load any non-graphic
		/// related content.  Calling base.Initialize will enumerate through any components
		/// and initialize them as well.
		/// </summary>
		protected override void Initialize()
		{
			// The base setup has to run first, so that mGameStateManager exists before the
			// title state is set.
			base.Initialize();
			// Start with title
			if (mIsPhysicsStart)
			{
				mGameStateManager.SetActiveGameState(new TOopsPhysicsState());
			}
			else
			{
				mGameStateManager.SetActiveGameState(new TTitleState());
			}
		}

		/// <summary>
		/// LoadContent will be called once per game and is the place to load
		/// all of your content.
		/// </summary>
		protected override void LoadContent()
		{
			// Content loading, unloading, update and draw are all left to the base game.
			base.LoadContent();
		}

		/// <summary>
		/// UnloadContent will be called once per game and is the place to unload
		/// all content.
		/// </summary>
		protected override void UnloadContent()
		{
			base.UnloadContent();
		}

		/// <summary>
		/// Allows the game to run logic such as updating the world,
		/// checking for collisions, gathering input, and playing audio.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Update(GameTime gameTime)
		{
			base.Update (gameTime);
		}

		/// <summary>
		/// This is called when the game should draw itself.
		/// </summary>
		/// <param name="gameTime">Provides a snapshot of timing values.</param>
		protected override void Draw(GameTime gameTime)
		{
			base.Draw(gameTime);
		}
	}
}
