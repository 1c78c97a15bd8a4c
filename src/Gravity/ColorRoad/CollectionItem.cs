using System.Collections.Generic;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The pickups collected on a level, by the names of their objects.
    /// </summary>
    [System.Serializable]
    public class CollectionItem
    {
        public List<string> GoldNames = new List<string>();
        public List<string> FragmentNames = new List<string>();
    }
}
