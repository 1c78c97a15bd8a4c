/*
 * A coin reward of 20000 gold granted directly when the window is built, with no video step.
 */
using FairyGUI;
using UnityEngine;

public class HongbaoCoinUnlockGameWin:HongbaoWin
{
    Controller ctrlState,ctrlType;
    int amount = 20000;
    /// <summary>
    /// The empty ad name makes HongbaoWin treat the packet as already opened, so a click just
    /// closes it.
    /// </summary>
    public HongbaoCoinUnlockGameWin():base(false,"" ,"UI_Kai")
    {
        // 直接领取
        MainManager.Instance.MainGold += amount;
        // State 1 is the claimed look and type 2 picks this window's variant.
        view.GetController("state").selectedIndex = 1;
        view.GetController("type").selectedIndex = 2;
        GetChild("amount").asRichTextField.text = string.Format("[img]ui://Hongbao/tb_coin/[/img]{0}",amount);
        GetChild("cash").text = string.Format("(约{0:F2}元)", MainManager.CashOfGold(amount));
        GetChild("tip").text =string.Format("距离提现还差：{0:F2}元", MainManager.Instance.CashToTixian());
    }

    /// <summary>
    /// Nothing is left to do here, since the gold was already granted in the constructor.
    /// </summary>
    protected override void openSucceed()
    {
    }
}
