/*
 * The purposes a rewarded ad serves, used to find AdvertisementItemData entries.
 */
namespace Gravity.ColorRoad
{
    public enum AdCategory
    {
        SkippedLevel,
        DoubleReward
    }
}
