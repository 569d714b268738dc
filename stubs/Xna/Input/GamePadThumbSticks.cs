// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Input.GamePadThumbSticks.
namespace Microsoft.Xna.Framework.Input
{
	/// <summary>
	/// The positions of a pad's thumb sticks.
	/// </summary>
	public struct GamePadThumbSticks
	{
		private Vector2 mLeft;
		private Vector2 mRight;

		public GamePadThumbSticks(Vector2 leftThumbstick, Vector2 rightThumbstick)
		{
			mLeft = leftThumbstick;
			mRight = rightThumbstick;
		}

		public Vector2 Left
		{
			get { return mLeft; }
		}

		public Vector2 Right
		{
			get { return mRight; }
		}
	}
}
