/*
 * Shows the in-game main overlay. Once loaded it hides pushUI, hides the back button when the
 * "SceneIndex" preference is 1, wires the back and skin buttons, and reveals the view after 0.25
 * seconds. The back path disposes the view, dispatches "OnBackMenu", switches ads and records
 * time. Then, 0.15 seconds later, it loads the main menu scene and dispatches "BackMenu".
 */
using FairyGUI;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainUI : BaseSprite
{

    public MainUI()
    {
        createUIAsync("Main", "MainUI", uiComplete, true, "Sprite", true);
    }

    private void uiComplete(object _data)
    {
        mainView.GetChild("pushUI").asCom.visible = false;
        if (PlayerPrefs.GetInt("SceneIndex") == 1)
        {
            mainView.GetChild("backBtn").visible = false;
        }
        mainView.GetChild("backBtn").onTouchBegin.Add(backMenu);
        mainView.GetChild("n22").onClick.Add(SaveBallOpenSkin);
        doOnce(0.25f,showUI);
    }

    private void SaveBallOpenSkin()
    {
        Debug.Log("点击皮肤按钮");
        new SaveSkinUI();
        SaveDataManager.Instance.SaveIsSkin = true;
    }


    private void showUI(object param)
    {
        mainView.visible = true;
    }

    public void backMenu()
    {
        Debug.Log("vvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvvv");
        dispose();
        EventManager.GetInstance.DispatchEvent("OnBackMenu", null);
        
        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.OpenAd("game_out");
        ADManager.Dispose();
        TimeManager.Instance.GetSaveTime("shqq");

        doOnce(0.15f, loadMenu);
    }

    private void loadMenu(object param)
    {
        // "BackMenu" is dispatched after the load so listeners such as PropUI and ReturnHome tear
        // themselves down.
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        EventManager.GetInstance.DispatchEvent("BackMenu", null);
    }

    public void BeginGame()
    {
        dispose();
    }
}
