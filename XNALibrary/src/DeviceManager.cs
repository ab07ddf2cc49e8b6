/*
 * Chooses the storage device that progress is saved to, through the guide's device selector, and
 * saves and loads GameData there as XML, one file per gamertag in the named container. A player who
 * was asked and chose no device is warned again: ShouldShowWarningScreen tells the menus so.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;

namespace XNALibrary
{
    public class DeviceManager : GameComponent
    {
        StorageDevice device;
        bool wasAsked;

        public DeviceManager(Game game)
            : base(game)
        {
        }

        public void ShowStorageDevice(PlayerIndex player)
        {
            wasAsked = true;
            Guide.BeginShowStorageDeviceSelector(player, DeviceSelected, null);
        }

        void DeviceSelected(IAsyncResult result)
        {
            device = Guide.EndShowStorageDeviceSelector(result);
        }

        public bool HasSelectedStorageDevice()
        {
            return device != null && device.IsConnected;
        }

        public bool ShouldShowWarningScreen()
        {
            return wasAsked && !HasSelectedStorageDevice();
        }

        public void SaveGame(GameData data, string containerName, string gamertag)
        {
            using (StorageContainer container = device.OpenContainer(containerName))
            using (FileStream stream = File.Create(SaveFile(container, gamertag)))
            {
                new XmlSerializer(typeof(GameData)).Serialize(stream, data);
            }
        }

        /// <summary>
        /// A gamertag that saved nothing yet gets a new GameData.
        /// </summary>
        public GameData LoadGame(string containerName, string gamertag)
        {
            using (StorageContainer container = device.OpenContainer(containerName))
            {
                string file = SaveFile(container, gamertag);
                if (!File.Exists(file))
                    return new GameData();

                using (FileStream stream = File.OpenRead(file))
                {
                    return (GameData)new XmlSerializer(typeof(GameData)).Deserialize(stream);
                }
            }
        }

        static string SaveFile(StorageContainer container, string gamertag)
        {
            return Path.Combine(container.Path, gamertag + ".xml");
        }
    }
}
