namespace Gravity.ColorRoad
{
    /// <summary>
    /// A reward: so many of an item.
    /// </summary>
    public class Reward
    {
        public ItemType ItemType;
        public string ItemID;
        public int Amount;
    }
}
