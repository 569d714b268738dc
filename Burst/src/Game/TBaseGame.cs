using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Burst.Scene;
using Burst.Graphics;
using Burst.Resource;

namespace Burst.Game
{
    /// <summary>
    /// Base of the game: owns the engine managers and runs one frame as input, active state, world,
    /// scene graph, then the scene, the state's interface and the debug text.
    /// </summary>
    public class TBaseGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Skin indices of the GUI managers; every state adds "Texture/InterfaceExport" first.
        /// </summary>
        public enum ESkinEnum
        {
            InterfaceExport = 0
        }

        private GraphicsDeviceManager mGraphics;
        private SpriteBatch mSpriteBatch;
        private SpriteFont mDebugFont;
        private GameTime mCurrentGameTime;

        private TInputManager mInputManager;
        private TStorageDeviceManager mStorageDeviceManager;
        private TSceneManager mSceneManager;
        private TEffectManager mEffectManager;
        private TRenderManager mRenderManager;
        private TMaterialManager mMaterialManager;
        private TMeshManager mMeshManager;
        private TLineManager mLineManager;
        private TWorldManager mWorldManager;
        private TSkyBox mSkyBox;

        private bool mIsMusicEnabled = true;
        private string mDebugString = string.Empty;

        /// <summary>
        /// Created in LoadContent, so it exists once base.Initialize has returned.
        /// </summary>
        protected TGameStateManager mGameStateManager;

        public TBaseGame(string windowTitle)
        {
            // The layout of every screen assumes a 1280x720 back buffer.
            mGraphics = new GraphicsDeviceManager(this);
            mGraphics.PreferredBackBufferWidth = 1280;
            mGraphics.PreferredBackBufferHeight = 720;

            Window.Title = windowTitle;
            Content.RootDirectory = "Content";

            // The Guide (storage selector, marketplace) needs the gamer services running.
            Components.Add(new GamerServicesComponent(this));
        }

        protected override void Initialize()
        {
            mInputManager = new TInputManager();
            mStorageDeviceManager = new TStorageDeviceManager();

            // Calls LoadContent, which builds the graphics managers and the state manager.
            base.Initialize();

            // Asked once at start, so saved high scores can load before a name is entered.
            mStorageDeviceManager.PromptForDevice();
        }

        protected override void LoadContent()
        {
            mSpriteBatch = new SpriteBatch(GraphicsDevice);
            mDebugFont = Content.Load<SpriteFont>("Arial");

            mSceneManager = new TSceneManager();
            mEffectManager = new TEffectManager(Content, GraphicsDevice);
            // The render manager reads the device, content, scene and effect managers from this
            // game, and the material manager needs the render manager.
            mRenderManager = new TRenderManager(this);
            mMaterialManager = new TMaterialManager(Content, mEffectManager, mRenderManager);
            mMeshManager = new TMeshManager(Content);
            mLineManager = new TLineManager(GraphicsDevice);

            mGameStateManager = new TGameStateManager(this);

            base.LoadContent();
        }

        protected override void UnloadContent()
        {
            mRenderManager.Dispose();

            base.UnloadContent();
        }

        protected override void Update(GameTime gameTime)
        {
            mCurrentGameTime = gameTime;
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            mInputManager.Update();
            mGameStateManager.Update(dt);

            // The world stands still while the state turns its update off or is paused.
            TGameState gameState = mGameStateManager.ActiveGameState;
            if (mWorldManager != null && gameState.NeedWorldUpdate && !gameState.IsGamePaused)
            {
                mWorldManager.Update(dt);
            }

            // Node transforms follow the world, then the camera's render list is rebuilt.
            mSceneManager.Update();

            base.Update(gameTime);
        }

        protected override void Draw(GameTime gameTime)
        {
            mCurrentGameTime = gameTime;
            float dt = (float)gameTime.ElapsedGameTime.TotalSeconds;

            GraphicsDevice.Clear(Color.Black);

            // The state's 3D passes (reflection maps) come before the scene that uses them.
            mGameStateManager.Draw(dt);

            TCamera camera = mSceneManager.ActiveCamera;
            // Screens without a camera (title, menus) draw only their interface.
            if (camera != null)
            {
                mRenderManager.DrawScene(dt, mSkyBox);

                if (mWorldManager != null)
                {
                    mWorldManager.DrawAllBoxBodies();
                }

                Matrix view = camera.View;
                Matrix projection = camera.Projection;
                mLineManager.Draw(ref view, ref projection);

                mRenderManager.PostDraw();
            }

            mGameStateManager.DrawInterface(dt);

            if (mDebugString.Length > 0)
            {
                mSpriteBatch.Begin();
                mSpriteBatch.DrawString(mDebugFont, mDebugString, new Vector2(20, 20), Color.White);
                mSpriteBatch.End();

                // Callers append to it every frame.
                mDebugString = string.Empty;
            }

            base.Draw(gameTime);
        }

        public void SetActiveCamera(TCamera camera)
        {
            mSceneManager.ActiveCamera = camera;
        }

        /// <summary>
        /// Plays the song asset through the media player, unless music is disabled.
        /// </summary>
        public void PlayMusic(string assetName)
        {
            if (mIsMusicEnabled)
            {
                Song song = Content.Load<Song>(assetName);
                MediaPlayer.IsRepeating = true;
                MediaPlayer.Play(song);
            }
        }

        public void SetMusicVolume(float volume)
        {
            MediaPlayer.Volume = volume;
        }

        /// <summary>
        /// Opens the marketplace; the full version is unlocked by the platform, not here.
        /// </summary>
        public void Purchase(PlayerIndex playerIndex)
        {
            Guide.ShowMarketplace(playerIndex);
        }

        //-----------------------properties----------------------------
        public ContentManager ContentManager { get { return Content; } }
        public SpriteBatch SpriteBatch { get { return mSpriteBatch; } }
        public Viewport Viewport { get { return GraphicsDevice.Viewport; } }
        public GameTime CurrentGameTime { get { return mCurrentGameTime; } }

        public TInputManager InputManager { get { return mInputManager; } }
        public TStorageDeviceManager StorageDeviceManager { get { return mStorageDeviceManager; } }
        public TSceneManager SceneManager { get { return mSceneManager; } }
        public TEffectManager EffectManager { get { return mEffectManager; } }
        public TRenderManager RenderManager { get { return mRenderManager; } }
        public TMaterialManager MaterialManager { get { return mMaterialManager; } }
        public TMeshManager MeshManager { get { return mMeshManager; } }
        public TLineManager LineManager { get { return mLineManager; } }

        public TWorldManager WorldManager { get { return mWorldManager; } set { mWorldManager = value; } }

        /// <summary>
        /// Null draws no sky box.
        /// </summary>
        public TSkyBox SkyBox { get { return mSkyBox; } set { mSkyBox = value; } }

        /// <summary>
        /// Turning music off also stops the song that is playing.
        /// </summary>
        public bool IsMusicEnabled
        {
            get { return mIsMusicEnabled; }
            set
            {
                mIsMusicEnabled = value;

                if (!mIsMusicEnabled)
                {
                    MediaPlayer.Stop();
                }
            }
        }

        public float MusicVolume { get { return MediaPlayer.Volume; } }

        /// <summary>
        /// Drawn at the end of the frame, then cleared.
        /// </summary>
        public string DebugString { get { return mDebugString; } set { mDebugString = value; } }
    }
}
