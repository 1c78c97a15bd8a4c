/// <summary>
/// Values of GameManager_IXBEDOR.GameState besides 0 (win), 1 (fail) and 2 (menu): LOADMAP is the
/// level being played, when the ball takes swipes.
/// </summary>
public static class ResultState_IXBEDOR
{
    public const int LOADMAP = 3;
}
