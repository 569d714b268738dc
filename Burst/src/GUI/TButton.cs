using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.GUI
{
    /// <summary>
    /// A button drawn from a named bound of the GUI skin, with its text on top. Normal, focused
    /// and pressed looks each have their colours.
    /// </summary>
    public class TButton
    {
        public delegate void TButtonPressEvent(TButton button, PlayerIndex playerIndex);
        public delegate void TButtonEvent(TButton button);

        /// <summary>
        /// Raised with the index of the pad that confirmed; keyboard presses give PlayerIndex.One.
        /// </summary>
        public event TButtonPressEvent PressEvent;
        public event TButtonEvent FocusEvent;
        public event TButtonEvent LostFocusEvent;

        private TGUIManager mGUIManager;
        private string mBoundName;
        private Rectangle mDestRect;
        private int mSkinIndex;
        private string mButtonText;
        private int mUserIndex;

        private bool mIsFocused;
        private bool mIsPressed;

        private Color mNormalColor = Color.White;
        private Color mFocusedColor = Color.White;
        private Color mNormalTextColor = Color.White;
        private Color mFocusedTextColor = Color.White;
        private Color mPressedTextColor = Color.White;

        public TButton(TGUIManager guiManager, string boundName, Rectangle destRect, int skinIndex, string text)
        {
            mGUIManager = guiManager;
            mBoundName = boundName;
            mDestRect = destRect;
            mSkinIndex = skinIndex;
            mButtonText = text;
        }

        /// <summary>
        /// Raises FocusEvent only when the button was not focused already.
        /// </summary>
        internal void Focus()
        {
            if (!mIsFocused)
            {
                mIsFocused = true;

                if (FocusEvent != null)
                {
                    FocusEvent(this);
                }
            }
        }

        /// <summary>
        /// Drops the focused and pressed looks and raises LostFocusEvent.
        /// </summary>
        public void LostFocus()
        {
            mIsFocused = false;
            mIsPressed = false;

            if (LostFocusEvent != null)
            {
                LostFocusEvent(this);
            }
        }

        internal void Press(PlayerIndex playerIndex)
        {
            mIsPressed = true;

            if (PressEvent != null)
            {
                PressEvent(this, playerIndex);
            }
        }

        /// <summary>
        /// Ends the pressed look.
        /// </summary>
        public void Release()
        {
            mIsPressed = false;
        }

        /// <summary>
        /// Keeps the left edge.
        /// </summary>
        public void SetWidth(int width)
        {
            mDestRect.Width = width;
        }

        public void SetButtonBoundName(string boundName)
        {
            mBoundName = boundName;
        }

        /// <summary>
        /// A three-piece bound keeps its end pieces at their own width and stretches the middle;
        /// a one-piece bound fills the button.
        /// </summary>
        internal void Draw(SpriteBatch spriteBatch)
        {
            Texture2D skin = mGUIManager.GetSkin(mSkinIndex);
            Rectangle[] bound = mGUIManager.GetButtonBound(mBoundName);

            Color color = mNormalColor;
            Color textColor = mNormalTextColor;
            if (mIsPressed)
            {
                color = mFocusedColor;
                textColor = mPressedTextColor;
            }
            else if (mIsFocused)
            {
                color = mFocusedColor;
                textColor = mFocusedTextColor;
            }

            if (bound.Length == 3)
            {
                int leftWidth = bound[0].Width;
                int rightWidth = bound[2].Width;

                spriteBatch.Draw(skin, new Rectangle(mDestRect.X, mDestRect.Y, leftWidth, mDestRect.Height), bound[0], color);
                spriteBatch.Draw(skin, new Rectangle(mDestRect.X + leftWidth, mDestRect.Y,
                    mDestRect.Width - leftWidth - rightWidth, mDestRect.Height), bound[1], color);
                spriteBatch.Draw(skin, new Rectangle(mDestRect.X + mDestRect.Width - rightWidth, mDestRect.Y,
                    rightWidth, mDestRect.Height), bound[2], color);
            }
            else
            {
                spriteBatch.Draw(skin, mDestRect, bound[0], color);
            }

            // The text is centred on the button, then moved by the manager's text offset.
            SpriteFont font = mGUIManager.Font;
            Vector2 textSize = font.MeasureString(mButtonText);
            Vector2 position = new Vector2(mDestRect.X + (mDestRect.Width - textSize.X) / 2,
                mDestRect.Y + (mDestRect.Height - textSize.Y) / 2);

            spriteBatch.DrawString(font, mButtonText, position + mGUIManager.TextOffset, textColor);
        }

        public string ButtonText { get { return mButtonText; } set { mButtonText = value; } }
        public int UserIndex { get { return mUserIndex; } set { mUserIndex = value; } }
        public Rectangle DestRect { get { return mDestRect; } }

        public Color NormalColor { get { return mNormalColor; } set { mNormalColor = value; } }
        public Color FocusedColor { get { return mFocusedColor; } set { mFocusedColor = value; } }
        public Color NormalTextColor { get { return mNormalTextColor; } set { mNormalTextColor = value; } }
        public Color FocusedTextColor { get { return mFocusedTextColor; } set { mFocusedTextColor = value; } }
        public Color PressedTextColor { get { return mPressedTextColor; } set { mPressedTextColor = value; } }
    }
}
