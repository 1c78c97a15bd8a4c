/*
 * Acts as the persistent screen controller. At start it sets UI scaling, creates the main screen,
 * loads the saved level scene and stores ad-readiness answers for three ad slots in static flags.
 * It also opens the banner, creates a hidden ExitUI and registers the screen-change events. Each
 * screen handler calls disposeAll before building the next screen. BackMenu dispatches OnBackMenu,
 * which unregisters the screen events and destroys this object; hasDestroy keeps that teardown
 * from running twice.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;


public class UIManager : MonoBehaviour
{

    MainUI mainUI;
    FightUI fightUI;
    SuccessUI successUI;
    FailUI failUI;
    ReliveUI reliveUI;

    public static bool beginGame;
    bool hasDestroy;
    ExitUI exitUI;

    void Start()
    {
        // Matches the UI height of a 640×1136 design size.
        GRoot.inst.SetContentScaleFactor(640, 1136, UIContentScaler.ScreenMatchMode.MatchHeight);
        mainUI = new MainUI();

        // The level number is saved under Level with a default of 1, and the scene name is built
        // from it, so 3 gives Level3.
        int levelIndex = PlayerPrefs.GetInt("Level", 1);
        SceneManager.LoadScene("Level" + levelIndex);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", addFHVideo);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", level_fail_mfzs_ready_fail);


        EventManager.GetInstance.AddEventListener("skin_ready_success", skin_ready_success);
        EventManager.GetInstance.AddEventListener("skin_ready_fail", skin_ready_fail);

        EventManager.GetInstance.AddEventListener("dj_mfzs_ready_success", dj_mfzs_ready_success);
        EventManager.GetInstance.AddEventListener("dj_mfzs_ready_fail", dj_mfzs_ready_fail);






        // The listeners above are registered before these requests, so a reply is handled whenever
        // it arrives.
        ADManager.Instance.IsAdReady("level_fail_mfzs");
        ADManager.Instance.IsAdReady("skin");//是否拉去视频成功皮肤
        ADManager.Instance.IsAdReady("dj_mfzs");
        ADManager.Instance.OpenAd("banner");
        exitUI = new ExitUI();
        exitUI.SetActive(false);
        EventManager.GetInstance.AddEventListener("GameBegin", showFightUI);
        EventManager.GetInstance.AddEventListener("ShowReLive", ShowReLive);
        EventManager.GetInstance.AddEventListener("ShowFail", ShowFail);
        EventManager.GetInstance.AddEventListener("ShowMain", ShowMain);
        EventManager.GetInstance.AddEventListener("ShowSuccess", showSuccess);



        EventManager.GetInstance.AddEventListener("onReLive", onReLive);
        EventManager.GetInstance.AddEventListener("NextLevel", NextLevel);
        EventManager.GetInstance.AddEventListener("onReplay", onReplay);
        EventManager.GetInstance.AddEventListener("OnBackMenu", onBackMenu);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }
    /// <summary>
    /// Unregisters every screen event added in Start; the ad-readiness listeners stay. Removal runs
    /// on each call, but disposal and Destroy run only once because of hasDestroy.
    /// </summary>
    void onBackMenu(object _data)
    {
        EventManager.GetInstance.RemoveEventListener("GameBegin", showFightUI);
        EventManager.GetInstance.RemoveEventListener("ShowReLive", ShowReLive);
        EventManager.GetInstance.RemoveEventListener("ShowFail", ShowFail);
        EventManager.GetInstance.RemoveEventListener("ShowMain", ShowMain);
        EventManager.GetInstance.RemoveEventListener("ShowSuccess", showSuccess);

        EventManager.GetInstance.RemoveEventListener("onReLive", onReLive);
        EventManager.GetInstance.RemoveEventListener("NextLevel", NextLevel);
        EventManager.GetInstance.RemoveEventListener("onReplay", onReplay);
        EventManager.GetInstance.RemoveEventListener("OnBackMenu", onBackMenu);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);

        if (hasDestroy)
        {
            return;
        }
        hasDestroy = true;
        disposeAll();
        if (null!=gameObject)
        {
            Destroy(gameObject);
        }

    }

    void BackMenu(object _data)
    {
        // OnBackMenu is dispatched first, so this object is torn down before ads are cleaned up,
        // the time is saved, the banner closes and the main scene loads.
        EventManager.GetInstance.DispatchEvent("OnBackMenu", null);
        ADManager.Dispose();
        TimeManager.Instance.GetSaveTime("shqq");
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
    }
    /// <summary>
    /// These static flags hold the last readiness answer per ad slot, and the next answer
    /// overwrites them.
    /// </summary>
    public static bool adArr = false;//守护球球复活
    public static bool Save_skin = false;//皮肤
    public static bool Save_dj_mfzs = false;//道具

    void addFHVideo(object _data)
    {
        adArr = true;
        Debug.Log("守护球球复活视频成功+++++++++++");
    }
    void level_fail_mfzs_ready_fail(object data)
    {
        adArr = false;
        Debug.Log("守护球球复活视频失败+++++++++++");
    }


    void skin_ready_success(object _data)
    {
        Save_skin = true;
        Debug.Log("守护球球皮肤视频成功+++++++++++");
    }
    void skin_ready_fail(object data)
    {
        Save_skin = false;
        Debug.Log("守护球球皮肤视频失败+++++++++++");
    }
    void dj_mfzs_ready_success(object _data)
    {
        Save_dj_mfzs = true;
        Debug.Log("守护球球道具视频成功+++++++++++");
    }
    void dj_mfzs_ready_fail(object data)
    {
        Save_dj_mfzs = false;
        Debug.Log("守护球球道具视频失败+++++++++++");
    }


    void ShowMain(object _data)
    {
        disposeAll();
        // The payload must be a bool: false reloads the active scene, and true loads the saved
        // level.
        if (!(bool)_data)
        {
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
        else
        {
            int levelIndex1 = PlayerPrefs.GetInt("Level", 1);
            SceneManager.LoadScene("Level" + levelIndex1);
        }

        mainUI = new MainUI();
    }

    void showSuccess(object _data)
    {
        disposeAll();
        successUI = new SuccessUI();

    }

    void ShowFail(object _data)
    {
        disposeAll();
        failUI = new FailUI();
    }

    void ShowReLive(object _data)
    {
        disposeAll();
        // The payload must be an int.
        reliveUI = new ReliveUI((int)_data);
    }

    void showFightUI(object _data)
    {
        disposeAll();
        // Checked after disposeAll, so no fight screen is built once this manager has been
        // destroyed.
        if (hasDestroy)
        {
            return;
        }
        fightUI = new FightUI();
    }

    void onReLive(object _data)
    {
        disposeAll();
        fightUI = new FightUI();
    }

    void NextLevel(object _data)
    {
        disposeAll();
        int levelIndex = PlayerPrefs.GetInt("Level", 1);
        // beginGame is set before the level scene loads and the fight screen is created.
        beginGame = true; //开始游戏
        SceneManager.LoadScene("Level" + levelIndex);
        fightUI = new FightUI();
    }

    void onReplay(object _data)
    {
        disposeAll();
        beginGame = true; //开始游戏
        // Replays by reloading the active scene.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        fightUI = new FightUI();
    }

    void disposeAll()
    {
        // Disposes whichever of the five screens exist; ExitUI is not included.
        if (successUI != null)
        {
            successUI.dispose();
        }
        if (failUI != null)
        {
            failUI.dispose();
        }
        if (fightUI != null)
        {
            fightUI.dispose();
        }
        if (reliveUI != null)
        {
            reliveUI.dispose();
        }
        if (mainUI != null)
        {
            mainUI.dispose();
        }


    }


    private void Update()
    {
    }
}
