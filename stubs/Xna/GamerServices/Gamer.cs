// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GamerServices.Gamer.
namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>
	/// A gamer profile. Xbox LIVE is not rebuilt: nobody is ever signed in.
	/// </summary>
	public abstract class Gamer
	{
		private static readonly SignedInGamerCollection sSignedInGamers = new SignedInGamerCollection();

		private string mGamertag;

		internal Gamer(string gamertag)
		{
			mGamertag = gamertag;
		}

		public static SignedInGamerCollection SignedInGamers
		{
			get { return sSignedInGamers; }
		}

		public string Gamertag
		{
			get { return mGamertag; }
		}
	}
}
