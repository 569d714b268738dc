/*
 * Turns per-frame input flags into a bowling throw: sideways throw position, aim yaw, hook and a
 * charging power value. TController.Update moves and clamps the position and yaw, orients the
 * arrow indicator and builds up hook and power. It calls ThrowBall on the game state when power is
 * released or saturates. Subclasses set the protected flags and then call base.Update;
 * TPlayerController fills them from the keyboard when no gamepad is connected and from its gamepad
 * otherwise. Enable resets per-turn values and has to come first, since Update does nothing while
 * disabled.
 */
using System;
using System.Linq;
using Burst.Game;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Burst.Scene;
using Burst.Graphics;


namespace Bowling.Game
{
    /// <summary>
    /// 컨트롤러
    /// </summary>
    public class TController
    {
        /// <summary>
        /// 최대 Hook 값
        /// </summary>
        public static float sMaxHook = 1.5f;

		/// <summary>
		/// 상속 가능 멤버 변수들
		/// </summary>
        protected TBowlingState mGameState;
        protected String mName;
		protected bool mIsEnabled;

		/// <summary>
		/// Hook flags are cleared at the end of every base Update, so input code has to raise them
		/// again on each frame the hook should change.
		/// </summary>
		protected bool mIsHookLeft = false;
		protected bool mIsHookRight = false;
        protected float mHook = 0.0f;
        /// <summary>
        /// Set by the gamepad path on a trigger press and cleared after a throw; while set, the
        /// gamepad path keeps mIsPowerPressed true.
        /// </summary>
        protected bool mIsPowerStarted;
        /// <summary>
        /// Last frame's press state, compared with the current one to detect the release edge that
        /// triggers a throw.
        /// </summary>
        protected bool mPreviousIsPowerPressed;
        protected bool mIsPowerPressed = false;
        /// <summary>
        /// Grows from 0 up to 2 while charging; values above 1 are folded back when the ball is
        /// thrown.
        /// </summary>
        private float mPower = 0.0f; 

        protected bool mIsMoveLeft = false;
        protected bool mIsMoveRight = false;
        private Vector3 mThrowPosition = Vector3.Zero;
        private Vector3 mThrowDirection = Vector3.Forward;

		protected bool mIsRotateLeft = false;
		protected bool mIsRotateRight = false;

        /// <summary>
        /// 프라이벗 멤버 변수들.
        /// </summary>
        private float mThrowYaw = 0.0f;
        private TSceneNode mIndicator;
        private Color mColor;
        private TScoreCalculator mScore;
        /// <summary>
        /// Static, so it is shared by all controllers; adding it to the tick seed gives controllers
        /// created in the same tick different random sequences.
        /// </summary>
        private static int sControllerCount = 0;
        private TMaterial mArrowMaterial;
        private TMaterial mChamferMaterial;

        private Random mRandom;

        /// <summary>
        /// 생성자
        /// </summary>
        public TController(TBowlingState bowlingState, String name, Color color)
        {
            mGameState = bowlingState;
            mName = name;

            TBaseGame baseGame = mGameState.BaseGame;

            // The arrow and chamfer materials are kept so Enable can restore the player's color on
            // them later.
            String modelPath = "Model/Arrow";
            TMeshEntity arrowModel = new TMeshEntity(baseGame.ContentManager.Load<Model>(modelPath));
            arrowModel.SetMaterial(baseGame.MaterialManager, modelPath);
            arrowModel.Materials[0].DiffuseColor = color;
            mColor = color;
            mArrowMaterial = arrowModel.Materials[0];

            mIndicator = baseGame.SceneManager.CreateSceneNode("");
            mIndicator.AddEntity(arrowModel);

            modelPath = "Model/Chamfer";
            TMeshEntity chanferModel = new TMeshEntity(baseGame.ContentManager.Load<Model>(modelPath));
            chanferModel.SetMaterial(baseGame.MaterialManager, modelPath);
            // Offset 100 units forward inside the indicator node, so it moves and turns with the
            // arrow.
            chanferModel.LocalTransform = Matrix.CreateTranslation(Vector3.Forward * 100);
            mChamferMaterial = chanferModel.Materials[0];
            mChamferMaterial.DiffuseColor = color;

            mIndicator.AddEntity(chanferModel);

            mScore = new TScoreCalculator();

            mRandom = new Random((int)(DateTime.Now.Ticks + sControllerCount));
            sControllerCount++;
        }

        /// <summary>
        /// 갱신
        /// </summary>
        /// <param name="dt"></param>
        public virtual void Update(float dt)
        {
            if (!mIsEnabled)
            {
                return;
            }

            // Movement runs at 50 units per second, e.g. dt 0.016 moves 0.8 per frame; holding
            // both directions cancels out.
            float delta = dt * 50;

            if (mIsMoveLeft)
            {
                mThrowPosition.X -= delta;
            }
            if (mIsMoveRight)
            {
                mThrowPosition.X += delta;
            }
            // ThrowPositionRange holds the minimum in X and the maximum in Y.
            mThrowPosition.X = MathHelper.Clamp(mThrowPosition.X, mGameState.ThrowPositionRange.X, mGameState.ThrowPositionRange.Y);

            // Yaw is in radians and turns at 0.1 per second; left raises it and right lowers it,
            // then it is clamped to ±0.4.
            float rotationDelta = dt * 0.1f;
            if (mIsRotateLeft)
            {
                mThrowYaw += rotationDelta;
            }

            if (mIsRotateRight) 
            {
                mThrowYaw -= rotationDelta;
            }
            mThrowYaw = MathHelper.Clamp(mThrowYaw, -0.4f, 0.4f);

            Matrix rotationMatrix = Matrix.CreateFromYawPitchRoll(mThrowYaw, 0.0f, 0.0f);
            Vector3 forward = Vector3.Forward;
            // The direction is Forward turned about the vertical axis by the yaw, so yaw 0 gives
            // (0, 0, -1).
            Vector3.TransformNormal(ref forward, ref rotationMatrix, out mThrowDirection);

            mIndicator.Position = mThrowPosition;
            mIndicator.Rotation = rotationMatrix;

            // Power & Hook
            float hookDelta = dt;
            // Hook changes by 1 per second while held and is clamped to ±sMaxHook, so going from 0
            // to 1.5 takes 1.5 seconds.
            if (mIsHookLeft)
            {
                mHook -= hookDelta;
            }
            
            if (mIsHookRight)
            {
                mHook += hookDelta;
            }
            mHook = MathHelper.Clamp(mHook, -sMaxHook, sMaxHook);

            mIsHookLeft = false;
            mIsHookRight = false;

            if (mIsPowerPressed)
            {
                // The rate is dt × cos(|power − 1|): about 0.54 per second at power 0 and 1 per
                // second at power 1, so charging speeds up toward 1 and slows past it, capped at
                // 2.
                float diffFromMax = Math.Abs(mPower - 1.0f);
                mPower += dt * (float)Math.Cos(diffFromMax);
                mPower = Math.Min(2, mPower);
            }
            
            // A throw happens on the release edge (pressed last frame, not now) or when power
            // nearly saturates at 2; power above 1 is mirrored, e.g. 1.3 throws as 0.7 and 2
            // throws as 0.
            if ((!mIsPowerPressed && mIsPowerPressed != mPreviousIsPowerPressed) || mPower >= 1.999f)
            {
                float power = mPower;
                if (mPower > 1)
                {
                    power = 1.0f - Math.Abs(mPower - 1.0f);
                }

                mGameState.ThrowBall(mThrowPosition, mThrowDirection, power, mHook);
                // Charge and hook are reset so the next throw starts from zero; the last line then
                // records this frame's press state again.
                mPreviousIsPowerPressed = false;
                mIsPowerStarted = false;
                mPower = 0.0f;
                mHook = 0.0f;
            }

            mPreviousIsPowerPressed = mIsPowerPressed;
        }

        /// <summary>
        /// 움짐임 리셋.
        /// </summary>
        protected void Reset()
        {
            // Clears movement and rotation flags before input is read, so a frame with no input
            // doesn't keep moving; the power flags are left untouched so a held gamepad charge
            // carries over.
            mIsMoveLeft = false;
            mIsMoveRight = false;
            mIsHookRight = false;
            mIsRotateLeft = false;
            mIsRotateRight = false;
        }

        /// <summary>
        /// 활성화
        /// </summary>
        public void Enable()
        {
            mHook = 0.0f;
            mPower = 0.0f;
            // NextDouble lies in [0, 1), so the starting yaw is a small random offset in [-0.05,
            // 0.05) radians.
            mThrowYaw = ((float)mRandom.NextDouble() - 0.5f) / 10.0f;
            mIsEnabled = true;
            mIndicator.Visible = true;
            mArrowMaterial.DiffuseColor = mColor;
            mChamferMaterial.DiffuseColor = mColor;

            mIsPowerStarted = false;
            mIsPowerPressed = false;
            // Clearing the previous state keeps a stale true from looking like a release, which
            // would throw at once on the first enabled frame.
            mPreviousIsPowerPressed = false;
            
        }

        /// <summary>
        /// 비활성화
        /// </summary>
        public void Disable()
        {
            mIsEnabled = false;
            // Only hides and stops updates; power and hook keep their values until the next Enable
            // resets them.
            mIndicator.Visible = false;
        }

        /// <summary>
        /// 사용 플래그
        /// </summary>
        public bool IsEnabled
        {
            get { return mIsEnabled; }
            set { mIsEnabled = value; }
        }

        /// <summary>
        /// 플레이이 이름
        /// </summary>
        public String Name
        {
            get { return mName; }
        }

        /// <summary>
        /// 던져지는 위치
        /// </summary>
        public Vector3 ThrowPosition
        {
            get
            {
                return mThrowPosition;
            }
            set 
            {
                mThrowPosition = value;
            }
        }

        /// <summary>
        /// Aim yaw in radians; the setter is not clamped until the next Update clamps it to ±0.4.
        /// </summary>
        public float Rotation
        {
            get
            {
                return mThrowYaw;
            }
            set
            {
                mThrowYaw = value;
            }
        }

        /// <summary>
        /// The raw charge in [0, 2], before the fold applied at throw time.
        /// </summary>
        public float Power
        {
            get { return mPower; }
        }

        public float Hook
        {
            get { return mHook; }
        }

        public TScoreCalculator Score
        {
            get { return mScore; }
        }

        public Color Color
        {
            get { return mColor; }
        }
    }

    /// <summary>
    /// 플레이어
    /// </summary>
    public class TPlayerController : TController
    {
        /// <summary>
        /// ProcessRotation subtracts these values, so the order matters: Left, Up, Right, Down run
        /// clockwise as 1 to 4, and a clockwise step gives +1.
        /// </summary>
        public enum TDirection
        {
            None,
            Left,
            Up,
            Right,
            Down,
        }

        private PlayerIndex mPlayerIndex;
        /// <summary>
        /// GetThumbDirction compares against mCheckValue minus mTolerence, so the effective
        /// threshold is ±0.2.
        /// </summary>
        private float mCheckValue = 0.3f;
        private float mTolerence = 0.1f;
        /// <summary>
        /// Two slots each, one per index argument of ProcessRotation, so two sticks can be tracked
        /// separately.
        /// </summary>
        private TDirection[] mLastDirection = new TDirection[2];
        private TDirection[] mStartDirection = new TDirection[2];
        private int[] mRotation = new int[2];
        
        /// <summary>
        /// 생성자
        /// </summary>
        public TPlayerController(TBowlingState gameState, String name, Color color)
            :base(gameState, name, color)
        {
        }

        public TPlayerController(TBowlingState gameState, String name, PlayerIndex playerIndex, Color color)
            : base(gameState, name, color)
        {
            mPlayerIndex = playerIndex;
        }

        /// <summary>
        /// 지역적 갱신 메소드
        /// </summary>
        public override void Update(float dt)
        {
            if (!mIsEnabled)
            {
                return;
            }

            // Move
            Reset();
            
            TInputManager inputManager = mGameState.BaseGame.InputManager;
            // Keyboard input is used only when no gamepad at all is connected; once one is
            // connected, keys are ignored for this player.
            if (inputManager.GetConnectedGamePadCount() == 0)
            {
                UpdateKeyboard(inputManager, dt);
            }
            else
            {
                UpdateGamePad(inputManager, dt);
            }

            // Update
            base.Update(dt);
        }

        private void UpdateKeyboard(TInputManager inputManager, float dt)
        {
            KeyboardState keyboardState = inputManager.CurrentKeyboardState;
            mIsMoveLeft = keyboardState.IsKeyDown(Keys.Left);
            mIsMoveRight = keyboardState.IsKeyDown(Keys.Right);
            mIsRotateLeft = keyboardState.IsKeyDown(Keys.Up);
            mIsRotateRight = keyboardState.IsKeyDown(Keys.Down);

            mIsHookLeft = keyboardState.IsKeyDown(Keys.NumPad1);
            mIsHookRight = keyboardState.IsKeyDown(Keys.NumPad2);
            // Holding P charges power, and releasing it gives the base Update the release edge
            // that throws.
            mIsPowerPressed = keyboardState.IsKeyDown(Keys.P);

            if (inputManager.HasKeyPressed(Keys.I))
            {
                mGameState.Messenger.AddMessage(TRect.TIconType.SmallLineBackground, 3.0f, new Vector2(-500, 350), new Vector2(500, 350), 1.0f, 1.0f, 0.0f, 1.0f, false);
                mGameState.Messenger.AddMessage(TRect.TIconType.Spare, 3.0f, new Vector2(1500, 350), new Vector2(500, 350), 1.0f, 1.0f, 0.0f, 1.0f, false);
                mGameState.Messenger.AddMessage(1.0f, TRect.TIconType.Spare, 2.0f, new Vector2(500, 350), new Vector2(500, 350), 1.0f, 10.0f, 1.0f, 0.0f, true);
            }
        }

        private void UpdateGamePad(TInputManager inputManager, float dt)
        {
            // PlayerIndex is cast to an int slot for the input manager's state lookups.
            GamePadState padState = inputManager.GetGamePadState((int)mPlayerIndex);
            GamePadState previousPadState = inputManager.GetLastGamePadState((int)mPlayerIndex);

            // A disconnected pad leaves the flags as Reset left them, so nothing moves, and the
            // charge state stays as it was.
            if (!padState.IsConnected)
            {
                return;
            }

            float power = Power;
            // Power is read before base.Update, so it is last frame's charge; aiming is only
            // allowed while it is essentially zero, which locks position and yaw once charging
            // begins.
            if (power <= 0.001f)
            {
                float checkValue = 0.4f;
                mIsMoveLeft = padState.ThumbSticks.Left.X < -checkValue || padState.IsButtonDown(Buttons.DPadLeft);
                mIsMoveRight = padState.ThumbSticks.Left.X > checkValue || padState.IsButtonDown(Buttons.DPadRight);

                // Rotation
                mIsRotateLeft = padState.IsButtonDown(Buttons.LeftShoulder);
                mIsRotateRight = padState.IsButtonDown(Buttons.RightShoulder);
            }

            // A press of either trigger starts charging; after that mIsPowerPressed stays true
            // each frame until either trigger is released.
            if (inputManager.HasButtonPressed(mPlayerIndex, Buttons.LeftTrigger) || inputManager.HasButtonPressed(mPlayerIndex, Buttons.RightTrigger))
            {
                mIsPowerStarted = true;
            }

            if (inputManager.HasButtonReleased(mPlayerIndex, Buttons.LeftTrigger) || inputManager.HasButtonReleased(mPlayerIndex, Buttons.RightTrigger))
            {
                mIsPowerPressed = false;
            }
            else if (mIsPowerStarted)
            {
                mIsPowerPressed = true;
            }

            // Hook
            mIsHookLeft = false;
            mIsHookRight = false;
            // While charging, the sign of either stick's X steers the hook, so the left stick
            // switches from moving to hooking once power is above zero.
            if (power > 0)
            {
                mIsHookLeft = padState.ThumbSticks.Right.X < 0 || padState.ThumbSticks.Left.X < 0;
                mIsHookRight = padState.ThumbSticks.Right.X > 0 || padState.ThumbSticks.Left.X > 0;
            }
        }

        /// <summary>
        /// X is tested first, but a Y past the threshold overrides it, e.g. (-0.5, 0.5) yields Up,
        /// not Left.
        /// </summary>
        private TDirection GetThumbDirction(Vector2 inputValue, Vector2 lastValue)
        {
            TDirection direction = TDirection.None;
            if (inputValue.X < -mCheckValue + mTolerence)
            {
                direction = TDirection.Left;
            }
            else if (inputValue.X > mCheckValue - mTolerence)
            {
                direction = TDirection.Right;
            }

            if (inputValue.Y > mCheckValue - mTolerence)
            {
                direction = TDirection.Up;
            }
            else if (inputValue.Y < -mCheckValue + mTolerence)
            {
                direction = TDirection.Down;
            }

            return direction;
        }

        /// <summary>
        /// Tracks which way a stick is being circled: the first direction sets the start, the next
        /// step sets the rotation sign, and later steps raise a hook flag once the stick has left
        /// its start direction.
        /// </summary>
        private void ProcessRotation(TDirection direction, int index)
        {
            if (direction != TDirection.None)
            {
                if (mStartDirection[index] == TDirection.None)
                {
                    mStartDirection[index] = direction;
                }
                else if(mRotation[index] == 0)
                {
                    // init
                    mRotation[index] = direction - mLastDirection[index];
                }
                else
                {
                    int diff = direction - mLastDirection[index];
                    
                    // These correct the wrap between Down and Left: Left − Down = −3 becomes +1,
                    // still clockwise, and Down − Left = 3 becomes −1.
                    if (diff < -2)
                    {
                        diff = 1;
                    }

                    if (diff > 2)
                    {
                        diff = -1;
                    }

                    // 방향이 바뀌거나 lastValue가 없으면 초기화
                    if (diff != mRotation[index] && diff != 0)
                    {
                        // A step against the current rotation reverses it and restarts counting
                        // from the current direction.
                        mRotation[index] = diff;
                        mStartDirection[index] = direction;
                        
                    }
                    else
                    {
                        // 계속 회전 중
                        if (Math.Abs(direction - mStartDirection[index]) >= 1)
                        {
                            // Clockwise (+1) hooks right and counter-clockwise (−1) hooks left.
                            if (mRotation[index] > 0)
                            {
                                mIsHookRight = true;
                            }
                            else if(mRotation[index] < 0)
                            {
                                mIsHookLeft = true;
                            }
                        }
                        
                    }
                }
            }
            else
            {
                // 회전 안함. 초기화.
                mRotation[index] = 0;
                // A centred stick clears both the rotation and its start, so the next circle has
                // to begin again.
                mStartDirection[index] = TDirection.None;
            }

            mLastDirection[index] = direction;
        }

        public PlayerIndex PlayerIndex
        {
            get { return mPlayerIndex; }
            set { mPlayerIndex = value; }
        }
    }
}
