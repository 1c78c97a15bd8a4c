namespace Gravity.ColorRoad
{
    /// <summary>
    /// A currency item: its currency, the amount it gives (plus the amount of the Extra item, if named) and how it shows.
    /// </summary>
    [System.Serializable]
    public class CurrencyItemData
    {
        public string ItemID;
        public CurrencyType CurrencyType;
        public int Amount;
        public string Extra;
        public string IconName;
        public string Name;
        public string Description;
    }
}
