/*
 * The home menu. Once its panel loads, it resets enemy flags, runs the daily skin reset on a new
 * day, loads the saved level's scene and wires the play, skin, wheel and back buttons. The wheel
 * button appears only after an ad-ready success event. Each button closes this menu and hands
 * control to the game, skin or wheel UI, while back returns to the hub scene.
 */
using System;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainUI_IXBEDOR : BaseSprite
{

    private GComponent btn_play;
    private GComponent backBtn;
    UIManager_IXBEDOR uiManager;
    private GComponent btn_skinInMain;
    private GComponent btn_zhuanPanInMain;
    private GTextInput texLevelSelect;
    /// <summary>
    /// Set when the test level input is edited. The load methods use the typed level only while
    /// this is true, then reset it.
    /// </summary>
    public bool isChanged = false;
    public int testLevel = 1;
    string[] AdNames = { "rotary_mfzs" };
    //广告部分
    private void IsAdready(object para)
    {
        ADManager.Instance.IsAdReady(AdNames[0]);
    }

    public void initEvent()
    {
        //检查是否有广告
        EventManager.GetInstance.AddEventListener(AdNames[0]+"_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
    }
    public void removeEvent()
    {
        //检查是否有广告
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }
    //准备播放广告并且广告已经加载成功

    private void home_mfzs_check_success(object _data)
    {
        Debug.Log("home_mfzs_check_success");
        // This handler can fire before uiComplete has fetched the button, hence the null check.
        if (btn_zhuanPanInMain == null) return;
        btn_zhuanPanInMain.visible = true;
        ADManager.Instance.TJCustomEvent("onVideoShow", "ixbedor_AD_home");
    }

    //准备播放广告并且广告未加载成功
    private void home_mfzs_check_fail(object _data)
    {
        Debug.Log("home_mfzs_check_fail");
        if (btn_zhuanPanInMain == null) return;
        btn_zhuanPanInMain.visible = false;
    }

    /// <summary>
    /// initEvent and the first ad check run before the panel has loaded.
    /// </summary>
    public MainUI_IXBEDOR() : base()
    {
        createUIAsync("MainView_IXBEDOR", "MainUI", uiComplete, false, "Sprite", true);
        initEvent();
        SoundManager_IXBEDOR._soundManager.play("Bgm");
        IsAdready(null);
    }

    /// <summary>
    /// Destroys the ADManager object, unhooks listeners, disposes, swaps the banner for the exit
    /// ad, and loads the hub scene after 0.15.
    /// </summary>
    private void onBackMenu()
    {
        GameObject.Destroy(GameObject.Find("ADManager"));
        Debug.Log("qqcmg返回主页");
        removeEvent();
        dispose();
        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.OpenAd("game_out");
        ADManager.Dispose();
        doOnce(0.15f, loadMenu, null);
    }
    private void loadMenu(object param)
    {
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
    }

    /// <summary>
    /// A missing key never equals a day number, so the reward skin reset runs then.
    /// </summary>
    private bool IsSameDay()
    {
        var dateLastday = PlayerPrefs.GetString("dateLastdayIXBEDOR");
        var dateToday = DateTime.Now.Day.ToString();
        if (dateLastday == dateToday)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns state 2 on skin indices 0 to 15 back to 0. The click selection resets to 0 only
    /// while GameManager_IXBEDOR.isInitSkin is still false.
    /// </summary>
    private void InitRewardSkin()
    {
        Debug.Log("InitRewardSkinInitRewardSkin");
        for (int i = 0; i < 16; i++)
        {
            if (PlayerPrefs.GetInt("itemIndexIXBEDOR" + i) == 2)
            {
                PlayerPrefs.SetInt("itemIndexIXBEDOR" + i, 0);
            }
        }
        if (!GameManager_IXBEDOR.isInitSkin)
        {
            GameManager_IXBEDOR.isInitSkin = true;
            PlayerPrefs.SetInt("SkinItemClickIXBEDOR", 0);
            GameManager_IXBEDOR.itemClick = PlayerPrefs.GetInt("SkinItemClickIXBEDOR", 0);
        }   
    }

    private void uiComplete(object _data)
    {
        Enemy_IXBEDOR.isPlayerDead = false;
        Enemy_IXBEDOR.isUpdatePos = true;
        mainView.GetChild("LevelSelect").visible = false;
        if (ControlManager_IXBEDOR.isTestLevel)
        {
            mainView.GetChild("LevelSelect").visible = true;
            texLevelSelect = mainView.GetChild("LevelSelect").asTextInput;
            texLevelSelect.onChanged.Add(onChanged);
        }
        if (!IsSameDay())
        {
            InitRewardSkin();
        }
        GameManager_IXBEDOR.GameState = 2;
        ADManager.Instance.CloseAd("banner");
        GameManager_IXBEDOR.isPlaying = false;
        // Loads the saved level's scene now, while this menu is showing.
        judgeLevel();
        btn_play = mainView.GetChild("btn_play").asCom;
        btn_play.onClick.Add(btn_playOnClick);
        backBtn = mainView.GetChild("backBtn").asCom;

        btn_skinInMain = mainView.GetChild("btn_skinInMain").asCom;
        btn_skinInMain.onClick.Add(btn_skinInMainOnClick);

        btn_zhuanPanInMain = mainView.GetChild("btn_zhuanPanInMain").asCom;
        btn_zhuanPanInMain.onClick.Add(btn_zhuanPanInMainOnClick);
        // The wheel button stays hidden until an ad-ready success arrives after the check below.
        home_mfzs_check_fail(null);
        IsAdready(null);
        // When SceneIndex is 1, the back button is hidden.
        if (PlayerPrefs.GetInt("SceneIndex") == 1)
        {
            backBtn.visible = false;
        }
        backBtn.onClick.Add(onBackMenu);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    private void onChanged()
    {
        Debug.Log("onChangedonChanged" + texLevelSelect.text);
        isChanged = true;
    }


    /////////////////////////////////////////////////

    private void BackMenu(object _data)
    {
        SoundManager_IXBEDOR.PlayBtn();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        onBackMenu();
        TimeManager.Instance.GetSaveTime("ixbedor");
    }
    /// <summary>
    /// A saved level above Const.totalLevel loads a random scene from 30 to totalLevel minus one,
    /// keeping curLevel at the saved value. In test mode an edited input loads the typed level;
    /// int.Parse throws on non-numeric text.
    /// </summary>
    private void judgeLevel()
    {
        int level = PlayerPrefs.GetInt("LevelIXBEDOR");
        Debug.Log("kkkkkkkkkkkkkklevel" + level);
        if (level > Const.totalLevel)
        {
            int tempLevel = UnityEngine.Random.Range(30, Const.totalLevel);
            string tempLevelS = tempLevel.ToString();
            GameManager_IXBEDOR.curLevel = level;
            SceneManager.LoadScene(tempLevelS);

            //跳转到下一关
            AndroidManager.StartLevel("ixbedor"+ tempLevelS);
        }

        if (level <= Const.totalLevel)
        {
            string levelS = level.ToString();
            GameManager_IXBEDOR.curLevel = level;
            SceneManager.LoadScene(levelS);
            //跳转到下一关
            AndroidManager.StartLevel("ixbedor"+ levelS);
        }

        //for test
        if (PrefabManager_IXBEDOR._Instance.isTestLevel)
        {
            level = PrefabManager_IXBEDOR._Instance.testLevel;
        }
        if (ControlManager_IXBEDOR.isTestLevel && isChanged)
        {
            int tempLevel = int.Parse(texLevelSelect.text);
            Debug.Log("ffffffffff" + tempLevel);
            string tempLevelS = tempLevel.ToString();
            GameManager_IXBEDOR.curLevel = tempLevel;
            SceneManager.LoadScene(tempLevelS);

            //跳转到下一关
            AndroidManager.StartLevel("ixbedor"+ tempLevelS);
            isChanged = false;
        }
    }
    private void showUI(object param)
    {
        mainView.visible = true;
        IsAdready(null);
    }

    /// <summary>
    /// removeEvent also drops the BackMenu listener.
    /// </summary>
    private void close()
    {
        GameManager_IXBEDOR.isPlaying = false;
        dispose();
        removeEvent();
    }
    private void DestroyAllEnemy()
    {
        // Stops every enemy's NavMeshAgent; the enemies stay in the list.
        for (int i = 0; i < GameManager_IXBEDOR.enemyList.Count; i++)
        {
             GameManager_IXBEDOR.enemyList[i].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
        }
    }
    //异步加载场景
    public void AsyncLoadScene()
    {


        // Makes the same choice as judgeLevel through SceneLoading, but applies the test override
        // before the normal branch, and also saves a typed test level.
        int level = PlayerPrefs.GetInt("LevelIXBEDOR");
        //当关卡数大于最大关时，随机进入第30关之后的关卡
        if (level > Const.totalLevel)
        {
            int tempLevel = UnityEngine.Random.Range(30, Const.totalLevel);
            string tempLevelS = tempLevel.ToString();
            GameManager_IXBEDOR.curLevel = level;
            SceneLoading.LoadScene(tempLevelS);
        }

        //for test
        if (PrefabManager_IXBEDOR._Instance.isTestLevel)
        {
            level = PrefabManager_IXBEDOR._Instance.testLevel;
        }

        //当关卡数不大于最大关时，正常进入 
        if (level <= Const.totalLevel)
        {
            string levelS = level.ToString();
            GameManager_IXBEDOR.curLevel = level;
            SceneLoading.LoadScene(levelS);
        }
        if (ControlManager_IXBEDOR.isTestLevel && isChanged)
        {
            int tempLevel = int.Parse(texLevelSelect.text);
            PlayerPrefs.SetInt("LevelIXBEDOR",tempLevel);
            Debug.Log("ffffffffff" + tempLevel);
            string tempLevelS = tempLevel.ToString();
            GameManager_IXBEDOR.curLevel = tempLevel;
            SceneManager.LoadScene(tempLevelS);
            isChanged = false;
        }
    }

    public void btn_playOnClick()
    {
        if (ControlManager_IXBEDOR.isTestLevel)
        {
            AsyncLoadScene();
        }
        // A saved level of 0 creates the guide overlay singleton.
        if(PlayerPrefs.GetInt("LevelIXBEDOR")==0)
        {
            GuideUI_IXBEDOR.Instance();
        }

        
        // The menu closes before the game UI is shown and its step data initialised.
        close();
        SoundManager_IXBEDOR._soundManager.play("Btn");
        uiManager = GameManager_IXBEDOR.Instance.GetUIManager();
        uiManager.showGameUI(null);
        uiManager.GetGameUI().InitStepDataAndShow(false);
    }

    public void btn_skinInMainOnClick()
    {
        SoundManager_IXBEDOR.PlayBtn();
        close();
        GameObject.FindObjectOfType<UIManager_IXBEDOR>().ShowSkinUI();
    }
    public void btn_zhuanPanInMainOnClick()
    {
        SoundManager_IXBEDOR.PlayBtn();
        close();
        // Deactivates the GameManager object and moves Ball to (0, -20, 0) before showing the
        // wheel.
        GameObject.Find("GameManager").SetActive(false);
        GameObject.Find("Ball").transform.position = new Vector3(0, -20f, 0);
        GameObject.FindObjectOfType<UIManager_IXBEDOR>().ShowZhuanPanUI();
    }

}
