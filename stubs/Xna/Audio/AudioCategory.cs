// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Audio.AudioCategory.
namespace Microsoft.Xna.Framework.Audio
{
	/// <summary>
	/// A category of cues in the XACT settings.
	/// </summary>
	public struct AudioCategory
	{
		/// <summary>
		/// No sound is made, so the volume is not kept.
		/// </summary>
		public void SetVolume(float volume)
		{
		}
	}
}
