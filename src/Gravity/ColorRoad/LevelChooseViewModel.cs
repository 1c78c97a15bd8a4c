using Gravity.DataBinding;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The level choice menu's view model: UpdateProperty tells its views that a property changed.
    /// </summary>
    public class LevelChooseViewModel : BindableMonoBehaviour
    {
        public void UpdateProperty(string property)
        {
            NotifyPropertyChanged(property);
        }
    }
}
