/*
 * Slides a texture horizontally from a start position to a target at a fixed speed, holds it there
 * until the player dismisses it, then slides it out past the screen edge. Show starts the entry.
 * Update advances whichever phase is active and handles input only once the image has arrived.
 * IsActive turns false when the exit finishes. The state starts as Hide, the enum's default, so
 * nothing is active before Show.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Burst.Game;
using Burst.Audio;

namespace Bowling.Game
{
    public class TImageShower
    {
        private enum TState
        {
            Hide,
            Entering,
            Normal,
            Leaving,
        }

        private TState mState;

        private Texture2D mSkin;
        private Vector2 mLeftTop;
        private Vector2 mStartLefTop;
        private Vector2 mTargetLefTop;
        /// <summary>
        /// Holds only a direction of -1, 0 or 1 per axis. Update moves along X alone, so Y stays at
        /// the start value.
        /// </summary>
        private Vector2 mSign;

        /// <summary>
        /// Measured in pixels per second; at dt = 1/60 each frame moves about 33.3 pixels.
        /// </summary>
        private float mBlendSpeed = 2000;

        public TImageShower(Texture2D skin, Vector2 startLeftTop, Vector2 targetLeftTop)
        {
            mSkin = skin;
            mStartLefTop = startLeftTop;
            mTargetLefTop = targetLeftTop;

            mSign.X = mTargetLefTop.X - mStartLefTop.X;
            mSign.Y = mTargetLefTop.Y - mStartLefTop.Y;

            if (mTargetLefTop.X > mStartLefTop.X)
            {
                mSign.X = 1.0f;
            }
            else if (mTargetLefTop.X < mStartLefTop.X)
            {
                mSign.X = -1.0f;
            }
            else
            {
                mSign.X = 0.0f;
            }

            if (mTargetLefTop.Y > mStartLefTop.Y)
            {
                mSign.Y = 1.0f; 
            }
            else if (mTargetLefTop.Y < mStartLefTop.Y)
            {
                mSign.Y = -1.0f; 
            }
            else
            {
                mSign.Y = 0.0f; 
            }
        }

        public void Update(float dt,TInputManager inputManager)
        {
            if (mState == TState.Entering)
            {
                mLeftTop.X = mLeftTop.X + mBlendSpeed * dt * mSign.X;

                if ((mSign.X > 0.0f && mLeftTop.X >= mTargetLefTop.X) ||
                    (mSign.X < 0.0f && mLeftTop.X <= mTargetLefTop.X))
                {
                    // Snaps to the target so that an overshooting step does not leave the image
                    // past it.
                    mLeftTop.X = mTargetLefTop.X;
                    mState = TState.Normal;
                }
            }
            else if (mState == TState.Leaving)
            {
                mLeftTop.X = mLeftTop.X + mBlendSpeed * dt * mSign.X;

                // The exit ends once the image passes X = 1500 when moving right, or is fully off
                // the left edge with 50 pixels to spare when moving left.
                if ((mSign.X > 0.0f && mLeftTop.X >= 1500) ||
                    (mSign.X < 0.0f && mLeftTop.X <= -mSkin.Width - 50))
                {
                    mState = TState.Hide;
                }
            }
            else if (mState == TState.Normal)
            {
                ProcessInput(inputManager);
            }
        }

        private void ProcessInput(TInputManager inputManager)
        {
            // While any gamepad is connected, only buttons A and B dismiss the image. The Escape
            // and Enter keys count only when no gamepad is connected.
            if (inputManager.GetConnectedGamePadCount() > 0)
            {
                if (inputManager.HasButtonPressedForAll(Buttons.A) || inputManager.HasButtonPressedForAll(Buttons.B))
                {
                    Hide();
                }
            }
            else
            {
                if (inputManager.HasKeyPressed(Keys.Escape) || inputManager.HasKeyPressed(Keys.Enter))
                {
                    Hide();
                }
            }
        }

        /// <summary>
        /// Draws in every state, Hide included, so skipping a hidden image is up to the caller, for
        /// example through IsActive.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Draw(mSkin, mLeftTop, Color.White);
        }

        public void Show()
        {
            mLeftTop = mStartLefTop;
            mState = TState.Entering;
        }

        public void Hide()
        {
            mState = TState.Leaving;
            TAudioManager.PlayCue2D("SE_14");
        }

        public bool IsActive()
        {
            return (mState != TState.Hide);
        }
    }
}
