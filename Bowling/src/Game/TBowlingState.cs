/*
 * Runs one bowling session from entry to exit. OnEnter builds a fresh physics world with the lane
 * colliders, loads the lane scene and its materials, lays out the ten pin spots, the on-screen pin
 * indicators and HUD rectangles, and creates the replay slots, the pause menu and the messenger.
 * Each frame Update sends input either to the pause GUI and volume tuning or to gameplay input,
 * mStateMachine.Update and the messenger. The public helpers form the turn cycle: ThrowBall spawns
 * the ball, starts recording and enters BallThrown; IsThrowEnded polls physics; AddScore turns
 * fallen pins into a score and effects; ToNextBall and ToNextPlayer move the turn on. These
 * helpers share the pin slot arrays, indexed by each pin's UserIndex, plus mActivePlayerIndex into
 * mControllers and the replay slots filled between StartRecord and StartReplay. Draw renders a
 * mirrored reflection map and scrolls an animated texture, and DrawInterface layers state text,
 * messages, the pause menu and the how-to-play image.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;

using Oops.Xna.Framework;
using Oops.Xna.Framework.Physics;

using Burst;
using Burst.GUI;
using Burst.Game;
using Burst.Game.Oops;
using Burst.Scene;
using Burst.Audio;
using Burst.Graphics;

namespace Bowling.Game
{
    /// <summary>
    /// common class for all bowling states
    /// </summary>
    public class TBowlingState : TGameState
    {
        /// <summary>
        /// Created fresh in OnEnter with a pin collision callback bound to this state, and
        /// installed as the game's WorldManager; every lane collider, pin and ball in this class is
        /// added through it.
        /// </summary>
        protected TOopsWorldManager mWorldManager;
        /// <summary>
        /// Borrowed from the game in OnEnter; pins and the ball hang their scene nodes under its
        /// root node.
        /// </summary>
        protected TSceneManager mSceneManager;

        // camera
        protected TCamera mCamera;
        /// <summary>
        /// Preset camera positions filled in OnEnter. Index 0 is the start view that EndReplay
        /// returns to, and StartReplay picks index 1, 2 or 3 at random.
        /// </summary>
        protected Vector3[] mCameraPositions;

        /// <summary>
        /// Copied once in OnEnter; every HUD rectangle and position below is computed from this
        /// copy.
        /// </summary>
        protected Viewport mViewport;
        /// <summary>
        /// Half the viewport size using integer division; a 1280x720 viewport gives (640, 360).
        /// Most HUD drawing is placed as offsets from this point.
        /// </summary>
        protected Point mCenter;
        
        /// <summary>
        /// The lane scene model. AddLaneMesh overrides its material slots 2, 4, 5 and 8;
        /// UpdateReflectionMap writes slots 2 and 5 and UpdateMovingBoard writes slot 8 every
        /// frame.
        /// </summary>
        protected TMeshEntity mSceneMeshEntity;

        // reflection map
        private RenderTarget2D mReflectionTarget;
        
        // pins
        protected Vector3[] mPinPositions;
        /// <summary>
        /// Live pin objects in spawn order. Each pin's UserIndex points back to its slot in
        /// mPinPositions, mIsPinValid and mPinIndicatorPoints, and its position in this list
        /// chooses its replay slot in StartRecord.
        /// </summary>
        protected List<TOopsWorldObject> mPins = new List<TOopsWorldObject>();

        /// <summary>
        /// Screen positions of the ten indicator circles, in the same slot order as mPinPositions,
        /// so slot 0 is the head pin.
        /// </summary>
        protected Vector2[] mPinIndicatorPoints;
        /// <summary>
        /// Per pin slot, true while that pin counts as standing. AddPin sets it, UpdatePinValid
        /// only ever clears it, and AddValidPins, GetValidPinCount, AddScore, IsThrowEnded and
        /// DrawPinIndicator read it. RemoveAllPins leaves it unchanged.
        /// </summary>
        protected bool[] mIsPinValid;

        /// <summary>
        /// X is the launch speed at power 0 and Y the speed at power 1. ThrowBall interpolates
        /// linearly between them, so power 0.5 gives 100 + 80 * 0.5 = 140.
        /// </summary>
        private Vector2 mPowerRange = new Vector2(100.0f, 180.0f);

        // ball
        private TOopsWorldObject mBallObject;

        // players
        protected int mActivePlayerIndex;
        /// <summary>
        /// One controller per player, selected by mActivePlayerIndex. ActiveController indexes this
        /// list directly, so it must hold an entry at that index before ThrowBall, the Draw helpers
        /// or UpdateAdjust run.
        /// </summary>
        protected List<TController> mControllers = new List<TController>();

        /// <summary>
        /// The throw spot handed to a player by EnablePlayer each time their turn starts. It is set
        /// in OnEnter to the lane's X and Z.
        /// </summary>
        protected Vector3 mCenterThrowPosition;

        /// <summary>
        /// Set to 33 and 143 in OnEnter. This class only exposes it through ThrowPositionRange.
        /// </summary>
        protected Vector2 mThrowPositionRange;

        /// <summary>
        /// Zero-based frame and ball numbers copied from the active controller's score when
        /// SetState enters ShowScore. DrawThrowInfo shows each value plus one.
        /// </summary>
        protected int mCurrentFrame;
        protected int mCurrentBall;

        /// <summary>
        /// Seconds since the last ThrowBall. UpdateBallThrown adds to it and IsThrowEnded compares
        /// it with sThrowBallTimeout.
        /// </summary>
        private float mThrowBallDuration;

        protected static float sTimeOut = 10f;
        /// <summary>
        /// After this many seconds of ball flight, IsThrowEnded reports the throw as finished
        /// whatever the pins are doing.
        /// </summary>
        protected static float sThrowBallTimeout = 20f;

        /// <summary>
        /// AddCheerSound plays one cue picked at random from this list and one from
        /// sCheerSoundNames.
        /// </summary>
        private static string[] sClapSoundNames = new string[3]{
            "SE_12a",
            "SE_12b",
            "SE_12c" };

        /// <summary>
        /// The second random pool used by AddCheerSound, alongside the clap list.
        /// </summary>
        private static string[] sCheerSoundNames = new string[6]{
            "SE_13a",
            "SE_13b",
            "SE_13c",
            "SE_13d",
            "SE_13e",
            "SE_13f" };


        // interface
        private Rectangle[] mPlayerNameRects;
        /// <summary>
        /// Three pieces each (left cap, middle, right cap) for the throw info row under the player
        /// name bar. OnEnter lays them out.
        /// </summary>
        private Rectangle[] mThrowInfoRects;
        /// <summary>
        /// Three overlapping small bars used by DrawScoreThumb, one for each of the three frames it
        /// shows.
        /// </summary>
        private Rectangle[] mSmallScoreBarRects;
   
        // thumb shot replay objects
        private TReplayObjects[] mReplayObjects;
        /// <summary>
        /// Number of replay slots filled by the last StartRecord: the pin count plus one for the
        /// ball. Record, Replay and EndReplay only loop up to this count.
        /// </summary>
        private int mActiveReplayObjectCount;

        // state machine testing
        public enum TState
        {
            /// <summary>
            /// Entering ShowScore through SetState also snapshots the current frame and ball for
            /// the HUD.
            /// </summary>
            ShowScore,
            Adjust,
            BallThrown,
            Replay,
            ShowResult,

            /// <summary>
            /// Not a state of its own. Because enum members number from 0, its value equals the
            /// number of states above it, which is 5.
            /// </summary>
            StateCount
        }

        // state
        protected TState mState;
        /// <summary>
        /// Keyed by the int value of TState. SetState updates both this machine and mState.
        /// ToNextState, called from keyboard or gamepad input, advances only the machine.
        /// </summary>
        protected TStateMachine mStateMachine;

        // interface
        protected TMessenger mMessenger;
        /// <summary>
        /// Cleared by InitPins. Otherwise it is only read and written through the
        /// HasPlayedStrikeSound property.
        /// </summary>
        protected bool mHasPlayedStrikeSound;

        // pause menu
        protected bool mIsTuningMusicVolume;
        /// <summary>
        /// While this is true, UpdateVolume turns left and right input into sound volume changes,
        /// and UpdateSoundButton disables vertical focus moves in the GUI.
        /// </summary>
        protected bool mIsTuningSoundVolume;
        /// <summary>
        /// Kept so that UpdateVolume and UpdateMusicButton can rewrite this button's text as the
        /// volume changes.
        /// </summary>
        protected TButton mMusicVolumeButton;
        /// <summary>
        /// Kept for the same reason as the music button, but rewritten by UpdateVolume and
        /// UpdateSoundButton.
        /// </summary>
        protected TButton mSoundVolumeButton;
        /// <summary>
        /// Passed to BaseGame.PlayMusic when the pause menu turns music back on.
        /// </summary>
        protected string mMusicFileName;
        
        /// <summary>
        /// Seeded from the clock in OnEnter. It drives the moving board's pauses and direction, the
        /// replay camera choice and the cheer sound choice.
        /// </summary>
        protected Random mRandom;

        // gui
        protected TGUILayout mPauseMenuLayout;
        
        // animated effect
        private string mMusicVolumeText = "Music Volume: ";
        /// <summary>
        /// Prefix used while the volume is not being tuned; the tuning text in UpdateVolume uses
        /// its own "&lt;&lt; ... &gt;&gt;" form instead.
        /// </summary>
        private string mSoundVolumeText = "Sound Effect Volume: ";
        /// <summary>
        /// Chooses whether UpdateMovingBoard scrolls the U or the V offset. It is rolled again near
        /// the end of each pause.
        /// </summary>
        protected bool mIsMovingHorizontal = true;
        /// <summary>
        /// Either +1 or -1. UpdateMovingBoard flips it each time the V offset reaches an end of its
        /// range, which makes the vertical scroll bounce.
        /// </summary>
        protected float mMovingUpFlag = 1f;

        /// <summary>
        /// Cached once in AddLaneMesh from material slot 8. UpdateMovingBoard writes the current
        /// offsets into them every frame.
        /// </summary>
        protected EffectParameter mUTexCoordOffsetParam;
        protected EffectParameter mVTexCoordOffsetParam;

        /// <summary>
        /// The U offset wraps within [-1, 0). The V offset moves back and forth between about -0.5
        /// and 0.
        /// </summary>
        protected float mUTexCoordOffset;
        protected float mVTexCoordOffset;

        /// <summary>
        /// While this is above zero, both offsets stay still. It is counted down by dt and reset to
        /// 2 to 4 seconds whenever a scroll completes.
        /// </summary>
        protected float mMoveTexCoordStopTime;

        // how to play image
        private TImageShower mHowToPlayShower;
        
        /// <summary>
        /// The order matters. Later steps read what earlier ones build, for example
        /// InitPinIndicators uses mViewport and InitPinPositions runs before any pin can be added.
        /// </summary>
        public override void OnEnter(TGameStateManager gameStateManager)
        {
            base.OnEnter(gameStateManager);

            // Ticks is a long. The int cast keeps only its low 32 bits in C#'s default unchecked
            // context.
            mRandom = new Random((int)DateTime.Now.Ticks);
            
            TBaseGame game = GameStateManager.BaseGame;

            // Replacing game.WorldManager makes this state's world the one that the game's world
            // update steps.
            mWorldManager = new TOopsWorldManager(game, new TPinCollisionCallback(this));
            game.WorldManager = mWorldManager;
            mWorldManager.Physics.Speed = 20.0f;
        
            mSceneManager = game.SceneManager;

            // Mostly downward light, tilted slightly toward -X and -Z. Normalize turns it into a
            // unit vector before it is stored.
            Vector3 dir = new Vector3(-0.1f, -0.8f, -0.1f);
            dir.Normalize();
            TRenderManager.sSunDirection = dir;
            TRenderManager.sSunColor = Color.White;

            // Preset 0 sits behind the throw line near Z -300. The others sit near the pins, which
            // start at Z -2223.2.
            mCameraPositions = new Vector3[]{
                new Vector3(88, 40, -300),
                new Vector3(88, 40, -1800),
                new Vector3(0, 50, -1800),
                new Vector3(250, 70, -1600) };
       
            mCamera = new TCamera();
            mCamera.Position = mCameraPositions[0];            
            game.SetActiveCamera(mCamera);
            // 40 degree field of view with the viewport's aspect ratio. The 5000 far plane covers
            // the whole lane, which runs past Z -2300.
            mCamera.SetFOV(
                MathHelper.ToRadians(40.0f),
                game.Viewport.Width / (float)game.Viewport.Height,
                0.5f, 5000.0f);
            mViewport = game.Viewport;
            mCenter = new Point(mViewport.Width / 2, mViewport.Height / 2);
                     
            // Square 512x512 target in the back buffer format. It copies the depth buffer's
            // multisample type and quality so that UpdateReflectionMap can bind that depth buffer
            // alongside it.
            PresentationParameters p = game.GraphicsDevice.PresentationParameters;
            int reflectionMapSize = 512;
            DepthStencilBuffer buffer = game.RenderManager.DepthStencilBuffer;
            mReflectionTarget = new RenderTarget2D(game.GraphicsDevice, reflectionMapSize, reflectionMapSize, 1, p.BackBufferFormat,
                buffer.MultiSampleType, buffer.MultiSampleQuality);
            
            
            // The visual mesh sits at the origin. The colliders added next are placed relative to
            // (88, 0, -423), which is also the throw spot's X and Z.
            AddLaneMesh(Vector3.Zero);

            // add collision walls
            Vector3 laneRelativePosition = new Vector3(88, 0, -423);
            AddLane(laneRelativePosition);

            // init pin positions
            InitPinPositions(new Vector3(88, 19f, -2223.2f));

            // init pin indicators
            InitPinIndicators(new Vector2(mViewport.Width / 2 - 400, mViewport.Height / 2 - 50));
            
            // set ball throwing position
            mCenterThrowPosition = new Vector3(88, 10, -423f);
            // Throw range values exposed through ThrowPositionRange.
            mThrowPositionRange.X = 33.0f;
            mThrowPositionRange.Y = 143f;

            // calcuate rectangles used on the top of screen
            Rectangle[] topRects = TRect.sRects[(int)TRect.TRectsType.BlackBowlingBar];
            // The white bar's pieces are used both for the right cap of the name row and for every
            // piece of the throw info row.
            Rectangle[] bottomRects = TRect.sRects[(int)TRect.TRectsType.WhiteBar];
            // The name bar starts 520 left of and 300 above the centre. It is 350 wide and as tall
            // as the black bar's first piece.
            Point barLeftTop = new Point(mViewport.Width / 2 - 520, mViewport.Height / 2 - 300);
            Point barSize = new Point(350, topRects[0].Height);
            // Left cap from the black bar's first piece, a middle piece that fills the rest of the
            // 350 width, and a right cap sized from the white bar's third piece and ending at the
            // bar's right edge.
            mPlayerNameRects = new Rectangle[3];
            mPlayerNameRects[0] = new Rectangle(barLeftTop.X, barLeftTop.Y, topRects[0].Width, barSize.Y);
            mPlayerNameRects[1] = new Rectangle(barLeftTop.X + topRects[0].Width, barLeftTop.Y, barSize.X - topRects[0].Width - bottomRects[0].Width, barSize.Y);
            mPlayerNameRects[2] = new Rectangle(barLeftTop.X + barSize.X - bottomRects[2].Width, barLeftTop.Y, bottomRects[2].Width, barSize.Y);
            // The throw info row sits 2 px further right and one bar height lower, directly under
            // the name row.
            barLeftTop.X += 2;
            barLeftTop.Y += barSize.Y;
            mThrowInfoRects = new Rectangle[3];
            mThrowInfoRects[0] = new Rectangle(barLeftTop.X, barLeftTop.Y, bottomRects[0].Width, barSize.Y);
            mThrowInfoRects[1] = new Rectangle(barLeftTop.X + bottomRects[0].Width, barLeftTop.Y, barSize.X - bottomRects[0].Width * 2, barSize.Y);
            mThrowInfoRects[2] = new Rectangle(barLeftTop.X + barSize.X - bottomRects[2].Width, barLeftTop.Y, bottomRects[2].Width, barSize.Y);

            // Each 71 px small bar starts 22 px before the previous one ends, so the three
            // overlap. Their X offsets are 0, 49 and 98.
            Point smallScoreBarSize = new Point(71, 38);
            barLeftTop = new Point(mCenter.X + 300 - 9, mCenter.Y - 225);
            mSmallScoreBarRects = new Rectangle[3];
            mSmallScoreBarRects[0] = new Rectangle(barLeftTop.X, barLeftTop.Y, smallScoreBarSize.X, smallScoreBarSize.Y);
            mSmallScoreBarRects[1] = new Rectangle(barLeftTop.X + smallScoreBarSize.X - 22, barLeftTop.Y, smallScoreBarSize.X, smallScoreBarSize.Y);
            mSmallScoreBarRects[2] = new Rectangle(barLeftTop.X + smallScoreBarSize.X * 2 - 44, barLeftTop.Y, smallScoreBarSize.X, smallScoreBarSize.Y);                         

            // create replay objects
            mReplayObjects = new TReplayObjects[11];
            // Eleven slots: up to ten pins plus the ball. StartRecord puts the ball in slot
            // mPins.Count.
            for (int i = 0; i < mReplayObjects.Length; i++)
            {
                mReplayObjects[i] = new TReplayObjects();
            }
                        
            // init states' states
            InitStates();

            // setup gui
            SetupGUI();
            
            // init messenger
            Texture2D bigWordsSkin = game.ContentManager.Load<Texture2D>("Texture/BigWords");
            // The two skins are added in this order: the big words texture first, then the
            // interface skin.
            mMessenger = new TMessenger(game.SpriteBatch);
            mMessenger.AddSkin(bigWordsSkin);
            mMessenger.AddSkin(GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport));

            // init how to play showing animation
            Texture2D howToPlayTex = game.ContentManager.Load<Texture2D>("Texture/HowToPlay");
            // Top-left corner that centres the image, using integer division.
            Vector2 howToPlayCenterPos = new Vector2(
                mViewport.Width / 2 - howToPlayTex.Width / 2, 
                mViewport.Height / 2 - howToPlayTex.Height / 2);
            // The how-to-play image slides in from x = -900 to the centred position at the same
            // height.
            mHowToPlayShower = new TImageShower(
                howToPlayTex, 
                new Vector2(-900f, howToPlayCenterPos.Y),
                howToPlayCenterPos);
        }

        public override void OnExit()
        {
            base.OnExit();

            // OnEnter creates a new reflection target on every entry.
            mReflectionTarget.Dispose();
        }
        
        /// <summary>
        /// update dt seconds
        /// </summary>
        /// <param name="dt">delta time</param>
        public override void Update(float dt)
        {
            // process pause logic first
            if (!IsGameTransiting())
            {
                // Snapshot taken before the toggles, so a change of pause state during this frame
                // can be detected below. F1 and Start both toggle, so pressing both in the same
                // frame cancels out.
                bool isPaused = IsGamePaused;
                TInputManager inputManager = BaseGame.InputManager;

                // check pressed buttons to pause/unpause game
                if (inputManager.HasKeyPressed(Keys.F1))
                {
                    IsGamePaused = !IsGamePaused;
                }

                if (inputManager.HasButtonPressedForAll(Buttons.Start))
                {
                    IsGamePaused = !IsGamePaused;
                }

                // if switched between pasued and unpaused status,
                // change gui layout
                if (IsGamePaused != isPaused)
                {
                    // Swaps between the pause menu layout and no layout, only on the frame the
                    // pause state actually changes.
                    if (IsGamePaused)
                    {
                        GUIManager.GUILayout = mPauseMenuLayout;
                    }
                    else
                    {
                        GUIManager.GUILayout = null;
                    }

                    // Drops any old focus and refocuses button (0, 0), so each pause opens with
                    // the same button focused.
                    if (mPauseMenuLayout.CurrentFocusButton != null)
                    {
                        mPauseMenuLayout.CurrentFocusButton.LostFocus();
                    }

                    mPauseMenuLayout.FocusButton(0, 0);

                    // leave unpaused status , unlock some button on menu
                    if (!IsGamePaused)
                    {
                        // Unpausing clears any volume tuning so that vertical menu navigation
                        // works again the next time the menu opens.
                        ResumeGame();
                    }
                }
            }


            // update only interface if game is paused
            if (IsGamePaused)
            {
                // While the how-to-play image is up, it alone receives input. The menu and volume
                // tuning wait until it closes.
                if (mHowToPlayShower.IsActive())
                {
                    mHowToPlayShower.Update(dt, BaseGame.InputManager);
                }
                else
                {
                    // The GUI is frozen during a state transition, but volume tuning keeps
                    // running.
                    if (!IsGameTransiting())
                    {
                        GUIManager.Update(dt);

                        // process gui sound
                        ProcessGuiSound();
                    }

                    // update tuning volume state
                    UpdateVolume(dt);
                }
            }
            else
            {
                // update sound effect state
                TAudioManager.AudioListener.Position = mCamera.Position;
                // The listener follows the camera, and audio updates only while the game is not
                // paused.
                TAudioManager.Update();
              
                // Input is skipped during transitions, but the state machine and messenger keep
                // advancing.
                if (!IsGameTransiting())
                {
                    // get input
                    ProcessInput(dt);
                }
               
                // update current state
                UpdateState(dt);

                // update messenger
                mMessenger.Update(dt);
            }
        }

        /// <summary>
        /// Clears both tuning flags before rewriting the buttons, so each button shows its plain
        /// "Volume: n%" text and vertical focus moves are enabled again.
        /// </summary>
        private void ResumeGame()
        {
            mIsTuningMusicVolume = false;
            mIsTuningSoundVolume = false;
            UpdateMusicButton();
            UpdateSoundButton();
        }

        /// <summary>
        /// Runs every paused frame. It only changes anything for the volume whose tuning flag was
        /// toggled on by its menu button.
        /// </summary>
        private void UpdateVolume(float dt)
        {
            // Half the full range per second. At 60 fps this is about 0.0083 per frame, so a full
            // sweep from 0 to 1 takes two seconds of holding.
            float deltaVolume = 0.5f * dt;

            if (mIsTuningMusicVolume)
            {
                float musicVolume = BaseGame.MusicVolume;
                // Left is tested first, so holding both directions lowers the volume.
                if (HasLeftAction())
                {
                    musicVolume -= deltaVolume;
                }
                else if (HasRightAction())
                {
                    musicVolume += deltaVolume;
                }

                // Clamped to 0..1 before it is applied. The percentage below truncates, so 0.999
                // shows as 99%.
                musicVolume = MathHelper.Clamp(musicVolume, 0f, 1f);
                BaseGame.SetMusicVolume(musicVolume);

                StringBuilder builder = new StringBuilder();
                int volumeInt = (int)(musicVolume * 100.0f);
                builder.Append("<< Music Volume: ");
                builder.Append(volumeInt);
                builder.Append("% >>");
                mMusicVolumeButton.ButtonText = builder.ToString();
            }

            // Independent of the music block, so both volumes change together if both flags are
            // on.
            if (mIsTuningSoundVolume)
            {
                float soundVolume = TAudioManager.Volume;
                if (HasLeftAction())
                {
                    soundVolume -= deltaVolume;
                }
                else if (HasRightAction())
                {
                    soundVolume += deltaVolume;
                }
                soundVolume = MathHelper.Clamp(soundVolume, 0f, 1f);
                TAudioManager.SetSoundVolume(soundVolume);

                StringBuilder builder = new StringBuilder();
                int volumeInt = (int)(soundVolume * 100.0f);
                builder.Append("<< Sound Effect Volume: ");
                builder.Append(volumeInt);
                builder.Append("% >>");
                mSoundVolumeButton.ButtonText = builder.ToString();
            }
        }

        /// <summary>
        /// A connected gamepad takes precedence. The D-pad or a left stick X below -0.4 counts, and
        /// the keyboard Left key is ignored while any pad is connected.
        /// </summary>
        private bool HasLeftAction()
        {
            TInputManager inputManager = BaseGame.InputManager;

            if (inputManager.GetConnectedGamePadCount() > 0)
            {
                if (inputManager.IsButtonDownForAll(Buttons.DPadLeft) ||
                    inputManager.IsLeftThumbStickXSmallerThan(-0.4f))
                {
                    return true;
                }
            }
            else
            {
                if (inputManager.CurrentKeyboardState.IsKeyDown(Keys.Left))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirror of HasLeftAction. The D-pad or a stick X above 0.4 counts when a pad is
        /// connected, and the Right key otherwise.
        /// </summary>
        private bool HasRightAction()
        {
            TInputManager inputManager = BaseGame.InputManager;

            if (inputManager.GetConnectedGamePadCount() > 0)
            {
                if (inputManager.IsButtonDownForAll(Buttons.DPadRight) ||
                    inputManager.IsLeftThumbStickXGreaterThan(0.4f))
                {
                    return true;
                }
            }
            else
            {
                if (inputManager.CurrentKeyboardState.IsKeyDown(Keys.Right))
                {
                    return true;
                }
            }

            return false;
        }

        public override void Draw(float dt)
        {
            // The base scene draw runs before the reflection map is rendered. This also happens
            // while paused, so the reflections and the moving board keep updating under the menu.
            base.Draw(dt);

            // draw reflection map
            UpdateReflectionMap();

            // update moving board
            UpdateMovingBoard(dt);
        }
        
        /// <summary>
        /// Draws in layers: state machine output and messages in one alpha batch, additive glow
        /// messages in a second, then the pause GUI, then the how-to-play image on top of
        /// everything.
        /// </summary>
        public override void DrawInterface(float dt)
        {
            base.DrawInterface(dt);

            SpriteBatch spriteBatch = BaseGame.SpriteBatch;

            spriteBatch.Begin();

            // draw state message
            mStateMachine.Draw();

            // draw messages
            mMessenger.Draw();

            spriteBatch.End();

            // draw grow image message alone
            spriteBatch.Begin(SpriteBlendMode.Additive);
            // The additive blend makes the glow images brighten whatever lies beneath them.
            mMessenger.DrawAddictive();
            spriteBatch.End();

            // draw interface used when game paused
            if (IsGamePaused)
            {
                GUIManager.Draw(dt);           
            }

            // draw interface of how to play image
            spriteBatch.Begin();
            // Begin and End run every frame even when the image is inactive, which keeps the batch
            // calls paired.
            if (mHowToPlayShower.IsActive())
            {
                mHowToPlayShower.Draw(spriteBatch);
            }
            spriteBatch.End();
        }
                      
        /// <summary>
        /// Builds the static box colliders around the lane. Each box is passed a centre and a size,
        /// and every centre is an offset from bottomCenter. Z runs negative toward the pins.
        /// </summary>
        protected void AddLane(Vector3 bottomCenter)
        {
            float laneLength = 1887;
            float laneWidth = 450.0f;

            float totalLaneWidth = 110.0f;

            float gutterWidth = 72.0f;
            float gutterHeight = 49.0f;
            float gutterMargin = 21.6f;

            // How far the gutter boxes are set below the lane boxes.
            float bedDownDistance = 3.75f;

            float wallHeight = 45f;
            float halfWallHeigt = wallHeight / 2.0f;
            float backDoorWidth = 10.0f;
            float backDoorHeight = 6.8f;
            float middleDoorWidth = 23f;

            float topWallWidth = 10.6f;
            float topWallHeight = 5.3f;
            float topWallSegment = 10f;

            Vector3 position = Vector3.Zero;

            //enter door
            position = bottomCenter;
            position.Y -= halfWallHeigt;
            position.Z += laneWidth / 2.0f;
            // Box ahead of the throw line (+Z). Its width is 110 + 2 * 21.6 + 2 * 10 = 173.2, and
            // it is centred 225 units forward and half a wall height down.
            mWorldManager.AddBoxCollider(position, new Vector3(totalLaneWidth + gutterMargin * 2.0f + backDoorWidth * 2.0f, wallHeight, laneWidth));

            // left entry wall
            position = bottomCenter;
            position.Y -= halfWallHeigt;
            position.Z -= laneLength / 2.0f;
            // Main lane box, 110 wide and 1887 long, centred 943.5 units toward the pins.
            mWorldManager.AddBoxCollider(position, new Vector3(totalLaneWidth, wallHeight, laneLength));
            
            
            // pin side door
            position = bottomCenter;
            // Narrow 10 wide strip at X +81.6 (55 + 21.6 + 5). It is 100 units longer than the
            // lane, so it reaches past the pin deck.
            position.X += totalLaneWidth / 2.0f + gutterMargin + backDoorWidth / 2.0f;
            position.Z -= (laneLength + 100) / 2.0f;            
            mWorldManager.AddBoxCollider(position, new Vector3(backDoorWidth, backDoorHeight, laneLength + 100.0f));

            // ball side door
            position = bottomCenter;
            // Same length as the pin side strip, but 23 wide and placed at X -88.1 (55 + 21.6 +
            // 11.5).
            position.X -= totalLaneWidth / 2.0f + gutterMargin + middleDoorWidth / 2.0f;
            position.Z -= (laneLength + 100) / 2.0f;
            mWorldManager.AddBoxCollider(position, new Vector3(middleDoorWidth, backDoorHeight, laneLength + 100.0f));
           
            // right gutter
            position = bottomCenter;
            // Each gutter box is 53.2 wide (2 * 21.6 + 10) and sits at X +81.6 or -81.6. It is
            // lowered an extra 3.75 below the lane boxes so the gutters form a step down.
            position.X += totalLaneWidth / 2.0f + gutterMargin + backDoorWidth / 2.0f;
            position.Y -= halfWallHeigt + bedDownDistance;
            position.Z -= laneLength / 2.0f;
            mWorldManager.AddBoxCollider(position, new Vector3(gutterMargin * 2.0f + backDoorWidth, wallHeight, laneLength));

            // left gutter
            position = bottomCenter;
            position.X -= totalLaneWidth / 2.0f + gutterMargin + backDoorWidth / 2.0f;
            position.Y -= halfWallHeigt + bedDownDistance;
            position.Z -= laneLength / 2.0f;
            mWorldManager.AddBoxCollider(position, new Vector3(gutterMargin * 2.0f + backDoorWidth, wallHeight, laneLength));

            // right lane
            position = bottomCenter;
            // Neighbouring lane boxes at X +163.2 and at X -176.2. The left one is offset by
            // middleDoorWidth instead of backDoorWidth.
            position.X += gutterMargin * 2.0f + backDoorWidth + totalLaneWidth;
            position.Y -= halfWallHeigt;
            position.Z -= laneLength / 2.0f;
            mWorldManager.AddBoxCollider(position, new Vector3(totalLaneWidth, wallHeight, laneLength));

            // left lane
            position = bottomCenter;
            position.X -= gutterMargin * 2.0f + middleDoorWidth + totalLaneWidth;
            position.Y -= halfWallHeigt;
            position.Z -= laneLength / 2.0f;
            mWorldManager.AddBoxCollider(position, new Vector3(totalLaneWidth, wallHeight, laneLength));

            // add side valid collider
            position = bottomCenter;
            // Box just past the lane's end, centred at Z -1923 (1887 + 36) and Y -73.5, and 153.2
            // wide.
            position.Y += - gutterHeight * 1.5f;
            position.Z -= laneLength + gutterWidth / 2.0f;
            mWorldManager.AddBoxCollider(position, new Vector3(totalLaneWidth + gutterMargin * 2.0f, gutterHeight, gutterWidth));


            // add top wall collider
            position = bottomCenter;
            // Two tall side walls at the pin end: 180 high and 360 deep. They sit at X -88.6 and X
            // +81.6 and are 10.6 and 5.3 wide.
            position.X -= totalLaneWidth / 2.0f + gutterMargin + backDoorWidth + 2.0f;
            position.Z -= laneLength;
            mWorldManager.AddBoxCollider(position, new Vector3(topWallWidth, wallHeight * 4, gutterWidth * 5f));

            position = bottomCenter;
            position.X += totalLaneWidth / 2.0f + gutterMargin + backDoorWidth - 5.0f;
            position.Z -= laneLength;
            mWorldManager.AddBoxCollider(position, new Vector3(topWallHeight, wallHeight * 4, gutterWidth * 5f));
            
            position = bottomCenter;
            // Back wall across the full 173.2 width at Z -1964 (1887 + 72 + 5), 118 high and 10
            // deep.
            position.Z -= laneLength + gutterWidth + topWallSegment/2f;
            mWorldManager.AddBoxCollider(position, new Vector3(totalLaneWidth + gutterMargin * 2.0f + backDoorWidth * 2.0f, gutterHeight * 2 + 20f, topWallSegment));
                      
            position = bottomCenter;
            // Overhead box at Y +81.5 (49 + 10 + 22.5) above the pin end, 360 deep.
            position.Y += gutterHeight + 10f + wallHeight/2;
            position.Z -= laneLength;
            mWorldManager.AddBoxCollider(position, new Vector3(totalLaneWidth + gutterMargin * 2.0f, wallHeight, gutterWidth * 5f));
        }
 
        /// <summary>
        /// Loads the lane scene and assigns shaders and ambient occlusion textures. The material
        /// slot numbers follow the model's mesh order.
        /// </summary>
        protected void AddLaneMesh(Vector3 bottomCenter)
        {
            TBaseGame game = BaseGame;

            string path = "Scene/BowlingCenter";
            mSceneMeshEntity = new TMeshEntity(game.ContentManager.Load<Model>(path));
            TSceneNode sceneNode = BaseGame.SceneManager.CreateSceneNode("");
            sceneNode.AddEntity(mSceneMeshEntity);

            // Every material first gets PhongAO. Slots 2 and 5 then get the reflection shader fed
            // by UpdateReflectionMap, slot 4 gets PhongShade, and slot 8 gets the animated shader
            // fed by UpdateMovingBoard.
            mSceneMeshEntity.SetMaterial(BaseGame.MaterialManager, path, "Effect/PhongAO");
            mSceneMeshEntity.SetSubMaterial(2, BaseGame.MaterialManager, "Effect/PhongAOReflection");
            mSceneMeshEntity.SetSubMaterial(5, BaseGame.MaterialManager, "Effect/PhongAOReflection");
            mSceneMeshEntity.SetSubMaterial(4, BaseGame.MaterialManager, "Effect/PhongShade");

            mSceneMeshEntity.SetSubMaterial(8, BaseGame.MaterialManager, "Effect/PhongAOAnimated");

            // Cached once here so that UpdateMovingBoard can set the offsets each frame without
            // looking the parameters up by name.
            mUTexCoordOffsetParam = mSceneMeshEntity.Materials[8].EffectInstance.Parameters["uTexCoordOffset"];
            mVTexCoordOffsetParam = mSceneMeshEntity.Materials[8].EffectInstance.Parameters["vTexCoordOffset"];

            Texture2D defaultAO = game.ContentManager.Load<Texture2D>("Texture/DefaultAO");

            List<TMaterial> materials = mSceneMeshEntity.Materials;
            // Starts at 1, so material 0 keeps whatever its effect provides. The index i is used
            // for both the materials list and Model.Meshes.
            for (int i = 1; i < materials.Count; i++)
            {
                string name = mSceneMeshEntity.Model.Meshes[i].Name;

                // Meshes whose name contains none of the four words load "Scene/" + the text after
                // the first underscore + "_AO". For example, "A_Wood" loads "Scene/Wood_AO". With
                // no underscore, IndexOf gives -1, so the whole name is used.
                if ( !name.Contains("Arrow") && 
                    !name.Contains("Dots") &&
                    !name.Contains("Ceiling") &&
                    !name.Contains("Picture"))
                {
                    StringBuilder builder = new StringBuilder("Scene/");
                    name = name.Substring(name.IndexOf("_", StringComparison.Ordinal) + 1);
                        
                    builder.Append(name);
                    builder.Append("_AO");
                    materials[i].SetTexture(game.ContentManager.Load<Texture2D>(builder.ToString()), "aoTexture");
                }
                else if(!name.Contains("Ceiling"))
                {
                    // Arrow, Dots and Picture meshes share the default AO texture, and Ceiling
                    // meshes get no AO texture at all.
                    materials[i].SetTexture(defaultAO, "aoTexture");
                }
            }
        }
        
        /// <summary>
        /// add a pin to user index
        /// </summary>
        /// <param name="pinIndex">user index</param>
        protected void AddPin(int pinIndex)
        {
            // Spawns the pin for slot pinIndex at its rack position, marks the slot standing and
            // reshapes its collider. No check is made for a pin already present in that slot.
            Matrix orientation = Matrix.Identity;

            string meshPath = "Model//BowlingPin";
            // Box body with mass 360, placed at the slot's rack position.
            TOopsWorldObject pin = mWorldManager.AddBoxObject("", meshPath, 360,
                mPinPositions[pinIndex], orientation, Vector3.One);

            // add child to root
            mSceneManager.RootNode.AddChild(pin.SceneNode);

            // set body tag as the parent object
            pin.Body.Tag = pin;

            // The pin's first entity is assumed to be a TMeshEntity; if it were not, the cast
            // would give null and the next line would throw.
            TMeshEntity meshEntity = pin.SceneNode.Entities[0] as TMeshEntity;
            meshEntity.SetMaterial(BaseGame.MaterialManager, meshPath);
            meshEntity.Materials[0].DiffuseColor = Color.White;

            mPins.Add(pin);
            
            // add world objects user index
            pin.UserIndex = pinIndex;

            // register as valid
            mIsPinValid[pinIndex] = true;

            // change collider to cylinder
            CollisionBox collisionBox = pin.Body.CollisionGroup.CollisionShapes[0] as CollisionBox;
            // The box is narrowed to 30% in X and Z and offset down before
            // CalculateMassProperties, so the mass properties are taken from that shape. The
            // height cut and the new offset below come after that call.
            collisionBox.OffsetPosition.Y = -10f;
            collisionBox.Extents.X *= 0.3f;
            collisionBox.Extents.Z *= 0.3f;
            pin.Body.CalculateMassProperties(5.0f);

            // move center back
            collisionBox.Extents.Y *= 0.9f;
            collisionBox.OffsetPosition.Y = -2.02f;
          
            // set damping
            pin.Body.LinearDamping = 0.1f;
            // Light damping on both linear and angular motion.
            pin.Body.AngularDamping = 0.1f;

            // Scales whatever acceleration the body already has by 2.5.
            pin.Body.Acceleration *= 2.5f;
      
            // The pins use 1.5 for these thresholds, while ThrowBall gives the ball 3.0.
            pin.Body.AngularMotionThreshold = 1.5f;
            pin.Body.LinearMotionThreshold = 1.5f;

            // Shared surface values for the three spheres added below.
            float restuitution = 0.4f;
            float staticFriction = 0.2f;
            float dynamicFriction = 0.2f;

            // add some collider spheres
            CollisionSphere sphere = new CollisionSphere();
            // Three spheres stacked along the pin's axis: radius 5.1 at -12.5, radius 5.0 at -1
            // and radius 3.1 at +15. Together they round out the narrowed box.
            sphere.OffsetPosition = new Vector3(0, -12.5f, 0);
            sphere.Radius = 5.1f;
            sphere.Restitution = restuitution;
            sphere.StaticFriction = staticFriction;
            sphere.DynamicFriction = dynamicFriction;
            pin.Body.CollisionGroup.CollisionShapes.Add(sphere);

            sphere = new CollisionSphere();
            sphere.OffsetPosition = new Vector3(0, -1.0f, 0);
            sphere.Radius = 5.0f;
            sphere.Restitution = restuitution;
            sphere.StaticFriction = staticFriction;
            sphere.DynamicFriction = dynamicFriction;
            pin.Body.CollisionGroup.CollisionShapes.Add(sphere);

            sphere = new CollisionSphere();
            sphere.OffsetPosition = new Vector3(0, 15f, 0);
            sphere.Radius = 3.1f;
            sphere.Restitution = restuitution;
            sphere.StaticFriction = staticFriction;
            sphere.DynamicFriction = dynamicFriction;
            pin.Body.CollisionGroup.CollisionShapes.Add(sphere);

            // Runs last so that the spheres added above are tagged as Pin shapes as well as the
            // box.
            SetupCollisionIndex(pin, (int)TPinCollisionCallback.TCollisionType.Pin);
        }

        /// <summary>
        /// Spawns only the listed slots, in list order, so each slot's mPins position follows that
        /// order.
        /// </summary>
        protected void AddPins(int[] pinIndices)
        {
            for (int i = 0; i < pinIndices.Length; i++)
            {
                AddPin(pinIndices[i]);
            }
        }
        
        /// <summary>
        /// Spawns all ten slots without clearing first. The R key handler calls RemoveAllPins
        /// before this.
        /// </summary>
        protected void AddTenPins()
        {
            for (int i = 0; i < 10; i++)
            {
                AddPin(i);
            }
        }

        /// <summary>
        /// Removes the bodies and empties the list. mIsPinValid keeps its values, so AddValidPins
        /// can rebuild the standing set afterwards.
        /// </summary>
        public void RemoveAllPins()
        {
            for (int i = 0; i < mPins.Count; i++)
            {
                mWorldManager.RemoveWorldObject(mPins[i]);
            }

            mPins.Clear();
        }

        /// <summary>
        /// Safe to call with no ball. It nulls the field so IsThrowEnded and StartRecord never see
        /// a removed ball.
        /// </summary>
        public void RemoveBall()
        {
            if (mBallObject != null)
            {
                mWorldManager.RemoveWorldObject(mBallObject);
                mBallObject = null;
            }
        }
        
        /// <summary>
        /// create and throw a ball
        /// </summary>
        /// <param name="position">position</param>
        /// <param name="direction">direaction, normalized</param>
        /// <param name="power">power from 0 to 1</param>
        /// <param name="hook">acceleration factor for hook, right is postive</param>
        public void ThrowBall(Vector3 position, Vector3 direction, float power, float hook)
        {
            // remove old ball
            RemoveBall();
            
            // add ball
            float mass = 160f;
            // Radius 1.0 with mass 160. The mass properties are then recalculated with 70.5 below.
            float radius = 1.0f;

            string meshPath = "Model//BowlingBall";
            mBallObject = mWorldManager.AddSphereObject("Ball", meshPath, mass, position, radius);
            BaseGame.SceneManager.RootNode.AddChild(mBallObject.SceneNode);
            mBallObject.Body.CalculateMassProperties(70.50f);

            // Only the first collision shape gets these surface values.
            mBallObject.Body.CollisionShapes[0].StaticFriction = 0.2f;
            mBallObject.Body.CollisionShapes[0].DynamicFriction = 0.2f;
            mBallObject.Body.CollisionShapes[0].Restitution = 0.1f;

            mBallObject.Body.AngularMotionThreshold = 3.0f;
            mBallObject.Body.LinearMotionThreshold = 3.0f;

            // Tags every ball shape as Ball, so the pin collision callback can tell ball contacts
            // from pin contacts.
            SetupCollisionIndex(mBallObject, (int)TPinCollisionCallback.TCollisionType.Ball);
            TMeshEntity meshEntity = mBallObject.SceneNode.Entities[0] as TMeshEntity;
            meshEntity.SetMaterial(BaseGame.MaterialManager, meshPath, "Effect/PhongMarble");
            // The ball takes the colour of the player throwing it.
            meshEntity.Materials[0].DiffuseColor = ActiveController.Color;

            // Clears force, torque and orientation and resets the position so that nothing carries
            // over into the new throw.
            mBallObject.Body.Activate();
            mBallObject.Body.Force = Vector3.Zero;
            mBallObject.Body.Torque = Vector3.Zero;
            mBallObject.Body.Orientation = Matrix.Identity;
            mBallObject.Body.Position = position;
            // direction is expected to be unit length. Power is not clamped here, so 1.5 would
            // give 100 + 80 * 1.5 = 220.
            float powerDelta = mPowerRange.Y - mPowerRange.X;
            mBallObject.Body.Velocity = direction * (mPowerRange.X + powerDelta * power);
            // The whole acceleration is overwritten: Y becomes -9.8, X is the hook (a constant
            // sideways push, positive to the right) and Z is 0.
            mBallObject.Body.Acceleration.Y = -9.8f;
            mBallObject.Body.Acceleration.X = hook;
            mBallObject.Body.Acceleration.Z = 0;
            mBallObject.UserIndex = 0;

            // Reset before StartRecord so that the timeout in IsThrowEnded counts from this throw.
            mThrowBallDuration = 0f;

            // start record
            StartRecord();

            // StartRecord must run after the ball exists, because it records mBallObject's scene
            // node.
            SetState(TState.BallThrown);
        }
        
        /// <summary>
        /// setup the collision shapes' user index same as parent object's user index
        /// </summary>
        /// <param name="worldObject">parent object</param>
        public void SetupCollisionIndex(TOopsWorldObject worldObject, int userIndex)
        {
            // Applies the tag to every shape in the body's collision group, including any added
            // after the body was created.
            CollisionGroup.CollisionShapeCollection collisions = worldObject.Body.CollisionGroup.CollisionShapes;
            for (int i = 0; i < collisions.Count; i++)
            {
                collisions[i].UserIndex = userIndex;
            }
        }
        
        /// <summary>
        /// add current valid pins
        /// </summary>
        public void AddValidPins()
        {
            // Respawns only the standing slots, each at its original rack spot, for example before
            // a second ball.
            for (int i = 0; i < mIsPinValid.Length; i++)
            {
                if (mIsPinValid[i])
                {
                    AddPin(i);
                }
            }
        }

        /// <summary>
        /// Counts standing slots. Pins that were never spawned count as down.
        /// </summary>
        public int GetValidPinCount()
        {
            int count = 0;
            for (int i = 0; i < mIsPinValid.Length; i++)
            {
                if (mIsPinValid[i])
                {
                    count++;
                }
            }

            return count;
        }

        /// <summary>
        /// Fills the ten spots row by row: 1, 2, 3 and 4 pins. Each row is 26.33 further toward -Z,
        /// and each row's first pin is shifted left by half of 30.4 per row.
        /// </summary>
        private void InitPinPositions(Vector3 startPosition)
        {
            int lineCount = 4;
            float pinDisantance = 26.33f;
            float pinSideDistance = 30.4f;

            mPinPositions = new Vector3[10];

            int index = 0;
            for (int i = 0; i < lineCount; i++)
            {
                // Row 1 starts at X 88 - 15.2 = 72.8 and Z -2223.2 - 26.33 = -2249.53, and its
                // second pin is at X 103.2.
                Vector3 lineStartPosition = new Vector3(
                    startPosition.X - i * pinSideDistance / 2.0f,
                    startPosition.Y,
                    startPosition.Z - i * pinDisantance);

                // The resulting slots are 0 for the head pin, 1-2 for row 2, 3-5 for row 3 and 6-9
                // for the back row.
                for (int j = 0; j < i + 1; j++)
                {
                    Vector3 position = lineStartPosition;
                    position.X += j * pinSideDistance;
                    mPinPositions[index++] = position;
                }
            }
        }

        /// <summary>
        /// Resets every slot to down and computes the ten indicator positions, so pins must be
        /// spawned after this for their slots to read as standing.
        /// </summary>
        private void InitPinIndicators(Vector2 startPoint)
        {
            // init pin valid states
            mIsPinValid = new bool[10];
            for (int i = 0; i < mIsPinValid.Length; i++)
            {
                mIsPinValid[i] = false;
            }

            // init points
            Vector2 distance = new Vector2(-20, -20);
            // Each circle steps by its own width minus 20, so neighbouring circles overlap.
            int width = TRect.sRect[(int)TRect.TRectType.Circle].Width;
            Point rectSize = new Point(width, width);
            mPinIndicatorPoints = new Vector2[10];
            int index = 0;
            for (int i = 0; i < 4;i++)
            {
                // The indicators mirror the pin triangle on screen. With distance -20, each step
                // is the Circle rect's width - 20, rows move upward as i grows, and each row is
                // shifted left by half a step per row so it stays centred.
                float y = startPoint.Y - (rectSize.Y + distance.Y)*i;
                for (int j = 0; j < i+1;j++)
                {
                    // The int cast truncates the half-step shift toward zero. For example, a 60 px
                    // circle gives a 40 px step, and row 2 then starts 40 px left of startPoint.
                    float xPos = startPoint.X - (int)(i*(rectSize.X + distance.X)/2.0f);
                    float x = xPos + (distance.X + rectSize.X)*j;
                    mPinIndicatorPoints[index++] = new Vector2(x,y);
                }
            }
        }
               
        /// <summary>
        /// init pin logic, should be called by child class
        /// </summary>
        public virtual void InitPins()
        {
            // Resets the strike sound flag for a new rack.
            mHasPlayedStrikeSound = false;
        }

        private void ProcessInput(float dt)
        {
            TInputManager inputManager = BaseGame.InputManager;

            // The keyboard is read only when no gamepad is connected.
            if (inputManager.GetConnectedGamePadCount() == 0)
            {
                ProessKeyboardInput(dt);
            }
            else
            {
                ProcessGamePadInput(dt);
            }
        }

        /// <summary>
        /// Keyboard controls for respawning pins, flying the camera, choosing a preset view and
        /// skipping the current state.
        /// </summary>
        private void ProessKeyboardInput(float dt)
        {

            TInputManager inputManager = BaseGame.InputManager;

            KeyboardState keyboardState = inputManager.CurrentKeyboardState;

            // respawn pins
            if (inputManager.HasKeyPressed(Keys.R))
            {
                // Clears and respawns all ten pins, marking every slot standing again.
                RemoveAllPins();
                AddTenPins();
            }

            // move camera
            Vector3 move = Vector3.Zero;
            if (keyboardState.IsKeyDown(Keys.W))
            {
                move.Z -= 1;
            }

            if (keyboardState.IsKeyDown(Keys.S))
            {
                move.Z += 1;
            }

            if (keyboardState.IsKeyDown(Keys.A))
            {
                move.X -= 1;
            }

            if (keyboardState.IsKeyDown(Keys.D))
            {
                move.X += 1;
            }

            if (keyboardState.IsKeyDown(Keys.Q))
            {
                move.Y += 1;
            }

            if (keyboardState.IsKeyDown(Keys.E))
            {
                move.Y -= 1;
            }

            if (keyboardState.IsKeyDown(Keys.LeftShift))
            {
                move *= 2;
            }

            // Axes are not normalised, so diagonal movement is about 1.41 times faster. The base
            // speed is 400 units per second, doubled while Shift is held.
            if (move.LengthSquared() > 0)
            {
                // Scaled by dt so the movement speed does not depend on frame rate.
                mCamera.Position += move * dt * 400.0f;
            }
 
            // change camera position
            if (keyboardState.IsKeyDown(Keys.D1))
            {
                SetCameraPosition(0);
            }

            if (keyboardState.IsKeyDown(Keys.D2))
            {
                SetCameraPosition(1);
            }

            if (keyboardState.IsKeyDown(Keys.D3))
            {
                SetCameraPosition(2);
            }

            if (keyboardState.IsKeyDown(Keys.D4))
            {
                SetCameraPosition(3);
            }

            if (keyboardState.IsKeyDown(Keys.D5))
            {
                SetCameraPosition(4);
            }

            // skip current state
            if (inputManager.HasKeyPressed(Keys.Enter))
            {
                // Skips the current state on a single press, not while the key is held, unlike the
                // number keys above.
                mStateMachine.ToNextState();
            }
        }
        
        private void ProcessGamePadInput(float dt)
        {
            TInputManager inputManager = BaseGame.InputManager;
            // Only a TPlayerController is driven by the pad; any other active controller ignores
            // the pad here.
            TPlayerController controller = ActiveController as TPlayerController;
            if (controller != null)
            {
                PlayerIndex player = controller.PlayerIndex;

                // move to next state
                if (inputManager.HasButtonPressed(player, Buttons.A))
                {
                    // Only the active player's own pad can advance the state.
                    mStateMachine.ToNextState();
                }
            }
        }

        
        /// <summary>
        /// set camera state
        /// </summary>
        /// <param name="index">position index</param>
        public void SetCameraPosition(int index)
        {
            // An index past the presets (key 5 with four presets) leaves the camera where it is.
            if (index >= mCameraPositions.Length)
            {
                return;
            }

            mCamera.Position = mCameraPositions[index];
            // Every preset view aims at the head pin.
            mCamera.LookAt(mPinPositions[0], Vector3.Up);
        }

        /// <summary>
        /// render reflection map
        /// </summary>
        private void UpdateReflectionMap()
        {
            // Renders the scene from a camera mirrored across y = 0 into mReflectionTarget, then
            // hands the texture and its view-projection to the lane and screen materials.
            TBaseGame game = BaseGame;

            // Binds the manager's depth buffer alongside the reflection target. The original depth
            // buffer is put back at the end.
            game.GraphicsDevice.SetRenderTarget(0, mReflectionTarget);
            game.GraphicsDevice.DepthStencilBuffer = game.RenderManager.DepthStencilBuffer;

            game.GraphicsDevice.Clear(ClearOptions.Target | ClearOptions.DepthBuffer, Color.Black, 1f, 0);

            // pop camera
            TCamera camera = game.SceneManager.ActiveCamera;
            // Refreshes the active camera's matrices so that View below matches its current
            // position.
            camera.UpdateMatrices();
            
            // set reflection camera
            Vector3 pos = camera.Position;
            // Mirrors the camera below the floor plane y = 0.
            pos.Y = -pos.Y;

            // Target 20 units along the view's Forward from the mirrored position, with its X
            // replaced by that of the inverted view's Forward.
            Vector3 target = pos + camera.View.Forward * 20;
            target.X = pos.X + Matrix.Invert(camera.View).Forward.X * 20;
            // Using Down as the up vector flips the mirrored image vertically.
            Matrix reflectionView = Matrix.CreateLookAt(pos, target, Vector3.Down);

            Matrix world = Matrix.Identity;
            // 70 degree field of view with aspect 1, matching the square target.
            Matrix reflectionProjection = Matrix.CreatePerspectiveFieldOfView(MathHelper.ToRadians(70), 1.0f,
                0.5f, 5000.0f);
            Matrix reflectionViewProjection = reflectionView * reflectionProjection;

            // The plane y + 10 = 0. With shaders, Direct3D 9 user clip planes are given in clip
            // space, so the world plane is multiplied by the inverse transpose of the
            // view-projection.
            Vector4 clipPlane = new Vector4(Vector3.Up, 10f);
            Matrix inverseTransposeProjection = Matrix.Invert(reflectionViewProjection);
            inverseTransposeProjection = Matrix.Transpose(inverseTransposeProjection);
            clipPlane = Vector4.Transform(clipPlane, inverseTransposeProjection);
            Plane plane = new Plane(clipPlane);

            // Direct3D discards geometry on the negative side of the plane, which here is below y
            // = -10.
            game.GraphicsDevice.ClipPlanes[0].IsEnabled = true;
            game.GraphicsDevice.ClipPlanes[0].Plane = plane;
            game.RenderManager.DrawByCustomWorldViewMatrix(ref world, ref reflectionView, ref reflectionProjection, ref pos);
            // The clip plane is disabled straight after the reflection pass so that later draws
            // are not clipped.
            game.GraphicsDevice.ClipPlanes[0].IsEnabled = false;
                        
            // Restores the back buffer and the original depth buffer before the texture is read.
            game.GraphicsDevice.SetRenderTarget(0, null);
            game.GraphicsDevice.DepthStencilBuffer = game.RenderManager.OriginalDepthStencilBuffer;
                                
            // set floor reflection texture , lane is index 2
            mSceneMeshEntity.Materials[2].EffectInstance.Parameters["reflectionViewProjection"].SetValue(reflectionViewProjection);
            // Slots 2 and 5 both use the reflection shader set up in AddLaneMesh.
            mSceneMeshEntity.Materials[2].EffectInstance.Parameters["reflectionTexture"].SetValue(mReflectionTarget.GetTexture());

            // set screen reflection texture
            mSceneMeshEntity.Materials[5].EffectInstance.Parameters["reflectionViewProjection"].SetValue(reflectionViewProjection);
            mSceneMeshEntity.Materials[5].EffectInstance.Parameters["reflectionTexture"].SetValue(mReflectionTarget.GetTexture());          
        }

        /// <summary>
        /// Scrolls the animated board texture. Each scroll is followed by a 2 to 4 second pause,
        /// and the offsets are pushed to the effect every frame.
        /// </summary>
        private void UpdateMovingBoard(float dt)
        {
            // The countdown runs only during a pause. Both offsets stay fixed until it reaches
            // zero.
            if (mMoveTexCoordStopTime>0)
            {
                mMoveTexCoordStopTime -= dt;

                // During the last 0.1 s of a pause the direction is rolled again every frame.
                // Values 51 to 99 choose horizontal, about a 49% chance.
                if (mMoveTexCoordStopTime<0.1f)
                {
                    // change move style
                    mIsMovingHorizontal = mRandom.Next(0, 100) > 50;
                }
            }
            else
            {
                if (mIsMovingHorizontal)
                {
                    // Moves at 0.5 per second, so a full U wrap takes two seconds before the next
                    // pause.
                    mUTexCoordOffset -= dt * 0.5f;
                    // Wraps back into range by adding 1 rather than resetting to 0, so any
                    // overshoot is kept.
                    if (mUTexCoordOffset < -1f)
                    {
                        mUTexCoordOffset += 1;
                        mMoveTexCoordStopTime = (float)mRandom.NextDouble() * 2.0f + 2.0f;
                    }
                }
                else
                {
                    // Starting from 0 with the flag at +1, V moves down to -0.5 in one second,
                    // flips, then climbs back to 0.
                    mVTexCoordOffset -= dt * 0.5f * mMovingUpFlag;

                    // At either end the direction flips and a new pause starts, so the next frame
                    // moves back into range.
                    if (mVTexCoordOffset <= -0.5f || mVTexCoordOffset >= 0f)
                    {
                        // switch direction
                        mMovingUpFlag *= -1f;

                        mMoveTexCoordStopTime = (float)mRandom.NextDouble() * 2.0f + 2.0f;
                    }
                }
            }

            // Set every frame, including during pauses, so the effect always holds the current
            // offsets.
            mUTexCoordOffsetParam.SetValue(mUTexCoordOffset);
            mVTexCoordOffsetParam.SetValue(mVTexCoordOffset);
        }
                
        /// <summary>
        /// Marks a slot down when its pin drops below y = 0 or tilts too far. Once down, a slot
        /// never becomes standing again through this method.
        /// </summary>
        private void UpdatePinValid()
        {
            for (int i = 0; i < mPins.Count; i++)
            {
                TOopsWorldObject pin = mPins[i];
                int pinIndex = pin.UserIndex;

                // Only slots that are still standing get the tilt test; a pin below y = 0 is
                // marked down at once.
                if (pin.Body.Position.Y >= 0 && mIsPinValid[pinIndex])
                {
                    Vector3 up = pin.Body.Orientation.Up;
                    float dot = Vector3.Dot(up, Vector3.Up);
                    // A dot of at least 0.5 means the pin's up axis is within 60 degrees of world
                    // up.
                    mIsPinValid[pinIndex] = (dot >=0.5f) ;
                }
                else
                {
                    mIsPinValid[pinIndex] = false;
                }
            }
        }

        /// <summary>
        /// Draws the ten circles, white for standing and gray for down, with each slot's number.
        /// All of it fades with the state machine's factor.
        /// </summary>
        public void DrawPinIndicator()
        {
            SpriteBatch batch = BaseGame.SpriteBatch;

            float factor = mStateMachine.GetStateFactor();
            Color onColor = new Color(Color.White, factor);
            Color offColor = new Color(Color.Black, factor);
            Color shadowColor = new Color(Color.Gray, factor);

            Texture2D skin = GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);
            SpriteFont font = GUIManager.Font;

            Rectangle rect = TRect.sRect[(int)TRect.TRectType.Circle];
            Vector2 offset = new Vector2(26.0f, 15.0f);
            // Always ten slots, which matches the sizes of mIsPinValid and mPinIndicatorPoints.
            for (int i = 0; i < 10; i++)
            {
                if (mIsPinValid[i])
                {
                    batch.Draw(skin, mPinIndicatorPoints[i], rect, onColor);
                }
                else
                {
                    batch.Draw(skin, mPinIndicatorPoints[i], rect, shadowColor);
                }

                // Slot 9's "10" is drawn as two separate glyphs so that its two digits fit tightly
                // inside the circle.
                if (i==9)
                {
                    batch.DrawString(font, "1", mPinIndicatorPoints[i] + new Vector2(22, 15), offColor, 0.0f, 
                        Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);

                    batch.DrawString(font, "0", mPinIndicatorPoints[i] + new Vector2(31, 14.5f), offColor, 0.0f,
                        Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
                }
                else if (i == 0)
                {
                    // The head pin's "1" sits 2 px right of the usual offset.
                    batch.DrawString(font, "1", mPinIndicatorPoints[i] + new Vector2(28, 15), offColor, 0.0f,
                        Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
                }
                else
                {
                    // Formats the number with the invariant culture, so the digits do not depend
                    // on the system locale.
                    batch.DrawString(font, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat), mPinIndicatorPoints[i] + offset, offColor, 0.0f,
                        Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
                }
            }
        }
        
        /// <summary>
        /// Draws the name bar and the "Frame n   Shot m" row. The numbers come from the ShowScore
        /// snapshot, not from the live score.
        /// </summary>
        public void DrawThrowInfo()
        {
            SpriteBatch batch = BaseGame.SpriteBatch;
            Texture2D skin = GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);
            SpriteFont font = GUIManager.Font;

            // Fades with the state machine's factor. The player name below, however, is drawn in
            // opaque black.
            float factor = mStateMachine.GetStateFactor();
            Color onColor = new Color(Color.White, factor);

            batch.Draw(skin, mPlayerNameRects[0], 
                TRect.sRects[(int)TRect.TRectsType.BlackBowlingBar][0], onColor);

            for (int i = 1; i < 3; i++)
            {
                batch.Draw(skin, mPlayerNameRects[i], TRect.sRects[(int)TRect.TRectsType.WhiteBar][i], onColor);
            }

            // Names longer than 12 characters are drawn at 0.8 scale so they fit the bar.
            if (ActiveController.Name.Length <= 12)
            {
                batch.DrawString(font, ActiveController.Name, new Vector2(mPlayerNameRects[1].X - 5, mPlayerNameRects[1].Y + 10), Color.Black);
            }
            else
            {
                batch.DrawString(font, ActiveController.Name, new Vector2(mPlayerNameRects[1].X - 5, mPlayerNameRects[1].Y + 10), Color.Black,
                                    0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0.0f);
            }
            
            for (int i = 0; i < 3; i++)
            {
                batch.Draw(skin, mThrowInfoRects[i], TRect.sRects[(int)TRect.TRectsType.WhiteBar][i], onColor);
            }

            Color offColor = new Color(Color.Black, factor);

            // Shows both numbers one-based, so frame 0, ball 1 reads "Frame 1   Shot 2".
            StringBuilder builder = new StringBuilder();
            builder.Append("Frame ");
            builder.Append(mCurrentFrame + 1);
            builder.Append("   Shot ");
            builder.Append(mCurrentBall + 1);

            batch.DrawString(font, builder, new Vector2(mThrowInfoRects[1].X, mThrowInfoRects[1].Y + 12), offColor);
        }

        /// <summary>
        /// Draws the full ten-frame board for the first controller in mControllers, not for the
        /// active one.
        /// </summary>
        public void DrawCurrentScores()
        {
            SpriteBatch batch = BaseGame.SpriteBatch;
            Texture2D skin = GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);
            SpriteFont font = GUIManager.Font;

            float factor = mStateMachine.GetStateFactor();
            Color onColor = new Color(Color.White, factor);
            Color offColor = new Color(Color.Black, factor);

            // in title case
            Point titleLeftTop = new Point(mCenter.X - 354, mCenter.Y - 258);
            // Title bar 700 by 90, placed 354 left of and 258 above the centre.
            Point titleSize = new Point(700, 90);

            TDrawHelper.DrawTitleBar(batch, skin, font, titleLeftTop, titleSize, "", factor);

            // player name
            batch.DrawString(font, mControllers[0].Name, new Vector2(mCenter.X - 200, mCenter.Y - 240), offColor);

            // frame number
            StringBuilder builder = new StringBuilder();
            builder.Append("Frame ");
            // CurrentFrame is zero-based, so 1 is added for display.
            builder.Append(mControllers[0].Score.CurrentFrame + 1);
            batch.DrawString(font, builder, new Vector2(mCenter.X + 120, mCenter.Y - 240), offColor);

            // score numbers
            Point numberPointsStartPosition = new Point(mCenter.X - 375 - 8, mCenter.Y - 168);
            // titleSize is reused as the size of the frame number bars.
            titleSize.X = 104;
            titleSize.Y = 70;
            for (int i = 0; i <10; i++)
            {
                // The bars step by 104 - 22 = 82 px, so each overlaps the previous one by 22.
                Point position = new Point(numberPointsStartPosition.X + i*(titleSize.X-22), numberPointsStartPosition.Y);
                TDrawHelper.DrawBar(batch, skin, TRect.TRectsType.WhiteBar, ref position, ref titleSize, onColor);

                // "10" is moved 3 px left of the single-digit labels so the wider text stays
                // centred.
                if (i==9)
                {
                    batch.DrawString(font, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat), 
                        new Vector2(position.X + 39, position.Y + 15), offColor, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f);
                }
                else
                {
                batch.DrawString(font, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat), 
                    new Vector2(position.X + 42, position.Y + 15), offColor, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f);
                }
            }

            // draw socres
            Point leftTop = new Point(mCenter.X - 470, mCenter.Y - 125);

            // Per-frame marks and totals for the first controller.
            TDrawHelper.DrawScores(batch, skin, font, leftTop, factor, mControllers[0]);
        }

        /// <summary>
        /// Draws the control panel with the hook and power gauges, plus one of two sets of key
        /// hints depending on the sign of the power.
        /// </summary>
        public void DrawControls()
        {
            SpriteBatch batch = BaseGame.SpriteBatch;
            Texture2D skin = GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport); 
            SpriteFont font = GUIManager.Font;

            float factor = mStateMachine.GetStateFactor();
            Color mainColor = new Color(Color.White, factor);

            // start from center
            float top = mCenter.Y + 30;
            float left = mCenter.X - 508;
            batch.Draw(skin, new Vector2(left, top), TRect.sRect[(int)TRect.TRectType.ControlBar], mainColor);
            
            // draw hooking bar
            float hook = ActiveController.Hook;
            // Hooks between -0.08 and 0.08 draw no bar.
            if (hook > 0.08f) // right
            {
                // The right bar grows rightward from left + 161, reaching 90 px at sMaxHook; a
                // hook of half the maximum draws 45 px.
                float fill = hook / TController.sMaxHook;
                int l = (int)left + 148;
                int t = 13;
                Point size = new Point((int)(fill * 90.0f), 14);
                Point position = new Point(l + t, (int)top + 122);
                TDrawHelper.DrawBar(batch, skin, TRect.TRectsType.RedBar, ref position, ref size, mainColor); 
            }
            else if (hook < -0.08f) //left
            {
                // The left bar grows leftward and ends at left + 122, reaching 86 px at -sMaxHook.
                // Its start is moved left by its own width.
                float fill = hook / TController.sMaxHook * -1;
                int l = (int)left + 122;

                int barWidth = (int)(fill * 86.0f);
                Point position = new Point(l - barWidth, (int)top + 122);
                Point size = new Point(barWidth, 14);
                TDrawHelper.DrawBar(batch, skin, TRect.TRectsType.RedBar, ref position, ref size, mainColor); 
            }

            // start from center
            float power = ActiveController.Power;
            float baseTop = mCenter.Y + 230;            
            // The power border moves up 105 px per unit of power from its base at centre + 230.
            batch.Draw(skin, new Vector2(mCenter.X - 392, baseTop - 105f * power),
                TRect.sRect[(int)TRect.TRectType.PowerBarOutBorder], mainColor);
            
            // Positive power shows one set of key hint images; zero or negative power shows the
            // other set at a different height.
            if (power > 0f) // throw up
            {
                left = mCenter.X + 300;
                batch.Draw(skin, new Vector2(left, top - 100), TRect.sRect[(int)TRect.TRectType.DownKeyboard], mainColor);
                batch.Draw(skin, new Vector2(left - 30, top - 40), TRect.sRect[(int)TRect.TRectType.DownShape1], mainColor);
                batch.Draw(skin, new Vector2(left, top + 30), TRect.sRect[(int)TRect.TRectType.UpKeyboard], mainColor);
                batch.Draw(skin, new Vector2(left - 10, top + 120), TRect.sRect[(int)TRect.TRectType.UpShape], mainColor);
            }
            else // throw down
            {
                top = mCenter.Y - 50;
                left = mCenter.X + 300;
                batch.Draw(skin, new Vector2(left, top), TRect.sRect[(int)TRect.TRectType.UpKeyboardBackground], mainColor);
                batch.Draw(skin, new Vector2(left + 55, top), TRect.sRect[(int)TRect.TRectType.UpKeyboardBar], mainColor);
                batch.Draw(skin, new Vector2(left, top + 46), TRect.sRect[(int)TRect.TRectType.DownKeyboardBackground], mainColor);
                batch.Draw(skin, new Vector2(left + 55, top + 46), TRect.sRect[(int)TRect.TRectType.DownKeyboardBar], mainColor);
                batch.Draw(skin, new Vector2(left, top + 90), TRect.sRect[(int)TRect.TRectType.LeftArrow], mainColor);
                batch.Draw(skin, new Vector2(left + 55, top + 90), TRect.sRect[(int)TRect.TRectType.RightArrow], mainColor);
                batch.Draw(skin, new Vector2(left, top + 150), TRect.sRect[(int)TRect.TRectType.UpKeyboard], mainColor);
                batch.Draw(skin, new Vector2(left - 30, top + 230), TRect.sRect[(int)TRect.TRectType.DownShape2], mainColor);
            }
        }

        /// <summary>
        /// Shows a window of three frames ending at the active player's current frame, each with a
        /// small score board.
        /// </summary>
        public void DrawScoreThumb()
        {
            SpriteBatch batch = BaseGame.SpriteBatch;
            Texture2D skin = GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);
            SpriteFont font = GUIManager.Font;

            float factor = mStateMachine.GetStateFactor();
            Color onColor = new Color(Color.White, factor);
            // Near the start the window is pushed forward: frame 1 gives start -1 and end 1, which
            // become 0 and 2. There are always three entries, indexed 0 to 2 in
            // mSmallScoreBarRects.
            int start = ActiveController.Score.CurrentFrame - 2;
            int end = ActiveController.Score.CurrentFrame;
            if (start < 0)
            {
                end -= start;
                start = 0;
            }

            Color offColor = new Color(Color.Black, factor);

            // score startion
            Vector2 scoreStartPosition = new Vector2(mCenter.X + 300, mCenter.Y - 200);
            float barHorizonDistance = 48.0f;

            // score numbers
            Point size = new Point(mSmallScoreBarRects[0].Width, mSmallScoreBarRects[0].Height);
            // Frame 5 shows frames 3, 4 and 5, and each bar is labelled one-based.
            for (int i = start; i <= end; i++)
            {
                int index = i - start;
                Point position = new Point(mSmallScoreBarRects[index].X, mSmallScoreBarRects[index].Y);
                TDrawHelper.DrawBar(batch, skin, TRect.TRectsType.WhiteBar, ref position, ref size, onColor);
                // The two-digit "10" is moved 5 px left of the single-digit labels.
                if (i == 9)
                {
                    batch.DrawString(font, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat),
                        new Vector2(position.X + 23, position.Y + 5), offColor, 0f, Vector2.Zero, 0.6f, SpriteEffects.None, 0f);
                }
                else
                {
                    batch.DrawString(font, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat),
                        new Vector2(position.X + 28, position.Y + 5), offColor, 0f, Vector2.Zero, 0.6f, SpriteEffects.None, 0f);
                }

                // The score boards step 48 px apart to the right of centre + 300.
                DrawScoreSmall(batch, skin, font, scoreStartPosition + new Vector2(index * barHorizonDistance, 0f),  ActiveController.Score, i, onColor);
            }
        }

        /// <summary>
        /// draw small score bar
        /// </summary>
        /// <param name="spriteBath">sprite batch</param>
        /// <param name="skin">score bar skin</param>
        /// <param name="font">score font</param>
        /// <param name="leftTop">left top position of score bar</param>
        /// <param name="score">player's score</param>
        /// <param name="frameIndex">frame index</param>
        private void DrawScoreSmall(SpriteBatch spriteBath, Texture2D skin, SpriteFont font, Vector2 leftTop, TScoreCalculator score, int frameIndex, Color color)
        {
            // The board graphic is drawn first, then the ball marks along the top line and the
            // total below them.
            spriteBath.Draw(skin, leftTop, TRect.sRect[(int)TRect.TRectType.SmallScoreBoard], color);

            float lineTop = 7;
            // draw special
            if(frameIndex == 9)
            {
                // The last frame can hold three balls, drawn 15 px apart. Each ball shows "X", "/"
                // or its pin count, and other score types draw nothing.
                int distance = 15;
                for (int i = 0; i < 3; i++)
                {
                    string scoreString = string.Empty;
                    TScoreCalculator.TScoreType scoreType = score.GetScoreType(frameIndex, i);
                    if (scoreType == TScoreCalculator.TScoreType.Strike)
                    {
                        scoreString = "X";
                    }
                    else if (scoreType == TScoreCalculator.TScoreType.Spare)
                    {
                        scoreString = "/";
                    }
                    else if (scoreType == TScoreCalculator.TScoreType.Number)
                    {
                        int scoreInt = score.GetScore(frameIndex, i);
                        scoreString = scoreInt.ToString(CultureInfo.InvariantCulture.NumberFormat);
                    }

                    if (scoreString.Length > 0)
                    {
                        spriteBath.DrawString(font, scoreString, leftTop + new Vector2(5 + i * distance, lineTop), 
                            color, 0.0f, Vector2.Zero, 0.6f, SpriteEffects.None, 0.0f);
                    }
                }

                // The last frame's total appears only once the score has no further balls.
                if (!score.HasNextScore)
                {
                    spriteBath.DrawString(font, score.GetTotalScore(frameIndex).ToString(CultureInfo.InvariantCulture.NumberFormat),
                        leftTop + new Vector2(5, 26), color, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
                }
            }
            else
            {
                // An open first ball shows its count, and the second slot shows "/" or a count. A
                // first-ball strike shows only "X".
                if (score.GetScoreType(frameIndex, 0) == TScoreCalculator.TScoreType.Number)
                {
                    spriteBath.DrawString(font, score.GetScore(frameIndex, 0).ToString(CultureInfo.InvariantCulture.NumberFormat), 
                        leftTop + new Vector2(20, lineTop), color , 0.0f, Vector2.Zero, 0.6f, SpriteEffects.None, 0.0f);

                    TScoreCalculator.TScoreType scoreType = score.GetScoreType(frameIndex, 1);
                    string scoreString = string.Empty;
                    if (scoreType == TScoreCalculator.TScoreType.Spare)
                    {
                        scoreString = "/";
                    }
                    else if (scoreType == TScoreCalculator.TScoreType.Number)
                    {
                        int scoreInt = score.GetScore(frameIndex, 1);
                        scoreString = scoreInt.ToString(CultureInfo.InvariantCulture.NumberFormat);
                    }
                   
                    // When the second ball has not been thrown, this draws an empty string, which
                    // leaves the slot blank.
                    spriteBath.DrawString(font, scoreString, 
                        leftTop + new Vector2(35, lineTop), color , 0.0f, Vector2.Zero, 0.6f, SpriteEffects.None, 0.0f);
                }
                else if (score.GetScoreType(frameIndex, 0) == TScoreCalculator.TScoreType.Strike)
                {

                    spriteBath.DrawString(font, "X", 
                        leftTop + new Vector2(20, lineTop), color , 0.0f, Vector2.Zero, 0.6f, SpriteEffects.None, 0.0f);
                }

                // The running total is drawn only once the frame's total is confirmed, so strikes
                // and spares wait for their bonus balls.
                if (score.IsScoreConfirmed(frameIndex))
                {
                    spriteBath.DrawString(font, score.GetTotalScore(frameIndex).ToString(CultureInfo.InvariantCulture.NumberFormat), 
                        leftTop + new Vector2(5, 26), color, 0.0f, Vector2.Zero, 0.7f, SpriteEffects.None, 0.0f);
                }
            }
        }

        /// <summary>
        /// Needs a thrown ball, since it reads mBallObject. The tests run in order: timeout, all
        /// pins down, ball off the lane side, then ball and pins at rest.
        /// </summary>
        public bool IsThrowEnded()
        {
            // check if the ball is out of lane
            // well, I have only implemented the lane as rectangle in physics in this one.
            // just in case there is a pin drop to the in valid position

            if (mThrowBallDuration >= sThrowBallTimeout)
            {
                return true;
            }

            // Refreshes the standing flags from physics before they are tested.
            UpdatePinValid();

            // check if they are all missed
            bool allPinsDown = true;
            // The loop does not stop at the first standing pin; a standing pin only sets the flag
            // to false.
            for (int i = 0; i < mIsPinValid.Length; i++)
            {
                if (mIsPinValid[i])
                {
                    allPinsDown = false;
                }
            }

            // all valid pins are miss
            if ( allPinsDown)
            {
                // Also true when no slot is standing at all, for example when no pins were
                // spawned.
                return true;
            }

            // More than 120 units sideways from the head pin's X counts as off the lane.
            if (Math.Abs(mBallObject.Position.X - mPinPositions[0].X) > 120)
            {
                return true;
            }

            // check ball and pins are stable
            if (mBallObject.Position.Y < -22f || mBallObject.IsDisabled() || mBallObject.Body.Velocity.LengthSquared() < 4.0f)
            {
                // Once the ball has dropped below -22, stopped simulating or slowed below a speed
                // of 2 (squared speed 4), the throw ends only when every pin is either disabled or
                // below y = -20.
                for (int i = 0; i < mPins.Count; i++)
                {
                    if (!mPins[i].IsDisabled() && mPins[i].Position.Y>-20)
                    {
                        return false;
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives pin i replay slot i and the ball the next slot. More than ten pins would run past
        /// the eleven slots.
        /// </summary>
        private void StartRecord()
        {
            for (int i = 0; i < mPins.Count; i++)
            {
                mReplayObjects[i].StartRecord(mPins[i].SceneNode);
            }

            // add ball
            mReplayObjects[mPins.Count].StartRecord(mBallObject.SceneNode);

            // Later loops stop at this count, so slots left over from an earlier, larger rack are
            // skipped.
            mActiveReplayObjectCount = mPins.Count + 1;

        }

        private void Record(float dt)
        {
            // smooth out replay
            for (int i = 0; i < mActiveReplayObjectCount; i++)
            {
                // Records a step for each active slot every BallThrown frame.
                mReplayObjects[i].Record(dt);
            }
        }

        /// <summary>
        /// Freezes physics through NeedWorldUpdate so that replay playback alone moves the pins and
        /// ball, then picks a replay camera.
        /// </summary>
        public void StartReplay()
        {
            // stop the world update
            NeedWorldUpdate = false;

            // Starts every slot, not just the active ones, while Replay and EndReplay only touch
            // the active ones.
            for (int i = 0; i < mReplayObjects.Length; i++)
            {
                mReplayObjects[i].StartReplay();
            }

            // Next(1, 4) returns 1, 2 or 3, so the start view at index 0 is never chosen for a
            // replay.
            int index = mRandom.Next(1, 4);
            // random seelct camera position
            SetCameraPosition(index);
        }

        /// <summary>
        /// Plays back only the slots filled by the last StartRecord.
        /// </summary>
        public void Replay(float dt)
        {
            for (int i = 0; i < mActiveReplayObjectCount; i++)
            {
                mReplayObjects[i].Replay(dt);
            }
        }

        public bool IsReplayEnded()
        {
            // Only slot 0 is checked, which is the first pin, or the ball when no pins were
            // recorded.
            return mReplayObjects[0].IsReplayEnded();
        } 

        public void EndReplay()
        {
            // Physics resumes before the replay objects are released, and the camera returns to
            // the start view.
            NeedWorldUpdate = true;

            for (int i = 0; i < mActiveReplayObjectCount; i++)
            {
                mReplayObjects[i].EndReplay();
            }

            SetCameraPosition(0);
        }

        /// <summary>
        /// goto next ball or player, or exit
        /// </summary>
        public void ToNextBall()
        {
            // if alread a strike on a frame , goto next player. or if no more frame , goto exit
            if (mControllers[mActivePlayerIndex].Score.CurrentBall == 0
                || !mControllers[mActivePlayerIndex].Score.HasNextScore)
            {
                // The score has already moved on when this runs. CurrentBall 0 means the frame
                // just closed, and no next score means this player is finished.
                ToNextPlayer();
            }

            // Runs on whichever player is active after any switch, so the incoming player starts
            // with zero rotation.
            mControllers[mActivePlayerIndex].Rotation = 0.0f;

            // otherwise , go back to adjust state
        }

        /// <summary>
        /// Disables the current player, then either ends the game or hands the turn to the next
        /// player, wrapping around the list.
        /// </summary>
        private void ToNextPlayer()
        {
            // disable current player
            mControllers[mActivePlayerIndex].Disable();

            // increase player index
            if (mActivePlayerIndex == mControllers.Count - 1
                && !mControllers[mActivePlayerIndex].Score.HasNextScore)
            {
                // The result screen is entered only once, even if this is reached again.
                if (mStateMachine.State != (int)TState.ShowResult)
                {
                    SetState(TState.ShowResult);
                }
            }
            else
            {
                // Wraps around the list: with 3 players, index 2 becomes 3 and then 0.
                mActivePlayerIndex++;
                if (mActivePlayerIndex >= mControllers.Count)
                {
                    mActivePlayerIndex -= mControllers.Count;
                }

                // enable the palyer again
                EnablePlayer();
            }           
        }

        /// <summary>
        /// Puts the newly active player back at the centre throw spot.
        /// </summary>
        protected void EnablePlayer()
        {
            mControllers[mActivePlayerIndex].ThrowPosition = mCenterThrowPosition;
        }

              
        /// <summary>
        /// Creates an empty machine; overrides can register states on it.
        /// </summary>
        protected virtual void InitStates()
        {
            mStateMachine = new TStateMachine();
        }
        
        public void SetState(TState state)
        {
            // The field and the machine are updated together so mState matches the machine's
            // state.
            mState = state;
            mStateMachine.SetState((int)state);

            // store current throwing state
            if (state == TState.ShowScore)
            {
                // The snapshot is skipped while there are no controllers, since ActiveController
                // would fail with an empty list.
                if (mControllers.Count > 0)
                {
                    mCurrentFrame = ActiveController.Score.CurrentFrame;
                    mCurrentBall = ActiveController.Score.CurrentBall;
                }
            }
        }

        private void UpdateState(float dt)
        {
            mStateMachine.Update(dt);
        }

        public void UpdateAdjust(float dt)
        {
            // Lets the active player adjust the throw, then moves the camera sideways to follow
            // the throw spot, keeping its Y and Z.
            mControllers[mActivePlayerIndex].Update(dt);

            // change camera view
            Vector3 cameraPos = mCamera.Position;
            cameraPos.X = mControllers[mActivePlayerIndex].ThrowPosition.X;
            mCamera.Position = cameraPos;
        }

        /// <summary>
        /// Each BallThrown frame advances the throw timeout and records one replay step.
        /// </summary>
        public void UpdateBallThrown(float dt)
        {
            mThrowBallDuration += dt;
            Record(dt);
        }

        /// <summary>
        /// Turns the fallen slots into this ball's pin count, records it and then triggers strike
        /// or spare effects. It reads the standing flags, so UpdatePinValid must already have run,
        /// which IsThrowEnded does.
        /// </summary>
        public virtual void AddScore()
        {
            // count how many pins are missing
            int pinMissCount = 0;
            for (int i = 0; i < mIsPinValid.Length; i++)
            {
                if (!mIsPinValid[i])
                {
                    pinMissCount++;
                }
            }

            // Counts every slot that is down, which includes pins knocked down by the earlier ball
            // of the same frame.
            TScoreCalculator score = mControllers[mActivePlayerIndex].Score;

            // we need that special logic only in second ball frames, except the last frame
            if ( (pinMissCount > 0 && score.CurrentBall == 1 && score.CurrentFrame != 9) 
                || (score.CurrentFrame == 9 
                && score.CurrentBall>0 
                && score.Frames[9].ScoreTypes[score.CurrentBall - 1] != TScoreCalculator.TScoreType.Strike
                && score.Frames[9].ScoreTypes[score.CurrentBall - 1] != TScoreCalculator.TScoreType.Spare))
            {
                // if a mix first ball cause a stirke, the previous score must be cleared.
                pinMissCount -= score.GetScore(score.CurrentFrame, score.CurrentBall - 1);
            }            

            // On a second ball that knocked pins down, or any later ball in the last frame after
            // an open ball, the earlier ball's count is subtracted. For example, 7 down then 9
            // down gives 9 - 7 = 2.
            score.AddScore(pinMissCount);
            
            // add strike or spare messenger on last frame
            if (score.CurrentFrame == 9 && score.CurrentBall > 0)
            {
                // The score has already advanced, so the ball just thrown in the last frame is at
                // CurrentBall - 1.
                if (score.Frames[9].ScoreTypes[score.CurrentBall - 1] == TScoreCalculator.TScoreType.Strike)
                {
                    AddStrikeEffect(score);
                }
                else if (score.Frames[9].ScoreTypes[score.CurrentBall - 1] == TScoreCalculator.TScoreType.Spare)
                {
                    AddSpareEffect();
                }
            }

            // add a strike effect when score number is go to zero
            // notice we are using after-score values ,not PreScore values
            if (score.CurrentBall == 0)
            {              
                // strike
                if (score.Frames[score.CurrentFrame-1].ScoreTypes[0] == TScoreCalculator.TScoreType.Strike)
                {
                    // A CurrentBall of 0 means the frame just closed, so the finished frame is
                    // CurrentFrame - 1, and its first or second ball decides between strike and
                    // spare.
                    AddStrikeEffect(score);
                }
                else if(score.Frames[score.CurrentFrame-1].ScoreTypes[1] == TScoreCalculator.TScoreType.Spare)
                {                    
                    AddSpareEffect();              
                }
            }
        }

        /// <summary>
        /// Plays a cue for focus moves, cancel and confirm. Confirm sounds only while a layout is
        /// active.
        /// </summary>
        private void ProcessGuiSound()
        {
            TGUIManager manager = GUIManager;

            if (manager.HasMoveFocus())
            {
                TAudioManager.PlayCue2D("SE_7");
            }

            if (manager.mHasCancelAction)
            {
                TAudioManager.PlayCue2D("SE_9");
            }

            if (manager.mHasConfirmAction && manager.GUILayout != null)
            {
                TAudioManager.PlayCue2D("SE_8");
            }
        }

        /// <summary>
        /// Shows the plain "Music Volume: n%" text when not tuning. The shared vertical focus lock
        /// follows the tuning flag.
        /// </summary>
        private void UpdateMusicButton()
        {

            if (!mIsTuningMusicVolume)
            {
                // Both volume buttons write the same GUI flag, so whichever update method runs
                // last decides it.
                GUIManager.mIsDisableVerticalFocusMove = false;

                var builder = new StringBuilder();
                int volumeInt = (int)(BaseGame.MusicVolume * 100.0f);
                builder.Append(mMusicVolumeText);
                builder.Append(volumeInt);
                builder.Append("%");
                mMusicVolumeButton.ButtonText = builder.ToString();
            }
            else
            {
                GUIManager.mIsDisableVerticalFocusMove = true;
            }
        }

        /// <summary>
        /// Same as UpdateMusicButton, but for the sound effect volume and its button.
        /// </summary>
        private void UpdateSoundButton()
        {
            if (!mIsTuningSoundVolume)
            {
                GUIManager.mIsDisableVerticalFocusMove = false;

                var builder = new StringBuilder();
                int volumeInt = (int)(TAudioManager.Volume * 100.0f);
                builder.Append(mSoundVolumeText);
                builder.Append(volumeInt);
                builder.Append("%");
                mSoundVolumeButton.ButtonText = builder.ToString();
            }
            else
            {
                GUIManager.mIsDisableVerticalFocusMove = true;
            }
        }
        
        //---------------------------------------------------------------
        // pause gui
        private void SetupGUI()
        {
            // Loads the skin and font, registers the two bar styles used for normal and focused
            // buttons, and builds the pause menu layout.
            TGUIManager guiManager = GUIManager;

            // add skin
            guiManager.AddSkin("Texture/InterfaceExport");

            // load font
            guiManager.LoadFont("Arial");

            // TextOffset is set for the whole GUI manager, not only for the pause menu.
            guiManager.TextOffset = new Vector2(-10, -15);
            guiManager.AddButtonBound("WhiteBowlingBar", TRect.sRects[(int)TRect.TRectsType.WhiteBar]);
            guiManager.AddButtonBound("BlackBowlingBar", TRect.sRects[(int)TRect.TRectsType.BlackBowlingBar]);
            
            // add normal mode controls
            mPauseMenuLayout = new TGUILayout(guiManager);

            // The gray background leaves a 10% margin on each side of the screen.
            Point margin = new Point(mViewport.Width / 10, mViewport.Height / 10);
            mPauseMenuLayout.AddBackgroundImage(new TBackgroundImage(TRect.sRect[(int)TRect.TRectType.GraySquare],
                new Rectangle(margin.X, margin.Y, mViewport.Width - margin.X * 2, mViewport.Height - margin.Y * 2), 0));
            TButtonGroup buttonGroup = new TButtonGroup(guiManager);
            mPauseMenuLayout.AddButtonGroup(buttonGroup);

            // add normal mode buttons
            Point buttonSize = new Point(600, 40);
            // The 600 wide buttons are centred horizontally, and the first one starts 100 px above
            // the screen centre.
            Point leftTop = new Point(mViewport.Width / 2 - buttonSize.X / 2, mViewport.Height / 2 - 100);
            Point distance = new Point(5, 3);

            buttonGroup.ButtonSize = buttonSize;
            buttonGroup.LeftTop = leftTop;
            buttonGroup.ButtonMargin = distance;

            // Six buttons are stacked vertically in this order: resume, how to play, music toggle,
            // music volume, sound volume and exit.
            AddMenuButton(buttonGroup, "Resume Game", OnResumeGamePressed);
            AddMenuButton(buttonGroup, "How To Play", OnHowToPlayPressed);

            // add Toggle Musics
            string toggleMusicText = BaseGame.IsMusicEnabled ? "Disable Music" : "Enable Music";
            // The label reflects the current music setting.
            AddMenuButton(buttonGroup, toggleMusicText, OnToggleMusicEnabledPressed);

            // add volume button
            var builder = new StringBuilder();
            int volumeInt = (int)(BaseGame.MusicVolume * 100.0f);
            builder.Append(mMusicVolumeText);
            builder.Append(volumeInt);
            builder.Append("%");

            // The volume buttons are kept so that their text can be rewritten while tuning.
            mMusicVolumeButton = AddMenuButton(buttonGroup, builder.ToString(), OnToogleTuneMusicVolume);

            var soundBuilder = new StringBuilder();
            int soundVolumeInt = (int)(TAudioManager.Volume * 100.0f);
            soundBuilder.Append(mSoundVolumeText);
            soundBuilder.Append(soundVolumeInt);
            soundBuilder.Append("%");

            mSoundVolumeButton = AddMenuButton(buttonGroup, soundBuilder.ToString(), OnToogleTuneSoundEffectVolume);

            AddMenuButton(buttonGroup, "Exit Game", OnExitGamePressed);
        }

        /// <summary>
        /// Every menu button starts as a white bar with black text and shares the same focus and
        /// lost focus handlers.
        /// </summary>
        protected TButton AddMenuButton(TButtonGroup buttonGroup, string text, TButton.TButtonPressEvent pressEvent)
        {
            TButton menuButton = buttonGroup.CreateButtonVertical("WhiteBowlingBar", text);

            menuButton.NormalTextColor = Color.Black;
            menuButton.FocusedTextColor = Color.White;
            menuButton.PressedTextColor = Color.White;
            menuButton.NormalColor = Color.White;
            menuButton.FocusEvent += OnButtonFocus;
            menuButton.LostFocusEvent += OnButtonLostFocus;
            menuButton.PressEvent += pressEvent;

            return menuButton;
        }

        /// <summary>
        /// The focused button widens to 700 and switches to the black bar. OnButtonLostFocus
        /// restores 600 and the white bar.
        /// </summary>
        private void OnButtonFocus(TButton button)
        {
            button.SetWidth(700);

            button.SetButtonBoundName("BlackBowlingBar");
        }

        private void OnButtonLostFocus(TButton button)
        {
            button.SetWidth(600);
            button.SetButtonBoundName("WhiteBowlingBar");
        }

        private void OnResumeGamePressed(TButton button, PlayerIndex playerIndex)
        {
            IsGamePaused = false;
        }

        private void OnHowToPlayPressed(TButton button, PlayerIndex playerIndex)
        {
            mHowToPlayShower.Show();
        }

        /// <summary>
        /// Turning music on restarts mMusicFileName. Turning it off only flips the flag here.
        /// </summary>
        private void OnToggleMusicEnabledPressed(TButton button, PlayerIndex playerIndex)
        {
            TBaseGame game = BaseGame;

            // toggle enable state
            game.IsMusicEnabled = !game.IsMusicEnabled;

            if (game.IsMusicEnabled)
            {
                BaseGame.PlayMusic(mMusicFileName);
            }

            // The label is read back after the toggle, so it names the next action.
            button.ButtonText = BaseGame.IsMusicEnabled ? "Disable Music" : "Enable Music";
        }

        /// <summary>
        /// Pressing the button once starts tuning and pressing it again stops it. While tuning,
        /// UpdateVolume handles left and right and the button locks vertical menu moves.
        /// </summary>
        protected void OnToogleTuneMusicVolume(TButton button, PlayerIndex playerIndex)
        {
            mIsTuningMusicVolume = !mIsTuningMusicVolume;

            UpdateMusicButton();
        }

        /// <summary>
        /// Same toggle as the music button, for the sound effect volume.
        /// </summary>
        protected void OnToogleTuneSoundEffectVolume(TButton button, PlayerIndex playerIndex)
        {
            mIsTuningSoundVolume = !mIsTuningSoundVolume;

            UpdateSoundButton();
        }

        private void OnExitGamePressed(TButton button, PlayerIndex playerIndex)
        {
            // protect from switch the state multilies times
            if (!IsGameTransiting())
            {
                SetActiveGameState(new TTitleState());
            }
        }

        /// <summary>
        /// Add strike effect
        /// </summary>
        /// <param name="scoreCalc">score calculator</param>
        public void AddStrikeEffect(TScoreCalculator scoreCalc)
        {
            // add background X and skrink in effect
            mMessenger.AddMessage(TRect.TIconType.X,
                            3, new Vector2(mCenter.X, 350), new Vector2(mCenter.X, 350), 1, 1, 0, 1);

            // Three overlaid blur copies of the X icon, differing only in one argument. They are
            // added together with the plain X above.
            mMessenger.AddMessage(1, TRect.TIconType.XBlur,
                            4, new Vector2(mCenter.X, 350), new Vector2(mCenter.X, 350), 1, 5, 1, 0, true);

            mMessenger.AddMessage(1, TRect.TIconType.XBlur,
                            4, new Vector2(mCenter.X, 350), new Vector2(mCenter.X, 350), 1, 6, 1, 0, true);

            mMessenger.AddMessage(1, TRect.TIconType.XBlur,
                            4, new Vector2(mCenter.X, 350), new Vector2(mCenter.X, 350), 1, 7, 1, 0, true);

            // add background strip from left
            mMessenger.AddMessage(TRect.TIconType.BlueBackgronud,
                3f, new Vector2(-500, 350), new Vector2(mCenter.X, 350), 1, 1, 0, 1, false);

            // The strike icon slides in from x = 1500 while the blue strip comes from x = -500,
            // and both meet at the screen centre.
            mMessenger.AddMessage(TRect.TIconType.Strike,
        3f, new Vector2(1500, 350), new Vector2(mCenter.X, 350), 1, 1, 0, 1, false);

            // add shrink in effect for the strike icon
            mMessenger.AddMessage(1, TRect.TIconType.Strike,
                2f, new Vector2(mCenter.X, 350), new Vector2(mCenter.X, 350), 1, 10, 1, 0, true);

            // The streak badge depends on the strike count: 2 shows Double, 3 Turkey, 12
            // PerfectGame, and 4 to 11 show Bagger with the count.
            if (scoreCalc.StrikeCount == 2)
            {
                mMessenger.AddMessage(TRect.TIconType.Double,
                3f, new Vector2(-500, 420), new Vector2(mCenter.X, 420), 1, 1, 0, 1, false);
            }
            else if (scoreCalc.StrikeCount == 3)
            {
                mMessenger.AddMessage(TRect.TIconType.Turkey,
                            3f, new Vector2(-500, 420), new Vector2(mCenter.X, 420), 1, 1, 0, 1, false);
            }
            else if (scoreCalc.StrikeCount >= 4)
            {
                // 12 strike combo
                if (scoreCalc.StrikeCount == 12)
                {
                    mMessenger.AddMessage(TRect.TIconType.PerfectGame,
                        3f, new Vector2(-500, 420), new Vector2(mCenter.X, 420), 1, 1, 0, 1, false);
                }
                else
                {
                    mMessenger.AddMessage(TRect.TIconType.Bagger,
                        3f, new Vector2(-500, 420), new Vector2(mCenter.X + 50, 420), 1, 1, 0, 1, false);

                    // split 10 as hole
                    if (scoreCalc.StrikeCount >= 10)
                    {
                        // Counts of 10 or more are drawn as two messages: 1 followed by count -
                        // 10. So 11 gives 1 and 1.
                        mMessenger.AddMessage(1, 1,
                            3f, new Vector2(-550, 420), new Vector2(mCenter.X - 90, 420), 1, 1, 0, 1, false);

                        mMessenger.AddMessage(scoreCalc.StrikeCount - 10, 1,
                            3f, new Vector2(-500, 420), new Vector2(mCenter.X - 60, 420), 1, 1, 0, 1, false);
                    }
                    else
                    {
                        // Counts 4 to 9 are drawn as a single number, 10 px higher than the split
                        // form.
                        mMessenger.AddMessage(scoreCalc.StrikeCount, 1,
                        3f, new Vector2(-500, 410), new Vector2(mCenter.X - 60, 410), 1, 1, 0, 1, false);
                    }
                }
            }

            // play cheers
            AddCheerSound();
        }

        /// <summary>
        /// add spare effect messenger
        /// </summary>
        public void AddSpareEffect()
        {
            // add background strip from left
            mMessenger.AddMessage(TRect.TIconType.SmallLineBackground,
                3f, new Vector2(-500, 350), new Vector2(mCenter.X, 350), 1, 1, 0, 1, false);

            // add spare icon from right
            mMessenger.AddMessage(TRect.TIconType.Spare,
                3f, new Vector2(1500, 350), new Vector2(mCenter.X, 350), 1, 1, 0, 1, false);

            // add shrink in effect for the spare icon
            mMessenger.AddMessage(1, TRect.TIconType.Spare,
                2f, new Vector2(mCenter.X, 350), new Vector2(mCenter.X, 350), 1, 10, 1, 0, true);

            // play cheers
            AddCheerSound();
        }

        /// <summary>
        /// Plays two cues at once, one picked from each list.
        /// </summary>
        public void AddCheerSound()
        {
            // Next's upper bound is exclusive, so every index in the list can be picked and none
            // falls outside it.
            int index = mRandom.Next(0, sClapSoundNames.Length);
            TAudioManager.PlayCue2D(sClapSoundNames[index]);

            index = mRandom.Next(0, sCheerSoundNames.Length);
            TAudioManager.PlayCue2D(sCheerSoundNames[index]);
        }

        public Vector2 ThrowPositionRange
        {
            get { return mThrowPositionRange; }
        }

        public int ActivePlayerIndex
        {
            get { return mActivePlayerIndex; }
        }

        /// <summary>
        /// Indexes mControllers directly, so it throws while the list has no entry at
        /// mActivePlayerIndex.
        /// </summary>
        public TController ActiveController
        {
            get { return mControllers[mActivePlayerIndex]; }
        }

        /// <summary>
        /// Returns the live list, not a copy, so changes made by callers affect the turn order.
        /// </summary>
        public List<TController> Controllers
        {
            get { return mControllers; }
        }

        public Vector3 CenterThrowPosition
        {
            get { return mCenterThrowPosition; }
        }

        public TMessenger Messenger
        {
            get { return mMessenger; }
        }
        
        /// <summary>
        /// Returns the array itself, so writes by callers move the spots used by AddPin and
        /// SetCameraPosition.
        /// </summary>
        public Vector3[] PinPositions
        {
            get { return mPinPositions; }
        }

        public bool HasPlayedStrikeSound
        {
            get { return mHasPlayedStrikeSound; }
            set 
            { 
                mHasPlayedStrikeSound = value;
            }
        }

        /// <summary>
        /// get main ball
        /// </summary>
        public TOopsWorldObject BallObject
        {
            // Null before the first throw and after RemoveBall.
            get { return mBallObject; }
        }

        public Viewport Viewport
        {
            get { return mViewport; }
        }

        public Point Center
        {
            get { return mCenter; }
        }
    }
}
