using System.Collections.Generic;
using Gravity.ColorRoad;

/// <summary>
/// The state of the levels: the furthest level reached (CurrentLevelID), the level being played
/// (ChooseLevelID) and the passed levels by ID.
/// </summary>
public class StateMsg
{
    public int CurrentLevelID = 1;

    public int ChooseLevelID = 1;

    public Dictionary<int, LevelItem> LevelItems = new Dictionary<int, LevelItem>();
}
