using Gravity.ColorRoad;

/// <summary>
/// Sends the game's analytics events through the app's statistics channel (ADManager.TJCustomEvent); a
/// level event carries the level ID as its label.
/// </summary>
public class AnalyticsManager
{
    public static readonly AnalyticsManager Instance = new AnalyticsManager();

    public void SendEvent(string eventName)
    {
        ADManager.Instance.TJCustomEvent(eventName);
    }

    public void SendEvent(LevelSuccess levelSuccess)
    {
        ADManager.Instance.TJCustomEvent("LevelSuccess", levelSuccess.levelID);
    }

    public void SendEvent(LevelFailed levelFailed)
    {
        ADManager.Instance.TJCustomEvent("LevelFailed", levelFailed.levelID);
    }
}
