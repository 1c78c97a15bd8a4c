namespace Gravity.ColorRoad
{
    /// <summary>
    /// A passed level as the bag keeps it: the time of its record run (mm:ss:cc).
    /// </summary>
    [System.Serializable]
    public class LevelItem
    {
        public string TimeConsume;
    }
}
