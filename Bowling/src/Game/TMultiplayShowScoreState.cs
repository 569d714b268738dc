/*
 * Shows a scoreboard for every controller of the bowling game, four rows at a time, and lets the
 * viewer scroll it with the Up/Down keys or with the active player's D-pad or left stick. On entry
 * the visible window starts at the active player, and ValidateShowIndex clamps the window after
 * entry and after every update's input. When the state starts it removes all pins, rebuilds them
 * at the start of a frame or when the last frame still has more to score but no valid pins left,
 * then adds the valid pins back. ToNextState moves to ShowResult when the active controller's
 * score has no next score, and otherwise to Adjust.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Graphics;
using Burst;
using Burst.Game;

namespace Bowling.Game
{
    public class TMultiplayShowScoreState : TState
    {
        /// <summary>
        /// Owning game state; it supplies the viewport, controllers, pins, input and drawing
        /// services used here.
        /// </summary>
        private TBowlingState mGameState;

        /// <summary>
        /// Index of the first controller row shown on screen.
        /// </summary>
        private int mShowIndex;
        /// <summary>
        /// Inset by a tenth of the viewport on each side; a 1280x720 viewport gives border (128,72)
        /// and a 1024x576 rectangle.
        /// </summary>
        private Rectangle mFrameDestRect;
        private int mMaxShowCount = 4;

        public TMultiplayShowScoreState(TBowlingState gameState)
        {
            this.mGameState = gameState;
            Viewport viewport = mGameState.Viewport;
            Point border = new Point(viewport.Width / 10, viewport.Height / 10);
            mFrameDestRect = new Rectangle(
                border.X, border.Y,
                viewport.Width - border.X * 2,
                viewport.Height - border.Y * 2);
        }

        public override void OnEnter()
        {
            base.OnEnter();
            // After clamping, 6 players with player 5 active give index 2, so rows 2 to 5 are
            // shown.
            mShowIndex = mGameState.ActivePlayerIndex;
            ValidateShowIndex();
        }

        public override void OnStartState()
        {
            base.OnStartState();
            // Set when the active score is on the first ball of a frame, or is in frame index 9
            // with a next score still due and no valid pins left.
            bool reinit = false;
            if (mGameState.Controllers.Count > 0)
            {
                TScoreCalculator score = mGameState.ActiveController.Score;
                if (score.CurrentBall == 0 || (score.CurrentFrame == 9 && score.HasNextScore && mGameState.GetValidPinCount() == 0))
                {
                    reinit = true;
                }
            }

            // Pins are always cleared; reinit only decides whether a fresh set is created before
            // the valid pins are added.
            mGameState.RemoveAllPins();
            if (reinit)
            {
                mGameState.InitPins();
            }
            mGameState.AddValidPins();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void ToNextState()
        {
            if (!mGameState.ActiveController.Score.HasNextScore)
            {
                mGameState.SetState(TBowlingState.TState.ShowResult);
            }
            else
            {
                mGameState.SetState(TBowlingState.TState.Adjust);
            }
        }

        public override void Draw()
        {
            // Used as the alpha for most elements, so the screen fades with the state transition.
            float stateFactor = mStateMachine.GetStateFactor();
            SpriteBatch spriteBatch = mGameState.BaseGame.SpriteBatch;
            Texture2D skin = mGameState.GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);
            SpriteFont font = mGameState.GUIManager.Font;

            Point center = mGameState.Center;
            TController player = mGameState.ActiveController;

            Color colorWhite = new Color(Color.White, stateFactor);
            Color colorBlack = new Color(Color.Black, stateFactor);

            spriteBatch.Draw(skin, mFrameDestRect, TRect.sRect[(int)TRect.TRectType.GraySquare], colorBlack);

            TDrawHelper.DrawTitleBar(spriteBatch, skin, font, new Point(center.X - 400, center.Y - 280), new Point(800, 50), "", stateFactor);
            spriteBatch.DrawString(font, player.Name, new Vector2(center.X - 200, center.Y - 260), colorBlack);

            StringBuilder sb = new StringBuilder();
            sb.Append("Frame ");
            // CurrentFrame is zero-based, so frame index 0 is shown as "Frame 1".
            sb.Append(player.Score.CurrentFrame + 1);
            spriteBatch.DrawString(font, sb, new Vector2(center.X + 120, center.Y - 260), colorBlack);

            TDrawHelper.DrawFrameNumbers(spriteBatch, skin, font, new Point(center.X - 383, center.Y - 200), stateFactor);

            List<TController> controllers = mGameState.Controllers;
            Point startScorePosition = new Point(center.X - 470, center.Y - 160);
            int scoreHeight = 82;
            // Clamped to the controller count, so fewer than four rows are drawn when there are
            // fewer players.
            int end = Math.Min(controllers.Count, mShowIndex + mMaxShowCount);
            for (int i = mShowIndex; i < end; ++i)
            {
                // Rows sit 82 pixels apart, counted from the top of the visible window rather than
                // from the first controller.
                TDrawHelper.DrawScores(spriteBatch, skin, font, new Point(startScorePosition.X, startScorePosition.Y + (i - mShowIndex) * scoreHeight), stateFactor, controllers[i]);
            }

            // The arrow is drawn only when the active player falls inside the visible window.
            int currentIndex = mGameState.ActivePlayerIndex - mShowIndex;
            if (currentIndex >= 0 && currentIndex < mMaxShowCount)
            {
                spriteBatch.Draw(skin, new Vector2(startScorePosition.X - 30, startScorePosition.Y + scoreHeight * currentIndex + 30), TRect.sRect[(int)TRect.TRectType.RightArrow], colorWhite);
            }

            // Scroll arrows appear only when there are more controllers than fit on screen.
            if (controllers.Count > mMaxShowCount)
            {
                spriteBatch.Draw(skin, new Vector2(center.X - 430, center.Y - 190), TRect.sRect[(int)TRect.TRectType.UpArrow], colorWhite);
                spriteBatch.Draw(skin, new Vector2(center.X - 430, startScorePosition.Y + scoreHeight * mMaxShowCount + 10), TRect.sRect[(int)TRect.TRectType.DownArrow], colorWhite);
            }

            // Help pane
            spriteBatch.Draw(skin, new Vector2(center.X + 100, center.Y + 200), TRect.sRect[(int)TRect.TRectType.kGamepadControl], Color.White);
            // The help icons use plain white, so they do not fade with stateFactor.
            spriteBatch.Draw(skin, new Vector2(center.X + 150, center.Y + 205), TRect.sRect[(int)TRect.TRectType.ButtonA], Color.White);
            spriteBatch.Draw(skin, new Vector2(center.X + 300, center.Y + 200), TRect.sRect[(int)TRect.TRectType.kKeyboardControl], Color.White);
            spriteBatch.Draw(skin, new Vector2(center.X + 350, center.Y + 205), TRect.sRect[(int)TRect.TRectType.kKeyEnter], Color.White);
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            TInputManager inputManager = mGameState.BaseGame.InputManager;
            // A connected gamepad takes priority, and keyboard scrolling is ignored while any pad
            // is connected.
            if (inputManager.GetConnectedGamePadCount() > 0)
            {
                ProcessGamepadInput(inputManager);
            }
            else
            {
                ProcessKeyboardInput(inputManager);
            }

            // Brings any index pushed out of range by this update's input back into range.
            ValidateShowIndex();
        }

        private void ProcessKeyboardInput(TInputManager inputManager)
        {
            // Up
            if (inputManager.HasKeyPressed(Keys.Up))
            {
                --mShowIndex;
            }
            // Down
            if (inputManager.HasKeyPressed(Keys.Down))
            {
                ++mShowIndex;
            }
        }

        private void ProcessGamepadInput(TInputManager inputManager)
        {
            // Only an active controller of type TPlayerController can scroll with a pad; for any
            // other type the input does nothing.
            TPlayerController player = mGameState.ActiveController as TPlayerController;
            if (player != null)
            {
                GamePadState state = inputManager.GetGamePadState((int)player.PlayerIndex);
                GamePadState lastState = inputManager.GetLastGamePadState((int)player.PlayerIndex);

                // Up
                if (inputManager.HasButtonPressed(player.PlayerIndex, Buttons.DPadUp) ||
                    state.ThumbSticks.Left.Y > 0.4f && lastState.ThumbSticks.Left.Y <= 0.4f)
                {
                    // The stick counts only when it crosses the 0.4 threshold since the last
                    // state, so holding it scrolls one row rather than one row per update.
                    --mShowIndex;
                }
                // Down
                if (inputManager.HasButtonPressed(player.PlayerIndex, Buttons.DPadDown) ||
                    state.ThumbSticks.Left.Y < -0.4f && lastState.ThumbSticks.Left.Y >= -0.4f)
                {
                    ++mShowIndex;
                }
            }
        }

        /// <summary>
        /// With four or fewer controllers the index is forced to 0; otherwise it stays within 0 to
        /// count minus 4, so 7 controllers allow at most 3.
        /// </summary>
        private void ValidateShowIndex()
        {
            int count = mGameState.Controllers.Count;
            if (count <= mMaxShowCount)
            {
                mShowIndex = 0;
                return;
            }

            if (mShowIndex < 0)
            {
                mShowIndex = 0;
            }

            if (mShowIndex > count - mMaxShowCount)
            {
                mShowIndex = count - mMaxShowCount;
            }
        }
    }
}
