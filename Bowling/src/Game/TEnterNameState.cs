/*
 * Lets the player type a name after a game and, on confirm, writes that name and the score into
 * the shared high-score table, saves it and switches to the ranking screen. OnEnter loads the
 * background, sizes a frame and builds the name-entry layout. Each Update then passes input to
 * that layout until it reports confirmation. Confirm needs a storage device and guards against a
 * second save with mHasSaved. Drawing puts the background, a black-tinted frame and the layout in
 * one sprite batch, then draws the GUI manager.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Burst.Audio;
using Burst.GUI;
using Burst.Game;

namespace Bowling.Game
{
    public class TEnterNameState : TGameState
    {
        private TEnterNameLayout mEnterNameLayout;

        private Texture2D mBackgroundTexture;
        private Rectangle mFrameDestRect;

        private int mScore;
        private PlayerIndex mPlayerIndex;
        private string mDefaultName;

        /// <summary>
        /// Set once a non-empty name passes Confirm's checks; from then on every Confirm call
        /// returns early, even when no slot was found.
        /// </summary>
        private bool mHasSaved;

        public TEnterNameState(int score, PlayerIndex playerIndex, string defaultName)
        {
            mScore = score;
            mPlayerIndex = playerIndex;
            mDefaultName = defaultName;
        }

        public override void OnEnter(TGameStateManager gameStateManager)
        {
            base.OnEnter(gameStateManager);

            TBaseGame game = BaseGame;
            // Setup background
            mBackgroundTexture = game.ContentManager.Load<Texture2D>("Texture/BowlingCenter2");

            // The margin is one tenth of the viewport on each side. A 1280x720 viewport gives a
            // margin of 128x72 and a 1024x576 frame at (128, 72).
            Point frameMargin = new Point(game.Viewport.Width / 10, game.Viewport.Height / 10);
            mFrameDestRect = new Rectangle(frameMargin.X, frameMargin.Y,
                                            game.Viewport.Width - frameMargin.X * 2,
                                            game.Viewport.Height - frameMargin.Y * 2);

            SetupGUI();

            IsGameStarted = true;
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void Update(float dt)
        {
            // Nothing updates while a state transition runs, so the layout cannot confirm during a
            // transition.
            if (!IsGameTransiting())
            {
                GUIManager.Update(dt);

                ProcessGuiSound();

                mEnterNameLayout.Update(dt, BaseGame.InputManager);
                // Confirm is called on each frame where IsConfirmed is true, so its own guards
                // decide whether anything is saved.
                if (mEnterNameLayout.IsConfirmed)
                {
                    Confirm();
                }
            }
        }

        public override void Draw(float dt)
        {
            base.Draw(dt);
        }

        public override void DrawInterface(float dt)
        {
            base.DrawInterface(dt);

            SpriteBatch spriteBatch = BaseGame.SpriteBatch;
            spriteBatch.Begin();

            spriteBatch.Draw(mBackgroundTexture, Vector2.Zero, Color.White);
            spriteBatch.Draw(GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport), mFrameDestRect, TRect.sRect[(int)TRect.TRectType.GraySquare], Color.Black);

            mEnterNameLayout.Draw(dt, spriteBatch);

            spriteBatch.End();

            // Drawn after the sprite batch is ended, so the GUI comes after the background, frame
            // and layout.
            GUIManager.Draw(dt);
        }

        private void SetupGUI()
        {
            GUIManager.LoadFont("Arial");
            GUIManager.AddSkin("Texture/InterfaceExport");

            mEnterNameLayout = new TEnterNameLayout(GUIManager, new Point(240,260));
            mEnterNameLayout.StartEnterName(mDefaultName, mPlayerIndex);       
        }

        private void Confirm()
        {
            // check!
            if (BaseGame.StorageDeviceManager.Device == null)
            {
                // Nothing can be written without a device. The player is asked to pick one and
                // this confirm is dropped; a later confirm tries again.
                BaseGame.StorageDeviceManager.PromptForDevice();
                return;
            }

            if (mHasSaved)
            {
                return;
            }

            if (mEnterNameLayout.CurrentName.Length < 1)
            {
                TAudioManager.PlayCue2D("SE_14");
                return;
            }

            // Set after the name check, so an empty name plays the error cue and a later confirm
            // with a name still saves.
            mHasSaved = true;

            // Finds the first stored score that mScore beats. In a table ordered highest first,
            // which this insertion keeps, that is the new rank. A tie goes below the equal score
            // because the test is strict.
            int insertIndex = -1;
            for (int i = 0; i < TSaveData.ScoreData.Count; i++)
            {
                if (mScore > TSaveData.ScoreData.Scores[i])
                {
                    insertIndex = i;
                    break;
                }
            }

            // No stored score is beaten: nothing is written or saved, and the screen stays open.
            if (insertIndex == -1)
            {
                return;
            }

            // Moves the entries below the slot down one place and drops the last one. With scores
            // 200, 150, 100 and mScore 160, the slot is 1: 150 moves to index 2, 100 is lost and
            // 160 is written at index 1.
            for (int i = TSaveData.ScoreData.Count - 1; i > insertIndex; i--)
            {
                TSaveData.ScoreData.Scores[i] = TSaveData.ScoreData.Scores[i - 1];
                TSaveData.ScoreData.PlayerNames[i] = TSaveData.ScoreData.PlayerNames[i - 1];
            }

            TSaveData.ScoreData.PlayerNames[insertIndex] = mEnterNameLayout.CurrentName.ToString();
            TSaveData.ScoreData.Scores[insertIndex] = mScore;

            TSaveData.Save(BaseGame.StorageDeviceManager.Device);
            SetActiveGameState(new TScoreRankingState());
        }

        private void ProcessGuiSound()
        {
            TGUIManager guiManager = GUIManager;

            // Play sound effects for focus moves, cancel and confirm actions
            if (guiManager.HasMoveFocus())
            {
                TAudioManager.PlayCue2D("SE_7");
            }

            if (guiManager.mHasCancelAction)
            {
                TAudioManager.PlayCue2D("SE_9");
            }

            if (guiManager.mHasConfirmAction)
            {
                // The confirm cue plays only while a GUI layout is set.
                if (guiManager.GUILayout != null)
                {
                    TAudioManager.PlayCue2D("SE_8");
                }
            }
        }
    }
}
