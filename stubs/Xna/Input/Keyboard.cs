// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Input.Keyboard.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.Input
{
	/// <summary>
	/// The keyboard, played from standard input: each frame of Game.Run reads one line "[N] [Key ...]" holding
	/// the named keys down for N frames (N defaults to 1); an empty line is one frame with no key. An unknown key
	/// name is reported on standard error and that line holds no key. The end of input ends Run().
	/// </summary>
	public static class Keyboard
	{
		private static KeyboardState sState;
		private static int sFramesLeft;

		public static KeyboardState GetState()
		{
			return sState;
		}

		/// <summary>
		/// Starts a run with no key down and no pending line.
		/// </summary>
		internal static void BeginRun()
		{
			sState = new KeyboardState();
			sFramesLeft = 0;
		}

		/// <summary>
		/// Advances the keyboard one frame; false at the end of input.
		/// </summary>
		internal static bool NextFrame()
		{
			while (sFramesLeft == 0)
			{
				string line = Console.In.ReadLine();
				if (line == null)
				{
					sState = new KeyboardState();
					return false;
				}
				ParseLine(line);
			}
			sFramesLeft--;
			return true;
		}

		private static void ParseLine(string line)
		{
			string[] words = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			int first = 0;
			int frames = 1;
			if (words.Length > 0 && char.IsDigit(words[0][0]) && int.TryParse(words[0], out frames))
			{
				first = 1;
			}
			else
			{
				frames = 1;
			}
			List<Keys> keys = new List<Keys>();
			for (int i = first; i < words.Length; i++)
			{
				Keys key;
				if (!char.IsLetter(words[i][0]) || !Enum.TryParse<Keys>(words[i], true, out key))
				{
					Console.Error.WriteLine("unknown key: " + words[i]);
					keys.Clear();
					break;
				}
				keys.Add(key);
			}
			sState = new KeyboardState(keys.ToArray());
			sFramesLeft = frames;
		}
	}
}
