/*
 * Connects ad-system events to game reactions for two ad placements, one offered after a level
 * fail to revive and one on the home screen. initEvent registers a static handler for each of
 * eight EventManager event names, so it must run before any of those events fire. Each handler
 * usually reports an analytics event through ADManager.Instance.TJCustomEvent and then changes UI
 * or game state. Revive handlers read GameData.Instance.m_gameMode to choose between the level
 * controllers and the endless controllers. In any other mode neither branch runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;



public class AdEvent_JumpBall
{
    static public void initEvent()
    {

        // The "ready" events decide whether a video offer is shown, and the "video" events report
        // how playback ended; the handler names do not follow event order.
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", checkFun1);
        EventManager.GetInstance.AddEventListener("home_mfzs_ready_success", checkFun2);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", checkFun3);
        EventManager.GetInstance.AddEventListener("home_mfzs_ready_fail", checkFun4);
        EventManager.GetInstance.AddEventListener("home_mfzs_video_success", watchFun1);
        EventManager.GetInstance.AddEventListener("home_mfzs_video_fail", watchFun4);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", watchFun2);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", watchFun3);




    }
    /// <summary>
    /// Runs when the revive video ends successfully: it logs both completion and finish, then
    /// revives with the watched flag set.
    /// </summary>
    static private void watchFun2(object _data)
    {
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "gttq_AD_revive");

        ADManager.Instance.TJCustomEvent("onVideoFinish", "gttq_AD_revive");
        if (GameData.Instance.m_gameMode == GameData.GameMode.LevelMode)
        {
            // The counter is reloaded from PlayerPrefs before incrementing, so the stored value is
            // the one that counts; e.g. stored 0 becomes 1 and 1 is saved back.
            GameControll.Instance.m_reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);
            ++GameControll.Instance.m_reviveCount;
            PlayerPrefs.SetInt("ReviveCount", GameControll.Instance.m_reviveCount);
            // The 0 is passed as diaNum and true as isLooKed; in EndlessGameCtrl, true keeps the
            // current score and continues play.
            GameControll.Instance.ReviveGame(0, true);
        }
        else if (GameData.Instance.m_gameMode == GameData.GameMode.EndlessMode)
        {
            EndlessGameCtrl.Instance.m_reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);
            ++EndlessGameCtrl.Instance.m_reviveCount;
            PlayerPrefs.SetInt("ReviveCount", EndlessGameCtrl.Instance.m_reviveCount);
            EndlessGameCtrl.Instance.ReviveGame(0, true);
        }
    }

    /// <summary>
    /// Runs when the revive video fails: it logs only the finish and calls ReviveGame with false,
    /// which in endless mode resets the saved score and opens the settlement layer.
    /// </summary>
    static private void watchFun3(object _data)
    {

        ADManager.Instance.TJCustomEvent("onVideoFinish", "gttq_AD_revive");

        if (GameData.Instance.m_gameMode == GameData.GameMode.LevelMode)
            GameControll.Instance.ReviveGame(0, false);
        else if (GameData.Instance.m_gameMode == GameData.GameMode.EndlessMode)
            EndlessGameCtrl.Instance.ReviveGame(0, false);
    }

    static private void watchFun4(object _data)
    {

        // A failed home video hides the video button again.
        ADManager.Instance.TJCustomEvent("onVideoFinish", "gttq_AD_home");

        PopLayer.Instance.DisplayVideoBtn(false);
    }

    static private void watchFun1(object _data)
    {

        ADManager.Instance.TJCustomEvent("onVideoCompleted", "gttq_AD_home");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "gttq_AD_home");


        // A completed home video grants a fixed 20 gold.
        GoldManager.Instance.AddGold(20);
    }

    static private void checkFun1(object _data)
    {
        // Ready-success for the revive placement logs a show event before the revive layer checks
        // its result.
        ADManager.Instance.TJCustomEvent("onVideoShow", "gttq_AD_revive");

        if (GameData.Instance.m_gameMode == GameData.GameMode.LevelMode)
            ReviveLayer.Instance.CheckReviveResult();
        else if (GameData.Instance.m_gameMode == GameData.GameMode.EndlessMode)
            EndlessReviveLayer.Instance.CheckReviveResult();
    }

    static private void checkFun2(object _data)
    {
        ADManager.Instance.TJCustomEvent("onVideoShow", "gttq_AD_home");

        PopLayer.Instance.DisplayVideoBtn(true);
    }



    /// <summary>
    /// When the revive ad cannot be prepared, this handler takes the same path as the player
    /// pressing the pass button.
    /// </summary>
    static private void checkFun3(object _data)
    {
        if (GameData.Instance.m_gameMode == GameData.GameMode.LevelMode)
            ReviveLayer.Instance.OnPassBtnClick();
        else if (GameData.Instance.m_gameMode == GameData.GameMode.EndlessMode)
            EndlessReviveLayer.Instance.OnPassBtnClick();
    }

    static private void checkFun4(object _data)
    {
        // When the home ad cannot be prepared, the video button stays hidden.
        PopLayer.Instance.DisplayVideoBtn(false);
    }

}
