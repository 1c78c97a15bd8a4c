/*
 * Bindable view model for the settlement and revive screens, registered with BindingManager under
 * BindName in Start. Start builds the button commands and subscribes to four ad result events;
 * OnDestroy removes the source and the listeners. The revive and double-reward buttons only open a
 * video ad. The revive or gold grant happens in the matching success handler, and a failed revive
 * video opens the level-failed ad. RevivePanelCount counts down the revive prompt and opens the
 * level-failed ad when time runs out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Gravity.ColorRoad;
using Gravity.DataBinding;

public class SettlementViewModel : BindableMonoBehaviour
{
    public const string BindName = "SettlementViewModel";
    /// <summary>
    /// Start copies maxCount into timeCounter. RevivePanelCount only decrements timeCounter and
    /// never sets it back.
    /// </summary>
    public int maxCount = 9;

    public int timeCounter = 9;
    public string TimeCount
    {
        get {
            return timeCount; }
        set {
            this.SetProperty(ref timeCount, value, "TimeCount"); }
    }

    public string TimeConsume
    {
        get {
            return timeConsume; }
        set {
            this.SetProperty(ref timeConsume, value, "TimeConsume"); }
    }

    public string LimitTime
    {
        get {
            return limitTime; }
        set {
            this.SetProperty(ref limitTime, value, "LimitTime"); }
    }

    public string HistoryPerfectTime
    {
        get {
            return histroyPerfectTime; }
        set {
            this.SetProperty(ref histroyPerfectTime, value, "HistoryPerfectTime"); }
    }

    public string GoldNum
    {
        get {
            return goldNum; }
        set {
            this.SetProperty(ref goldNum, value, "GoldNum"); }
    }

    public string FragmentNum
    {
        get {
            return fragmentNum; }
        set {
            this.SetProperty(ref fragmentNum, value, "FragmentNum"); }
    }

    public bool WinOrLose
    {
        get {
            return winOrLose; }
        set {
            this.SetProperty(ref winOrLose, value, "WinOrLose"); }
    }

    public bool IsShowHistoryTime
    {
        get {
            return isShowHistoryTime; }
        set {
            this.SetProperty(ref isShowHistoryTime, value, "IsShowHistoryTime"); }
    }
    /// <summary>
    /// Has no backing field and reads InGameController directly. Views see a change only after
    /// NotifyPropertyChanged("HaveGetDoubleReward"), which the double-reward success handler calls.
    /// </summary>
    public bool HaveGetDoubleReward
    {
        get {
            return InGameController.Instance.haveGetDoubleReward; }
    }
    public bool IsShowDoubleReward
    {
        get {
            return isShowDoubleReward; }
        set {
            this.SetProperty(ref isShowDoubleReward, value, "IsShowDoubleReward"); }
    }

    public bool HasPassLevel
    {
        get { return hasPassLevel; }
        set { this.SetProperty(ref hasPassLevel, value, "HasPassLevel"); }
    }

    public ICommand ReplayButton { get; set; }
    public ICommand OnClickNextLevel { get; set; }
    public ICommand OnClickReturn { get; set; }
    public ICommand OnClickCancel { get; set; }
    public ICommand ReviveButton { get; set; }
    public ICommand DoubleRewardButton { get; set; }
    public ICommand PurchaseAvatarButton { get; set; }

    /// <summary>
    /// The commands are auto-properties that raise no change notice. All of them are assigned
    /// before AddSource registers this object.
    /// </summary>
    private void Start()
    {
        timeCounter = maxCount;
        ReplayButton = new RelayCommand(OnClickReplayButton);
        OnClickNextLevel = new RelayCommand(OnClickNextButton);
        OnClickReturn = new RelayCommand(() =>
        {
            ScreenManagerEx.Instance.MiniGameJumpState("MainMenu");
            ClearEffectsAndReloadLevel();
        });
        ReviveButton = new RelayCommand(RevivePlayVideoAds);
        // StopAllCoroutines ends any running RevivePanelCount before the prompt closes and the
        // level-failed ad opens.
        OnClickCancel = new RelayCommand(() =>
        {
            this.StopAllCoroutines();
            ScreenManagerEx.Instance.ClosePanel("ReviveMessageBox");

            OpenLevelFailedAd();
        });
        DoubleRewardButton = new RelayCommand(PlayDoubleRewardAds);
        // Jumps to MainMenu, pushes AvatarMenu, then reloads the current level the same way the
        // Return command does.
        PurchaseAvatarButton = new RelayCommand(() =>
        {
            InGameController.Instance.EnableMk("UICamera");
            AnalyticsManager.Instance.SendEvent("EnterAvatarMenu");
            ScreenManagerEx.Instance.MiniGameJumpState("MainMenu");
            ScreenManagerEx.Instance.PushState("AvatarMenu");
            ClearEffectsAndReloadLevel();
        });

        BindingManager.Instance.AddSource(this, BindName);

        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", level_fail_mfzs_video_success);
        EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", level_fail_mfzs_video_fail);
        EventManager.GetInstance.AddEventListener("double_fail_mfzs_video_success", double_fail_mfzs_video_success);
        EventManager.GetInstance.AddEventListener("double_fail_mfzs_video_fail", double_fail_mfzs_video_fail);
    }

    private void double_fail_mfzs_video_fail(object ob)
    {
        //埋点
        ADManager.Instance.TJCustomEvent("onVideoFinish", "yqrd_AD_bonus");
    }

    /// <summary>
    /// Sets the double-reward flag on InGameController and notifies the computed property. It
    /// passes goldReward to SetUserGold only when positive: a reward of 50 calls SetUserGold(50), a
    /// reward of 0 makes no call.
    /// </summary>
    private void double_fail_mfzs_video_success(object ob)
    {
        //埋点
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "yqrd_AD_bonus");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "yqrd_AD_bonus");
        Debug.Log("双倍奖励播放成功");
        InGameController.Instance.haveGetDoubleReward = true;
        NotifyPropertyChanged("HaveGetDoubleReward");
        int num = InGameController.Instance.goldReward;
        if (num > 0)
        {
            Gravity.ColorRoad.ClientService.Instance.ServerService.SetUserGold(num);
        }
        AnalyticsManager.Instance.SendEvent("DoubleReward");
    }

    /// <summary>
    /// Resets the stages and re-enables the current platform. It places the player one unit above
    /// platformPos and clears its trail. Then it returns to InGame with the timer restored from
    /// reviveTimerRecord and pops the screen state.
    /// </summary>
    private void level_fail_mfzs_video_success(object ob)
    {
        Debug.Log("复活视频播放成功");
        //埋点
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "yqrd_AD_revive");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "yqrd_AD_revive");
        //视频播放成功
        //进行复活操作
        StageManager.Instance.ResetCurrentStages();
        StageManager.Instance.currentPlatform.gameObject.SetActive(true);
        Vector3 pos = StageManager.Instance.platformPos.position;
        InGameController.Instance.player.transform.position = new Vector3(pos.x, pos.y + 1, pos.z);
        InGameController.Instance.ballMoveController.ClearTrialEffect();

        //打点
        AnalyticsManager.Instance.SendEvent("ReviveButton");
        GameAudioManager.Instance.PlaySingleAudio("close");
        InGameController.Instance.CurrentScreenState = ScreenState.InGame;
        InGameController.Instance.Timer = InGameController.Instance.reviveTimerRecord;
        ScreenManagerEx.Instance.PopState();
    }

    /// <summary>
    /// A failed revive video leads to the same level-failed ad as cancelling or running out the
    /// countdown.
    /// </summary>
    private void level_fail_mfzs_video_fail(object ob)
    {
        ADManager.Instance.OpenAd("level_fail");
        //埋点
        ADManager.Instance.TJCustomEvent("onVideoFinish", "yqrd_AD_revive");
    }

    /// <summary>
    /// As a plain method named Destroy, Unity never calls it on its own; OnDestroy calls it so the
    /// source and listeners are removed when this object is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        Destroy();
    }

    /// <summary>
    /// Each removal pairs with an AddEventListener in Start by event name and handler, so the two
    /// lists must change together.
    /// </summary>
    private void Destroy()
    {
        BindingManager.Instance.RemoveSource(this);

        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", level_fail_mfzs_video_success);
        EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_fail", level_fail_mfzs_video_fail);
        EventManager.GetInstance.RemoveEventListener("double_fail_mfzs_video_success", double_fail_mfzs_video_success);
        EventManager.GetInstance.RemoveEventListener("double_fail_mfzs_video_fail", double_fail_mfzs_video_fail);
    }

    /// <summary>
    /// Used by Return and PurchaseAvatar. It clears the triumph effect, switches to InMenu, saves
    /// CurrentLevelID to the server and reloads that level.
    /// </summary>
    private void ClearEffectsAndReloadLevel()
    {
        InGameController.Instance.ClearTriumphEffect();
        GameAudioManager.Instance.PlaySingleAudio("open");
        InGameController.Instance.CurrentScreenState = ScreenState.InMenu;
        int chooseLevelID = BagManager.Instance.StateMsg.CurrentLevelID;
        Gravity.ColorRoad.ClientService.Instance.ServerService.SetCurrentLevel(chooseLevelID);
        InGameLevelController.Instance.LoadLevel(chooseLevelID);
    }

    private void OnClickNextButton()
    {
        InGameController.Instance.ballMoveController.ClearTrialEffect();
        InGameController.Instance.ClearTriumphEffect();
        GameAudioManager.Instance.PlaySingleAudio("close");

        // With no LevelItems entry for ChooseLevelID, that level reloads and nothing is saved.
        // Otherwise the next ID is saved and loaded, so chosen level 4 with an entry goes to 5.
        int chooseLevelID = BagManager.Instance.StateMsg.ChooseLevelID;
        if (!BagManager.Instance.StateMsg.LevelItems.ContainsKey(chooseLevelID))
        {
            InGameLevelController.Instance.LoadLevel(chooseLevelID);
        }
        else
        {
            Gravity.ColorRoad.ClientService.Instance.ServerService.SetCurrentLevel(chooseLevelID + 1);
            InGameLevelController.Instance.LoadLevel(chooseLevelID + 1);
        }
    }

    /// <summary>
    /// Switches to InGame, pops the settlement state and replays the current level. Unlike Next, it
    /// makes no server call.
    /// </summary>
    private void OnClickReplayButton()
    {
        InGameController.Instance.ballMoveController.ClearTrialEffect();
        GameAudioManager.Instance.PlaySingleAudio("close");
        InGameController.Instance.CurrentScreenState = ScreenState.InGame;
        ScreenManagerEx.Instance.PopState();
        InGameLevelController.Instance.ReplayCurrentLevel();
    }

    /// <summary>
    /// The revive prompt closes at once. The revive itself waits for the
    /// level_fail_mfzs_video_success event.
    /// </summary>
    private void RevivePlayVideoAds()
    {
        Debug.Log("播放视频广告");
        ADManager.Instance.OpenAd("level_fail_mfzs");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "yqrd_AD_revive");
        ScreenManagerEx.Instance.ClosePanel("ReviveMessageBox");
    }

    private void PlayDoubleRewardAds()
    {
        ADManager.Instance.OpenAd("double_fail_mfzs");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "yqrd_AD_bonus");
    }

    public void OpenLevelFailedAd()
    {
        Debug.Log("open failed ad.");
        ADManager.Instance.OpenAd("level_fail");
    }

    /// <summary>
    /// The label starts at the literal 9. Each second, timeCounter drops by one and TimeCount shows
    /// it. The loop exits early once TopUICanvas/ReviveMessageBox can no longer be found. From 9
    /// the label shows 8 down to -1; at -1 it closes the prompt, opens the level-failed ad and the
    /// loop ends.
    /// </summary>
    public IEnumerator RevivePanelCount()
    {
        TimeCount = 9.ToString();
        while (timeCounter >= 0)
        {
            if (!GameObject.Find("TopUICanvas/ReviveMessageBox"))
            {
                Debug.Log("检测到复活界面不存在");
                yield break;
            }
            yield return new WaitForSeconds(1);
            timeCounter--;
            TimeCount = timeCounter.ToString();
            Debug.Log(timeCounter);

            if (timeCounter < 0)
            {
                ScreenManagerEx.Instance.ClosePanel("ReviveMessageBox");
                OpenLevelFailedAd();
            }
        }
    }
    /// <summary>
    /// Lets other code raise a change notice for any property by name, such as values assigned to
    /// fields elsewhere.
    /// </summary>
    public void UpdateProperty(string property)
    {
        NotifyPropertyChanged(property);
    }

    private string timeCount;
    private string timeConsume;
    private string limitTime;
    private string histroyPerfectTime;
    private string goldNum;
    private string fragmentNum;
    private bool winOrLose = false;
    private bool hasPassLevel;
    private bool isShowHistoryTime = false;
    /// <summary>
    /// Starts true, so the double-reward option is shown until something sets it false.
    /// </summary>
    private bool isShowDoubleReward = true;
}
