namespace Gravity.ColorRoad
{
    /// <summary>
    /// Version.json: the version of the game that wrote the saves.
    /// </summary>
    public class Version
    {
        public string saveVersion;
    }
}
