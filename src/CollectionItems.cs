using System.Collections.Generic;
using Gravity.ColorRoad;

/// <summary>
/// The pickups collected, by level ID.
/// </summary>
public class CollectionItems
{
    public Dictionary<int, CollectionItem> collectionItems = new Dictionary<int, CollectionItem>();
}
