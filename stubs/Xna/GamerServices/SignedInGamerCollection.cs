// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GamerServices.SignedInGamerCollection.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.GamerServices
{
	/// <summary>
	/// The signed-in gamers; always empty in the stand-in.
	/// </summary>
	public sealed class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
	{
		internal SignedInGamerCollection() : base(new List<SignedInGamer>())
		{
		}

		/// <summary>
		/// The gamer signed in on that controller, or null.
		/// </summary>
		public SignedInGamer this[PlayerIndex index]
		{
			get
			{
				foreach (SignedInGamer gamer in this)
				{
					if (gamer.PlayerIndex == index)
					{
						return gamer;
					}
				}
				return null;
			}
		}
	}
}
