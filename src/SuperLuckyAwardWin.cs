/*
 * Shows the prize won in a lucky-draw spin. A gold prize is credited as soon as the window is
 * constructed; any other prize calls RedpacketMain.SendToServer instead. Gold prizes of 2000 or
 * less can be doubled by watching the rank_energy_mfzs video: the button opens the ad, and the
 * success event credits the amount a second time and shows the doubled total. Any other prize
 * closes the window by itself after 2 seconds. beginClose is the single exit and removes the event
 * listeners.
 */
using DG.Tweening;
using UnityEngine;
using FairyGUI;

public class SuperLuckyAwardWin : BaseWindow1
{
    private SuperLuckyItem item;
    private GButton btnBack;
    private GButton btnOpen;
    private GTextField txtAmount;
    private GTextField tip;
    private Controller ctrlOpen;
    private Controller ctrlType;
    /// <summary>
    /// The prize as a whole number, floored from item.amount (1000.0 becomes 1000). This is the
    /// value that is credited and displayed.
    /// </summary>
    private int intAmount;
    private bool canDouble;
    private bool state;
    private bool isAdReady;
    public SuperLuckyAwardWin(SuperLuckyItem item, bool state = true)
    {
        this.state = state;
        UnityEngine.Debug.Log("打开1");
        this.item = item;
        intAmount = Mathf.FloorToInt(item.amount);
        createUI_Top("Hongbao", "SuperLuckyAwardWinUI", onUIComlete);
        if (item.type == SuperLuckyItemType.Gold)
        {
            UnityEngine.Debug.Log("金币总数" + item.amount);
            MainManager.Instance.MainGold += intAmount;
        }
        else
        {
            RedpacketMain.SendToServer();
        }
        EventManager.GetInstance.AddEventListener("ShowExit2", ShowExit);
        EventManager.GetInstance.AddEventListener("ShowExit2", ShowExit);
    }
    public void ShowExit(object o)
    {
        beginClose();
    }
    public void onUIComlete()
    {
        this.btnBack = mainView.GetChild(string.Format("btnBack")).asButton; ;
        btnBack.onClick.Set(beginClose);
        ctrlOpen = comp.GetController("open");
        ctrlType = comp.GetController("type");
        txtAmount = GetChild("amount").asTextField;
        btnOpen = GetChild(string.Format("btnOpen")).asButton;
        tip = mainView.GetChild("win").asCom.GetChild(string.Format("tip")).asTextField;


        if (item.type == SuperLuckyItemType.Gold)
        {
            GetChild("n20").asRichTextField.text = "[img]ui://Hongbao/tb_coin[/img]" + intAmount;
            GetChild("n19").asTextField.text = string.Format("(约{0:F2}元)", MainManager.CashOfGold(intAmount));
            // Of the spin prizes 3000, 2000 and 1000 gold, only 2000 and 1000 can be doubled.
            canDouble = item.amount <= 2000;
            ctrlType.selectedIndex = 0;
        }
        else
        {

            txtAmount.text = item.desc;
            canDouble = false;
            // Shard prizes select controller page 1 for iPhone11 shards and page 2 for the other
            // shard type.
            ctrlType.selectedIndex = item.type == SuperLuckyItemType.iPhone11Shards ? 1 : 2;
        }

        tip.text = canDouble ? "完整观看视频可以\n获得双倍奖励" : "观看视频,点击就送";
        showBtnOpen();
        btnOpen.onClick.Set(onClickOpen);
        EventManager.GetInstance.AddEventListener("rank_energy_mfzs_ready_success", rank_energy_mfzs_ready_success);
        EventManager.GetInstance.AddEventListener("rank_energy_mfzs_video_success", rank_energy_mfzs_video_success);
        EventManager.GetInstance.AddEventListener("rank_energy_mfzs_video_fail", rank_energy_mfzs_video_fail);
        // When doubling is possible, the back button stays hidden for 2 seconds and ad readiness
        // is requested; the reply sets isAdReady.
        if (canDouble)
        {
            btnBack.visible = false;
            doOnce(2f, () => { btnBack.visible = true; });
            ctrlOpen.selectedIndex = 0;
            ADManager.Instance.IsAdReady("rank_energy_mfzs");
        }
        else
        {
            btnBack.visible = true;
            ctrlOpen.selectedIndex = 1;
            doOnce(2f, beginClose);
        }


    }

    /// <summary>
    /// The effect is chosen by canDouble, so it is rebuilt after doubling to show the other effect.
    /// </summary>
    void showBtnOpen()
    {
        GameObject effectgo = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(canDouble ? "UI_lingqu2" : "UI_lingqu"));
        effectgo.transform.localPosition = new Vector3(0.0f, 10.0f, 100.0f);
        effectgo.transform.localScale = Vector3.one * 100f;
        effectgo.transform.localRotation = Quaternion.identity;
        GGraph graph = btnOpen.GetChild(string.Format("effect")).asGraph;
        graph.displayObject.Dispose();
        graph.SetNativeObject(new GoWrapper(effectgo));
    }
 
    private void rank_energy_mfzs_video_fail(object c)
    {
        new TipUI1(0,"视频播放失败，请检查网络");
    }
    private void rank_energy_mfzs_ready_success(object c= null)
    {
        isAdReady = true;
    }
    /// <summary>
    /// The first credit already happened in the constructor, so this adds the same amount once more
    /// and then doubles the displayed figure. Example: 1000 is credited on open, 1000 more here,
    /// and 2000 is shown.
    /// </summary>
    private void rank_energy_mfzs_video_success(object c)
    {
        MainManager.Instance.MainGold += intAmount;
        intAmount *= 2;
        GetChild("n20").asRichTextField.text = "[img]ui://Hongbao/tb_coin[/img]" + intAmount;
        GetChild("n19").asTextField.text = string.Format("(约{0:F2}元)", MainManager.CashOfGold(intAmount));
        ctrlOpen.selectedIndex = 1;
        canDouble = false;
        showBtnOpen();
        doOnce(2f, beginClose);
    }
    void beginClose()
    {
        btnBack.visible = false;
        Close();
        EventManager.GetInstance.RemoveEventListener("rank_energy_mfzs_ready_success", rank_energy_mfzs_ready_success);
        EventManager.GetInstance.RemoveEventListener("rank_energy_mfzs_video_success", rank_energy_mfzs_video_success);
        EventManager.GetInstance.RemoveEventListener("rank_energy_mfzs_video_fail", rank_energy_mfzs_video_fail);
        EventManager.GetInstance.RemoveEventListener("ShowExit2", ShowExit);
    }

    /// <summary>
    /// With no loaded ad, the double option only shows a tip. When canDouble is false, the button
    /// just closes the window.
    /// </summary>
    void onClickOpen()
    {
        if (canDouble)
        {
            if (!isAdReady)
            {
                new TipUI1(0, "网络错误");
                return;
            }
            ADManager.Instance.OpenAd("rank_energy_mfzs");
        }
        else
        {
            beginClose();
        }
    }
}
