/*
 * Shows a seven-day sign-in window, marks which days are already claimed, and pays the next day's
 * coins, either plainly or doubled after a rewarded video. The window is built only when the
 * server date is known. Claim state lives in PlayerPrefs as the last claim date text and a
 * claimed-day count; onUIComlete reads both and onClickGet writes both. Day slots pop in one after
 * another: a timer starts a chain of scale tweens for each slot, and the running tweens are kept
 * in a list so Dispose can kill them. Ad readiness and video completion arrive as events, which
 * are registered on build and removed in doClose.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FairyGUI;
using UnityEngine;

public class SignWin : BaseWindow1
{
    /// <summary>
    /// Filled in slot order by onUIComlete and read by the pop-in animation, so every slot must be
    /// set before ShownAnim runs.
    /// </summary>
    private GComponent[] days = new GComponent[7];
    /// <summary>
    /// Paired by index with durations: each slot grows to 1.2, returns to 1, grows to 1.1 and
    /// returns to 1, over 0.2, 0.07, 0.05 and 0.05 seconds.
    /// </summary>
    private Vector2[] scales = new Vector2[] {Vector2.one * 1.2f, Vector2.one, Vector2.one * 1.1f, Vector2.one};
    private float[] durations = new float[] {0.2f,0.07f,0.05f,0.05f};
    private Controller ctrlAd;
    private GButton btnGet;
    private GButton btnPlay;
    /// <summary>
    /// Number of days already claimed. Slot i shows as taken when i is below it, and the next claim
    /// pays the table value for DayNum + 1.
    /// </summary>
    private int DayNum = 0;
    private DateTime today;

    public SignWin()
    {

        // today is also the value saved as the claim date, so the window is not built at all when
        // the date cannot be fetched.
        if (PayManager.TryGetTimeToday(out today))
            createUI("Hongbao", "SignWinUI", onUIComlete);
        else
            new TipFloatWin1("网络错误");
    }
    public void onUIComlete()
    {
        AxeHit.GameController.uiDisabled = true;

        GObject btnClose = GetChild("win/btnClose");
        btnClose.visible = false;
        doOnce(1.2f, ()=> { btnClose.visible = true; });
        btnClose.onClick.Set(doClose);

        // The signed-in check is a plain string match between today's date text and the saved
        // claim date, so any other saved day counts as unclaimed.
        bool signedToday = today.ToString() == PlayerPrefs.GetString("SignDay", "");
        DayNum = PlayerPrefs.GetInt("SignDayNum", 0);

        btnGet = GetChild(string.Format("n11")).asButton;
        btnPlay = GetChild(string.Format("btnPlay")).asButton;
        btnPlay.onClick.Add(PLayAD);
        btnGet.onClick.Set(() => { onClickGet(); });
        btnGet.enabled = !signedToday;
        if (signedToday)
        {
            btnGet.title = "今日已领取";
            btnGet.touchable = false;
            // Once today is claimed, the video-for-double button is hidden too.
            GetChild(string.Format("btnPlay")).visible = false;
        }
        else
        {
            btnGet.title = "领取";
        }
        view.GetController("signedToday").selectedIndex = signedToday ? 1 : 0;

        for (int i = 0; i < 7; i++)
        {
            GComponent day = GetChild(string.Format("day{0}", i)).asCom;
            day.GetController("day").selectedIndex = i;
           
            string res = "UI_1";
            // Slots 0 and 1 use UI_1, slots 2 and 6 use UI_3, and slots 3 to 5 use UI_2.
            if (i == 2 || i == 6)
            {
                res = "UI_3";
            }
            else if(i == 3 || i == 4 || i == 5)
            {
                res = "UI_2";
            }

            GameObject go = GameObject.Instantiate<GameObject>(Resources.Load<GameObject>(res));
                
            GGraph graph = day.GetChild("n12").asGraph;
            // The graph's own display object is disposed and replaced by a wrapper around the
            // instantiated effect.
            graph.displayObject.Dispose();
            graph.SetNativeObject(new GoWrapper(go));
            go.transform.localPosition = new Vector3(0f, 0.0f, 0.0f);
            go.transform.localScale = new Vector3(25.0f, 25.0f, 25.0f);
            go.transform.localRotation = Quaternion.identity;
            // Example: with DayNum 3, slots 0, 1 and 2 show as taken.
            day.GetController("got").selectedIndex = i < DayNum ? 1 : 0;
            // The coin table counts days from 1, so slot i shows the amount for day i + 1. This is
            // the same value onClickGet pays when DayNum reaches i + 1.
            day.GetChild("amount").text = "x" + AxeHit.GameTables.inst.GetSignHongbaoCoin(i+1);
            days[i] = day;
        }
        ShownAnim();

        ctrlAd = view.GetController("ad");
        ctrlAd.selectedIndex = 0;
        // The answer comes back as the sign_mfzs_ready_success event, which switches the ad
        // controller to page 1.
        ADManager.Instance.IsAdReady("sign_mfzs");
        EventManager.GetInstance.AddEventListener("sign_mfzs_ready_success", sign_mfzs_ready_success);
        EventManager.GetInstance.AddEventListener("sign_mfzs_video_success", sign_mfzs_video_success);
       EventManager.GetInstance.AddEventListener("ShowExit2", ShowExit);

    }
    public void  ShowExit(object o)
    {
        doClose();
        AxeHit.GameController.uiDisabled = true;
    }
    void PLayAD()
    {
        ADManager.Instance.OpenAd("sign_mfzs");
    }
    void sign_mfzs_ready_success( object c = null)
    {
        ctrlAd.selectedIndex = 1;
    }

    /// <summary>
    /// A finished video claims today's reward with type 1, which pays it twice.
    /// </summary>
    void sign_mfzs_video_success(object c = null)
    {
        onClickGet(1);
    }
    /// <summary>
    /// Undoes what onUIComlete set up: it shows the hidden game object again, closes the window,
    /// drops the three listeners and re-enables the rest of the UI.
    /// </summary>
    void doClose()
    {
        if (HongbaoMainUI.game)
        {
            HongbaoMainUI.game.SetActive(true);
            HongbaoMainUI.game = null;
        }
        Close();
        EventManager.GetInstance.RemoveEventListener("sign_mfzs_ready_success", sign_mfzs_ready_success);
        EventManager.GetInstance.RemoveEventListener("sign_mfzs_video_success", sign_mfzs_video_success);
        EventManager.GetInstance.RemoveEventListener("ShowExit2", ShowExit);
        AxeHit.GameController.uiDisabled = false;
    }
    void UpdateSign()
    {
        btnGet.title = "今日已领取";
        btnGet.touchable = false;
    }
    /// <summary>
    /// type 0 pays the table amount and any other type pays twice that. Example: DayNum 2 becomes 3
    /// and pays the day-3 amount. Saving today's date makes the next build of the window show the
    /// day as claimed, and reaching seven claimed days dispatches MAIN_UPDATE_DAY.
    /// </summary>
    void onClickGet(int type = 0)
    {
        DayNum++;
        UnityEngine.Debug.Log("当前签到第几天" + DayNum);
        int add = AxeHit.GameTables.inst.GetSignHongbaoCoin(DayNum);
        if (type == 0)
        {
            MainManager.Instance.MainGold += add;
        }
        else
        {
            MainManager.Instance.MainGold += add * 2;
        }
        PlayerPrefs.SetString("SignDay", today.ToString());
        PlayerPrefs.SetInt("SignDayNum", DayNum); 
        if (DayNum >= 7)
        {
           EventManager.GetInstance.DispatchEvent(MainEventName.MAIN_UPDATE_DAY, null);
        }
        UpdateSign();
        doClose();
    }
    int indexShowing;
    /// <summary>
    /// All slots start at scale zero around their centre. After 0.1 seconds, a 0.1-second loop
    /// reveals one slot per tick.
    /// </summary>
    void ShownAnim(object o = null)
    {
        for (int i = 0; i < days.Length; i++)
        {
            days[i].SetPivot(0.5f, 0.5f);
            days[i].scale = Vector2.zero;
        }

        doOnce(0.1f, (object x) =>
        {
            doLoop(0.1f, startAinimScale);
        });
    }
    /// <summary>
    /// indexShowing only grows, so each slot is revealed once, and the loop clears itself after the
    /// last slot.
    /// </summary>
    void startAinimScale(object o)
    {
        if (indexShowing >= days.Length)
        {
            clearTimer(startAinimScale);
            return;
        }
        GComponent day = days[indexShowing];
        indexShowing++;
        doShowAinimScale(day, 0);
    }
    /// <summary>
    /// Runs one step of the scales/durations chain and starts the next step when that tween
    /// completes. An index past the end stops the chain.
    /// </summary>
    void doShowAinimScale(GComponent day, int index)
    {
        if (index < 0 || index >= scales.Length) return;
        GTweener tween = day.TweenScale(scales[index], durations[index]).SetEase(EaseType.Linear).OnComplete((GTweener tw) =>
        {
            tweeners.Remove(tw);
            doShowAinimScale(day, index + 1);
        });
        tweeners.Add(tween);
    }
    /// <summary>
    /// Tweens still running. Each one removes itself when it completes, and killAllTweeners stops
    /// any that are left.
    /// </summary>
    List<GTweener> tweeners = new List<GTweener>();
    /// <summary>
    /// Re-enables the UI and stops any pop-in tweens before the base cleanup.
    /// </summary>
    public override void Dispose()
    {
        AxeHit.GameController.uiDisabled = false;
        killAllTweeners();
        base.Dispose();
    }
    void killAllTweeners()
    {
        foreach (GTweener tw in tweeners)
        {
            tw.Kill(false);
        }
        tweeners.Clear();
    }
}
