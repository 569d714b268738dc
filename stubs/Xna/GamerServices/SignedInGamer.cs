// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GamerServices.SignedInGamer.
namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>
	/// A gamer signed in on this machine (never one in the stand-in).
	/// </summary>
	public sealed class SignedInGamer : Gamer
	{
		private PlayerIndex mPlayerIndex;

		internal SignedInGamer(string gamertag, PlayerIndex playerIndex) : base(gamertag)
		{
			mPlayerIndex = playerIndex;
		}

		public PlayerIndex PlayerIndex
		{
			get { return mPlayerIndex; }
		}
	}
}
