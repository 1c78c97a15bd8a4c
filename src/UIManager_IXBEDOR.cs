/*
 * Drives the FairyGUI screens of this mini-game: Start sets a 640×1136 height-matched layout,
 * subscribes handlers to named EventManager events and shows a short loading panel before the main
 * menu. Each screen switch first calls disposeAll, which disposes every panel field holding an
 * instance and then calls EventManager's RemoveAllEvent, then constructs one new panel. Level flow
 * reloads scenes by path, with beginGame as a static flag across the load, and reports finished
 * and failed levels to AndroidManager under an "ixbedor" + level key.
 */
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UIManager_IXBEDOR : MonoBehaviour {

    /// <summary>
    /// Static, so a value set just before a scene load is still readable after it.
    /// </summary>
    public static bool beginGame = false;
    public GameObject Effect;
    public Material splashmat;
    MainUI_IXBEDOR mainUI;
    FailUI_IXBEDOR failUI;
    GameUI_IXBEDOR gameUI;
    WinUI_IXBEDOR winUI;
    PauseUI_IXBEDOR pauseUI;
    LoadingUI_IXBEDOR loadingUI;
    RebirthUI_IXBEDOR rebirthUI;
    GiftUI_IXBEDOR giftUI;
    SkinUI_IXBEDOR skinUI;
    GuideUI_IXBEDOR guideUI;
    bool hasDestroy= false;
    /// <summary>
    /// Static list shared across instances; addFHVideo appends to it.
    /// </summary>
    public static List<string> adArr = new List<string>(); //广告位
    void Start()
    {
        // Matches the 640×1136 design size that WinUI_IXBEDOR.WINSIZE uses for its pixel
        // conversions.
        GRoot.inst.SetContentScaleFactor(640, 1136, UIContentScaler.ScreenMatchMode.MatchHeight);

        Debug.Log("UIManager_IXBEDORAddEventListener");
        EventManager.GetInstance.AddEventListener("GameBegin_IXBEDOR", showFightUI);
        EventManager.GetInstance.AddEventListener("ShowReLive_IXBEDOR", ShowReLive);
        EventManager.GetInstance.AddEventListener("ShowFail_IXBEDOR", ShowFail);
        EventManager.GetInstance.AddEventListener("ShowMain_IXBEDOR", ShowMain);
        EventManager.GetInstance.AddEventListener("ShowSuccess_IXBEDOR", showSuccess);
        EventManager.GetInstance.AddEventListener("onReLive_IXBEDOR", onReLive);
        EventManager.GetInstance.AddEventListener("NextLevel_IXBEDOR", NextLevel);
        EventManager.GetInstance.AddEventListener("onReplay_IXBEDOR", onReplay);
        EventManager.GetInstance.AddEventListener("OnBackMenu_IXBEDOR", onBackMenu);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.AddEventListener("GameUI_IXBEDOR", showGameUI);
        EventManager.GetInstance.AddEventListener("WinUI_IXBEDOR", showWinUI);
        Debug.Log("55555555555");
        // The loading panel shows for 0.8 seconds, is disposed, and then the main menu is built.
        StartCoroutine(ShowLoading());
    }

    IEnumerator ShowLoading() {
        loadingUI = new LoadingUI_IXBEDOR();
        yield return new WaitForSeconds(0.8f);
        loadingUI.dispose();
        ShowMain(null);
    }
    /// <summary>
    /// Removes only its own subscription before loading the hub scene by path.
    /// </summary>
    void BackMenu(object _data)
    {
        ADManager.Dispose();
        ADManager.Instance.CloseAd("banner");
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        TimeManager.Instance.GetSaveTime("ixbedor");
    }
    /// <summary>
    /// Undoes every subscription made in Start, disposes all panels and destroys this GameObject;
    /// hasDestroy records that this happened.
    /// </summary>
    void onBackMenu(object _data)
    {
        Debug.Log("RemoveEventListenerIXBEDOR");
        EventManager.GetInstance.RemoveEventListener("GameBegin_IXBEDOR", showFightUI);
        EventManager.GetInstance.RemoveEventListener("ShowReLive_IXBEDOR", ShowReLive);
        EventManager.GetInstance.RemoveEventListener("ShowFail_IXBEDOR", ShowFail);
        EventManager.GetInstance.RemoveEventListener("ShowMain_IXBEDOR", ShowMain);
        EventManager.GetInstance.RemoveEventListener("ShowSuccess_IXBEDOR", showSuccess);
        EventManager.GetInstance.RemoveEventListener("onReLive_IXBEDOR", onReLive);
        EventManager.GetInstance.RemoveEventListener("NextLevel_IXBEDOR", NextLevel);
        EventManager.GetInstance.RemoveEventListener("onReplay_IXBEDOR", onReplay);
        EventManager.GetInstance.RemoveEventListener("OnBackMenu_IXBEDOR", onBackMenu);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("GameUI_IXBEDOR", showGameUI);
        EventManager.GetInstance.RemoveEventListener("WinUI_IXBEDOR", showWinUI);
        hasDestroy = true;
        disposeAll();
        GameObject.Destroy(this.gameObject);
    }
    void addFHVideo(object _data)
    {
        adArr.Add("level_fail_mfzs");
    }

    void ShowMain(object _data)
    {
        disposeAll();
        mainUI = new MainUI_IXBEDOR();
    }

    void showSuccess(object _data)
    {
        disposeAll();
    }

    void ShowFail(object _data)
    {
        disposeAll();
        failUI = new FailUI_IXBEDOR();
    }

    void ShowReLive(object _data)
    {
        disposeAll();
    }

    void showFightUI(object _data)
    {
        disposeAll();
    }

    void onReLive(object _data)
    {
        disposeAll();
    }
    public GameUI_IXBEDOR GetGameUI() {
        return gameUI;
    }
    /// <summary>
    /// Needs a GameManager_IXBEDOR in the scene, whose pending invokes are cancelled before the
    /// menu is rebuilt.
    /// </summary>
    public void showMainUI(object _data = null)
    {
        Debug.Log("33333333333333333333333333333333333");
        FindObjectOfType<GameManager_IXBEDOR>().CancelAllInvoke();
        disposeAll();
        mainUI = new MainUI_IXBEDOR();
    }
    public void showGameUI(object _data = null)
    {
        disposeAll();
        gameUI = new GameUI_IXBEDOR();
        // Null data means Init(true); any other value must be a boxed bool, or the cast throws
        // InvalidCastException.
        if(_data == null)
        {
            gameUI.Init(true);
            return;
        }
        gameUI.Init((bool)_data);
    }
    /// <summary>
    /// Same as showGameUI but skips Init.
    /// </summary>
    public void showGameUIButNotNew(object _data) {
        disposeAll();
        gameUI = new GameUI_IXBEDOR();
    }

    public void showWinUI(object _data)
    {
        disposeAll();
        winUI = new WinUI_IXBEDOR();
        // _data must be a boxed int. It selects page c1 and decides the outcome: 0 reports a
        // finished level with GameState 0, and any other value reports a failed one with GameState
        // 1. At stored level 5 the key sent is "ixbedor5".
        winUI.mainView.GetController("c1").selectedIndex = (int)_data;
        if ((int)_data == 0)
        {
            AndroidManager.FinishLevel("ixbedor" + PlayerPrefs.GetInt("LevelIXBEDOR"), "");
            GameManager_IXBEDOR.GameState = 0;
        }
        else
        {
            AndroidManager.FailLevel("ixbedor" + PlayerPrefs.GetInt("LevelIXBEDOR"), "");

            GameManager_IXBEDOR.GameState = 1;
        }
    }

    public void showPauseUI(object _data = null)
    {
        disposeAll();
        pauseUI = new PauseUI_IXBEDOR();
    }

    public void showRebirthUI(object _data = null)
    {
        disposeAll();
        this.rebirthUI = new RebirthUI_IXBEDOR();
    }

    public void ShowZhuanPanUI()
    {
        disposeAll();
        giftUI = new GiftUI_IXBEDOR();
    }

    public void ShowSkinUI()
    {
        disposeAll();
        skinUI = new SkinUI_IXBEDOR();
    }

    public void ShowGuideUI()
    {
        disposeAll();
        guideUI = new GuideUI_IXBEDOR();
    }

    public SkinUI_IXBEDOR GetSkinUI()
    {
        return skinUI;
    }

    void NextLevel(object _data)
    {
        disposeAll();
        // Defaults to level 1 when nothing is stored, so the first call loads
        // "Game/SaveBall/Scenes/Level1".
        var i = PlayerPrefs.GetInt("LevelIXBEDOR", 1);

        beginGame = true;

        SceneManager.LoadScene("Game/SaveBall/Scenes/Level" + i);
    }

    void onReplay(object _data)
    {
        disposeAll();
        // beginGame is set before the active scene is reloaded by its own name.
        beginGame = true;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    /// <summary>
    /// Every screen change goes through here: each of the nine panel fields is disposed if
    /// non-null, and then EventManager.RemoveAllEvent runs.
    /// </summary>
    public void disposeAll()
    {
        if (mainUI != null)
        {
            mainUI.dispose();
        }
        if (gameUI != null)
        {
            gameUI.dispose();
        }
        if (pauseUI != null)
        {
            pauseUI.dispose();
        }
        if (rebirthUI != null)
        {
            this.rebirthUI.dispose();
        }
        if (winUI != null)
        {
            winUI.dispose();
        }
        if (giftUI != null)
        {
            giftUI.dispose();
        }
        if (skinUI != null)
        {
            skinUI.dispose();
        }
        if (guideUI != null)
        {
            guideUI.dispose();
        }
        if (failUI != null)
        {
            failUI.dispose();
        }
            // Runs unconditionally, even when no panel was open.
            EventManager.GetInstance.RemoveAllEvent();
    }

    void Update()
    {

    }

    /// <summary>
    /// On Escape, uses the native exit dialog when AndroidManager supports it and otherwise opens
    /// ExitGameUI_IXBEDOR; the exit_game ad is requested in both cases.
    /// </summary>
    void judgeExit()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            {
                if(AndroidManager.IsSupportExit())
                {
                    Debug.Log("Android Exit...");
                    AndroidManager.OpenExitGame();
                }else
                {
                    Debug.Log("打开退出界面");
                    new ExitGameUI_IXBEDOR();
                }

                ADManager.Instance.OpenAd("exit_game");
            }

        }
    }
}
