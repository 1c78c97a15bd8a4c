/*
 * Wraps calls from the game into methods on the current Android activity, with an iOS route
 * through IOSManager for a few of them. Init must run first: it caches the UnityPlayer class and
 * its currentActivity. Until that activity is set, every bridge method sees it as null and returns
 * a fixed default: nothing, 0, false, "0", "1", an empty string or a message text. Java method
 * names go over as strings, and arguments are matched by position and type, so a renamed or
 * re-typed Java method breaks the call at run time rather than at compile time.
 */
using UnityEngine;
using System.Collections.Generic;

// 所有和Android平台交互都经过此类
public class AndroidManager : MonoBehaviour
{
    /// <summary>
    /// Static, like the activity field, so the one cached reference is shared by every caller of
    /// this class.
    /// </summary>
    static AndroidJavaClass m_unityPlayer;
    /// <summary>
    /// Null until Init sets it; the guard in each bridge method checks this field alone.
    /// </summary>
    static AndroidJavaObject m_curActivity;

    /// <summary>
    /// SDK初始化
    /// </summary>
    public static void Init()
    {
        // Calling Init again replaces both cached references with those for whichever activity is
        // current at that moment.
        m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_curActivity = m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// 安卓手机按键开放接口
    /// </summary>
    public static void SetKeyEnable()
    {
        // Calls made before Init are dropped silently instead of throwing; the same guard opens
        // almost every method below.
        if (m_curActivity == null) return;
        
        m_curActivity.Call("SetKeyEnable");
    }

    /// <summary>
    /// 查看广告是否已经准备好
    /// </summary>
    /// <param name="nameAd"></param>
    public static void IsAdReady(string nameAd)
    {
        if (m_curActivity == null) return;

        // The readiness answer is not returned here; this only forwards the ad name to the Java
        // side as a void call.
        m_curActivity.Call("isAdReady", nameAd);
    }

    /// <summary>
    /// 播放广告
    /// </summary>
    public static void OpenAd(string nameAd)
    {
        if (m_curActivity == null) return;

        m_curActivity.Call("openAd", nameAd);
    }
    /// <summary>
    /// 关闭广告
    /// </summary>
    /// <param name="nameAd"></param>
    public static void CloseAd(string nameAd)
    {
        if (m_curActivity == null) return;

        m_curActivity.Call("closeAd", nameAd);
    }

    /// <summary>
    /// 使用兑换码
    /// </summary>
    /// <param name="dhm"></param>
    public static void UseCDKey(string dhm) {
        if (m_curActivity == null) return;

        m_curActivity.Call ("useCDKey", dhm);
    }

    /// <summary>
    /// 获得礼包兑换查看状态
    /// </summary>
    public static int GetGiftCtrlFlagUse(int giftId) {
        // 0 is the fallback before Init, so callers cannot tell it apart from a real 0 answer from
        // the Java side.
        if (m_curActivity == null) return 0;

        // The Java method is looked up by name with one int argument and an int result.
        return m_curActivity.Call<int >("getGiftCtrlFlagUse", giftId);
    }

    /// <summary>
    /// 退出游戏页面
    /// </summary>
    public static void OpenExitGame() {
        if (m_curActivity == null) return;

        m_curActivity.Call("openExitGame");
    }

    /// <summary>
    /// 获得游戏Id
    /// </summary>
    public static string GetObjId()
    {
        // Android asks the activity; iPhone logs and calls IOSManager, but the return value of
        // that call is not used and the method falls through to the shared "0" at the end, as does
        // every other platform.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity == null) return "0";
            return m_curActivity.Call<string>("GetObjId");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Debug.Log("获取ios项目id");
            IOSManager.getProjectid();
        }
        return "0";
    }


    /// <summary>
    ///  获得游戏场景Id
    /// </summary>


    public static string GetSceneIndex()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity == null) return "1";
            // The Java method is named SceneIndex, not GetSceneIndex, and must return a Java
            // String for Call<string> to succeed.
            return m_curActivity.Call<string>("SceneIndex");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iPhone gets the fixed "8" without asking any native code; other platforms that are
            // not Android get "1".
            return "8";
        }
        return "1";
    }





    /// <summary>
    /// 是否支持更多按钮
    /// </summary>
    /// <returns><c>true</c>, if support exit was ised, <c>false</c> otherwise.</returns>
    public static bool IsSupportExit()
    {
        if (m_curActivity == null) return false;

        return m_curActivity.Call<bool>("isSupportExit");
    }

    /// <summary>
    /// 打开活动页面
    /// </summary>
    public static void OpenActivityPage() {
        if (m_curActivity == null) return;

        m_curActivity.Call("openActivity");
    }

    /// <summary>
    /// 打开活动刷新
    /// </summary>
    public static void OpenActivityNotice() {
        if (m_curActivity == null) return;

        m_curActivity.Call("openActivityNotice");
    }

    /// <summary>
    /// 打开排行榜
    /// </summary>
    public static void OpenRank() {
        if (m_curActivity == null) return;

        m_curActivity.Call("openRank");
    }

    /// <summary>
    /// 打开用户协议
    /// </summary>
    public static void OpenUserAgreement() {
        if (m_curActivity == null) return;

        m_curActivity.Call("openUserAgreement");
    }

    /// <summary>
    /// 用户购买订单
    /// </summary>
    public static void OrderPay(int payId) {
        if (m_curActivity == null) return;

        // All three OrderPay overloads call the Java method orderPay; which Java overload runs
        // depends on the argument count and types, here a single int.
        m_curActivity.Call("orderPay", payId);
    }

    /// <summary>
    /// 用户购买订单
    /// </summary>
    public static void OrderPay(int payId, string userData) {
        if (m_curActivity == null) return;

        m_curActivity.Call("orderPay", payId, userData);
    }

    /// <summary>
    /// 用户购买订单
    /// </summary>
    public static void OrderPay(int payId, int price, string userData) {
        if (m_curActivity == null) return;

        // payId and price both go over as Java ints in this order, so swapping them still compiles
        // but reaches the wrong Java parameters.
        m_curActivity.Call("orderPay", payId, price, userData);
    }

    /// <summary>
    /// 更多按钮是否出现
    /// </summary>
    public static bool IsMoreGameBtn() {
        if (m_curActivity == null) return false;

        return m_curActivity.Call<bool>("isMoreGameBtn");
    }

    /// <summary>
    /// 打开更多游戏页面
    /// </summary>
    public static void OpenMoreGame() {
        if (m_curActivity == null) return;

        m_curActivity.Call("openMoreGame");

    }

    /// <summary>
    /// 自定义统计事件
    /// </summary>
    public static void TJCustomEvent(string eventId) {
        if (m_curActivity == null) return;

        // Like OrderPay, the three TJCustomEvent overloads share one Java name and are told apart
        // by their arguments, here one String.
        m_curActivity.Call("TJCustomEvent", eventId);
    }

    /// <summary>
    /// 自定义统计事件
    /// </summary>
    public static void TJCustomEvent(string eventId, string label) {
        if (m_curActivity == null) return;

        m_curActivity.Call("TJCustomEvent", eventId, label);
    }

    /// <summary>
    /// 自定义统计事件
    /// </summary>
    public static void TJCustomEvent(string eventId, string mode, string eventid1, int num) {
        if (m_curActivity == null) return;

        // The Java side receives three Strings followed by an int, in exactly this order.
        m_curActivity.Call("TJCustomEvent", eventId, mode, eventid1, num);
    }

    /// <summary>
    /// 设置开启游戏埋点
    /// </summary>
    public static void setFirstLaunchEvent(string ev1, string ev2, string ev3, string ev4) {
        if (m_curActivity == null) return;

        m_curActivity.Call("setFirstLaunchEvent", ev1, ev2, ev3, ev4);
    }

    /// <summary>
    /// 手机震动
    /// </summary>
    public static void ShockPhone() {
        if (m_curActivity == null) return;

        m_curActivity.Call("ShockPhone");
    }

    /// <summary>
    /// 点击交叉推广图标
    /// </summary>
    public static void OnIconClicked(int id) {
        if (m_curActivity == null) return;

        m_curActivity.Call("OnIconClicked", id);
    }

    /// <summary>
    /// 获取交叉推广图标的url(url图片)
    /// </summary>
    public static string GetIconURL(int id) {
        string url = "the iconURL is null...";
        // Before Init the fixed message text is returned instead of a URL, so a caller cannot
        // detect the missing bridge by checking for an empty string.
        if (m_curActivity == null) return url;

        url = m_curActivity.Call<string>("GetIconURL", id);
        return url;
    }

    /// <summary>
    /// 获取获取交叉推广图标数量
    /// </summary>
    public static int GetIconCount()
    {
        int count = 0;
        // A count of 0 before Init makes loops over the icon ids run zero times.
        if (m_curActivity == null) return count;

        count = m_curActivity.Call<int>("GetIconCount");
        return count;
    }
    /// <summary> 
    /// 退出程序
    /// </summary>
    public static void ApplicationExit()
    {
        if (m_curActivity == null) return;

        m_curActivity.Call("ApplicationExit");
    }


    /// <summary>
    /// 通知SDK关卡开始
    /// </summary>
    /// <param name="level"></param>
    public static void StartLevel(string level) {
        // The log runs on every platform, even where no native call follows.
        Debug.Log("开始游戏:" + level);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity == null) return;
            m_curActivity.Call("startLevel", level);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {

            // On iPhone only the level string is forwarded.
            IOSManager.TJStartLevel(level);

        }

        
    }

    /// <summary>
    /// 通知SDK关卡通过
    /// </summary>
    /// <param name="level"></param>
    public static void FinishLevel(string level, string score) {
        Debug.Log("胜利:" + level);
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity == null) return;
            m_curActivity.Call("finishLevel", level, score);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // The score reaches only the Android side; the iOS call receives the level alone.
            IOSManager.TJFinishLevel(level);
        }
        
    }

    /// <summary>
    /// 通知SDK关卡失败
    /// </summary>
    /// <param name="level"></param>
    public static void FailLevel(string level, string score) {
        Debug.Log("失败:" + level);
        // This method has no platform branch, unlike FinishLevel; only the activity null check
        // decides whether anything is sent, and no IOSManager call is made.
        if (m_curActivity == null) return;
        
        m_curActivity.Call("failLevel", level, score);
    }
    /// <summary>
    /// 通知游戏名字
    /// </summary>
    /// <param name="name"></param>

    public static void FinishName(string name)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity == null) return;
            // Android passes the name to finishName, iPhone passes it to IOSManager.SetGameName,
            // and other platforms do nothing.
            m_curActivity.Call("finishName", name);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.SetGameName(name);
        }
        
    }

    /// <summary>
    /// This is an instance method, unlike the others, so it needs an AndroidManager component to be
    /// called; on Android, a null attributes dictionary throws in the loop.
    /// </summary>
    public void TJCustomEvent3(string eventId, Dictionary<string, string> attributes)
    {
        Debug.Log("自定义统计时间");
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity == null) return;
            // The bridge passes no C# dictionary, so the attributes go over as a java.util.HashMap.
            AndroidJavaObject map = new AndroidJavaObject("java.util.HashMap");
            foreach (KeyValuePair<string, string> attribute in attributes)
            {
                // Dictionary keys are unique, so each put adds a new map entry and none overwrites
                // another.
                map.Call<string>("put", attribute.Key, attribute.Value);
            }
            // Resolves a TJCustomEvent overload that takes a String followed by a Java map object.
            m_curActivity.Call("TJCustomEvent", eventId, map);
        }

        
    }

    public void TJCustomEvent2(string eventId, string label)
    {
        Debug.Log("自定义统计时间");
        // Only iPhone forwards the event; on Android and elsewhere this method just logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            IOSManager.TJCustomEvent2(eventId, label);
           
        }

        

        // Logged after the platform branch, so it runs on every platform.
        Debug.Log("TJManager:" + eventId + "<-TJCustomEvent2->" + label);
    }

    /// <summary>
    /// 打开隐私协议
    /// </summary>
    public static void OpenPrivacyPolicy()
    {
        // Only Android has a route here; on any other platform the call does nothing.
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity == null) return;
            m_curActivity.Call("OpenPrivacyPolicy");
        }
    }


    /// <summary>
    /// 获得游戏金币
    /// </summary>
    public static string GetLottery()
    {
        // The amount arrives as a string from Java; outside Android, or before Init, it stays "0".
        string strScore = "0";
        if (Application.platform == RuntimePlatform.Android)
        {
            
            if (m_curActivity == null) return strScore;

            strScore = m_curActivity.Call<string>("GetLottery");
        }
        return strScore;
    }

    /// <summary>
    /// 获得游戏现金
    /// </summary>
    /// <returns></returns>
    public static string GetCash()
    {
        // Same pattern as GetLottery: "0" unless Android with an initialised activity.
        string strCash = "0";
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity == null) return strCash;
            strCash = m_curActivity.Call<string>("GetCash");
        }
        return strCash;
    }

    /// <summary>
    /// 获得设备Id
    /// </summary>
    /// <returns></returns>
    public static string GetLsn()
    {
        // Same pattern again; the Java method name getLsn starts with a lowercase g.
        string strLsn = "0";
        if (Application.platform == RuntimePlatform.Android)
        {
            if (m_curActivity == null) return strLsn;
            strLsn = m_curActivity.Call<string>("getLsn");
        }
        return strLsn;
    }

    /// <summary>
    /// There is no platform branch; only the activity null check gates the call.
    /// </summary>
    public static void OpenFeedback()
    {
        if (m_curActivity == null) return;

        m_curActivity.Call("OpenFeedback");
    }

    public static void OpenAdYuanSheng(string nameAd, int width, int height, int x, int y)
    {
        if (m_curActivity == null) return;

        // The ad name goes first, then width, height, x and y as Java ints in that order, so the
        // Java parameters must follow the same order.
        m_curActivity.Call("openAdYuanSheng", nameAd, width, height, x, y);
    }

    public static bool isAdBeOpenInLevel(string nameAd, int level)
    {
        bool result = false;
        if (m_curActivity == null) return result;

        // false is both the fallback before Init and a possible real answer, so callers see the
        // two cases alike.
        result = m_curActivity.Call<bool>("isAdBeOpenInLevel", nameAd, level);
        return result;
    }

    /// <summary>
    /// 获得渠道
    /// </summary>
    /// <returns></returns>
    public static string GetChannel()
    {
        // The fallback is an empty string here, unlike the "0" used by GetAppId and GetLsn.
        string str="";
        if (m_curActivity == null) return str;
        str = m_curActivity.Call<string>("GetChannel");
        return str;
    }

    public static string GetAppId()
    {
        string strAppIden = "0";
        if (m_curActivity == null) return strAppIden;

        // Calls getAppid with exactly that casing.
        strAppIden = m_curActivity.Call<string>("getAppid");
        return strAppIden;
    }

    public static string GetImei()
    {
        string str = "";
        if (m_curActivity == null) return str;

        // Like GetChannel, this returns an empty string before Init.
        str = m_curActivity.Call<string>("getImei");
        return str;
    }
}
