/*
 * Builds and runs an on-screen keyboard for typing a player's name. The constructor registers the
 * button bounds and builds a layout with three letter rows plus Caps Lock and Space.
 * StartEnterName swaps that layout into the GUI manager, keeping the old one, and EndEnterName
 * puts the old one back. While entry is active, Update reads gamepad or keyboard shortcuts and
 * Draw renders the name, a blinking cursor and hints. Button presses from the starting player go
 * through event handlers into a shared StringBuilder capped at MaxCharacters, and IsConfirmed and
 * IsActive expose the outcome.
 */
#region Using Statements
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Xna = Microsoft.Xna.Framework;
using Burst.GUI;
using Burst.Game;
using Burst.Audio;
#endregion

namespace Bowling.Game
{
	public class TEnterNameLayout
	{
		public TEnterNameLayout(TGUIManager guiManager, Point leftTop)
		{
			mGuiManager = guiManager;
			// Init creates buttons that name these two bounds, so they are registered before Init
			// runs.
			mGuiManager.AddButtonBound(mSmallRoundRectName, new Rectangle[] { TRect.sRect[(int)TRect.TRectType.SmallRoundRect] });
			mGuiManager.AddButtonBound("WhiteBar", TRect.sRects[(int)TRect.TRectsType.WhiteBar]);
			mLeftTop = leftTop;
			// This gives Draw and CurrentName a non-null builder before the first StartEnterName.
			// StartEnterName replaces it with a new instance, so a builder taken from CurrentName
			// earlier stops tracking the name.
			mCurrentName = new StringBuilder();
			Init();
		}
		
		private void Init()
		{
			// Layout
			mLayout = new TGUILayout(mGuiManager);
			Point buttonSize = new Point(60, 60);
			Point buttonMargin = new Point(1, 1);
			
			// Point is a struct, so moving this copy down row by row leaves mLeftTop unchanged for
			// Draw.
			Point leftTop = mLeftTop;
			
			TButtonGroup buttonGroup = new TButtonGroup(mGuiManager); 
			mLayout.AddButtonGroup(buttonGroup);
			buttonGroup.ButtonSize = buttonSize;
			buttonGroup.ButtonMargin = buttonMargin;
			buttonGroup.LeftTop = leftTop;
			buttonGroup.ButtonDirection = TButtonDirection.Horizontal;
			
			string[] topRowTexts = {"q", "w", "e", "r", "t", "y", "u", "i", "o", "p"};
			AddKeyButtons(buttonGroup, topRowTexts);
			
			// Each row is its own button group, started 60 pixels below the previous row.
			leftTop.Y += buttonSize.Y;
			
			buttonGroup = new TButtonGroup(mGuiManager); 
			mLayout.AddButtonGroup(buttonGroup);
			buttonGroup.ButtonSize = buttonSize;
			buttonGroup.ButtonMargin = buttonMargin;
			buttonGroup.LeftTop = leftTop;
			buttonGroup.ButtonDirection = TButtonDirection.Horizontal;
			
			string[] middleRowTexts = {"a", "s", "d", "f", "g", "h", "j", "k", "l"};
			AddKeyButtons(buttonGroup, middleRowTexts);
			
			leftTop.Y += buttonSize.Y;
			
			buttonGroup = new TButtonGroup(mGuiManager); 
			mLayout.AddButtonGroup(buttonGroup);
			buttonGroup.ButtonSize = buttonSize;
			buttonGroup.ButtonMargin = buttonMargin;
			buttonGroup.LeftTop = leftTop;
			buttonGroup.ButtonDirection = TButtonDirection.Horizontal;
			
			string[] bottomRowTexts = {"z", "x", "c", "v", "b", "n", "m", "."};
			AddKeyButtons(buttonGroup, bottomRowTexts);
			
			leftTop.Y += buttonSize.Y;
			
			buttonGroup = new TButtonGroup(mGuiManager); 
			mLayout.AddButtonGroup(buttonGroup);
			buttonGroup.ButtonDirection = TButtonDirection.Horizontal;
			int caplockWidth = 200;
			// Caps Lock and Space get explicit rectangles, 7 pixels above the row position. Space
			// starts at X+205, which is Caps Lock's 200-pixel width plus a 5-pixel gap.
			TButton button = new TButton(mGuiManager, "WhiteBar", new Rectangle(leftTop.X, leftTop.Y-7, caplockWidth, buttonSize.Y), (int)TBaseGame.ESkinEnum.InterfaceExport, "Caps Lock");
			SetupButtonColor(button);
			button.PressEvent += OnCapsLockPressed;
			buttonGroup.AddButton(button);
			
			int spaceWidth = 300;
			button = new TButton(mGuiManager, "WhiteBar", new Rectangle(leftTop.X+caplockWidth+5, leftTop.Y-7, spaceWidth, buttonSize.Y), (int)TBaseGame.ESkinEnum.InterfaceExport, "Space");
			SetupButtonColor(button);
			button.PressEvent += OnSpacePressed;
			buttonGroup.AddButton(button);
		}
		
		private void AddKeyButtons(TButtonGroup buttonGroup, string[] texts)
		{
			for (int i = 0; i < texts.Length; ++i)
			{
				// Every letter button shares OnKeyButtonPressed, which appends the button's
				// current text. Caps Lock changes what gets typed by rewriting that text.
				TButton button = buttonGroup.CreateButtonHorizontal(mSmallRoundRectName, texts[i]);
				SetupButtonColor(button);
				button.PressEvent += OnKeyButtonPressed;
			}
		}
		
		private void SetupButtonColor(TButton button)
		{
			button.NormalColor = Color.White;
			button.FocusedColor = Color.Black;
			button.NormalTextColor = Color.Black;
			button.FocusedTextColor = Color.White;
		}
		
		public void StartEnterName(string startName, PlayerIndex playerIndex)
		{
			mPreviousLayout = mGuiManager.GUILayout;
			mGuiManager.GUILayout = mLayout;
			mIsActive = true;
			mIsConfirmed = false;
			mPlayerIndex = playerIndex;
			// Focus is reset so each entry session starts on the same button.
			mLayout.FocusButton(0, 0);
			// Truncate string if its bigger than max chars
			if (startName.Length > mMaxCharacters)
			{
				// With the default limit of 15, a 20-character start name keeps its first 15
				// characters. AddCharacter then refuses more until one is removed.
				startName = startName.Substring(0, mMaxCharacters);
			}
			mCurrentName = new StringBuilder(startName);
		}
		
		public void StartEnterName(PlayerIndex playerIndex)
		{
			StartEnterName("", playerIndex);
		}
		
		public void EndEnterName()
		{
			// mPreviousLayout is set only by StartEnterName, so before the first start this does
			// nothing. It is never cleared afterwards.
			if (mPreviousLayout != null)
			{
				mLayout.LostFocus();
				mGuiManager.GUILayout = mPreviousLayout;
				mPreviousLayout.FocusButton(0, 0);
				mIsActive = false;
			}
		}
		
		/// <summary>
		/// The player's gamepad is read; with no gamepad connected at all, the keyboard is read.
		/// </summary>
		public void Update(float dt, TInputManager inputManager)
		{
			// If other pads are connected but not this player's, neither branch runs and no
			// shortcut input is read.
			if (inputManager.IsGamePadConnected(mPlayerIndex))
			{
				ProcessGamePadInput(inputManager);
			}
			else if (inputManager.GetConnectedGamePadCount() == 0)
			{
				ProcessKeyboardInput(inputManager);
			}
		}
		
		private void ProcessGamePadInput(TInputManager inputManager)
		{
			// The else-if chain handles at most one action per frame, with delete checked first. B
			// leaves mIsConfirmed false. Start confirms only a non-empty name and does not end
			// entry: mIsActive and the layout stay as they are.
			if (inputManager.HasButtonPressed(mPlayerIndex, Buttons.X)) // Remove previous character
			{
				RemovePreviousCharacter();
			}
			else if (inputManager.HasButtonPressed(mPlayerIndex, Buttons.B))
			{
				EndEnterName();
			}
			else if (inputManager.HasButtonPressed(mPlayerIndex, Buttons.Start) && mCurrentName.Length > 0) // Confirm
			{
				mIsConfirmed = true;
			}
		}
		
		private void ProcessKeyboardInput(TInputManager inputManager)
		{
			if (inputManager.HasKeyPressed(Keys.Back)) // Remove previous character
			{
				RemovePreviousCharacter();
			}
			else if (inputManager.HasKeyPressed(Keys.Escape))
			{
				EndEnterName();
			}
			else if (inputManager.HasKeyPressed(Keys.P) && mCurrentName.Length > 0)
			{
				// On the keyboard, P plays the role of the gamepad's Start button.
				mIsConfirmed = true;
			}
		}
		
		public void Draw(float dt, SpriteBatch spriteBatch)
		{
			SpriteFont font = mGuiManager.Font;
			Texture2D tex = mGuiManager.GetSkin((int)TBaseGame.ESkinEnum.InterfaceExport);
			Vector2 pos = new Vector2(mLeftTop.X+10, mLeftTop.Y-60);
			
			spriteBatch.DrawString(font, mCurrentName, new Vector2(pos.X, pos.Y), Color.White);
			// Animate fade using alphaDelta
			float dAlpha = mAlphaDelta*dt;
			// The fade advances here in Draw, so it runs once per draw call. With mAlphaDelta 1
			// and dt 0.016, alpha rises by 0.016 per call. Once it passes 1.0 or drops below 0,
			// the sign flips, so alpha ramps back and forth and the cursor blinks.
			mAlpha += dAlpha;
			if (mAlpha < 0.0f || mAlpha > 1.0f)
			{
				mAlphaDelta *= -1;
			}
			// Get width in pixels
			int width = (int)font.MeasureString(mCurrentName).X;
			// The cursor sits just after the measured pixel width of the name, so it follows the
			// last character.
			spriteBatch.DrawString(font, "_", new Vector2(pos.X+width, pos.Y), new Color(Color.White, mAlpha));
			
			// Draw max characters left
			StringBuilder mc = new StringBuilder();
			mc.Append("(Max. ");
			mc.Append(mMaxCharacters);
			mc.Append(" Characters)");
			spriteBatch.DrawString(font, mc, new Vector2(pos.X, pos.Y-40), Color.White);
			
			spriteBatch.DrawString(font, "Please Enter Your Name", new Vector2(pos.X, pos.Y-80), Color.White);
			
			// Button hints
			spriteBatch.DrawString(font, "Press      Start to confirm", new Vector2(pos.X, pos.Y+300), Color.White);
			// Hint icons and labels are placed at fixed offsets from pos, matching the spacing
			// inside the hint strings.
			spriteBatch.Draw(tex, new Vector2(pos.X+80, pos.Y+290), TRect.sRect[(int)TRect.TRectType.ButtonStart], Color.White);
			spriteBatch.Draw(tex, new Vector2(pos.X, pos.Y+340), TRect.sRect[(int)TRect.TRectType.ButtonX], Color.White);
			spriteBatch.DrawString(font, "Delete", new Vector2(pos.X+60, pos.Y+345), Color.White);
			spriteBatch.Draw(tex, new Vector2(pos.X+200, pos.Y+340), TRect.sRect[(int)TRect.TRectType.ButtonA], Color.White);
			spriteBatch.DrawString(font, "Select", new Vector2(pos.X+260, pos.Y+345), Color.White);
		}
		
		private void RemovePreviousCharacter()
		{
			if (mCurrentName.Length > 0)
			{
				// The sound plays only when a character is actually removed; on an empty name
				// nothing happens.
				TAudioManager.PlayCue2D("SE_9");
				mCurrentName.Remove(mCurrentName.Length-1, 1);
			}
		}
		
		private void AddCharacter(string s)
		{
			// The check comes before the append, and every key text is one character, so the name
			// never grows past the limit.
			if (mCurrentName.Length < mMaxCharacters)
			{
				mCurrentName.Append(s);
			}
		}
		
		public void OnKeyButtonPressed(TButton button, PlayerIndex playerIndex)
		{
			// Presses from any other player are ignored, so only the player passed to
			// StartEnterName can type.
			if (playerIndex != mPlayerIndex)
			{
				return;
			}
			AddCharacter(button.ButtonText);
		}
		
		public void OnCapsLockPressed(TButton button, PlayerIndex playerIndex)
		{
			if (playerIndex != mPlayerIndex)
			{
				return;
			}
			mIsCapsLock = !mIsCapsLock;
			List<TButtonGroup> buttonGroups = mLayout.ButtonGroups;
			for (int i = 0; i < buttonGroups.Count; ++i)
			{
				var buttons = buttonGroups[i].Buttons;
				for (int j = 0; j < buttons.Count; ++j)
				{
					string s = buttons[j].ButtonText;
					// Only one-character texts are recased, so the "Caps Lock" and "Space" labels
					// stay as they are. The invariant culture keeps the letters' casing the same
					// on every system locale.
					if (s.Length == 1)
					{
						if (mIsCapsLock)
						{
							buttons[j].ButtonText = s.ToUpper(CultureInfo.InvariantCulture);
						}
						else
						{
							buttons[j].ButtonText = s.ToLower(CultureInfo.InvariantCulture);
						}
					}
				}
			}
		}
		
		public void OnSpacePressed(TButton button, PlayerIndex playerIndex)
		{
			if (playerIndex != mPlayerIndex)
			{
				return;
			}
			AddCharacter(" ");
		}
		
		// Accessor method
		public bool IsActive
		{
			get {return mIsActive;}
		}
		
		public bool IsConfirmed
		{
			get {return mIsConfirmed;}
		}
		
		public StringBuilder CurrentName
		{
			get {return mCurrentName;}
		}
		
		public Point LeftTop
		{
			get {return mLeftTop;}
		}
		
		public int MaxCharacters
		{
			get {return mMaxCharacters;}
			// Changing the limit does not trim the current name; the new value applies from the
			// next AddCharacter or StartEnterName.
			set {mMaxCharacters = value;}
		}
		
		// Data members
		
		private string mSmallRoundRectName = "SmallRoundRect";
		
		private bool mIsActive = false;
		private bool mIsConfirmed = false;
		
		private TGUILayout mPreviousLayout; // Previous gui layout being used so we can return when done
		private TGUILayout mLayout; // Layout used for entering name
		
		private TGUIManager mGuiManager;
		private PlayerIndex mPlayerIndex;
		private StringBuilder mCurrentName;
		
		private Point mLeftTop; // Left top of virtual keypad
		
		private bool mIsCapsLock = false;
		
		// Fade for current text cursor
		private float mAlphaDelta = 1;
		/// <summary>
		/// Alpha starts at 0, so the cursor first appears fully transparent and fades in.
		/// </summary>
		private float mAlpha = 0;
		
		private int mMaxCharacters = 15;
	}
}
