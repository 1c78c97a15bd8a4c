/*
 * Runs the daily prize wheel screen. Once its panel loads, it wires the buttons, keeps checking
 * whether the rotary ad is ready and uses saved day data to decide whether today's spin is free. A
 * spin starts either directly (when free) or after the ad's video-success event; it picks a
 * weighted target angle, speeds the wheel up frame by frame, then tweens it onto that angle.
 * completeTween pays out diamonds or a skin, records today as used and switches the controller to
 * the matching result page. PlayerPrefs holds the shared state: diamonds, remaining video spins,
 * the last-used day and the comma-separated list of skins won on the wheel.
 */
#define WEIXIN
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using FairyGUI;
using HyperCasual.User;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using DW;
/*
 * 转盘界面
 * 
 */
public class GiftUI_IXBEDOR : BaseSprite
{
    private GTextField tex_diamondNum;
    private GComponent zhuanPanZhiZhen;
    private GTextField tex_watchNum;
    private GGroup group_video;
    private GComponent btn_FreeGetGift;
    private GComponent btn_close_congratulateFreeUseDay;
    private GComponent btn_close_GetDiamondInZhuanPan;
    private GImage img_FreeGift;
    private GImage img_video;
    private GTextField tex_diamond__GetDiamondInZhuanPan;
    private Controller controller;

    private MainUI_IXBEDOR mainUI;

    private int rotateDelay = 1;
    private float rotationValue;
    private float finalRotation;
    private bool isRotate;
    private bool isBusy;

    private int giftId = -1;
    //播放广告给的奖励次数
    private int videoNum = 5;
    /// <summary>
    /// Filled by JudgeHasSkin with the indices of skins whose saved state is 0. It is static, so
    /// every instance shares it.
    /// </summary>
    public static List<int> notHasSkin = new List<int>();
    //用具累计皮肤容器
    public string skinContainer = "0";
    public int intDefaultVideoNum = 5;

    private AchievementSystem.Achievement achievement;
    private AchievementSystem.Achievement vipAchievement;
    /// <summary>
    /// Set by IsSameDay and written back as the last-used day in completeTween, so IsSameDay
    /// (through InitVideoNum) must run before a spin can complete.
    /// </summary>
    private string dateToday;
    private string dateLastday;
    /// <summary>
    /// True while today's spin is still free. Free spins skip the ad and leave the saved video
    /// count untouched.
    /// </summary>
    public  bool isFreeVideo;
    public static bool isUsedFree;
    private string[] AdNames = { "rotary_mfzs" };
    //广告部分
    private void IsAdready(object para)
    {
        // The answer arrives later as the "_ready_success" or "_ready_fail" event registered in
        // initEvent.
        ADManager.Instance.IsAdReady(AdNames[0]);
    }
    public void initEvent()
    {
        //检查是否有广告
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        //播放广告
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.AddEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);
    }

    public void removeEvent()
    {
        //检查是否有广告
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_success", home_mfzs_check_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_ready_fail", home_mfzs_check_fail);
        //播放广告
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_success", home_mfzs_watch_success);
        EventManager.GetInstance.RemoveEventListener(AdNames[0] + "_video_fail", home_mfzs_watch_fail);
    }
    //准备播放广告并且广告已经加载成功
    private void home_mfzs_check_success(object _data)
    {
        // For a free spin, hide the video badge and move the gift image 50 left of its recorded
        // position; ad readiness does not matter then.
        if (isFreeVideo)
        {
            group_video.visible = false;
            img_video.visible = false;
            img_FreeGift.x = img_FreeGiftPos-50;
            return;
        }
        // Paid spins show the ad button only while videoNum is above zero.
        if (!isFreeVideo&&videoNum>0) { ShowOrHideVideoIcon(true); }
        ADManager.Instance.TJCustomEvent("onVideoShow", "ixbedor_AD_home");
    }

    /// <summary>
    /// The gift image's x as laid out. It is recorded in uiComplete before any shift, so
    /// JudgeFreeVideo can restore it.
    /// </summary>
    private float img_FreeGiftPos;
    //准备播放广告并且广告未加载成功
    private void home_mfzs_check_fail(object _data)
    {
        if (isFreeVideo)
        {
            group_video.visible = false;
            img_video.visible = false;
            img_FreeGift.x = img_FreeGiftPos-50;
            return;
        }
        ShowOrHideVideoIcon(false);
    }
    //播放广告成功之后
    private void home_mfzs_watch_success(object _data)
    {
        //广告成功之后，在Getgift 中使用
        zhuanGift(null);
        PlayerPrefs.SetInt("watchAwardNum",PlayerPrefs.GetInt("watchAwardNum",0)+1);
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "ixbedor_AD_home");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_home");
    }
    //播放广告失败之后
    private static void home_mfzs_watch_fail(object _data)
    {
        Debug.Log("watchFun4");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "ixbedor_AD_home");
    }


    private void BackMenu(object _data)
    {
        // Removes its own listener, closes the banner, opens the exit ad, then loads the hub scene
        // after a 0.15 delay through doOnce.
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        dispose();
        ADManager.Instance.CloseAd("banner");
        ADManager.Instance.OpenAd("game_out");
        ADManager.Dispose();
        doOnce(0.15f, loadMenu, null);
        TimeManager.Instance.GetSaveTime("ixbedor");
    }

    private void loadMenu(object param)
    {
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
    }

    public GiftUI_IXBEDOR() : base()
    {
        // The panel loads asynchronously, so every widget lookup waits for uiComplete.
        createUIAsync ("MainView_IXBEDOR", "RotaryTableUI", uiComplete, false, "Sprite", true);
    }

    private void uiComplete(object _data)
    {
        mainView.GetChild("btnhome").onClick.Add(btnhomeOnClick);

        //获得皮肤的窗口的按钮
        btn_FreeGetGift = mainView.GetChild("btn_FreeGetGift").asCom;
        img_FreeGift = btn_FreeGetGift.GetChild("n2") as GImage;
        img_FreeGiftPos = img_FreeGift.x;
        mainView.GetChild("btn_FreeGetGift").onClick.Add(getGift);

        tex_diamondNum = mainView.GetChild("comDiamond").asCom.GetChild("tex_diamondNum").asTextField;
        showDiamondTex();
        zhuanPanZhiZhen = mainView.GetChild("RotaryTablePanel").asCom.GetChild("zhuanPanZhiZhen").asCom;
        tex_watchNum = zhuanPanZhiZhen.GetChild("tex_watchNum").asTextField;
        group_video = zhuanPanZhiZhen.GetChild("group_video").asGroup;

        // Controller "c1" pages: 0 is the wheel, 1 the skin-won popup and 2 the diamond popup.
        // Both close buttons return to 0.
        controller = mainView.GetController("c1");
        controller.selectedIndex = 0;
        btn_close_congratulateFreeUseDay = mainView.GetChild("congratulateFreeUseDay").asCom.GetChild("GetSkinInSkin").asCom.GetChild("btn_close").asCom;
        btn_close_GetDiamondInZhuanPan = mainView.GetChild("GetDiamondInZhuanPan").asCom.GetChild("btn_close").asCom;
        btn_close_congratulateFreeUseDay.onClick.Add(BtnCloseReturnZhuanPan);
        btn_close_GetDiamondInZhuanPan.onClick.Add(BtnCloseReturnZhuanPan);
        tex_diamond__GetDiamondInZhuanPan = mainView.GetChild("GetDiamondInZhuanPan").asCom.GetChild("tex_diamond").asTextField;
        img_video = btn_FreeGetGift.GetChild("img_video") as GImage;
        EventManager.GetInstance.AddEventListener("rotarySuccess", zhuanGift);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        initEvent();

        /////////////////////////////////////////
        PlayerPrefs.GetString("IsHasFree", "false");

        // Checks once now, then again through doLoop until btnhomeOnClick clears that timer.
        IsAdready(null);
        doLoop(1, IsAdready);
        // Must run after the widgets above are fetched, because it writes tex_watchNum and toggles
        // the video icons.
        InitVideoNum();
    }
    /// <summary>
    /// Picks a random skin whose saved state is 0. For example, states [1,0,1,0] give the
    /// candidates {1,3}. If no skin is in state 0, it returns 6.
    /// </summary>
    private int JudgeHasSkin()
    {
        notHasSkin.Clear();
        for (int i = 0; i < GameManager_IXBEDOR.intSkinTotal; i++)
        {
            if (PlayerPrefs.GetInt("itemIndexIXBEDOR" + i) == 0) { notHasSkin.Add(i); }
        }
        if (notHasSkin.Count <= 0) { return 6; }
        var getHasSkinIndex = DW.MathUtil.GetRandomInt(0, notHasSkin.Count - 1);
        return notHasSkin.ToArray()[getHasSkinIndex];
    }
    private void JudgeFreeVideo()
    {
        if (isFreeVideo)
        {
            group_video.visible = false;
            img_video.visible = false;
            img_FreeGift.x = img_FreeGiftPos - 50f;
            return;
        }
        else
        {
            group_video.visible = true;
            img_video.visible = true;
            img_FreeGift.x = img_FreeGiftPos;
        }
    }
    /// <summary>
    /// Compares only day-of-month strings. The default "32" never equals a real day, so a first run
    /// counts as a new day, while the same date in a different month counts as the same day.
    /// </summary>
    private bool IsSameDay()
    {
        dateLastday = PlayerPrefs.GetString("dateLastdayIXBEDOR", "32");
        dateToday = System.DateTime.Now.Day.ToString();
        if (dateLastday == dateToday)
        {
            PlayerPrefs.SetString("IsUsedFree", "true");
            return true;
        }
        return false;
    }

    private void BtnCloseReturnZhuanPan()
    {
        controller.selectedIndex = 0;
    }

    /// <summary>
    /// On a new day it grants a free spin, resets the saved video count to intDefaultVideoNum and
    /// reverts every wheel-won skin. On the same day it only refreshes the count, without spending
    /// one.
    /// </summary>
    public void InitVideoNum()
    {

        if (!IsSameDay())
        {
            isFreeVideo = true;
            PlayerPrefs.SetInt("videoNumIXBEDOR", intDefaultVideoNum);
            videoNum = PlayerPrefs.GetInt("videoNumIXBEDOR", intDefaultVideoNum);
            tex_watchNum.text = videoNum + "";

            // A hidden SkinUI is built only to reach its list, and it is disposed after the loop.
            SkinUI_IXBEDOR skin = new SkinUI_IXBEDOR();
            skin.mainView.visible = false;
            var list = skin.GetList();
            skinContainer = PlayerPrefs.GetString("skinContainer", skinContainer);
            var skinIndexArr = skinContainer.Split(',');
            PlayerPrefs.SetInt("SkinItemClickIXBEDOR", 0);
            for (int i = 0; i < skinIndexArr.Length; i++)
            {
                // For each stored index, notHasIt is applied to that list child, and a skin saved
                // in state 2 goes back to 0. int.Parse throws if an entry is not a number.
                skin.notHasIt(list.GetChildAt(int.Parse(skinIndexArr[i])));
                if (PlayerPrefs.GetInt("itemIndexIXBEDOR" + int.Parse(skinIndexArr[i])) == 2)
                {
                    PlayerPrefs.SetInt("itemIndexIXBEDOR" + int.Parse(skinIndexArr[i]), 0);
                }
            }
            PlayerPrefs.SetString("skinContainer", "0");
            skin.dispose();
        }
        else {
            Showtex_watchNum(0);
        }
        JudgeFreeVideo();
    }

    public void showDiamondTex()
    {
        tex_diamondNum.text = PlayerPrefs.GetInt("DiamondNumIXBEDOR", 0).ToString();
    }

    private void disposAllUI()
    {
        dispose();
        if (mainUI != null)
        {
            mainUI.dispose();
        }
    }
    /// <summary>
    /// In GameState 0, leaving advances the saved level by one. It then disposes this screen and
    /// any MainUI it opened earlier, creates a new MainUI, and stops the ad polling and listeners.
    /// </summary>
    private void btnhomeOnClick()
    {
        if (GameManager_IXBEDOR.GameState == 0)
        {
            PlayerPrefs.SetInt("LevelIXBEDOR", PlayerPrefs.GetInt("LevelIXBEDOR") + 1);
        }


        SoundManager_IXBEDOR.PlayBtn();
        disposAllUI();
        mainUI = new MainUI_IXBEDOR();
        clearTimer(IsAdready);
        removeEvent();
    }


    private void getGift(EventContext context)
    {
        SoundManager_IXBEDOR.PlayBtn();
        // A free spin bypasses the ad and goes straight through the video-success handler, which
        // also increments "watchAwardNum".
        if (isFreeVideo) { home_mfzs_watch_success(null);return; }
        ADManager.Instance.OpenAd(AdNames[0]);
        ADManager.Instance.TJCustomEvent("onVideoPlay", "ixbedor_AD_rotary");
    }

    private void zhuanGift(object _data)
    {
        // isBusy blocks a second spin until completeTween, and the home button stays untouchable
        // meanwhile.
        if (!isBusy)
        {
            //转盘过程中不让退出
            isBusy = true;
            mainView.GetChild("btnhome").asCom.touchable = false;
            // Starts from the wheel's current angle reduced by % 360, so the spin distance stays
            // bounded across repeated spins.
            rotationValue = mainView.GetChild("RotaryTablePanel").asCom.GetChild("zhuanpan").rotation % 360;
            //设置权重
            List<int> list = new List<int>() { 35, 1, 35, 1, 16, 1, 10, 1 };
            List<int> listQuan = new List<int>() { 0, 45, 90, 135, 180, 225, 270, 315 };
            List<string> listGet = new List<string>();
            listGet.Add("钻石10");
            listGet.Add("5倍积分");
            listGet.Add("钻石20");
            listGet.Add("随机皮肤");
            listGet.Add("钻石30");
            listGet.Add("专属皮肤");
            listGet.Add("钻石40");
            listGet.Add("免死一次");
            finalRotation = DW.MathUtil.randomArrayByValue(listQuan, list);
            // giftId is the position of the chosen angle, so 90 gives 2. An angle outside listQuan
            // gives -1, which matches no payout branch.
            giftId = listQuan.IndexOf((int)finalRotation);

            isRotate = true;
            rotateDelay = 1;
            // rotate then runs every frame until completeTween clears it.
            doFrame(rotate);


        }

    }

    //转动，时间帧
    private void rotate(object param)
    {
        if (isRotate)
        {
            // Speed grows by 1 per frame up to 60. Starting from 0, the ramp covers 1+2+…+60 =
            // 1830 in 60 frames, then about 60 more frames at 60 reach 5400 (15 turns).
            rotationValue += rotateDelay;
            if (rotateDelay < 60)
            {
                rotateDelay++;
            }
            mainView.GetChild("RotaryTablePanel").asCom.GetChild("zhuanpan").rotation = rotationValue;
            if (rotationValue >= 360 * 15)
            {


                // After this flag drops, rotate keeps firing but does nothing until the timer is
                // cleared.
                isRotate = false;
                // The tween lands on 16 full turns plus the target over 2 seconds. For example,
                // 5760 + 90 = 5850 shows as 90 on the wheel.
                int finalValue = 360 * 16 + (int)finalRotation;
                Tweener tt = DOTween.To(() => rotationValue, (x) => { rotationValue = x; }, finalValue, 2);
                tt.OnUpdate(() =>
                {
                    UpdateTween(rotationValue);
                });
                tt.OnComplete(() =>
                {
                    completeTween();
                });
            }
        }
    }

    private void ShowTexdiamond(string texNum)
    {
        tex_diamond__GetDiamondInZhuanPan.text = texNum;
    }

    /// <summary>
    /// Only paid spins change the count: completeNum is 1 after a spin and 0 to just refresh. At 0
    /// the gift button is hidden.
    /// </summary>
    private void Showtex_watchNum(int completeNum = 1)
    {
        if (!isFreeVideo)
        {
            PlayerPrefs.SetInt("videoNumIXBEDOR", PlayerPrefs.GetInt("videoNumIXBEDOR", intDefaultVideoNum) - completeNum);
            videoNum = PlayerPrefs.GetInt("videoNumIXBEDOR", intDefaultVideoNum);
            tex_watchNum.text = videoNum + "";
            if (videoNum <= 0)
            {
                btn_FreeGetGift.visible = false;
            }
            else
            {
                ShowOrHideVideoIcon(true);
            }
        }
    }
    private void ShowOrHideVideoIcon(bool isShow)
    {
        group_video.visible = isShow;
        btn_FreeGetGift.visible = isShow;
    }
    private void CreateResultEff()
    {
        // Spawns a copy of the ResultEff prefab from the scene's PrefabManager_IXBEDOR, with z
        // forced to 0.
        GameObject resultEff = GameObject.FindObjectOfType<PrefabManager_IXBEDOR>().ResultEff;
        resultEff = GameObject.Instantiate(resultEff);
        resultEff.transform.position = new Vector3(resultEff.transform.position.x, resultEff.transform.position.y, 0);
    }

    /// <summary>
    /// Shows the amount and switches to page 2. The caller adds the returned value to the saved
    /// diamonds.
    /// </summary>
    private int GetDiamondInEnd(int getDiamondNum)
    {
        CreateResultEff();
        int getDiamontInEnd = getDiamondNum;
        ShowTexdiamond(getDiamondNum.ToString());
        controller.selectedIndex = 2;
        return getDiamontInEnd;
    }
    /// <summary>
    /// Unlocks through a hidden SkinUI only when the skin's state is still 0.
    /// </summary>
    private void NewSkinUI(int getSkinIndex = 0)
    {
        SkinUI_IXBEDOR _Skin_IXBEDOR = new SkinUI_IXBEDOR();
        _Skin_IXBEDOR.mainView.visible = false;
        if (PlayerPrefs.GetInt("itemIndexIXBEDOR" + getSkinIndex) == 0)
        {
            _Skin_IXBEDOR.UnLockTempOnClick(getSkinIndex, 0);
        }
        _Skin_IXBEDOR.dispose();
    }
    private bool JudgeKey(string[] arr, string getSkinIndex)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            if (arr[i] == getSkinIndex)
            {
                return true;
            }
        }
        return false;
    }
    //添加的皮肤不能是已经有的皮肤相同
    private void GetSkinInEnd(int getSkinIndex)
    {
        //能够获得皮肤，说明获得免费皮肤
        skinContainer = PlayerPrefs.GetString("skinContainer", skinContainer);
        // Appends the index unless it is already there: "0" plus 3 becomes "0,3", and a second 3
        // leaves it unchanged. InitVideoNum reverts these skins on the next day.
        var skinIndexArr = skinContainer.Split(',');
        if (!JudgeKey(skinIndexArr, getSkinIndex + ""))
        {
            PlayerPrefs.SetString("skinContainer", PlayerPrefs.GetString("skinContainer", skinContainer) + ',' + getSkinIndex);
        }

        GameManager_IXBEDOR.itemClick = getSkinIndex;
        NewSkinUI(getSkinIndex);
        CreateResultEff();
        // Page 1 shows the won skin's image, loaded from "tb_" plus the index in the
        // MainView_IXBEDOR package.
        controller.selectedIndex = 1;
        (mainView.GetChild("congratulateFreeUseDay").asCom.GetChild("GetSkinInSkin").asCom.GetChild("img") as GLoader).url = "ui://MainView_IXBEDOR/tb_" + getSkinIndex;


    }


    private void completeTween()
    {
        isBusy = false;
        mainView.GetChild("btnhome").asCom.touchable = true;
        // Runs while isFreeVideo is still true for a free spin, so a free spin leaves the video
        // count unchanged.
        Showtex_watchNum();
        //判断是否是免费转盘，切换广告按钮
        if (isFreeVideo) { isFreeVideo = false; }
        // Marks today as used, so InitVideoNum grants no further free spin on the same day.
        PlayerPrefs.SetString("dateLastdayIXBEDOR", dateToday);
        PlayerPrefs.SetString("IsUsedFree", "false");

        JudgeFreeVideo();
        //这里处理转动的奖励
        int getDiamondNum = 0;
        clearTimer(rotate);
        // Even ids pay 10, 20, 30 or 40 diamonds. Odd ids grant a skin from JudgeHasSkin and leave
        // getDiamondNum at 0.
        if (giftId == 0)
        {
            getDiamondNum = GetDiamondInEnd(10);
        }
        else if (giftId == 1)
        {
            GetSkinInEnd(JudgeHasSkin());
        }
        else if (giftId == 2)
        {
            getDiamondNum = GetDiamondInEnd(20);
        }
        else if (giftId == 3)
        {
            GetSkinInEnd(JudgeHasSkin());
        }
        else if (giftId == 4)
        {
            getDiamondNum = GetDiamondInEnd(30);
        }
        else if (giftId == 5)
        {
            GetSkinInEnd(JudgeHasSkin());

        }
        else if (giftId == 6)
        {
            getDiamondNum = GetDiamondInEnd(40);
        }
        else if (giftId == 7)
        {
            GetSkinInEnd(JudgeHasSkin());
        }
        PlayerPrefs.SetInt("DiamondNumIXBEDOR", PlayerPrefs.GetInt("DiamondNumIXBEDOR", 0) + getDiamondNum);
        showDiamondTex();
    }
    private void UpdateTween(float number)
    {
        mainView.GetChild("RotaryTablePanel").asCom.GetChild("zhuanpan").rotation = number;
    }

    /// <summary>
    /// Removes the spin listener, asks for the UI to close through "CloseFGUI", then disposes.
    /// </summary>
    private void closeSelf(EventContext context)
    {
        EventManager.GetInstance.RemoveEventListener("rotarySuccess", zhuanGift);
        EventManager.GetInstance.DispatchEvent("CloseFGUI", null);
        dispose();
    }
}
