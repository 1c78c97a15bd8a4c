/*
 * Runs one play session: it loads the chosen level map and the player, tracks elapsed play time,
 * and drives the settlement screen when a level ends. Its bindable properties raise change
 * notifications through SetProperty, and Start registers the controller with BindingManager under
 * BindName. Other scripts reach it through the static Instance and end a round by setting
 * CurrentScreenState, whose setter pauses, resumes or runs settlement. Settlement shows the
 * results, credits gold and saves the level record and best time through ClientService. Separate
 * handlers settle collected fragments and react to the skip-level video.
 */
using Gravity.ColorRoad;
using Gravity.DataBinding;
using System;
using System.Collections.Generic;
using UnityEngine;
using MK.Glow;
using System.Collections;

public class InGameController : BindableMonoBehaviour
{

    public const string BindName = "InGameController";

    /// <summary>
    /// Upper clamp that UpdateTimeConsume applies to the minutes, seconds and centiseconds fields.
    /// </summary>
    [SerializeField]
    public  int maxPlayTime = 99;
    //表示游戏时间已消耗或未消耗，单位秒. 
    private float timer;
    /// <summary>
    /// Elapsed play seconds. The settlement and menu paths reset the timer field directly, so those
    /// resets raise no Timer notification.
    /// </summary>
    public float Timer
    {
        get
        {
            return timer;
        }
        set
        {
            SetProperty(ref timer, value, "Timer");
        }
    }

    //收集到的碎片数量.
    private string fragmentNum = "X0";
    /// <summary>
    /// Display text made of "X" and a count. FragmentSettlement and SettlementShow write the
    /// backing field directly, so those writes raise no FragmentNum notification.
    /// </summary>
    public string FragmentNum
    {
        get
        {
            return fragmentNum;
        }

        set
        {
            SetProperty(ref fragmentNum, value, "FragmentNum");
        }
    }

    private string fragmentName;
    public string FragmentName
    {
        get
        {
            return fragmentName;
        }

        set
        {
            SetProperty(ref fragmentName, value, "FragmentName");
        }
    }
    //表示游戏时间
    private string timeCounter;
    /// <summary>
    /// Holds the "mm:ss:cc" string built by UpdateTimeConsume. It is not cleared when timer is
    /// zeroed, so settlement reads the last value shown during play.
    /// </summary>
    public string TimeCounter
    {
        get
        {
            return timeCounter;
        }

        set
        {
            SetProperty(ref timeCounter, value, "TimeCounter");
        }
    }

    private string levelNum;
    public string LevelNum
    {
        get
        {
            return levelNum;
        }
        set
        {
            SetProperty(ref levelNum, value, "LevelNum");
        }
    }
    
    private bool isShowBackButton = true;

    public Transform PlayerSpawnTransform
    {
        get
        {
            return playerSpawnTransform;
        }

    }

    public Transform PlayerTransform
    {
        get
        {
            return playerTransform;
        }
    }

    public bool IsShowBackButton
    {
        get
        {
            return isShowBackButton;
        }
        set
        {
            SetProperty(ref isShowBackButton, value, "IsShowBackButton");
        }
    }
    

    /// <summary>
    /// Wraps the public haveGetDoubleReward field, which ResetWhenLoadLevel clears directly without
    /// going through SetProperty.
    /// </summary>
    public bool HaveGetDoubleReward
    {
        get
        {
            return haveGetDoubleReward;
        }
        set
        {
            SetProperty(ref haveGetDoubleReward, value, "HaveGetDoubleReward");
        }
    }

    private bool isShowSkipButton = true;
    public bool IsShowSkipButton
    {
        get
        {
            return isShowSkipButton;
        }
        set
        {
            SetProperty(ref isShowSkipButton, value, "IsShowSkipButton");
        }
    }

    public CameraFollower cameraFollower;
    public BallMoveController ballMoveController;
    public InGameMenuViewModel inGameMenuViewModel;
    public SettlementViewModel settleMentViewModel;
    public LevelChooseViewModel levelChooseViewModel;
    public StageManager stageManager;
    public FailedDetection failedFloor;
    public CollectionItem tempCollection;
    public Skybox skyBox;
    public Coroutine countDownInSettlement;
    public MKGlowFree MainCameraMK,UICameraMK,TopUICameraMK;
    //角色
    public GameObject player;
    public GameObject signButton;
    //三角形旗帜动画，通过关卡时出现.
    public GameObject triumphEffect;
    //撞击效果动画.
    public GameObject fallingCollideEffect;
    //死亡效果动画.
    public GameObject collideEffect; 
    public Transform destinationTransform;
    //出生座位.
    public Transform playerSpawnTransform;
    public Transform playerTransform;
    public Material fogMaterial;
    public Material mirrorMaterial;
    public Material lightMaterial;

    public int goldReward;

    public bool haveGetDoubleReward;
    
    /// <summary>
    /// Elapsed seconds saved when Settlement is entered, just before timer is zeroed.
    /// </summary>
    public float reviveTimerRecord;

    private ScreenState currentScreenState;

    public ScreenState CurrentScreenState
    {
        get { return currentScreenState; }
        set
        {
            // The switch runs only when SetProperty returns true. InMenu and InLevelMenu pause
            // with timeScale 0, and None and InGame restore it through ClearAllEffects.
            if (SetProperty(ref currentScreenState, value, "CurrentScreenState"))
            {
                switch (CurrentScreenState)
                {
                    default:
                        break;//游戏中，颜色正常.
                    case ScreenState.None:
                        this.ClearAllEffects();
                        break;//游戏准备中.
                    case ScreenState.InMenu:
                        timer = 0;
                        Time.timeScale = 0;//游戏进入暂停状态.
                        break;//菜单中.
                    case ScreenState.InLevelMenu:
                        timer = 0;
                        Time.timeScale = 0;//游戏进入暂停状态.
                        break;//关卡菜单中.
                    case ScreenState.InGame:
                        this.IsShowBackButton = true;
                        ClearTriumphEffect();
                        ballMoveController.currentState = BallState.Initial;
                        this.ClearAllEffects();
                        break;//游戏进行中.
                    case ScreenState.Settlement:
                        // Keeps the elapsed time before zeroing it. Because timer is written
                        // directly, no Timer change is raised.
                        this.reviveTimerRecord = this.timer;
                        timer = 0;
                        if (!settleMentViewModel.WinOrLose)//失败则计时器停止，胜利则计时器继续一秒方便复位小球.
                        {
                            // On a loss the settlement menu and SettlementShow run at once, in the
                            // same frame.
                            ScreenManagerEx.Instance.PushState("SettlementMenu");
                            SettlementShow();
                            ADInstance.Instance.IsWin = false;
                            Debug.Log("ssssssssssssssssssssbai");
                            ADManager.Instance.IsAdReady("level_fail_mfzs");
                        }
                        else
                        {
                            // Started by its name string, so the coroutine method must keep
                            // exactly the name DelayToPlayEX.
                            StartCoroutine("DelayToPlayEX");// 稍微延迟.
                        }
                        break;//结算状态.
                }
            }
        }
    }

    public ICommand BackButtonInGame { get; set; }

    public ICommand FragmentMessageBoxConfirm { get; set; }//进入结算，收集碎片.

    public ICommand SkipLevelButton { get; set; }//跳过本关卡.

    public static InGameController Instance
    {
        get
        {
            // Searches the scene whenever the cached reference is null or destroyed. Awake sets it
            // and OnDisable clears it, so a controller that is re-enabled is found again by this
            // search.
            if (!instance)
            {
                instance = FindObjectOfType(typeof(InGameController)) as InGameController;

                if (!instance)
                {
                    Debug.Log("Can not find InGameController instance.");
                }
            }

            return instance;
        }
    }

    private static InGameController instance;

    Dictionary<string, MKGlowFree> mkGlowDictionary;

    private void Awake()
    {
        // instance and mkGlowDictionary must be set before Initialize, because Initialize reads
        // Instance and fills the dictionary.
        instance = this;

        tempCollection = new CollectionItem();
        mkGlowDictionary = new Dictionary<string, MKGlowFree>();
        Initialize();
    }

    private void OnDisable()
    {
        instance = null;
    }

    // Use this for initialization
    void Start()
    {
        // Depends on the dictionary that was filled during Awake.
        DisableMK("UICamera");
        DisableMK("TopUICamera");
        // The back button opens the exit panel, stops the rolling sound and pauses the game with
        // timeScale 0.
        BackButtonInGame = new RelayCommand(new Action(() =>
        {
            ScreenManagerEx.Instance.OpenPanel("ExitingToMainMenu");
            GameAudioManager.Instance.StopSingleAudio("rolling");
            GameAudioManager.Instance.PlaySingleAudio("open");
            OpenReturnMainMenuAd();
            PauseGame();
        }));

        FragmentMessageBoxConfirm = new RelayCommand(new Action(FragmentSettlement));

        SkipLevelButton = new RelayCommand(PlaySkipLevelVideoAds);

        // The commands are created before the controller is registered as the binding source named
        // BindName.
        BindingManager.Instance.AddSource(this, BindName);
        // The pass_mfzs video success event drives watchFun1, and OnDestroy removes the same
        // handler.
        EventManager.GetInstance.AddEventListener("pass_mfzs_video_success", watchFun1);
    }

    // Update is called once per frame
    void Update()
    {
        if (currentScreenState != ScreenState.InGame)//时间只有在游戏中时刷新.
        {
            return;
        }

        UpdateTimeConsume();

    }

    private void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
        EventManager.GetInstance.RemoveEventListener("pass_mfzs_video_success", watchFun1);
    }
    
    /// <summary>
    /// Adds scaled frame time, so the timer stops while timeScale is 0. The time is then formatted
    /// into TimeCounter. Example: a timer of 75.37 gives 1 minute, 75 whole seconds (reduced to 15
    /// below) and 37 centiseconds, shown as "01:15:37".
    /// </summary>
    private void UpdateTimeConsume()
    {
        // Timer形式: 分钟：秒钟：厘秒
        timer += Time.deltaTime;
        int minutes = (int)(timer / 60);
        int seconds = (int)(timer);
        int cs = (int)((timer - (int)timer) * 100);
        // Once minutes reach maxPlayTime, minutes and seconds are clamped to it. A frame whose
        // centiseconds also reach it returns without rewriting TimeCounter, so the previous text
        // stays.
        if (minutes >= maxPlayTime)
        {
            minutes = maxPlayTime;
            if (seconds >= maxPlayTime)
            {
                seconds = maxPlayTime;
                if (cs >= maxPlayTime)
                {
                    cs = maxPlayTime;
                    return;
                }
            }
        }
        
        // seconds first holds the total whole seconds. Past 59 it is reduced to the remainder
        // within the current minute, which replaces any clamp made above.
        if (timer > 59)
        {
            seconds = (int)(timer - (60 * minutes));
        }
        TimeCounter = string.Format("{0:00}:{1:00}:{2:00}", minutes, seconds, cs);
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Initialize()
    {
        // The map built here comes from CurrentLevelID, while SettlementShow and watchFun1 work
        // from ChooseLevelID.
        int currentLevelID = BagManager.Instance.StateMsg.CurrentLevelID;
        Gravity.ColorRoad.ClientService.Instance.ServerService.SetCurrentLevel(currentLevelID);

        if (PlayerCharacter.Instance.PlayerMsg.SignDays == 7)//正好七天签到奖励之后，没有签到卡片
        {
            this.signButton.SetActive(false);
        }
        SetLevelSkyBox(currentLevelID);//设置当前关卡的天空盒子
        InitializeGlowDic();
        LevelNum = currentLevelID.ToString();
        Debug.Log("currentLevel is " + currentLevelID);
        LevelData levelItem;
        // A missing entry is only logged. LevelPath is still read from levelItem below.
        if(!GameDataSet.Instance.levelDataDictionary.TryGetValue(currentLevelID,out levelItem))
        {
            Debug.Log("invalid ID,initializing.");
        }
        LevelItem temlevelItem;
        if (BagManager.Instance.StateMsg.LevelItems.TryGetValue(currentLevelID,out temlevelItem))//第一次通过不显示所话费的时间.
        {
            Instance.settleMentViewModel.IsShowHistoryTime = true;
            // LimitTime gets the stored record here, and SettlementShow later overwrites it with
            // the level's PerfectTime.
            Instance.settleMentViewModel.LimitTime = temlevelItem.TimeConsume;

        }
        else
        {
            Instance.settleMentViewModel.IsShowHistoryTime = false;
        }

        string levelPath = levelItem.LevelPath;
        Debug.Log("Resources.Load3" + levelPath);
        // The segment after the first '/' names the asset loaded from PayManager.ab. For example,
        // "Levels/Level3" loads "Level3", so the path needs at least one '/'.
        string[] temp = levelPath.Split('/');
        //替换Resources.Load加载资源.
        GameObject currentLevelMap = Instantiate(PayManager.ab.LoadAsset(temp[1]), InGameLevelController.Instance.levelHolder) as GameObject;

        // These lookups come after the map is instantiated, so they can find objects that the new
        // map adds.
        stageManager = FindObjectOfType<StageManager>();

        
        playerSpawnTransform = GameObject.FindGameObjectWithTag("PlayerHolder").GetComponent<Transform>();


        if (!playerSpawnTransform)
        {
            Debug.Log("Can't find PlayerHolder!");
        }
        // LoadPlayerData spawns the player under playerSpawnTransform, so it must follow that
        // lookup. The BallMoveController is then taken from the object tagged Player.
        LoadPlayerData();

       ballMoveController = GameObject.FindGameObjectWithTag("Player").GetComponent<BallMoveController>();
        // Entering InMenu zeroes timer and pauses the game with timeScale 0.
        CurrentScreenState = ScreenState.InMenu;
    }

    private void InitializeGlowDic()
    {
        // These keys are the names that EnableMk and DisableMK accept. Add throws on a repeated
        // key, and this method runs once, from Initialize.
        mkGlowDictionary.Add("MainCamera", MainCameraMK);
        mkGlowDictionary.Add("UICamera", UICameraMK);
        mkGlowDictionary.Add("TopUICamera", TopUICameraMK);
    }

    /// <summary>
    /// 在获得碎片提示框内点确认按钮后执行的方法(整理碎片).
    /// </summary>
    private void FragmentSettlement()
    {
        // Runs when the fragment box is confirmed. Each collected fragment name and gold name is
        // sent to the server, gold is credited on a loss, and then one random fragment is granted.
        ScreenManagerEx.Instance.ClosePanel("GetFragmentMessageBox");
        GameAudioManager.Instance.PlaySingleAudio("close");

        var fragmentNames = tempCollection.FragmentNames;
        int fragmentCount = fragmentNames.Count;
        // Writes the backing field, so no FragmentNum notification is raised. The settlement view
        // model gets the bare count instead.
        fragmentNum = "X" + fragmentCount;
        settleMentViewModel.FragmentNum = fragmentCount + "";

        foreach (string name in fragmentNames)
        {
            Gravity.ColorRoad.ClientService.Instance.ServerService.SetUserCollectionsItem("Fragment", name);
        }

        var goldNames = tempCollection.GoldNames;

        foreach (string name in goldNames)
        {
            Gravity.ColorRoad.ClientService.Instance.ServerService.SetUserCollectionsItem("Gold", name);
        }

        // Gold for a loss is credited here because SettlementShow returns before its gold step
        // when WinOrLose is false.
        if (goldNames.Count > 0 && !settleMentViewModel.WinOrLose)
        {
            // Each gold collected on a loss is credited at 50 here; a win already credited it at 40
            // in SettlementShow. For example, 3 golds gives 150.
            int goldCount = goldNames.Count * 50;
            Gravity.ColorRoad.ClientService.Instance.ServerService.SetUserGold(goldCount);
        }

        SetRandomFragment();//随机获取一个碎片.

        
    }
    /// <summary>
    /// 从碎片获得方式，同等概率随机一个碎片 
    /// </summary>
    private void SetRandomFragment()
    {
        // Builds the pool of avatars that unlock by fragments. Random.Range with int bounds
        // excludes the upper bound, so each index from 0 to Count-1 is equally likely. The pool
        // needs at least one entry for the indexing to succeed.
        List<AvatarData> fragmentList = new List<AvatarData>();
        foreach (KeyValuePair<string, AvatarData> keyValuePair in GameDataSet.Instance.avatarDataDictionary)
        {
            if (keyValuePair.Value.UnlockType == UnlockType.Fragment)//所有碎片获取方式的ID进行记录
            {
                fragmentList.Add(keyValuePair.Value);
            }
        }
        int getRandom = UnityEngine.Random.Range(0, fragmentList.Count);
        AvatarData getNum = fragmentList[getRandom];
        this.FragmentName = getNum.ItemBgName;//传递给关卡碎片结算UI界面
        // Passes the chosen item ID together with the number of fragments collected this round.
        Gravity.ColorRoad.ClientService.Instance.ServerService.SetUserFragments(getNum.ItemID, tempCollection.FragmentNames.Count);//将ID传递给玩家碎片列表
    }
    private void AnalyticsForLevelPass(int levelID)
    {
        // Only levels 40, 60 and 80 send an event; any other ID sends nothing.
        if (levelID == 40)
        {
            AnalyticsManager.Instance.SendEvent("FortienthLevelPass");
        }
        else if (levelID == 60)
        {
            AnalyticsManager.Instance.SendEvent("SixtienthLevelPass");
        }
        else if (levelID == 80)
        {
            AnalyticsManager.Instance.SendEvent("EightienthLevelPass");
        }
    }

    /// <summary>
    /// 游戏胜利时延迟1.4秒弹出结算界面.
    /// </summary>
    private IEnumerator DelayToPlayEX()
    {
        // WaitForSeconds uses scaled time, so the win settlement appears only while timeScale is
        // above 0.
        yield return new WaitForSeconds(1.4f);
        ScreenManagerEx.Instance.PushState("SettlementMenu");
        ADInstance.Instance.IsWin = true;
        Debug.Log("ssssssssssssssssssssli");
        // On a win the level_win ad opens before SettlementShow runs.
        ADManager.Instance.OpenAd("level_win");
        SettlementShow();
    }
    private void watchFun1(object ob)
    {
        Debug.Log("关卡跳过视频播放成功");
        // Reached from the pass_mfzs video success event. It then shows the SkippedLevel reward
        // video itself and does nothing when that video is unavailable.
        var ad = GameDataSet.Instance.GetAdvertisementItemData(AdCategory.SkippedLevel);

        if (!AdvertisementManager.Instance.IsRewardVideoAvailable(ad.AdSceneID))
        {
            return;
        }
        AdvertisementManager.Instance.Show(ad.AdSceneID, ad.ItemAdsType, (result) =>
        {
            // Only a finished video skips the level. A level with no record is first saved with
            // the placeholder time "__:__:__". Both branches then load the next level,
            // ChooseLevelID + 1, and set it as current.
            if (result == AdsResult.Finished)
            {
                int currentLevelID = BagManager.Instance.StateMsg.ChooseLevelID;
                
                if (!BagManager.Instance.StateMsg.LevelItems.ContainsKey(currentLevelID))
                {
                    ClientService.Instance.ServerService.UnlockLevel(currentLevelID, "__:__:__");

                    InGameLevelController.Instance.LoadLevel(currentLevelID + 1);
                    ClientService.Instance.ServerService.SetCurrentLevel(currentLevelID + 1);
                }
                else
                {
                    InGameLevelController.Instance.LoadLevel(currentLevelID + 1);
                    ClientService.Instance.ServerService.SetCurrentLevel(currentLevelID + 1);
                }
                
               
            }
            
        }
            );


    }

    /// <summary>
    /// 在游戏内跳过关卡触发视频播放.
    /// </summary>
    private void PlaySkipLevelVideoAds()
    {
        Debug.Log("播放关卡跳过视频");
        // The skip takes effect only after the pass_mfzs video success event reaches watchFun1.
        ADManager.Instance.OpenAd("pass_mfzs");
    }
    
    /// <summary>
    /// 过关成功的广告.
    /// </summary>
    private void OpenLevelSuccessAd()
    {
    }
    
    /// <summary>
    /// 按返回主界面按钮的广告.
    /// </summary>
    public void OpenReturnMainMenuAd()
    {

    }

    /// <summary>
    /// 清除所有特效.
    /// </summary>
    public void ClearAllEffects()
    {
        // Only restores normal time. The None and InGame states rely on this to undo the pause set
        // by the menu states.
        Time.timeScale = 1;
    }

    /// <summary>
    /// 清除临时收集点.
    /// </summary>
    public void ClearTempCollections()
    {
        // Empties the per-round gold and fragment names that SettlementShow and FragmentSettlement
        // read.
        tempCollection.GoldNames.Clear();
        tempCollection.FragmentNames.Clear();
    }
    
    /// <summary>
    /// 结算界面的显示.
    /// </summary>
    public void SettlementShow()
    {
        // Runs at once on a loss and after DelayToPlayEX on a win. The first part fills the time,
        // record and pass fields for both outcomes, and the part after the win check credits gold
        // and saves the record.
        Debug.Log("进入胜利方法");
        int chooseLevelID = BagManager.Instance.StateMsg.ChooseLevelID;//实际通过的关卡.
        // TimeCounter still holds the last value shown during play, because entering Settlement
        // zeroed only timer.
        settleMentViewModel.TimeConsume = TimeCounter;//展示该关卡所用时间.
        // 获得碎片的提示,只赢才弹出来.
        if (tempCollection.FragmentNames.Count > 0)
        {
            ScreenManagerEx.Instance.OpenPanel("GetFragmentMessageBox");
        }

        LevelData currentLevelData;

        // Without level data nothing after this point runs, including crediting gold and saving.
        if (!GameDataSet.Instance.levelDataDictionary.TryGetValue(chooseLevelID, out currentLevelData))
        {
            Debug.Log("SettlementShow: Invalid levelID.(GameDataSet)");
            return;
        }

        settleMentViewModel.LimitTime = currentLevelData.PerfectTime;


        LevelItem levelItem;

        // If no record is stored, levelItem stays null for the check further down. A win then
        // shows the current time as the best time, and a loss shows the "__:__:__" placeholder.
        if (BagManager.Instance.StateMsg.LevelItems.TryGetValue(chooseLevelID, out levelItem))
        {
            settleMentViewModel.HistoryPerfectTime = levelItem.TimeConsume;
        }
        else
        {
            Debug.Log("SettlementShow: Invalid levelID.(BagManager)");
            if (settleMentViewModel.WinOrLose)
            {
                settleMentViewModel.HistoryPerfectTime = this.TimeCounter;
            }
            else
            {
                settleMentViewModel.HistoryPerfectTime = "__:__:__";
            }

        }
        var fragmentNames = tempCollection.FragmentNames;
        int fragmentCount = fragmentNames.Count;
        fragmentNum = "X" + fragmentCount;//碎片数量.
        
        if (BagManager.Instance.StateMsg.LevelItems.ContainsKey(chooseLevelID))
        {
            settleMentViewModel.HasPassLevel = true;
        }
        else
        {
            settleMentViewModel.HasPassLevel = false;
        }
        // Everything after this check runs only for a win.
        bool win = settleMentViewModel.WinOrLose;

        if(!win)
        {
            return;
        }
        Debug.Log("@888888888888888888888888888888888");
        // The double reward button appears only with a network connection and an available
        // DoubleReward reward video.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            this.settleMentViewModel.IsShowDoubleReward = false;//没有网络不显示双倍领取按钮.
        }
        else
        {
            var ad = GameDataSet.Instance.GetAdvertisementItemData(AdCategory.DoubleReward);

            if (!AdvertisementManager.Instance.IsRewardVideoAvailable(ad.AdSceneID))
            {
                this.settleMentViewModel.IsShowDoubleReward = false;
            }
            else
            {
                this.settleMentViewModel.IsShowDoubleReward = true;
            }
        }

        //在过关成功的情况下通过以下的数字进行分析.

        AnalyticsForLevelPass(chooseLevelID);

        levelChooseViewModel.UpdateProperty("CurrentLevelIndex");//通关的话，记录从第一关到这一关之间的所有已解锁关卡.

        //结算金币显示.
        goldReward = 0;

        // The level's own reward is added only on a first clear, plus 40 per gold collected.
        // Example: a first clear with GoldReward 100 and 3 golds gives 100 + 120 = 220.
        if (!BagManager.Instance.StateMsg.LevelItems.ContainsKey(chooseLevelID))
        {
            goldReward += currentLevelData.GoldReward;
        }

        int goldCount = tempCollection.GoldNames.Count;

        if (goldCount > 0)
        {
            goldReward += goldCount * 40;
        }
        settleMentViewModel.GoldNum = goldReward + "";

        if (goldReward > 0)
        {
            Gravity.ColorRoad.ClientService.Instance.ServerService.SetUserGold(goldReward);
        }
        //最后一关完成判断
        if (chooseLevelID == GameDataSet.Instance.levelDataDictionary.Count)
        {
            if (win)
            { 
                // The ID equal to the number of level entries counts as the last level. It is
                // saved with the current time, and the next-level and best-time steps are skipped.
                // With 100 entries, level 100 stops here.
                settleMentViewModel.HasPassLevel = false;
                ClientService.Instance.ServerService.UnlockLevel(chooseLevelID, TimeCounter);
                return;
            }
        }
        
        settleMentViewModel.HasPassLevel = true;
        // When the next level has no record, the current level is set to the next ID and then back
        // to chooseLevelID, in that order.
        if (!BagManager.Instance.StateMsg.LevelItems.ContainsKey(chooseLevelID + 1))
        {
            ClientService.Instance.ServerService.SetCurrentLevel(chooseLevelID + 1);
            ClientService.Instance.ServerService.SetCurrentLevel(chooseLevelID);
        }
       
        // A null levelItem means there is no earlier record, so the time is saved without any
        // comparison.
        if (levelItem == null)
        {
            Debug.Log("levelItem is null.");
            SettleRewardAndSaveData();
            return;
        }

        //更新关卡记录

        
        string[] times = timeCounter.Split(':');
        // Parses int fields from both "mm:ss:cc" strings. A non-numeric stored time is treated as
        // no record.
        string[] historys = levelItem.TimeConsume.Split(':');

        // times comes from TimeCounter, so h, m and s hold minutes, seconds and centiseconds.
        int h = int.Parse(times[0]), m = int.Parse(times[1]), s = int.Parse(times[2]);
        int himes, hints, hounts;
        if (!int.TryParse(historys[0], out himes) || !int.TryParse(historys[1], out hints) || !int.TryParse(historys[2], out hounts))
        {
            SettleRewardAndSaveData();
            return;
        }

        // Fields compare as minutes, then seconds, then centiseconds, and only a strictly smaller
        // current time is saved. Example: "01:05:20" against a stored "01:05:40" saves, while an
        // equal or larger time saves nothing.
        if (h < himes)
        {
            SettleRewardAndSaveData();
            return;
        }
        else if (h == himes)
        {
            if (m < hints)
            {
                SettleRewardAndSaveData();
                return;
            }
            else if (m == hints)
            {
                if (s < hounts)
                {
                    SettleRewardAndSaveData();
                    return;
                }
            }
        }
    }
    
    /// <summary>
    /// 计算当前关卡奖励并保存本次通关分数数据.
    /// </summary>
    public void SettleRewardAndSaveData()
    {
        //保存通过的关卡记录.
        int chooseLevelID = BagManager.Instance.StateMsg.ChooseLevelID;//实际通过的关卡.
        // Records the current time both as the best time shown and as the saved level time. Gold
        // is credited earlier in SettlementShow, not here.
        settleMentViewModel.HistoryPerfectTime = TimeCounter;//提示框记录.
        ClientService.Instance.ServerService.UnlockLevel(chooseLevelID, TimeCounter);
    }
    
    public void ResetWhenLoadLevel()
    {
        // Prepares a newly loaded level. The spawn point is looked up again in the new map, a new
        // player is spawned there, the double reward flag is cleared, and the camera is reset.
        goldReward = 0;
        playerSpawnTransform = GameObject.FindGameObjectWithTag("PlayerHolder").GetComponent<Transform>();
        if (!playerSpawnTransform)
        {
            Debug.Log("Can't find PlayerHolder!");
        }
        LoadPlayerData();
        player.transform.parent = PlayerSpawnTransform;
        Instance.haveGetDoubleReward = false;//新关卡开启，双倍金币领取复位.
        settleMentViewModel.UpdateProperty("HaveGetDoubleReward");
        cameraFollower.ResetCamera();

        // Refreshed after the new player has been spawned.
        ballMoveController = GameObject.FindGameObjectWithTag("Player").GetComponent<BallMoveController>();
    }

   /// <summary>
    /// 设置当前关卡背景天空盒子图.
    /// </summary>
    public void SetLevelSkyBox(int levelID)
    {
        LevelData levelData;
        // The level's LevelType selects a color entry that supplies the sky material path and the
        // fog and light hex colors.
        GameDataSet.Instance.levelDataDictionary.TryGetValue(levelID, out levelData);

        LevelColorData levelColorData;
        GameDataSet.Instance.levelColorDictionary.TryGetValue(levelData.LevelType, out levelColorData);

        Material skyMaterial = Resources.Load(levelColorData.SkyBoxPath) as Material;
        skyBox.material = skyMaterial;

        ChangeFogMaterial(levelColorData.FogColor, levelColorData.Fog_Color);
        ChangeLightMaterial(levelColorData.LightMainColor, levelColorData.LightGlowColor);
    }

    /// <summary>
    /// 改变迷雾外观，颜色加载.
    /// </summary>
    public void ChangeFogMaterial(string hexFogColor, string hexFog_Color)
    {
        Color fogColor;
        // The hex strings are stored without '#', so one is added for TryParseHtmlString. FogColor
        // goes to the _FogColor property, and Fog_Color goes to _Color.
        ColorUtility.TryParseHtmlString("#" + hexFogColor, out fogColor);

        Color fog_Color;
        ColorUtility.TryParseHtmlString("#" + hexFog_Color, out fog_Color);
        
        fogMaterial.SetColor("_Color", fog_Color);
        fogMaterial.SetColor("_FogColor", fogColor);
    }


    public void ChangeMirrorMaterial()
    {


    }

    /// <summary>
    /// 改变灯光材质.
    /// </summary>
    public void ChangeLightMaterial(string main, string glow)
    {
        Color mainColor;
        // The main color goes to _Color and the glow color to _MKGlowColor. Both inputs are hex
        // strings without the '#'.
        ColorUtility.TryParseHtmlString("#" +main, out mainColor);

        Color glowColor;
        ColorUtility.TryParseHtmlString("#" + glow, out glowColor);

        lightMaterial.SetColor("_Color", mainColor);
        lightMaterial.SetColor("_MKGlowColor", glowColor);
    }
    /// <summary>
    /// 加载游戏玩家内容.
    /// 
    /// </summary>
    public void LoadPlayerData()
    {
        // Each call spawns a new Player1 instance from Resources at the spawn point's origin and
        // replaces the player and playerTransform references.
        var playerPrefab = Resources.Load("Player/Player1",typeof(GameObject));
        player = Instantiate(playerPrefab, PlayerSpawnTransform) as GameObject;
        player.transform.localPosition = Vector3.zero;
        playerTransform = player.transform;
        //头像材质替换.
        MeshRenderer playerMesh = playerTransform.GetComponent<MeshRenderer>();

        SetAvatar(playerMesh);
    }

    public void SetAvatar(MeshRenderer playerMesh)
    {
        // The material stays unchanged when the mesh is missing or the current avatar ID has no
        // data entry.
        if (playerMesh == null)
        {
            Debug.Log("Have no searching the playerMesh.");
            return;
        }
        //头像材质替换.
        string avatarID = PlayerCharacter.Instance.CurrentAvatar;
        
        AvatarData data;
        if (!GameDataSet.Instance.avatarDataDictionary.TryGetValue(avatarID, out data))
        {
            Debug.Log("Invalid avatarID.LoadPlayerData");
            return;
        }
        playerMesh.material = Resources.Load(data.MaterialPath) as Material;
    }

    /// <summary>
    /// 过关之后的特效.
    /// </summary>
    public void PlayTriumphEffect()
    {
        // The effect is activated and moved to the ball before it plays. ClearTriumphEffect hides
        // it again when InGame starts.
        triumphEffect.gameObject.SetActive(true);
        Vector3 targetVector = ballMoveController.transform.position;
        triumphEffect.gameObject.transform.position = targetVector;
        triumphEffect.gameObject.GetComponent<ParticleSystem>().Play();
    }

    public void ClearTriumphEffect()
    {
        triumphEffect.gameObject.SetActive(false);
    }

    /// <summary>
    /// 碰撞场景地板的特效.
    /// </summary>
    public void PlayCollideFloorEffect()
    {
        // Placed at the ball's position at the moment of the call.
        Vector3 targetVector = ballMoveController.transform.position;
        fallingCollideEffect.gameObject.transform.position = targetVector;

        fallingCollideEffect.gameObject.GetComponent<ParticleSystem>().Play();
    }

    public void ClearCollideFloorEffect()
    {
        fallingCollideEffect.gameObject.GetComponent<ParticleSystem>().Clear();


    }


    /// <summary>
    /// 碰撞场景大墙面的特效。
    /// </summary>
    /// <param name="pos"></param>
    public void PlayCollideWallEffect(Vector3 pos)
    {
       

        // Placed at the given contact position rather than at the ball.
        collideEffect.gameObject.transform.position = pos;

        collideEffect.gameObject.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// 暂停游戏.
    /// </summary>
    public void PauseGame()
    {
        // A zero time scale also freezes timer in UpdateTimeConsume.
        Time.timeScale = 0;
    }

    /// <summary>
    /// 继续游戏.
    /// </summary>
    public void ResumeGame()
    {
        Time.timeScale = 1;
    }

    /// <summary>
    /// 开启MK特效.
    /// </summary>
    /// <param name="itemName"></param>
    public void EnableMk(string itemName)
    {
        MKGlowFree mk;
        // Accepts only the three keys from InitializeGlowDic; any other name is logged and
        // ignored.
        if (!mkGlowDictionary.TryGetValue(itemName, out mk))
        {
            Debug.Log("Incorrect itemName!");
            return;
        }

        mk.enabled = true;
    }

    /// <summary>
    /// 关闭MK特效.
    /// </summary>
    /// <param name="itemName"></param>
    public void DisableMK(string itemName)
    {
        MKGlowFree mk;
        // Uses the same keys as EnableMk, and unknown names are ignored the same way.
        if (!mkGlowDictionary.TryGetValue(itemName, out mk))
        {
            Debug.Log("Incorrect itemName!");
            return;
        }
        mk.enabled = false;
    }
}
