/*
 * Runs between throws for a TBowlingState. On start it clears and rebuilds the pins and removes
 * the ball; it then draws the current scores and picks the next state from the active controller's
 * score.
 */
using Burst.Game;
using Xna = Microsoft.Xna.Framework;

namespace Bowling.Game
{
    /// <summary>
    /// Shown between throws. It resets the pins as needed, then moves on after 2 seconds.
    /// </summary>
    public class TShowScoreState : TState
    {
        TBowlingState mGameState;

        public TShowScoreState(TBowlingState gameState)
        {
            mGameState = gameState;
        }

        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override void OnStartState()
        {
            base.OnStartState();

            var waitReset = false;

            // By C# precedence this reads: first ball of a frame, or frame index 9 with more balls
            // to come and no valid pins left; either case resets the rack.
            if (mGameState.Controllers.Count > 0)
            {
                var scoreCalculator = mGameState.ActiveController.Score;
                if (scoreCalculator.CurrentBall == 0 ||
                    (scoreCalculator.CurrentFrame == 9 && scoreCalculator.HasNextScore) && mGameState.GetValidPinCount() == 0)
                {
                    waitReset = true;
                }
            }

            // Every pin object is removed, and only those marked valid are added back, after
            // InitPins when a reset is due.
            mGameState.RemoveAllPins();

            if (waitReset)
            {
                mGameState.InitPins();
            }

            mGameState.AddValidPins();
            mGameState.RemoveBall();

        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void ToNextState()
        {
            // When the active player has no further ball, the game ends at ShowResult.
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
            mGameState.DrawCurrentScores();
        }

        public override void Update(float dt)
        {
            base.Update(dt);

            // The timeout moves on as ToNextState does: to ShowResult once no ball is left, else
            // to Adjust.
            if (mStateDuration > 2f)
            {
                ToNextState();
            }
        }
    }
}
