namespace Gravity.ColorRoad
{
    /// <summary>
    /// The game's requests to its server. Each Get asks for one part of the player's data, which the
    /// answer hands to the client's managers; each Set changes it.
    /// </summary>
    public interface IServerService
    {
        void GetInventoryData();

        void GetPlayerData();

        void GetStateData();

        void SetCurrentLevel(int levelID);

        void UnlockLevel(int levelID, string timeConsume);

        void SetUserGold(int gold);

        void SetUserFragments(string itemID, int count);

        void SetUserCollectionsItem(string itemType, string itemName);
    }
}
