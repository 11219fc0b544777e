// Stand-in for the console's storage devices (XNA 3.1's Microsoft.Xna.Framework.Storage): the one
// device is a folder on this machine, under GAME_STORAGE_ROOT or else the user's local
// application data; a container is a sub-folder. A test can point the root elsewhere or pull the
// device out.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
	public class StorageDevice
	{
		public static readonly StorageDevice HardDrive = new StorageDevice();

		public static string RootPath { get; set; } = Environment.GetEnvironmentVariable("GAME_STORAGE_ROOT")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "jewel-puzzle", "storage");

		public bool IsConnected { get; set; } = true;

		public StorageContainer OpenContainer(string titleName)
		{
			if (!IsConnected)
				throw new InvalidOperationException("The storage device is not connected.");
			string path = System.IO.Path.Combine(RootPath, titleName);
			Directory.CreateDirectory(path);
			return new StorageContainer(path);
		}
	}

	public class StorageContainer : IDisposable
	{
		internal StorageContainer(string path)
		{
			Path = path;
		}

		public string Path { get; }

		public void Dispose()
		{
		}
	}
}
