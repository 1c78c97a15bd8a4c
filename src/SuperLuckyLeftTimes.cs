/*
 * Shows the remaining spins. With none left it shows a come-back-tomorrow message; with more than
 * 8 left it shows the free spins beyond the 8 video ones; otherwise it shows the video spins left
 * and makes sp visible. Example: 10 left shows 2 free spins, and 5 left shows 5 video spins.
 */
using DG.Tweening;
using UnityEngine;
using FairyGUI;
using AxeHit;

public class SuperLuckyLeftTimes : BaseComponent
{
    private GTextField info;
    private GObject sp;
    public SuperLuckyLeftTimes(GObject obj) : base(obj)
    {
        info = GetChild("info").asTextField;
        sp = GetChild("sp");
        Refresh();
    }

    public void Refresh()
    {
        int left = SuperLuckyData.inst.chancesLeft;
        if (left <= 0)
        {
            info.text = string.Format("明天再来重置{0}次免费次数！", SuperLuckyData.CHANCES_PER_DAY);
            sp.visible = false;
            return;
        }
        if (left > SuperLuckyData.CHANCES_AD_PER_DAY)
        {
            info.text = string.Format("剩余免费抽奖次数：{0}", left - SuperLuckyData.CHANCES_AD_PER_DAY);
            sp.visible = false;
            return;
        }
        info.text = string.Format("剩余视频抽奖次数：{0}", left);
        sp.visible = true;
    }
}
