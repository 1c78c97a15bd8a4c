/// <summary>
/// Camera framing of a maze: State1 is the large board of the scenes listed in levelState1.
/// </summary>
public enum CamState
{
    State0,
    State1
}
