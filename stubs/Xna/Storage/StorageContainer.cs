// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Storage.StorageContainer.
using System;

namespace Microsoft.Xna.Framework.Storage
{
	/// <summary>
	/// An open storage container: a real folder at Path.
	/// </summary>
	public class StorageContainer : IDisposable
	{
		private StorageDevice mStorageDevice;
		private string mTitleName;
		private string mPath;
		private bool mIsDisposed;

		internal StorageContainer(StorageDevice device, string titleName, string path)
		{
			mStorageDevice = device;
			mTitleName = titleName;
			mPath = path;
		}

		public StorageDevice StorageDevice
		{
			get { return mStorageDevice; }
		}

		public string TitleName
		{
			get { return mTitleName; }
		}

		public string Path
		{
			get { return mPath; }
		}

		public bool IsDisposed
		{
			get { return mIsDisposed; }
		}

		public void Dispose()
		{
			mIsDisposed = true;
		}
	}
}
