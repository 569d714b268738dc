// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Media.MediaPlayer.
using System;

namespace Microsoft.Xna.Framework.Media
{
	/// <summary>
	/// The media player. No sound is made: Play prints "music NAME" and Stop prints "music stopped" on standard output.
	/// </summary>
	public static class MediaPlayer
	{
		private static float sVolume = 1f;
		private static bool sIsRepeating;
		private static MediaState sState = MediaState.Stopped;

		public static float Volume
		{
			get { return sVolume; }
			set { sVolume = MathHelper.Clamp(value, 0f, 1f); }
		}

		public static bool IsRepeating
		{
			get { return sIsRepeating; }
			set { sIsRepeating = value; }
		}

		public static MediaState State
		{
			get { return sState; }
		}

		public static void Play(Song song)
		{
			if (song == null)
			{
				throw new ArgumentNullException("song");
			}
			Console.Out.WriteLine("music " + song.Name);
			sState = MediaState.Playing;
		}

		public static void Stop()
		{
			Console.Out.WriteLine("music stopped");
			sState = MediaState.Stopped;
		}
	}
}
