/*
 * Starts a single-player game on one pad. On entry it shuffles colors, names the player from a
 * signed-in gamer, starts music and HDR, loads save data when a storage device exists, and enters
 * ShowScore. In trial mode, once the active controller reaches frame index 5, Update and
 * DrawInterface replace the bowling logic with a purchase layout that offers to buy the game or
 * return to the title screen.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xna = Microsoft.Xna.Framework;
using Burst.Game;
using Burst.Audio;
using Burst.Graphics;
using Burst.GUI;

namespace Bowling.Game
{
    public class TSingleBowlingState : TBowlingState
    {
        /// <summary>
        /// The pad that owns the game; it also picks the signed-in gamer whose tag names the
        /// player.
        /// </summary>
        PlayerIndex mPlayerIndex;

        /// <summary>
        /// Trial-end menu, built in SetupGUI and shown only after the trial limit is reached.
        /// </summary>
        TGUILayout mPurchaseLayout;

        public TSingleBowlingState(PlayerIndex playerIndex)
            : base()
        {
            mPlayerIndex = playerIndex;
        }

        #region IGameState Members

        public override void OnEnter(TGameStateManager gameStateManager)
        {
            base.OnEnter(gameStateManager);

            var game = BaseGame;

            InitPins();
            // The colors are shuffled before the controller takes color 0, so color 0 comes from
            // the shuffled order.
            TempData.ShuffleColor();

            // Create Controller.
            String playerName = "1P";
            // The name falls back to "1P"; when gamers are signed in, it uses the gamer on
            // mPlayerIndex, or else the first non-null gamer in the collection.
            var signedInGamers = Gamer.SignedInGamers;
			if(signedInGamers.Count > 0)
			{
				if(signedInGamers[mPlayerIndex] != null)
				{
					playerName = signedInGamers[mPlayerIndex].Gamertag;
				}
				else
				{
					foreach(var g in signedInGamers)
					{
						if(g != null)
						{
							playerName = g.Gamertag;
							break;
						}
					}
				}
			}
			
			mControllers.Add(new TPlayerController(
				this, playerName, mPlayerIndex, TempData.PlayerColor[0]));

            EnablePlayer();

            // Play BGM.
            mMusicFileName = "Audio/BGM/wish";
            BaseGame.PlayMusic(mMusicFileName);

            // The menu is built before play starts so that Update can switch to it at once.
            SetupGUI();

            IsGameStarted = true;

            BaseGame.RenderManager.IsHDREnabled = true;
            

            var hdr = BaseGame.RenderManager.HDRPass;
            hdr.Exposure = 0.9f;
            hdr.BrightnessThreshold = 0.8f;
            hdr.GaussianBlur.Amplitude = 0.5f;
            hdr.GaussianBlur.StandardDeviation = 1f;

            // Load save games.
            if (game.StorageDeviceManager.Device != null)
            {
                // Save data loads only when a storage device is present; otherwise nothing is
                // loaded.
                TSaveData.Load(game.StorageDeviceManager.Device);
            }

            // This is called last so the controller exists when ShowScore reads the active player.
            SetState(TState.ShowScore);
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void Update(float dt)
        {
            // Past frame index 4 in trial mode, base.Update is skipped, so the game stops and only
            // the menu runs; the layout check installs and focuses the menu once rather than every
            // frame.
            if (Guide.IsTrialMode && ActiveController.Score.CurrentFrame >= 5)
            {
                if (GUIManager.GUILayout != mPurchaseLayout)
                {
                    GUIManager.GUILayout = mPurchaseLayout;
                    mPurchaseLayout.FocusButton(0, 0);
                }

                // Menu input is ignored during a state transition.
                if (!IsGameTransiting())
                {
                    GUIManager.Update(dt);
                }
            }
            else
            {
                base.Update(dt);
            }
            
        }

        public override void Draw(float dt)
        {
            base.Draw(dt);
        }

        public override void DrawInterface(float dt)
        {
            // The trial screen draws the menu first and then the message over it in its own batch.
            if (Guide.IsTrialMode && GUIManager.GUILayout == mPurchaseLayout)
            {
                GUIManager.Draw(dt);

                var spriteBatch = BaseGame.SpriteBatch;
                spriteBatch.Begin();

                TDrawHelper.DrawFont(spriteBatch, GUIManager.Font, 
                    new Vector2(mCenter.X - 170, mCenter.Y - 100), 2f, "Nice Play! \nThis is the End of Trial Mode.");

                spriteBatch.End();
            }
            else
            {
                base.DrawInterface(dt);
            }
        }

        #endregion

        #region Private Methods
        public override void InitPins()
        {
            base.InitPins();
            
            // Every pin starts valid, giving a full rack on entry.
            for (int i = 0; i < mIsPinValid.Length; ++i)
            {
                mIsPinValid[i] = true;
            }
        }

        protected override void InitStates()
        {
            base.InitStates();

            mStateMachine.AddState(new TShowScoreState(this));
            mStateMachine.AddState(new TAdjustState(this));
            mStateMachine.AddState(new TBallThrownState(this));
            mStateMachine.AddState(new TReplayState(this));
            mStateMachine.AddState(new TShowResultState(this));
        }

        void SetupGUI()
        {
            var guiManager = GUIManager;

            // Purchase.
            mPurchaseLayout = new TGUILayout(guiManager);

            var buttonGroup = new TButtonGroup(guiManager);
            mPurchaseLayout.AddButtonGroup(buttonGroup);

            // The window is inset by a tenth on each side: for 1280x720 the gray square is at
            // (128, 72) with size 1024x576.
            var windowOffset = new Point(
                mViewport.Width / 10,
                mViewport.Height / 10);

            mPurchaseLayout.AddBackgroundImage(
                new TBackgroundImage(
                    TRect.sRect[(int)TRect.TRectType.GraySquare] , 
                    new Rectangle(
                        windowOffset.X, 
                        windowOffset.Y,
                        mViewport.Width - windowOffset.X * 2,
                        mViewport.Height - windowOffset.Y * 2),
                    0));

            // Buttons are 600x40, centered horizontally, with the first one at the screen center's
            // height and a margin of 5 by 3.
            Point buttonSize = new Point(600, 40);
            var buttonGroupLeft = new Point(
                mCenter.X - buttonSize.X / 2,
                mCenter.Y);

            Point buttonMargin = new Point(
                5,
                3);

            buttonGroup.ButtonSize = buttonSize;
            buttonGroup.LeftTop = buttonGroupLeft;
            buttonGroup.ButtonMargin = buttonMargin;

            AddMenuButton(buttonGroup, "Purchase Full Game", OnPurchasePressed);
            AddMenuButton(buttonGroup, "Back To Menu", OnBackToMenuPressed);
        }

        void OnPurchasePressed(TButton button, PlayerIndex playerIndex)
        {
            // The purchase goes through the pad that pressed the button.
            BaseGame.Purchase(playerIndex);
        }

        void OnBackToMenuPressed(TButton button, PlayerIndex playerIndex)
        {
            SetActiveGameState(new TTitleState());
        }
        #endregion
   }
}
