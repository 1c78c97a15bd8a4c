/*
 * Serializable device platform, sent as JSON by SetPlatformInfo.
 */
namespace Gravity.ColorRoad
{
    [System.Serializable]
    public class PlatformInfo
    {
        public DevicePlatform devicePlatform;
    }
}
