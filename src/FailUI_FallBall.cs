/*
 * Game-over screen. show resets the run's score and flags in GameManager, opens the banner and
 * failure ads, stops the game and randomly picks one of two reward panels through controller c1.
 * When GameManager.isCdReadey is set, the chosen panel's video button is shown, and clicking it
 * opens a rewarded ad and records the reward through GameManager.CDTYPE. Otherwise the panel is
 * hidden and the again button is centred. The other buttons reload the current scene or return to
 * the main menu.
 */
using UnityEngine;
 
using FairyGUI;
using UnityEngine.SceneManagement;

public class FailUI_FallBall : BaseSpriteFallBall
{
    GComponent btn_again;
    GComponent btn_home;
    GComponent props;
    Controller controller;
    GComponent btn_watchVideo;
    public static FailUI_FallBall _Instance;

    int failConIndex;
    GImage img_nativePic;
    private void Awake()
    {
        _Instance = this;
        InitBaseUI("MainView", "FailUI");
        LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);
        btn_again = mainCom.GetChild("btn_again").asCom;
        btn_again.onClick.Add(btn_againOnClick);
        btn_home = mainCom.GetChild("btn_home").asCom;
        btn_home.onClick.Add(btn_homeOnClick);
        controller = mainCom.GetController("c1");
        img_nativePic = mainCom.GetChild("img_nativePic").asImage;



    }


    /// <summary>
    /// Declared with new, so this runs only when called through a FailUI_FallBall reference. A
    /// BaseSpriteFallBall reference reaches the plain base show.
    /// </summary>
    public new void show() {

        GameManager.itemClick = 0;
        string leve = "qqdl" + PlayerPrefs.GetInt("WinTime",1);
        Debug.Log("level" + leve);
        Debug.Log("failUI" + GameManager.score);
        GameManager.score = 0;
        GameManager.cdNotfullbtn = false;
        GameManager.CanRebirth = true;
        base.show();
        ADManager.Instance.OpenAd("banner");
        ADManager.Instance.OpenAd("level_fail");
        GameManager._gameManager.GameStarted = false;
        GameManager.isGameUI = false;


        // The controller page and failConIndex must agree, because the branches below and
        // btn_watchVideoOnclick both read failConIndex to choose the panel and the reward.
        failConIndex = DW.MathUtil.GetRandomInt(0, 1);
        controller.selectedIndex = failConIndex;

        if (failConIndex == 0)
        {
            props = mainCom.GetChild("superBulletPanel").asCom;
            btn_watchVideo = props.GetChild("btn_doubleRecive").asCom;

        }
        else if (failConIndex == 1)
        {
            props = mainCom.GetChild("coolDownPanel").asCom;
            btn_watchVideo = props.GetChild("btn_doubleRecive").asCom;
        }

        // When isCdReadey is false the method returns here, so the native ad at the end is not
        // opened.
        if (!GameManager.isCdReadey)
        {
            hidePanel();
            return;
        } else {
            props.visible = true;
            showBtn_watchVideo();
            btn_watchVideo.onClick.Add(btn_watchVideoOnclick);
        }


        ADOpenYuanSheng();
    }
    public void ADOpenYuanSheng() {

        // Places the native ad over img_nativePic, passing its size and top-left position in the
        // 640×1136 design space along with that space's size.
        float leftClientX = img_nativePic.x;
        float leftClientY = img_nativePic.y;
            ADManager.Instance.NativeADAdapter("yuans",
    (int)img_nativePic.width,
    (int)img_nativePic.height,
(int)leftClientX,
(int)leftClientY,
    WINSIZE.width,
    WINSIZE.height);
    }


    public new void hide()
    {
        ADManager.Instance.CloseAd("yuans");
        base.hide();
        GameManager.isEnterStop = false;
    }

    public void dispose()
    {
        mainCom.Dispose();
    }

    void btn_againOnClick()
    {
        Debug.Log("again");
        GameUI._Instance.showScore();
        hide();
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    void btn_homeOnClick()
    {
        hide();
        GameUI._Instance.hide();
        MainUI_FallBall._Instance.show();
        GameManager._gameManager.GameStarted = false;
    }

    void btn_watchVideoOnclick()
    {
        // CDTYPE records which reward the video grants: 13 for this panel and 14 for the cool-down
        // one. The ad calls are the same in both branches.
        if (failConIndex == 0) {
            //超级子弹
            ADManager.Instance.OpenAd("dj_mfzs");
            ADManager.Instance.TJCustomEvent("onVideoPlay", "qqdl_AD_dj");
            SoundManager._soundManager.stop("BG");
            GameManager.CDTYPE = 13;
        }
        if (failConIndex == 1) {
            //冷却时间
            ADManager.Instance.OpenAd("dj_mfzs");
            ADManager.Instance.TJCustomEvent("onVideoPlay", "qqdl_AD_dj");
            SoundManager._soundManager.stop("BG");
            GameManager.CDTYPE = 14;
        }
    }

    public void hidePanel() {
        props.visible = false;
        // Centres the button horizontally in the 640-wide design space, so a 200-wide button lands
        // at x = 320 - 100 = 220.
        btn_again.x = 320 - btn_again.width / 2;
    }

    public void hideBtn_watchVideo() {
        btn_watchVideo.visible = false;
    }

    void showBtn_watchVideo() {
        btn_watchVideo.visible = true;
    }

    /// <summary>
    /// Design resolution that matches the content scale factor set in InitBaseUI, passed to the
    /// native ad as its reference size.
    /// </summary>
    public class WINSIZE
    {
        public static int width = 640;
        public static int height = 1136;
    }

    public class YuanShengPic
    {
        public static int width = 586;
        public static int height =  329;
    }

}
