// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Media.Song.
using System;

namespace Microsoft.Xna.Framework.Media
{
	/// <summary>
	/// A song; the stand-in keeps only the asset name it was loaded as (the file is not decoded).
	/// </summary>
	public sealed class Song : IDisposable
	{
		private string mName;

		internal Song(string name)
		{
			mName = name;
		}

		public string Name
		{
			get { return mName; }
		}

		public void Dispose()
		{
		}
	}
}
