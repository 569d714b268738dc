/*
 * Shows the end-of-match results of a multiplayer bowling game in two views: a scrollable score
 * table and a podium-style ranking. On entry, the state sorts the game's controllers by
 * final-frame score and splits the top scorers into champion, first-runner and second-runner
 * groups, which both views read. Update takes input from gamepads when any are connected and from
 * the keyboard otherwise, to scroll the table, switch views, or leave for the title or a new
 * multiplayer game. The file also holds TAdjustState, which resets the active player for aiming
 * and hands drawing and updating to the bowling state, and TempData, static tables of player
 * names, pads, colors and sound cue names.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Burst.Game;
using Burst.Graphics;
using Burst.Audio;

namespace Bowling.Game
{
    public class TMultiplayShowResultState : TState
    {
        /// <summary>
        /// Inside this class, TState names this view-mode enum, not the base state class.
        /// </summary>
        private enum TState
        {
            ScoreTable,

            ScoreRanking,
        }

        private TBowlingState mGameState;

        /// <summary>
        /// Number of score rows that fit in the table at once; when there are more players, the
        /// table scrolls and arrows are drawn.
        /// </summary>
        private int mMaxShowCount = 4;

        /// <summary>
        /// Index in mSortedControllers of the first visible table row, kept in range by
        /// ValidateShowIndex.
        /// </summary>
        private int mShowIndex;

        /// <summary>
        /// Controllers in descending order of final-frame total, filled once by
        /// InitSortedControllers.
        /// </summary>
        private List<TController> mSortedControllers = new List<TController>();

        /// <summary>
        /// Players tied for the highest total; after InitSortedControllers it always holds at least
        /// one entry.
        /// </summary>
        private List<TController> mChampions = new List<TController>();

        private List<TController> mFirstRunners = new List<TController>();

        private List<TController> mSecondRunners = new List<TController>();

        /// <summary>
        /// Backdrop rectangle inset by a tenth of the viewport on every side.
        /// </summary>
        private Rectangle mFrameDestRect;

        /// <summary>
        /// Starts as ScoreTable, the enum's default value, and OnEnter does not reset it.
        /// </summary>
        private TState mState;

        #region Construction

        public TMultiplayShowResultState(TBowlingState gameState)
        {
            mGameState = gameState;

            Viewport viewport = mGameState.Viewport;

            // For a 1280x720 viewport the margin is (128, 72), so the frame is 1024x576 at (128,
            // 72).
            Point frameMargin = new Point(viewport.Width / 10, viewport.Height / 10);

            mFrameDestRect = new Rectangle(frameMargin.X, frameMargin.Y,
                viewport.Width - frameMargin.X * 2, viewport.Height - frameMargin.Y * 2);
        }

        #endregion

        #region  Methods

        public override void OnEnter()
        {
            base.OnEnter();

            // Scrolling starts at the active player, then is clamped so the table never shows
            // empty rows.
            mShowIndex = mGameState.ActivePlayerIndex;

            this.ValidateShowIndex();

            // Must run before the first Draw, which reads mChampions[0] unconditionally.
            this.InitSortedControllers();
        }

        public override void OnStartState()
        {
            base.OnStartState();

            mGameState.RemoveAllPins();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void ToNextState()
        {
        }

        public override void Draw()
        {
            // The state-transition factor is used as the alpha of the table view's colors, so that
            // view fades with the transition.
            float factor = mStateMachine.GetStateFactor();

            SpriteBatch spriteBatch = mGameState.BaseGame.SpriteBatch;
            Texture2D skin = mGameState.GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);
            SpriteFont font = mGameState.GUIManager.Font;

            Point center = mGameState.Center;
            TController controller = mGameState.ActiveController;

            Color whiteColor = new Color(Color.White, factor);
            Color blackColor = new Color(Color.Black, factor);

            spriteBatch.Draw(skin, mFrameDestRect, TRect.sRect[(int)TRect.TRectType.GraySquare], blackColor);

            // The title bar gets an empty caption; its two labels are drawn separately just below.
            TDrawHelper.DrawTitleBar(spriteBatch, skin, font, new Point(center.X - 400, center.Y - 280), new Point(800, 50), "", factor);

            spriteBatch.DrawString(font, "Ten Pin Bowling", new Vector2(center.X - 200, center.Y - 260), blackColor);

            StringBuilder builder = new StringBuilder();

            builder.Append("Result");

            spriteBatch.DrawString(font, builder, new Vector2(center.X + 120, center.Y - 260), blackColor);

            if (mState == TState.ScoreTable)
            {
                TDrawHelper.DrawFrameNumbers(spriteBatch, skin, font, new Point(center.X - 383, center.Y - 200), factor);

                Point topLeft = new Point(center.X - 470, center.Y - 160);
                int offsetY = 82;

                // Example: with 6 players and mShowIndex 2, last is min(6, 6) = 6, so rows 2 to 5
                // are drawn.
                int last = System.Math.Min(mSortedControllers.Count, mShowIndex + mMaxShowCount);

                for (int index = mShowIndex; index < last; index++)
                {
                    // Rows are placed relative to the first visible one, so the top row is always
                    // at topLeft.
                    Point scoreTopLeft = new Point(topLeft.X, topLeft.Y + (index - mShowIndex) * offsetY);
                    TDrawHelper.DrawScores(spriteBatch, skin, font, scoreTopLeft, factor, mSortedControllers[index]);

                    int totalScore = mSortedControllers[index].Score.GetTotalScore(9);

                    // Medals are chosen by comparing totals with the first member of each group,
                    // so tied players get the same icon and players outside the three groups get
                    // none.
                    if (totalScore == mChampions[0].Score.GetTotalScore(9))
                    {
                        spriteBatch.Draw(skin, new Vector2(center.X + 450, scoreTopLeft.Y), TRect.sRect[(int)TRect.TRectType.GoldPrize], whiteColor);
                    }
                    else if (mFirstRunners.Count > 0 && totalScore == mFirstRunners[0].Score.GetTotalScore(9))
                    {
                        spriteBatch.Draw(skin, new Vector2(center.X + 450, scoreTopLeft.Y), TRect.sRect[(int)TRect.TRectType.SilverPrize], whiteColor);
                    }
                    else if (mSecondRunners.Count > 0 && totalScore == mSecondRunners[0].Score.GetTotalScore(9))
                    {
                        spriteBatch.Draw(skin, new Vector2(center.X + 450, scoreTopLeft.Y), TRect.sRect[(int)TRect.TRectType.BronzePrize], whiteColor);
                    }
                }

                // Both arrows appear whenever there are more players than rows, whatever the
                // scroll position.
                if (mSortedControllers.Count > mMaxShowCount)
                {
                    spriteBatch.Draw(skin, new Vector2(center.X - 430, center.Y - 190), TRect.sRect[(int)TRect.TRectType.UpArrow], whiteColor);

                    // Placed just below the fourth row slot (4 rows of 82 pixels plus 10).
                    spriteBatch.Draw(skin, new Vector2(center.X - 430, topLeft.Y + offsetY * 4 + 10), TRect.sRect[(int)TRect.TRectType.DownArrow], whiteColor);
                }

                spriteBatch.Draw(skin, new Vector2(center.X + 280, center.Y + 200), TRect.sRect[(int)TRect.TRectType.ButtonA], whiteColor);

                spriteBatch.Draw(skin, new Vector2(center.X + 330, center.Y + 205), TRect.sRect[(int)TRect.TRectType.Next], whiteColor);
            }
            else
            {
                // The ranking view draws at full opacity and ignores the transition factor.
                whiteColor = Color.White;
                blackColor = Color.Black;

                spriteBatch.Draw(skin, new Vector2(center.X - 100, center.Y - 200), TRect.sRect[(int)TRect.TRectType.WhiteRanking], whiteColor);

                int top = center.Y - 150;

                // With more than two second runners, the champions go on the left and the
                // second-runner group on the right; the first-runner group is not drawn in this
                // layout.
                if (mSecondRunners.Count > 2)
                {
                    this.DrawChampion(spriteBatch, font, skin, new Point(center.X - 250, top));

                    this.DrawSecondRunner(spriteBatch, font, skin, new Point(center.X + 180, top + 50));
                }
                else if (mFirstRunners.Count > 2)
                {
                    // More than two first runners need the room of a side column, so only
                    // champions and first runners are drawn.
                    this.DrawChampion(spriteBatch, font, skin, new Point(center.X - 250, top));

                    this.DrawFirstRunner(spriteBatch, font, skin, new Point(center.X + 180, top + 50));
                }
                else
                {
                    // Default podium: champions in the middle, first runners to the left and
                    // second runners to the right, both 50 pixels lower.
                    this.DrawChampion(spriteBatch, font, skin, new Point(center.X, top));

                    this.DrawFirstRunner(spriteBatch, font, skin, new Point(center.X - 300, top + 50));

                    this.DrawSecondRunner(spriteBatch, font, skin, new Point(center.X + 300, top + 50));
                }

                top = center.Y + 220;

                // These hints match the gamepad mapping in ProcessGamepadInput: X for title, A for
                // play again, B for the score table.
                spriteBatch.Draw(skin, new Vector2(center.X - 300, top), TRect.sRect[(int)TRect.TRectType.ButtonX], whiteColor);

                spriteBatch.Draw(skin, new Vector2(center.X - 250, top + 5), TRect.sRect[(int)TRect.TRectType.BackToTitle], whiteColor);

                spriteBatch.Draw(skin, new Vector2(center.X - 40, top), TRect.sRect[(int)TRect.TRectType.ButtonA], whiteColor);

                spriteBatch.Draw(skin, new Vector2(center.X + 10, top + 5), TRect.sRect[(int)TRect.TRectType.PlayAgain], whiteColor);

                spriteBatch.Draw(skin, new Vector2(center.X + 200, top), TRect.sRect[(int)TRect.TRectType.ButtonB], whiteColor);

                spriteBatch.Draw(skin, new Vector2(center.X + 250, top + 5), TRect.sRect[(int)TRect.TRectType.ViewScoreTable], whiteColor);
            }
        }

        public override void Update(float dt)
        {
            base.Update(dt);

            // Input is ignored while the game state is entering or exiting, so a transition cannot
            // be triggered twice.
            if (mGameState.IsGameEntering || mGameState.IsGameExiting)
            {
                return;
            }

            TInputManager inputManager = mGameState.BaseGame.InputManager;

            // When any gamepad is connected, the keyboard is ignored completely.
            if (inputManager.GetConnectedGamePadCount() > 0)
            {
                this.ProcessGamepadInput(inputManager);
            }
            else
            {
                this.ProcessKeyboardInput(inputManager);
            }

            // Clamping after input corrects any scroll past either end before the next Draw uses
            // mShowIndex.
            if (mState == TState.ScoreTable)
            {
                ValidateShowIndex();
            }
        }

        /// <summary>
        /// Keyboard mapping: Up/Down scroll and Enter opens the ranking in the table view; in the
        /// ranking view Escape returns to the table and Enter goes to the title.
        /// </summary>
        private void ProcessKeyboardInput(TInputManager inputManager)
        {
            if (mState == TState.ScoreTable)
            {
                if (inputManager.HasKeyPressed(Keys.Up))
                {
                    mShowIndex--;
                }

                if (inputManager.HasKeyPressed(Keys.Down))
                {
                    mShowIndex++;
                }

                if (inputManager.HasKeyPressed(Keys.Enter))
                {
                    mState = TState.ScoreRanking;

                    TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Confirm]);
                }
            }
            else
            {
                // Escape and Enter are checked independently, so pressing both in one frame resets
                // the view and still switches to the title state.
                if (inputManager.HasKeyPressed(Keys.Escape))
                {
                    mState = TState.ScoreTable;

                    TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Cancel]);
                }

                // Unlike gamepad A, Enter here leads to the title screen, not a new game.
                if (inputManager.HasKeyPressed(Keys.Enter))
                {
                    mGameState.GameStateManager.SetActiveGameState(new TTitleState());

                    TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Confirm]);
                }
            }
        }

        /// <summary>
        /// Gamepad mapping for the two views; any pad's stick and the D-pad on all pads can scroll.
        /// </summary>
        private void ProcessGamepadInput(TInputManager inputManager)
        {
            if (mState == TState.ScoreTable)
            {
                bool moveUp = false;

                bool moveDown = false;

                // Scans a fixed four pads, so a stick push on any pad scrolls the table.
                for (int playerIndex = 0; playerIndex < 4; playerIndex++)
                {
                    GamePadState currentGamePadState = inputManager.GetGamePadState(playerIndex);

                    GamePadState lastGamePadState = inputManager.GetLastGamePadState(playerIndex);

                    // Edge detection: a move counts only on the frame the stick crosses 0.4, e.g.
                    // last 0.3 and now 0.5. Holding the stick at 0.8 scrolls only once.
                    if (currentGamePadState.ThumbSticks.Left.Y > 0.4f)
                    {
                        if (lastGamePadState.ThumbSticks.Left.Y <= 0.4f)
                        {
                            moveUp = true;
                        }
                    }

                    if (currentGamePadState.ThumbSticks.Left.Y < -0.4f)
                    {
                        if (lastGamePadState.ThumbSticks.Left.Y >= -0.4f)
                        {
                            moveDown = true;
                        }
                    }

                }

                if (inputManager.HasButtonPressedForAll(Buttons.DPadUp))
                {
                    moveUp = true;
                }

                if (inputManager.HasButtonPressedForAll(Buttons.DPadDown))
                {
                    moveDown = true;
                }

                // If up and down both fire in one frame, the two steps cancel out.
                if (moveUp)
                {
                    mShowIndex--;
                }

                if (moveDown)
                {
                    mShowIndex++;
                }

                if (inputManager.HasButtonPressedForAll(Buttons.A))
                {
                    mState = TState.ScoreRanking;

                    TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Confirm]);
                }
            }
            else
            {
                if (inputManager.HasButtonPressedForAll(Buttons.B))
                {
                    mState = TState.ScoreTable;

                    TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Cancel]);
                }

                // X and A are both checked, so if both are pressed in one frame the later call,
                // which starts a new multiplayer game, is the last state set.
                if (inputManager.HasButtonPressedForAll(Buttons.X))
                {
                    mGameState.GameStateManager.SetActiveGameState(new TTitleState());

                    TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Fly]);
                }

                if (inputManager.HasButtonPressedForAll(Buttons.A))
                {
                    mGameState.GameStateManager.SetActiveGameState(new TMultiplayBowlingState());

                    TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Confirm]);
                }
            }
        }

        /// <summary>
        /// Keeps mShowIndex within [0, players - mMaxShowCount]. With 4 or fewer players it is
        /// pinned to 0.
        /// </summary>
        private void ValidateShowIndex()
        {
            int playerNumber = mGameState.Controllers.Count;

            if (playerNumber <= mMaxShowCount)
            {
                mShowIndex = 0;

                return;
            }

            if (mShowIndex < 0)
            {
                mShowIndex = 0;
            }

            // Example: 6 players give a largest index of 2, so rows 2 to 5 are the last page.
            if (mShowIndex > playerNumber - mMaxShowCount)
            {
                mShowIndex = playerNumber - mMaxShowCount;
            }
        }

        /// <summary>
        /// Builds the sorted list and the three medal groups from the game's controllers. It
        /// appends to the lists without clearing them first.
        /// </summary>
        private void InitSortedControllers()
        {
            List<TController> controllers = mGameState.Controllers;

            // Requires at least one controller; an empty list makes controllers[0] throw.
            mSortedControllers.Add(controllers[0]);

            for (int i = 1; i < controllers.Count; i++)
            {
                int score = controllers[i].Score.Frames[9].TotalScore;

                int index = 0;

                // Walks past every entry whose total is at least this score, so equal scores keep
                // their original order.
                for (int j = 0; j < mSortedControllers.Count; j++)
                {
                    if (score > mSortedControllers[j].Score.Frames[9].TotalScore)
                    {
                        break;
                    }

                    index++;
                }

                // Example: totals 100, 150, 100 give [100], then [150, 100], then [150, 100, 100].
                mSortedControllers.Insert(index, controllers[i]);
            }

            // Champions are the leading run of entries with the same GetTotalScore(9), which stops
            // at the first different total.
            mChampions.Add(mSortedControllers[0]);

            int tmpScore = mSortedControllers[0].Score.GetTotalScore(9);

            for (int i = 1; i < mSortedControllers.Count; i++)
            {
                if (mSortedControllers[i].Score.GetTotalScore(9) != tmpScore)
                {
                    break;
                }

                mChampions.Add(mSortedControllers[i]);
            }

            // First runners exist only when there is a single champion; a tie for first leaves
            // this group empty.
            if (mChampions.Count == 1 && mSortedControllers.Count > 1)
            {
                mFirstRunners.Add(mSortedControllers[1]);

                if (mSortedControllers.Count > 2)
                {
                    int tmpFirstScroe = mSortedControllers[1].Score.GetTotalScore(9);

                    for (int i = 2; i < mSortedControllers.Count; i++)
                    {
                        if (mSortedControllers[i].Score.GetTotalScore(9) != tmpFirstScroe)
                        {
                            break;
                        }

                        mFirstRunners.Add(mSortedControllers[i]);
                    }
                }
            }

            // Ranks are counted by players, so only fewer than three placed players allow a bronze
            // group. Example: 200, 200, 150 gives two champions and 150 as second runner. 200,
            // 180, 180, 150 fills three places, so no second runner.
            if (mChampions.Count + mFirstRunners.Count < 3 && mSortedControllers.Count > 2)
            {
                mSecondRunners.Add(mSortedControllers[2]);

                if (mSortedControllers.Count > 3)
                {
                    int tmpSecondSocre = mSortedControllers[2].Score.GetTotalScore(9);

                    for (int i = 3; i < mSortedControllers.Count; i++)
                    {
                        if (mSortedControllers[i].Score.GetTotalScore(9) != tmpSecondSocre)
                        {
                            break;
                        }

                        mSecondRunners.Add(mSortedControllers[i]);
                    }
                }

            }
        }

        /// <summary>
        /// Draws the champion badge, the winning total in large digits 110 pixels below, and the
        /// champion names in bars starting 150 pixels below centerTop.
        /// </summary>
        private void DrawChampion(SpriteBatch spriteBatch, SpriteFont font, Texture2D skin,
            Point centerTop)
        {
            Color whiteColor = Color.White;
            Color blackColor = Color.Black;

            // Shifts left by half the badge width so the badge is centered on centerTop.X.
            spriteBatch.Draw(skin, new Vector2(
                centerTop.X - TRect.sRect[(int)TRect.TRectType.Champion].Width / 2, centerTop.Y),
                TRect.sRect[(int)TRect.TRectType.Champion], whiteColor);

            TDrawHelper.DrawNumberBig(spriteBatch, skin, new Vector2(centerTop.X, centerTop.Y + 110), whiteColor, mChampions[0].Score.Frames[9].TotalScore);

            centerTop.Y += 150;

            Point size = new Point(280, 70);

            for (int i = 0; i < mChampions.Count; i++)
            {
                // Bars are 70 pixels tall but step 50, so consecutive bars overlap by 20 pixels.
                Point topLeft = new Point(centerTop.X - size.X / 2, centerTop.Y + (size.Y - 20) * i);
                
                // More than four names switch to two columns: even indices fill the left and odd
                // the right, with row i / 2. Example: i = 3 gives row 1, x = centerTop.X.
                if (mChampions.Count > 4)
                {
                    topLeft.Y = centerTop.Y + (size.Y - 20) * (i / 2);

                    if (i % 2 == 0)
                    {
                        topLeft.X = centerTop.X - size.X;
                    }
                    else
                    {
                        topLeft.X = centerTop.X;
                    }
                }

                TDrawHelper.DrawBar(spriteBatch, skin, TRect.TRectsType.WhiteBar, ref topLeft, ref size, whiteColor);

                Vector2 nameSize = font.MeasureString(mChampions[i].Name);

                // Centers the name horizontally in the 280-pixel bar, 9 pixels below its top.
                spriteBatch.DrawString(font, mChampions[i].Name, new Vector2(topLeft.X + size.X / 2 - nameSize.X / 2, topLeft.Y + 9), blackColor);
            }
        }

        private void DrawFirstRunner(SpriteBatch spriteBatch, SpriteFont font, Texture2D skin,
            Point centerTop)
        {
            // Nothing is drawn when no first runner exists, for example after a tie for first.
            if (mFirstRunners.Count < 1)
            {
                return;
            }

            Color whiteColor = Color.White;
            Color blackColor = Color.Black;

            spriteBatch.Draw(skin, new Vector2(
                 centerTop.X - TRect.sRect[(int)TRect.TRectType.FirstRunnerUp].Width / 2, centerTop.Y),
                TRect.sRect[(int)TRect.TRectType.FirstRunnerUp], whiteColor);

            // Same layout as DrawChampion, but with small digits for the score.
            TDrawHelper.DrawNumberSmall(spriteBatch, skin, new Vector2(centerTop.X, centerTop.Y + 110), whiteColor, mFirstRunners[0].Score.Frames[9].TotalScore);

            centerTop.Y += 150;

            Point size = new Point(280, 70);

            for (int i = 0; i < mFirstRunners.Count; i++)
            {
                Point topLeft = new Point(centerTop.X - size.X / 2, centerTop.Y + (size.Y - 20) * i);

                if (mFirstRunners.Count > 4)
                {
                    topLeft.Y = centerTop.Y + (size.Y - 20) * (i / 2);

                    if (i % 2 == 0)
                    {
                        topLeft.X = centerTop.X - size.X;
                    }
                    else
                    {
                        topLeft.X = centerTop.X;
                    }
                }

                TDrawHelper.DrawBar(spriteBatch, skin, TRect.TRectsType.WhiteBar, ref topLeft, ref size, whiteColor);

                Vector2 nameSize = font.MeasureString(mFirstRunners[i].Name);

                spriteBatch.DrawString(font, mFirstRunners[i].Name, new Vector2(topLeft.X + size.X / 2 - nameSize.X / 2, topLeft.Y + 9), blackColor);
            }
        }

        private void DrawSecondRunner(SpriteBatch spriteBatch, SpriteFont font, Texture2D skin,
            Point centerTop)
        {
            // Nothing is drawn when no second runner exists, for example with fewer than three
            // players.
            if (mSecondRunners.Count < 1)
            {
                return;
            }

            Color whiteColor = Color.White;
            Color blackColor = Color.Black;

            spriteBatch.Draw(skin, new Vector2(
                centerTop.X - TRect.sRect[(int)TRect.TRectType.SecondRunnerUp].Width / 2, centerTop.Y),
               TRect.sRect[(int)TRect.TRectType.SecondRunnerUp], whiteColor);

            TDrawHelper.DrawNumberSmall(spriteBatch, skin, new Vector2(centerTop.X, centerTop.Y + 110), whiteColor, mSecondRunners[0].Score.Frames[9].TotalScore);

            centerTop.Y += 150;

            Point size = new Point(280, 70);

            for (int i = 0; i < mSecondRunners.Count; i++)
            {
                Point topLeft = new Point(centerTop.X - size.X / 2, centerTop.Y + (size.Y - 20) * i);

                if (mSecondRunners.Count > 4)
                {
                    topLeft.Y = centerTop.Y + (size.Y - 20) * (i / 2);

                    if (i % 2 == 0)
                    {
                        topLeft.X = centerTop.X - size.X;
                    }
                    else
                    {
                        topLeft.X = centerTop.X;
                    }
                }

                TDrawHelper.DrawBar(spriteBatch, skin, TRect.TRectsType.WhiteBar, ref topLeft, ref size, whiteColor);

                Vector2 nameSize = font.MeasureString(mSecondRunners[i].Name);

                spriteBatch.DrawString(font, mSecondRunners[i].Name, new Vector2(topLeft.X + size.X / 2 - nameSize.X / 2, topLeft.Y + 9), blackColor);
            }
        }

        #endregion
    }

    /// <summary>
    /// Aiming phase of a turn. On entry, it centers the active player's throw position, resets the
    /// camera and enables the controller. After that, all drawing and per-frame work go to the
    /// bowling state.
    /// </summary>
    public class TAdjustState : TState
    {
        private TBowlingState mGameState;

        #region Construction

        public TAdjustState(TBowlingState gameState)
        {
            mGameState = gameState;

            // mExitTime is inherited from the base state and is set to zero here.
            mExitTime = 0.0f;
        }

        #endregion

        #region Methods

        public override void OnEnter()
        {
            base.OnEnter();

            // The throw position is reset every time the state is entered, so each turn starts
            // from the center.
            mGameState.ActiveController.ThrowPosition = mGameState.CenterThrowPosition;

            mGameState.SetCameraPosition(0);

            mGameState.ActiveController.Enable();
        }

        public override void OnStartState()
        {
            base.OnStartState();
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        /// <summary>
        /// Draws only overlay information; the scene itself is not drawn here.
        /// </summary>
        public override void Draw()
        {
            mGameState.DrawThrowInfo();

            mGameState.DrawPinIndicator();

            mGameState.DrawScoreThumb();

            mGameState.DrawControls();
        }

        public override void Update(float dt)
        {
            base.Update(dt);

            // Runs after the base update; the adjustment logic lives in
            // TBowlingState.UpdateAdjust.
            mGameState.UpdateAdjust(dt);
        }

        #endregion
    }

    /// <summary>
    /// Shared static tables used across game states; all of them are mutable.
    /// </summary>
    public static class TempData
    {
        /// <summary>
        /// Values are used as indices into SoundName, so the order here must match that array.
        /// </summary>
        public enum SoundType
        {
            MoveFocus,
            Confirm,
            Cancel,
            Fly,
        }

        public static string[] PlayerNames =
        {
             "1P", "2P", "3P", "4P", "5P", "6P", "7P", "8P"
        };

        /// <summary>
        /// Eight players share four pads: players 5 to 8 map back to pads One to Four.
        /// </summary>
        public static PlayerIndex[] PlayerIndices = 
        {
            PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four,
            PlayerIndex.One, PlayerIndex.Two, PlayerIndex.Three, PlayerIndex.Four
        };

        /// <summary>
        /// Starting player count; a static field any code can change.
        /// </summary>
        public static int PlayerNumber = 2;

        public static Color[] PlayerColor = { Color.Tomato, Color.Orange, Color.Yellow, Color.LawnGreen, 
                                           Color.SkyBlue, Color.Aquamarine,Color.Violet,Color.Silver};

        public static string[] SoundName =
        {
            "SE_7",//Select
            "SE_8",//Confirm
            "SE_9",//Cancel
            "SE_14",//Fly
        };

        /// <summary>
        /// Shuffles PlayerColor in place: each slot takes a random color from the remaining copies
        /// and removes it, so every color appears exactly once.
        /// </summary>
        public static void ShuffleColor()
        {
            List<Color> tmpColors = new List<Color>(PlayerColor.Length);

            for (int i = 0; i < PlayerColor.Length; i++)
            {
                tmpColors.Add(PlayerColor[i]);
            }

            // The seed is the current millisecond (0 to 999), so at most 1000 different orders are
            // possible, and two calls in the same millisecond give the same order.
            Random random = new Random(System.DateTime.Now.Millisecond);

            int index;

            for (int i = 0; i < PlayerColor.Length; i++)
            {
                // Next's upper bound is exclusive, so the index is always valid for the shrinking
                // list.
                index = random.Next(0, tmpColors.Count);

                PlayerColor[i] = tmpColors[index];

                tmpColors.RemoveAt(index);
            }
        }
    }
}
