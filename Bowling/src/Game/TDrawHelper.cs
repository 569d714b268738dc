/*
 * Static drawing helpers for the bowling HUD. They draw the frame-number strip, each player's name
 * badge with ten score boards, a title bar, digit-sprite numbers and outlined text, all from
 * sub-rectangles of one skin texture. Callers are expected to have already called Begin on the
 * SpriteBatch, because nothing here calls Begin or End. Stretchable bars are drawn as three
 * slices: fixed-width left and right caps plus a stretched middle. DrawFrameNumbers and DrawScores
 * share an 82 px column step, which keeps each frame number lined up above its score board.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Bowling.Game
{
    /// <summary>
    /// 描画を補助するクラスです。
    /// </summary>
    public static class TDrawHelper
    {
        /// <summary>
        /// 1から10のフレームを描画します。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="skin"></param>
        /// <param name="font"></param>
        /// <param name="leftTop"></param>
        /// <param name="alpha"></param>
        public static void DrawFrameNumbers(SpriteBatch spriteBatch, Texture2D skin, SpriteFont font, Point leftTop, float alpha)
        {
            // Both colours carry the caller's alpha, so the whole strip fades together; the bar
            // tint is white and the digits are black.
            Color color = new Color(Color.White, alpha);
            Color fontColor = new Color(Color.Black, alpha);


            // Each bar is 104 px wide but only 82 px apart (104 - 22), so neighbouring bars
            // overlap by 22 px. This 82 px step equals the score-board spacing used in DrawScores.
            Point size = new Point(104, 70);

            for (int i = 0; i < 10; ++i)
            {
                // Example: frame index 3 starts at leftTop.X + 3 * 82 = leftTop.X + 246.
                Point lt = new Point(leftTop.X + i * (size.X - 22), leftTop.Y);

                // lt and size are passed by ref, but DrawBar only reads them, so these locals stay
                // unchanged.
                DrawBar(spriteBatch, skin, TRect.TRectsType.WhiteBar, ref lt, ref size, color);

                // The tenth frame's label "10" has two digits, so it starts 3 px further left (39
                // instead of 42) to stay roughly centred.
                if (i == 9)
                {
                    spriteBatch.DrawString(font, (i+1).ToString(CultureInfo.InvariantCulture.NumberFormat), new Vector2(lt.X + 23 + 16, lt.Y + 15), fontColor, 0f, Vector2.Zero, .8f, SpriteEffects.None, 0);
                }
                else
                {
                    spriteBatch.DrawString(font, (i+1).ToString(CultureInfo.InvariantCulture.NumberFormat), new Vector2(lt.X + 23 + 19, lt.Y + 15), fontColor, 0f, Vector2.Zero, .8f, SpriteEffects.None, 0);
                }
            }
        }
        
        /// <summary>
        /// TController、スコア情報を描画します。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="skin"></param>
        /// <param name="font"></param>
        /// <param name="leftTop"></param>
        /// <param name="alpha"></param>
        /// <param name="controller"></param>
        public static void DrawScores(SpriteBatch spriteBatch, Texture2D skin, SpriteFont font, Point leftTop, float alpha, TController controller)
        {
            Color color = new Color(Color.White, alpha);
            Color fontColor = new Color(Color.Black, alpha);
            // A 50x46 block in the player's own colour sits 20 px left of the badge and is drawn
            // first, so the badge covers part of it and the rest shows as a coloured tab.
            spriteBatch.Draw(skin, new Rectangle(leftTop.X - 20, leftTop.Y + 28, 50, 46), TRect.sRect[(int)TRect.TRectType.WhiteRect], new Color(controller.Color, alpha));
            spriteBatch.Draw(skin, new Vector2(leftTop.X, leftTop.Y), TRect.sRect[(int)TRect.TRectType.RoundRect], color);
            // Only the first four characters of the name are shown; Math.Min keeps Substring in
            // range for shorter names, and an empty name gives an empty label.
            int mojiCount = Math.Min(4, controller.Name.Length);
            string shownName = controller.Name.Substring(0, mojiCount);
            Vector2 nameSize = font.MeasureString(shownName);
            // The name is centred on a point 53 px right of the badge's left edge by subtracting
            // half its measured width.
            spriteBatch.DrawString(font, shownName, new Vector2(leftTop.X + 53 - nameSize.X / 2, leftTop.Y + 27), fontColor);
            // leftTop is a by-value copy, so moving it past the badge width affects only the score
            // boards below and not the caller's point.
            leftTop.X += TRect.sRect[(int)TRect.TRectType.RoundRect].Width;
            TScoreCalculator score = controller.Score;
            int spaces = 82;
            for (int i = 0; i < 10; ++i)
            {
                // Example: board i starts at the badge's right edge + i * 82, so board 9 starts
                // 738 px past it.
                DrawScoreBig(spriteBatch, skin, font, new Vector2(leftTop.X + i * spaces, leftTop.Y), score, i, color);
            }
        }
        
        /// <summary>
        /// スコア(ビックサイズ)を描画します。
        /// </summary>
        /// <param name="spriteBath"></param>
        /// <param name="skin"></param>
        /// <param name="font"></param>
        /// <param name="leftTop"></param>
        /// <param name="score"></param>
        /// <param name="frameIndex"></param>
        /// <param name="color"></param>
        public static void DrawScoreBig(SpriteBatch spriteBath, Texture2D skin, SpriteFont font, Vector2 leftTop, TScoreCalculator score, int frameIndex, Color color)
        {
            // The empty board is always drawn. Marks are added only for frames that have been
            // reached, plus the tenth frame, which is always checked.
            spriteBath.Draw(skin, leftTop, TRect.sRect[(int)TRect.TRectType.BigScoreBoard], color);
            // The tenth frame can hold up to three throws, so it has its own three-slot layout
            // with slots 25 px apart at x 10, 35 and 60.
            if (frameIndex == 9)
            {
                int spaces = 25;
                for (int j = 0; j < 3; ++j)
                {
                    string mark = string.Empty;
                    TScoreCalculator.TScoreType scoreType = score.GetScoreType(frameIndex, j);
                    // Each throw shows "X" for a strike, "/" for a spare or the pin count for a
                    // plain number; any other type leaves its slot blank.
                    if (scoreType == TScoreCalculator.TScoreType.Strike)
                    {
                        mark = "X";
                    }
                    else if (scoreType == TScoreCalculator.TScoreType.Spare)
                    {
                        mark = "/";
                    }
                    else if (scoreType == TScoreCalculator.TScoreType.Number)
                    {
                        mark = score.GetScore(frameIndex, j).ToString(CultureInfo.InvariantCulture.NumberFormat);
                    }
                    if (mark.Length > 0)
                    {
                        spriteBath.DrawString(font, mark, leftTop + new Vector2(10 + j * spaces, 20), color, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f);
                    }
                }
                // The tenth frame's running total appears only once the calculator reports no
                // further throws to come.
                if (!score.HasNextScore)
                {
                    spriteBath.DrawString(font, score.GetTotalScore(frameIndex).ToString(CultureInfo.InvariantCulture.NumberFormat), leftTop + new Vector2(15, 52), color);
                    return;
                }
            }
            else if (frameIndex <= score.CurrentFrame)
            {
                // A plain first throw is shown at x 36, and the second slot at x 62 then shows "/"
                // for a spare, a number, or nothing.
                if (score.GetScoreType(frameIndex, 0) == TScoreCalculator.TScoreType.Number)
                {
                    spriteBath.DrawString(font, score.GetScore(frameIndex, 0).ToString(CultureInfo.InvariantCulture.NumberFormat), leftTop + new Vector2(36, 20), color, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f);
                    string secondMark = string.Empty;
                    TScoreCalculator.TScoreType secondScoreType = score.GetScoreType(frameIndex, 1);
                    if (secondScoreType == TScoreCalculator.TScoreType.Spare)
                    {
                        secondMark = "/";
                    }
                    else if (secondScoreType == TScoreCalculator.TScoreType.Number)
                    {
                        secondMark = score.GetScore(frameIndex, 1).ToString(CultureInfo.InvariantCulture.NumberFormat);
                    }
                    if (secondMark.Length > 0)
                    {
                        spriteBath.DrawString(font, secondMark, leftTop + new Vector2(62, 20), color, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f);
                    }
                }
                else if (score.GetScoreType(frameIndex, 0) == TScoreCalculator.TScoreType.Strike)
                {
                    spriteBath.DrawString(font, "X", leftTop + new Vector2(36, 20), color, 0f, Vector2.Zero, 0.8f, SpriteEffects.None, 0f);
                }
                // The total waits until IsScoreConfirmed is true, for example until the bonus
                // throws after a strike or spare are known.
                if (score.IsScoreConfirmed(frameIndex))
                {
                    spriteBath.DrawString(font, score.GetTotalScore(frameIndex).ToString(CultureInfo.InvariantCulture.NumberFormat), leftTop + new Vector2(15, 52), color);
                }
            }
        }
        
        /// <summary>
        /// タイトルバーを描画します。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="skin"></param>
        /// <param name="font"></param>
        /// <param name="leftTop"></param>
        /// <param name="size"></param>
        /// <param name="text"></param>
        /// <param name="alpha"></param>
        public static void DrawTitleBar(SpriteBatch spriteBatch, Texture2D skin, SpriteFont font, Point leftTop, Point size, string text, float alpha)
        {
            Color color = new Color(Color.White, alpha);
            Color fontColor = new Color(Color.Black, alpha);

            int height = 90;
            // The left cap and right cap keep their source widths and the middle stretches between
            // them, all at a fixed 90 px height. Example: size.X = 700 gives a 700 - 160 - 30 =
            // 510 px middle.
            spriteBatch.Draw(skin, new Rectangle(leftTop.X, leftTop.Y, sTitleBarRect[0].Width, height), sTitleBarRect[0], color);
            spriteBatch.Draw(skin, new Rectangle(leftTop.X + sTitleBarRect[0].Width, leftTop.Y, size.X - sTitleBarRect[0].Width - sTitleBarRect[2].Width, height), sTitleBarRect[1], color);
            spriteBatch.Draw(skin, new Rectangle(leftTop.X + size.X - sTitleBarRect[2].Width, leftTop.Y, sTitleBarRect[2].Width, height), sTitleBarRect[2], color);
            // The decoration's alpha is cubed so it fades faster than the bar: alpha 0.5 gives
            // 0.125.
            spriteBatch.Draw(skin, new Vector2(leftTop.X + size.X / 2 + 80, leftTop.Y), sTitleBarRect[3], new Color(Color.White, alpha * alpha * alpha));
            
            if (text.Length > 0)
            {
                // The text starts 20 px inside the left cap's right edge, that is 140 px from the
                // bar's left edge.
                spriteBatch.DrawString(font, text, new Vector2(leftTop.X + sTitleBarRect[0].Width - 20, leftTop.Y + 20), fontColor);
            }
        }
        
        /// <summary>
        /// バー(Left, Center, Rightが繋がったもの)を描画を行います。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="skin"></param>
        /// <param name="rectType"></param>
        /// <param name="leftTop"></param>
        /// <param name="size"></param>
        /// <param name="color"></param>
        public static void DrawBar(SpriteBatch spriteBatch, Texture2D skin, TRect.TRectsType rectType, ref Point leftTop, ref Point size, Color color)
        {
            // Slices 0, 1 and 2 of the chosen rect set are the left cap, middle and right cap. The
            // caps keep their source width and are stretched only vertically to size.Y.
            Rectangle dstRectL = new Rectangle(leftTop.X, leftTop.Y, TRect.sRects[(int)rectType][0].Width, size.Y);
            spriteBatch.Draw(skin, dstRectL, TRect.sRects[(int)rectType][0], color);
            
            Rectangle dstRectR = new Rectangle(leftTop.X + size.X - TRect.sRects[(int)rectType][2].Width, leftTop.Y, TRect.sRects[(int)rectType][2].Width, size.Y);
            spriteBatch.Draw(skin, dstRectR, TRect.sRects[(int)rectType][2], color);

            // The middle fills whatever the caps leave, so size.X should be at least the two cap
            // widths added together. It is drawn last, after both caps.
            Rectangle dstRectCenter = new Rectangle(leftTop.X + TRect.sRects[(int)rectType][0].Width, leftTop.Y, size.X - TRect.sRects[(int)rectType][0].Width - TRect.sRects[(int)rectType][2].Width, size.Y);
            spriteBatch.Draw(skin, dstRectCenter, TRect.sRects[(int)rectType][1], color);
        }

        /// <summary>
        /// ビックサイズの数値を描画します。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="skin"></param>
        /// <param name="center"></param>
        /// <param name="color"></param>
        /// <param name="number"></param>
        public static void DrawNumberBig(SpriteBatch spriteBatch, Texture2D skin, Vector2 center, Color color, int number)
        {
            // Each character of the invariant-culture text is parsed back as one digit, so the
            // number is expected to be non-negative.
            string text = number.ToString(CultureInfo.InvariantCulture);
            float halfTextLen = text.Length * 0.5f;
            float width = 63f;
            // Centres the row on center.X with 63 px per digit. For 3 digits the start is center.X
            // - 94.5. The fixed 45 px rise centres the 90 px digits vertically.
            Vector2 lt = new Vector2(center.X - halfTextLen * width, center.Y - 45f);
            // Each digit is a separate sprite 63 px to the right of the previous one.
            for (int i = 0; i < text.Length; i++)
            {
                DrawSingleDigitBigNumber(spriteBatch, skin, new Vector2(lt.X + i * width, lt.Y), color, int.Parse(text.Substring(i, 1), CultureInfo.InvariantCulture.NumberFormat));
            }
        }

        /// <summary>
        /// ビックサイズの1桁の数値を描画します。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="skin"></param>
        /// <param name="leftTop"></param>
        /// <param name="color"></param>
        /// <param name="number"></param>
        public static void DrawSingleDigitBigNumber(SpriteBatch spriteBatch, Texture2D skin, Vector2 leftTop, Color color, int number)
        {
            // The digit value indexes the big digit sprite table directly, so it must be 0 to 9.
            spriteBatch.Draw(skin, leftTop, TRect.sBigNumberRects[number], color);
        }

        /// <summary>
        /// スモールサイズの数値を描画します。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="skin"></param>
        /// <param name="center"></param>
        /// <param name="color"></param>
        /// <param name="number"></param>
        public static void DrawNumberSmall(SpriteBatch spriteBatch, Texture2D skin, Vector2 center, Color color, int number)
        {
            // Same layout as DrawNumberBig but with a 48 px digit pitch. Example: three digits
            // start at center.X - 1.5 * 48 = center.X - 72, with the same 45 px rise.
            string text = number.ToString(CultureInfo.InvariantCulture);
            float haldTextLen = text.Length * 0.5f;
            float width = 48f;
            Vector2 lt = new Vector2(center.X - haldTextLen * width, center.Y - 45f);
            for (int i = 0; i < text.Length; i++)
            {
                DrawSingleDigitSmallNumber(spriteBatch, skin, new Vector2(lt.X + i * width, lt.Y), color, int.Parse(text.Substring(i, 1), CultureInfo.InvariantCulture.NumberFormat));
            }
        }

        /// <summary>
        /// スモールサイズの1桁の数値を描画します。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="skin"></param>
        /// <param name="leftTop"></param>
        /// <param name="color"></param>
        /// <param name="number"></param>
        public static void DrawSingleDigitSmallNumber(SpriteBatch spriteBatch, Texture2D skin, Vector2 leftTop, Color color, int number)
        {
            // The digit value indexes the small digit sprite table directly, so it must be 0 to 9.
            spriteBatch.Draw(skin, leftTop, TRect.sSmallNumberRects[number], color);
        }

        /// <summary>
        /// ふちを付けて文字の描画を行います。
        /// </summary>
        /// <param name="spriteBatch"></param>
        /// <param name="font"></param>
        /// <param name="leftTop"></param>
        /// <param name="offset"></param>
        /// <param name="text"></param>
        public static void DrawFont(SpriteBatch spriteBatch, SpriteFont font, Vector2 leftTop, float offset, string text)
        {
            // Four black copies shifted diagonally by offset form the outline, and the white copy
            // drawn last sits on top. Example: offset 2 puts the copies at (±2, ±2).
            spriteBatch.DrawString(font, text, new Vector2(leftTop.X - offset, leftTop.Y - offset), Color.Black);
            spriteBatch.DrawString(font, text, new Vector2(leftTop.X + offset, leftTop.Y - offset), Color.Black);
            spriteBatch.DrawString(font, text, new Vector2(leftTop.X - offset, leftTop.Y + offset), Color.Black);
            spriteBatch.DrawString(font, text, new Vector2(leftTop.X + offset, leftTop.Y + offset), Color.Black);
            spriteBatch.DrawString(font, text, leftTop, Color.White);
        }

        /// <summary>
        /// Title-bar source slices in the skin: left cap (160 wide), stretchable middle, right cap
        /// (30 wide) and a decoration. DrawTitleBar reads the entries by these indexes.
        /// </summary>
        static Rectangle[] sTitleBarRect = new Rectangle[]{
						new Rectangle(13, 12, 160, 90), 
						new Rectangle(163, 12, 30, 90), 
						new Rectangle(344, 12, 30, 90), 
						new Rectangle(248, 12, 30, 90)};

    }
}
