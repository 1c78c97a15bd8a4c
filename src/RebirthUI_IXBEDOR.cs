/*
 * Runs a ten-second revive countdown with a draining ring, a button that plays a rewarded video,
 * and a skip button. Both the skip button and the countdown ending call BallMove.AfterWin(1),
 * while a completed video revives the player at the explosion spot instead. Ad outcomes arrive as
 * EventManager events named from AdNames[0] plus a suffix. These are registered in uiComplete and
 * removed on skip or hide.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using FairyGUI;

public class RebirthUI_IXBEDOR : BaseSprite
{
    /// <summary>
    /// Whole seconds shown in tex_countdown; it drops by one each time the rounded remaining time
    /// falls by one.
    /// </summary>
    public int countDown = 10;
    /// <summary>
    /// Seconds left, reduced by Time.deltaTime in GUpdate; both the ring fill and the tick rounding
    /// derive from it.
    /// </summary>
    private float _time1 = 10;

    private GComponent btn_nextLevel;

    private GComponent btn_home;

    private GComponent btn_skin;

    private GComponent btn_rebirth;

    private GTextField tex_countdown;

    private GImage img_rebirthCircle;

    private GImage img_love;

    private Transition tran;

    private int num;

    #region Property

    private string[] AdNames = new string[] {"level_fail_mfzs"};

    #endregion

    public RebirthUI_IXBEDOR()
    {
createUIAsync("MainView_IXBEDOR", "RebirthUI", uiComplete, false, "Sprite", true);
    }

    private void IsAdready(object para)
    {
        ADManager.Instance.IsAdReady(AdNames[0]);
    }

    public void initEvent()
    {
        // Event names are AdNames[0] plus a suffix, e.g. level_fail_mfzs_video_success;
        // removeEvent must build the same names and pass the same handlers to unregister them.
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

    //-----------------------
    //首页免费赚钱回调
    private void home_mfzs_check_success(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_check_success");
        ADManager.Instance.TJCustomEvent("onVideoShow", "ixbedor_AD_revive");
    }

    private void home_mfzs_check_fail(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_check_fail");
    }

    private void home_mfzs_watch_success(object _data)
    {
        Debug.Log("aaaaaaaaaaaaaaahome_mfzs_watch_success");
        BallMove.Instance.GameContinueAndAddFiveStep();
        // The player is reactivated and, if a ballBomb object exists, moved to its position before
        // that object and every entry of ballBombList are destroyed.
        Enemy_IXBEDOR.isPlayerDead = false;
        GameManager_IXBEDOR.player.SetActive(true);
        if (UnityEngine.Object.FindObjectOfType<BallMove>() != null)
        {
            UnityEngine.Object.FindObjectOfType<BallMove>().OpenOrCloseTrail(false);
        }

        if (GameObject.Find("ballBomb") != null)
        {
            GameManager_IXBEDOR.player.transform.position = GameObject.Find("ballBomb").transform.position;
        }

        UnityEngine.Object.Destroy(GameObject.Find("ballBomb"));
        DestroyAllballBomb();
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "ixbedor_AD_revive");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_revive");

    }

    /// <summary>
    /// 删除所有复活动画
    /// </summary>
    private void DestroyAllballBomb()
    {
        for (int i = 0; i < GameManager_IXBEDOR.ballBombList.Count; i++)
        {
            UnityEngine.Object.Destroy(GameManager_IXBEDOR.ballBombList[i]);
        }

        // Cleared so the list keeps no references to destroyed objects.
        GameManager_IXBEDOR.ballBombList.Clear();
    }

    private void home_mfzs_watch_fail(object _data)
    {
        Debug.Log("watchFun4");
        BallMove.Instance.AfterWin(1);
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_revive");
    }

    #region 白嫖

    /// <summary>
    /// 返回主界面
    /// </summary>
    /// <param name="_data"></param>
    private void BackMenu(object _data)
    {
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

    #endregion

    public void uiComplete(object _data)
    {
        btn_skin = mainView.GetChild("btn_skin").asCom;
        btn_skin.onClick.Add(SkipOnClick);
        btn_rebirth = mainView.GetChild("btn_rebirth").asCom;
        btn_rebirth.onClick.Add(btn_rebirthOnClick);
        tex_countdown = mainView.GetChild("tex_countdown").asTextField;
        img_rebirthCircle = mainView.GetChild("img_rebirthCircle").asImage;
        mainView.GetChild("n7").visible = false;
        // Starts at RoundToInt(_time1), which is 10 while _time1 is 10; GUpdate compares against
        // this baseline.
        lastnum = Mathf.RoundToInt((1 - (10 - _time1) / 10) * 10);
        // GUpdate is scheduled every 0.02 seconds and subtracts Time.deltaTime on each call.
        doLoop(0.02f, GUpdate, null);
        initEvent();
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    private void SkipOnClick()
    {
        // The ad events are unregistered before AfterWin(1), so a late video result does not also
        // revive the player.
        removeEvent();
        SoundManager_IXBEDOR.PlayBtn();
        BallMove.Instance.AfterWin(1);
    }

    //点击复活看视频
    private void btn_rebirthOnClick() //点击复活
    {
        SoundManager_IXBEDOR.PlayBtn();
        // Timers are cleared before the video opens, so the countdown loop does not run out and
        // call SkipOnClick during playback.
        clearAllTime();
        ADManager.Instance.OpenAd(AdNames[0]);
        ADManager.Instance.TJCustomEvent("onVideoPlay", "ixbedor_AD_revive");
    }

    public void hide()
    {
        this.mainView.visible = false;
        removeEvent();
    }

    public static bool runFlag;

    private float lastnum;

    /// <summary>
    /// 复活倒计时
    /// </summary>
    /// <param name="param"></param>
    public void GUpdate(object param)
    {
        BallMove.Instance.ismoving = true;
        _time1 -= Time.deltaTime;
        // 1 - (10 - t) / 10 equals t / 10, so the ring starts at 0.97 with _time1 at 10 and
        // reaches empty at 0.3 seconds left.
        img_rebirthCircle.fillAmount = 1 - (10 - _time1) / 10 - 0.03f;
        // This fires when the rounded time falls one below lastnum. With lastnum 10, _time1 moving
        // from 9.51 to 9.49 rounds to 9 and ticks the display from 10 to 9. The tenth tick, near
        // 0.5 seconds left, brings countDown to 0.
        if (lastnum - Mathf.RoundToInt((1 - (10 - _time1) / 10) * 10) == 1)
        {
            SoundManager_IXBEDOR._soundManager.play("Revive");
            Debug.Log("1111111111111111111");
            countDown--;
            tex_countdown.text = countDown.ToString();
            lastnum = Mathf.RoundToInt((1 - (10 - _time1) / 10) * 10);
            if (countDown <= 0)
            {
                SkipOnClick();
            }
        }

        // The panel is also skipped once _time1 is at or below 0.1 seconds.
        if (1 - (10 - _time1) / 10 <= 0.01f)
        {
            SkipOnClick();
            runFlag = false;
        }
    }
}
