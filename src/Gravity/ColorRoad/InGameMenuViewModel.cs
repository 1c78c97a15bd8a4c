using Gravity.DataBinding;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The in-game menu's view model (the menu binds InGameController's properties and commands).
    /// </summary>
    public class InGameMenuViewModel : BindableMonoBehaviour
    {
    }
}
