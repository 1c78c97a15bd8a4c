namespace Gravity.ColorRoad
{
    /// <summary>
    /// An avatar (ball skin): how it is unlocked, its fragment icon, name, description and material.
    /// </summary>
    [System.Serializable]
    public class AvatarData
    {
        public string ItemID;
        public UnlockType UnlockType;
        public string ItemBgName;
        public string ItemName;
        public string Description;
        public string MaterialPath;
    }
}
