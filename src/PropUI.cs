/*
 * Shows a paused pop-up that offers either a free prop or a skin trial, each unlocked by watching
 * a video ad. The constructor sets Time.timeScale to 0, and ClosePropUI, BackMenu and BackMenuProp
 * set it back to 1. ItemIndex 0 selects the prop page, where buttons n48 and n49 set PropIndex to
 * 0 or 1 and open the "dj_mfzs" ad; any other ItemIndex selects the skin page, whose trial button
 * opens the "skin" ad. Success and fail listeners are added just before each ad and removed by
 * whichever handler fires, and that handler applies the reward, reports analytics and closes the
 * pop-up.
 */
using FairyGUI;
using UnityEngine;

public class PropUI : BaseSprite
{
    /// <summary>
    /// Index into the SaveDataManager skin arrays; it also picks the pf controller page, and a
    /// value of 2 skips the start-level write in ClosePropUI.
    /// </summary>
    private int SkinIndex;
    private int ItemIndex;
    private int SaveMoney;
    private int PropIndex;
    bool SaveSkin = false;

    /// <summary>
    /// Filled by GetSaveData with the skin states split on '&amp;'; the local of the same name
    /// there shadows this field until it is copied in.
    /// </summary>
    string[] SkinData;
    public PropUI(int ItemIndex, int SkinIndex)
    {
        this.SkinIndex = SkinIndex;
        this.ItemIndex = ItemIndex;
        Debug.Log(SkinIndex + "打开-PropUI" + ItemIndex);
        this.createUIAsync("Main", "Prop", this.uiComplete, false, "Top", true);
        // Pauses scaled time while the pop-up is open; every close path in this class restores it
        // to 1.
        Time.timeScale = 0;
    }
    /// <summary>
    /// 加载完成
    /// </summary>
    /// <param name="_data"></param>
    private void uiComplete(object _data)
    {
        mainView.GetChild("n60").onClick.Add(CloseProp);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.AddEventListener("BackMenuProp", BackMenuProp);
        if (ItemIndex == 0)
        {           
            // DaoJu page 1 is the prop layout and page 0 the skin layout.
            mainView.GetController("DaoJu").selectedIndex = 1;        
            // The lambdas record which prop was chosen before BtnProp runs, because both props
            // share one ad name and one pair of listeners, and only PropIndex tells the handlers
            // apart.
            mainView.GetChild("n48").onClick.Add(() => { PropIndex = 0; BtnProp();});
            mainView.GetChild("n49").onClick.Add(() => { PropIndex = 1; BtnProp();});
            ADManager.Instance.TJCustomEvent("onVideoShow", "shqq_AD_dj");
        }
        else
        {
            mainView.GetController("DaoJu").selectedIndex = 0;
            //试玩按钮
            mainView.GetChild("n28").onClick.Add(() => { BtnSkin();});//试玩按钮
            mainView.GetChild("n34").asCom.GetController("pf").selectedIndex = SkinIndex;
            // SaveName returns the English or Chinese list depending on the language setting, so
            // SkinIndex must be within its seven entries.
            mainView.GetChild("n26").text = SaveDataManager.Instance.SaveName[SkinIndex];
            ADManager.Instance.TJCustomEvent("onVideoShow","shqq_AD_skin");
        }
        
    
    }
    /// <summary>
    /// 关闭道具提示界面
    /// </summary>
    private void CloseProp()
    {
        //关闭此界面
        ClosePropUI();
    }
    /// <summary>
    /// 道具提示界面方法
    /// </summary>
    private void BtnProp()
    {
        AndroidManager.TJCustomEvent("onVideoShow", "shqq_AD_dj");
        if (PropIndex == 0)
        {
            Debug.Log("吸取钻石");
            ADManager.Instance.OpenAd("dj_mfzs");
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_success", dj_mfzs_video_success);
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_fail", dj_mfzs_video_fail);
            ADManager.Instance.TJCustomEvent("onVideoPlay", "shqq_AD_dj");
        }
        else if (PropIndex == 1)
        {
            Debug.Log("无敌冲刺");
            ADManager.Instance.OpenAd("dj_mfzs");
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_success", dj_mfzs_video_success);
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_fail", dj_mfzs_video_fail);
            ADManager.Instance.TJCustomEvent("onVideoPlay", "shqq_AD_dj");
        }
  
    }
    /// <summary>
    /// 试玩方法皮肤
    /// </summary>
    private void BtnSkin()
    {
        Debug.Log("点击皮肤试玩"+SaveDataManager.Instance.SaveName[SkinIndex]);
        // Listeners are registered before the ad opens, so they are in place whenever the result
        // event arrives.
        EventManager.GetInstance.AddEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.AddEventListener("skin_video_fail", skin_video_fail_TrialBtn);
        
        //开启广告显示判断是否播放视频观看
        ADManager.Instance.OpenAd("skin");
        //试玩按钮
        ADManager.Instance.TJCustomEvent("onVideoPlay", "shqq_AD_skin");
    }
    /// <summary>
    /// 普通解锁方法
    /// </summary>
    private void UnlockBtn()
    {
        Debug.Log("解锁");
        //减去钻石花费
        SaveDataManager.Instance.DiamondNum -= SaveMoney;
        EventManager.GetInstance.DispatchEvent("SetSaveMoney", null);
        //设置皮肤的状态
        EventManager.GetInstance.DispatchEvent("SetSkinState", ItemIndex+"&"+1);
        ClosePropUI();
    }
    /// <summary>
    /// 试玩方法
    /// </summary>
    private void TrialBtn()
    {
        Debug.Log("试玩");
        SaveSkin = true;
        EventManager.GetInstance.AddEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.AddEventListener("skin_video_fail", skin_video_fail_TrialBtn);
        //开启广告显示判断是否播放视频观看
        ADManager.Instance.OpenAd("skin");
        //试玩按钮
        ADManager.Instance.TJCustomEvent("onVideoPlay", "shqq_AD_skin");    
    }
    /// <summary>
    /// 读取皮肤数据
    /// </summary>
    void GetSaveData() {
        // The saved string takes priority and the in-memory one is only the fallback, so the trial
        // edit below starts from the stored states.
        SaveDataManager.Instance.SkinData = PlayerPrefs.GetString("SaveSkinData",SaveDataManager.Instance.SkinData);
        string[] SkinData = SaveDataManager.Instance.SkinData.Split('&');
        Debug.Log(SkinData.Length +"++++++++++++");
        this.SkinData = SkinData;
    }
    /// <summary>
    /// 试玩播放视频成功
    /// </summary>
    /// <param name="obj"></param>
    private void skin_video_success_TrialBtn(object obj)
    {
        //广告视频播放成功
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "shqq_AD_skin");
        //广告视频播放完成
        ADManager.Instance.TJCustomEvent("onVideoFinish", "shqq_AD_skin");
        Debug.Log("试玩视频播放成功");
       
        GetSaveData();
        // Marks the skin "3", gives it a trial count of "6", saves, then selects it.
        // SetSaveDataIndex turns the chosen entry into "4" because it is not "1", and a previously
        // selected "2" elsewhere drops to "1".
        SkinData[SkinIndex] = "3";
        SaveDataManager.Instance.SetSkinNumber(SkinIndex, "6"); 
        SaveDataManager.Instance.SetSaveData(SkinData);
        SaveDataManager.Instance.SetSaveDataIndex(SkinIndex);
        //设置小球模型
        EventManager.GetInstance.DispatchEvent("SetSaveModel", null);
        ClosePropUI();
        // Both listeners are removed whichever result arrives, so the next trial click starts with
        // fresh registrations.
        EventManager.GetInstance.RemoveEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.RemoveEventListener("skin_video_fail", skin_video_fail_TrialBtn);
    }

    /// <summary>
    /// 试玩播放视频播放失败
    /// </summary>
    /// <param name="obj"></param>
    private void skin_video_fail_TrialBtn(object obj)
    {
        //广告视频播放完成
        ADManager.Instance.TJCustomEvent("onVideoFinish", "shqq_AD_skin");
        Debug.Log("试玩视频播放失败");
        ClosePropUI();
        EventManager.GetInstance.RemoveEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.RemoveEventListener("skin_video_fail", skin_video_fail_TrialBtn);
     
    }
    private void dj_mfzs_video_success(object obj)
    {
        //广告视频播放成功
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "shqq_AD_dj");
        //广告视频播放完成
        ADManager.Instance.TJCustomEvent("onVideoFinish", "shqq_AD_dj");
    
        // PropIndex still holds the button that opened the ad. A value of 0 stores "3" under
        // "Diamond"; anything else stores "3" under "Sprint". The matching success event is then
        // dispatched.
        if (PropIndex == 0)
        {
            Debug.Log("吸取钻石播放成功");
            PlayerPrefs.SetString("Diamond", "3");
            EventManager.GetInstance.DispatchEvent("SaveAssimilate_succeed", null);
            ClosePropUI();
        }
        else
        {
            Debug.Log("冲刺购买成功");
            PlayerPrefs.SetString("Sprint", "3");
            EventManager.GetInstance.DispatchEvent("SaveSprint_succeed", null);
            ClosePropUI();
        }
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_video_success", dj_mfzs_video_success);
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_video_fail", dj_mfzs_video_fail);
    }
    private void dj_mfzs_video_fail(object obj)
    {
        ADManager.Instance.TJCustomEvent("onVideoFinish", "shqq_AD_dj");
      
        // On failure only onVideoFinish is reported, and the pop-up closes before the fail event
        // is dispatched, the reverse of the success order.
        if (PropIndex == 0)
        {
            Debug.Log("钻石购买失败");
            ClosePropUI();
            EventManager.GetInstance.DispatchEvent("SaveAssimilate_fail", null);
        }
        else
        {
            Debug.Log("冲刺购买失败");
            ClosePropUI();
            EventManager.GetInstance.DispatchEvent("SaveSprint_fail", null);
        }
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_video_success", dj_mfzs_video_success);
        EventManager.GetInstance.RemoveEventListener("dj_mfzs_video_fail", dj_mfzs_video_fail);
    }
    /// <summary>
    /// 关闭
    /// </summary>
    public void ClosePropUI()
    {
     
        Time.timeScale = 1;
        dispose();
        // Both menu listeners are removed so a later "BackMenu" or "BackMenuProp" cannot dispose
        // this pop-up a second time.
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("BackMenuProp", BackMenuProp);
    
        Debug.Log("关闭");
        // With SkinIndex 2 the method returns before the write below; otherwise "SaveStartlevel"
        // becomes Startlevel + IntervalLevel, which is 5 + 4 = 9 with the defaults.
        if (SkinIndex == 2)
        {
            return;
        }
        Debug.Log("关闭弹窗界面");
        PlayerPrefs.SetInt("SaveStartlevel", SaveDataManager.Instance.Startlevel + SaveDataManager.Instance.IntervalLevel);

    }
    /// <summary>
    /// Both menu handlers do the same teardown as ClosePropUI, without the start-level write.
    /// </summary>
    private void BackMenu(object obj)
    {
        Time.timeScale = 1;
        dispose();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("BackMenuProp", BackMenuProp);
    }
    private void BackMenuProp(object obj)
    {
        Time.timeScale = 1;
        dispose();
        EventManager.GetInstance.RemoveEventListener("BackMenuProp", BackMenuProp);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }
}
