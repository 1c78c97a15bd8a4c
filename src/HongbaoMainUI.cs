/*
 * The red-packet home screen. Its "n3" button opens sign-in, "n4" opens the daily free coin packet
 * and shows the remaining count, and "n2" opens the lucky draw. Once built, it registers listeners
 * and polls UpdateAd every 2 s for ad readiness, network time and the daily reset. The shared
 * state lives in PlayerPrefs: "MainRed" holds the daily count, "OpenRedSucceed" the last claim
 * date and "OpenTimeRed" the new-user flag. RemoveEvent undoes every registration and disposes the
 * screen.
 */
using DG.Tweening;
using FairyGUI;
using System;
using UnityEngine;

public class HongbaoMainUI:BaseSprite
{

    /// <summary>
    /// The game canvas is hidden when a popup opens. It is stored statically, so later opens skip
    /// the lookup.
    /// </summary>
    public static GameObject game;

 


    Transition trans;
    GButton PrivacyBut,UserBut;
    GTextField text;
    bool Bbuff_mfzs_ready_success,Bbox_open_ready_success;
    public HongbaoMainUI()
    {
        Debug.Log("1111");
        // 750x1334 is the design size used here and by HongbaoWin. HongbaoWin.doClose may switch
        // it to 640x1134.
        GRoot.inst.SetContentScaleFactor(750, 1334);
        createUIAsync("Hongbao", "MainUI", uiComplete, false);

    }
    private void uiComplete(System.Object _data)
    {
        OpenEffect();
        mainView.GetChild("n3").onClick.Add(OpenLoginAndPolite);
      
        mainView.GetChild("n4").onClick.Add(() => OpenTimeRed(0));
        mainView.GetChild("n2").onClick.Add(OpenLJS);
      
        text = mainView.GetChild("n4").asCom.GetChild("n8").asTextField;
        UpdateData();

        GameObject gob = GameObject.Instantiate(Resources.Load<GameObject>("V1"));
        GGraph gg = mainView.GetChild("n4").asCom.GetChild("n9").asGraph;
        // The placeholder's display object is replaced with a wrapper around the "V1" prefab. The
        // scale of 100 fits it to UI units.
        gg.displayObject.Dispose();
        gg.SetNativeObject(new GoWrapper(gob));
        gob.transform.localPosition = new Vector3(0, 0, 0);
        gob.transform.localScale = new Vector3(100f, 100f, 100f);
        gob.transform.localRotation = Quaternion.identity;

        // Each of these seven registrations is undone in RemoveEvent, so the two lists must stay
        // in step.
        EventManager.GetInstance.AddEventListener("buff_mfzs_ready_success", buff_mfzs_ready_success);
        EventManager.GetInstance.AddEventListener("box_open_ready_success", box_open_ready_success);
        EventManager.GetInstance.AddEventListener(MainEventName.GTTQ_UPDATE_NUM, GTTQ_UPDATE_NUM);
        EventManager.GetInstance.AddEventListener("RemoveEvent", RemoveEvent);
        EventManager.GetInstance.AddEventListener(MainEventName.MAIN_UPDATE_DAY, MAIN_UPDATE_DAY);

        EventManager.GetInstance.AddEventListener("ShowExit2", ShowExit);
        EventManager.GetInstance.AddEventListener("CloseExit2", CancelExit);

        doLoop(2f, UpdateAd);

        mainView.GetChild("n3").visible = false;
        mainView.GetChild("n4").visible = false;

        // The screen is only visible when RedpacketMain.isLottery is true, but its listeners and
        // polling run either way.
        mainView.visible = RedpacketMain.isLottery;
    }

    void ShowExit(object o = null){
        // Only the height shrinks, by 640/750 ≈ 0.853, and the width stays 1.
        float scale = 640f / 750;
        this.mainView.SetScale(1f, scale);
    }
    void CancelExit(object o = null){
        GRoot.inst.SetContentScaleFactor(750, 1334);
        this.mainView.SetScale(1f, 1f);
    }

    private void UpdateAd(System.Object c)
    {
        Debug.Log("HongbaoMainUI : UpdateAd");
        // Readiness is requested on every tick until the matching "ready_success" event sets its
        // flag.
        if (!Bbuff_mfzs_ready_success)
            ADManager.Instance.IsAdReady("buff_mfzs");
        if (PlayerPrefs.GetInt("OpenTimeRed", 0) != 1 && !Bbox_open_ready_success)
            ADManager.Instance.IsAdReady("box_open");

        Debug.Log("HongbaoMainUI : 开始获取到网络时间");
        if (PayManager.TryGetTimeToday(out var time))
        {
            Debug.Log("HongbaoMainUI : 获取到的网络时间为 " + time.ToString());
            var timer = PayManager.GetTimes(time);
            Debug.Log("HongbaoMainUI : 获取到的网络时间范围 " + timer.ToString());
            // When GetTimes rejects the network time, dispatching "RemoveEvent" reaches this
            // screen's own RemoveEvent listener, so the screen tears itself down.
            if (!timer)
            {
                EventManager.GetInstance.DispatchEvent("RemoveEvent", null);
                return;
            }
            // Sign-in stays offered until "SignDayNum" reaches 7.
            mainView.GetChild("n3").visible = PlayerPrefs.GetInt("SignDayNum", 0) < 7;

            // 红包每日五次的限制
            if (Bbuff_mfzs_ready_success && DateTime.TryParse(PlayerPrefs.GetString("OpenRedSucceed", ""), out var timeOpen) && time > timeOpen)
            {
                PlayerPrefs.SetString("OpenRedSucceed", "");
                mainView.GetChild("n4").asCom.GetController("zhuangtai").selectedIndex = 0;
                PlayerPrefs.SetInt("MainRed", 5);
                UpdateData();
            }
        }else {
            Debug.Log("HongbaoMainUI : 未获取到网络时间");
        }
        // When 10 or more shards of either item are held, the lucky-draw button is hidden and
        // MAIN_UPDATE_LJS is dispatched on each tick.
        if (SuperLuckyData.inst.GetItem(SuperLuckyItemType.HuaweiP30proShards).amount >= 10)
        {
            EventManager.GetInstance.DispatchEvent(MainEventName.MAIN_UPDATE_LJS, null);
            Debug.Log("HongbaoMainUI : HuaweiP30proShards");
            mainView.GetChild("n2").visible = false;
        }
        if (SuperLuckyData.inst.GetItem(SuperLuckyItemType.iPhone11Shards).amount >= 10)
        {
            EventManager.GetInstance.DispatchEvent(MainEventName.MAIN_UPDATE_LJS, null);
            Debug.Log("HongbaoMainUI : iPhone11Shards");
            mainView.GetChild("n2").visible = false;
        }

    }
    void buff_mfzs_ready_success(System.Object c)
    {
        // n4 appears only after the free-packet ad first reports ready.
        Bbuff_mfzs_ready_success = true;
        mainView.GetChild("n4").visible = true;
    }
    void box_open_ready_success(System.Object c)
    {
        // The new-user cash packet is offered at most once per screen, and never after
        // "OpenTimeRed" is set.
        if (PlayerPrefs.GetInt("OpenTimeRed", 0) == 1)
            return;
        if (!Bbox_open_ready_success)
        {
            Bbox_open_ready_success = true;
            doOnce(1f, b => {
                Debug.Log("新人红包");
                new HongbaoCashNewWin(isOpened =>{
                    // The flag is set on close whether or not the packet was opened, so it is
                    // never offered again.
                    PlayerPrefs.SetInt("OpenTimeRed", 1);
                });
            });
        }
    }

    void UpdateData()
    {
        int amount = PlayerPrefs.GetInt("MainRed", 5);
        Debug.Log("当前显示红包剩余次数"+ amount);
        // At zero, controller state 1 marks the limit as reached. OpenTimeRed checks that state,
        // and the text is left as it was.
        if (amount == 0)
        {
            mainView.GetChild("n4").asCom.GetController("zhuangtai").selectedIndex = 1;
            return;
        }
        text.text = "今日剩余:" + amount + "次";
    }

    void OpenEffect()
    {
        GameObject gob = GameObject.Instantiate(UnityEngine.Resources.Load<GameObject>("SpineLJS"));
        mainView.GetChild("n2").asCom.GetChild("n0").asGraph.SetNativeObject(new GoWrapper(gob));
        gob.transform.localPosition = new Vector3(0, 0, 200);
        gob.transform.localScale = new Vector3(100f, 100f, 100f);
        gob.transform.localRotation = Quaternion.identity;
    }

    void OpenTimeRed(int num = 0)
    {
        // Clicks pass num 0, so only the daily-limit check applies to them.
        if (mainView.GetChild("n4").asCom.GetController("zhuangtai").selectedIndex == 1)
        {
            Debug.Log("当前次数达到上限");
            return;
        }
        if(num == 1 && PlayerPrefs.GetInt("OpenTimeRed", 0) == 1)
            return;
        if (game == null)
        {
            game = GameObject.Find("GameCanvas");
            if(game != null)
                game.SetActive(false);
        }

        new HongbaoCoinFreeWin();
        
    }

    void OpenLJS()
    {
        // More than 10 shards blocks opening with a tip. Exactly 10 still opens, although UpdateAd
        // already hides the button at 10.
        if(SuperLuckyData.inst.GetItem(SuperLuckyItemType.HuaweiP30proShards).amount > 10){
            new TipUI(0, "网络错误");
            return;
        }
        if(SuperLuckyData.inst.GetItem(SuperLuckyItemType.iPhone11Shards).amount > 10){
            new TipUI(0, "网络错误");
            return;
        }
        Debug.Log("dddddddddddddddd");

        new SuperLuckyWin();

        if (game == null)
        {
            game = GameObject.Find("GameCanvas");
            if(game != null)
                game.SetActive(false);
        }
    }
    void OpenLoginAndPolite()
    {
        new SignWin();
        if (game == null)
        {
            game = GameObject.Find("GameCanvas");
            if(game != null)
                game.SetActive(false);
        }
    }

    void GTTQ_UPDATE_NUM(System.Object c)
    {
        UpdateData();
    }

    void MAIN_UPDATE_DAY(System.Object c)
    {
        mainView.GetChild("n3").visible = false;
    }
    /// <summary>
    /// Besides its own event, this is called from UpdateAd through that event, and it ends by
    /// disposing the screen.
    /// </summary>
    public void RemoveEvent(System.Object c = null)
    {
        EventManager.GetInstance.RemoveEventListener("buff_mfzs_ready_success", buff_mfzs_ready_success);
        EventManager.GetInstance.RemoveEventListener("box_open_ready_success", box_open_ready_success);
        EventManager.GetInstance.RemoveEventListener("RemoveEvent", RemoveEvent);
        EventManager.GetInstance.RemoveEventListener(MainEventName.GTTQ_UPDATE_NUM, GTTQ_UPDATE_NUM);
        EventManager.GetInstance.RemoveEventListener(MainEventName.MAIN_UPDATE_DAY, MAIN_UPDATE_DAY);
        EventManager.GetInstance.RemoveEventListener("ShowExit2", ShowExit);
        EventManager.GetInstance.RemoveEventListener("CloseExit2", CancelExit);
        dispose();
    }
}
