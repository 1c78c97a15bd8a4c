/*
 * Kinds of item: a currency or an avatar fragment.
 */
namespace Gravity.ColorRoad
{
    public enum ItemType
    {
        Currency,
        Fragment
    }
}
