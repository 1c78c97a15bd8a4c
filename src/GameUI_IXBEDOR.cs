/*
 * Runs the in-level HUD for this mini-game: once the layout exists, Init wires the home and pause
 * buttons, shows the saved diamond total and level number, and sets up either a step counter or a
 * boss countdown. Level rules come from a JSON table in StreamingAssets that is parsed into
 * levelInfoList, and the values for the current level are copied into GameManager_IXBEDOR's static
 * fields. On a boss level (curLevel % 6 == 5) a one-second loop counts remainTime down; at zero it
 * stops play and opens GetDiamondInBossUI two seconds later. Static fields such as comDiamondn2
 * and transT1 are read by other code, so Init has to run before those reads. Ad listeners are
 * added in the constructor and removed again in close or BackMenu.
 */
using System.Collections.Generic;
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;
using LitJson;
using System;

/// <summary>
/// mainView, createUIAsync, doOnce, doLoop, clearTimer and dispose are inherited from BaseSprite.
/// </summary>
public class GameUI_IXBEDOR : BaseSprite
{
    public static GameUI_IXBEDOR _instance = null;
    /// <summary>
    /// Steps shown in comRemainStep. InitStepDataAndShow sets it from the level table, or to 5 on
    /// rebirth; 20 until then.
    /// </summary>
    public static int stepCount = 20;
    /// <summary>
    /// Seconds left on the boss countdown. CalculateTime decrements before it displays, so a start
    /// value of 21 shows 20 on the first tick.
    /// </summary>
    public static int remainTime = 21;
    /// <summary>
    /// HUD diamond counter, kept static so GetDiamondInBossUI can tween its reward icons toward
    /// this position.
    /// </summary>
    public static GComponent comDiamondn2;
    /// <summary>
    /// Entry 0 is the reward-video key; the ad event names are built by appending suffixes such as
    /// "_ready_success" to it.
    /// </summary>
    private string[] AdNames = new string[] { "dj_mfzs" };
    private GComponent btn_Home;
    private GComponent btn_Pause;
    private GTextField tex_remainStep;
    private GTextField tex_countDown;
    private GComponent comCountDown;
    private GComponent comRemainStep;
    private GTextField tex_diamondNum;
    public GImage img_timeOver;
    private GTextField Tex_levelNum;
    private GComponent comLevelCount;
    private List<LevelInfo_IXBEDOR> levelInfoList=new List<LevelInfo_IXBEDOR>();
    /// <summary>
    /// Cached copy of the PlayerPrefs "watchAwardNum" count of banked video rewards.
    /// </summary>
    public int watchAwardNum=0;
    private Transition trans;
    /// <summary>
    /// Static so Tran1Play can run it without an instance; stays null until Init reads "t1".
    /// </summary>
    private static Transition transT1 = null;
    /// <summary>
    /// lastMousePos, curMousePos and stayTime let stayTimer count consecutive ticks with no mouse
    /// movement.
    /// </summary>
    private Vector3 lastMousePos;
    private Vector3 curMousePos;
    private int stayTime;
    /// <summary>
    /// Controller "c1" of comLevelCount; HandleShareFun selects its page from the level's position
    /// in a group of six.
    /// </summary>
    private Controller controller;

    /// <summary>
    /// Result of the last readiness check for the reward video.
    /// </summary>
    bool isHome_mfzs_check_success;

    /// <summary>
    /// initEvent runs at once, before the async layout is ready. uiComplete is empty, so
    /// mainView-dependent setup happens only when Init is called.
    /// </summary>
    public GameUI_IXBEDOR()
    {
        createUIAsync("MainView_IXBEDOR","GameUI",new CallBack(uiComplete));
        initEvent();
        ADManager.Instance.OpenAd("banner");
    }

    public void uiComplete(object _data)
    {

    }

    public void Init(bool isCreateEnemy = true)
    {

        // Marks the game as playing before any UI is wired, so later calls in this method see the
        // playing state.
        GameManager_IXBEDOR.GameState = GameState.Playing;
        GameManager_IXBEDOR.isPlaying = true;
        btn_Home = mainView.GetChild("btn_Home").asCom;
        btn_Home.onClick.Add(btn_HomeOnClick);
        img_timeOver = mainView.GetChild("img_timeOver") as GImage;
        img_timeOver.visible = false;
        btn_Pause = mainView.GetChild("btn_Pause").asCom;
        btn_Pause.onClick.Add(btn_PauseOnClick);

        tex_diamondNum = mainView.GetChild("comDiamond").asCom.GetChild("tex_diamondNum").asTextField;
        showDiamondTex();

        comLevelCount = mainView.GetChild("comLevelCount").asCom;
        // The controller must be assigned before HandleShareFun below, which writes
        // controller.selectedIndex.
        controller = comLevelCount.GetController("c1");
        if (GameManager_IXBEDOR.isContinueGame)
        {
             // A continued game resumes the countdown from the value CalculateTime saved. The flag
             // is cleared below, so only the first Init after a continue uses it.
             HandleShareFun(GameManager_IXBEDOR.remainTime);
            if (tex_countDown!=null)
            {
                Debug.Log("remainTimeremainTime"+remainTime);
                remainTime = GameManager_IXBEDOR.remainTime;
                tex_countDown = comCountDown.GetChild("tex_countDown").asTextField;
                tex_countDown.text = GameManager_IXBEDOR.remainTime.ToString();
                tex_countDown.visible = false;
            }           
        }
        else
        {
            HandleShareFun(20);
        }
        GameManager_IXBEDOR.isContinueGame = false;
        Tex_levelNum = mainView.GetChild("LevelInfo").asCom.GetChild("Tex_levelNum").asTextField;
        // The saved level index is zero-based; a stored 0 is displayed as "1".
        Tex_levelNum.text = (PlayerPrefs.GetInt("LevelIXBEDOR") + 1).ToString();

        trans = mainView.GetTransition("t0");
        transT1 = mainView.GetTransition("t1");

        // Seeds the idle check in stayTimer with the current pointer position.
        lastMousePos = Input.mousePosition;

        // The answer arrives later through the _ready_success or _ready_fail listeners registered
        // in initEvent.
        ADManager.Instance.IsAdReady(AdNames[0]);

        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);

        comDiamondn2 = mainView.GetChild("comDiamond").asCom;
        HideComRemainStep();
        // Passing false keeps the current enemies and skips reloading the level data.
        if (isCreateEnemy)
        {
            IsCreateEnemy(null);
        }
        
    }

    public string getTextForStreamingAssets(string path)
    {

        string texturUrl = "";
        if (Application.platform == RuntimePlatform.Android)
        {
            texturUrl = Application.streamingAssetsPath + path;
        }
        else
        {
            texturUrl = "file:///" + Application.streamingAssetsPath + path;
        }
        WWW t_WWW = new WWW(texturUrl);
        if (t_WWW.error != null)
        {
            Debug.LogError("error : " + texturUrl);
            return "";
        }
        while (!t_WWW.isDone) { };

        Debug.Log("t_WWW.text=  " + t_WWW.text);
        return t_WWW.text;

    }

    /// <summary>
    /// A times value of -1 makes the FairyGUI transition loop until stopped, with no delay.
    /// </summary>
    public static void Tran1Play()
    {
        if (transT1 != null)
        {
            transT1.Play(-1, 0, null);
        }
    }

    /// <summary>
    /// Appends one LevelInfo_IXBEDOR per element of the JSON array. Each element needs level,
    /// stepCount, isEnemyLevel, enemyCount and enemyMoveSpeed, and each must parse as an int.
    /// </summary>
    private void GetLevelInfo()
    {
        JsonData jsonData = JsonMapper.ToObject(getTextForStreamingAssets("/LevelCount.txt"+""));
        foreach (JsonData jsonItem in jsonData)
        {
            LevelInfo_IXBEDOR levelInfo = new LevelInfo_IXBEDOR();
            JsonData jsonLevel = jsonItem["level"];
            JsonData jsonStepCount = jsonItem["stepCount"];
            JsonData jsonIsEnemyLevel = jsonItem["isEnemyLevel"];
            JsonData jsonEnemyCount = jsonItem["enemyCount"];
            JsonData jsonEnemyMoveSpeed = jsonItem["enemyMoveSpeed"];

            int level = int.Parse(jsonLevel.ToString());
            int stepCount = int.Parse(jsonStepCount.ToString());
            int isEnemyLevel = int.Parse(jsonIsEnemyLevel.ToString());
            int enemyCount = int.Parse(jsonEnemyCount.ToString());
            int enemyMoveSpeed = int.Parse(jsonEnemyMoveSpeed.ToString());

            levelInfo.level = level;
            levelInfo.stepCount = stepCount;
            levelInfo.isEnemyLevel = isEnemyLevel;
            levelInfo.enemyCount = enemyCount;
            levelInfo.enemyMoveSpeed = enemyMoveSpeed;

            levelInfoList.Add(levelInfo);
        }
    }

    /// <summary>
    /// Reloads the level table, then copies the current level's enemy settings into
    /// GameManager_IXBEDOR.
    /// </summary>
    public void InitLevelData()
    {
        GetLevelInfo();
        GameManager_IXBEDOR.isEnemyLevel = IsEnemyLevel(GameManager_IXBEDOR.curLevel);
        GameManager_IXBEDOR.enemyCount = GetCreateEnemyCount(GameManager_IXBEDOR.curLevel);
        GameManager_IXBEDOR.enemyMoveSpeed = GetEnemyMoveSpeed(GameManager_IXBEDOR.curLevel);
    }

    /// <summary>
    /// Returns the enemyCount of the first entry whose level matches; a level with no entry yields
    /// 1.
    /// </summary>
    private int GetCreateEnemyCount(int level)
    {
        for (int i = 0; i < levelInfoList.Count; i++)
        {
            if (levelInfoList[i].level==level)
            {
                return levelInfoList[i].enemyCount;
            }
        }
        return 1;
    }

   /// <summary>
   /// Gives false only when a matching entry has isEnemyLevel 0. A level missing from the table
   /// counts as an enemy level.
   /// </summary>
   private  bool IsEnemyLevel(int level)
    {
        for (int i = 0; i < levelInfoList.Count; i++)
        {
            if (levelInfoList[i].level == level)
            {
                if (levelInfoList[i].isEnemyLevel == 0)
                {
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// The table stores an int; it is widened to float for GameManager_IXBEDOR. The default is 1.
    /// </summary>
    private float GetEnemyMoveSpeed(int level)
    {
        for (int i = 0; i < levelInfoList.Count; i++)
        {
            if (levelInfoList[i].level == level)
            {

                return levelInfoList[i].enemyMoveSpeed;
            }
        }
        return 1;
    }

    /// <summary>
    /// GameObject.Destroy takes effect at the end of the frame, so the list is cleared here rather
    /// than left to the objects.
    /// </summary>
    public void DestroyAllEnemy()
    {
        for (int i = 0; i < GameManager_IXBEDOR.enemyList.Count; i++)
        {
            GameObject.Destroy(GameManager_IXBEDOR.enemyList[i]);
        }
        GameManager_IXBEDOR.enemyList.Clear();
    }

    /// <summary>
    /// Clears tracked enemies and then any untracked Enemy_IXBEDOR left in the scene. This keeps
    /// enemies from doubling when the screen restarts.
    /// </summary>
    public void IsCreateEnemy(object data)
    {
        DestroyAllEnemy();
        InitLevelData();
        // DestroyImmediate removes these objects in this frame, before CreateEnemy spawns the new
        // ones.
        Enemy_IXBEDOR[] t_enemyArr = GameObject.FindObjectsOfType<Enemy_IXBEDOR>();
        for (int i = 0; i < t_enemyArr.Length; i++)
        {
            GameObject.DestroyImmediate(t_enemyArr[i].gameObject);
        }
        if (GameManager_IXBEDOR.isEnemyLevel)
        {
           
            GameManager_IXBEDOR.Instance.CreateEnemy(GameManager_IXBEDOR.enemyCount);
        }
    }

    /// <summary>
    /// Step budget of the first matching entry; a level with no entry gets 20.
    /// </summary>
    private int GetStepCount(int level)
    {
        for (int i = 0; i < levelInfoList.Count; i++)
        {
            if (levelInfoList[i].level == level)
            {
                return levelInfoList[i].stepCount;
            }
        }
        return 20;
    }

    public void LoopCalculateTime()
    {
        // Calls CalculateTime every second until cleared; GetDiamondInBossUI stops it with
        // clearTimer(CalculateTime).
        doLoop(1f, CalculateTime, null);
    }

    /// <summary>
    /// Stops diamond spawning and zeroes the boss diamond count before setting the timer, so each
    /// boss run starts from nothing.
    /// </summary>
    public void InitremainTime(int num = 21)
    {
        GameManager_IXBEDOR manager = GameObject.FindObjectOfType<GameManager_IXBEDOR>() as GameManager_IXBEDOR;
        manager.CancelInvokeCreateDiamond();
        GameManager_IXBEDOR.diamondNumInBossLev = 0;
        remainTime = num;//21  
    }

    /// <summary>
    /// Runs once per second. It writes the count back to GameManager_IXBEDOR so a continued game can
    /// resume from it.
    /// </summary>
    public void CalculateTime(object param)
    {
        // The new value is saved at once, so leaving mid-level keeps the count for a continue.
        remainTime--;
        GameManager_IXBEDOR.remainTime = remainTime;
        comCountDown = mainView.GetChild("comCountDown").asCom;
        tex_countDown = comCountDown.GetChild("tex_countDown").asTextField;
        Debug.Log("remainTimeremainTime222222222222222"+remainTime);
        tex_countDown.text = remainTime.ToString();
        // On any tick at or below zero, play stops and the ball's moving flag is set.
        if (remainTime <= 0)
        {
            tex_countDown.text = "0";
            GameManager_IXBEDOR.isPlaying = false;
            BallMove.Instance.ismoving = true;
        }
        // Only the tick that lands exactly on 0 runs the ending. Later ticks go negative, so the
        // win flag, the time-over image and the popup are triggered once.
        if (remainTime == 0)
        {
            UIManager_IXBEDOR uiManager = GameObject.FindObjectOfType<UIManager_IXBEDOR>();
            BallMove.Instance.PingPongBall();
            Debug.Log("333333333333");
            GameObject.FindObjectOfType<GameManager_IXBEDOR>().gamewin = true;
            GameManager_IXBEDOR manager = GameObject.FindObjectOfType<GameManager_IXBEDOR>() as GameManager_IXBEDOR;
            manager.CancelInvokeCreateDiamond();
            uiManager.GetGameUI().img_timeOver.visible = true;
            GameManager_IXBEDOR.isPlaying = false;
            // Gives the time-over image two seconds on screen before the reward popup opens.
            doOnce(2f, ShowGetDiamondInBossUI);

        }
        else
        {
            return;
        }
    }

    void ShowGetDiamondInBossUI(object para)
    {
        new GetDiamondInBossUI();
    }

    
    /// <summary>
    /// Non-boss levels use the step counter instead, so its text is refreshed here.
    /// </summary>
    public void HideComCountDown()
    {
        comCountDown = mainView.GetChild("comCountDown").asCom;
        tex_countDown = comCountDown.GetChild("tex_countDown").asTextField;
        comCountDown.visible = false;
        HandleStepCountText();
    }
    
    public void HideComRemainStep()
    {
        comRemainStep = mainView.GetChild("comRemainStep").asCom;
        tex_remainStep = comRemainStep.GetChild("tex_remainStep").asTextField;
        comRemainStep.visible = false;        
    }

    /// <summary>
    /// close disposes this view and its listeners before the scene loads. A new GameUI is then
    /// shown and HandleShareFun runs on it with the default 20 seconds.
    /// </summary>
    public void ReLoadScene()
    {
        close();
        SoundManager_IXBEDOR._soundManager.play("Btn");
        AsyncLoadScene();
        UIManager_IXBEDOR uiManager = GameManager_IXBEDOR.Instance.GetUIManager();
        uiManager.showGameUI();
        uiManager.GetGameUI().HandleShareFun();
        
    }
    public void AsyncLoadScene()
    {
        int level = PlayerPrefs.GetInt("LevelIXBEDOR");
        Debug.Log("level > Const.totalLevel"+level + "fff" + Const.totalLevel);
        if (level > Const.totalLevel)
        {
            Debug.Log("level > Const.totalLevel");
            // The integer Random.Range excludes its upper bound: with totalLevel 50 this picks 30
            // to 49.
            int randLevel = UnityEngine.Random.Range(30, Const.totalLevel);
            string sceneName = randLevel.ToString();
            GameManager_IXBEDOR.curLevel = randLevel;
            SceneLoading.LoadScene(sceneName);
        }

        if (PrefabManager_IXBEDOR._Instance.isTestLevel)
        {
            level = PrefabManager_IXBEDOR._Instance.testLevel;
        }
        if (level <= Const.totalLevel)
        {
            string sceneName = (level).ToString();
            GameManager_IXBEDOR.curLevel = level;
            SceneLoading.LoadScene(sceneName);
        }
    }
    //record level
    private void judgeLevel()
    {
        int level = PlayerPrefs.GetInt("LevelIXBEDOR");
        if (level > Const.totalLevel)
        {
            int randLevel = UnityEngine.Random.Range(30, Const.totalLevel);
            string sceneName = randLevel.ToString();
            GameManager_IXBEDOR.curLevel = randLevel;
            SceneManager.LoadScene(sceneName);
            AndroidManager.StartLevel("ixbedor" + sceneName);
        }

        if (PrefabManager_IXBEDOR._Instance.isTestLevel)
        {
            level = PrefabManager_IXBEDOR._Instance.testLevel;
        }
        if (level <= Const.totalLevel)
        {
            string sceneName = (level).ToString();
            GameManager_IXBEDOR.curLevel = level;
            SceneManager.LoadScene(sceneName);
            AndroidManager.StartLevel("ixbedor" + sceneName);

        }
    }

    /// <summary>
    /// Rebirth grants a fixed 5 steps instead of the level's table value.
    /// GameManager_IXBEDOR.stepCount still gets the table value.
    /// </summary>
    public void InitStepDataAndShow(bool isRebirth=false)
    {
        GetLevelInfo();
        GameManager_IXBEDOR.stepCount = GetStepCount(GameManager_IXBEDOR.curLevel);
        if (isRebirth)
        {
            stepCount = 5;
        }
        else
        {
            stepCount = GameManager_IXBEDOR.stepCount;
        }
        HandleStepCountText();
    }

    public void HandleStepCountText()
    {
        Debug.Log(mainView);
        // Guards against a call made before the async layout has finished.
        if (mainView != null)
        {
            comRemainStep = mainView.GetChild("comRemainStep").asCom;
            tex_remainStep = comRemainStep.GetChild("tex_remainStep").asTextField;
            tex_remainStep.text = stepCount.ToString();
        }
    }
    
    /// <summary>
    /// The page index is curLevel % 6 + 1, so pages 1 to 6. For example, curLevel 11 gives 11 % 6 =
    /// 5, so page 6 is shown and the level is a boss level.
    /// </summary>
    public void HandleShareFun(int numm = 20)
    {
        controller.selectedIndex = GameManager_IXBEDOR.curLevel % 6 + 1;
        if (GameManager_IXBEDOR.curLevel % 6 == 5)
        {
            GameManager_IXBEDOR.isBossLevel = true;
            // The timer and diamond count are reset before spawning restarts and the countdown
            // loop begins.
            InitremainTime(numm);
            GameObject.FindObjectOfType<GameManager_IXBEDOR>().RepeatCreateDiamond();
            HideComRemainStep();
            LoopCalculateTime();
        }
        else
        {
            GameManager_IXBEDOR.isBossLevel = false;
            HideComCountDown();
        }
    }

    private void BackMenu(object _data)
    {
        // The listener is removed first so a repeated broadcast cannot run this teardown twice.
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        removeEvent();
        dispose();
        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.OpenAd("game_out");
        ADManager.Dispose();
        // Waits 0.15 s after the ad calls before loading the menu scene.
        doOnce(0.15f, loadMenu);
        TimeManager.Instance.GetSaveTime("ixbedor");
    }

    void loadMenu(object param)
    {
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
    }

    /// <summary>
    /// Pairs with removeEvent; every listener added here has to be removed with the same handler.
    /// </summary>
    public void initEvent()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", dj_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", dj_mfzs_check_fail);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", dj_mfzs_watch_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", dj_mfzs_watch_fail);
    }
    public void removeEvent()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", dj_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", dj_mfzs_check_fail);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", dj_mfzs_watch_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", dj_mfzs_watch_fail);
    }


    //各种事件
    //看视频广告完成
    //广告准备(跳过广告按钮)
    private void dj_mfzs_check_success(object _data)
    {
        isHome_mfzs_check_success = true;
        ADManager.Instance.TJCustomEvent("onVideoShow", "ixbedor_AD_dj");
    }
    private void dj_mfzs_check_fail(object _data)
    {
        isHome_mfzs_check_success = false;
    }
    private void dj_mfzs_watch_success(object _data)
    {
        // On the first level (saved index 0) the guide is still open and is closed first.
        if (PlayerPrefs.GetInt("LevelIXBEDOR") == 0)
        {
            GuideUI_IXBEDOR.Instance().Close();
        }
        BallMove.Instance.btn_Tip();
        watchAwardNum = PlayerPrefs.GetInt("watchAwardNum", 0);
        // Spends one banked reward if any remain; the count never drops below zero.
        if (watchAwardNum > 0)
        {
            PlayerPrefs.SetInt("watchAwardNum", watchAwardNum-1);
        }
        SoundManager_IXBEDOR._soundManager.play("Bgm");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_dj");
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "ixbedor_AD_dj");


    }

    static void dj_mfzs_watch_fail(object _data)
    {
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_dj");
    }

    /// <summary>
    /// On each tick, compares the pointer with the previous sample. The == 4 test plays t0 once, on
    /// the fourth unchanged tick in a row; any movement resets the count.
    /// </summary>
    void stayTimer(object param)
    {
        lastMousePos = curMousePos;
        curMousePos = Input.mousePosition;
        if (curMousePos == lastMousePos)
        {
            stayTime += 1;
            if (stayTime == 4 && trans != null)
            {
                trans.Play(-1, 0, null);
            }
        }
        else
        {
            stayTime = 0;
        }
    }

    private void judgeSkipState()
    {

        watchAwardNum = PlayerPrefs.GetInt("watchAwardNum", 0);
    }
    public void showDiamondTex()
    {
        tex_diamondNum.text = PlayerPrefs.GetInt("DiamondNumIXBEDOR", 0).ToString();
    }

    public void showLevelInfo()
    {
        // Requires the active scene's name to be an integer, or int.Parse throws. Scene "7"
        // displays 8.
        int level = int.Parse(SceneManager.GetActiveScene().name) + 1;
        Tex_levelNum.text = (level).ToString();
    }
    /// <summary>
    /// Stops play, frees the view and drops every listener this class registered.
    /// </summary>
    void close()
    {
        GameManager_IXBEDOR.isPlaying = false;
        dispose();
        removeEvent();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }
    public void showUI(object param)
    {
        mainView.visible = true;
    }

    public void btn_PauseOnClick()
    {
        SoundManager_IXBEDOR.PlayBtn();
        BallMove.Instance.GamePause();
    }
    
    public void btn_HomeOnClick()
    {
        if (PlayerPrefs.GetInt("LevelIXBEDOR") == 0)
        {
            GuideUI_IXBEDOR.Instance().Close();
        }
        SoundManager_IXBEDOR._soundManager.play("Btn");
        initMainUI(null);
    }

    /// <summary>
    /// The HUD is closed before the main menu is created.
    /// </summary>
    private void initMainUI(object param)
    {
        close();
        new MainUI_IXBEDOR();
    }

    void btn_SkipOnClick()
    {

        SoundManager_IXBEDOR._soundManager.play("Btn");
        // A banked reward from GetDiamondInBossUI is spent in place of a new ad. Otherwise the ad
        // plays and its result comes back through dj_mfzs_watch_success or dj_mfzs_watch_fail.
        if (PlayerPrefs.GetInt("watchAwardNum", 0) > 0)
        {
            dj_mfzs_watch_success(null);
        }
        else
        {
            ADManager.Instance.OpenAd(AdNames[0]);
            ADManager.Instance.TJCustomEvent("onVideoPlay", "ixbedor_AD_dj");
        }

    }
}
