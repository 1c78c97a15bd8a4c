/*
 * Bonus card screen shown after a win. show plays transition t0, and only when it finishes does it
 * attach showGift to the four cards n4 to n7. Picking any card opens a rewarded video ad, stops
 * the background music and sets GameManager.CDTYPE to 20. Giving up hides the screen and shows
 * WinUI.
 */
using UnityEngine;
using FairyGUI;

public class FreeCardUI : BaseSpriteFallBall
{
    GComponent btn_again;
    GComponent btn_home;
    GComponent n4;
    GComponent n5;
    GComponent n6;
    GComponent n7;
    GComponent btn_giveUp;



    Transition trans;

    public static FreeCardUI _Instance;

    public void dispose()
    {
        mainCom.Dispose();
    }

    private void Awake()
    {
        _Instance = this;
        InitBaseUI("MainView", "FreeCardUI");
        LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);
        n4 = mainCom.GetChild("n4").asCom;
        n5 = mainCom.GetChild("n5").asCom;
        n6 = mainCom.GetChild("n6").asCom;
        n7 = mainCom.GetChild("n7").asCom;
        btn_giveUp = mainCom.GetChild("btn_giveUp").asCom;

        btn_giveUp.onClick.Add(btn_giveUpOncilck);

        trans = mainCom.GetTransition("t0");
    }

    public new void show()
    {
        base.show();
        playTran();
    }

    public new void hide()
    {
        base.hide();
    }

    public void btn_giveUpOncilck() {
        hide();
        WinUI._Instance.show();
    }
    public void playTran() {
        trans.Play(playEnd);
    }

    /// <summary>
    /// Runs as the completion callback of t0, so the cards cannot be clicked while the animation
    /// plays.
    /// </summary>
    public void playEnd() {
        cardOnListenr();
    }

    public void cardOnListenr() {
        n4.onClick.Add(showGift);
        n5.onClick.Add(showGift);
        n6.onClick.Add(showGift);
        n7.onClick.Add(showGift);
    }

    public void showGift() {
        ADManager.Instance.OpenAd("dj_mfzs");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "qqdl_AD_dj");
        SoundManager._soundManager.stop("BG");
        GameManager.CDTYPE = 20;
    }

}
