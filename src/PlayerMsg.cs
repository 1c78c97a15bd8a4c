/// <summary>
/// The player's data: sign-in days, currencies, the avatar in use and the pickups collected per level.
/// </summary>
public class PlayerMsg
{
    public int SignDays;

    public int Gold;

    public int Diamond;

    public string CurrentAvatar = "Avatar1";

    public CollectionItems CollectionItems = new CollectionItems();
}
