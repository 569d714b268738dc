// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Input.GamePadState.
namespace Microsoft.Xna.Framework.Input
{
	/// <summary>
	/// The state of a game pad. The stand-in has no pads: every state is disconnected, no button down,
	/// sticks centred.
	/// </summary>
	public struct GamePadState
	{
		public bool IsConnected
		{
			get { return false; }
		}

		public GamePadThumbSticks ThumbSticks
		{
			get { return new GamePadThumbSticks(); }
		}

		public bool IsButtonDown(Buttons button)
		{
			return false;
		}
	}
}
