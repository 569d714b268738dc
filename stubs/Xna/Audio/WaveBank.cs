// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Audio.WaveBank.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>
	/// An XACT wave bank; the stand-in only checks that its file exists.
	/// </summary>
	public class WaveBank : IDisposable
	{
		public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
		{
			File.OpenRead(AudioEngine.GetPath(nonStreamingWaveBankFilename)).Dispose();
		}

		public void Dispose()
		{
		}
	}
}
