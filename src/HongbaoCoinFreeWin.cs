/*
 * A free coin packet of 4000 gold unlocked by the "buff_mfzs" video. On success it spends one of
 * the daily uses and records the date, which HongbaoMainUI uses for its reset.
 */
using System;
using FairyGUI;
using UnityEngine;

public class HongbaoCoinFreeWin:HongbaoWin
{
    Controller ctrlState,ctrlType;
    int amount = 4000;
    public HongbaoCoinFreeWin():base(false,"buff_mfzs","UI_Kai")
    {
        ctrlType = win.GetController("type");
        ctrlState = win.GetController("state");
        ctrlType.selectedIndex = 0;
        ctrlState.selectedIndex = 0;
        GetChild("amount").asRichTextField.text = "[img]ui://Hongbao/tb_coin/[/img]"+ amount;
        // The coin amount is previewed with its estimated cash value.
        GetChild("cash").text = string.Format("(约{0:F2}元)", MainManager.CashOfGold(amount));
    }

    protected override void openSucceed()
    {
        // "MainRed" is the remaining daily count, defaulting to 5. It only goes down while above
        // zero, so it never goes negative.
        int num = PlayerPrefs.GetInt("MainRed", 5);
        if (num > 0)
        {
            PlayerPrefs.SetInt("MainRed", num - 1);
        }
        DateTime dateTtoday;
        if (PayManager.TryGetTimeToday(out dateTtoday))
        {
            // The date is saved only if network time is available. HongbaoMainUI later compares it
            // with network time to restore the count to 5.
            PlayerPrefs.SetString("OpenRedSucceed", dateTtoday.ToString());
        }
        Debug.Log("播放显示红包成功" + num);
        MainManager.Instance.MainGold += amount;
        EventManager.GetInstance.DispatchEvent(MainEventName.GTTQ_UPDATE_NUM, null);
        // Switching the state controller to 1 shows the claimed look.
        ctrlState.selectedIndex = 1;
        GetChild("tip").text = string.Format("距离提现还差：{0:F2}元", MainManager.Instance.CashToTixian());
    }
}
