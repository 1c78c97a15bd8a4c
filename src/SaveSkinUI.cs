/*
 * Runs the skin-picking screen: a looping carousel of seven skins whose per-skin unlock states
 * come from a '&'-separated saved string. When scrolling stops, the first item in view becomes the
 * current skin. SetSkinState then reloads the states, reads that skin's price and switches the
 * SaveSkinCo controller to match. Unlock spends diamonds and stores state 1, the trial button
 * plays a rewarded ad and stores state 3, and the use buttons pass the current state through
 * goGame to SaveSkin1. CurrentIndexs, SkinData and SindexC are shared by all of these, and isSkin
 * decides whether SetSkinState writes the saved data.
 */
using System;
using FairyGUI;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;

public class SaveSkinUI : BaseSprite
{
    /// <summary>
    /// Index of the selected skin; it stays 6 unless a skin saved in state 2 or 4 is found at load
    /// or the carousel is scrolled.
    /// </summary>
    private int CurrentIndexs = 6;
    /// <summary>
    /// One state string per skin, indexed like the carousel; filled by GetSaveData, which must run
    /// before any read.
    /// </summary>
    private string[] SkinData;
    private GList _list;
    /// <summary>
    /// Offset subtracted from a state to get the SaveSkinCo page: UpdateSkinData sets it to 2 for
    /// states 3 and 4, otherwise 0.
    /// </summary>
    private int SindexC;
    /// <summary>
    /// Price of the current skin, parsed in SetSkinState from SaveDataManager.SaveMoney.
    /// </summary>
    private int SaveMoney;
    /// <summary>
    /// Set by TrialBtn; the trial success handler skips its SaveSkin_succeed dispatch while this is
    /// true.
    /// </summary>
    private bool SaveSkin;
    /// <summary>
    /// While true, SetSkinState only refreshes the view; unlock and trial set it false so that
    /// their new state is written and saved.
    /// </summary>
    private bool isSkin = true;
    public SaveSkinUI()
    {
        Debug.Log("SaveSkinUI");
        createUIAsync("Main", "SaveSkin", uiComplete);
    }
    /// <summary>
    /// Maps carousel position to the item's pf controller page: position 0 shows page 6, and
    /// position i from 1 to 6 shows page i-1.
    /// </summary>
    int[] SkinIndex = new int[] { 6, 0, 1, 2, 3, 4, 5 };
    void uiComplete(object _data)
    {
        Application.targetFrameRate = 60;

        _list = mainView.GetChild("n95").asList;

        // Loop mode runs on a virtual list; itemRenderer is assigned before numItems so the items
        // created for the count of 7 can be filled.
        _list.SetVirtualAndLoop();

        _list.itemRenderer = RenderListItem;
        _list.scrollPane.onScrollEnd.Add(ScrollEnd);
        _list.numItems = 7;
        _list.scrollPane.onScroll.Add(DoSpecialEffect);
        // Scales the items once now, so they are sized before any scroll event.
        DoSpecialEffect();

        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);

        mainView.GetChild("n92").onTouchBegin.Add(SaveBallCloseSkin);


        // Must run before the loop below, which reads SkinData. If several skins are in state 2 or
        // 4 the last one wins; for example, skins 1 and 5 both in state 2 leave CurrentIndexs at
        // 5.
        GetSaveData();
        for (int i = 0; i < SkinData.Length; i++)
        {
            if(SkinData[i]=="2"|| SkinData[i] == "4")
            {
                Debug.Log("设置默认选中"+i);
                CurrentIndexs = i;
                SetSkinState(i+"&"+ SkinData[i]);
            }
        }
        _list.ScrollToView(CurrentIndexs);


        // Child 0 of n110 unlocks with diamonds, and child 1 starts the ad trial.
        mainView.GetChild("n110").asCom.GetChildAt(0).onClick.Add(UnlockBtn);
        mainView.GetChild("n110").asCom.GetChildAt(1).onClick.Add(TrialBtn);
        mainView.GetChild("n111").asCom.onClick.Add(() =>
        {
            UseSkin(0);
        });
        mainView.GetChild("n119").asCom.onClick.Add(() =>
        {
            UseSkin(1);
        });
        // n124 is the notice that UnlockBtn shows for one second when diamonds run short.
        mainView.GetChild("n124").visible = false;
        mainView.GetChild("n128").asCom.onClick.Add(() =>
        {
            Debug.Log("点击到了隐私政策");
            AndroidManager.OpenPrivacyPolicy();
        });

        // UIManager.Save_skin holds the last readiness answer for the skin ad; without it the
        // trial button is hidden and folded, so it takes no space in the list.
        if (UIManager.Save_skin)
        {
            mainView.GetChild("n110").asCom.GetChildAt(1).visible = true;
            mainView.GetChild("n110").asList.foldInvisibleItems = true;
            ADManager.Instance.TJCustomEvent("onVideoShow", "shqq_AD_skin");
        }
        else
        {
            mainView.GetChild("n110").asCom.GetChildAt(1).visible = false;
            mainView.GetChild("n110").asList.foldInvisibleItems = true;
        }
        SetUIlizi();
    }
    /// <summary>
    /// 设置粒子
    /// </summary>
    void SetUIlizi()
    {
        // Loads the particle prefab from Resources, enlarges it 80 times and shows it inside graph
        // n126 through a GoWrapper.
        GameObject ui = MonoBehaviour.Instantiate(Resources.Load<GameObject>("CRA/UIlizi"));
        ui.transform.localScale = Vector3.one * 80;
        mainView.GetChild("n126").asGraph.SetNativeObject(new GoWrapper(ui));
    }
    /// <summary>
    /// 使用皮肤 0.使用免费，1,使用试玩皮肤，获得永久皮肤
    /// </summary>
    void UseSkin(int num)
    {
        // num only changes this log; both use buttons then apply the current skin the same way.
        if (num == 1)
        {
            Debug.Log("当前使用index:" + CurrentIndexs + "解锁状态:" + SkinData[CurrentIndexs]);
        }

        // Records the chosen skin, notifies listeners, then sends 'index&state' through goGame.
        // isSkin is set true first, so the SetSkinState call that SaveSkin1 reaches refreshes the
        // view without writing. The screen closes afterwards.
        SaveDataManager.Instance.DialogSkin = CurrentIndexs;
        EventManager.GetInstance.DispatchEvent("SaveSkin_succeed", null);
        object data = CurrentIndexs + "&" + SkinData[CurrentIndexs];
        isSkin = true;
        goGame(data);
        SaveBallCloseSkin();
    }

    void UpdateSkinData()
    {
        // Re-reads the saved states, then sets SindexC from the current skin's state.
        GetSaveData();
        string[] _data = SkinData;
        SindexC = 0;
        if (_data[CurrentIndexs] == "3" || _data[CurrentIndexs] == "4")
        {
            SindexC = 2;
        }
        Debug.Log("当前SindexC：" + SindexC);
    }
    /// <summary>
    /// 解锁
    /// </summary>
    void UnlockBtn()
    {
        Debug.Log("解锁" + SaveMoney);
        // Diamonds must strictly exceed the price: with 100 diamonds, a 100-diamond skin is
        // refused.
        if (SaveDataManager.Instance.DiamondNum > SaveMoney)
        {
            SaveDataManager.Instance.DiamondNum -= SaveMoney;
            EventManager.GetInstance.DispatchEvent("SetSaveMoney", null);
            // Stores state 1 for the current skin; after SetSkinState, SindexC is 0, so the
            // controller lands on page 1.
            object data = CurrentIndexs + "&" + 1;
            isSkin = false;
            SetSkinState(data);
            mainView.GetController("SaveSkinCo").selectedIndex = int.Parse(SkinData[CurrentIndexs]) - SindexC;
        }
        else
        {
            Debug.Log("钻石不足+");
            mainView.GetChild("n124").visible = true;
            DOVirtual.DelayedCall(1, () =>
            {
                mainView.GetChild("n124").visible = false;
            });
        }

    }
    /// <summary>
    /// 试玩
    /// </summary>
    void TrialBtn()
    {
        Debug.Log("试玩");

        // Both results are listened for before the ad opens. Each handler removes both listeners,
        // so one ad result ends the wait.
        SaveSkin = true;
        EventManager.GetInstance.AddEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.AddEventListener("skin_video_fail", skin_video_fail_TrialBtn);
        ADManager.Instance.OpenAd("skin");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "shqq_AD_skin");
    }
    void skin_video_success_TrialBtn(object obj)
    {
        ADManager.Instance.TJCustomEvent("onVideoCompleted", "shqq_AD_skin");
        ADManager.Instance.TJCustomEvent("onVideoFinish", "shqq_AD_skin");
        Debug.Log("试玩视频播放成功" + CurrentIndexs);

        isSkin = false;
        // Writes state 3 for the current skin, since isSkin was just set false.
        SetSkinState(CurrentIndexs + "&" + 3);
        if (!SaveSkin)
        {
            EventManager.GetInstance.DispatchEvent("SaveSkin_succeed", null);
        }

        EventManager.GetInstance.RemoveEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.RemoveEventListener("skin_video_fail", skin_video_fail_TrialBtn);
        string[] _data = SkinData;
        Debug.Log(int.Parse(_data[CurrentIndexs]) + "<试玩视频播放成功>" + SindexC);
        // After closing, the skin's number and the selected index are saved and SetSaveModel is
        // dispatched; these calls use only CurrentIndexs and the manager.
        SaveBallCloseSkin();
        SaveDataManager.Instance.SetSkinNumber(CurrentIndexs, "6");
        SaveDataManager.Instance.SetSaveDataIndex(CurrentIndexs);//解锁观看视频,立即使用当前皮肤
        EventManager.GetInstance.DispatchEvent("SetSaveModel", null);
    }
    void skin_video_fail_TrialBtn(object obj)
    {
        // Only unregisters; the skin's state is left unchanged.
        ADManager.Instance.TJCustomEvent("onVideoFinish", "shqq_AD_skin");
        Debug.Log("试玩视频播放失败");
        EventManager.GetInstance.RemoveEventListener("skin_video_success", skin_video_success_TrialBtn);
        EventManager.GetInstance.RemoveEventListener("skin_video_fail", skin_video_fail_TrialBtn);
    }
    void ScrollEnd()
    {

        Debug.Log(_list.GetFirstChildInView() + "<<<<<<<<<<<<<<DDASDASDDD>>>");

        // In the looping list this gives the item index of the first visible child, which becomes
        // the current skin; the branches below only log a label per index.
        int currentIndex = _list.GetFirstChildInView();
        CurrentIndexs = currentIndex;
        object data = CurrentIndexs + "&" + SkinData[CurrentIndexs];
        SetSkinState(data);
        if (currentIndex == 0)
        {
            Debug.Log("鹿");
        }
        else if (currentIndex == 1)
        {
            Debug.Log("熊猫");
        }
        else if (currentIndex == 2)
        {
            Debug.Log("羊");
        }
        else if (currentIndex == 3)
        {
            Debug.Log("星空");
        }
        else if (currentIndex == 4)
        {
            Debug.Log("机器人");
        }
        else if (currentIndex == 5)
        {
            Debug.Log("普通");
        }
        else if (currentIndex == 6)
        {
            Debug.Log("鸡");
        }




    }

    void RenderListItem(int index, GObject obj)
    {
        Debug.Log(index);
        GComponent item = (GComponent)obj;
        // A centred pivot makes the scaling in DoSpecialEffect grow around the item's middle.
        item.SetPivot(0.5f, 0.5f);
        item.GetChild("icon").asLoader.url = UIPackage.GetItemURL("Main", "item");
        // Every item uses the same Main/item component; only its nested pf page differs, chosen
        // through SkinIndex.
        item.GetChild("icon").asLoader.component.GetChild("n10").asCom.GetController("pf").selectedIndex = SkinIndex[index];
    }
    void DoSpecialEffect()//改变size
    {
        // Scale peaks for the item centred in the viewport: ss = 1 + (1 - dist/width) * 0.8,
        // giving 1.8 at dist 0, 1.4 at half a width and 1 at one width. Beyond one width the scale
        // stays 1.
        float midX = _list.scrollPane.posX + _list.viewWidth / 2;
        int cnt = _list.numChildren;
        for (int i = 0; i < cnt; i++)
        {
            GObject obj = _list.GetChildAt(i);
            float dist = Mathf.Abs(midX - obj.x - obj.width / 2);
            if (dist > obj.width) //no intersection
                obj.SetScale(1, 1);
            else
            {
                float ss = 1 + (1 - dist / obj.width) * 0.8f;
                obj.SetScale(ss, ss);
            }
        }
    }

    /// <summary>
    /// 恢复皮肤
    /// </summary>
    /// <param name="data"></param>
    void goGame(object data)
    {
        // Expects 'index&state'; every index from 0 to 6 goes to SaveSkin1 the same way, and any
        // other index does nothing.
        string[] data1 = data.ToString().Split('&');
        Debug.Log(data1[0]);
        switch (int.Parse(data1[0]))
        {
            case 0:
                SaveSkin1(int.Parse(data1[0]), int.Parse(data1[1]));
                break;
            case 1:
                SaveSkin1(int.Parse(data1[0]), int.Parse(data1[1]));
                break;
            case 2:
                SaveSkin1(int.Parse(data1[0]), int.Parse(data1[1]));
                break;
            case 3:
                SaveSkin1(int.Parse(data1[0]), int.Parse(data1[1]));

                break;
            case 4:
                SaveSkin1(int.Parse(data1[0]), int.Parse(data1[1]));

                break;
            case 5:
                SaveSkin1(int.Parse(data1[0]), int.Parse(data1[1]));

                break;
            case 6:
                SaveSkin1(int.Parse(data1[0]), int.Parse(data1[1]));

                break;
        }
    }
    void SaveSkin1(int DaojuValue, int PfValue)
    {
        Debug.Log("皮肤状态:" +  PfValue);
        // State 0 opens PropUI with the state raised by 2, states 1 and 3 apply the skin, and any
        // other state does nothing here.
        if (PfValue == 0)
        {
            new PropUI(DaojuValue, PfValue + 2);
        }
        else if (PfValue == 1 || PfValue == 3)//已解锁可立即使用
        {
            // Selects the skin in use; for state 1 it also sends one analytics event per skin
            // index from 0 to 5.
            SaveDataManager.Instance.SkinIndex = DaojuValue;            
            if (PfValue == 1)
            {
                Debug.Log("皮肤" + DaojuValue);
                if (DaojuValue == 0)
                {
                    ADManager.Instance.TJCustomEvent("skin_xiaoji");
                }
                else if (DaojuValue == 1)
                {
                    ADManager.Instance.TJCustomEvent("skin_xiaolu");

                }
                else if (DaojuValue == 2)
                {
                    ADManager.Instance.TJCustomEvent("skin_xiongmao");

                }
                else if (DaojuValue == 3)
                {
                    ADManager.Instance.TJCustomEvent("skin_mianyang");

                }
                else if (DaojuValue == 4)
                {
                    ADManager.Instance.TJCustomEvent("skin_jiqiren");

                }
                else if (DaojuValue == 5)
                {
                    ADManager.Instance.TJCustomEvent("skin_tanke");
                }
            }

            // Applied state: 1 becomes 2 and 3 becomes 4; for example, skin 3 in state 1 yields
            // '3&2'.
            object StataIndex = DaojuValue + "&" + 2;
            if (PfValue == 3)
            {
                StataIndex = DaojuValue + "&" + 4;
            }
            for (int i = 0; i < SkinData.Length; i++)
            {
                if (i != SaveDataManager.Instance.SkinIndex)
                {
                    if (int.Parse(SkinData[i]) == 2 || int.Parse(SkinData[i]) == 4)
                    {
                        mainView.GetController("SaveSkinCo").selectedIndex = int.Parse(SkinData[CurrentIndexs]) - SindexC;
                    }
                }
            }
            SetSkinState(StataIndex);

            EventManager.GetInstance.DispatchEvent("SetSaveModel", null);
        }
    }
    /// <summary>
    /// 设置皮肤状态
    /// </summary>

    void SetSkinState(object data)
    {
        // Expects 'index&state'. The write uses the given index, but everything after it reads
        // CurrentIndexs, so callers set that first.
        string[] data1 = data.ToString().Split('&');

        if (!isSkin)
        {
            SkinData[int.Parse(data1[0])] = data1[1].ToString();
            SaveDataManager.Instance.SetSaveData(SkinData);
        }
        UpdateSkinData();
        SaveMoney = int.Parse(SaveDataManager.Instance.SaveMoney[CurrentIndexs]);
        mainView.GetChild("n98").text = SaveDataManager.Instance.SaveMoney[CurrentIndexs];
        Debug.Log("皮肤id：" + CurrentIndexs);
        Debug.Log(int.Parse(SkinData[CurrentIndexs]) + "<<<>>>" + SindexC);
        // Page mapping: state 3 goes straight to page 3, and state 4 goes to page 2 (4 - SindexC)
        // and also shows n118 with the skin's number in n117. Any other state uses the state minus
        // 0, so state 1 gives page 1.
        if (int.Parse(SkinData[CurrentIndexs]) == 3)
        {
            mainView.GetController("SaveSkinCo").selectedIndex = 3;
        }
        else if (int.Parse(SkinData[CurrentIndexs]) == 4)
        {
            mainView.GetChild("n118").visible = true;
            mainView.GetChild("n117").text = SaveDataManager.Instance.GetSkinNumber(CurrentIndexs);
            mainView.GetController("SaveSkinCo").selectedIndex = int.Parse(SkinData[CurrentIndexs]) - SindexC;
        }
        else
        {
            mainView.GetChild("n118").visible = false;
            mainView.GetController("SaveSkinCo").selectedIndex = int.Parse(SkinData[CurrentIndexs]) - SindexC;
        }

    }

    void SaveBallCloseSkin()
    {
        Debug.Log("关闭界面");
        // Clears the manager's SaveIsSkin flag before disposing the view.
        SaveDataManager.Instance.SaveIsSkin = false;
        dispose();
    }

    /// <summary>
    /// 获取皮肤解锁状态
    /// </summary>
    void GetSaveData()
    {
        // The PlayerPrefs key SaveSkinData wins over the manager's current string, which serves
        // only as the default. The result is stored back into the manager and split on '&', one
        // entry per skin.
        SaveDataManager.Instance.SkinData = PlayerPrefs.GetString("SaveSkinData", SaveDataManager.Instance.SkinData);
        string[] _data = SaveDataManager.Instance.SkinData.Split('&');
        Debug.Log(_data.Length + "++++++++++++");
        SkinData = _data;
    }


    void BackMenu(object obj)
    {
        // Disposes the view and stops listening for BackMenu, which uiComplete registered.
        dispose();
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
    }
}
