/*
 * Scores one player's ten-pin game ball by ball. AddScore first pays the ball as a bonus to any
 * earlier strike or spare frame still open, then books it into the current frame through
 * TFrame.AddScore and moves the ball and frame cursors on. Each frame's TotalScore is a running
 * sum that includes all earlier frames, and every bonus payment rebuilds the totals after it.
 * Frames 0 to 8 have two slots and frame 9 has three. After the last ball HasNextScore turns false
 * and further balls are ignored.
 */
using Microsoft.Xna.Framework;

namespace Bowling.Game
{
    public class TScoreCalculator
    {
        /// <summary>
        /// Null marks the tenth frame's third slot when no third ball is earned.
        /// </summary>
        public enum TScoreType
        {
            None = 0,
            Number,
            Strike,
            Spare,
            Null,
            TypeCount
        }

        /// <summary>
        /// Holds one frame's per-slot pins and types plus its running total. In a strike frame the
        /// second slot later collects the bonus pins, not a ball of its own.
        /// </summary>
        public struct TFrame
        {
            public TScoreType[] ScoreTypes;
            public int[] Scores;
            public int TotalScore;
            public bool HasScoreConfirmed;


            /// <summary>
            /// A slot's type is set only on its first write. Strike needs ten on the first slot.
            /// Spare needs a nonzero ball that makes ten with the previous slot, unless that slot
            /// was itself a spare: in a tenth frame of 3, 7, 3 the last ball stays a Number.
            /// </summary>
            public void AddScore(int index, int score)
            {
                Scores[index] += score;
                TotalScore += score;

                if (ScoreTypes[index] == TScoreType.None)
                {
                    if (score == sStrikePinCount && index == 0)
                    {
                        ScoreTypes[index] = TScoreType.Strike;
                    }
                    else if (index > 0 && score != 0 && score + Scores[index - 1] == sStrikePinCount && ScoreTypes[index - 1] != TScoreType.Spare)
                    {
                        ScoreTypes[index] = TScoreType.Spare;
                    }
                    else
                    {
                        ScoreTypes[index] = TScoreType.Number;
                    }
                }

                // Without a bonus pending, the frame is final after its last ball (the tenth frame's
                // third ball takes no bonus, even as a spare), or in the tenth frame once the third
                // ball is marked Null.
                if (index == Scores.Length - 1 && (ScoreTypes[index] != TScoreType.Spare || Scores.Length == 3) || (Scores.Length == 3 && ScoreTypes[2] == TScoreType.Null))
                {
                    HasScoreConfirmed = true;
                }
            }

            /// <summary>
            /// Bonus pins pile into the second slot. A strike frame is confirmed on its second
            /// bonus: the first one finds slot one still None and types it Number, and the second
            /// finds it set. A spare frame is confirmed on its single bonus.
            /// </summary>
            public void AddScoreBonus(int score)
            {
                Scores[1] += score;
                TotalScore += score;

                if (ScoreTypes[0] == TScoreType.Strike && ScoreTypes[1] != TScoreType.None)
                {
                    HasScoreConfirmed = true;
                }

                if (ScoreTypes[1] == TScoreType.Spare)
                {
                    HasScoreConfirmed = true;
                }

                if (ScoreTypes[1] == TScoreType.None)
                {
                    ScoreTypes[1] = TScoreType.Number;
                }
            }
        }
        static int sStrikePinCount = 10;

        TFrame[] mFrames;
        int mCurrentFrame;
        int mCurrentBall;
        /// <summary>
        /// Starts true, and only the final frame clears it.
        /// </summary>
        bool mHasNextScore = true;
        /// <summary>
        /// Set on a tenth-frame strike or spare and never cleared, so a strike on ball one still
        /// earns ball three after an open ball two.
        /// </summary>
        bool mHasExtraBall;
        /// <summary>
        /// Counts consecutive strikes, and any non-strike ball resets it to zero.
        /// </summary>
        int mStrikeCount;

        //Properties

        public int CurrentFrame
        {
            get { return mCurrentFrame; }
        }

        public int CurrentBall
        {
            get { return mCurrentBall; }
        }

        public bool HasNextScore
        {
            get { return mHasNextScore; }
        }

        public TFrame[] Frames
        {
            get { return mFrames; }
        }

        public int StrikeCount
        {
            get { return mStrikeCount; }
        }


        //Public methods

        public TScoreCalculator()
        {
            mFrames = new TFrame[10];
            for (int i = 0; i < 9; i++)
            {
                mFrames[i].ScoreTypes = new TScoreType[2];
                mFrames[i].Scores = new int[2];

            }

            mFrames[9].ScoreTypes =new TScoreType[3];
            mFrames[9].Scores = new int[3];

        }

        public void AddScore(int score)
        {
            if (!mHasNextScore)
            {
                return;
            }

            // Bonuses are paid before the ball joins the current frame.
            // UpdateScoreFromPreviousFrame rebuilds the current total from slots that must not yet
            // hold this ball.
            UpdatePerviousScore(score);

             
            if (mCurrentFrame == 9)
            {
                AddScoreToFinalFrame(score);
            }
            else
            {
                AddScoreToFrame(score);
            }
        }

        private void AddScoreToFinalFrame(int score)
        {
            bool spare = IsSpare(score);
            // Ten pins after a ball that left pins are a spare, not a strike.
            bool strike = IsStrike(score) && !spare;

            if (strike || spare)
            {
                mHasExtraBall = true;
            }

            if (strike)
            {
                mStrikeCount++;
            }
            else
            {
                mStrikeCount = 0;
            }

            // On ball two with no strike or spare so far, the third slot is marked Null, which
            // makes TFrame.AddScore confirm the frame at once.
            if (mCurrentBall == 1 && !mHasExtraBall)
            {
                mFrames[CurrentFrame].ScoreTypes[2] = TScoreType.Null;
            }

            mFrames[mCurrentFrame].AddScore(mCurrentBall, score);

            // In the tenth frame a full rack on ball two or three is a strike too, replacing the
            // Number type AddScore gave it; ten pins after a ball that left pins stay a spare.
            if (mCurrentBall >= 1 && score == sStrikePinCount && mFrames[CurrentFrame].ScoreTypes[mCurrentBall] != TScoreType.Spare)
            {
                mFrames[CurrentFrame].ScoreTypes[mCurrentBall] = TScoreType.Strike;
            }

            // Ball one always leads on, and ball two leads to a third only after a strike or
            // spare: 3, 4 stops after ball two, while 10, 3 goes on to ball three.
            if (mCurrentBall == 0 || (mCurrentBall == 1 && mHasExtraBall))
            {
                mCurrentBall++;          
            }
            else
            {
                mHasNextScore = false;
                mCurrentBall++;
            }
        }

        private void AddScoreToFrame(int score)
        {
            // Ten on a second ball, after a zero, is not a strike here, and TFrame.AddScore types
            // it Spare instead.
            bool strike = IsStrike(score) && mCurrentBall == 0;
            bool spare = IsSpare(score);

            mFrames[mCurrentFrame].AddScore(mCurrentBall, score);

            if (strike)
            {
                mStrikeCount++;
            }
            else
            {
                mStrikeCount = 0;
            }

            // Either a strike or a second ball closes the frame.
            if (strike || mCurrentBall > 0)
            {
                ToNextFrame();
            }
            else
            {
                mCurrentBall++;
            }
        }

        private bool IsStrike(int score)
        {
            return score == sStrikePinCount;
        }

        private bool IsSpare(int score)
        {
            if (score <= 0)
            {
                return false;
            }

            // Compares with the earlier slot of the current frame, so in the tenth frame 10 then
            // 10 is no spare (20), while 0 then 10 is.
            return mCurrentBall > 0 && score + mFrames[mCurrentFrame].Scores[mCurrentBall -1] == sStrikePinCount;
        }

        private void UpdatePerviousScore(int score)
        {
            // Frame 0 has nothing before it, and the tenth frame's third ball never pays a bonus
            // to earlier frames.
            if (mCurrentFrame == 0 || mCurrentBall == 2)
            {
                return;
            }


            // An open strike two frames back means the previous frame was a strike too. Take
            // strikes in frames 0 and 1, then a 4. Frame 0 takes the 4 and reaches 24, and frame 1
            // is rebuilt to 34. Frame 1's own bonus then makes 38, frame 2 reads 38, and booking
            // the 4 brings it to 42.
            if (mCurrentFrame > 1 &&
                mFrames[mCurrentFrame - 2].ScoreTypes[0] == TScoreType.Strike &&
                !mFrames[mCurrentFrame - 2].HasScoreConfirmed)
            {
                mFrames[mCurrentFrame - 2].AddScoreBonus(score);
                UpdateScoreFromPreviousFrame(mCurrentFrame - 1);
                UpdateScoreFromPreviousFrame(mCurrentFrame); 
            }

            if (mCurrentFrame > 0)
            {
                if ((mFrames[mCurrentFrame - 1].ScoreTypes[0] == TScoreType.Strike ||
                    mFrames[mCurrentFrame - 1].ScoreTypes[1] == TScoreType.Spare) && 
                    !mFrames[mCurrentFrame - 1].HasScoreConfirmed)
                {
                    mFrames[mCurrentFrame - 1].AddScoreBonus(score);
                    UpdateScoreFromPreviousFrame(mCurrentFrame);
                }
            }
        }

        private void UpdateScoreFromPreviousFrame(int frameIndex)
        {
            // Uses only the first two slots. In the tenth frame this runs only before ball three,
            // while the third slot still holds zero.
            mFrames[frameIndex].TotalScore = mFrames[frameIndex - 1].TotalScore + mFrames[frameIndex].Scores[0] + mFrames[frameIndex].Scores[1];
        }

        private void ToNextFrame()
        {
            mCurrentBall = 0;
            mCurrentFrame++;
            // Carries the running total forward, so the new frame starts from its predecessor's
            // sum.
            mFrames[mCurrentFrame].TotalScore = mFrames[mCurrentFrame - 1].TotalScore;
        }

        /// <summary>
        /// Indexes are not range-checked here, and ball index 2 exists only for frame 9.
        /// </summary>
        public int GetScore(int frameIndex, int ballIndex)
        {
            return mFrames[frameIndex].Scores[ballIndex];
        }

        public TScoreType GetScoreType(int frameIndex, int ballIndex)
        {
            return mFrames[frameIndex].ScoreTypes[ballIndex];
        }

        public int GetTotalScore(int frameIndex)
        {
            return mFrames[frameIndex].TotalScore;
        }

        public bool IsScoreConfirmed(int frameIndex)
        {
            return mFrames[frameIndex].HasScoreConfirmed;
        }

        public int GetNumberOfBallFromCurrent(int frame, int ball)
        {
            int number = 0;

            // Counts filled slots from frame through the current frame, one for each slot whose
            // type is not None. While the current frame is not the tenth, a strike counts once and
            // the rest of its frame is skipped, since its second slot holds bonus pins typed
            // Number. Once the current frame is the tenth, every slot of every frame in range
            // counts.
            for (int i = frame; i < mCurrentFrame + 1; i++)
            {
                for (int j = 0; j < mFrames[i].ScoreTypes.Length; j++)
                {
                    if (mFrames[i].ScoreTypes[j] == TScoreType.Strike)
                    {
                        number++;
                        if (mCurrentFrame == 9)
                        {
                            continue;
                        }
                        else
                        {
                            break;
                        }

                    }
                    else if (mFrames[i].ScoreTypes[j] != TScoreType.None)
                    {
                        number++;
                    }
                }
            }

            return number;

        }
    }
}
