using Gravity.ColorRoad;
using Gravity.DataBinding;

/// <summary>
/// The main menu: the sound switch, and the start button, which starts the level that is loaded behind
/// the menu.
/// </summary>
public class MainMenuViewModel : BindableMonoBehaviour
{
    public const string BindName = "MainMenuViewModel";

    private bool soundSwitch = true;

    public bool SoundSwitch
    {
        get { return soundSwitch; }
        set { SetProperty(ref soundSwitch, value); }
    }

    public ICommand StartGame { get; set; }

    private void Start()
    {
        StartGame = new RelayCommand(() =>
        {
            InGameController.Instance.CurrentScreenState = ScreenState.InGame;
            ScreenManagerEx.Instance.PushState("InGameMenu");
        });
        BindingManager.Instance.AddSource(this, BindName);
    }

    private void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
    }
}
