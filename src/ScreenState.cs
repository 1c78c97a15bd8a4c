/// <summary>
/// Which screen the game is on (InGameController.CurrentScreenState).
/// </summary>
public enum ScreenState
{
    None,
    InMenu,
    InLevelMenu,
    InGame,
    Settlement
}
