/*
 * Stand-in for the Xbox 360's storage devices: one local device whose containers are folders under
 * the user's local data folder (SavedGames/<container name>). Guide.BeginShowStorageDeviceSelector
 * hands it out.
 */
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        public StorageContainer OpenContainer(string titleName)
        {
            return new StorageContainer(System.IO.Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
                "SavedGames", titleName));
        }
    }

    public class StorageContainer : IDisposable
    {
        internal StorageContainer(string path)
        {
            Path = path;
            Directory.CreateDirectory(path);
        }

        /// <summary>
        /// The folder that holds the container's files.
        /// </summary>
        public string Path { get; private set; }

        public void Dispose()
        {
        }
    }
}
