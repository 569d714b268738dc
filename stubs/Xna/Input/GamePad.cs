// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Input.GamePad.
namespace Microsoft.Xna.Framework.Input
{
	/// <summary>
	/// The game pads; none is ever connected in the stand-in.
	/// </summary>
	public static class GamePad
	{
		public static GamePadState GetState(PlayerIndex playerIndex)
		{
			return new GamePadState();
		}
	}
}
