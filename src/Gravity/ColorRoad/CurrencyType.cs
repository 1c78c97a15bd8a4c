/*
 * The currencies a CurrencyItemData can give; Diamond is the only one.
 */
namespace Gravity.ColorRoad
{
    public enum CurrencyType
    {
        Diamond
    }
}
