/*
 * Plays sounds from one XACT engine, wave bank and sound bank that Init loads. Init must run
 * before any other call, because every member uses those static objects. 2D cues are started and
 * not tracked. 3D cues are wrapped in TCue3D objects and kept in an active list. Update, called
 * each frame, ticks the engine, reapplies each live cue's 3D position against the shared listener,
 * and returns finished cues' wrappers to a pool that both PlayCue3D overloads draw from.
 */
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Burst.Audio
{
	public sealed class TAudioManager
	{
		static AudioEngine mAudioEngine;
		static WaveBank mWaveBank;
		static SoundBank mSoundBank;

		private static AudioCategory mDefaultCategory;

		private static float mVolume = 0.5f;

		/// <summary>
		/// All 3D cues share this one listener; callers move it through the AudioListener property,
		/// and Update reapplies it to every live cue.
		/// </summary>
		private static AudioListener mAudioListener = new AudioListener();

		private static List<TCue3D> mActive3DCues = new List<TCue3D>();
		private static Stack<TCue3D> m3DCuePool = new Stack<TCue3D>();

		/// <summary>
		/// The class is never instantiated, since every member is static.
		/// </summary>
		private TAudioManager()
		{
		}

		public static void Init(string folder, string audioEngine, string waveBank, string soundBank)
		{
			mAudioEngine = new AudioEngine(folder + audioEngine);
			mWaveBank = new WaveBank(mAudioEngine, folder + waveBank);
			mSoundBank = new SoundBank(mAudioEngine, folder + soundBank);

			mDefaultCategory = mAudioEngine.GetCategory("Default");
			mDefaultCategory.SetVolume(mVolume);
		}

		public static void Update()
		{
			mAudioEngine.Update();

			// i advances only when the current cue stays, because RemoveAt shifts the next cue
			// into slot i.
			for (int i = 0; i < mActive3DCues.Count; )
			{
				if (mActive3DCues[i].Cue.IsStopped ||
					!mActive3DCues[i].Cue.IsPlaying ||
					mActive3DCues[i].Cue.IsDisposed)
				{
					mActive3DCues[i].Cue.Dispose();
					// The emitter may be a caller's, so the pooled wrapper lets go of it.
					mActive3DCues[i].Emitter = null;
					m3DCuePool.Push(mActive3DCues[i]);
					mActive3DCues.RemoveAt(i);
					continue;
				}
				mActive3DCues[i].Cue.Apply3D(mAudioListener, mActive3DCues[i].Emitter);
				++i;
			}
		}

		/// <summary>
		/// Only the Default category is scaled. The category comes from the engine, so this needs
		/// Init first.
		/// </summary>
		public static void SetSoundVolume(float volume)
		{
			mVolume = volume;
			mDefaultCategory.SetVolume(mVolume);
		}

		public static void PlayCue2D(string soundName)
		{
			mSoundBank.PlayCue(soundName);
		}

		/// <summary>
		/// Pooled wrappers still hold their previous cue, and callers overwrite it.
		/// </summary>
		private static TCue3D CreateCue3D()
		{
			TCue3D retCue = null;
			if (m3DCuePool.Count > 0)
			{
				retCue = m3DCuePool.Pop();
			}
			else
			{
				retCue = new TCue3D();
			}

			return retCue;
		}

		/// <summary>
		/// The caller's emitter is kept by reference, so moving it later moves the sound when
		/// Update reapplies it. After the cue ends, the returned wrapper goes back to the pool and
		/// can be handed to a later PlayCue3D call, so callers should not hold it past then.
		/// </summary>
		public static TCue3D PlayCue3D(string sound, AudioEmitter emitter)
		{
			TCue3D cue = CreateCue3D();
			cue.Cue = mSoundBank.GetCue(sound);
			cue.Emitter = emitter;

			cue.Cue.Apply3D(mAudioListener, cue.Emitter);
			cue.Cue.Play();

			mActive3DCues.Add(cue);

			return cue;
		}

		public static TCue3D PlayCue3D(string sound, Vector3 position)
		{
			TCue3D cue = CreateCue3D();
			cue.Cue = mSoundBank.GetCue(sound);
			// Pooled wrappers hold no emitter, so this overload never moves one a caller passed to
			// the other overload.
			if (cue.Emitter == null)
			{
				cue.Emitter = new AudioEmitter();
			}
			cue.Emitter.Position = position;
			cue.Emitter.Velocity = Vector3.Zero;
			cue.Emitter.Forward =Vector3.Forward;
			cue.Emitter.Up = Vector3.Up;

			cue.Cue.Apply3D(mAudioListener, cue.Emitter);
			cue.Cue.Play();

			mActive3DCues.Add(cue);

			return cue;
		}

		public static AudioListener AudioListener
		{
			get { return mAudioListener; }
		}

		public static float Volume
		{
			get
			{
				return mVolume;
			}
		}
	}
}
