using System.Collections.Generic;

/// <summary>
/// The player's bag as the server last sent it: the state of the levels and the avatar fragments held
/// (avatar ID to count).
/// </summary>
public class BagManager
{
    public static readonly BagManager Instance = new BagManager();

    public StateMsg StateMsg = new StateMsg();

    public Dictionary<string, int> Fragments = new Dictionary<string, int>();
}
