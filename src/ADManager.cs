/*
 * Bridges game code to native ad, event-tracking, feedback, rating and push calls as one object
 * kept across scene loads. Each call goes to AndroidManager or IOSManager by platform, and nothing
 * native happens on other platforms. Native results arrive as strings through AdCheckCallBack and
 * VideoCallBack, which republish them as EventManager events. AddEventListener builds the matching
 * event names so game code can subscribe to them. Sound is muted and unmuted around ads by
 * toggling the active AudioSources, and a stored IsPay value of 1 stops the eight listed ad names
 * from opening.
 */
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;

public class ADManager : MonoBehaviour
{


    /// <summary>
    /// Cleared in OnDestroy and in Dispose so that a reference to a destroyed object is not kept.
    /// </summary>
    static ADManager _instance;

    /// <summary>
    /// Searches the scene on every access and overwrites the cached field with the result, so it
    /// returns null when no ADManager exists rather than creating one.
    /// </summary>
    public static ADManager Instance
    {
        get
        {

            _instance = FindObjectOfType<ADManager>();

            return _instance;
        }

    }
    private void OnDestroy()
    {
        _instance = null;
    }

    int IsPay;
    private bool IsTimeVideo;
    /// <summary>
    /// The first instance survives scene loads. Any later copy, such as one in a scene that is
    /// loaded again, sees more than one ADManager and destroys itself before it can claim the
    /// field.
    /// </summary>
    void Awake()
    {
        Debug.Log("<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<<");

        if (FindObjectsOfType<ADManager>().Length > 1)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        _instance = this;
    }

    /// <summary>
    /// Destroys whichever instance the scene search finds and then clears the field. If none
    /// exists, it only clears the field.
    /// </summary>
    public static void Dispose()
    {
        if (Instance != null)
        {
            Destroy(Instance.gameObject);
        }
        _instance = null;

    }
    public bool Language = true;
    /// <summary>
    /// Only Android gets an init call at startup; the iOS bridge is called directly without one.
    /// </summary>
    void Start()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.Init();
        }
    }
   

    #region --------------------声音关闭开启-----------------------
   

    //静音    
    public void SoundMute()
    {
        // Only AudioSources that exist and are active at the moment of the call are muted. Sources
        // created or enabled later play normally until the next mute.
        AudioSource[] audios = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        foreach (AudioSource a in audios)
        {
            a.mute = true;
        }
        Debug.Log("ADManager:sound->mute" + audios.Length);
    }

    //取消静音
    public void SoundOpen()
    {
        AudioSource[] aus = FindObjectsOfType(typeof(AudioSource)) as AudioSource[];
        // With no sources found, logging is skipped and there is nothing to unmute.
        if (aus.Length != 0)
        {
            foreach (AudioSource a in aus)
            {
                a.mute = false;
            }
            Debug.Log("ADManager:sound->open" + aus.Length);
        }
    }

    #endregion
   
    #region ---------------------回调----------------------
    // 是否有全屏相关的广告
    public void AdCheckCallBack(string param)
    {
        // The native string becomes the event name unchanged, so it reaches listeners only if it
        // matches a name built by AddEventListener.
        EventManager.GetInstance.DispatchEvent(param, null);
        Debug.Log("ADManager:AdCheckCallBack->" + param);
    }

    // 视频播放回调
    public void VideoCallBack(string param)
    {
        EventManager.GetInstance.DispatchEvent(param, null);
        Debug.Log("ADManager:VideoCallBack->" + param);

        // Listeners are notified before the audio changes. Each of the seven listed success names
        // mutes sound, and every other string, including each *_video_fail, unmutes it. Example:
        // game_win_video_success mutes, while game_win_video_fail unmutes.
        if (param == "game_fail_video_success")
        {
            SoundMute();
        }
        else if (param == "exit_game_video_success")
        {
            SoundMute();
        }
        else if (param == "level_fail_video_success")
        {
            SoundMute();
        }
        else if (param == "game_win_video_success")
        {
            SoundMute();
        }
        else if (param == "level_win_video_success")
        {
            SoundMute();
        }
        else if (param == "game_in_video_success")
        {
            SoundMute();
        }
        else if (param == "game_out_video_success")
        {
            SoundMute();
        }
        else
        {
            SoundOpen();
        }
    }

    private void SetTimeVideo()
    {
        this.IsTimeVideo = false;
    }

    public void OpenAd(string adName)
    {
        Debug.Log("打开广告unity入口" + adName);
        // A fixed list of eight names that is used twice below: as the set a paying user is not
        // shown, and as the set that opens without muting sound.
        List<string> boll = new List<string>();
        boll.Add("banner");
        boll.Add("game_fail");
        boll.Add("exit_game");
        boll.Add("level_fail");
        boll.Add("game_win");
        boll.Add("level_win");
        boll.Add("game_in");
        boll.Add("game_out");
        IsPay = PlayerPrefs.GetInt("IsPay", 0);
        // When IsPay is stored as 1, a listed name returns before any native call, but any other
        // name still opens. Example: banner is skipped, while a name outside the list opens.
        if (IsPay == 1)
        {
            for (int i = 0; i < boll.Count; i++)
            {
                if (boll[i] == adName)
                {
                    Debug.Log("已付费，不谈广告");
                    return;
                }
            }
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenAd(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenAd(adName);
        }
        Debug.Log("ADManager:OpenAd->adName is " + adName);
        // Sound is muted only when the last index is reached without a match, meaning adName is
        // not in the list. Example: game_win returns at index 4 with sound untouched, while an
        // unlisted name walks all eight entries and mutes on the eighth.
        for (int i = 0; i < boll.Count; i++)
        {

            if (boll[i] == adName)
            {
                return;
            }
            if (i == boll.Count-1)
            {
                this.SoundMute();
                Debug.Log("关闭声音" + adName);

            }
        }
    }

    // 关闭广告
    public void CloseAd(string adName)
    {
        // Sound is not unmuted here; in this class, only SoundOpen, reached from VideoCallBack,
        // does that.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.CloseAd(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.CloseAd(adName);
        }
        Debug.Log("ADManager:CloseAd->adName is " + adName);
    }
    /// <summary>
    /// Returns nothing itself. Listeners registered with EventType.Ready wait on names ending in
    /// _ready_success or _ready_fail.
    /// </summary>
    public void IsAdReady(string adName)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.IsAdReady(adName);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.IsAdReady(adName);
        }
        Debug.Log("ADManager:IsAdReady->adName is " + adName);
    }

    public void ShockPhone()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.ShockPhone();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.ShockPhone();
        }
    }
    #endregion

    #region ------------=统计------------------------
    /// <summary>
    ///统计事件打点
    /// </summary>
    /// <param name="eventId"></param>
    public void TJCustomEvent(string eventId)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent(eventId);
        }
    }
    /// <summary>
    ///统计事件打点
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="label"></param>
    public void TJCustomEvent(string eventId, string label)
    {
        Debug.Log("统计自定义事件打点+eventId：" + eventId + "+label：" + label);
        // The two-argument and four-argument overloads go to differently named iOS calls,
        // TJCustomEvent2 and TJCustomEvent4, while Android uses overloads of a single name.
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId, label);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent2(eventId, label);
        }
    }
    /// <summary>
    ///统计事件打点
    /// </summary>
    /// <param name="eventId"></param>
    /// <param name="mode"></param>
    /// <param name="eventid1"></param>
    /// <param name="num"></param>
    public void TJCustomEvent(string eventId, string mode, string eventid1, int num)
    {
        Debug.Log("统计自定义事件打点+eventId：" + eventId + "+mode：" + mode + "+eventid1：" + eventid1 + "+num：" + num);
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.TJCustomEvent(eventId, mode, eventid1, num);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent4(eventId, mode, eventid1, num);
        }
    }
    #endregion

    #region --------------------反馈---------------------
    /// <summary>
    /// 打开意见反馈窗口
    /// </summary>
    public void OpenFeedback()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenFeedback();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenFeedback();
        }
    }
    #endregion

    #region ----------------屏道这种事件---------------------
    // 监听广告视频回调
    public void AddEventListener(EventArg.EventType eventType , string videoName, Event_CallBack successCallBack, Event_CallBack failCallBack)
    {
        string successName = null;
        string failName = null;

        // Names are videoName plus a suffix. Example: Video with game_fail gives
        // game_fail_video_success and game_fail_video_fail, the same strings VideoCallBack checks.
        // The native side must send exactly these strings for the callbacks to fire.
        if (eventType == EventArg.EventType.Video)
        {
            successName = string.Format("{0}_video_success", videoName);
            failName = string.Format("{0}_video_fail", videoName);
        }
        else if (eventType == EventArg.EventType.Ready)
        {
            successName = string.Format("{0}_ready_success", videoName);
            failName = string.Format("{0}_ready_fail", videoName);
        }
        else
        {
            // Any other event type leaves both names null, so the guard below registers nothing.
            successName = null;
            failName = null;

            Debug.Log("ADManager:AddEventListener->eventName is null.");
        }

        if (successName != null && failName != null)
        {
            EventManager.GetInstance.AddEventListener(failName, failCallBack);
            EventManager.GetInstance.AddEventListener(successName, successCallBack);
        }
    }
    // 移除监听广告视频回调
    public void RemoveEventListener(EventArg.EventType eventType , string videoName, Event_CallBack successCallBack, Event_CallBack failCallBack)
    {
        // Builds the same names as AddEventListener, so it only matches what was added with the
        // same type and videoName.
        string successName = null;
        string failName = null;

        if (eventType == EventArg.EventType.Video)
        {
            successName = string.Format("{0}_video_success", videoName);
            failName = string.Format("{0}_video_fail", videoName);
        }
        else if (eventType == EventArg.EventType.Ready)
        {
            successName = string.Format("{0}_ready_success", videoName);
            failName = string.Format("{0}_ready_fail", videoName);
        }
        else
        {
            successName = null;
            failName = null;

            Debug.Log("ADManager:RemoveEventListener->eventName is null.");
        }

        if (successName != null && failName != null)
        {
            EventManager.GetInstance.RemoveEventListener(failName, failCallBack);
            EventManager.GetInstance.RemoveEventListener(successName, successCallBack);
        }
    }
    #endregion

    #region ---------------原生适配---------------------
    public void NativeADAdapter(string name, int width, int height, int x, int y, int WINSIZE_Width, int WINSIZE_Height)
    {
        Debug.Log("原生：" + width + "__" + height + "__" + x + "__" + y + "__" + GRoot.inst.width + "__" + GRoot.inst.height);

        // Scales FairyGUI logical units to screen pixels on each axis, and the float result of
        // dividing by the GRoot size is truncated to int. Example: width 300 with Screen.width
        // 1080 and GRoot.inst.width 720 gives 300*1080/720 = 450 pixels.
        int width1 = (int)((width * Screen.width) / GRoot.inst.width);
        int height1 = (int)(height * Screen.height / GRoot.inst.height);
        int x1 = (int)(x * Screen.width / GRoot.inst.width);
        int y1 = (int)(y * Screen.height / GRoot.inst.height);

        Instance.OpenAdYuanSheng(name, width1, height1, x1, y1);
    }
    /// <summary>
    /// Expects pixel values that are already converted, as NativeADAdapter supplies; on iOS the
    /// call goes to OpenYSBanner.
    /// </summary>
    public void OpenAdYuanSheng(string adName, int width, int height, int x, int y)
    {

        Debug.Log("宽：" + Screen.width + "/////高:" + Screen.height);

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.OpenAdYuanSheng(adName, width, height, x, y);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.OpenYSBanner(adName, width, height, x, y);
        }
        Debug.Log("ADManager:OpenAd->adName is " + adName);
    }
    #endregion
   
   
    public void GetStartAppraise()
    {

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("調用评分接口");
            IOSManager.GetStartAppraise();
        }
    }
    public void GetPush()
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            DateTime dt;
            dt = DateTime.Now;
            dt = dt.AddDays(1);
            string time = dt.ToShortDateString();

            var timeArray = time.Split('/');

            dt = DateTime.Now;
            dt = dt.AddDays(1);

            // Builds tomorrow at 12:45:00 local time from the current date, then converts it to
            // UTC.
            var dt1 = new DateTime(dt.Year, dt.Month, dt.Day, 12, 45, 00);
            dt = dt1.ToUniversalTime();
            // 621355968000000000 is the tick count at the Unix epoch and one second is 10,000,000
            // ticks, so this gives Unix time in seconds for scheduling the notification.
            long seconds = (dt.Ticks - 621355968000000000L) / 10000000;
            Debug.Log(seconds + "调用推送接口");
            IOSManager.PushLocalNotification("休闲一刻，快来守护球球吧！", seconds);
        }

    }


}
