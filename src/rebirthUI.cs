/*
 * Shows the revive offer after a failure, with a ten-second countdown ring. show resets the ring
 * and the timer. While the static runFlag is true, Update drains the ring, plays a tick sound each
 * whole second and hands over to the fail screen when time runs out. Reviving opens a rewarded ad,
 * restarts play and hides the screen; both exits clear runFlag.
 */
using DW;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class rebirthUI : MonoBehaviour
{
    private GComponent mainCom;
    private GComponent btn_nextLevel;
    private GComponent btn_home;
    private GComponent btn_skin;
    private GComponent btn_rebirth;
    private GImage img_rebirthCircle;
    private GImage img_love;
    private Transition tran;
    public int countDown = 10;
    
   
    private int num;
    public static bool runFlag;
    public static rebirthUI _Instance;
    private float lastnum;
    private void Awake()
    {

        _Instance = this;
        GRoot.inst.SetContentScaleFactor(640, 1136);
        UIPackage.AddPackage("UI/MainView");
        mainCom = UIPackage.CreateObject("MainView", "rebirthUI").asCom;
        LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);
        // mainCom is first added to the Sprite layer and then to GRoot. A FairyGUI object has one
        // parent, so the second call moves it to GRoot.
        GRoot.inst.AddChild(mainCom);
        mainCom.SetSize(GRoot.inst.width, GRoot.inst.height);
        mainCom.AddRelation(GRoot.inst, RelationType.Size);

        //添加事件
        btn_skin = mainCom.GetChild("btn_skin").asCom;
        btn_skin.onClick.Add(skinOnClick);
        img_rebirthCircle = mainCom.GetChild("img_rebirthCircle").asImage;

        btn_rebirth = mainCom.GetChild("btn_rebirth").asCom;
        btn_rebirth.onClick.Add(btn_rebirthOnClick);
        // tran为你的动画名
        tran = mainCom.GetTransition("t0");
        // lastnum is the remaining whole seconds as last announced; at a _time1 of 10 it is 10.
        lastnum = Mathf.RoundToInt((1 - (10 - _time1) / 10f) * 10);
    }

    void Start()
    {
        img_rebirthCircle.fillAmount = 1;
    }

    public void play()
    {
        // 从头播放动画
        tran.Play();

    }

    /// <summary>
    /// Resets the fill, the timer and the announced second so that each show starts a full ten
    /// seconds.
    /// </summary>
    private void initRebirthCircle()
    {
        img_rebirthCircle.fillAmount = 1;
        _time1 = 10.0f;
        countDown = 10;
        lastnum = Mathf.RoundToInt((1 - (10 - _time1) / 10f) * 10);
    }
    public void show()
    {
        GameManager.isMouseDown = false;
        if (SoundManager._soundManager)
        {
            SoundManager._soundManager.stop("shotLong");
        }

        initRebirthCircle();
        GameManager.cdNotfullbtn = false;
        mainCom.visible = true;
        ADManager.Instance.OpenAd("banner");
        GameManager._gameManager.GameStarted = false;
        GameManager.isGameUI = false;
    }

    public void hide()
    {
        mainCom.visible = false;
    }

    //◠释放界面
    public void dispose()
    {
        mainCom.Dispose();
    }

    /// <summary>
    /// Serves both the skin button and the timeout: each switches to the fail screen and stops the
    /// countdown.
    /// </summary>
    private void skinOnClick()
    {
        hide();
        FailUI_FallBall._Instance.show();
        countDown = 10;
        runFlag = false;
    }
    private void btn_rebirthOnClick()
    {
        GameManager.isMouseDown = false;
        ADManager.Instance.OpenAd("level_fail_mfzs");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "qqdl_AD_revive");
        GameManager.isEnterStop = false;
        GameManager._gameManager.GameStarted = true;
        SoundManager._soundManager.stop("BG");
        hide();
        countDown = 10;
        runFlag = false;
    }

    private float _time1 = 10f;

    private void Update()
    {
        if (!runFlag)
        {
            return;
        }
        _time1 -= Time.deltaTime;
        // Fill equals _time1 / 10; for example, 7 seconds left gives 0.7.
        img_rebirthCircle.fillAmount = 1 - (10f - _time1) / 10f;
        
        // Fires once per whole second. For example, when _time1 drops from 9.6 to 9.4, the rounded
        // value goes from 10 to 9, the difference is 1 and the Revive sound plays.
        if (lastnum - Mathf.RoundToInt((1 - (10 - _time1) / 10f) * 10) == 1)
        {
            SoundManager._soundManager.play("Revive");
            lastnum = Mathf.RoundToInt((1 - (10 - _time1) / 10f) * 10);
        }

        // Triggers once 0.1 seconds or less remain.
        if (1 - (10f - _time1) / 10f <=0.01f )
        {
            skinOnClick();
            runFlag = false;
        }

    }
}
