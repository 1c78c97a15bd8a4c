/*
 * A cash red-packet window unlocked by the "level_continue" video for a caller-given amount. On
 * success it credits that amount and shows how much is still needed to withdraw.
 */
using System;
using FairyGUI;
using UnityEngine;

public class HongbaoCashStageWin: HongbaoWin
{
    GRichTextField info;
    float amount;
    /// <summary>
    /// onClose is handed to HongbaoWin, which calls it on close with whether the packet was opened.
    /// </summary>
    public HongbaoCashStageWin(float amount,Action<bool> onClose = null):base(true,"level_continue","UI_Kai")
    {
        this.amount = amount;
        info = GetChild("info").asRichTextField;
        info.text = "现金红包";
        GetChild("desc").text = "";
        GetChild("tip").text = "观看视频开启红包";
        actClose = onClose;
    }

    protected override void openSucceed()
    {
        // The cash is credited only here, after the video succeeds. Closing without watching
        // credits nothing.
        MainManager.Instance.MainCash += amount;
        EventManager.GetInstance.DispatchEvent(MainEventName.GTTQ_UPDATE_NUM, null);
        // The amount is formatted to two decimals, so 0.5 shows as "0.50元".
        info.text = string.Format("{0:F2}[size=30]元[/size]",amount);
        GetChild("tip").text =string.Format("距离提现还差：{0:F2}元", MainManager.Instance.CashToTixian());
    }
}
