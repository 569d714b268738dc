/*
 * Runs the multiplayer setup screen, where each player slot gets a name and a controller before
 * the game starts. OnEnter picks default pads and builds two button columns, name and controller,
 * with one row per player; each button's UserIndex links it to its slot in TempData. Pressing a
 * name button hands input to the name entry layout until the name is confirmed. Pressing a
 * controller button sets mIsWaitForInput, and then the next Y press on a pad, or P on the keyboard
 * when no pad is connected, claims that slot. Start or P moves on to the multiplayer game, and B
 * or Escape goes back.
 */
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
using Burst.GUI;

namespace Bowling.Game
{
    public class TMultiplaySetupState : TGameState
    {
        Viewport mViewport;
        /// <summary>
        /// Screen center, e.g. (640, 360) on a 1280x720 viewport; every position on this screen is
        /// an offset from it.
        /// </summary>
        Point mCenter;

        Texture2D mBackgroundTexture;
        Rectangle mFrameDestRect;
        TGUILayout mLayout;

        /// <summary>
        /// Name entry panel; while IsActive it takes over Update and DrawInterface in place of the
        /// setup rows.
        /// </summary>
        TEnterNameLayout mEnterNameLayout;

		/// <summary>
		/// Buttons being edited; the press handlers set them and they are cleared once the new name
		/// or controller is stored.
		/// </summary>
		TButton mChangeNameButton;
		TButton mChangeControlButton;

        /// <summary>
        /// True from a controller button press until a pad's Y or the keyboard's P picks the
        /// controller; while it is set, the GUI is neither updated nor drawn.
        /// </summary>
        bool mIsWaitForInput;

        public TMultiplaySetupState()
        {
        }

        #region IGameState Members

        public override void OnEnter(TGameStateManager gameStateManager)
        {
            base.OnEnter(gameStateManager);

            var game = BaseGame;

            mViewport = game.Viewport;
            mCenter = new Point(mViewport.Width / 2, mViewport.Height / 2);

            mBackgroundTexture = game.ContentManager.Load<Texture2D>("Texture/BowlingCenter2b");
            // Insets the frame by a tenth on each side: for 1280x720 it sits at (128, 72) with
            // size 1024x576.
            mFrameDestRect = new Rectangle(
                mViewport.Width / 10,
                mViewport.Height / 10,
                mViewport.Width - mViewport.Width / 5,
                mViewport.Height - mViewport.Height / 5);

            // Default pads are chosen before SetupGUI because the controller buttons use
            // TempData.PlayerIndices as their labels.
            UpdateDefaultValues();
            SetupGUI();
            
            IsGameStarted = true;
            
        }

        public override void OnExit()
        {
            base.OnExit();
        }

        public override void Update(float dt)
        {
            // No input is handled while a state transition is under way.
            if (IsGameTransiting())
            {
                return;
            }

            var inputManager = BaseGame.InputManager;
            // Waiting for a controller overrides everything else; the pad path is taken if any pad
            // is connected, and the keyboard path otherwise.
            if (mIsWaitForInput)
            {
                if (inputManager.GetConnectedGamePadCount() > 0)
                {
                    CaptureGamePadInput(inputManager);
                }
                else
                {
                    CaptureKeyboardInput(inputManager);
                }
            }
            else
            {
                if (mEnterNameLayout.IsActive)
                {
                    GUIManager.Update(dt);
                    mEnterNameLayout.Update(dt, BaseGame.InputManager);
                    if (mEnterNameLayout.IsConfirmed)
                    {
                        // Appending an empty string turns a null name into an empty one; the text
                        // is stored as the slot's name, and clearing the button ends the edit.
                        mChangeNameButton.ButtonText = mEnterNameLayout.CurrentName + "";
						TempData.PlayerNames[mChangeNameButton.UserIndex] = mChangeNameButton.ButtonText;
                        mEnterNameLayout.EndEnterName();
                        mChangeNameButton = null;                        
                    }
                }
                else
                {
                    GUIManager.Update(dt);

                    // Start or B from any pad confirms or backs out; when no pad is connected, P
                    // and Escape on the keyboard do the same.
                    if (inputManager.GetConnectedGamePadCount() > 0)
                    {
                        if (inputManager.HasButtonPressedForAll(Buttons.Start))
                        {
                            ToNextState();
                            TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Confirm]);
                        }

                        if (inputManager.HasButtonPressedForAll(Buttons.B))
                        {
                            ToPreviousState();
                            TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Cancel]);
                        }
                    }
                    else
                    {
                        if (inputManager.HasKeyPressed(Keys.P))
                        {
                            ToNextState();
                            TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Confirm]);
                        }

                        if (inputManager.HasKeyPressed(Keys.Escape))
                        {
                            ToPreviousState();
                            TAudioManager.PlayCue2D(TempData.SoundName[(int)TempData.SoundType.Cancel]);
                        }
                    }
                }
            }
        }

        void CaptureGamePadInput(TInputManager inputManager)
        {
            // Only the four pad indices are checked; the first pad pressing Y becomes this slot's
            // controller, and its label shows the 1-based number, e.g. pad index 2 shows "3".
            for (int i = 0; i < 4; ++i)
            {
                if (inputManager.HasButtonPressed((PlayerIndex)i, Buttons.Y))
                {
                    mIsWaitForInput = false;
                    mChangeControlButton.ButtonText = (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
					TempData.PlayerIndices[mChangeControlButton.UserIndex] = (PlayerIndex)i;
                    // The slot is claimed, so the loop stops here and a second pad pressing Y in
                    // the same frame is ignored.
                    mChangeControlButton = null;
                    break;
                }
            }
        }

        void CaptureKeyboardInput(TInputManager inputManager)
        {
            // Without pads the keyboard counts as pad One, so the slot is labeled "1".
            if (inputManager.HasKeyPressed(Keys.P))
            {
                mIsWaitForInput = false;
				mChangeControlButton.ButtonText = "1";
                TempData.PlayerIndices[mChangeControlButton.UserIndex] = PlayerIndex.One;
				mChangeControlButton = null;
            }
        }

        void ToPreviousState()
        {
            // Goes to a new TMultiplayNumberSetupState; names and pads already set stay in
            // TempData.
            SetActiveGameState(new TMultiplayNumberSetupState());
        }

        void ToNextState()
        {
            // The new game reads the names, pads and colors set on this screen from TempData.
            SetActiveGameState(new TMultiplayBowlingState());
        }

        public override void Draw(float dt)
        {            
            base.Draw(dt);
        }

        public override void DrawInterface(float dt)
        {
            base.DrawInterface(dt);

            var spriteBatch = BaseGame.SpriteBatch;
            var font = GUIManager.Font;
            var skin = GUIManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);

            // Everything except the GUI buttons is drawn in this one batch; GUIManager draws after
            // End.
            spriteBatch.Begin();

            spriteBatch.Draw(mBackgroundTexture, Vector2.Zero, Color.White);

            spriteBatch.Draw(skin, mFrameDestRect, TRect.sRect[(int)TRect.TRectType.GraySquare], Color.Black);

            // The title bar is 800x40, centered horizontally, with its top 290 pixels above the
            // center.
            TDrawHelper.DrawTitleBar(
                spriteBatch, skin, font,
                new Point(mCenter.X - 400, mCenter.Y - 290), new Point(800, 40),
                "   Ten Pin Bowling          Game Setting", 1f);

            if (mIsWaitForInput)
            {
                // The blank run after "Press" is where the ButtonY image is drawn below, at X -
                // 158.
                var text = "Press      on desired controller " +
                    "\nFor Player " + (mChangeControlButton.UserIndex + 1);

                // Four black copies offset 2 pixels around the white one give the prompt an
                // outline.
                spriteBatch.DrawString(font, text, 
                    new Vector2(mCenter.X - 248, mCenter.Y + 2), Color.Black);

                spriteBatch.DrawString(font, text,
                    new Vector2(mCenter.X - 248, mCenter.Y - 2), Color.Black);

                spriteBatch.DrawString(font, text,
                    new Vector2(mCenter.X - 252, mCenter.Y - 2), Color.Black);

                spriteBatch.DrawString(font, text,
                    new Vector2(mCenter.X - 252, mCenter.Y + 2), Color.Black);

                spriteBatch.DrawString(font, text,
                    new Vector2(mCenter.X - 250, mCenter.Y), Color.White);

                // Draw button.
                spriteBatch.Draw(skin, 
                    new Vector2(mCenter.X - 158, mCenter.Y - 5), TRect.sRect[(int)TRect.TRectType.ButtonY], Color.White);
            }
            else
            {
                if (!mEnterNameLayout.IsActive)
                {
                    // Column headers for player number, name and controller, all 215 pixels above
                    // the center.
                    spriteBatch.Draw(skin, new Vector2(mCenter.X - 340, mCenter.Y - 215), TRect.sRect[(int)TRect.TRectType.PlayerNumber], Color.White);
                    spriteBatch.Draw(skin, new Vector2(mCenter.X - 50, mCenter.Y - 215), TRect.sRect[(int)TRect.TRectType.Name], Color.White);
                    spriteBatch.Draw(skin, new Vector2(mCenter.X + 170, mCenter.Y - 215), TRect.sRect[(int)TRect.TRectType.ControlNumber], Color.White);

                    var size = new Point(100, 50);
                    // Rows are 50 pixels apart starting 170 above the center, matching the button
                    // groups from SetupGUI, so row i lines up with name and controller button i.
                    var startY = mCenter.Y - 170;
                    for (int i = 0; i < TempData.PlayerNumber; ++i)
                    {
                        var pos = new Point(mCenter.X - 320, startY + i * size.Y);
                        // A 20-pixel-wide strip in the player's color near the right end of the
                        // 100-pixel bar: for row 0 at x = mCenter.X - 320 it starts at mCenter.X -
                        // 234.
                        spriteBatch.Draw(skin, new Rectangle(
                            pos.X + size.X - 14, pos.Y + 9, 20, size.Y - 22), 
                            TRect.sRect[(int)TRect.TRectType.WhiteRect], TempData.PlayerColor[i]);
                        TDrawHelper.DrawBar(spriteBatch, skin, TRect.TRectsType.WhiteBar, ref pos, ref size, Color.White);
                        spriteBatch.DrawString(font, (i + 1).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat),
                            new Vector2(pos.X + 40, pos.Y + 3), Color.Black);
                    }

                    TDrawHelper.DrawFont(spriteBatch, font, new Vector2(mCenter.X - 400, mCenter.Y + 238), 2f, "Press     Start to Start Game");

                    spriteBatch.Draw(skin, new Vector2(mCenter.X - 316, mCenter.Y + 235), TRect.sRect[(int)TRect.TRectType.ButtonStart], Color.White);

                    spriteBatch.Draw(skin, new Vector2(mCenter.X + 100, mCenter.Y + 230), TRect.sRect[(int)TRect.TRectType.ButtonA], Color.White);
                    spriteBatch.Draw(skin, new Vector2(mCenter.X + 150, mCenter.Y + 235), TRect.sRect[(int)TRect.TRectType.Select], Color.White);
                    spriteBatch.Draw(skin, new Vector2(mCenter.X + 250, mCenter.Y + 230), TRect.sRect[(int)TRect.TRectType.ButtonB], Color.White);
                    spriteBatch.Draw(skin, new Vector2(mCenter.X + 300, mCenter.Y + 235), TRect.sRect[(int)TRect.TRectType.Back], Color.White);

                    // The arrow sits 35 pixels left of the focused button.
                    if (GUIManager.GUILayout.CurrentFocusButton != null)
                    {
                        var rect = GUIManager.GUILayout.CurrentFocusButton.DestRect;
                        spriteBatch.Draw(skin, new Vector2(
                            rect.X - 35, rect.Y + 5), TRect.sRect[(int)TRect.TRectType.RightArrow], Color.White);
                    }
                }
                else
                {
                    // Draw enter name.
                    mEnterNameLayout.Draw(dt, spriteBatch);
                }
            }
            
            spriteBatch.End();

            // The buttons are hidden while waiting for a controller, so only the prompt shows.
            if (!mIsWaitForInput)
            {
                GUIManager.Draw(dt);
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// For each slot whose stored pad is not connected, this tries the pad with the same index
        /// (slot mod 4), then walks down toward One and stops at the first connected pad. E.g. slot
        /// 2 with pad Three missing and pad Two connected gets Two; if no pad is connected, the
        /// walk ends on One.
        /// </summary>
        void UpdateDefaultValues()
        {
            var inputManager = BaseGame.InputManager;
			for (int i = 0; i < TempData.PlayerIndices.Length; ++i)
            {
				if (inputManager.IsGamePadConnected(TempData.PlayerIndices[i]))
                {
                    continue;
                }

                // Find gamepad to reset.
				int index = i % 4;
				var playerIndex = (PlayerIndex)index;    // player index value is equals to its index because it has only 4 types.
                if (!inputManager.IsGamePadConnected(playerIndex))
                {
                    // If not, find the previous.
					while (playerIndex != PlayerIndex.One)
                    {
                        playerIndex--;
                        if (inputManager.IsGamePadConnected(playerIndex))
                        {
                            break;
                        }
                    }
                }
				// The slot is written even when nothing is connected, which leaves it on One.
				TempData.PlayerIndices[i] = playerIndex;
            }
        }

        void SetupGUI()
        {
            var guiManager = GUIManager;
            // Skin, font and button bounds are registered before any button is created, since the
            // buttons name the SmallBlackFrame bound.
            guiManager.AddSkin("Texture/InterfaceExport");
            guiManager.LoadFont("Arial");

            guiManager.AddButtonBound("WhiteBowlingBar", TRect.sRects[(int)TRect.TRectsType.WhiteBowlingBar]);
            guiManager.AddButtonBound("BlackBowlingBar", TRect.sRects[(int)TRect.TRectsType.BlackBowlingBar]);
            guiManager.AddButtonBound("SmallBlackFrame", TRect.sRects[(int)TRect.TRectsType.SmallBlackFrame]);

            mLayout = new TGUILayout(guiManager);

            // ============================
            // Create Bowling Name button.
            // ============================
            
            var nameButtonGroup = new TButtonGroup(guiManager);
            mLayout.AddButtonGroup(nameButtonGroup);

            // Name buttons are 300x50 and centered horizontally; the controller column starts 200
            // pixels right of center, on the same top row.
            Point nameButtonSize = new Point(300, 50);

            var nameGroupLeftTop = new Point(
                mCenter.X - nameButtonSize.X / 2, 
                mCenter.Y - 170);

            nameButtonGroup.ButtonSize = nameButtonSize;
            nameButtonGroup.LeftTop = nameGroupLeftTop;

            var controllerButtonGroup = new TButtonGroup(guiManager);
            mLayout.AddButtonGroup(controllerButtonGroup);

            Point controllerButtonSize = new Point(100, 50);

            var controllerGroupLeftTop = new Point(
                mCenter.X + 200,
                nameGroupLeftTop.Y);

            controllerButtonGroup.ButtonSize = new Point(
                controllerButtonSize.X,
                controllerButtonSize.Y);
            controllerButtonGroup.LeftTop = controllerGroupLeftTop;

            // Each pass adds one name button and one controller button, so both columns get one
            // button per player, in slot order.
            for (int i = 0; i < TempData.PlayerNumber; ++i)
            {
                AddNameButton(nameButtonGroup, i);
                AddControlButton(controllerButtonGroup, i);
            }

            // The layout is handed to GUIManager before its first button is focused.
            guiManager.GUILayout = mLayout;

            mLayout.FocusButton(0, 0);

            // ==========================
            // Setup EnterNameLayout
            // ==========================

            mEnterNameLayout = new TEnterNameLayout(guiManager,
                new Point(mCenter.X - 300, mCenter.Y - 50));
            // The name panel sits 300 pixels left of and 50 above the center, and a name can have
            // at most 10 characters.
            mEnterNameLayout.MaxCharacters = 10;
        }

        void AddNameButton(TButtonGroup buttonGroup, int index)
        {
            var nameButton = buttonGroup.CreateButtonVertical("SmallBlackFrame", TempData.PlayerNames[index]);
            SetupButtonColor(nameButton);
            nameButton.PressEvent += OnNameButtonPressed;
            // UserIndex stores the slot, so the press handlers and Update know which TempData
            // entry to change.
            nameButton.UserIndex = index;
        }

        void AddControlButton(TButtonGroup buttonGroup, int index)
        {
            // PlayerIndex values start at 0, so adding 1 gives the label shown: PlayerIndex.Two
            // reads "2".
            var playerControl = buttonGroup.CreateButtonVertical("SmallBlackFrame", ((int)TempData.PlayerIndices[index] + 1).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat));
            SetupButtonColor(playerControl);
            playerControl.PressEvent += OnControlButtonPressed;
            playerControl.UserIndex = index;
        }

        void SetupButtonColor(TButton button)
        {
            // Both columns share these colors; a focused button turns Tomato.
            button.NormalColor = Color.White;
            button.FocusedColor = Color.Tomato;
            button.NormalTextColor = Color.White;
            button.FocusedTextColor = Color.White;
        }

        void OnNameButtonPressed(TButton button, PlayerIndex playerIndex)
        {
            // The button's current text seeds the entry, and the button is kept so Update can
            // write the confirmed name back to its slot.
            mEnterNameLayout.StartEnterName(button.ButtonText, playerIndex);
            mChangeNameButton = button;
            button.Release();
            button.LostFocus();
        }

		void OnControlButtonPressed(TButton button, PlayerIndex playerIndex)
		{
            // This only sets the wait flag; Update later chooses the controller through
            // CaptureGamePadInput or CaptureKeyboardInput.
            mIsWaitForInput = true;
            mChangeControlButton = button;
			button.Release();
		}
        #endregion
	}
}
