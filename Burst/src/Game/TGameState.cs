using Burst.GUI;

namespace Burst.Game
{
    /// <summary>
    /// One screen of the game, run by the TGameStateManager. Input should be ignored while
    /// IsGameTransiting() is true.
    /// </summary>
    public class TGameState
    {
        protected TBaseGame mBaseGame;

        private TGameStateManager mGameStateManager;
        private TGUIManager mGUIManager;

        private bool mIsGameStarted;
        private bool mIsGamePaused;
        private bool mNeedWorldUpdate = true;
        private bool mIsGameEntering;
        private bool mIsGameExiting;

        public TGameState()
        {
        }

        /// <summary>
        /// Every state starts with its own, empty GUI manager.
        /// </summary>
        public virtual void OnEnter(TGameStateManager gameStateManager)
        {
            mGameStateManager = gameStateManager;
            mBaseGame = gameStateManager.BaseGame;
            mGUIManager = new TGUIManager(mBaseGame);
        }

        public virtual void OnExit()
        {
        }

        public virtual void Update(float dt)
        {
        }

        /// <summary>
        /// Runs before the scene is drawn, for the state's own render passes.
        /// </summary>
        public virtual void Draw(float dt)
        {
        }

        /// <summary>
        /// Runs after the scene is drawn, for the 2D interface.
        /// </summary>
        public virtual void DrawInterface(float dt)
        {
        }

        /// <summary>
        /// True until the state has marked itself started, and while it fades in or out.
        /// </summary>
        protected bool IsGameTransiting()
        {
            return !mIsGameStarted || mIsGameEntering || mIsGameExiting;
        }

        /// <summary>
        /// This state fades out, then the given one is entered.
        /// </summary>
        protected void SetActiveGameState(TGameState gameState)
        {
            mGameStateManager.SetActiveGameState(gameState);
        }

        /// <summary>
        /// Removes the scene nodes, the world, the materials and the GUI left by earlier states.
        /// </summary>
        protected internal void ResetWorldAndUnloadResources()
        {
            mBaseGame.SceneManager.Clear();
            mBaseGame.WorldManager = null;
            mBaseGame.MaterialManager.ClearAllMaterial();
            mGUIManager = new TGUIManager(mBaseGame);
        }

        public TBaseGame BaseGame { get { return mBaseGame; } }
        public TGameStateManager GameStateManager { get { return mGameStateManager; } }
        public TGUIManager GUIManager { get { return mGUIManager; } }

        public bool IsGameEntering { get { return mIsGameEntering; } internal set { mIsGameEntering = value; } }
        public bool IsGameExiting { get { return mIsGameExiting; } internal set { mIsGameExiting = value; } }

        protected bool IsGameStarted { get { return mIsGameStarted; } set { mIsGameStarted = value; } }

        public bool IsGamePaused { get { return mIsGamePaused; } protected set { mIsGamePaused = value; } }

        /// <summary>
        /// While false the game does not update the world.
        /// </summary>
        public bool NeedWorldUpdate { get { return mNeedWorldUpdate; } protected set { mNeedWorldUpdate = value; } }
    }
}
