/*
 * Builds the collection's home screen, which shows the mini-game entries listed in a
 * comma-separated config string, or loads a game directly when only one entry remains. The
 * constructor checks the signature and starts the async UI load. It registers rewarded-video
 * listeners and polls ad readiness every 2 seconds. Once the UI is ready, uiComplete sets up the
 * pay panel and schedules SetEvent, which filters the config and fills list n40 with the entries.
 * A click goes through goGame: a locked entry (PlayerPrefs "main"+id equal to 1) needs a rewarded
 * video, and an unlocked one calls a go* launcher that dispatches LoadScene and clears every event
 * listener.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using FairyGUI;
using LitJson;
using UnityEngine;
using DW;

public class MainSceneSp : BaseSprite
{
    //上一次返回的id
    private string Id;
    /// <summary>
    /// Replacement config written on iOS by SetConfig once the current time is past a fixed date.
    /// </summary>
    private string MainTime = "1,4,5,9";
    //判断是否购买（1已购买，0未购买）
    private int IsPay;
    //当前平台
    private string Platform;
    /// <summary>
    /// Set by the award_video_ready_* events that answer the 2-second readiness poll; goGame reads
    /// it to choose between playing the video and showing a tip.
    /// </summary>
    private bool Aaward_video;
    /// <summary>
    /// Set by each launcher before its scene loads; goJumpBall and goIXBEDOR both set 3.
    /// </summary>
    public int gameIndex;
    public string config;
    private GObject Hint;
    //游戏按钮置灰数组
    string[] SaveName = new string[] {
        "",
        "shqqV",
        "QqdlItem",
        "GttqItem",
        "gxqdzzV",
        "ppdfkV",
        "shqqV",
        "GqfkItem",
        "YqrdItem",
        "ixbedorV",
    };
    //游戏按钮动画数组
    int[] DongHua = { 100, 1, 100, 100, 2, 1, 100, 100, 100, 2 };
    //true英文false中文名字对应
    int[] NameIndex = { 100, 4, 100, 100, 1, 2, 100, 100, 100, 3 };
    /// <summary>
    /// Static list of the list items filled by SetEvent in multi-game mode; position i matches
    /// position i of the filtered config, which GetHomeItem relies on.
    /// </summary>
    private static List<GObject> gobj;
    //动画次数
    private int PlayEnd;
    //跳转场景id
    private int GameIndes;
    /// <summary>
    /// Download entries from CopyFile, refreshed on every UpdateSchedule call and indexed by
    /// UpdateDown.
    /// </summary>
    private List<SaveDownload> Download;
    /// <summary>
    /// If the signature check fails, the constructor returns before any UI, ad poll or listener is
    /// created, so the scene stays empty.
    /// </summary>
    public MainSceneSp()
    {
        GRoot.inst.SetContentScaleFactor(640, 1134);
        //验证签名
        if (!SignatureVerify.IsCorrect())
        {
            Debug.Log("SignatureVerify Is NOT Correct");
            return;
        }

        //启用Key事件
        AndroidManager.SetKeyEnable();

        //设置FPS
        Application.targetFrameRate = 60;


        //获取上一次返回的id
        Id = AndroidManager.GetObjId();
        Debug.Log("当前id为" + Id);
        //获取初始场景配置
        config = AndroidManager.GetSceneIndex();
        Debug.Log("当前初始场景id: " + config);
        //获取是否购买
        IsPay = PlayerPrefs.GetInt("IsPay", 0);
        // uiComplete runs only after the package loads, so mainView is not usable in the rest of
        // the constructor.
        createUIAsync("MainScene", "MainUI", uiComplete);
        PayManager.heng = 640;
        PayManager.shu = 1136;
        PayManager.isIXBEDORScene = false;
        // Platform becomes part of every bundle path in the launchers; platforms other than
        // Android and iOS reuse the Android folder.
        if (Application.platform == RuntimePlatform.Android)
        {
            Platform = "Android";
            Debug.Log("当前Android平台");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("当前IOS平台");
            Platform = "IOS";
            SetConfig();
        }
        else
        {
            Platform = "Android";
        }
        // The readiness check gives no direct result; the answer arrives later as one of the two
        // award_video_ready_* events registered below.
        doLoop(2, check_award_video_ready);
        EventManager.GetInstance.AddEventListener("award_video_ready_fail", award_video_ready_fail);
        EventManager.GetInstance.AddEventListener("award_video_ready_success", award_video_ready_success);
        EventManager.GetInstance.AddEventListener("award_video_video_fail", award_video_video_fail);
        EventManager.GetInstance.AddEventListener("award_video_video_success", award_video_video_success);
    }
    private void check_award_video_ready(object c)
    {
        ADManager.Instance.IsAdReady("award_video");
    }
    void award_video_ready_fail(object c)
    {
        Aaward_video = false;
    }
    void award_video_ready_success(object c)
    {
        Aaward_video = true;
    }
    void award_video_video_fail(object c)
    {
        Debug.Log("播放失败解锁关卡失败");
    }
    void award_video_video_success(object c)
    {
        Debug.Log("播放失败解锁关卡成功");
        // A finished video unlocks the entry whose id goGame stored in GameIndes.
        OpenSucceed();
    }
    private void SetConfig()
    {
        Debug.Log(DateTime.Now + "当前系统时间");
        DateTime timeold = System.Convert.ToDateTime("2019/8/10");
        // DateTime.CompareTo returns -1 when the fixed date is earlier than now, so the switch to
        // MainTime happens only after that date and is then also saved to PlayerPrefs.
        int flag = timeold.CompareTo(System.DateTime.Now);
        Debug.Log(flag + "<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
        if (flag == -1)
        {
            config = MainTime;
            PlayerPrefs.SetString("config", config);
        }
        
    }

    private void SetTopGameVisible( bool isVisible )
    {
        GComponent topCom = mainView.GetChild( "n71" ).asCom;
        topCom.visible = isVisible;

        GObject gameListCom = mainView.GetChild( "n40" );
        // Keeps the gap below list n40 unchanged. Example: parent height 1134, y 300, height 700
        // gives a gap of 134. When hidden, y becomes 120 and height becomes 1134 - 120 - 134 =
        // 880.
        float oldBottomH = gameListCom.parent.height - gameListCom.y - gameListCom.height;
        {
            // 重设下方列表的起始Y值、高度
            if ( isVisible )
            {
                Debug.Log( "@@@@@@@@@@@@@@@@@@@@@@@@@@ @" );
                // When the top frame is shown, the list starts 10 units below its bottom edge.
                gameListCom.y = topCom.y + topCom.height + 10.0f;
            }
            else
            {
                Debug.Log( "@@@@@@@@@@@@@@@@@@@@@@@@@@@" );
                gameListCom.y = 120.0f;
            }
            gameListCom.height = gameListCom.parent.height - gameListCom.y - oldBottomH;
        }
    }

    /// <summary>
    /// Wires the top frame to goAxeHit and places a spine prefab into its "effect" graph. It then
    /// shows the frame and calls SetTopGameVisible(true) so the list moves below it.
    /// </summary>
    private void SetCgqxj(){
        GComponent topCom = mainView.GetChild( "n71" ).asCom;

        //顶框点击
        topCom.onClick.Set( goAxeHit );
        
        //设置顶框的spine特效
        GameObject anim2 = GameObject.Instantiate<GameObject>( 
            Resources.Load<GameObject>( "axehit_anim_logo" ) );
        GGraph slotSpine = topCom.GetChild( "effect" ).asGraph;
        slotSpine.SetPivot( 0.5f, 0.5f );
        // The graph's own display object is disposed and replaced by a GoWrapper around the
        // instantiated prefab; the scale of 100 sizes the prefab for the UI layer.
        slotSpine.displayObject.Dispose();
        slotSpine.SetNativeObject( new GoWrapper( anim2 ) );
        anim2.transform.localPosition = new Vector3( 0, 0, 100f );
        anim2.transform.localScale = new Vector3( 100f, 100f, 100f );
        anim2.transform.localRotation = Quaternion.identity;

        topCom.visible = true;
        SetTopGameVisible( true );
    }
    /// <summary>
    /// Runs once the MainUI package has loaded. It starts with the top frame and the first 8 list
    /// items hidden; SetEvent shows only the items it fills.
    /// </summary>
    private void uiComplete(object _data)
    {
        SetTopGameVisible( false );

        for ( int i = 0; i < 8; i++ )
        {
            mainView.GetChild( "n40" ).asCom.GetChildAt( i ).asCom.visible = false;
        }
        //初始化语言
        SetLanguages("Saveball");
        string[] arr = config.Split(',');
        //收费后删掉高度
        doOnce(1, resetList);
        Debug.Log(PayManager.getDefaultFeeInfo() + "支付 准备成功");
        // The buy button n21 is hidden when the purchase is already recorded or when PayManager
        // reports no fee info.
        if (IsPay == 1 || !PayManager.getDefaultFeeInfo())
        {
            mainView.GetChild("n21").visible = false;
        }
        mainView.GetChild("n21").onClick.Add(OpenPayUi);
        mainView.GetChild("n34").visible = false;
        Hint = mainView.GetChild("n47").asCom;
        Hint.visible = false;
        //展示游戏
        doOnce(0.2f, SetEvent);
        IconPushManager.getInst().BindUI( mainView.GetChild( "n44" ).asCom, null, null );
        if (GameDefines.getConfigFromServer)
        {
            // The server request runs only on Android and only when the stored id differs from the
            // sentinel text. resetConfig writes the reply to PlayerPrefs, so it takes effect the
            // next time config is read from there.
            if (Application.platform == RuntimePlatform.Android && "获取为空项目id" != Id)
            {
                Debug.Log("获取后台id");
                WebManager.getInst().httpGet("https://api.iconpush.example/wxIconPush?appid=" + Id, resetConfig);
            }
        }



        // These listeners are added after the launchers' RemoveAllEvent could run, because this
        // callback only runs when the home UI is created.
        EventManager.GetInstance.AddEventListener("1Pay_success", SetButton);
        EventManager.GetInstance.AddEventListener("UpdateSchedule", UpdateSchedule); 

    }
    private void OpenPayUi(){
        mainView.GetChild("n34").visible = true;
        mainView.GetChild("n22").visible = true;
        mainView.GetChild("n30").onClick.Add(Purchase);
        mainView.GetChild("n33").onClick.Add(CloseUi);
    }
    private void Purchase(){
        //调用支付
        AndroidManager.OrderPay(1);
        Debug.Log("点击购买按钮");
    }
    private void CloseUi(){
        mainView.GetChild("n34").visible = false;
        mainView.GetChild("n22").visible = false;
    }
    /// <summary>
    /// Called on "1Pay_success": hides the buy button and both pay panels, and removes both
    /// listeners so later events do nothing here.
    /// </summary>
    private void SetButton(object obj){
        mainView.GetChild("n21").visible = false;
        mainView.GetChild("n34").visible = false;
        mainView.GetChild("n22").visible = false;

        EventManager.GetInstance.RemoveEventListener("1Pay_success", SetButton);
        EventManager.GetInstance.RemoveEventListener("UpdateSchedule", UpdateSchedule);
    }
    private void Launch_engine()
    {
        Debug.Log("发送进入引擎事件");
        AndroidManager.Init();
        ADManager.Instance.TJCustomEvent("launch_engine");

    }
    private void Enter_home()
    {
        Debug.Log("发送进入合集主页事件");
        ADManager.Instance.TJCustomEvent("enter_home");
    }
    /// <summary>
    /// ADInstance.Instance.IsEngine is false only on the first entry; it is set to true at the end,
    /// so the launch_engine and enter_home events fire once per run.
    /// </summary>
    private void SetEvent(object param = null)
    {
        Debug.Log("SetEvent ...");
        gobj = new List<GObject>();
        if (SetLanguage.Instance.Language)
        {
            Debug.Log("Language ...");
            // Language true selects English, per the NameIndex comment; the English layout moves
            // the list to y 200 and switches entry 9 to the third Hot animation.
            mainView.GetChild("n40").asCom.y = 200f;
            DongHua[9] = 3;       
        }
        List<string> strings_ok = new List<string> { "6" };
        string[] replaceConfig;
        if (!ADInstance.Instance.IsEngine)
        {
            Launch_engine();
        }
        // The PlayerPrefs copy wins over the field, so a config saved by resetConfig or SetConfig
        // is the one used.
        config = PlayerPrefs.GetString("config", config);
        string[] mainArr1 = config.Split(',');
        List<string> mainConfig = new List<string>();
        for (int i = 0; i < mainArr1.Length; i++)
        {
            // Only entries equal to "6" survive the filter, and the filtered string is saved back.
            // For example, "1,4,5,6" becomes "6", so the single-game branch runs.
            if (strings_ok.Contains(mainArr1[i]))
            {
                mainConfig.Add(mainArr1[i]);
            }
        }
        config = string.Join(",", mainConfig);
        PlayerPrefs.SetString("config", config);
        Debug.Log("config : " + config);
        replaceConfig = mainConfig.ToArray();



        // With exactly one entry the home list is skipped and SetSceeIndex loads that game at
        // once.
        if (replaceConfig.Length == 1)
        {
            Debug.Log("储存当前几个场景");
            PlayerPrefs.SetInt("SceneIndex", 1);
            SetSceeIndex(replaceConfig);
            PayManager.PlaqueAd = "level_fail"; 
            Debug.Log("单模式" + PayManager.PlaqueAd);
        }
        else
        {
            if (!ADInstance.Instance.IsEngine)
            {
                Enter_home();
            }
            PayManager.PlaqueAd = "game_fail";
            Debug.Log("多模式" + PayManager.PlaqueAd);
            PlayerPrefs.SetInt("SceneIndex", 0);
            for (int i = 0; i < replaceConfig.Length; i++)
            {
                // Each list child i holds the game id as its data; goGame parses that id back when
                // the child is clicked.
                mainView.GetChild("n40").asCom.GetChildAt(i).asCom.visible = true;
                int num = int.Parse(replaceConfig[i]);
                mainView.GetChild("n40").asCom.GetChildAt(i).data = num;
                mainView.GetChild("n40").asList.onClickItem.Add(goGame);
                gobj.Add(mainView.GetChild("n40").asCom.GetChildAt(i).asCom);
                if (i < 4)
                {
                    // 100 in DongHua and NameIndex marks ids with no value, so ids whose DongHua
                    // entry is 100 keep their Hot controller as it is. Example: id 4 gives Hot 2
                    // and NameIndex 1.
                    if (DongHua[num] != 100)
                    {
                        mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetController("Hot").selectedIndex = DongHua[num];
                    }
                    mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetController("NameIndex").selectedIndex = NameIndex[num];
                    if (SetLanguage.Instance.Language)
                    {
                        // In English, only names containing "V" get a title image, with the V
                        // removed. In Chinese every title uses the name without V plus "#CN", so
                        // id 4 "gxqdzzV" loads "gxqdzz#CN". The n42 icon below always uses the
                        // full name.
                        if (SaveName[num].Contains("V"))
                        {
                            mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n53").asLoader.url = UIPackage.GetItemURL("MainScene", SaveName[num].Replace("V", ""));
                        }
                    }
                    else
                    {
                        mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n53").asLoader.url = UIPackage.GetItemURL("MainScene", (SaveName[num].Replace("V", "") + "#CN"));
                    }
                }
                mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n42").asLoader.url = UIPackage.GetItemURL("MainScene", (SaveName[num]));
                // Items 2 and 3 start paused, and items 0 and 1 play frames 0 to 12 once. Items 0
                // and 2 report their end to onPlayEnd, which alternates the two pairs.
                if (i == 2 || i == 3)
                {
                    mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n42").asLoader.movieClip.playing = false;
                }
                else
                {
                    mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
                }
                if (i == 0 || i == 2)
                {
                    mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("n42").asLoader.movieClip.onPlayEnd.Add(onPlayEnd);
                }
                // A game is locked unless PlayerPrefs "main"+id is 0. The default 1 means locked,
                // and turning off red packages unlocks all entries.
                int playRed = PlayerPrefs.GetInt("main" + replaceConfig[i], 1);
                if (!GameDefines.isRedPackageEnable)
                {
                    playRed = 0;
                }
                if (playRed == 1)
                {
                    GameObject anim3 = GameObject.Instantiate<GameObject>(
                        Resources.Load<GameObject>("MainRed"));
                    GGraph slotSpine = mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("hei").asGraph;
                    slotSpine.displayObject.Dispose();
                    slotSpine.SetNativeObject(new GoWrapper(anim3));
                    anim3.transform.localPosition = new Vector3(0, 0, 0);
                    anim3.transform.localScale = new Vector3(100f, 100f, 100f);
                    anim3.transform.localRotation = Quaternion.identity;
                }
                // The MainRed controller mirrors the lock state; SetGuidance and OpenSucceed read
                // it back per item.
                mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetController("MainRed").selectedIndex = playRed;
            }
            mainView.GetChild("n40").asList.foldInvisibleItems = true;
            mainView.visible = true;
            //调用安卓插屏广告展示
            AndroidManager.FinishName("HJ");
        }
        ADInstance.Instance.IsEngine = true;
        SetGuidance();
        // The gold update is broadcast 2 s later.
        doOnce(2f,(object  c)=> {
            EventManager.GetInstance.DispatchEvent(MainEventName.MAIN_UPDATE_GOLD, null);
        });
    }

    /// <summary>
    /// Puts the "yd" prefab on the first item whose MainRed controller is 1, then stops, so at most
    /// one locked entry shows the guide.
    /// </summary>
    private void SetGuidance()
    {
        config = PlayerPrefs.GetString("config", config);
        string[] arrstr = config.Split(',');
        for (int i = 0; i < arrstr.Length; i++)
        {
            if (mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetController("MainRed").selectedIndex == 1)
            {
                GameObject anim4 = GameObject.Instantiate<GameObject>(
                    Resources.Load<GameObject>("yd"));
                GGraph slotSpine = mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetChild("hei1").asGraph;
                slotSpine.displayObject.Dispose();
                slotSpine.SetNativeObject(new GoWrapper(anim4));
                anim4.transform.localPosition = new Vector3(0, 0, 0);
                anim4.transform.localScale = new Vector3(100f, 100f, 100f);
                anim4.transform.localRotation = Quaternion.identity;
                return;
            }
        }
    }
    /// <summary>
    /// The counter's parity picks the pair to restart. Odd counts replay items 2 and 3, even counts
    /// replay items 0 and 1. Since items 0 and 2 report their end, the pairs take turns.
    /// </summary>
    private void onPlayEnd()
    {
        PlayEnd++;
        if (PlayEnd % 2 != 0)
        {
            mainView.GetChild("n40").asCom.GetChildAt(2).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
            mainView.GetChild("n40").asCom.GetChildAt(3).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
            mainView.GetChild("n40").asCom.GetChildAt(2).asCom.GetChild("n42").asLoader.movieClip.playing = true;
            mainView.GetChild("n40").asCom.GetChildAt(3).asCom.GetChild("n42").asLoader.movieClip.playing = true;
        }
        else
        {
            mainView.GetChild("n40").asCom.GetChildAt(0).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
            mainView.GetChild("n40").asCom.GetChildAt(1).asCom.GetChild("n42").asLoader.movieClip.SetPlaySettings(0, 12, 1, 0);
            mainView.GetChild("n40").asCom.GetChildAt(0).asCom.GetChild("n42").asLoader.movieClip.playing = true;
            mainView.GetChild("n40").asCom.GetChildAt(1).asCom.GetChild("n42").asLoader.movieClip.playing = true;
        }
    }
    private void resetList(object param)
    {
        Debug.Log("互推数量为"+AndroidManager.GetIconCount());

        // With no cross-promotion icons, child "list" grows by 43 to take the space.
        if (AndroidManager.GetIconCount() == 0)
        {
            mainView.GetChild("list").height += 43;
        }

    }
    private void resetConfig(JsonData data)
    {
        Debug.Log("获取当前项目id成功"+data);
        // The reply is used only when both gameConfig and gameConfig.config exist; anything else
        // leaves config unchanged.
        if (((IDictionary)data).Contains("gameConfig") && ((IDictionary)data["gameConfig"]).Contains("config"))
        {
            // Appending "" turns the JSON value into its string form before it is saved.
            config = data["gameConfig"]["config"] + "";
            Debug.Log(config);
            PlayerPrefs.SetString("config", config);
        }

    }
    /// <summary>
    /// 存储配置变量
    /// </summary>
    /// <param name="arr"></param>
    private void SetSceeIndex(string[] arr)
    {
        // Maps the single remaining config id to its launcher with the same ids 1 to 9 as goGame;
        // any other id loads nothing.
        RedpacketMain.Close();
        if (int.Parse(arr[0]) == 1)
        {
            Debug.Log("守护球球");
            goSaveBall();
            MoveScript.diamondUi = null;
        }
        else if (int.Parse(arr[0]) == 2)
        {
            Debug.Log("球球掉落");
            goFallBall();
        }
        else if (int.Parse(arr[0]) == 3)
        {
            Debug.Log("高台跳球");
            goJumpBall();
        }
        else if (int.Parse(arr[0]) == 4)
        {
            Debug.Log("滚雪球大作战");
            goRollBall();
        }
        else if (int.Parse(arr[0]) == 5)
        {
            Debug.Log("砰砰打方块");
            goHitBall();
        }
        else if (int.Parse(arr[0]) == 6)
        {
            Debug.Log("球球冲冲冲");
            goRunBall();

        }
        else if (int.Parse(arr[0]) == 7)
        {
            Debug.Log("钢琴方块");
            GoPiano();
        }
        else if (int.Parse(arr[0]) == 8)
        {
            Debug.Log("一球入洞");
            GoHoleBall();
        }
        else if (int.Parse(arr[0]) == 9)
        {
            Debug.Log("球球穿迷宫");
            goIXBEDOR();
        }
    }
    private void HintY()
    {
        Debug.Log("设置当前飘字完成");
        Hint.visible = false;
    }
    /// <summary>
    /// 看视频解锁
    /// </summary>
    private void OpenSucceed()
    {
        // Records the video unlock for GameIndes, refreshes the MainRed state of every entry in
        // config order, and moves the guide to the next locked entry.
        Debug.Log("观看完成" + GameIndes);
        new HongbaoCoinUnlockGameWin();
        PlayerPrefs.SetInt("main" + GameIndes, 0);
        string[] arr = config.Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            int Playred = PlayerPrefs.GetInt("main" + arr[i], 1);
            mainView.GetChild("n40").asCom.GetChildAt(i).asCom.GetController("MainRed").selectedIndex = Playred;
        }
        SetGuidance();
    }
    /// <summary>
    /// 点击跳转游戏
    /// </summary>
    /// <param name="context"></param>
    private void goGame(EventContext context)
    {
        // The clicked item's data is the game id; Udata is that id minus 1, so id 6 gives Udata 5
        // and goRunBall.
        GComponent item = (GComponent)context.data;
        Debug.Log(item.data.ToString());
        int Udata = int.Parse(item.data.ToString()) - 1;
        Debug.Log("当前点击下标：" + Udata);
        if (PlayerPrefs.GetInt("main" + int.Parse(item.data.ToString()), 1) == 1)
        {
            GameIndes = int.Parse(item.data.ToString());
            Debug.Log("需要看广告解锁" + GameIndes);
            // A locked entry never opens its game here. Play waits for award_video_video_success
            // to unlock it, after which the player must click again.
            if (Aaward_video)
            {
                ADManager.Instance.OpenAd("award_video");
            }
            else
            {
                new TipUI(0, "广告没有准备好");
            }

        }
        else
        {
            Debug.Log("删掉aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa");
            //删除banner管理
            MonoBehaviour.Destroy(GameObject.Find("ADManager"));
            RedpacketMain.Close();
            //检测是否是海外项目
            if (SetLanguage.Instance.Language)
            {
                //拦截此入口
                if (int.Parse(item.data.ToString()) == 9)
                {
                    Debug.Log("当前海外版本");
                    return;
                }
            }
            ADInstance.Instance.IsScene = true;
            TimeManager.Instance.PlayTime();
            Debug.Log("删掉aaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaaa " + Udata);
            // Udata 0 to 8 maps to the launchers, each followed by a game_in ad. Any other value
            // loads nothing.
            switch (Udata)
            {
                case 0:
                    goSaveBall();
                    ADManager.Instance.OpenAd("game_in");
                    MoveScript.diamondUi = null;
                    break;
                case 1:
                    goFallBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 2:
                    goJumpBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 3:
                    goRollBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 4:
                    goHitBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 5:
                    goRunBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 6:
                    GoPiano();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 7:
                    GoHoleBall();
                    ADManager.Instance.OpenAd("game_in");
                    break;
                case 8:
                    goIXBEDOR();
                    ADManager.Instance.OpenAd("game_in");
                    PayManager.isIXBEDORScene = true;
                    break;

            }
        }


    }
    /// <summary>
    /// Finds the list item for a game id by its position in the saved config. It returns null when
    /// the id is absent or gobj is shorter, as in single-game mode, where gobj stays empty.
    /// </summary>
    private GObject GetHomeItem(string str)
    {
        config = PlayerPrefs.GetString("config", config);
        string[] arr = config.Split(',');
        int index = Array.IndexOf(arr, str);
        if (index != -1 && index < gobj.Count)
        {
            return gobj[index];
        }
        return null;

    }
    /// <summary>
    /// Handles at most the first seven download entries, indices 0 to 6; extra entries are not
    /// shown.
    /// </summary>
    private void UpdateSchedule(object obj)
    {
        Download = CopyFile.Ins.GetDownPath();
        if (Download.Count > 0)
        {
            UpdateDown(0);
        }
        if (Download.Count > 1)
        {
            UpdateDown(1);
        }
        if (Download.Count > 2)
        {
            UpdateDown(2);
        }
        if (Download.Count > 3)
        {
            UpdateDown(3);
        }
        if (Download.Count > 4)
        {
            UpdateDown(4);
        }
        if (Download.Count > 5)
        {
            UpdateDown(5);
        }
        if (Download.Count > 6)
        {
            UpdateDown(6);
        }
    }
    private void UpdateDown(int index)
    {
        GObject item = GetHomeItem(Download[index].GetGameIndex);

        if (item == null)
        {
            return;
        }
        // While GetDownSize is below 1, the "jidu" image fill shows 1 minus the size, so 0.3 shows
        // 0.7. The fill changes only while the Down controller is not 0. At 1 or more, Down is set
        // to 0.
        if (Download[index].GetDownSize() < 1f)
        {
            if (item.asCom.GetController("Down").selectedIndex != 0)
            {
                item.asCom.GetChild("jidu").asImage.fillAmount = 1f - Download[index].GetDownSize();
                Debug.Log(1f - Download[index].GetDownSize() + "刷新" + Download[index].GetFileSuffixes());
            }
        }
        else
        {
            item.asCom.GetController("Down").selectedIndex = 0;
        }

    }
    private void goAxeHit()
    {
        MonoBehaviour.Destroy(GameObject.Find("ADManager"));
        RedpacketMain.Close();
        // Every launcher switches controller c1 to 1 and resets the progress bar before
        // dispatching LoadScene. The scene string has a bundle part before "%" and the scene after
        // it, with an empty bundle part for scenes like this one.
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "%Game/AxeHit/Scenes/MainMenu");
        // RemoveAllEvent also drops this screen's own listeners, so any listener a game needs,
        // like ReturnHomeOpem in GoPiano, must be added after this call.
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.FinishName("ftdzz");
        TimeManager.Instance.SetName("ftdzz");
        TimeManager.Instance.GetSameDay("ftdzz");
        ADManager.Instance.TJCustomEvent("enter_ftdzz");
    }
    private void GoHoleBall()
    {
        Debug.Log("点击到了一球入洞");
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/HoleBallBundle/holeball.unity3d%Game/HoleBall/Scenes/Start");
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.FinishName("yqrd");
        TimeManager.Instance.SetName("yqrd");
        TimeManager.Instance.GetSameDay("yqrd");
        ADManager.Instance.TJCustomEvent("enter_yqrd");
    }
    private void GoPiano()
    {
        Debug.Log("点击到了钢琴方块");
        //回收banner
        ADManager.Instance.CloseAd("banner");
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/PianoGameBundle/pianogame.unity3d%ScenesManager");
        EventManager.GetInstance.RemoveAllEvent();
        // 钢琴方块的主页按钮出现时，显示返回合集的按钮
        EventManager.GetInstance.AddEventListener("ReturnHomeOpem", (object data) => { new ReturnHome(); });
        AndroidManager.FinishName("gqfk");
        TimeManager.Instance.SetName("gqfk");
        TimeManager.Instance.GetSameDay("gqfk");
        ADManager.Instance.TJCustomEvent("enter_gqfk");
    }
    private void goRollBall()
    {
        gameIndex = 1;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/RollBallBundle/rollball.unity3d%Main");
        EventManager.GetInstance.RemoveAllEvent();
        AdEvent_RollBall.initEvent();
        AndroidManager.FinishName("gxqdzz");
        TimeManager.Instance.SetName("gxqdzz");
        TimeManager.Instance.GetSameDay("gxqdzz");
        ADManager.Instance.TJCustomEvent("enter_gxqdzz");
    }
    private void goJumpBall()
    {
        MonoBehaviour.Destroy(GameObject.Find("ADManager"));
        RedpacketMain.Close();
        gameIndex = 3;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "%Game/JumpBall/Scenes/MainScene");
        EventManager.GetInstance.RemoveAllEvent();
        AdEvent_JumpBall.initEvent();
        AndroidManager.FinishName("gttq");
        TimeManager.Instance.SetName("gttq");
        TimeManager.Instance.GetSameDay("gttq");
        ADManager.Instance.TJCustomEvent("enter_gttq");
    }
    private void goFallBall()
    {
        // Gravity is reset to the standard downward 9.8 before this game loads.
        Physics.gravity = new Vector3(0, -9.8f, 0);
        gameIndex = 2;

        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/FallBallBundle/fallball.unity3d%Menu");
        EventManager.GetInstance.RemoveAllEvent();
        Game.FallBall.Game.Scripts.AdEvent_FallBall.initEvent();
        //调用安卓插屏广告展示
        AndroidManager.FinishName("qqdl");
        TimeManager.Instance.SetName("qqdl");
        TimeManager.Instance.GetSameDay("qqdl");
        ADManager.Instance.TJCustomEvent("enter_qqdl");
    }
    private void goSaveBall()
    {
        // The time scale is reset to 1 before this game loads.
        Time.timeScale = 1;
        gameIndex = 0;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/SaveBallBundle/saveball.unity3d%StartScene");
        EventManager.GetInstance.RemoveAllEvent();
        //调用安卓插屏广告展示
        AndroidManager.FinishName("shqq");
        // The strings source is set again for this game, as in uiComplete.
        SetLanguages("Saveball");
        TimeManager.Instance.SetName("shqq");
        TimeManager.Instance.GetSameDay("shqq");
        ADManager.Instance.TJCustomEvent("enter_shqq");
    }
    private void goHitBall()
    {
        gameIndex = 4;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/HitBallBundle/hitball.unity3d%MainScene");
        EventManager.GetInstance.RemoveAllEvent();
        Game.HitBall.Scripts.AdEvent_HitBall.initEvent();
        //调用安卓插屏广告展示
        AndroidManager.FinishName("ppdfk");
        TimeManager.Instance.SetName("ppdfk");
        TimeManager.Instance.GetSameDay("ppdfk");
        ADManager.Instance.TJCustomEvent("enter_ppdfk");
    }
    private void goRunBall()
    {
        gameIndex = 5;
        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "%Game/RunBall/MainScene");
        EventManager.GetInstance.RemoveAllEvent();
        //调用安卓插屏广告展示
        AndroidManager.FinishName("qqccc");
        TimeManager.Instance.SetName("qqccc");
        TimeManager.Instance.GetSameDay("qqccc");
        ADManager.Instance.TJCustomEvent("enter_qqccc");
    }
    private void goIXBEDOR()
    {
        // Sets the same gameIndex as goJumpBall; goGame also sets PayManager.isIXBEDORScene for
        // this game.
        gameIndex = 3;

        mainView.GetController("c1").selectedIndex = 1;
        mainView.GetChild("bar").asProgress.value = 0;
        EventManager.GetInstance.DispatchEvent("LoadScene", "/" + Platform + "/IXBEDORBundle/ixbedor.unity3d%Menu");
        EventManager.GetInstance.RemoveAllEvent();
        AndroidManager.FinishName("ixbedor");
        TimeManager.Instance.SetName("ixbedor");
        TimeManager.Instance.GetSameDay("ixbedor");
        ADManager.Instance.TJCustomEvent("enter_ixbedor");
    }
    /// <summary>
    /// 设置语言
    /// </summary>
    /// <param name="path"></param>
    private void SetLanguages(string path)
    {
        string path1 = null;
        // Language false loads the Chinese strings XML and true loads the English one; the chosen
        // text becomes FairyGUI's strings source for packages.
        if (!SetLanguage.Instance.Language)
        {
            path1 = Resources.Load("Language/CN/SaveBallCN").ToString();
        }
        else
        {
            path1 = Resources.Load("Language/EN/SaveBallEN").ToString();
        }

        UIPackage.SetStringsSource(new FairyGUI.Utils.XML(path1));
    }
    /// <summary>
    /// Disposes the screen 0.25 s after the call instead of at once.
    /// </summary>
    public void hide()
    {
        doOnce(0.25f, onHide);
    }

    private void onHide(object param)
    {
        dispose();
    }
}
