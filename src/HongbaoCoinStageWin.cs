/*
 * A stage-end coin window. The base amount is credited as soon as it opens, and watching the
 * "js_new" video credits the same amount again.
 */
using System;
using FairyGUI;
using UnityEngine;

public class HongbaoCoinStageWin: HongbaoWin
{
    Controller ctrlState,ctrlType;
    int amount;
    /// <summary>
    /// With the "UI_lingqu2" button animation, a successful video switches straight to the
    /// "UI_lingqu" button.
    /// </summary>
    public HongbaoCoinStageWin(int amount, Action<bool> onClose = null):base(false, "js_new", "UI_lingqu2")
    {
        this.amount = amount;
        ctrlType = win.GetController("type");
        ctrlState = win.GetController("state");
        ctrlType.selectedIndex = 0;
        ctrlState.selectedIndex = 0;
        GetChild("amount").asRichTextField.text = string.Format("[img]ui://Hongbao/tb_coin/[/img]{0}",amount);
        GetChild("cash").text = string.Format("(约{0:F2}元)", MainManager.CashOfGold(amount));
        GetChild("tip").text = "观看视频双倍领取";
        // This first credit happens even if the player closes without watching.
        MainManager.Instance.MainGold += amount;
        actClose = onClose;
    }

    protected override void openSucceed()
    {
        // This second credit makes the total twice the base. For example, 500 becomes 1000, which
        // matches the amount * 2 shown below.
        MainManager.Instance.MainGold += amount;
        ctrlState.selectedIndex = 1;
        GetChild("amount").asRichTextField.text = string.Format("[img]ui://Hongbao/tb_coin/[/img]{0}",amount * 2);
        GetChild("cash").text = string.Format("(约{0:F2}元)", MainManager.CashOfGold(amount * 2));
        GetChild("tip").text =string.Format("距离提现还差：{0:F2}元", MainManager.Instance.CashToTixian());
    }
}
