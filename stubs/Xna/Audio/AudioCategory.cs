// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Audio.AudioCategory.
namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>
	/// A category of cues in the XACT settings.
	/// </summary>
	public struct AudioCategory
	{
		private AudioEngine mEngine;
		private string mName;

		internal AudioCategory(AudioEngine engine, string name)
		{
			mEngine = engine;
			mName = name;
		}

		public void SetVolume(float volume)
		{
			mEngine.SetCategoryVolume(mName, volume);
		}
	}
}
