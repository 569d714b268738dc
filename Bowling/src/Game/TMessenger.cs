/*
 * Keeps a list of short-lived sprites, each cut from a skin texture, that move toward a target
 * position, scale and alpha on every Update and are dropped once their lifetime runs out. Delayed
 * sprites wait in two parallel lists, one for the message and one for its remaining delay, until
 * that delay reaches zero; then they join the live list. Drawing takes two passes over the live
 * list through the SpriteBatch given to the constructor: Draw renders messages whose IsAddictive
 * is false, and DrawAddictive renders the rest. Skins must be registered with AddSkin before
 * drawing, because each message's SkinIndex picks from them by position.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Bowling.Game;

namespace Bowling.Game
{
    public class TMessenger
    {
        /// <summary>
        /// Pixels per second that each axis of Position moves toward TargetPosition; at dt 0.016
        /// that is 24 pixels per axis per update.
        /// </summary>
        public static float sPositionBlendSpeed = 1500f;
        public static float sScaleBlendSpeed = 1f;
        /// <summary>
        /// Units per second, so an alpha going from 0 to 1 takes one second.
        /// </summary>
        public static float sAlphaBlendSpeed = 1f;

        /// <summary>
        /// Mutable state of one sprite; Update changes its fields in place by passing them as ref
        /// arguments.
        /// </summary>
        public class TMessage
        {
            /// <summary>
            /// Index into TRect.sIconRects, or into TRect.sSmallNumberRects when SkinIndex is 1.
            /// </summary>
            public int BoundIndex;
            public int SkinIndex;
            /// <summary>
            /// Seconds left; the message is removed on the update that takes this to 0 or below.
            /// </summary>
            public float LifeTime;
            public Vector2 Position;
            public Vector2 TargetPosition;
            public float Scale;
            public float TargetScale;
            public float Alpha;
            public float TargetAlpha;
            /// <summary>
            /// Chooses which of the two drawing passes renders this message.
            /// </summary>
            public bool IsAddictive;

            /// <summary>
            /// Sets SkinIndex to 0, so the message uses the first skin and the icon rectangles.
            /// </summary>
            public TMessage(int boundIndex, float lifeTime, Vector2 startPosition, Vector2 endPosition, float scale, float targetScale, float alpha, float targetAlpha, bool isAddictive)
            {
                this.BoundIndex = boundIndex;
                this.SkinIndex = 0;
                this.LifeTime = lifeTime;
                this.Position = startPosition;
                this.TargetPosition = endPosition;
                this.Scale = scale;
                this.TargetScale = targetScale;
                this.Alpha = alpha;
                this.TargetAlpha = targetAlpha;
                this.IsAddictive = isAddictive;
            }

            public TMessage(int boundIndex, int skinIndex, float lifeTime, Vector2 startPosition, Vector2 endPosition, float scale, float targetScale, float alpha, float targetAlpha, bool isAddictive)
            {
                this.BoundIndex = boundIndex;
                this.SkinIndex = skinIndex;
                this.LifeTime = lifeTime;
                this.Position = startPosition;
                this.TargetPosition = endPosition;
                this.Scale = scale;
                this.TargetScale = targetScale;
                this.Alpha = alpha;
                this.TargetAlpha = targetAlpha;
                this.IsAddictive = isAddictive;
            }
        }

        private SpriteBatch mSpriteBatch;
        /// <summary>
        /// Kept in the order added; SkinIndex is a position in this list.
        /// </summary>
        private List<Texture2D> mSkins = new List<Texture2D>();
        List<TMessage> mMessages = new List<TMessage>();
        /// <summary>
        /// Parallel to mDelayTime: entry i here waits for mDelayTime[i], so both lists must always
        /// be added to and removed from together.
        /// </summary>
        List<TMessage> mDelayedMessages = new List<TMessage>();
        List<float> mDelayTime = new List<float>();

        public TMessenger(SpriteBatch spriteBatch)
        {
            this.mSpriteBatch = spriteBatch;
        }

        public void AddSkin(Texture2D skin)
        {
            mSkins.Add(skin);
        }

        public void Update(float dt)
        {
            // i advances only when the message is kept, because RemoveAt shifts the later items
            // down onto index i.
            for (int i = 0; i < mMessages.Count;)
            {
                // Lifetime drops before the check; with lifetime 0.5 and dt 0.2 it becomes 0.3 and
                // 0.1 while blending, then -0.1, and is removed on the third update.
                mMessages[i].LifeTime -= dt;
                if (mMessages[i].LifeTime > 0)
                {
                    BlendPosition(ref mMessages[i].Position, ref mMessages[i].TargetPosition, dt);
                    BlendValue(ref mMessages[i].Scale, ref mMessages[i].TargetScale, sScaleBlendSpeed * dt);
                    BlendValue(ref mMessages[i].Alpha, ref mMessages[i].TargetAlpha, sAlphaBlendSpeed * dt);
                    ++i;
                }
                else
                {
                    mMessages.RemoveAt(i);
                }
            }

            // Runs after the live loop, so a message released here is not aged or blended until
            // the next Update.
            for (int i = 0; i < mDelayTime.Count;)
            {
                mDelayTime[i] -= dt;
                if (mDelayTime[i] <= 0)
                {
                    mMessages.Add(mDelayedMessages[i]);
                    mDelayedMessages.RemoveAt(i);
                    mDelayTime.RemoveAt(i);
                }
                else
                {
                    ++i;
                }
            }
        }

        /// <summary>
        /// Each axis steps by the same amount on its own, so one axis can arrive first; from (0,0)
        /// to (100,10) with dt 0.016 the step is 24, giving (24,10).
        /// </summary>
        public void BlendPosition(ref Vector2 position, ref Vector2 targetPosition, float dt)
        {
            float delta = sPositionBlendSpeed * dt;
            BlendValue(ref position.X, ref targetPosition.X, delta);
            BlendValue(ref position.Y, ref targetPosition.Y, delta);
        }

        /// <summary>
        /// Moves value toward targetValue by delta and clamps so it never overshoots; value 0.9,
        /// target 1, delta 0.5 gives 1.4, clamped to 1. Equal values are left unchanged.
        /// </summary>
        public void BlendValue(ref float value, ref float targetValue, float delta)
        {
            if (value < targetValue)
            {
                value += delta;
                value = Math.Min(value, targetValue);
            }
            else if (value > targetValue)
            {
                value -= delta;
                value = Math.Max(value, targetValue);
            }
        }

        /// <summary>
        /// Counts only live messages; delayed ones are not included until they are released.
        /// </summary>
        public int GetMessageCount()
        {
            return mMessages.Count;
        }

        public void Draw()
        {
            Rectangle destRect;
            for (int i = 0; i < mMessages.Count; ++i)
            {
                if (!mMessages[i].IsAddictive)
                {
                    Rectangle srcRect = TRect.sIconRects[mMessages[i].BoundIndex];
                    if (mMessages[i].SkinIndex == 1)
                    {
                        srcRect = TRect.sSmallNumberRects[mMessages[i].BoundIndex];
                    }
                    // The source rectangle is scaled and truncated to whole pixels; a 64x32 source
                    // at scale 1.5 becomes 96x48.
                    Point size = new Point((int)(srcRect.Width * mMessages[i].Scale), (int)(srcRect.Height * mMessages[i].Scale));
                    // Centres the sprite on Position using integer halves; for 96x48 at (200,100)
                    // the rectangle starts at (152,76).
                    destRect = new Rectangle((int)(mMessages[i].Position.X - size.X / 2), (int)(mMessages[i].Position.Y - size.Y / 2), size.X, size.Y);
                    // Alpha becomes the tint's transparency over white, so the texture colours are
                    // kept.
                    mSpriteBatch.Draw(mSkins[mMessages[i].SkinIndex], destRect, srcRect, new Color(Color.White, mMessages[i].Alpha));
                }
            }
        }

        /// <summary>
        /// Same layout as Draw, but only for messages with IsAddictive set, so the caller can
        /// render them in a separate call.
        /// </summary>
        public void DrawAddictive()
        {
            Rectangle destRect;
            for (int i = 0; i < mMessages.Count; ++i)
            {
                if (mMessages[i].IsAddictive)
                {
                    Rectangle srcRect = TRect.sIconRects[mMessages[i].BoundIndex];
                    if (mMessages[i].SkinIndex == 1)
                    {
                        srcRect = TRect.sSmallNumberRects[mMessages[i].BoundIndex];
                    }
                    Point size = new Point((int)(srcRect.Width * mMessages[i].Scale), (int)(srcRect.Height * mMessages[i].Scale));
                    destRect = new Rectangle((int)(mMessages[i].Position.X - size.X / 2), (int)(mMessages[i].Position.Y - size.Y / 2), size.X, size.Y);
                    mSpriteBatch.Draw(mSkins[mMessages[i].SkinIndex], destRect, srcRect, new Color(Color.White, mMessages[i].Alpha));
                }
            }
        }

        /// <summary>
        /// Also empties the delayed lists, so pending messages never appear.
        /// </summary>
        public void ClearMessages()
        {
            mMessages.Clear();
            mDelayedMessages.Clear();
            mDelayTime.Clear();
        }

        public void AddMessage(TRect.TIconType iconType, float lifeTime, Vector2 startPosition, Vector2 endPosition)
        {
            // Defaults to scale 1, alpha 1, IsAddictive false and skin 0.
            mMessages.Add(new TMessage((int)iconType, lifeTime, startPosition, endPosition, 1.0f, 1.0f, 1.0f, 1.0f, false));
        }

        public void AddMessage(TRect.TIconType iconType, float lifeTime, Vector2 startPosition, Vector2 endPosition, float scale, float targetScale)
        {
            mMessages.Add(new TMessage((int)iconType, lifeTime, startPosition, endPosition, scale, targetScale, 1.0f, 1.0f, false));
        }

        public void AddMessage(TRect.TIconType iconType, float lifeTime, Vector2 startPosition, Vector2 endPosition, float scale, float targetScale, float alpha, float targetAlpha)
        {
            mMessages.Add(new TMessage((int)iconType, lifeTime, startPosition, endPosition, scale, targetScale, alpha, targetAlpha, false));
        }

        public void AddMessage(TRect.TIconType iconType, float lifeTime, Vector2 startPosition, Vector2 endPosition, float scale, float targetScale, float alpha, float targetAlpha, bool isAddictive)
        {
            mMessages.Add(new TMessage((int)iconType, lifeTime, startPosition, endPosition, scale, targetScale, alpha, targetAlpha, isAddictive));
        }

        /// <summary>
        /// Takes raw ints, which lets the caller choose skin 1 and the small number rectangles.
        /// </summary>
        public void AddMessage(int rectType, int skinType, float lifeTime, Vector2 startPosition, Vector2 endPosition, float scale, float targetScale, float alpha, float targetAlpha, bool isAddictive)
        {
            mMessages.Add(new TMessage(rectType, skinType, lifeTime, startPosition, endPosition, scale, targetScale, alpha, targetAlpha, isAddictive));
        }

        /// <summary>
        /// The lifetime only starts counting once the delay has run out and the message has moved
        /// to the live list.
        /// </summary>
        public void AddMessage(float delayTime, TRect.TIconType iconType, float lifeTime, Vector2 startPosition, Vector2 endPosition, float scale, float targetScale, float alpha, float targetAlpha, bool isAddictive)
        {
            mDelayedMessages.Add(new TMessage((int)iconType, lifeTime, startPosition, endPosition, scale, targetScale, alpha, targetAlpha, isAddictive));
            mDelayTime.Add(delayTime);
        }
    }
}
