/*
 * Game-flow state for the time a thrown ball is in play. Each update advances the throw through
 * TBowlingState. Once the throw ends, it records the score, requests the Replay state and picks
 * how long to wait before leaving.
 */
namespace Bowling.Game
{
    public class TBallThrownState : TState
    {
        TBowlingState mGameState;

        //Public method

        public TBallThrownState(TBowlingState gameState)
        {
            mGameState = gameState;
            // With no enter time, and with OnEnter replacing the Entering phase by Normal, the
            // state runs at once.
            mEnterTime = 0.0f;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            mTransitionState = TTransitionState.Normal;
        }

        public override void OnStartState()
        {
            base.OnStartState();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void Draw()
        {
            mGameState.DrawThrowInfo();
            mGameState.DrawPinIndicator();
        }

        public override void Update(float dt)
        {
            base.Update(dt);
            mGameState.UpdateBallThrown(dt);

            // Once OnExit has marked this state Exiting, the ended throw is not scored again.
            if (mGameState.IsThrowEnded() && mTransitionState != TTransitionState.Exiting)
            {
                mGameState.AddScore();
                mGameState.SetState(TBowlingState.TState.Replay);
                // Pending messages get 3 seconds before the exit, against 0.5 otherwise.
                if (mGameState.Messenger.GetMessageCount() > 0)
                {
                    mExitTime = 3.0f;
                }
                else
                {
                    mExitTime = 0.5f;
                }
            }
        }

    }
}
