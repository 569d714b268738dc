/*
 * Runs the screen where the player picks how many players take part, kept between 2 and 8 in
 * TempData.PlayerNumber. OnEnter caches viewport geometry, loads the background, registers the GUI
 * skin and font, and calls TempData.ShuffleColor. Each Update reads gamepad input when any pad is
 * connected and keyboard input otherwise, steps the count, then wraps it back into range. Confirm
 * moves on to TMultiplaySetupState and cancel returns to TTitleState, each playing a sound cue.
 * DrawInterface places every element at pixel offsets from the screen center.
 */
#region Using Statements
using Burst.Game;
using Burst.GUI;
using Burst.Audio;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Globalization;
#endregion

namespace Bowling.Game
{
    public class TMultiplayNumberSetupState : TGameState
    {

        private Viewport mViewport;
        private Point mCenter;
        private Texture2D mBackgroundTexture;
        private Rectangle mFrameDestRect;

        /// <summary>
        /// Seconds left before the gamepad left/right state is sampled again; it limits a held
        /// direction to about one step per 0.1 s.
        /// </summary>
        private float mInputTime;

        public TMultiplayNumberSetupState()
        {
        }

        public override void OnEnter(TGameStateManager gameStateManager)
        {
            base.OnEnter(gameStateManager);
            TBaseGame baseGame = BaseGame;
            mViewport = baseGame.Viewport;
            // Integer midpoint used as the anchor for all layout, e.g. a 1280x720 viewport gives
            // (640, 360).
            mCenter = new Point(mViewport.Width / 2, mViewport.Height / 2);
            mBackgroundTexture = baseGame.ContentManager.Load<Texture2D>("Texture/BowlingCenter2b");
            // Insets the frame by a tenth on each side, so 1280x720 yields x=128, y=72, width
            // 1024, height 576.
            mFrameDestRect = new Rectangle(mViewport.Width / 10, mViewport.Height / 10, mViewport.Width - (mViewport.Width / 5), mViewport.Height - (mViewport.Height / 5));
            // Supplies the skin and font that DrawInterface later reads from GUIManager.
            SetupGUI();
            TempData.ShuffleColor();

            IsGameStarted = true;
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            // While a transition is in progress no input is read and the wrap below is skipped.
            if (!IsGameTransiting())
            {
                TInputManager inputManager = BaseGame.InputManager;
                // A connected gamepad takes priority; the keyboard is read only when no pad is
                // connected.
                if (inputManager.GetConnectedGamePadCount() > 0)
                {
                    ProcessGamepadInput(inputManager, dt);
                }
                else
                {
                    ProcessKeyboardInput(inputManager);
                }

                // Input changes the count by at most one per frame, so it can only leave the range
                // by one, and it wraps: 1 becomes 8 and 9 becomes 2.
                if (TempData.PlayerNumber < 2)
                {
                    TempData.PlayerNumber = 8;
                }
                else if (TempData.PlayerNumber > 8)
                {
                    TempData.PlayerNumber = 2;
                }
            }
        }

        private void ProcessKeyboardInput(TInputManager inputManager)
        {
            if (inputManager.HasKeyPressed(Keys.Left))
            {
                TempData.PlayerNumber--;
            }
            if (inputManager.HasKeyPressed(Keys.Right))
            {
                TempData.PlayerNumber++;
            }
            if (inputManager.HasKeyPressed(Keys.Enter))
            {
                ToNextState();
                // The cue name is looked up by using the SoundType value as an index into
                // SoundName.
                TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Confirm]);
            }
            if (inputManager.HasKeyPressed(Keys.Escape))
            {
                ToPreviousState();
                TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Cancel]);
            }
        }

        private void ProcessGamepadInput(TInputManager inputManager, float dt)
        {
            // The timer counts down by dt; while it is positive, directions are ignored, and on
            // the first frame at or below zero they are sampled.
            if (mInputTime > 0)
            {
                mInputTime -= dt;
            }
            else
            {
                // Reset even when no direction is held, so a fresh press may wait up to 0.1 s
                // before it registers.
                mInputTime = 0.1f;
                bool bLeft = false;
                bool bRight = false;
                // Either the d-pad or a left-stick push beyond 0.4 in that direction counts.
                if (inputManager.IsButtonDownForAll(Buttons.DPadLeft) || inputManager.IsLeftThumbStickXSmallerThan(-0.4f))
                {
                    bLeft = true;
                }
                if (inputManager.IsButtonDownForAll(Buttons.DPadRight) || inputManager.IsLeftThumbStickXGreaterThan(0.4f))
                {
                    bRight = true;
                }
                // If both directions are detected at once, the decrement and increment cancel out.
                if (bLeft)
                {
                    TempData.PlayerNumber--;

                }
                if (bRight)
                {
                    TempData.PlayerNumber++;
                }
            }
            // Confirm and cancel are checked every frame, outside the direction throttle.
            if (inputManager.HasButtonPressedForAll(Buttons.A))
            {
                ToNextState();
                TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Confirm]);
            }
            if (inputManager.HasButtonPressedForAll(Buttons.B))
            {
                ToPreviousState();
                TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Cancel]);
            }
        }

        public override void Draw(float dt)
        {
            base.Draw(dt);
         }

        /// <summary>
        /// Drawn in order background, frame, title, label, value box with arrows, then key hints,
        /// so later items appear on top.
        /// </summary>
        public override void DrawInterface(float dt)
        {
            base.DrawInterface(dt);
            SpriteBatch spriteBatch = BaseGame.SpriteBatch;
            SpriteFont spriteFont = GUIManager.Font;
            Texture2D skinTexture = GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);

            spriteBatch.Begin();
            spriteBatch.Draw(mBackgroundTexture, Vector2.Zero, Color.White);
            spriteBatch.Draw(skinTexture, mFrameDestRect, TRect.sRect[(int)TRect.TRectType.GraySquare], Color.Black);

            // An 800-pixel bar starting 400 left of center, so it is centered horizontally.
            TDrawHelper.DrawTitleBar(spriteBatch, skinTexture, spriteFont, new Point(mCenter.X - 400, mCenter.Y - 250), new Point(800, 40), "   Ten Pin Bowling          Game Setting", 1.0f);

            Point start = new Point(mCenter.X - 350, mCenter.Y - 50);
            Point length = new Point(330, 60);
            TDrawHelper.DrawBar(spriteBatch, skinTexture, TRect.TRectsType.WhiteBar, ref start, ref length, Color.White);
            spriteBatch.DrawString(spriteFont, "Number Of Player", new Vector2(start.X + 30, start.Y + 8), Color.Black);

            start = new Point(mCenter.X + 100, mCenter.Y - 47);
            length = new Point(100, 60);
            // Start and length are passed by ref, so the arrow and number positions below use
            // whatever values DrawBar leaves in them.
            TDrawHelper.DrawBar(spriteBatch, skinTexture, TRect.TRectsType.SmallBlackFrame, ref start, ref length, Color.White);
            spriteBatch.Draw(skinTexture, new Vector2(start.X - 35, start.Y + 5), TRect.sRect[(int)TRect.TRectType.LeftArrow], Color.White);
            spriteBatch.Draw(skinTexture, new Vector2(start.X + length.X - 16, start.Y + 5), TRect.sRect[(int)TRect.TRectType.RightArrow], Color.White);
            // The invariant culture keeps the digits' formatting independent of the system locale.
            spriteBatch.DrawString(spriteFont, TempData.PlayerNumber.ToString(CultureInfo.InvariantCulture.NumberFormat), new Vector2(start.X + 38, start.Y + 5), Color.White);

            spriteBatch.Draw(skinTexture, new Vector2(mCenter.X - 70, mCenter.Y + 100), TRect.sRect[(int)TRect.TRectType.KeyBckSpace], Color.White);
            spriteBatch.Draw(skinTexture, new Vector2(mCenter.X - 20, mCenter.Y + 105), TRect.sRect[(int)TRect.TRectType.KeyEsc], Color.White);
            spriteBatch.Draw(skinTexture, new Vector2(mCenter.X + 100, mCenter.Y + 100), TRect.sRect[(int)TRect.TRectType.Key1], Color.White);
            spriteBatch.Draw(skinTexture, new Vector2(mCenter.X + 150, mCenter.Y + 105), TRect.sRect[(int)TRect.TRectType.KeyReturn], Color.White);
            spriteBatch.Draw(skinTexture, new Vector2(mCenter.X + 230, mCenter.Y + 100), TRect.sRect[(int)TRect.TRectType.Key2], Color.White);
            spriteBatch.Draw(skinTexture, new Vector2(mCenter.X + 280, mCenter.Y + 105), TRect.sRect[(int)TRect.TRectType.KeyLeftRight], Color.White);
            spriteBatch.End();
        }

        /// <summary>
        /// Registers the skin, font, text offset and two named button bounds taken from the TRect
        /// rectangle table.
        /// </summary>
        private void SetupGUI()
        {
            TGUIManager guiManager = GUIManager;
            guiManager.AddSkin("Texture/InterfaceExport");
            guiManager.LoadFont("Arial");
            guiManager.TextOffset = new Vector2(-10, -10);
            guiManager.AddButtonBound("WhiteBowlingBar", TRect.sRects[(int)TRect.TRectsType.WhiteBar]);
            guiManager.AddButtonBound("BlackBowlingBar", TRect.sRects[(int)TRect.TRectsType.BlackBowlingBar]);
        }

        private void ToPreviousState()
        {
            // A new state instance is created on each transition, so no screen state carries over.
            SetActiveGameState(new TTitleState());
        }

        private void ToNextState()
        {
            SetActiveGameState(new TMultiplaySetupState());
        }
    }
}
