// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Graphics.SpriteBatch.
using System;
using System.Collections.Generic;
using System.Text;

namespace Microsoft.Xna.Framework.Graphics
{
	/// <summary>
	/// Draws sprites and text. The stand-in draws no pixels; it collects each frame's DrawString calls as
	/// (text, #RRGGBB) and, after the frame's Draw, prints them as the player's screen when they differ from the
	/// last printed frame: "--- frame N", then one line per string (a newline in a text prints as \n).
	/// </summary>
	public class SpriteBatch : GraphicsResource
	{
		private static List<string> sFrameStrings = new List<string>();
		private static List<string> sPrintedStrings = new List<string>();

		private bool mInBeginEnd;

		public SpriteBatch(GraphicsDevice graphicsDevice)
		{
		}

		/// <summary>
		/// Starts a run: its first frame with any string is printed.
		/// </summary>
		internal static void BeginRun()
		{
			sPrintedStrings.Clear();
		}

		internal static void BeginFrame()
		{
			sFrameStrings.Clear();
		}

		internal static void EndFrame(int frame)
		{
			bool same = sFrameStrings.Count == sPrintedStrings.Count;
			for (int i = 0; same && i < sFrameStrings.Count; i++)
			{
				same = sFrameStrings[i] == sPrintedStrings[i];
			}
			if (same)
			{
				return;
			}
			StringBuilder screen = new StringBuilder();
			screen.Append("--- frame ").Append(frame).Append('\n');
			foreach (string line in sFrameStrings)
			{
				screen.Append(line).Append('\n');
			}
			Console.Out.Write(screen.ToString());
			Console.Out.Flush();
			List<string> swap = sPrintedStrings;
			sPrintedStrings = sFrameStrings;
			sFrameStrings = swap;
		}

		public void Begin()
		{
			Begin(SpriteBlendMode.AlphaBlend);
		}

		public void Begin(SpriteBlendMode blendMode)
		{
			if (mInBeginEnd)
			{
				throw new InvalidOperationException("End must be called before Begin can be called again.");
			}
			mInBeginEnd = true;
		}

		public void End()
		{
			if (!mInBeginEnd)
			{
				throw new InvalidOperationException("Begin must be called before End can be called.");
			}
			mInBeginEnd = false;
		}

		public void Draw(Texture2D texture, Vector2 position, Color color)
		{
			CheckDraw(texture);
		}

		public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color)
		{
			CheckDraw(texture);
		}

		public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color)
		{
			CheckDraw(texture);
		}

		public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color)
		{
			CheckDraw(texture);
		}

		public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
		{
			AddString(spriteFont, text, color);
		}

		public void DrawString(SpriteFont spriteFont, StringBuilder text, Vector2 position, Color color)
		{
			AddString(spriteFont, text == null ? null : text.ToString(), color);
		}

		public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color, float rotation,
			Vector2 origin, float scale, SpriteEffects effects, float layerDepth)
		{
			AddString(spriteFont, text, color);
		}

		private void CheckDraw(Texture2D texture)
		{
			if (texture == null)
			{
				throw new ArgumentNullException("texture");
			}
			if (!mInBeginEnd)
			{
				throw new InvalidOperationException("Begin must be called before Draw can be called.");
			}
		}

		private void AddString(SpriteFont spriteFont, string text, Color color)
		{
			if (spriteFont == null)
			{
				throw new ArgumentNullException("spriteFont");
			}
			if (text == null)
			{
				throw new ArgumentNullException("text");
			}
			if (!mInBeginEnd)
			{
				throw new InvalidOperationException("Begin must be called before DrawString can be called.");
			}
			sFrameStrings.Add(text.Replace("\n", "\\n") + " #" + color.R.ToString("X2") + color.G.ToString("X2") + color.B.ToString("X2"));
		}
	}
}
