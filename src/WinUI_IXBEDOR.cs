/*
 * Builds the end-of-level panel from the FairyGUI package asynchronously and wires its buttons
 * once uiComplete runs. The constructor subscribes to ad readiness and video results and asks
 * ADManager whether two reward ads are ready. It may also open an interstitial for the stored
 * level and places a native ad using the panel's 640×1136 design coordinates. Button handlers
 * advance the level stored in PlayerPrefs under "LevelIXBEDOR", return to the menu, replay, or
 * open the wheel panel; close and BackMenu undo the subscriptions made by initEvent and
 * uiComplete.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class WinUI_IXBEDOR : BaseSprite {
    private UIManager_IXBEDOR uiManager;

    private GComponent btn_home;
    private GButton btn_FreeTip;
    private GComponent btn_nextLevel;
    private GTextField Tex_levelNum;
    private GImage img_nativePic;
    private GComponent btn_rotaPanel;

    private GComponent btn_again;
    private int IsPay;
    /// <summary>
    /// Index 0 is the grand-prize reward ad, 1 the interstitial checked per level and 2 the wheel
    /// reward ad; event names are built as name + "_ready_success" and similar.
    /// </summary>
    private string[] AdNames = new string[] { "dj_mfzs", "level_win", "rotary_mfzs" };
    private bool isHome_mfzs_check_success;

    /// <summary>
    /// Design resolution of the UI package in pixels; OpenYuanSheng divides by these values to
    /// scale design coordinates to the screen.
    /// </summary>
    public class WINSIZE {
        public static int width = 640;
        public static int height = 1136;
    }
    public class YuanShengPic
    {
        public static int width = 512;
        public static int height = 288;
    }

    public WinUI_IXBEDOR() {
        createUIAsync("MainView_IXBEDOR", "WinUI", uiComplete);

        initEvent();
        //预加载广告  //大奖
        ADManager.Instance.IsAdReady(AdNames[0]);
        //转盘
        ADManager.Instance.IsAdReady(AdNames[2]);
        // The interstitial opens only when AndroidManager allows "level_win" at the stored level.
        if (AndroidManager.isAdBeOpenInLevel(AdNames[1], PlayerPrefs.GetInt("LevelIXBEDOR")))
        {
            //插屏
            ADManager.Instance.OpenAd(AdNames[1]);
        }
        ADOpenYuanSheng();
    }

    private void ADOpenYuanSheng()
    {
        float x = img_nativePic.x;
        
        float y = img_nativePic.y;

        float defaultRV = 0.563f;
        // The y position is stretched by the GRoot aspect ratio divided by 0.563. At 640×1136 that
        // ratio is about 0.5634, so y stays nearly unchanged, while a 720×1136 layout raises y by
        // about 12.6 percent.
        int ysY = (int)(GRoot.inst.width / ((float)GRoot.inst.height) / defaultRV * y);
        OpenYuanSheng("yuans", (int)img_nativePic.width, (int)img_nativePic.height, (int)x, ysY);
    }

    //占位符尺寸比例
    private void OpenYuanSheng(string name, int width, int height, int x, int y) {

        // Integer maths truncates each result. On a 1080×1920 screen with GRoot at 640×1136, a
        // 512×288 placeholder becomes 864 pixels wide and 486 high: width scales by
        // Screen.width/640, and height by Screen.height times the GRoot aspect over 640.
        int adWidth = width * Screen.width / WINSIZE.width;
        int adHeight = (int)(((float)height) * Screen.height * GRoot.inst.width / ((float)GRoot.inst.height * WINSIZE.width));

        int adX = x * Screen.width / WINSIZE.width;

        // x uses the 640 width and y the 1136 height, so both positions stay proportional to the
        // screen.
        int adY = y * Screen.height / WINSIZE.height;

        ADManager.Instance.OpenAdYuanSheng(name, adWidth, adHeight, adX, adY);
    }

    public bool CanOpenPlaque(int level, int pos)
    {
        // Returns false for every level and position.
        return false;
    }

    public void uiComplete(object _data) {
        Debug.Log("WinuiComplete");
        // Stops play and flags the ball as moving before binding any button.
        GameManager_IXBEDOR.isPlaying = false;
        BallMove.Instance.ismoving = true;
        btn_home = mainView.GetChild("btn_home").asCom;
        btn_home.onClick.Add(btn_HomeOnClick);
        btn_nextLevel = mainView.GetChild("btn_nextLevel").asCom;
        btn_nextLevel.onClick.Add(btn_nextLevelOnClick);
        btn_rotaPanel = mainView.GetChild("btn_rotaPanel").asCom;
        btn_rotaPanel.onClick.Add(btn_rotaPanelLevelOnClick);
        // The wheel button starts hidden; a later rotary_mfzs ready-success event makes it
        // visible.
        zhuanpan_check_fail(null);
        btn_again = mainView.GetChild("btn_again").asCom;
        btn_again.onClick.Add(btn_againOnClick);
        Tex_levelNum = mainView.GetChild("LevelInfo").asCom.GetChild("Tex_levelNum").asTextField;
        img_nativePic = mainView.GetChild("img_nativePic").asImage;


        // The native-ad placeholder image is never shown itself.
        img_nativePic.visible = false;

        showLevelInfo();
        // This subscription is removed again by BackMenu and by close.
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    private void btn_rotaPanelLevelOnClick()
    {
        ADManager.Instance.CloseAd("yuans");
        Object.FindObjectOfType<UIManager_IXBEDOR>().ShowZhuanPanUI();
    }
    void BackMenu(object _data)
    {
        // GameState 0 is set by the manager's showWinUI for a win, so only a win advances the
        // stored level before leaving.
        if (GameManager_IXBEDOR.GameState == 0)
        {
            PlayerPrefs.SetInt("LevelIXBEDOR", PlayerPrefs.GetInt("LevelIXBEDOR") + 1);

        }
        // Teardown order is: unsubscribe, dispose the panel, swap the banner for the game_out ad,
        // dispose ADManager, then pass loadMenu with 0.15 to doOnce. The hub scene is loaded in
        // loadMenu.
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        removeEvent();
        dispose();
        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.OpenAd("game_out");
        ADManager.Dispose();
        doOnce(0.15f, loadMenu);
        TimeManager.Instance.GetSaveTime("ixbedor");
    }

    void loadMenu(object param) {
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
    }
    public void initEvent()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);

        EventManager.GetInstance.AddEventListener(AdNames[2] + "_ready_success", zhuanpan_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[2] + "_ready_fail", zhuanpan_check_fail);

    }
    public void removeEvent()
    {
        // Closing the native ad here means every path through removeEvent also removes it.
        ADManager.Instance.CloseAd("yuans");
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);
        EventManager.GetInstance.RemoveEventListener(AdNames[2] + "_ready_success", zhuanpan_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[2] + "_ready_fail", zhuanpan_check_fail);
    }

    private void close() {
        GameManager_IXBEDOR.isPlaying = false;
        dispose();
        removeEvent();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }
    #region 大奖 AdNames[0]  免费试玩首页福利(合并院) + 免费试玩大奖

    private void home_mfzs_check_success(object _data) {
        isHome_mfzs_check_success = true;

        ADManager.Instance.TJCustomEvent("onVideoShow", "ixbedor_AD_dj");
    }

    private void home_mfzs_check_fail(object _data) {
        isHome_mfzs_check_success = false;
    }

    private void home_mfzs_watch_success(object _data) {
        // Counts completed reward videos in PlayerPrefs, starting from 0 when the key is absent.
        PlayerPrefs.SetInt("watchAwardNum", PlayerPrefs.GetInt("watchAwardNum", 0) + 1);
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "ixbedor_AD_home");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_home");
    }

    private void home_mfzs_watch_fail(object _data)
    {
        UnityEngine.Debug.Log("watchFun4");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_home");
    }
    #endregion

    #region 转盘AdNames[2]  + 转盘
    private void zhuanpan_check_success(object _data) {
        btn_rotaPanel.visible = true;
        ADManager.Instance.TJCustomEvent("onVideoShow", "ixbedor_AD_rotary");
    }


    private void zhuanpan_check_fail(object _data) {
        btn_rotaPanel.visible = false;
    }
    #endregion

    //设置当前第几关数字
    public void showLevelInfo() {
        var cur_level_string = SceneManager.GetActiveScene().name;
        // Scene names are level numbers, so scene "7" shows 8; a non-numeric name makes int.Parse
        // throw FormatException.
        int cur_level = int.Parse(cur_level_string) + 1;
        Tex_levelNum.text = cur_level.ToString();
    }

    private void show_FreeTipBtn(GButton btn_FreeTip, bool state) {
        btn_FreeTip.visible = state;
    }
    #region onClick

    public void showUI(object param) {
        mainView.visible = true;
    }
    public void btn_HomeOnClick() {
        // Uses the same win-only level advance as BackMenu, then closes the panel and builds a new
        // main menu.
        if (GameManager_IXBEDOR.GameState == 0) {
            PlayerPrefs.SetInt("LevelIXBEDOR", PlayerPrefs.GetInt("LevelIXBEDOR") + 1);

        }
        SoundManager_IXBEDOR._soundManager.play("Btn");
        initMainUI(null);
    }
    void initMainUI(object param) {
        close();
        new MainUI_IXBEDOR();
    }
    //免费试玩
    private void btn_FreeTipOnClick() {
        SoundManager_IXBEDOR._soundManager.play("Btn");
        ADManager.Instance.OpenAd(AdNames[0]);
        ADManager.Instance.TJCustomEvent("onVideoPlay", "ixbedor_AD_dj");
    }



    void ShowGameUI() {
        uiManager = GameManager_IXBEDOR.Instance.GetUIManager();
        uiManager.showGameUI(null);
        uiManager.GetGameUI().HandleShareFun(20);
        uiManager.GetGameUI().InitStepDataAndShow(false);
        //计时器重置
        GameUI_IXBEDOR.remainTime = 21;
    }
    private void btn_againOnClick() {
        BallMove.Instance.ShowGameUI();
    }

    #region 异步加载场景解决黑屏的问题 

    public void AsyncLoadScene() {
        var i = PlayerPrefs.GetInt("LevelIXBEDOR");
        // Past the last level a random scene is chosen. Int Random.Range excludes its upper bound,
        // so names run from 30 to Const.totalLevel minus 1, while curLevel still records the
        // stored number.
        if (i > Const.totalLevel)
        {
            int randNum = UnityEngine.Random.Range(30, Const.totalLevel);
            string randLv = randNum.ToString();
            GameManager_IXBEDOR.curLevel = i;
            SceneLoading.LoadScene(randLv);

            AndroidManager.StartLevel("ixbedor" + randLv);
        }


        // With a test level enabled, i is replaced before the in-range branch decides which scene
        // to load.
        if(PrefabManager_IXBEDOR._Instance.isTestLevel)
        {
            i = PrefabManager_IXBEDOR._Instance.testLevel;
        }
        if (i <= Const.totalLevel)
        {
            var levelName = ("" + i);
            GameManager_IXBEDOR.curLevel = i;
            SceneLoading.LoadScene(levelName);
            
            AndroidManager.StartLevel("ixbedor" + levelName);
        }
    }



    #region aysnc拆分
    private void btn_nextLevelOnClick() {
        // The stored level is advanced before any loading starts.
        PlayerPrefs.SetInt("LevelIXBEDOR", PlayerPrefs.GetInt("LevelIXBEDOR") + 1);
        close();
        DestroyAllEnemy();
        SoundManager_IXBEDOR._soundManager.play("Btn");
        uiManager = GameManager_IXBEDOR.Instance.GetUIManager();
        // The existing game panel starts the load before showGameUI(false) replaces it with a
        // fresh one initialised with false; the countdown is then reset to 21.
        uiManager.GetGameUI().AsyncLoadScene();
        uiManager.showGameUI(false);
        uiManager.GetGameUI().HandleShareFun(20);
        uiManager.GetGameUI().InitStepDataAndShow(false);
        GameUI_IXBEDOR.remainTime = 21;
    }

    void DestroyAllEnemy()
    {
        // Only stops each enemy's NavMeshAgent; no object is destroyed.
        for (int i = 0; i < GameManager_IXBEDOR.enemyList.Count; i++)
        {
            GameManager_IXBEDOR.enemyList[i].GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;

        }
    }
    #endregion
    //加载关卡 
    private void judgeLevel()
    {

        // Makes the same level choice as AsyncLoadScene, but loads synchronously through
        // SceneManager and has no test-level override.
        var i = PlayerPrefs.GetInt("LevelIXBEDOR");
        if (i > Const.totalLevel)
        {
            int randNum = UnityEngine.Random.Range(30, Const.totalLevel);
            string randLv = randNum.ToString();
            GameManager_IXBEDOR.curLevel = i;
            SceneManager.LoadScene(randLv);

            AndroidManager.StartLevel("ixbedor" + randLv);
        }

        if (i <= Const.totalLevel)
        {
            var levelName = (+i).ToString();
            GameManager_IXBEDOR.curLevel = i;
            SceneManager.LoadScene(levelName);
            
            AndroidManager.StartLevel("ixbedor" + levelName);
        }
    }
    #endregion
    #endregion
}
