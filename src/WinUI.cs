/*
 * Shows the level-complete screen with one randomly chosen reward: diamonds, a super bullet or a
 * cooldown item. show rolls 0–99, stores the reward kind in GameManager.winStateNum and the
 * controller, fills in the matching panel and opens the banner, win and native ads. The reward's
 * watch-video button opens a rewarded ad and records the kind in GameManager.CDTYPE. The
 * next-level and home buttons hand control back to the level scene or the main menu.
 */
using DW;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WinUI : BaseSpriteFallBall
{
    /// <summary>
    /// Design screen size, passed along with the native ad rectangle.
    /// </summary>
    public class WINSIZE
    {
        public static int width = 640;
        public static int height = 1136;
    }



    public class YuanShengPic
    {
        public static int width = 586;
        public static int height = 329;
    }

    private GComponent btn_nextLevel;
    private GComponent btn_home;

    public GTextField Tex_diamondNum;

    public static WinUI _Instance;
    private GComponent props;
    public GComponent btn_watchVideo;
    public int ranNum;
    private Controller controller;
    private GTextField Tex_nextlev;
    private GImage img_nativePic;

    private void Awake()
    {
        _Instance = this;
        InitBaseUI("MainView", "WinUI");
        LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);

        //添加事件
        btn_nextLevel = mainCom.GetChild("btn_nextLevel").asCom;
        btn_nextLevel.onClick.Add(btn_nextLevelOnClick);
        btn_home = mainCom.GetChild("btn_home").asCom;
        btn_home.onClick.Add(btn_homeOnClick);
        controller = mainCom.GetController("c1");
        img_nativePic = mainCom.GetChild("img_nativePic").asImage;
    }

    public new void show()
    {
        var str = "qqdl" + (PlayerPrefs.GetInt("WinTime", 1) - 1);
        Debug.Log("level" + str);

        Debug.Log("winUI" + GameManager.score);
        // Maps the roll to a reward kind; for example, 42 falls in 30–64 and becomes 1, so
        // controller page 1 and the super-bullet panel are used.
        ranNum = MathUtil.GetRandomInt(0, 99);
        //0-29得钻石
        if (ranNum >= 0 && ranNum < 30)
        {
            ranNum = 0;
        }
        //30-64得大子弹
        else if (ranNum >= 30 && ranNum < 65)
        {
            ranNum = 1;
        }
        //65-99得CD
        else if (ranNum >= 65 && ranNum < 100)
        {
            ranNum = 2;
        }
        GameManager.winStateNum = ranNum;
        controller.selectedIndex = GameManager.winStateNum;
        getWinState();
        // Reset on every win: rebirth is allowed again and the game is marked stopped.
        GameManager.cdNotfullbtn = false;
        GameManager.CanRebirth = true;
        base.show();
        ADManager.Instance.OpenAd("banner");
        ADManager.Instance.OpenAd("level_win");
        GameManager._gameManager.GameStarted = false;
        GameManager.isGameUI = false;
        ADOpenYuanSheng();
    }

    /// <summary>
    /// Places the native ad over img_nativePic, using its position and size in design pixels.
    /// </summary>
    public void ADOpenYuanSheng()
    {
        float x = img_nativePic.x;
        float y = img_nativePic.y;

        ADManager.Instance.NativeADAdapter("yuans", (int)img_nativePic.width, (int)img_nativePic.height, (int)x, (int)y, WINSIZE.width, WINSIZE.height);
    }

    public new void hide()
    {
        base.hide();
        ADManager.Instance.CloseAd("yuans");

    }

    //◠释放界面
    public void dispose()
    {
        mainCom.Dispose();
    }

    public void getWinState()
    {
        //如果随机到的数字是0 那么就是获得钻石储值罐
        if (GameManager.winStateNum == 0)
        {
            props = mainCom.GetChild("diamondPanel").asCom;
            btn_watchVideo = props.GetChild("btn_doubleRecive").asCom;
            showBtn_watchVideo();
            Tex_diamondNum = props.GetChild("Tex_diamondNum").asTextField;
            // Gives 4 diamonds per started block of ten levels, plus totalTowersNum minus one.
            // Integer division happens before FloorToInt; for example, WinTime 23 with 5 towers
            // gives (2+1)*4+5-1 = 16.
            int nextdiamondNum = (Mathf.FloorToInt(PlayerPrefs.GetInt("WinTime") / 10) + 1) * 4 + GameManager.totalTowersNum - 1;
            GameManager.winTotaldiamondNum = nextdiamondNum;
            Tex_diamondNum.text = nextdiamondNum.ToString();
            GTextField diamomdR = btn_watchVideo.GetChild("Text_rewardNum").asTextField;
            // The video bonus cycles through GameManager.rewardNums. The index advances on each
            // diamond win and wraps to 0 after the last entry.
            GameManager.rewardNumIndex++;
            GameManager.rewardNumIndex %= GameManager.rewardNums.Length;
            GameManager.diamondWatchVDNum = GameManager.rewardNums[GameManager.rewardNumIndex];
            diamomdR.text = GameManager.diamondWatchVDNum.ToString();
        }
        //随机到大子弹显示这个
        if (GameManager.winStateNum == 1)
        {
            props = mainCom.GetChild("superBulletPanel").asCom;
            btn_watchVideo = props.GetChild("btn_doubleRecive").asCom;
            showBtn_watchVideo();
        }
        //随机到CD显示这个
        if (GameManager.winStateNum == 2)
        {
            props = mainCom.GetChild("coolDownPanel").asCom;
            btn_watchVideo = props.GetChild("btn_doubleRecive").asCom;
            showBtn_watchVideo();
        }
        props.visible = true;
        btn_watchVideo.onClick.Add(btn_watchVideoOnclick);
        // When GameManager.isCdReadey is false, the reward panel is hidden and the next-level
        // button is centred.
        if (!GameManager.isCdReadey)
        {
            hidePanel();
        }


    }

    //隐藏奖品PANEL
    public void hidePanel()
    {
        props.visible = false;
        // 320 is half of the 640 design width, so this centres the button horizontally.
        btn_nextLevel.x = 320 - btn_nextLevel.width / 2;
    }

    public void hideBtn_watchVideo()
    {
        btn_watchVideo.visible = false;
    }

    //显示观看视频按钮
    private void showBtn_watchVideo()
    {
        btn_watchVideo.visible = true;
    }

    /// <summary>
    /// Each reward kind opens the same rewarded ad and stops the music. Only CDTYPE differs: 10 for
    /// diamonds, 11 for the bullet and 12 for the cooldown item.
    /// </summary>
    private void btn_watchVideoOnclick()
    {
        //观看视频是广告
        if (GameManager.winStateNum == 0)
        {
            ADManager.Instance.OpenAd("dj_mfzs");
            ADManager.Instance.TJCustomEvent("onVideoPlay", "qqdl_AD_dj");
            SoundManager._soundManager.stop("BG");
            GameManager.CDTYPE = 10;

        }
        if (GameManager.winStateNum == 1)
        {
            ADManager.Instance.OpenAd("dj_mfzs");
            ADManager.Instance.TJCustomEvent("onVideoPlay", "qqdl_AD_dj");
            SoundManager._soundManager.stop("BG");
            GameManager.CDTYPE = 11;
        }
        if (GameManager.winStateNum == 2)
        {
            ADManager.Instance.OpenAd("dj_mfzs");
            ADManager.Instance.TJCustomEvent("onVideoPlay", "qqdl_AD_dj");
            SoundManager._soundManager.stop("BG");
            GameManager.CDTYPE = 12;
        }
    }

    /// <summary>
    /// Resets the score, hides this screen, loads the scene for the stored WinTime and shows that
    /// number on the HUD.
    /// </summary>
    private void btn_nextLevelOnClick()
    {

        var str = "qqdl" + PlayerPrefs.GetInt("WinTime", 1);

        Debug.Log("levelStart" + str);
        GameManager.score = 0;
        hide();

        SceneManager.LoadScene("Level" + PlayerPrefs.GetInt("WinTime"));
        GameUI._Instance.showTexLevel(PlayerPrefs.GetInt("WinTime").ToString());
    }

    /// <summary>
    /// Returns to the main menu; MainUI_FallBall.show reloads the level scene behind it.
    /// </summary>
    private void btn_homeOnClick()
    {
        GameManager.score = 0;
        hide();
        GameUI._Instance.hide();
        MainUI_FallBall._Instance.show();
        GameManager._gameManager.GameStarted = false;
    }
}
