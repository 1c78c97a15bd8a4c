namespace Gravity.ColorRoad
{
    /// <summary>
    /// A rewarded ad of the game: what it is for, its ad ID and its kind.
    /// </summary>
    [System.Serializable]
    public class AdvertisementItemData
    {
        public AdCategory Category;
        public string AdSceneID;
        public string ItemAdsType;
    }
}
