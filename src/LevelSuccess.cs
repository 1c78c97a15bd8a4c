/// <summary>
/// The analytics event of a passed level.
/// </summary>
public struct LevelSuccess
{
    public string levelID;
}
