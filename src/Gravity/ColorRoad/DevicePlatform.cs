/*
 * The device platform reported in PlatformInfo, which is sent to the server as JSON.
 */
namespace Gravity.ColorRoad
{
    public enum DevicePlatform
    {
        Android,
        iOS
    }
}
