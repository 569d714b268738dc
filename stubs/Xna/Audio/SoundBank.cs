// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Audio.SoundBank.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>
	/// An XACT sound bank. The placeholder file lists one cue name a line; an unknown cue name throws, as XACT does.
	/// </summary>
	public class SoundBank : IDisposable
	{
		private AudioEngine mAudioEngine;
		private HashSet<string> mCueNames = new HashSet<string>();

		public SoundBank(AudioEngine audioEngine, string filename)
		{
			mAudioEngine = audioEngine;
			foreach (string line in File.ReadAllLines(AudioEngine.GetPath(filename)))
			{
				if (line.Trim().Length > 0)
				{
					mCueNames.Add(line.Trim());
				}
			}
		}

		public Cue GetCue(string name)
		{
			if (!mCueNames.Contains(name))
			{
				throw new InvalidOperationException("Invalid cue name: " + name);
			}
			return new Cue(mAudioEngine, name);
		}

		/// <summary>
		/// Plays a cue at once (prints "sound NAME").
		/// </summary>
		public void PlayCue(string name)
		{
			GetCue(name).Play();
		}

		public void Dispose()
		{
		}
	}
}
