/*
 * The shared red-packet popup behind the cash and coin variants. It picks a layout, plays a
 * red-packet rain effect and either unlocks at once or waits for a rewarded video. Subclasses
 * grant the reward in openSucceed, which runs when there is no ad or when the ad reports success.
 * doClose reports isOpened to actClose and restores the scale and game input.
 */
using System;
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;

public abstract class HongbaoWin : BaseWindow1
{
    public bool isOpened;
    string adName;
    string btnAnim;
    public Action<bool> actClose;
    public GObject btnClose;

    public HongbaoWin(bool isCash,string adName= "" ,string btnAnim = "UI_Kai")
    {
        this.adName = adName;
        this.btnAnim = btnAnim;
        // Set here before createUI_Top, this scale is put back to 640x1134 on close, but only in
        // the "AllGaneMainScene" scene.
        GRoot.inst.SetContentScaleFactor(750, 1334);
        string uiname = isCash ? "HongbaoCashUI" : "HongbaoCoinUI";
        this.createUI_Top("Hongbao", uiname, uiComplete);
    }

    void uiComplete()
    {
        // Game input stays blocked while the popup is up, and doClose re-enables it.
        AxeHit.GameController.uiDisabled = true;
        btnClose = mainView.GetChild("btnClose");
        btnClose.onClick.Set(doClose);
        var gob = GameObject.Instantiate(UnityEngine.Resources.Load<GameObject>("hongbao_rain"));
        var gg = mainView.GetChild("rain").asGraph;
        gg.displayObject.Dispose();
        gg.SetNativeObject(new GoWrapper(gob));
        gob.transform.localPosition = new Vector3(0, 0, 1);
        gob.transform.localScale = new Vector3(120f, 120f, 120f);
        gob.transform.localRotation = Quaternion.identity;
        // The rain effect is drawn at half transparency behind the packet.
        gg.alpha = 0.5f;

        win.onClick.Set(onClickWin);
        // An empty ad name means no video is needed, so the reward is granted as soon as the UI is
        // ready.
        isOpened = string.IsNullOrEmpty(adName);
        if (isOpened)
        {
            showBtn("UI_lingqu");
            openSucceed();
        }
        else
        {
            showBtn(btnAnim);
            // The event names come from the ad name. For example, "box_open" listens to
            // "box_open_video_success" and "box_open_video_fail".
            AddEventListener(adName + "_video_success", played_video_success);
            AddEventListener(adName + "_video_fail", played_video_fail);
        }

        // doClose removes this listener.
        EventManager.GetInstance.AddEventListener("ShowExit2", ShowExit);
    }

    public void ShowExit(object o){
        doClose();
        // doClose re-enables game input, so this line disables it again after an exit request.
        AxeHit.GameController.uiDisabled = true;
    }

    void showBtn(string uiResName)
    {
        var gg = GetChild("btn").asGraph;
        gg.SetPivot(0.5f,0.5f);
        var gob = GameObject.Instantiate(UnityEngine.Resources.Load<GameObject>(uiResName));
        // Each call replaces the graph's current display object with a new instance of the named
        // prefab.
        gg.displayObject.Dispose();
        gg.SetNativeObject(new GoWrapper(gob));
        gob.transform.localPosition = new Vector3(0, 0, 1);
        gob.transform.localScale = new Vector3(120f, 120f, 120f);
        gob.transform.localRotation = Quaternion.identity;
    }

    void onClickWin()
    {
        // Once opened, or when there is no ad, a click closes the popup. Otherwise it starts the
        // video.
        if (isOpened || string.IsNullOrEmpty(adName))
        {
            doClose();
            return;
        }
        ADManager.Instance.OpenAd(adName);
    }

    public void doClose()
    {
        EventManager.GetInstance.RemoveEventListener("ShowExit2", ShowExit);
        // The callback runs before Close starts, and it gets the opened state as it stands at that
        // moment.
        actClose?.Invoke(isOpened);
        btnClose.visible = false;
        Close();
        if (SceneManager.GetActiveScene().name == "AllGaneMainScene")
        {
            GRoot.inst.SetContentScaleFactor(640, 1134);
        }        
        AxeHit.GameController.uiDisabled = false;
    }

    void played_video_success(System.Object c = null)
    {
        isOpened = true;
        openSucceed();
        // The "UI_Kai" button first plays its opening animation and switches to the claim button
        // 1.5 s later. Any other button switches to it at once.
        if (btnAnim == "UI_Kai")
        {
            showBtn("UI_Kai_lingqu");
            doOnce(1.5f, () => showBtn("UI_lingqu"));
        }
        else
        {
            showBtn("UI_lingqu");
        }
    }

    protected abstract void openSucceed();

    void played_video_fail(System.Object c = null)
    {
        new TipUI1(0,"视频播放失败，请检查网络");
    }
}
