/*
 * Stores a source rectangle of a skin texture and a screen rectangle, and draws the one stretched
 * into the other, untinted.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Burst.GUI
{
    /// <summary>
    /// A piece of a GUI skin drawn behind a layout's buttons.
    /// </summary>
    public class TBackgroundImage
    {
        private Rectangle mSourceRect;
        private Rectangle mDestRect;
        private int mSkinIndex;

        public TBackgroundImage(Rectangle sourceRect, Rectangle destRect, int skinIndex)
        {
            mSourceRect = sourceRect;
            mDestRect = destRect;
            mSkinIndex = skinIndex;
        }

        internal void Draw(SpriteBatch spriteBatch, TGUIManager guiManager)
        {
            // Looks the skin up each draw; the manager must hold that index by then.
            spriteBatch.Draw(guiManager.GetSkin(mSkinIndex), mDestRect, mSourceRect, Color.White);
        }
    }
}
