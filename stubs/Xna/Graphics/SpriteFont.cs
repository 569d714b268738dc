// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.SpriteFont.
using System;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// A sprite font. The stand-in measures every character as Size * 0.6 wide plus Spacing,
	/// and a line as Size * 1.25 high, rounded.
	/// </summary>
	public sealed class SpriteFont
	{
		private float mAdvance;
		private float mSpacing;
		private int mLineSpacing;

		internal SpriteFont(float size, float spacing)
		{
			mAdvance = size * 0.6f;
			mSpacing = spacing;
			mLineSpacing = (int)Math.Round(size * 1.25f);
		}

		public Vector2 MeasureString(string text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			return Measure(text);
		}

		public Vector2 MeasureString(StringBuilder text)
		{
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			return Measure(text.ToString());
		}

		private Vector2 Measure(string text)
		{
			if (text.Length == 0)
			{
				return Vector2.Zero;
			}
			float width = 0f;
			int lines = 1;
			int lineLength = 0;
			foreach (char c in text)
			{
				if (c == '\n')
				{
					lines++;
					lineLength = 0;
				}
				else if (c != '\r')
				{
					lineLength++;
					width = Math.Max(width, lineLength * (mAdvance + mSpacing));
				}
			}
			return new Vector2(width, lines * mLineSpacing);
		}
	}
}
