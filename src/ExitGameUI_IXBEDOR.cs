/*
 * Builds the exit dialog through BaseSprite's async UI creation. Once it has loaded, the exit
 * button quits the application and the continue button disposes of the dialog.
 */
using UnityEngine;

/*
 * 退出界面：退出游戏或继续
 */
public class ExitGameUI_IXBEDOR : BaseSprite
{
    public ExitGameUI_IXBEDOR() : base()
    {
        createUIAsync("MainView_IXBEDOR", "ExitGameUI", uiComplete, false, "Top", true);
    }

    private void uiComplete(object _data)
    {
        mainView.GetChild("btn_exit").onClick.Add(btn_exitOnClick);
        mainView.GetChild("btn_continue").onClick.Add(btn_continueOnClick);
    }

    void btn_exitOnClick()
    {
        Application.Quit();
    }

    void btn_continueOnClick()
    {
        dispose();
    }
}
