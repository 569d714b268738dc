/*
 * Title screen with the main menu. OnEnter clears the previous world and builds two GUI layouts:
 * the main menu, and an option submenu holding How To Play and the music toggle. It also lays out
 * a description panel, queues logo pieces in a TMessenger, prepares the how-to-play image and
 * starts audio and music. Each menu button's UserIndex picks its text in sDescriptions, and focus
 * changes switch the panel to that text. Update routes input either to the menu or, while it is
 * shown, to the how-to-play image. DrawInterface layers background, logo, glowing X, menu, panel
 * and that image.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Burst;
using Burst.Audio;
using Burst.Game;
using Burst.GUI;
using Burst.Scene;

namespace Bowling.Game
{
    public class TTitleState : TGameState
    {
        Viewport mViewport; 
        Point mCenter;
        /// <summary>
        /// Nine destination rectangles of the description panel, in the order the Frame source
        /// rectangles use.
        /// </summary>
        Rectangle[] mDescriptionRects;
        Vector2 mDescriptionLeftTop;
        /// <summary>
        /// The next UserIndex to hand out, incremented once for each button created.
        /// </summary>
        int mDescriptionIndex;
        /// <summary>
        /// Index into sDescriptions for the text the panel shows now.
        /// </summary>
        int mCurrentDescriptionIndex;
        string mMusicFileName;
        /// <summary>
        /// Non-null only while a submenu is active; it holds the layout that cancel returns to.
        /// </summary>
        TGUILayout mPreviousLayout;
        TGUILayout mMainMenuLayout;
        TGUILayout mOptionLayout;
        Texture2D mBackgroundTexture;
        Texture2D mBigWordsTexture;
        TImageShower mHowToPlayShower;
        TMessenger mMessenger;
        /// <summary>
        /// Seconds of updates on this screen, driving the glow animation.
        /// </summary>
        float mTotalTime;
        Vector2 mGlowingXLeftTop;

        /// <summary>
        /// Entries follow button creation order. The six main-menu buttons take 0 to 5 and the two
        /// option buttons 6 and 7, so adding or reordering buttons needs this table changed in
        /// step.
        /// </summary>
        static string[] sDescriptions = new string[] 
        {
            "Play a Ten Pin Bowling Game \nTarget for 300 Marks!",
            "Play with Family and Friends!",
            "View Score Ranking for \nTen Pin Bowling Game",
            "View How To Play \nTurn On/Off Music",
            "Email: contact@studio.example \nCoordinator: Alex \nProgrammer: Sam \nArtist: Robin \nMusic: ",
            "Exit game",
            "View controls",
            "Enable / Disable Music"
        };


        //Public methods

        public override void OnEnter(TGameStateManager gameStateManager)
        {
            base.OnEnter(gameStateManager);
            ResetWorldAndUnloadResources();
            TBaseGame baseGame = BaseGame;
            // The viewport must be stored before SetupGUI, which positions the buttons from its
            // width and height.
            mViewport = baseGame.Viewport;
            mCenter = new Point(mViewport.Width/2, mViewport.Height/2);
            SetupGUI();

            int size = 50;
            // The panel's top-left sits at the screen center, 5 pixels up. On a 1280 by 720 screen
            // it spans x 640 to 1140 and y 355 to 655, right of the buttons, which start at x 140.
            Point locate = new Point(mViewport.Width / 2, mViewport.Height / 2 - 5);
            Point backSize = new Point(500, 300);
            // Nine-slice panel of 500 by 300 with corners of 50: three rows of corner, edge,
            // corner, drawn with the matching Frame rectangles of TRect.sRects. The middle cell
            // is 400 by 200.
            mDescriptionRects = new Rectangle[]
            {
                new Rectangle(locate.X, locate.Y, size, size),
                new Rectangle(locate.X + size, locate.Y, backSize.X - size * 2, size),
                new Rectangle(locate.X+ backSize.X - size, locate.Y, size, size),
                new Rectangle(locate.X, locate.Y + size, size, backSize.Y - size*2),
                new Rectangle( locate.X + size, locate.Y + size, backSize.X - size * 2, backSize.Y - size * 2),
                new Rectangle(locate.X + backSize.X - size, locate.Y + size, size, backSize.Y - size * 2),
                new Rectangle(locate.X, locate.Y + backSize.Y -size, size, size),
                new Rectangle(locate.X + size, locate.Y + backSize.Y - size, backSize.X - size * 2, size),
                new Rectangle(locate.X + backSize.X - size, locate.Y + backSize.Y - size, size, size)
            };
            // Text starts 40 pixels right of and 35 below the panel's corner.
            mDescriptionLeftTop = new Vector2(locate.X  + 40, locate.Y + 35);


            mBackgroundTexture = baseGame.ContentManager.Load<Texture2D>("Texture/Titlebackground");
            mBigWordsTexture = baseGame.ContentManager.Load<Texture2D>("Texture/BigWords");



            // The logo pieces are placed around a point 150 pixels above center.
            Point messageLocate = new Point(mCenter.X, mCenter.Y - 150);
            float lifeTime = 300000.0f;
            mMessenger = new TMessenger(baseGame.SpriteBatch);
            mMessenger.AddSkin(mBigWordsTexture);
            // For the bars and the bowling pieces the first position differs from the second,
            // while the X and its blur use the same point for both.
            mMessenger.AddMessage(TRect.TIconType.BigLineBackground, lifeTime, new Vector2(1500, messageLocate.Y + 50), new Vector2(messageLocate.X + 100, messageLocate.Y + 50), 1.0f, 1.0f, 0.0f, 1.0f);
            mMessenger.AddMessage(TRect.TIconType.BlueBackgronud, lifeTime, new Vector2(1500, messageLocate.Y + 50), new Vector2(messageLocate.X, messageLocate.Y), 1.0f, 1.0f, 0.0f, 1.0f);
            mMessenger.AddMessage(TRect.TIconType.BowlingIcon, lifeTime, new Vector2(-800, messageLocate.Y), new Vector2(messageLocate.X - 150, messageLocate.Y), 1.0f, 1.0f, 0.0f, 1.0f);
            mMessenger.AddMessage(TRect.TIconType.Bowling, lifeTime, new Vector2(-500, messageLocate.Y), new Vector2(messageLocate.X - 50, messageLocate.Y), 1.0f, 1.0f, 0.0f, 1.0f);
            mMessenger.AddMessage(TRect.TIconType.X, lifeTime, new Vector2(messageLocate.X + 230, messageLocate.Y), new Vector2(messageLocate.X + 230, messageLocate.Y), 1.0f, 1.0f, 0.0f, 1.0f);
            
            mMessenger.AddMessage(0.8f, TRect.TIconType.XBlur, lifeTime, new Vector2(messageLocate.X + 230, messageLocate.Y), new Vector2(messageLocate.X + 230, messageLocate.Y), 1.0f, 4.0f, 1.0f, 0.0f, true);
            Rectangle XRect = TRect.sIconRects[(int)TRect.TIconType.X];
            // Centers the X source rectangle on a point 5 pixels left of the X message's x and at
            // its y; DrawInterface draws the glowing copies from here.
            mGlowingXLeftTop = new Vector2(messageLocate.X + 225 - XRect.Width / 2, messageLocate.Y - XRect.Height/2);

            Texture2D howToPlayTexture = baseGame.ContentManager.Load<Texture2D>("Texture/HowToPlay");
            // Centered on screen; the shower gets x -900 as its first position and this as its
            // second.
            Vector2 howToPlayLocation = new Vector2(mViewport.Width / 2 - howToPlayTexture.Width / 2, mViewport.Height / 2 - howToPlayTexture.Height / 2);
            mHowToPlayShower = new TImageShower(howToPlayTexture, new Vector2(-900, howToPlayLocation.Y), howToPlayLocation);


            // Audio is initialised here because ProcessGuiSound plays cues from Update, which runs
            // only after OnEnter.
            TAudioManager.Init("Content/Audio/", "BowlingX.xgs", "Wave Bank.xwb", "Sound Bank.xsb");
            mMusicFileName = "Audio/BGM/fire";
            baseGame.PlayMusic(mMusicFileName);
            IsGameStarted = true;
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void Update(float dt)
        {
            mTotalTime += dt;
            mMessenger.Update(dt);
            // While the how-to-play image is active it takes all input and the menu is not
            // updated, so presses never reach the hidden buttons.
            if (!mHowToPlayShower.IsActive())
            {
                UpdateGUI(dt);
            }
            else
            {
                mHowToPlayShower.Update(dt, BaseGame.InputManager);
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
            
            // The first batch uses the default blend and draws the background under the logo
            // messages.
            spriteBatch.Begin();
            spriteBatch.Draw(mBackgroundTexture, Vector2.Zero, Color.White);
            mMessenger.Draw();
            spriteBatch.End();

            // In the additive batch three copies of the X fade and drift with mTotalTime. At 0 the
            // first copy is invisible, and the other two draw at alpha |cos(±π/4)| × 0.4, about
            // 0.28.
            spriteBatch.Begin(SpriteBlendMode.Additive);

            spriteBatch.Draw(mBigWordsTexture, mGlowingXLeftTop, TRect.sIconRects[(int)TRect.TIconType.X], new Color(Color.White, Math.Abs((float)Math.Sin(mTotalTime)) * 0.5f));
            spriteBatch.Draw(mBigWordsTexture, mGlowingXLeftTop + new Vector2(-10, (float)Math.Sin(mTotalTime) * -20.0f), TRect.sIconRects[(int)TRect.TIconType.X], new Color(Color.White, Math.Abs((float)Math.Cos(mTotalTime + MathHelper.PiOver4)) * 0.4f));
            spriteBatch.Draw(mBigWordsTexture, mGlowingXLeftTop + new Vector2((float)Math.Sin(mTotalTime - 0.7459f) * -30.0f, 0), TRect.sIconRects[(int)TRect.TIconType.X], new Color(Color.White, Math.Abs((float)Math.Cos(mTotalTime - MathHelper.PiOver4)) * 0.4f));
            // The messenger's additive drawing has to happen inside this Additive Begin and End.
            mMessenger.DrawAddictive();

            spriteBatch.End();

            // Menu and panel draw after the logo so they sit on top of it, and the how-to-play
            // image draws last, over everything.
            GUIManager.Draw(dt);
            DrawDescription();

            if (mHowToPlayShower.IsActive())
            {
                spriteBatch.Begin();
                mHowToPlayShower.Draw(spriteBatch);
                spriteBatch.End();
            }

        }

        private void DrawDescription()
        {
            SpriteBatch spriteBatch = BaseGame.SpriteBatch;

            spriteBatch.Begin();
            for (int i = 0; i < mDescriptionRects.Length; i++)
            {
                // Each piece stretches its matching Frame source rectangle into its panel cell, so
                // the corners stay 50 pixels while the edges and middle stretch.
                spriteBatch.Draw(GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport), mDescriptionRects[i], TRect.sRects[(int)TRect.TRectsType.Frame][i], Color.White);
            }
            spriteBatch.DrawString(GUIManager.Font, sDescriptions[mCurrentDescriptionIndex], mDescriptionLeftTop, Color.White, 0.0f, Vector2.Zero, 0.85f, SpriteEffects.None, 0.0f);
            // Index 4 (Credits) adds an image below the text. Index 1 (Multi-Play) adds a locked
            // notice in trial mode, in line with the purchase prompt in OnMultiPlayPressed.
            if (mCurrentDescriptionIndex == 4)
            {
                spriteBatch.Draw(GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport), new Rectangle((int)mDescriptionLeftTop.X + 85, (int)mDescriptionLeftTop.Y + 144, 100, 30), TRect.sRect[(int)TRect.TRectType.LinYuk], Color.White);
            }
            else if (mCurrentDescriptionIndex == 1 && Guide.IsTrialMode == true)
            {
                 spriteBatch.DrawString(GUIManager.Font, "Locked in Trial Mode \nPress to Purchase this Game", new Vector2(mDescriptionLeftTop.X, mDescriptionLeftTop.Y + 35), Color.White, 0.0f, Vector2.Zero, 0.85f, SpriteEffects.None, 0.0f);
            }

            spriteBatch.End();

        }

        //Private methods
        private void UpdateGUI(float dt)
        {
            // No menu input or sounds are handled while the game state is transitioning.
            if (!IsGameTransiting())
            {
                GUIManager.Update(dt);

                ProcessGuiSound();

                // Cancel returns to the main menu only from a submenu. On the main menu
                // mPreviousLayout is null and cancel only plays its sound.
                if (GUIManager.mHasCancelAction && mPreviousLayout != null)
                {
                    ToMainMenu();
                }
            }
        }

        private void ProcessGuiSound()
        {
            TGUIManager guiManager = GUIManager;
            if (guiManager.HasMoveFocus())
            {
                TAudioManager.PlayCue2D("SE_7");
            }
            if (guiManager.mHasCancelAction)
            {
                TAudioManager.PlayCue2D("SE_9");
            }
            // Confirm plays its cue only while a layout is set.
            if (guiManager.mHasConfirmAction && guiManager.GUILayout != null)
            {
                TAudioManager.PlayCue2D("SE_8");
            }
        }

        private void SetupGUI()
        {
            TBaseGame baseGame = BaseGame;
            TGUIManager guiManager = GUIManager;
            guiManager.LoadFont("Arial");
            guiManager.TextOffset = new Vector2(-20, -15.0f);

            guiManager.AddSkin("Texture/InterfaceExport");

            guiManager.AddButtonBound("WhiteBowlingBar", TRect.sRects[(int)TRect.TRectsType.WhiteBowlingBar]);
            guiManager.AddButtonBound("BlackBowlingBar", TRect.sRects[(int)TRect.TRectsType.BlackBowlingBar]);

            // Buttons stack downward from a point 500 pixels left of center at mid-height, each
            // 400 by 40 with a 5 by 3 margin.
            Point locateLeftTop = new Point(mViewport.Width / 2 - 500, mViewport.Height / 2);
            Point buttonSize = new Point(400, 40);
            Point buttonMargin = new Point(5, 3);
            {
                mMainMenuLayout = new TGUILayout(guiManager);

                // Only the main menu is made active here; the option layout is built but waits for
                // ToSubMenu.
                guiManager.GUILayout = mMainMenuLayout;
                TButtonGroup buttonGroup = new TButtonGroup(guiManager);
                mMainMenuLayout.AddButtonGroup(buttonGroup);
                buttonGroup.LeftTop = locateLeftTop;
                buttonGroup.ButtonSize = buttonSize;
                buttonGroup.ButtonMargin = buttonMargin;

                AddMenuButton(buttonGroup, "Single Play", new TButton.TButtonPressEvent(OnSinglePlayPressed));
                AddMenuButton(buttonGroup, "Multi-Play", new TButton.TButtonPressEvent(OnMultiPlayPressed));
                AddMenuButton(buttonGroup, "Score Ranking", new TButton.TButtonPressEvent(OnHighestScorePlayPressed));
                AddMenuButton(buttonGroup, "Option", new TButton.TButtonPressEvent(OnOptionPressed));
                AddMenuButton(buttonGroup, "Credits", new TButton.TButtonPressEvent(OnCreditsPressed));
                AddMenuButton(buttonGroup, "Exit", new TButton.TButtonPressEvent(OnExitPressed));

                mMainMenuLayout.FocusButton(0, 0);
            }

            {
                mOptionLayout = new TGUILayout(guiManager);

                TButtonGroup buttonGroup = new TButtonGroup(guiManager);
                mOptionLayout.AddButtonGroup(buttonGroup);
                buttonGroup.LeftTop = locateLeftTop;
                buttonGroup.ButtonSize = buttonSize;
                buttonGroup.ButtonMargin = buttonMargin;

                AddMenuButton(buttonGroup, "How To Play", new TButton.TButtonPressEvent(OnHowToPlayPressed));

                // The label shows the setting at build time, and OnToggleMusicPressed keeps it in
                // step afterwards.
                string buttonName = baseGame.IsMusicEnabled ? "Disable Music" : "Enable Music";
                AddMenuButton(buttonGroup, buttonName, new TButton.TButtonPressEvent(OnToggleMusicPressed));
            }
        }

        private TButton AddMenuButton(TButtonGroup buttonGroup, string text, TButton.TButtonPressEvent pressEvent)
        {
            // Unfocused buttons show a white bar with black text. Focus swaps in the black bar at
            // 500 wide with white text, and losing focus restores the white bar at 400.
            TButton button = buttonGroup.CreateButtonVertical("WhiteBowlingBar", text);

            button.NormalTextColor = Color.Black;
            button.FocusedTextColor = Color.White;
            button.NormalColor = Color.White;
            button.FocusEvent += new TButton.TButtonEvent(OnButtonFocus);
            button.LostFocusEvent += new TButton.TButtonEvent(OnButtonLostFocus);
            button.PressEvent += pressEvent;
            // Post-increment, so the first button created gets 0 and each later one the next
            // index.
            button.UserIndex = mDescriptionIndex++;

            return button;
        }

        private void ToMainMenu()
        {
            // Clearing the previous layout stops later cancels from calling this again.
            mPreviousLayout = null;
            GUIManager.GUILayout = mMainMenuLayout;

            mMainMenuLayout.FocusButton(0, 0);
            // Returns the description panel to the focused button, since FocusButton raises no
            // focus event for a button that already has focus.
            mCurrentDescriptionIndex = mMainMenuLayout.CurrentFocusButton.UserIndex;
        }

        private void ToSubMenu(TGUILayout guiLayout)
        {
            mPreviousLayout = mMainMenuLayout;
            GUIManager.GUILayout = guiLayout;
            guiLayout.FocusButton(0, 0);
            // The panel switches to the submenu's first button at once, read straight from the
            // focused button.
            mCurrentDescriptionIndex = guiLayout.CurrentFocusButton.UserIndex;
        }

        private void OnButtonFocus(TButton button)
        {
            button.SetWidth(500);
            button.SetButtonBoundName("BlackBowlingBar");
            mCurrentDescriptionIndex = button.UserIndex;
        }

        private void OnButtonLostFocus(TButton button)
        {
            button.SetWidth(400);
            button.SetButtonBoundName("WhiteBowlingBar");
        }

        private void OnSinglePlayPressed(TButton button, PlayerIndex playerIndex)
        {
            SetActiveGameState(new TSingleBowlingState(playerIndex));
        }

        private void OnMultiPlayPressed(TButton button, PlayerIndex playerIndex)
        {
            // In trial mode this button starts a purchase instead of the multiplayer setup.
            if (Guide.IsTrialMode == true)
            {
                BaseGame.Purchase(playerIndex);
            }
            else
            {
                SetActiveGameState(new TMultiplayNumberSetupState());
            }
        }

        private void OnTitlesPressed(TButton button, PlayerIndex playerIndex)
        {

        }

        private void OnHighestScorePlayPressed(TButton button, PlayerIndex playerIndex)
        {
            SetActiveGameState(new TScoreRankingState());
        }

        private void OnHowToPlayPressed(TButton button, PlayerIndex playerIndex)
        {
            mHowToPlayShower.Show();

        }

        private void OnOptionPressed(TButton button, PlayerIndex playerIndex)
        {
            // Clears focus on the Option button before the active layout changes.
            button.LostFocus();
            ToSubMenu(mOptionLayout);
        }

        private void OnExitPressed(TButton button, PlayerIndex playerIndex)
        {
            BaseGame.Exit();
        }

        private void OnSingleTenPinPressed(TButton button, PlayerIndex playerIndex)
        {
            SetActiveGameState(new TSingleBowlingState(playerIndex));
        }

        private void OnSingleChallengePressed(TButton button, PlayerIndex playerIndex)
        {

        }

        private void OnMultiTenPinPressed(TButton button, PlayerIndex playerIndex)
        {
            SetActiveGameState(new TMultiplayNumberSetupState());
        }

        private void OnMultiChanllengePressed(TButton button, PlayerIndex playerIndex)
        {

        }

        private void OnMultiLowScorePressed(TButton button, PlayerIndex playerIndex)
        {

        }

        private void OnToggleMusicPressed(TButton button, PlayerIndex playerIndex)
        {
            TBaseGame baseGame = BaseGame;
            baseGame.IsMusicEnabled = !baseGame.IsMusicEnabled;

            // Disabling stops the music in the IsMusicEnabled setter; enabling restarts it here.
            if (baseGame.IsMusicEnabled)
            {
                BaseGame.PlayMusic(mMusicFileName);
            }

            // The label names what the next press will do.
            button.ButtonText = BaseGame.IsMusicEnabled ? "Disable Music" : "Enable Music";
        }

        private void OnCreditsPressed(TButton button, PlayerIndex playerIndex)
        {

        }
    }
}
