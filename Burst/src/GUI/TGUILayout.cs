using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.GUI
{
    /// <summary>
    /// One screen of GUI: background images and button groups, with at most one focused button.
    /// </summary>
    public class TGUILayout
    {
        private TGUIManager mGUIManager;
        private List<TBackgroundImage> mBackgroundImages = new List<TBackgroundImage>();
        private List<TButtonGroup> mButtonGroups = new List<TButtonGroup>();

        private TButton mCurrentFocusButton;
        private int mFocusGroupIndex;
        private int mFocusButtonIndex;

        public TGUILayout(TGUIManager guiManager)
        {
            mGUIManager = guiManager;
        }

        public void AddBackgroundImage(TBackgroundImage backgroundImage)
        {
            mBackgroundImages.Add(backgroundImage);
        }

        public void AddButtonGroup(TButtonGroup buttonGroup)
        {
            mButtonGroups.Add(buttonGroup);
        }

        /// <summary>
        /// The old focus button loses focus; the new one raises FocusEvent unless it was focused
        /// already.
        /// </summary>
        public void FocusButton(int groupIndex, int buttonIndex)
        {
            TButton button = mButtonGroups[groupIndex].Buttons[buttonIndex];

            if (mCurrentFocusButton != null && mCurrentFocusButton != button)
            {
                mCurrentFocusButton.LostFocus();
            }

            mCurrentFocusButton = button;
            mFocusGroupIndex = groupIndex;
            mFocusButtonIndex = buttonIndex;

            button.Focus();
        }

        /// <summary>
        /// Leaves the layout with no focused button.
        /// </summary>
        public void LostFocus()
        {
            if (mCurrentFocusButton != null)
            {
                mCurrentFocusButton.LostFocus();
                mCurrentFocusButton = null;
            }
        }

        /// <summary>
        /// Moves the focus by one step, wrapping at the ends: along the focused group's direction
        /// within the group, across it to the neighbouring group (the button index is kept where
        /// that group is long enough). Returns whether the focus moved.
        /// </summary>
        internal bool MoveFocus(int deltaX, int deltaY)
        {
            TButtonGroup group = mButtonGroups[mFocusGroupIndex];
            int along = deltaY;
            int across = deltaX;
            if (group.ButtonDirection == TButtonDirection.Horizontal)
            {
                along = deltaX;
                across = deltaY;
            }

            int groupIndex = mFocusGroupIndex;
            int buttonIndex = mFocusButtonIndex;
            if (along != 0)
            {
                int count = group.Buttons.Count;
                buttonIndex = (buttonIndex + along + count) % count;
            }
            else if (across != 0)
            {
                int count = mButtonGroups.Count;
                groupIndex = (groupIndex + across + count) % count;

                int lastIndex = mButtonGroups[groupIndex].Buttons.Count - 1;
                if (buttonIndex > lastIndex)
                {
                    buttonIndex = lastIndex;
                }
            }

            if (groupIndex == mFocusGroupIndex && buttonIndex == mFocusButtonIndex)
            {
                return false;
            }

            FocusButton(groupIndex, buttonIndex);

            return true;
        }

        internal void Draw(SpriteBatch spriteBatch)
        {
            for (int i = 0; i < mBackgroundImages.Count; ++i)
            {
                mBackgroundImages[i].Draw(spriteBatch, mGUIManager);
            }

            for (int i = 0; i < mButtonGroups.Count; ++i)
            {
                mButtonGroups[i].Draw(spriteBatch);
            }
        }

        public TButton CurrentFocusButton { get { return mCurrentFocusButton; } }

        public List<TButtonGroup> ButtonGroups { get { return mButtonGroups; } }
    }
}
