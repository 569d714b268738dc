/*
 * Shows the finished game's result: the total from the last frame, a new-record mark when that
 * total beats any stored high score, and the score of each frame. Everything fades in and out with
 * the state machine's transition factor. OnStartState decides the record flag once the entry phase
 * ends. ToNextState then leads either to name entry or straight to the ranking screen.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Burst.Audio;
using Burst.GUI;
using Burst.Game;
using Microsoft.Xna.Framework.Input;
using System.Globalization;

namespace Bowling.Game
{
    public class TShowResultState : TState
    {
        private TBowlingState mGameState;
        private Rectangle mFrameDestRect;

        private bool mIsNewRecord;
        private int mFinalScore;

        public TShowResultState(TBowlingState gameState)
        {
            mGameState = gameState;

            Viewport viewport = mGameState.Viewport;
            // Uses the same frame layout as the name-entry screen, with a margin of one tenth of
            // the viewport on each side.
            Point frameSize = new Point(viewport.Width / 10, viewport.Height / 10);
            mFrameDestRect = new Rectangle(frameSize.X, frameSize.Y,
                                            viewport.Width - frameSize.X * 2,
                                            viewport.Height - frameSize.Y * 2); 
        }

        public override void OnEnter()
        {
            base.OnEnter();
        }

        public override void OnStartState()
        {
            base.OnStartState();

            // score
            TScoreCalculator scoreCalculator = mGameState.ActiveController.Score;
            mFinalScore = scoreCalculator.Frames[scoreCalculator.Frames.Length - 1].TotalScore;

            // Uses the same strict comparison against the same table as TEnterNameState.Confirm,
            // so if the table is unchanged, a flagged record always finds a slot there. The cheer
            // sound is added only once.
            for (int i = 0; i < TSaveData.ScoreData.Count; i++)
            {
                if (mFinalScore > TSaveData.ScoreData.Scores[i])
                {
                    mIsNewRecord = true;
                    mGameState.AddCheerSound();
                    break;
                }
            }
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void ToNextState()
        {
            // A controller that is not a TPlayerController still gets name entry, with player one
            // and an empty default name.
            if (mIsNewRecord)
            {
                TPlayerController activePlayerController = mGameState.ActiveController as TPlayerController;
                if (activePlayerController != null)
                {
                    mGameState.GameStateManager.SetActiveGameState(new TEnterNameState(mFinalScore, activePlayerController.PlayerIndex, activePlayerController.Name));
                }
                else
                {
                    mGameState.GameStateManager.SetActiveGameState(new TEnterNameState(mFinalScore, PlayerIndex.One, string.Empty));
                }

            }
            else
            {
                mGameState.GameStateManager.SetActiveGameState(new TScoreRankingState());
            }            
        }

        public override void Draw()
        {
            Texture2D skin = mGameState.GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);
            SpriteFont font = mGameState.GUIManager.Font;
            SpriteBatch spriteBatch = mGameState.BaseGame.SpriteBatch;

            Point center = mGameState.Center;

            // A value from 0 to 1 from TStateMachine.GetStateFactor, used as the alpha of every
            // color here, so the whole screen fades with the transition.
            float factor = mStateMachine.GetStateFactor();
            Color whiteColor = new Color(Color.White, factor);
            Color blackColor = new Color(Color.Black, factor);

            spriteBatch.Draw(skin, mFrameDestRect, TRect.sRect[(int)TRect.TRectType.GraySquare], blackColor);

            // Draw Info
            TDrawHelper.DrawTitleBar(spriteBatch, skin, font, new Point(center.X - 300, center.Y - 280), new Point(600, 50), "Ten Pin Bowling    Result", factor);

            // Draw Sore
            spriteBatch.Draw(skin, new Vector2(center.X - 100, center.Y - 180), TRect.sRect[(int)TRect.TRectType.TotalScore], whiteColor);
            TScoreCalculator scoreCalculator = mGameState.ActiveController.Score;
            // The score is read again on each draw instead of from mFinalScore, which is set only
            // in OnStartState.
            int score = scoreCalculator.Frames[scoreCalculator.Frames.Length - 1].TotalScore;
            TDrawHelper.DrawNumberBig(spriteBatch, skin, new Vector2(center.X, center.Y - 80), whiteColor, score);

            // draw new Record Logo
            if (mIsNewRecord)
            {
                // mIsNewRecord stays false until OnStartState, so the logo cannot show during the
                // fade-in.
                spriteBatch.Draw(skin, new Vector2(center.X - 210.0f, center.Y - 30.0f), TRect.sRect[(int)TRect.TRectType.MakeNewRecord], whiteColor);
            }

            // Draw Score Mark Graph
            int offsetX = 82;
            Point scoreBarLeftTop = new Point(center.X - 410, center.Y + 100);
            Point scoreBarSize = new Point(104, 70);

            for (int i = 0; i < 10; i++)
            {
                // Bars step by 104 - 22 = 82 pixels, the same as offsetX, so each bar sits 8
                // pixels left of its score and 43 pixels above it. With center.X = 640, the first
                // bar is at X 222 and the tenth at 960.
                Point leftTop = new Point(scoreBarLeftTop.X - 8 + i * (scoreBarSize.X - 22), scoreBarLeftTop.Y - 43);
                TDrawHelper.DrawBar(spriteBatch, skin, TRect.TRectsType.WhiteBar, ref leftTop, ref scoreBarSize, whiteColor);

                // The two-character label 10 starts 3 pixels further left than the single digits.
                if (i == 9)
                {
                    spriteBatch.DrawString(font, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat),
                        new Vector2(leftTop.X + 39, leftTop.Y + 15), blackColor, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.DrawString(font, (i + 1).ToString(CultureInfo.InvariantCulture.NumberFormat),
                        new Vector2(leftTop.X + 42, leftTop.Y + 15), blackColor, 0.0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0);
                }

                TDrawHelper.DrawScoreBig(spriteBatch, skin, font, new Vector2(scoreBarLeftTop.X + i * offsetX, scoreBarLeftTop.Y), scoreCalculator, i, whiteColor);
            }

            // Draw Control Button
            spriteBatch.Draw(skin, new Vector2(center.X + 110.0f, center.Y + 210.0f), TRect.sRect[(int)TRect.TRectType.ButtonB], whiteColor);
            spriteBatch.Draw(skin, new Vector2(center.X + 160.0f, center.Y + 215.0f), TRect.sRect[(int)TRect.TRectType.Back], whiteColor);
        }

        public override void Update(float dt)
        {
            base.Update(dt);
        }
    }
}
