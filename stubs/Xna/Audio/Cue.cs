// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Audio.Cue.
using System;

namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>
	/// A cue of a sound bank. Play prints "sound NAME" on standard output; the cue is playing until the next
	/// AudioEngine.Update(), then stopped.
	/// </summary>
	public class Cue : IDisposable
	{
		private AudioEngine mAudioEngine;
		private string mName;
		private bool mIsPlaying;
		private bool mIsStopped;
		private bool mIsDisposed;

		internal Cue(AudioEngine audioEngine, string name)
		{
			mAudioEngine = audioEngine;
			mName = name;
		}

		public bool IsPlaying
		{
			get { return mIsPlaying; }
		}

		public bool IsStopped
		{
			get { return mIsStopped; }
		}

		public bool IsDisposed
		{
			get { return mIsDisposed; }
		}

		public void Play()
		{
			Console.Out.WriteLine("sound " + mName);
			mIsPlaying = true;
			mAudioEngine.AddPlayingCue(this);
		}

		/// <summary>
		/// Positions the sound (no effect in the stand-in).
		/// </summary>
		public void Apply3D(AudioListener listener, AudioEmitter emitter)
		{
		}

		internal void Stopped()
		{
			mIsPlaying = false;
			mIsStopped = true;
		}

		public void Dispose()
		{
			mIsDisposed = true;
		}
	}
}
