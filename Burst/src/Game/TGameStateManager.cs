using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.Game
{
    /// <summary>
    /// Runs the active game state. A new state is entered after the old one has faded to black,
    /// and fades in from black.
    /// </summary>
    public class TGameStateManager
    {
        private static float sFadeTime = 0.5f;

        private TBaseGame mBaseGame;
        private TGameState mActiveGameState;
        private TGameState mNextGameState;

        /// <summary>
        /// Opacity of the black quad over the screen, 1 at the switch between two states.
        /// </summary>
        private float mFadeAlpha;
        private Texture2D mFadeTexture;

        public TGameStateManager(TBaseGame baseGame)
        {
            mBaseGame = baseGame;

            mFadeTexture = new Texture2D(baseGame.GraphicsDevice, 1, 1);
            mFadeTexture.SetData<Color>(new Color[] { Color.White });
        }

        /// <summary>
        /// The first state is entered at once; later ones wait for the active state's fade out.
        /// </summary>
        public void SetActiveGameState(TGameState gameState)
        {
            if (mActiveGameState == null)
            {
                EnterGameState(gameState);
            }
            else
            {
                mNextGameState = gameState;
                mActiveGameState.IsGameEntering = false;
                mActiveGameState.IsGameExiting = true;
            }
        }

        private void EnterGameState(TGameState gameState)
        {
            mActiveGameState = gameState;
            mFadeAlpha = 1.0f;
            gameState.IsGameEntering = true;
            gameState.OnEnter(this);
        }

        public void Update(float dt)
        {
            mActiveGameState.Update(dt);

            if (mActiveGameState.IsGameExiting)
            {
                mFadeAlpha += dt / sFadeTime;

                if (mFadeAlpha >= 1.0f)
                {
                    mActiveGameState.OnExit();
                    // The next state starts from an empty scene, world and GUI, also when it
                    // is the same kind of state again.
                    mActiveGameState.ResetWorldAndUnloadResources();

                    TGameState nextGameState = mNextGameState;
                    mNextGameState = null;
                    EnterGameState(nextGameState);
                }
            }
            else if (mActiveGameState.IsGameEntering)
            {
                mFadeAlpha -= dt / sFadeTime;

                if (mFadeAlpha <= 0.0f)
                {
                    mFadeAlpha = 0.0f;
                    mActiveGameState.IsGameEntering = false;
                }
            }
        }

        public void Draw(float dt)
        {
            mActiveGameState.Draw(dt);
        }

        /// <summary>
        /// Draws the state's interface, then the fade over it.
        /// </summary>
        public void DrawInterface(float dt)
        {
            mActiveGameState.DrawInterface(dt);

            if (mFadeAlpha > 0.0f)
            {
                SpriteBatch spriteBatch = mBaseGame.SpriteBatch;
                Viewport viewport = mBaseGame.Viewport;

                spriteBatch.Begin();
                spriteBatch.Draw(mFadeTexture, new Rectangle(0, 0, viewport.Width, viewport.Height),
                    new Rectangle(0, 0, 1, 1), new Color(Color.Black, mFadeAlpha));
                spriteBatch.End();
            }
        }

        public TBaseGame BaseGame { get { return mBaseGame; } }

        public TGameState ActiveGameState { get { return mActiveGameState; } }
    }
}
