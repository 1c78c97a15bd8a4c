/// <summary>
/// The player as the server last sent it.
/// </summary>
public class PlayerCharacter
{
    public static readonly PlayerCharacter Instance = new PlayerCharacter();

    public PlayerMsg PlayerMsg = new PlayerMsg();

    public string CurrentAvatar
    {
        get { return PlayerMsg.CurrentAvatar; }
    }

    public int Diamond
    {
        get { return PlayerMsg.Diamond; }
    }
}
