using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

namespace Burst.Game
{
    /// <summary>
    /// Keeps this frame's and the previous frame's keyboard and game pad states; "pressed" means
    /// down now and up before, "released" the reverse.
    /// </summary>
    public class TInputManager
    {
        private static int sGamePadCount = 4;

        private KeyboardState mCurrentKeyboardState;
        private KeyboardState mLastKeyboardState;
        private GamePadState[] mCurrentGamePadStates = new GamePadState[sGamePadCount];
        private GamePadState[] mLastGamePadStates = new GamePadState[sGamePadCount];

        /// <summary>
        /// Must be called once a frame, before anything reads input.
        /// </summary>
        public void Update()
        {
            mLastKeyboardState = mCurrentKeyboardState;
            mCurrentKeyboardState = Keyboard.GetState();

            for (int i = 0; i < sGamePadCount; ++i)
            {
                mLastGamePadStates[i] = mCurrentGamePadStates[i];
                mCurrentGamePadStates[i] = GamePad.GetState((PlayerIndex)i);
            }
        }

        public bool HasKeyPressed(Keys key)
        {
            return mCurrentKeyboardState.IsKeyDown(key) && !mLastKeyboardState.IsKeyDown(key);
        }

        public bool HasKeyRelease(Keys key)
        {
            return !mCurrentKeyboardState.IsKeyDown(key) && mLastKeyboardState.IsKeyDown(key);
        }

        public bool HasButtonPressed(PlayerIndex playerIndex, Buttons button)
        {
            return mCurrentGamePadStates[(int)playerIndex].IsButtonDown(button) &&
                !mLastGamePadStates[(int)playerIndex].IsButtonDown(button);
        }

        /// <summary>
        /// The first pad's press.
        /// </summary>
        public bool HasButtonPressed(Buttons button)
        {
            return HasButtonPressed(PlayerIndex.One, button);
        }

        public bool HasButtonReleased(PlayerIndex playerIndex, Buttons button)
        {
            return !mCurrentGamePadStates[(int)playerIndex].IsButtonDown(button) &&
                mLastGamePadStates[(int)playerIndex].IsButtonDown(button);
        }

        /// <summary>
        /// The first pad's release.
        /// </summary>
        public bool HasButtonReleased(Buttons button)
        {
            return HasButtonReleased(PlayerIndex.One, button);
        }

        /// <summary>
        /// True when the button was pressed on any pad.
        /// </summary>
        public bool HasButtonPressedForAll(Buttons button)
        {
            for (int i = 0; i < sGamePadCount; ++i)
            {
                if (HasButtonPressed((PlayerIndex)i, button))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when the button is held on any pad.
        /// </summary>
        public bool IsButtonDownForAll(Buttons button)
        {
            for (int i = 0; i < sGamePadCount; ++i)
            {
                if (mCurrentGamePadStates[i].IsButtonDown(button))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when any connected pad's left stick X is below value.
        /// </summary>
        public bool IsLeftThumbStickXSmallerThan(float value)
        {
            for (int i = 0; i < sGamePadCount; ++i)
            {
                if (mCurrentGamePadStates[i].IsConnected &&
                    mCurrentGamePadStates[i].ThumbSticks.Left.X < value)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// True when any connected pad's left stick X is above value.
        /// </summary>
        public bool IsLeftThumbStickXGreaterThan(float value)
        {
            for (int i = 0; i < sGamePadCount; ++i)
            {
                if (mCurrentGamePadStates[i].IsConnected &&
                    mCurrentGamePadStates[i].ThumbSticks.Left.X > value)
                {
                    return true;
                }
            }

            return false;
        }

        public int GetConnectedGamePadCount()
        {
            int count = 0;

            for (int i = 0; i < sGamePadCount; ++i)
            {
                if (mCurrentGamePadStates[i].IsConnected)
                {
                    ++count;
                }
            }

            return count;
        }

        public bool IsGamePadConnected(PlayerIndex playerIndex)
        {
            return mCurrentGamePadStates[(int)playerIndex].IsConnected;
        }

        public GamePadState GetGamePadState(int playerIndex)
        {
            return mCurrentGamePadStates[playerIndex];
        }

        public GamePadState GetLastGamePadState(int playerIndex)
        {
            return mLastGamePadStates[playerIndex];
        }

        public KeyboardState CurrentKeyboardState { get { return mCurrentKeyboardState; } }
    }
}
