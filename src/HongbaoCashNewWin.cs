/*
 * A cash red-packet window unlocked by the "box_open" video, worth a fixed 1.26 yuan. On success
 * it credits the cash and refreshes the counters.
 */
using System;
using FairyGUI;
using UnityEngine;

public class HongbaoCashNewWin:HongbaoWin
{
    GRichTextField info;
    private float amount = 1.26f;
    public HongbaoCashNewWin(Action<bool> act):base(true, "box_open","UI_Kai")
    {
        info = GetChild("info").asRichTextField;
        info.text = "新人红包";
        GetChild("desc").text = "";
        actClose = act;
    }

    protected override void openSucceed()
    {
        // The amount is credited before the refresh event, so listeners read the new total.
        MainManager.Instance.MainCash += amount;
        EventManager.GetInstance.DispatchEvent(MainEventName.GTTQ_UPDATE_NUM, null);
        // For example, 1.26 shows as "1.26" followed by a smaller "元" through the rich-text size
        // tag.
        info.text = string.Format("{0:F2}[size=30]元[/size]", amount);
        GetChild("tip").text =string.Format("距离提现还差：{0:F2}元", MainManager.Instance.CashToTixian());
    }
}
