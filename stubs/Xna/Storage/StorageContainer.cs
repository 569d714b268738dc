// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Storage.StorageContainer.
using System;

namespace Microsoft.Xna.Framework.Storage
{
	/// <summary>
	/// An open storage container: a real folder at Path.
	/// </summary>
	public class StorageContainer : IDisposable
	{
		private string mPath;

		internal StorageContainer(string path)
		{
			mPath = path;
		}

		public string Path
		{
			get { return mPath; }
		}

		public void Dispose()
		{
		}
	}
}
