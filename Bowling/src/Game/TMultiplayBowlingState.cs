/*
 * Starts a multiplayer bowling game on top of TBowlingState. On entry it fills the rack, adds one
 * player controller per slot from TempData, starts the music and sets up HDR, then enters the
 * ShowScore state. InitStates registers the multiplayer score and result states beside the shared
 * adjust, throw and replay states.
 */
using Microsoft.Xna.Framework;
using Burst.Audio;
using Burst.Game;

namespace Bowling.Game
{
    public class TMultiplayBowlingState : TBowlingState
    {
        public TMultiplayBowlingState()
            : base()
        {
        }

        public override void OnEnter(TGameStateManager gameStateManager)
        {
			base.OnEnter(gameStateManager);

            InitPins();
			
	        // Slot i reads the name, pad and color at index i in TempData, so these arrays must
	        // hold at least PlayerNumber entries.
	        for(int i = 0; i < TempData.PlayerNumber; ++i)
	        {
				mControllers.Add(new TPlayerController(
					this, TempData.PlayerNames[i],
					TempData.PlayerIndices[i],
					TempData.PlayerColor[i]));
	        }

            EnablePlayer();

            // Play BGM.
            mMusicFileName = "Audio/BGM/zero";
            BaseGame.PlayMusic(mMusicFileName);

            IsGameStarted = true;
            
            BaseGame.RenderManager.IsHDREnabled = true;
            

            var hdr = BaseGame.RenderManager.HDRPass;
            hdr.Exposure = 0.9f;
            hdr.BrightnessThreshold = 0.8f;
            hdr.GaussianBlur.Amplitude = 0.5f;
            hdr.GaussianBlur.StandardDeviation = 1f;

            // This runs last so that the controllers already exist when the score state reads the
            // active player.
            SetState(TState.ShowScore);
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void Update(float dt)
        {
            base.Update(dt);
        }

        public override void Draw(float dt)
        {
            base.Draw(dt);
        }

        public override void DrawInterface(float dt)
        {
            base.DrawInterface(dt);
        }

        #region Private Methods
        public override void InitPins()
        {
            base.InitPins();
            // Every pin is marked valid, so the game opens on a full rack.
            for (int i = 0; i < mIsPinValid.Length; ++i)
            {
                mIsPinValid[i] = true;
            }
        }

        protected override void InitStates()
        {
            base.InitStates();

            mStateMachine.AddState(new TMultiplayShowScoreState(this));
            mStateMachine.AddState(new TAdjustState(this));
            mStateMachine.AddState(new TBallThrownState(this));
            mStateMachine.AddState(new TReplayState(this));
            mStateMachine.AddState(new TMultiplayShowResultState(this));
        }
        #endregion
   }
}
