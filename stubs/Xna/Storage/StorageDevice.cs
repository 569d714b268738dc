// Stand-in for XNA Framework 3.1: Microsoft.Xna.Framework.Storage.StorageDevice.
using System;
using System.IO;
using System.Reflection;

namespace Microsoft.Xna.Framework.Storage
{
	/// <summary>
	/// A storage device: the folder $HOME/SavedGames/&lt;program name&gt; (program name = entry assembly name).
	/// </summary>
	public sealed class StorageDevice
	{
		internal StorageDevice()
		{
		}

		/// <summary>
		/// Opens (and creates) the container folder of the title.
		/// </summary>
		public StorageContainer OpenContainer(string titleName)
		{
			string program = Assembly.GetEntryAssembly().GetName().Name;
			string path = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "SavedGames", program, titleName);
			Directory.CreateDirectory(path);
			return new StorageContainer(path);
		}
	}
}
