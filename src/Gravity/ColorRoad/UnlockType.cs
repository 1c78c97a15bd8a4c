/*
 * An enum of unlock types with two values: None and Fragment.
 */
namespace Gravity.ColorRoad
{
    public enum UnlockType
    {
        None,
        Fragment
    }
}
