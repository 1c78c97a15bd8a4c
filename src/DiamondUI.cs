/*
 * Builds the "Diamond" view asynchronously and, once it has loaded, reads the saved diamond count,
 * subscribes to a set of EventManager events and wires two buttons. The saved state lives in
 * PlayerPrefs: "SaveDiamondNum" is an int, while "Diamond" and "Sprint" are item charge counts
 * stored as strings that are parsed on every read. UpdateProp shows panels n1 and n2 while charges
 * remain and subscribes their timer events, SetXiIndex spends one charge of each, and the timer
 * handlers turn a remaining time into a fill amount. OpenVideo may open a PropUI offer, and
 * BackMenu disposes the view and unsubscribes the handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using FairyGUI;
using UnityEngine.SceneManagement;

/// <summary>
/// 获得钻石系统UI
/// </summary>
public class DiamondUI : BaseSprite
{
    //随机皮肤界面
    private PropUI PropUI;

    /// <summary>
    /// Only starts the asynchronous load; mainView is first touched in uiComplete, which runs once
    /// the view exists.
    /// </summary>
    public DiamondUI()
    {
        Debug.Log("DiamondUI");
        createUIAsync("Main", "Diamond", uiComplete, false,"Top",true);
    }


    /// <summary>
    /// The saved count overwrites the in-memory DiamondNum before n5 shows it, so the label matches
    /// PlayerPrefs. UpdateProp runs last because it dispatches "UpdateAbsorb", whose listener must
    /// already be registered.
    /// </summary>
    void uiComplete(object _data)
    {
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        SaveDataManager.Instance.DiamondNum= PlayerPrefs.GetInt("SaveDiamondNum", 0);//保存
        mainView.GetChild("n5").text = SaveDataManager.Instance.DiamondNum.ToString();
        EventManager.GetInstance.AddEventListener("DiamondText", DiamondText);
        EventManager.GetInstance.AddEventListener("SaveAssimilate_succeed", SaveAssimilate_succeed);
        EventManager.GetInstance.AddEventListener("SaveAssimilate_fail", SaveAssimilate_fail);
        EventManager.GetInstance.AddEventListener("SaveSprint_succeed", SaveSprint_succeed);
        EventManager.GetInstance.AddEventListener("SaveSprint_fail", SaveSprint_fail);
        EventManager.GetInstance.AddEventListener("SaveSkin_succeed", SaveSkin_succeed);
        EventManager.GetInstance.AddEventListener("SaveSkin_fail", SaveSkin_fail);
        EventManager.GetInstance.AddEventListener("SetSaveMoney", SetSaveMoney);
        EventManager.GetInstance.AddEventListener("SetXiIndex", SetXiIndex);
        EventManager.GetInstance.AddEventListener("UpdateAbsorb", UpdateAbsorb);


        //跳转
        EventManager.GetInstance.AddEventListener("OpenVideo", OpenVideo);
        mainView.GetChild("n8").asCom.onClick.Add(seeneIn);
        mainView.GetChild("n9").asCom.onClick.Add(seeneIn1);
        UpdateProp();
    }

    /// <summary>
    /// Reads a level number from text field n7, stores it as "Level", reads it back and loads the
    /// scene named "Level" plus that number, e.g. text "3" loads "Level3". Empty text does nothing,
    /// and int.Parse throws on text that is not a number.
    /// </summary>
    void seeneIn()
    {
        Debug.Log(mainView.GetChild("n7").text);
        if (mainView.GetChild("n7").text!="")
        {
            PlayerPrefs.SetInt("Level", int.Parse(mainView.GetChild("n7").text));
            int levelIndex = PlayerPrefs.GetInt("Level", 1);
            SceneManager.LoadScene("Level" + levelIndex);
        }
    }

    /// <summary>
    /// Adds 200 diamonds, e.g. 50 becomes 250: the new total is written to PlayerPrefs first, then
    /// kept in memory, then DiamondText refreshes the label.
    /// </summary>
    void seeneIn1()
    {
        Debug.Log("增加金币");

        PlayerPrefs.SetInt("SaveDiamondNum", SaveDataManager.Instance.DiamondNum + 200);//保存
        SaveDataManager.Instance.DiamondNum += 200;
        EventManager.GetInstance.DispatchEvent("DiamondText", null);
    }

    //更新数据
    void SetSaveMoney(object obj) 
    {
        // Only copies the in-memory count into the label; it does not reread PlayerPrefs.
        mainView.GetChild("n5").text = SaveDataManager.Instance.DiamondNum.ToString();
    }

    //更新道具使用情况
    void UpdateProp()
    {
        //吸取
        if (int.Parse(PlayerPrefs.GetString("Diamond", "0")) > 0)
        {
            Debug.Log("吸取剩余" + int.Parse(PlayerPrefs.GetString("Diamond", "0")));
            // A charge is left: show panel n1 with a full bar, listen for the DiamondUITime timer,
            // and let UpdateAbsorb write the remaining count into the panel.
            mainView.GetChild("n1").visible = true;
            mainView.GetChild("n1").asCom.GetChild("n10").asImage.fillAmount = 1;
            EventManager.GetInstance.AddEventListener("DiamondUITime", DiamondUIMagnet);
            EventManager.GetInstance.DispatchEvent("UpdateAbsorb", null);
        }
        else
        {
            // No charges, or a missing key read as "0", hides the panel.
            mainView.GetChild("n1").visible = false;
        }

        // The sprint panel n2 follows the same pattern with the "Sprint" key, the DiamondUISprint
        // listener and fill image n19.
        if (int.Parse(PlayerPrefs.GetString("Sprint", "0")) > 0)
        {
            Debug.Log("冲刺剩余" + int.Parse(PlayerPrefs.GetString("Sprint", "0")));
            mainView.GetChild("n2").visible = true;
            mainView.GetChild("n2").asCom.GetChild("n19").asImage.fillAmount = 1;
            EventManager.GetInstance.AddEventListener("DiamondUISprint", DiamondUISprint);
            EventManager.GetInstance.DispatchEvent("UpdateAbsorb", null);
        }
        else
        {
            mainView.GetChild("n2").visible = false;
        }
    }

    /// <summary>
    /// Spends one charge of each item that still has any, e.g. "Diamond" at "2" becomes "1", and
    /// "1" becomes "0" and hides n1. Counts at or below zero are skipped by the outer check and
    /// left untouched.
    /// </summary>
    void SetXiIndex(object obj)
    {
        if (int.Parse(PlayerPrefs.GetString("Diamond", "0")) > 0)
        {
            Debug.Log("获得当前钻石还有几次奖励" + PlayerPrefs.GetString("Diamond", "3"));
            int saveIndex = int.Parse(PlayerPrefs.GetString("Diamond"));
            if (saveIndex > 0)
            {
                saveIndex = (saveIndex - 1);
                if (saveIndex == 0)
                {
                    Debug.Log("用完结束");
                    mainView.GetChild("n1").visible = false;
                }
            }
            // Written back as a string because every reader of this key parses it from a string.
            PlayerPrefs.SetString("Diamond", saveIndex.ToString());//保存
        }

        if (int.Parse(PlayerPrefs.GetString("Sprint", "0")) > 0)
        {

            Debug.Log("获得当前冲刺还有几次奖励" + PlayerPrefs.GetString("Sprint", "3"));
            int saveIndex = int.Parse(PlayerPrefs.GetString("Sprint"));
            if (saveIndex > 0)
            {
                saveIndex = (saveIndex - 1);
                if (saveIndex == 0)
                {
                    Debug.Log("用完结束");
                    mainView.GetChild("n2").visible = false;
                }
            }
            PlayerPrefs.SetString("Sprint", saveIndex.ToString());//保存
        }
    }

    /// <summary>
    /// Writes the remaining counts into text n19 of panel n1 and text n23 of panel n2 and refills
    /// their bars; a panel whose item has no charges is left as it is.
    /// </summary>
    void UpdateAbsorb(object obj) 
    {
        if (int.Parse(PlayerPrefs.GetString("Diamond", "0")) > 0)
        {
            mainView.GetChild("n1").asCom.GetChild("n19").text = PlayerPrefs.GetString("Diamond", "3");
            mainView.GetChild("n1").asCom.GetChild("n10").asImage.fillAmount = 1;
        }

        if (int.Parse(PlayerPrefs.GetString("Sprint", "0")) > 0)
        {
            mainView.GetChild("n2").asCom.GetChild("n23").text = PlayerPrefs.GetString("Sprint", "3");
            mainView.GetChild("n2").asCom.GetChild("n19").asImage.fillAmount = 1;
        }
    }
    
    void SaveAssimilate_succeed(object obj)
    {
        Debug.Log("吸取钻石播放成功");
        // Rereads both counts from PlayerPrefs so panel visibility and the shown charges are
        // current.
        UpdateProp();
    }

    void SaveSprint_succeed(object obj)
    {
        Debug.Log("冲刺播放成功");
        UpdateProp();
    }

    void SaveSkin_succeed(object obj)
    {
        Debug.Log("皮肤购买成功");
        // DialogSkin is the skin id that OpenVideo chose when it opened the skin offer, so this
        // exact skin is the one passed on.
        SaveDataManager.Instance.SetSaveDataIndex(SaveDataManager.Instance.DialogSkin);
    }

    void SaveSkin_fail(object obj)
    {
        Debug.Log("皮肤购买失败");
    }

    void SaveAssimilate_fail(object obj)
    {
        Debug.Log("吸取钻石播放失败");
    }

    void SaveSprint_fail(object obj)
    {
        Debug.Log("冲刺播放失败");
    }




    /// <summary>
    /// Two rolls of Random.Range(0, 4) decide what opens. The first continues on 0, 1 or 2, three
    /// times in four. The second picks a skin offer on 0 or 1 and an item offer on 2 or 3.
    /// Startlevel is first reloaded from "SaveStartlevel", and its current value is kept if the key
    /// is missing.
    /// </summary>
    void OpenVideo(object obj = null)
    {
        SaveDataManager.Instance.Startlevel = PlayerPrefs.GetInt("SaveStartlevel", SaveDataManager.Instance.Startlevel);
        Debug.Log(SaveDataManager.Instance.Startlevel+ "打开弹出广告" + PlayerPrefs.GetInt("Level"));
        int ran = UnityEngine.Random.Range(0, 4);
        Debug.Log("随机到弹窗：+"+ ran);
        if (ran<3)
        {
            bool ADDJ = false;
            bool SkinAD = false;

            List<int> Int = new List<int>();
            // SkinData is an '&'-separated list indexed by skin id; each id in Prop whose entry
            // equals "0" is collected as a candidate and sets SkinAD.
            string[] Skins = SaveDataManager.Instance.SkinData.Split(new char[]{'&'});
            for (int i = 0; i < SaveDataManager.Instance.Prop.Length; i++)
            {
                if (Skins[SaveDataManager.Instance.Prop[i]] == "0")
                {
                    Int.Add(SaveDataManager.Instance.Prop[i]);
                    SkinAD = true;
                }
            }
            //获得道具类
            Debug.Log("获取吸取：" + int.Parse(PlayerPrefs.GetString("Diamond", "1")));
            Debug.Log("获取冲刺："+int.Parse(PlayerPrefs.GetString("Sprint", "1")));
            // ADDJ is true while either item still has charges; the item offer below needs it
            // false.
            if (int.Parse(PlayerPrefs.GetString("Diamond", "0")) > 0 || int.Parse(PlayerPrefs.GetString("Sprint", "0")) > 0)
            {
                ADDJ = true;
            }

            //最后一次结束游戏换成皮肤和道具的总和
            int ranSkin = UnityEngine.Random.Range(0, 4);
            Debug.Log("随机到皮肤||道具：+" + ranSkin);
            if (ranSkin<2)
            {
                // Needs UIManager.Save_skin and at least one candidate, so Int is never empty when
                // Range(0, Int.Count) picks an index.
                if (UIManager.Save_skin&&SkinAD)
                {
                    int ranInt= UnityEngine.Random.Range(0, Int.Count);
                    PropUI = new PropUI(1, Int[ranInt]);
                    // Kept so SaveSkin_succeed can pass on the same skin id.
                    SaveDataManager.Instance.DialogSkin = Int[ranInt];
                }
                else
                {
                    Debug.Log("随机到皮肤，视频没有准备好");
                }

            }
            else
            {
                // Offers item 0 or 1 (the upper bound of the int Range is exclusive), only when
                // Save_dj_mfzs is set and neither item has charges left.
                if (UIManager.Save_dj_mfzs&&!ADDJ)
                {
                    int randNum = UnityEngine.Random.Range(0, 2);
                    PropUI = new PropUI(0, randNum);
                }
                else
                {
                    Debug.Log(UIManager.Save_dj_mfzs + "随机到道具，视频没有准备好RanInt：" + ADDJ);
                }
            }
        }
    }

    //处理钻石保存时候
    void DiamondText(object value) 
    {
        mainView.GetChild("n5").text =SaveDataManager.Instance.DiamondNum.ToString();
    }

    //吸取磁场
    void DiamondUIMagnet(object data)
    {
        // The timer sends either the string "false" or a remaining time as integer text. On
        // "false" the panel hides only if no charges remain. Otherwise the fill is time × (100 /
        // total) / 100, e.g. a total of 10 and a time of 4 give perone 10 and a fill of 0.4.
        if (data.ToString()=="false")
        {
            if (int.Parse(PlayerPrefs.GetString("Diamond", "0"))==0)
            {
                mainView.GetChild("n1").visible = false;
            }
        }
        else
        {
            float perone = 100f / SaveDataManager.Instance.TimeDiamondUIFloat;
            mainView.GetChild("n1").asCom.GetChild("n10").asImage.fillAmount = (int.Parse(data.ToString()) * perone) / 100;
        }
    }

    //冲刺倒计时
    void DiamondUISprint(object data)
    {
        // Same fill computation against TimeSprint; "false" is ignored and the panel is left as it
        // is.
        if (data.ToString() != "false")
        {
            float perone = 100f / SaveDataManager.Instance.TimeSprint;
            mainView.GetChild("n2").asCom.GetChild("n19").asImage.fillAmount = (int.Parse(data.ToString()) * perone) / 100;
        }
    }

    void BackMenu(object obj) 
    {
        // The view is disposed first, then every handler subscribed here is removed, so later
        // events do not reach the disposed mainView.
        dispose();
        // The listeners added for this view are removed here.
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        EventManager.GetInstance.RemoveEventListener("DiamondText", DiamondText);
        EventManager.GetInstance.RemoveEventListener("SetXiIndex", SetXiIndex);
        EventManager.GetInstance.RemoveEventListener("UpdateAbsorb", UpdateAbsorb);
        EventManager.GetInstance.RemoveEventListener("SaveAssimilate_succeed", SaveAssimilate_succeed);
        EventManager.GetInstance.RemoveEventListener("SaveAssimilate_fail", SaveAssimilate_fail);
        EventManager.GetInstance.RemoveEventListener("SaveSprint_succeed", SaveSprint_succeed);
        EventManager.GetInstance.RemoveEventListener("SaveSprint_fail", SaveSprint_fail);
        EventManager.GetInstance.RemoveEventListener("SaveSkin_succeed", SaveSkin_succeed);
        EventManager.GetInstance.RemoveEventListener("SaveSkin_fail", SaveSkin_fail);
        EventManager.GetInstance.RemoveEventListener("SetSaveMoney", SetSaveMoney);
        EventManager.GetInstance.RemoveEventListener("DiamondUITime", DiamondUIMagnet);
        EventManager.GetInstance.RemoveEventListener("DiamondUISprint", DiamondUISprint);
        EventManager.GetInstance.RemoveEventListener("OpenVideo", OpenVideo);

        SaveDataManager.Instance.SaveIsSkin = false;
        Debug.Log("BackMenu)))))))))))))))");
        // Lets time run again if a pause, such as the exit dialog's, left it at 0.
        Time.timeScale = 1;
    }
}
