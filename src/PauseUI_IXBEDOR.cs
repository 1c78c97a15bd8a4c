/*
 * Loads the pause panel asynchronously, then wires its two buttons, opens a native ad at the
 * position of a hidden placeholder image, and listens for the BackMenu event. Ad coordinates are
 * converted from the 640 by 1136 design layout to screen pixels. Both buttons close that ad and
 * pass control to BallMove, while BackMenu tears down the ads and loads the main scene after a
 * delay.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using FairyGUI;

public class PauseUI_IXBEDOR : BaseSprite
{
    #region 暂停界面


    private GComponent btn_returnHomeInPause;

    private GComponent btn_continueInPause;

    private GImage img_nativePic;
    #region 原生广告

    /// <summary>
    /// Design resolution of the UI layout; OpenYuanSheng divides by it to turn layout units into
    /// screen pixels.
    /// </summary>
    public class WINSIZE
    {
        public static int width = 640;
        public static int height = 1136;
    }

    public class YuanShengPic
    {
        public static int width = 512;
        public static int height = 288;
    }

    #endregion

    #region Property

    private int IsPay;

    #endregion

    public PauseUI_IXBEDOR()
    {
createUIAsync("MainView_IXBEDOR", "PauseUI", uiComplete, false, "Sprite", false);
    }

    public void uiComplete(object _data)
    {
        btn_returnHomeInPause = mainView.GetChild("btn_returnHomeInPause").asCom;
        btn_returnHomeInPause.onClick.Add(btn_returnHomeInPauseOnClick);
        btn_continueInPause = mainView.GetChild("btn_continueInPause").asCom;
        btn_continueInPause.onClick.Add(btn_continueInPauseOnClick);
        img_nativePic = mainView.GetChild("img_nativePic").asImage;
        img_nativePic.visible = false;
        ADOpenYuanSheng();
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    private void BackMenu(object _data)
    {
        // The listener is removed before dispose so that a later BackMenu event does not reach
        // this disposed panel.
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        this.dispose();
        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.OpenAd("game_out");
        ADManager.Dispose();
        doOnce(0.15f, loadMenu);
        TimeManager.Instance.GetSaveTime("ixbedor");
    }

    private void loadMenu(object param)
    {
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
    }

    /// <summary>
    /// 打开原生广告
    /// </summary>
    private void ADOpenYuanSheng()
    {
        float x = this.img_nativePic.x;
        float y = this.img_nativePic.y;
        float picRatio = 0.563f;//这幅原生图片的本身宽高比
        // Root aspect divided by the picture aspect. On a 640 by 1136 root this is 0.5634 / 0.563,
        // about 1.0007, so y barely moves, while a wider root makes scale larger and pushes the ad
        // lower.
        float scale = GRoot.inst.width / GRoot.inst.height / picRatio;//看看要打开什么样宽高比的原生图片才能适配屏幕
        y = scale *  this.img_nativePic.y;
        OpenYuanSheng("yuans", (int)this.img_nativePic.width, (int)this.img_nativePic.height, (int)(x-1), (int)y);
    }

    /// <summary>
    /// 打开原生广告
    /// </summary>
    private void OpenYuanSheng(string name,int width,int height,int x,int y)
    {
        // Integer math truncates here: a 512-wide image on a 1080-pixel-wide screen gives 512 *
        // 1080 / 640 = 864. Height is computed in floats as screen height times root width over
        // root height, divided by 640, then cut to int.
        int widthbili = width * Screen.width / WINSIZE.width;
        int heightbili = (int)(height * Screen.height * GRoot.inst.width/(GRoot.inst.height *WINSIZE.width));
        var xbili = x * Screen.width / WINSIZE.width;
        var ybili = y * Screen.height / WINSIZE.height;
        ADManager.Instance.OpenAdYuanSheng(name, widthbili, heightbili, xbili, ybili);
    }

    private void btn_returnHomeInPauseOnClick()
    {
        GameManager_IXBEDOR.isContinueGame = false;
        ADManager.Instance.CloseAd("yuans");
        SoundManager_IXBEDOR.PlayBtn();

        BallMove.Instance.ReturnMain();
    }

    private void btn_continueInPauseOnClick()
    {
        GameManager_IXBEDOR.isContinueGame = true;
        ADManager.Instance.CloseAd("yuans");
        SoundManager_IXBEDOR.PlayBtn();
        BallMove.Instance.GameContinue();
    }
    #endregion
}
