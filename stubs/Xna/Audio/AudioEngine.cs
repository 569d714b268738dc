// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Audio.AudioEngine.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>
	/// The XACT engine. No sound is made; a cue played since the last Update() has ended after the next Update().
	/// A relative settings path is taken from the program's folder.
	/// </summary>
	public class AudioEngine : IDisposable
	{
		private List<Cue> mPlayingCues = new List<Cue>();

		public AudioEngine(string settingsFile)
		{
			File.OpenRead(GetPath(settingsFile)).Dispose();
		}

		/// <summary>
		/// A rooted path as it is, else the path next to the program (content and audio files alike).
		/// </summary>
		internal static string GetPath(string file)
		{
			return Path.IsPathRooted(file) ? file : Path.Combine(AppContext.BaseDirectory, file);
		}

		/// <summary>
		/// A category of the settings file; the stand-in's settings hold only "Default".
		/// </summary>
		public AudioCategory GetCategory(string name)
		{
			if (name != "Default")
			{
				throw new InvalidOperationException("Invalid category name: " + name);
			}
			return new AudioCategory();
		}

		internal void AddPlayingCue(Cue cue)
		{
			mPlayingCues.Add(cue);
		}

		/// <summary>
		/// Ends every cue that was playing.
		/// </summary>
		public void Update()
		{
			foreach (Cue cue in mPlayingCues)
			{
				cue.Stopped();
			}
			mPlayingCues.Clear();
		}

		public void Dispose()
		{
		}
	}
}
