// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.GameComponentCollection.
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework
{
	/// <summary>
	/// The game's components. A component added after Game.Initialize is initialized at once, as XNA does.
	/// </summary>
	public sealed class GameComponentCollection : Collection<IGameComponent>
	{
		private bool mInitialized;

		internal void InitializeAll()
		{
			for (int i = 0; i < Count; i++)
			{
				this[i].Initialize();
			}
			mInitialized = true;
		}

		protected override void InsertItem(int index, IGameComponent item)
		{
			base.InsertItem(index, item);
			if (mInitialized)
			{
				item.Initialize();
			}
		}
	}
}
