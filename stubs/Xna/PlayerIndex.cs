// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.PlayerIndex.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The player (controller) index.
	/// </summary>
	public enum PlayerIndex
	{
		One = 0,
		Two = 1,
		Three = 2,
		Four = 3,
	}
}
