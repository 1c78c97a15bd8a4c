/// <summary>
/// What the ball is doing: dropping onto the first stage, rolling, carried to the next stage, stopped
/// for the settlement, falling after being carried, or falling off the road.
/// </summary>
public enum BallState
{
    Initial,
    Normal,
    PathFixed,
    Settlement,
    Falling,
    FailedFalling
}
