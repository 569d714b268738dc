/*
 * Collects buttons and lines new ones up: a created button's position comes from LeftTop plus the
 * count of buttons already held, so LeftTop, ButtonSize and ButtonMargin must be set first. Draw
 * forwards to each button in list order.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.GUI
{
    /// <summary>
    /// A row or column of buttons. Created buttons are laid out from LeftTop, one ButtonSize plus
    /// ButtonMargin apart.
    /// </summary>
    public class TButtonGroup
    {
        private TGUIManager mGUIManager;
        private List<TButton> mButtons = new List<TButton>();

        private Point mLeftTop;
        private Point mButtonSize;
        private Point mButtonMargin;
        /// <summary>
        /// Creation ignores it; the layout reads it to decide how focus moves.
        /// </summary>
        private TButtonDirection mButtonDirection = TButtonDirection.Vertical;

        public TButtonGroup(TGUIManager guiManager)
        {
            mGUIManager = guiManager;
        }

        public void AddButton(TButton button)
        {
            mButtons.Add(button);
        }

        /// <summary>
        /// Adds a button below the last one.
        /// </summary>
        public TButton CreateButtonVertical(string boundName, string text)
        {
            // With LeftTop (100, 200), ButtonSize (300, 50), margin Y 10 and two buttons already
            // held, the new button lands at (100, 320), sized 300x50.
            Rectangle destRect = new Rectangle(mLeftTop.X,
                mLeftTop.Y + mButtons.Count * (mButtonSize.Y + mButtonMargin.Y),
                mButtonSize.X, mButtonSize.Y);

            // Every created button uses skin index 0.
            TButton button = new TButton(mGUIManager, boundName, destRect, 0, text);
            AddButton(button);

            return button;
        }

        /// <summary>
        /// Adds a button right of the last one.
        /// </summary>
        public TButton CreateButtonHorizontal(string boundName, string text)
        {
            // The count includes buttons added through AddButton, so they also push the next
            // created one along.
            Rectangle destRect = new Rectangle(mLeftTop.X + mButtons.Count * (mButtonSize.X + mButtonMargin.X),
                mLeftTop.Y, mButtonSize.X, mButtonSize.Y);

            TButton button = new TButton(mGUIManager, boundName, destRect, 0, text);
            AddButton(button);

            return button;
        }

        internal void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < mButtons.Count; ++i)
            {
                mButtons[i].Draw(spriteBatch);
            }
        }

        /// <summary>
        /// The live list is returned, so callers can add or remove buttons directly.
        /// </summary>
        public List<TButton> Buttons { get { return mButtons; } }

        public Point LeftTop { get { return mLeftTop; } set { mLeftTop = value; } }
        public Point ButtonSize { get { return mButtonSize; } set { mButtonSize = value; } }
        public Point ButtonMargin { get { return mButtonMargin; } set { mButtonMargin = value; } }

        public TButtonDirection ButtonDirection { get { return mButtonDirection; } set { mButtonDirection = value; } }
    }
}
