/// <summary>
/// The game screen's name for the playing state; the ball moves only in it.
/// </summary>
public static class GameState
{
    public const int Playing = ResultState_IXBEDOR.LOADMAP;
}
