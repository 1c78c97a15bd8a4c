using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The game's tables (levels, level colours, avatars, currency items, ad items), read from a JSON file
    /// in Resources; levels are looked up by ID, level colours by level type, avatars by item ID.
    /// </summary>
    [Serializable]
    public class GameDataSet
    {
        public static GameDataSet Instance { get; internal set; }

        [SerializeField] private LevelData[] levels;
        [SerializeField] private LevelColorData[] levelColors;
        [SerializeField] private AvatarData[] avatars;
        [SerializeField] private CurrencyItemData[] currencies;
        [SerializeField] private AdvertisementItemData[] advertisements;

        public Dictionary<int, LevelData> levelDataDictionary = new Dictionary<int, LevelData>();
        public Dictionary<int, LevelColorData> levelColorDictionary = new Dictionary<int, LevelColorData>();
        public Dictionary<string, AvatarData> avatarDataDictionary = new Dictionary<string, AvatarData>();

        internal static GameDataSet Load(string path)
        {
            var set = JsonUtility.FromJson<GameDataSet>(Resources.Load<TextAsset>(path).text);
            foreach (var level in set.levels)
                set.levelDataDictionary.Add(level.ID, level);
            foreach (var color in set.levelColors)
                set.levelColorDictionary.Add(color.LevelType, color);
            foreach (var avatar in set.avatars)
                set.avatarDataDictionary.Add(avatar.ItemID, avatar);
            return set;
        }

        public CurrencyItemData GetCurrencyItemData(string itemID)
        {
            return Array.Find(currencies, c => c.ItemID == itemID);
        }

        /// <summary>
        /// A fragment belongs to an avatar and is described by the avatar's entry.
        /// </summary>
        public AvatarData GetFragmentItemData(string itemID)
        {
            AvatarData data;
            avatarDataDictionary.TryGetValue(itemID, out data);
            return data;
        }

        public AdvertisementItemData GetAdvertisementItemData(AdCategory category)
        {
            return Array.Find(advertisements, a => a.Category == category);
        }
    }
}
