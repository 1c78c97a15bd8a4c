namespace Gravity.ColorRoad
{
    /// <summary>
    /// The analytics event of a lost level.
    /// </summary>
    public struct LevelFailed
    {
        public string levelID;
    }
}
