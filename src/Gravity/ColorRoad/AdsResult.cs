/*
 * Passed to Show's callback: Finished when the video is available, otherwise Failed.
 */
namespace Gravity.ColorRoad
{
    public enum AdsResult
    {
        Finished,
        Failed
    }
}
