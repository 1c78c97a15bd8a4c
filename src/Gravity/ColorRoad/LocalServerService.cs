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

        /// <summary>
        /// The level being played; the furthest level reached rises to it.
        /// </summary>
        public void SetCurrentLevel(int levelID)
        {
            StateMsg state = BagManager.Instance.StateMsg;
            state.ChooseLevelID = levelID;
            if (levelID > state.CurrentLevelID)
            {
                state.CurrentLevelID = levelID;
            }
            Save(StateFile, state);
        }

        /// <summary>
        /// A passed level, with the time kept as its record.
        /// </summary>
        public void UnlockLevel(int levelID, string timeConsume)
        {
            StateMsg state = BagManager.Instance.StateMsg;
            state.LevelItems[levelID] = new LevelItem { TimeConsume = timeConsume };
            Save(StateFile, state);
        }

        /// <summary>
        /// Gold earned.
        /// </summary>
        public void SetUserGold(int gold)
        {
            PlayerCharacter.Instance.PlayerMsg.Gold += gold;
            Save(PlayerFile, PlayerCharacter.Instance.PlayerMsg);
        }

        /// <summary>
        /// Fragments earned toward an avatar.
        /// </summary>
        public void SetUserFragments(string itemID, int count)
        {
            Dictionary<string, int> fragments = BagManager.Instance.Fragments;
            int held;
            fragments.TryGetValue(itemID, out held);
            fragments[itemID] = held + count;
            Save(InventoryFile, fragments);
        }

        /// <summary>
        /// A pickup ("Gold" or "Fragment") of the level being played, by the name of its object, now collected.
        /// </summary>
        public void SetUserCollectionsItem(string itemType, string itemName)
        {
            var collections = PlayerCharacter.Instance.PlayerMsg.CollectionItems.collectionItems;
            int levelID = BagManager.Instance.StateMsg.ChooseLevelID;
            CollectionItem item;
            if (!collections.TryGetValue(levelID, out item))
            {
                item = new CollectionItem();
                collections.Add(levelID, item);
            }
            List<string> names = itemType == "Fragment" ? item.FragmentNames : item.GoldNames;
            if (!names.Contains(itemName))
            {
                names.Add(itemName);
            }
            Save(PlayerFile, PlayerCharacter.Instance.PlayerMsg);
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
