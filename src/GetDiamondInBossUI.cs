/*
 * Shows the reward popup at the end of a boss level: the diamonds collected there
 * (GameManager_IXBEDOR.diamondNumInBossLev) can be taken once or doubled by watching a video ad.
 * When the layout loads, uiComplete wires the two buttons, stops the GameUI countdown loop, caches
 * the icon images and the HUD counter, registers ad listeners and asks whether the ad is ready.
 * Every choice ends in PlayTranComplete, which adds the reward times a ratio to the saved total
 * and tweens the icons toward the counter one after another. Two seconds later it disposes the
 * popup and hands control back to BallMove.
 */
using FairyGUI;
using UnityEngine;

public class GetDiamondInBossUI : BaseSprite
{
    private GComponent btn_doubleRecieve;
    private GComponent btn_noThanks;
    private GTextField tex_diamondNum;
    /// <summary>
    /// Duration of each icon's move and shrink tween, in seconds.
    /// </summary>
    float moveTimer = 0.12f;
    /// <summary>
    /// Gap between icon starts: icon k starts after k × 0.12 s, so icon 12 starts at 1.44 s and
    /// lands by 1.56 s, before ShowWin at 2 s.
    /// </summary>
    float doOnceDelay = 0.12f;
    private Transition trans;
    private GImage n1;
    private GImage n2;
    private GImage n3;
    private GImage n4;
    private GImage n5;
    private GImage n6;
    private GImage n7;
    private GImage n8;
    private GImage n9;
    private GImage n10;
    private GImage n11;
    private GImage n12;
    private GImage n13;
    /// <summary>
    /// Taken from GameUI_IXBEDOR's static field; only its x and y are used, as the tween target.
    /// </summary>
    private GComponent comDiamondn2;

    private string[] AdNames = new string[] { "dj_mfzs", "level_win" };
    /// <summary>
    /// Set by the first button press so a second press on either button does nothing.
    /// </summary>
    private bool isBtned;

    private void IsAdready(object para)
    {
        // The reply is delivered to the readiness listeners registered in initEvent.
        ADManager.Instance.IsAdReady(AdNames[0]);
    }

    #region Event
    public void initEvent()
    {
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);
    }
    public void removeEvent()
    {
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);
    }

    //看视频广告完成
    //广告准备(跳过广告按钮)
    void home_mfzs_check_success(object _data)
    {
        // The double button is visible only while an ad is ready.
        btn_doubleRecieve.visible = true;
        ADManager.Instance.TJCustomEvent("onVideoShow", "ixbedor_AD_home");
    }
    void home_mfzs_check_fail(object _data)
    {
        btn_doubleRecieve.visible = false;
    }
    void home_mfzs_watch_success(object _data)
    {
        
        // Banks one reward in watchAwardNum; GameUI_IXBEDOR spends it later in place of another
        // ad.
        PlayerPrefs.SetInt("watchAwardNum", PlayerPrefs.GetInt("watchAwardNum", 0) + 1);

        PlayTranComplete(2);
        btn_doubleRecieve.visible = false;
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "ixbedor_AD_home");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_home");
    }
    void home_mfzs_watch_fail(object _data)
    {
        Debug.Log("watchFun4");
        // A failed video still pays the single reward, so the popup always closes.
        PlayTranComplete(1);
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_home");
    }
    #endregion

    public GetDiamondInBossUI()
    {
        // All view-dependent setup waits for uiComplete.
        createUIAsync("MainView_IXBEDOR", "GetDiamondInBossUI", uiComplete);
    }

    private void uiComplete(object _data)
    {

        btn_doubleRecieve = mainView.GetChild("btn_doubleRecieve").asCom;
        btn_doubleRecieve.onClick.Add(btn_doubleRecieveOnClick);
        btn_noThanks = mainView.GetChild("btn_noThanks").asCom;
        btn_noThanks.onClick.Add(btn_noThanksOnClick);
        trans = mainView.GetTransition("t0");
        tex_diamondNum = mainView.GetChild("tex_diamondInBossUI").asCom.GetChild("tex_diamondNum").asTextField;
        showDiamondTex();
        UIManager_IXBEDOR uiManager = GameManager_IXBEDOR.Instance.GetUIManager();        
        // Stops the one-second countdown started by GameUI_IXBEDOR.LoopCalculateTime, so no more
        // ticks fire behind the popup.
        clearTimer(uiManager.GetGameUI().CalculateTime);

        n1 = mainView.GetChild("n1") as GImage;
        n2 = mainView.GetChild("n2") as GImage;
        n3 = mainView.GetChild("n3") as GImage;
        n4 = mainView.GetChild("n4") as GImage;
        n5 = mainView.GetChild("n5") as GImage;
        n6 = mainView.GetChild("n6") as GImage;
        n7 = mainView.GetChild("n7") as GImage;
        n8 = mainView.GetChild("n8") as GImage;
        n9 = mainView.GetChild("n9") as GImage;
        n10 = mainView.GetChild("n10") as GImage;
        n11 = mainView.GetChild("n11") as GImage;
        n12 = mainView.GetChild("n12") as GImage;
        n13 = mainView.GetChild("n13") as GImage;

        // Read from the static set in GameUI_IXBEDOR.Init, so that screen must have initialised
        // first.
        comDiamondn2 = GameUI_IXBEDOR.comDiamondn2;
        // Listeners are added before the readiness query so its answer has a handler.
        initEvent();
        IsAdready(null);

        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);

    }

    /// <summary>
    /// Same teardown as GameUI_IXBEDOR.BackMenu: drop listeners, dispose, switch ads, then load the
    /// menu after 0.15 s.
    /// </summary>
    private void BackMenu(object _data)
    {
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        removeEvent();
        dispose();
        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.OpenAd("game_out");
        ADManager.Dispose();
        doOnce(0.15f, loadMenu);
        TimeManager.Instance.GetSaveTime("ixbedor");
    }

    void loadMenu(object param)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
    }

    /// <summary>
    /// Saves the diamonds first, then starts the icon animation and schedules ShowWin two seconds
    /// later.
    /// </summary>
    public void PlayTranComplete(int ratio)
    {
        Multiply(ratio);
        DoOnceAll();
        doOnce(2f, ShowWin);
    }

    /// <summary>
    /// Schedules Diamondmove1 to Diamondmove12 at growing delays, which makes the icons fly one
    /// after another.
    /// </summary>
    private void DoOnceAll()
    {
        doOnce(delay: doOnceDelay, callback: Diamondmove1);
        doOnce(delay: doOnceDelay * 2, callback: Diamondmove2);
        doOnce(delay: doOnceDelay * 3, callback: Diamondmove3);
        doOnce(delay: doOnceDelay * 4, callback: Diamondmove4);
        doOnce(delay: doOnceDelay * 5, callback: Diamondmove5);
        doOnce(delay: doOnceDelay * 6, callback: Diamondmove6);
        doOnce(delay: doOnceDelay * 7, callback: Diamondmove7);
        doOnce(delay: doOnceDelay * 8, callback: Diamondmove8);
        doOnce(delay: doOnceDelay * 9, callback: Diamondmove9);
        doOnce(delay: doOnceDelay * 10, callback: Diamondmove10);
        doOnce(delay: doOnceDelay * 11, callback: Diamondmove11);
        doOnce(delay: doOnceDelay * 12, callback: Diamondmove12);
    }

    private void Diamondmove1(object para)
    {
        // Moves the icon to the counter's position and shrinks it to 30% over moveTimer.
        n1.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n1.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    private void Diamondmove2(object para)
    {
        n2.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n2.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove3(object para)
    {
        n3.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n3.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove4(object para)
    {
        n4.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n4.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove5(object para)
    {
        n5.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n5.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove6(object para)
    {
        n6.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n6.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove7(object para)
    {
        n7.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n7.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove8(object para)
    {
        n8.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n8.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove9(object para)
    {
        n9.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n9.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove10(object para)
    {
        n10.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n10.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove11(object para)
    {
        n11.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n11.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }
    private void Diamondmove12(object para)
    {
        n12.TweenMove(new Vector2(comDiamondn2.x, comDiamondn2.y), moveTimer);
        n12.TweenScale(new Vector2(0.3f, 0.3f), moveTimer);
    }

    public void showDiamondTex()
    {
        // Shows the diamonds collected during this boss level, not the saved total.
        tex_diamondNum.text = GameManager_IXBEDOR.diamondNumInBossLev.ToString();
    }

    private void btn_doubleRecieveOnClick()
    {
        if (!isBtned)
        {
            SoundManager_IXBEDOR.PlayBtn();
            // The no-thanks button is locked while the ad runs. The outcome arrives through
            // home_mfzs_watch_success or home_mfzs_watch_fail.
            ADManager.Instance.OpenAd(AdNames[0]);
            ADManager.Instance.TJCustomEvent("onVideoPlay", "ixbedor_AD_dj");
            isBtned = true;
            btn_noThanks.touchable = false;
        }
    }

    private void btn_noThanksOnClick()
    {
        if (!isBtned)
        {
            SoundManager_IXBEDOR.PlayBtn();
            // Takes the reward at its base amount (ratio 1).
            PlayTranComplete(1);
            isBtned = true;
        }
    }

    private void DisposeSelf()
    {
        // Stops any pending IsAdready timer, then frees the view and its listeners.
        clearTimer(IsAdready);
        dispose();
        removeEvent();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }

    private void ShowWin(object para)
    {

        DisposeSelf();
        // The popup is disposed before control goes back to the ball.
        BallMove.Instance.PingPongBall();
        Debug.Log("2222222222222222");
        AfterWin(null);

    }

    private void AfterWin(object para)
    {
        BallMove.Instance.AfterWin(0);
    }

    private void Multiply(int ratio)
    {
        // Adds the boss diamonds times ratio to the saved total. For example, 15 collected at
        // ratio 2 raises a saved 100 to 130; the HUD counter is refreshed after.
        PlayerPrefs.SetInt("DiamondNumIXBEDOR", PlayerPrefs.GetInt("DiamondNumIXBEDOR", 0) + GameManager_IXBEDOR.diamondNumInBossLev * ratio);
        GameManager_IXBEDOR.Instance.GetUIManager().GetGameUI().showDiamondTex();
    }
}
