using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The server of offline play, kept on the device: it answers the game's requests from its save files
    /// in persistentDataPath (the levels' state, the player, the bag's fragments), encrypted by SaveHelper.
    /// </summary>
    public class LocalServerService : IServerService
    {
        /// <summary>
        /// The save version this game writes; VerifyGameDoc refuses saves of a later one.
        /// </summary>
        public const string SaveVersion = "1.0.0";

        public static readonly LocalServerService Instance = new LocalServerService();

        private const string StateFile = "State.json";
        private const string PlayerFile = "Player.json";
        private const string InventoryFile = "Inventory.json";

        /// <summary>
        /// Offline play begins: the saves are marked as written by this version.
        /// </summary>
        public void BeginGame()
        {
            Save("Version.json", new Version { saveVersion = SaveVersion });
        }

        public void GetInventoryData()
        {
            BagManager.Instance.Fragments = Load<Dictionary<string, int>>(InventoryFile);
        }

        public void GetPlayerData()
        {
            PlayerCharacter.Instance.PlayerMsg = Load<PlayerMsg>(PlayerFile);
        }

        public void GetStateData()
        {
            BagManager.Instance.StateMsg = Load<StateMsg>(StateFile);
        }

        private static string PathOf(string file)
        {
            return Path.Combine(Application.persistentDataPath, file);
        }

        private static T Load<T>(string file) where T : new()
        {
            string path = PathOf(file);
            return File.Exists(path) ? SaveHelper.Load<T>(path, EncryptionService.Instance) : new T();
        }

        private static void Save<T>(string file, T data)
        {
            SaveHelper.Save(PathOf(file), data, EncryptionService.Instance);
        }
    }
}
