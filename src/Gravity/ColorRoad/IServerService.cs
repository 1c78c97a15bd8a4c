namespace Gravity.ColorRoad
{
    /// <summary>
    /// The game's requests to its server. Each Get asks for one part of the player's data, which the
    /// answer hands to the client's managers.
    /// </summary>
    public interface IServerService
    {
        void GetInventoryData();

        void GetPlayerData();

        void GetStateData();
    }
}
