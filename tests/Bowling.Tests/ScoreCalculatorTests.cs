/*
 * Exercises TScoreCalculator by feeding it pin counts one ball at a time through AddScore. Roll
 * builds a calculator from a sequence, and Gutters prefixes a sequence with zero-pin balls. The
 * tests check running totals per frame, when a frame's total counts as confirmed because its bonus
 * balls are known, the mark kept for each ball, the strike streak count, and the tenth-frame bonus
 * ball.
 */
using Bowling.Game;
using Xunit;
using ScoreType = Bowling.Game.TScoreCalculator.TScoreType;

namespace Bowling.Tests
{
    public class ScoreCalculatorTests
    {
        private static TScoreCalculator Roll(params int[] balls)
        {
            TScoreCalculator score = new TScoreCalculator();
            foreach (int pins in balls)
            {
                score.AddScore(pins);
            }
            return score;
        }

        /// <summary>
        /// The leading zeros come from the new array's default values. For example, Gutters(18, 3,
        /// 4) gives eighteen zeros and then 3 and 4, so frames one to nine are open and the tenth
        /// gets 3 and 4.
        /// </summary>
        private static int[] Gutters(int count, params int[] then)
        {
            int[] balls = new int[count + then.Length];
            then.CopyTo(balls, count);
            return balls;
        }

        [Fact]
        public void PerfectGameIsTwelveStrikesFor300()
        {
            TScoreCalculator score = Roll(10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10, 10);
            for (int frame = 0; frame < 9; frame++)
            {
                Assert.True(score.IsScoreConfirmed(frame));
                // Each strike frame scores 10 plus the next two balls, 30 here, so the running
                // total after 0-based frame k is 30 * (k + 1).
                Assert.Equal(30 * (frame + 1), score.GetTotalScore(frame));
            }
            Assert.Equal(300, score.GetTotalScore(9));
            Assert.Equal(new[] { ScoreType.Strike, ScoreType.Strike, ScoreType.Strike }, score.Frames[9].ScoreTypes);
            Assert.Equal(12, score.StrikeCount);
            Assert.False(score.HasNextScore);

            // A thirteenth ball after the game has ended leaves the total unchanged.
            score.AddScore(10);
            Assert.Equal(300, score.GetTotalScore(9));
        }

        [Fact]
        public void BonusesAreAddedAndTotalsConfirmedOnlyOnceKnown()
        {
            TScoreCalculator score = Roll(10, 10);
            Assert.False(score.IsScoreConfirmed(0));
            Assert.Equal(2, score.StrikeCount);

            score.AddScore(7);
            Assert.True(score.IsScoreConfirmed(0));
            // Frame 0 scores 10 + 10 + 7 = 27, while frame 1 still waits for the ball after the 7.
            Assert.Equal(27, score.GetTotalScore(0));
            Assert.False(score.IsScoreConfirmed(1));
            // The 7 breaks the strike streak, so StrikeCount drops back to 0.
            Assert.Equal(0, score.StrikeCount);

            score.AddScore(2);
            // Frame 1 scores 27 + 10 + 7 + 2 = 46, and the open frame 2 adds 7 + 2 = 9 to reach
            // 55.
            Assert.Equal(46, score.GetTotalScore(1));
            Assert.Equal(55, score.GetTotalScore(2));
            Assert.True(score.IsScoreConfirmed(2));

            // A spare waits for one ball; 0 then 10 is a spare, not a strike.
            score.AddScore(6);
            score.AddScore(4);
            Assert.Equal(ScoreType.Spare, score.GetScoreType(3, 1));
            Assert.False(score.IsScoreConfirmed(3));
            score.AddScore(0);
            // The spare 6 + 4 plus its bonus 0 adds 10, so 55 + 10 = 65.
            Assert.Equal(65, score.GetTotalScore(3));
            Assert.True(score.IsScoreConfirmed(3));
            score.AddScore(10);
            Assert.Equal(ScoreType.Number, score.GetScoreType(4, 0));
            Assert.Equal(ScoreType.Spare, score.GetScoreType(4, 1));
            Assert.Equal(0, score.StrikeCount);
            // The spare ends 0-based frame 4, so the next ball opens frame 5 at ball 0.
            Assert.Equal(5, score.CurrentFrame);
            Assert.Equal(0, score.CurrentBall);
            score.AddScore(3);
            // Frame 4 scores 0 + 10 plus the bonus 3 = 13, so 65 + 13 = 78.
            Assert.Equal(78, score.GetTotalScore(4));
        }

        [Fact]
        public void TenthFrameGivesAThirdBallOnlyAfterAStrikeOrSpare()
        {
            TScoreCalculator open = Roll(Gutters(18, 3, 4));
            Assert.False(open.HasNextScore);
            // An open tenth frame gets no third ball, so that slot stays Null.
            Assert.Equal(ScoreType.Null, open.GetScoreType(9, 2));
            Assert.True(open.IsScoreConfirmed(9));
            Assert.Equal(7, open.GetTotalScore(9));

            TScoreCalculator spare = Roll(Gutters(18, 7, 3));
            Assert.True(spare.HasNextScore);
            // Ball index 2 is the bonus ball the spare earns.
            Assert.Equal(2, spare.CurrentBall);
            spare.AddScore(5);
            Assert.False(spare.HasNextScore);
            Assert.Equal(new[] { ScoreType.Number, ScoreType.Spare, ScoreType.Number }, spare.Frames[9].ScoreTypes);
            // 7 + 3 + 5 = 15, with every earlier frame scoring zero.
            Assert.Equal(15, spare.GetTotalScore(9));

            // Frame nine's strike takes the first two tenth-frame balls; the third does not feed it.
            TScoreCalculator strike = Roll(Gutters(16, 10, 10, 3, 7));
            Assert.False(strike.HasNextScore);
            // The ninth frame scores 10 + 10 + 3 = 23 from its strike and the first two
            // tenth-frame balls.
            Assert.Equal(23, strike.GetTotalScore(8));
            Assert.Equal(new[] { ScoreType.Strike, ScoreType.Number, ScoreType.Spare }, strike.Frames[9].ScoreTypes);
            // The tenth frame counts all three balls, 10 + 3 + 7 = 20, so 23 + 20 = 43.
            Assert.Equal(43, strike.GetTotalScore(9));
            // The third ball's spare takes no bonus, so the frame is final.
            Assert.True(strike.IsScoreConfirmed(9));
        }
    }
}
