// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GameComponentCollection.
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The game's components; Game.Initialize initializes those added before it.
	/// </summary>
	public sealed class GameComponentCollection : Collection<IGameComponent>
	{
		internal void InitializeAll()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].Initialize();
			}
		}
	}
}
