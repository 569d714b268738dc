using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Burst.Game;

namespace Burst.GUI
{
    /// <summary>
    /// Holds a state's GUI skins, font and button bounds, reads the menu input of the active layout
    /// and draws it.
    /// Keys: arrows move the focus, Enter confirms, Escape cancels; pads: DPad, A and B.
    /// </summary>
    public class TGUIManager
    {
        private TBaseGame mBaseGame;
        private List<Texture2D> mSkins = new List<Texture2D>();
        private Dictionary<string, Rectangle[]> mButtonBounds = new Dictionary<string, Rectangle[]>();
        private SpriteFont mFont;
        private Vector2 mTextOffset;
        private TGUILayout mGUILayout;

        /// <summary>
        /// The button pressed last frame; its pressed look ends with the next Update.
        /// </summary>
        private TButton mPressedButton;
        private bool mHasMoveFocus;

        // Actions of this frame's Update.
        public bool mHasConfirmAction;
        public bool mHasCancelAction;
        /// <summary>
        /// While true, up and down do not move the focus.
        /// </summary>
        public bool mIsDisableVerticalFocusMove;

        public TGUIManager(TBaseGame baseGame)
        {
            mBaseGame = baseGame;
        }

        public void LoadFont(string assetName)
        {
            mFont = mBaseGame.ContentManager.Load<SpriteFont>(assetName);
        }

        /// <summary>
        /// Skins are numbered in the order they are added.
        /// </summary>
        public void AddSkin(string assetName)
        {
            mSkins.Add(mBaseGame.ContentManager.Load<Texture2D>(assetName));
        }

        public Texture2D GetSkin(int index)
        {
            return mSkins[index];
        }

        /// <summary>
        /// Names the skin pieces of a button: left, middle and right, or one piece.
        /// </summary>
        public void AddButtonBound(string name, Rectangle[] sliceRects)
        {
            mButtonBounds[name] = sliceRects;
        }

        internal Rectangle[] GetButtonBound(string name)
        {
            return mButtonBounds[name];
        }

        public bool HasMoveFocus()
        {
            return mHasMoveFocus;
        }

        /// <summary>
        /// Reads this frame's menu input: moves the layout's focus, presses its focused button on
        /// confirm, and sets the action flags.
        /// </summary>
        public void Update(float dt)
        {
            if (mPressedButton != null)
            {
                mPressedButton.Release();
                mPressedButton = null;
            }

            mHasMoveFocus = false;
            mHasConfirmAction = false;
            mHasCancelAction = false;

            TInputManager inputManager = mBaseGame.InputManager;
            int deltaX = 0;
            int deltaY = 0;
            PlayerIndex confirmIndex = PlayerIndex.One;

            if (inputManager.HasKeyPressed(Keys.Up))
            {
                deltaY = -1;
            }
            if (inputManager.HasKeyPressed(Keys.Down))
            {
                deltaY = 1;
            }
            if (inputManager.HasKeyPressed(Keys.Left))
            {
                deltaX = -1;
            }
            if (inputManager.HasKeyPressed(Keys.Right))
            {
                deltaX = 1;
            }
            if (inputManager.HasKeyPressed(Keys.Enter))
            {
                mHasConfirmAction = true;
            }
            if (inputManager.HasKeyPressed(Keys.Escape))
            {
                mHasCancelAction = true;
            }

            if (inputManager.HasButtonPressedForAll(Buttons.DPadUp))
            {
                deltaY = -1;
            }
            if (inputManager.HasButtonPressedForAll(Buttons.DPadDown))
            {
                deltaY = 1;
            }
            if (inputManager.HasButtonPressedForAll(Buttons.DPadLeft))
            {
                deltaX = -1;
            }
            if (inputManager.HasButtonPressedForAll(Buttons.DPadRight))
            {
                deltaX = 1;
            }
            if (inputManager.HasButtonPressedForAll(Buttons.B))
            {
                mHasCancelAction = true;
            }

            // The pad that pressed A presses the button as its player.
            for (PlayerIndex playerIndex = PlayerIndex.One; playerIndex <= PlayerIndex.Four; ++playerIndex)
            {
                if (inputManager.HasButtonPressed(playerIndex, Buttons.A))
                {
                    mHasConfirmAction = true;
                    confirmIndex = playerIndex;
                }
            }

            if (mGUILayout == null)
            {
                return;
            }

            if (mIsDisableVerticalFocusMove)
            {
                deltaY = 0;
            }

            if (deltaX != 0 || deltaY != 0)
            {
                mHasMoveFocus = mGUILayout.MoveFocus(deltaX, deltaY);
            }

            if (mHasConfirmAction)
            {
                mPressedButton = mGUILayout.CurrentFocusButton;
                mPressedButton.Press(confirmIndex);
            }
        }

        public void Draw(float dt)
        {
            if (mGUILayout == null)
            {
                return;
            }

            SpriteBatch spriteBatch = mBaseGame.SpriteBatch;

            spriteBatch.Begin();
            mGUILayout.Draw(spriteBatch);
            spriteBatch.End();
        }

        public SpriteFont Font { get { return mFont; } }

        /// <summary>
        /// Added to the centred position of every button text.
        /// </summary>
        public Vector2 TextOffset { get { return mTextOffset; } set { mTextOffset = value; } }

        /// <summary>
        /// The layout that takes input and is drawn; null for none.
        /// </summary>
        public TGUILayout GUILayout { get { return mGUILayout; } set { mGUILayout = value; } }
    }
}
