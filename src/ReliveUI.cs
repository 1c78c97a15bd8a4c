/*
 * Shows the revive offer after a failed run. It displays the level and completed percentage,
 * starts a countdown, plays the second ring animation at 5 seconds, and dispatches "ShowFail" at
 * 10 seconds unless the player acts. The result button dispatches "ShowFail" at once. The revive
 * button opens the "level_fail_mfzs" ad; its success listener dispatches "onReLive" and its fail
 * listener dispatches "ShowFail".
 */
using FairyGUI;
using UnityEngine;

public class ReliveUI : BaseSprite
{

    private int per;
    /// <summary>
    /// Countdown value shown by setNum; it is written and then decremented, so successive ticks
    /// show 9, 8, 7 and so on.
    /// </summary>
    private int count = 9;

    public ReliveUI(int per)
    {
        this.per = per;
        this.createUIAsync("Main", "ReliveUI", this.uiComplete, false, "Sprite", true);
    }

    private void uiComplete(object _data)
    {
        ADManager.Instance.TJCustomEvent("onVideoShow", "shqq_AD_revive");
        mainView.GetChild("reliveBtn").onClick.Add(onReLive);
        mainView.GetChild("resultBtn").onClick.Add(ShowFail);
        mainView.GetChild("circle2").asCom.GetTransition("t0").Play();
        mainView.GetChild("levelTxt").text = "关卡" + PlayerPrefs.GetInt("Level", 1);
        mainView.GetChild("perTxt").text = "已完成" + per + "%";
        doOnce(5, play2);
        doOnce(10, showOver);
        doLoop(1,setNum);
    }

    private void setNum(object param)
    {
        mainView.GetChild("num").text = "" + count--;
    }

    private void showOver(object param)
    {
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
    }

    private void play2(object param)
    {
        mainView.GetChild("circle1").asCom.GetTransition("t0").Play();
    }

    private void ShowFail(EventContext context)
    {

        SaveBallAudio.Instance.PlayAudioBut();
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
    }

    private void onReLive(EventContext context)
    {
        SaveBallAudio.Instance.PlayAudioBut();
        clearAllTime();
        // Removing before adding keeps exactly one registration of each handler even when the
        // button is pressed more than once.
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", getReLive);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_fail", addTime);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", getReLive);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", addTime);
        //开启广告显示判断是否播放视频观看
        ADManager.Instance.OpenAd("level_fail_mfzs");
        //复活广告
        ADManager.Instance.TJCustomEvent("onVideoPlay", "shqq_AD_revive");
       
    }

    /// <summary>
    /// A failed ad ends the offer: both handlers are unregistered and "ShowFail" is dispatched, the
    /// same outcome as the result button.
    /// </summary>
    private void addTime(object _data)
    {
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", getReLive);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_fail", addTime);
        EventManager.GetInstance.DispatchEvent("ShowFail", null);
        //复活广告
        ADManager.Instance.TJCustomEvent("onVideoFinish", "shqq_AD_revive");
    }

    private void getReLive(object param)
    {
        //广告视频播放成功
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "shqq_AD_revive");
        //广告视频播放完成
        ADManager.Instance.TJCustomEvent("onVideoFinish", "shqq_AD_revive");
        EventManager.GetInstance.DispatchEvent("onReLive", null);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", getReLive);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_fail", addTime);
    }

}
