namespace Gravity.ColorRoad
{
    /// <summary>
    /// A level: the prefab in the bundle (its asset name is LevelPath's second part), the perfect time (mm:ss:cc), the first-clear gold and the level type that picks its colours.
    /// </summary>
    [System.Serializable]
    public class LevelData
    {
        public int ID;
        public string LevelPath;
        public string PerfectTime;
        public int GoldReward;
        public int LevelType;
    }
}
