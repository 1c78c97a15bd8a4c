namespace Gravity.ColorRoad
{
    /// <summary>
    /// An item as a view shows it (a reward, a bag item).
    /// </summary>
    public interface IItemModel
    {
    }
}
