// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GamerServices.GamerServicesComponent.
namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>
	/// The component that runs the gamer services (nothing to run in the stand-in).
	/// </summary>
	public class GamerServicesComponent : GameComponent
	{
		public GamerServicesComponent(Game game) : base(game)
		{
		}
	}
}
