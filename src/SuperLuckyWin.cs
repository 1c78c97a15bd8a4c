/*
 * Hosts the lucky-draw screen. It builds the spin, scrolling-winners, remaining-spins and two
 * exchange components, and refreshes the counters after each spin through onChoujiangDone.
 * SuperLuckWinClose is the single exit, used by the close button and by the MAIN_UPDATE_LJS,
 * ShowExit and ShowExit2 events. While the window is open the rest of the UI is disabled, and
 * Dispose enables it again.
 */
using DG.Tweening;
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;

public class SuperLuckyWin : BaseWindow1
{
    private SuperLuckyLeftTimes leftTimes;
    private SuperLuckyDuihuan duihuan1;
    private SuperLuckyDuihuan duihuan2;
    private Controller ctrlItem;

    public SuperLuckyWin()
    {

        // Switches the UI to a 750×1334 design size. SuperLuckWinClose sets 640×1134 back only
        // when the active scene is AllGaneMainScene.
        GRoot.inst.SetContentScaleFactor(750, 1334, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        createUI_Top("Hongbao", "SuperLuckyWinUI", onUIComlete, true, false, false);
    }


    public void onUIComlete()
    {
        AxeHit.GameController.uiDisabled = true;
        GetChild("btnClose").onClick.Set(SuperLuckWinClose);
        GComponent lucky = GetChild("lucky").asCom;
        this.AddComp(new SuperLuckyChoujiang(lucky.GetChild("choujiang"), onChoujiangDone));
        this.AddComp(new SuperLuckyZhongjiang(lucky.GetChild("zhongjiang")));
        // The components that onChoujiangDone refreshes are kept in fields; the spin and winners
        // components are only added.
        leftTimes = this.AddComp(new SuperLuckyLeftTimes(lucky.GetChild("leftTimes")));
        // duihuan1 shows Huawei shards and duihuan2 shows iPhone shards.
        duihuan1 = this.AddComp(new SuperLuckyDuihuan(lucky.GetChild("duihuan1"), SuperLuckyItemType.HuaweiP30proShards));
        duihuan2 = this.AddComp(new SuperLuckyDuihuan(lucky.GetChild("duihuan2"), SuperLuckyItemType.iPhone11Shards));
        EventManager.GetInstance.AddEventListener(MainEventName.MAIN_UPDATE_LJS, MAIN_UPDATE_LJS);
        EventManager.GetInstance.AddEventListener("ShowExit2", ShowExit);
       EventManager.GetInstance.AddEventListener("ShowExit", ShowExit);
    }

    public void ShowExit(object o)
    {
        SuperLuckWinClose();
        AxeHit.GameController.uiDisabled = true;
    }
    public override void Dispose()
    {
        base.Dispose();
        AxeHit.GameController.uiDisabled = false;
    }
    void MAIN_UPDATE_LJS(object c)
    {
        SuperLuckWinClose();
    }

    /// <summary>
    /// Shows the hidden game object again and removes all three listeners before closing, so a
    /// later event cannot reach a closed window.
    /// </summary>
    void SuperLuckWinClose()
    {
        if (SceneManager.GetActiveScene().name == "AllGaneMainScene")
        {
            GRoot.inst.SetContentScaleFactor(640, 1134, UIContentScaler.ScreenMatchMode.MatchWidthOrHeight);
        }
        UnityEngine.Debug.Log("关闭");
        if (HongbaoMainUI.game)
        {
            HongbaoMainUI.game.SetActive(true);
            HongbaoMainUI.game = null;
        }
        EventManager.GetInstance.RemoveEventListener(MainEventName.MAIN_UPDATE_LJS, MAIN_UPDATE_LJS);
        EventManager.GetInstance.RemoveEventListener("ShowExit2", ShowExit);
        EventManager.GetInstance.RemoveEventListener("ShowExit", ShowExit);
        Close();
    }

    /// <summary>
    /// The spin component calls this after each result, so the spin count and both shard totals
    /// match SuperLuckyData.
    /// </summary>
    void onChoujiangDone()
    {
        leftTimes.Refresh();
        duihuan1.Refresh();
        duihuan2.Refresh();
    }

    private void startChoujiang()
    {
        UnityEngine.Debug.Log("点击到了抽奖按钮");
        UnityEngine.Debug.Log("点击到了抽奖按钮");
        UnityEngine.Debug.Log("点击到了抽奖按钮");
        int[] item1 = { 50, 0, 0, 0, 0, 50, 0, 0 };
        int[] item2 = { 15, 15, 0, 10, 15, 15, 20, 10 };
        int[] item3 = { 8, 8, 8, 40, 8, 8, 20, 10 };
        int[] item4 = { 3, 3, 28, 40, 3, 3, 10, 10 };
        int[] randomList = item1;
        float item1Num = SuperLuckyData.inst.GetItem(SuperLuckyItemType.iPhone11Shards).amount;
        float item2Num = SuperLuckyData.inst.GetItem(SuperLuckyItemType.HuaweiP30proShards).amount;
        float minNum = Mathf.Min(item1Num, item2Num);
        if (minNum <= 0)
        {
            randomList = item1;
        }
        else if (minNum <= 4)
        {
            randomList = item2;
        }
        else if (minNum <= 7)
        {
            randomList = item3;
        }
        else
        {
            randomList = item4;
        }


        if (item1Num >= 9)
        {
            randomList[0] = 0;
            randomList[1] = 0;
        }
        if (item2Num >= 9)
        {
            randomList[4] = 0;
            randomList[5] = 0;
        }

        int totlerandom = 0;
        foreach (int i in randomList)
        {
            totlerandom += i;
        }

       int toRandom =  UnityEngine.Random.Range(0, totlerandom);
        int liandom2 = 0;


    }
}
