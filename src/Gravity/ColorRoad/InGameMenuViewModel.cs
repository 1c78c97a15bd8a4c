using Gravity.DataBinding;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The in-game menu's view model (the menu binds InGameController's properties and commands): the two
    /// answers of the panel that Back opens while the game is paused, stay in the level or leave for the
    /// main menu.
    /// </summary>
    public class InGameMenuViewModel : BindableMonoBehaviour
    {
        public const string BindName = "InGameMenuViewModel";

        public ICommand OnClickStay { get; set; }
        public ICommand OnClickLeave { get; set; }

        private void Start()
        {
            OnClickStay = new RelayCommand(() =>
            {
                ScreenManagerEx.Instance.ClosePanel("ExitingToMainMenu");
                InGameController.Instance.ResumeGame();
            });
            OnClickLeave = new RelayCommand(() =>
            {
                ScreenManagerEx.Instance.ClosePanel("ExitingToMainMenu");
                // Leaves as the settlement's Return does: the main menu, with the level reloaded behind it.
                InGameController.Instance.settleMentViewModel.OnClickReturn.Execute(null);
            });
            BindingManager.Instance.AddSource(this, BindName);
        }

        private void OnDestroy()
        {
            BindingManager.Instance.RemoveSource(this);
        }
    }
}
