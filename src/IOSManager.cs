using UnityEngine;

/// <summary>
/// Every method here has an empty body, so calls compile on this platform and do nothing.
/// TimeManager calls setFirstLaunchEvent on iPhone with the same four event IDs it sends on
/// Android.
/// </summary>
public class IOSManager : MonoBehaviour
{
    //接口可能存在部分调用
    public static void OpenAd(string adName)
    {

    }

    /// <summary>
    /// No effect, like OpenAd, so ad open and close calls are accepted and ignored.
    /// </summary>
    public static void CloseAd(string adName)
    {

    }

    /// <summary>
    /// Returns void, so a caller gets no readiness answer from this method.
    /// </summary>
    public static void IsAdReady(string adName)
    {

    }

    /// <summary>
    /// Does nothing, so no vibration happens through this call.
    /// </summary>
    public static void ShockPhone()
    {

    }

    /// <summary>
    /// 作用：自定义事件统计。
    /// 最后更新时间：2015-04-22
    /// </summary>
    /// <param name="eventId">自定义事件的ID，由开发者设定，代表不同的自定义事件。不能为空，最大长度128字节。</param>
    public static void TJCustomEvent(string eventId)
    {

    }

    /// <summary>
    /// 作用：自定义事件统计。（属性为：事件 + 标签）
    /// 最后更新时间：2015-04-18
    /// </summary>
    /// <param name="eventId">自定义事件的ID，由开发者设定，代表不同的自定义事件。不能为空，最大长度128字节。</param>
    /// <param name="label">自定义标签，为空时等同于默认的属性统计。</param>
    public static void TJCustomEvent2(string eventId, string label)
    {

    }

    /// <summary>
    /// 作用：自定义事件统计。（属性为：事件+属性1+属性1的短整型计数值）
    /// 最后更新时间：2018-03-13
    /// </summary>
    /// <param name="eventId">自定义事件的ID，由开发者设定，代表不同的自定义事件。不能为空，最大长度128字节。</param>
    /// <param name="mode">游戏模式,与eventId同意义，避免发送重复事件。</param>
    /// <param name="eventid1">自定义属性的key，由开发者设定，类型为字符串,与label的同意义，避免发送重复事件。</param>
    /// <param name="num">自定义属性的短整型数值,额外属性。</param>
    public static void TJCustomEvent4(string eventId, string mode, string eventid1, int num)
    {

    }

    /// <summary>
    /// 自定义首次启动事件统计
    /// 最后更新时间 2018 04 17
    /// </summary>
    /// <param name="ev1">自定义事件ID，生成事件（数值为1）。</param>
    /// <param name="ev2">自定义事件ID，生成属性(ev2:exitgame,exitgametime:(ev2:type,duration:time))。</param>
    /// <param name="ev3">自定义事件ID，生成属性(ev3:pernum,pertime:time)。</param>
    /// <param name="ev4">自定义事件ID，生成属性(ev4:daynum,daytime:time)。</param>
    public static void setFirstLaunchEvent(string ev1, string ev2, string ev3, string ev4)
    {

    }

    /// <summary>
    /// 作用：启动一个关卡进行统计。
    /// 最后更新时间：2015-04-24
    /// </summary>
    /// <param name="level">关卡名称。</param>
    public static void TJStartLevel(string level)
    {

    }

    /// <summary>
    /// 作用：结束一个关卡进行统计。
    /// 最后更新时间：2015-04-24
    /// </summary>
    /// <param name="level">关卡名称。</param>
    public static void TJFinishLevel(string level)
    {

    }

    /// <summary>
    /// 订购支付接口
    /// </summary>
    /// <param name="payId">使用vivo平台代码支付</param>
    public static void OrderPay(int payId)
    {

    }

    /// <summary>
    /// 订购支付接口
    /// </summary>
    /// <param name="payId">使用vivo平台代码支付</param>
    /// <param name="userData">充值的自定义参数,如透传字段信息等</param>
    public static void OrderPay2(int payId, string userData)
    {

    }

    /// <summary>
    /// 订购支付接口
    /// </summary>
    /// <param name="payId">使用vivo平台代码支付</param>
    /// <param name="price">充值数额,单位：元</param>
    /// <param name="userData">充值的自定义参数,如透传字段信息等</param>
    public static void OrderPay3(int payId, int price, string userData)
    {

    }

    /// <summary>
    /// No result is reported back for any code passed in.
    /// </summary>
    public static void UseCDKey(string dhm)
    {

    }

    /// <summary>
    /// Returns 1 for every giftId, whatever the gift.
    /// </summary>
    public static int GetGiftCtrlFlagUse(int giftId)
    {
        return 1;
    }

    /// <summary>
    /// Empty, like the other page, notice, rank and notification openers below.
    /// </summary>
    public static void OpenActivityPage()
    {

    }

    /// <summary>
    /// 展示活动公告
    /// </summary>
    public static void OpenActivityNotice()
    {

    }

    /// <summary>
    /// 拉取游戏排行
    /// </summary>
    public static void OpenRank()
    {

    }

    /// <summary>
    /// 打开游戏用户协议
    /// </summary>
    public static void OpenUserAgreement()
    {

    }

    //打开客服中心
    public static void OpenFeedback()
    {

    }
    //获取快应用Id
    public static void getProjectid()
    {

    }

    /// <summary>
    /// 作用：游戏启动时设置游戏名称
    /// 最后更新时间：2018-5-28
    /// </summary>
    public static void SetGameName(string name)
    {

    }
    /// <summary>
    /// 弹出评论
    /// </summary>
    public static void GetStartAppraise()
    {

    }


    /// <summary>
    /// 推送通知
    /// </summary>
    /// <param name="alerBoday">通知堤</param>
    /// <param name="fireDate">时间戳 秒</param>
    public static void PushLocalNotification(string alerBoday, long fireDate)
    {


    }
    //开启游聚Banner广告
    public static void OpenYSBanner(string nameAd, int width, int height, int x, int y)
    {

    }

}
