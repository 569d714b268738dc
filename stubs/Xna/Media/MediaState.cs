// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Media.MediaState.
namespace Microsoft.Xna.Framework.Media
{
	/// <summary>
	/// The media player's state.
	/// </summary>
	public enum MediaState
	{
		Stopped = 0,
		Playing = 1,
		Paused = 2,
	}
}
