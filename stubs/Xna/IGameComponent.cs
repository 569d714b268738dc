// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.IGameComponent.
namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// A component the game initializes.
	/// </summary>
	public interface IGameComponent
	{
		void Initialize();
	}
}
