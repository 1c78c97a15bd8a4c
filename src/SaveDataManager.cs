/*
 * Holds a lazily created single instance with the skin and prop data. It keeps two '&'-joined
 * strings in PlayerPrefs: "SaveSkinData" with one state per skin, and "SkinNumber" with one trial
 * count per skin. Callers split a string, change one entry and pass the array back. SetSaveData
 * and SetSkinNumber rejoin it with '&' and save it, and SetSaveData also saves DiamondNum.
 * EmptySkin lowers the trial count of SaveSkinIndex and, when it reaches 0, clears that skin's
 * trial state through SetCancelProp.
 */
using System.Collections.Generic;
using UnityEngine;

public class SaveDataManager
{

    //皮肤数据
    public string SkinData = "0&0&0&0&0&2&0";
   
    //皮肤试玩次数
    public string SkinNumber = "0&0&0&0&0&0&0";

    public bool SaveSkin = true;

    //皮肤名字
    public string[] SaveName1 = new string[]
    {
            "小鹿", "熊猫", "绵羊", "星球机器", "坦克", "默认","小鸡"
    };
    /// <summary>
    /// SaveName1 and SaveName2 hold the same seven skins in the same order, Chinese and English,
    /// and the SaveName property picks one of them.
    /// </summary>
    public string[] SaveName2 = new string[]
  {
            "Deer", "Panda", "Sheep", "Robot", "Tank", "Ball","Chick"
  };
    //解锁皮肤钻石数量
    public string[] SaveMoney = new string[]
    {
            "800","1000","700","1400","1200","0","600"
    };
    public int[] Prop = new int[]
   {
            6,2,0,4
   };
    //小球模型
    public int[] SaveModelIndex = new int[]
    {
            1, 2, 3, 4, 5,10000,0
    };
    //当前所选皮肤下标
    public int SkinIndex;
    public int SaveSkinIndex;

    public int Startlevel = 5;
    public int IntervalLevel = 4;
    public List<GameObject> SaveModel = new List<GameObject>();
    private static SaveDataManager _instance;
    public int DiamondNum;
    public bool PlayerInvincible;
    //免费吸钻石的效果持续时间
    public float TimeDiamondUIFloat = 20;
    public bool SaveIsSkin;
    //冲刺的效果持续时间
    public float TimeSprint = 6;
    public int DialogSkin;
    public static SaveDataManager Instance
    {
        get
        {      
            // The instance is created on first access and reused after that.
            if (_instance == null)
            {
                _instance = new SaveDataManager();
            }
            return _instance;
        }
    }

    public string GetSkinNumber(int index)
    {
        Debug.Log("剩余次数index:"+index);
        // Index 100, and any index past the stored entries, gives null, which EmptySkin treats as
        // nothing to do.
        if (index != 100)
        {
            string[] SkinData = SkinNumber.Split('&');
            if (index < SkinData.Length)
            {
                return SkinData[index];
            }
        }
        return null;
    }
    public void SetSkinNumber(int index,string va)
    {
        // The counts are reloaded from PlayerPrefs first, so an edit made only in memory is
        // replaced. index must be below the entry count or the write throws. Example: index 2 and
        // "6" on "0&0&0&0&0&0&0" saves "0&0&6&0&0&0&0".
        Instance.SkinNumber =  PlayerPrefs.GetString("SkinNumber", "0&0&0&0&0&0&0");
        Debug.Log("当前数据下标："+index);
        Debug.Log("当前存储数据："+va);
        Debug.Log(Instance.SkinNumber+ "当前数据长度："+ Instance.SkinNumber.Length);
        string[] SkinData = Instance.SkinNumber.Split('&');
        SkinData[index] = va;
        string Data = "";
        string sign = "&";
        for (int i = 0; i < SkinData.Length; i++)
        {
            Data += SkinData[i];
            if (i < SkinData.Length - 1)
            {
                Data += sign;
            }
        }
        Debug.Log(Data +"设置当前皮肤数据剩余多少");
        Instance.SkinNumber = Data;
        PlayerPrefs.SetString("SkinNumber", Instance.SkinNumber);
    }
    /// <summary>
    /// 读取皮肤数据
    /// </summary>
  public string[] GetSaveData() {
        SkinData = PlayerPrefs.GetString("SaveSkinData", SkinData);
        string[] data = SkinData.Split('&');
        return data;
    }
    /// <summary>
    ///储存皮肤数据
    /// </summary>
    public void SetSaveData(string[] SetData)
    {
        string Data = "";
        string sign = "&";
        for (int i = 0; i < SetData.Length; i++)
        {
            Data += SetData[i];
            if (i < SetData.Length - 1)
            {
                Data += sign;
            }
        }
        Debug.Log(Data);
        Instance.SkinData = Data;
        // SkinData here is this instance's field; reached through Instance, it holds the value
        // just assigned.
        PlayerPrefs.SetString("SaveSkinData",SkinData);
        PlayerPrefs.SetInt("SaveDiamondNum", Instance.DiamondNum);
        
    }
    /// <summary>
    /// 设置皮肤状态一~五
    /// </summary>
    /// <param name="value"></param>
    public void SetSaveDataIndex(int value)
    {
        Debug.Log(value+"当前设置选中状态:"+ SaveName[value]);
        // Splits the in-memory string, not PlayerPrefs. The chosen index becomes "2" if it was "1"
        // and "4" otherwise; other entries drop "2" to "1" and "4" to "3". With the default
        // "0&0&0&0&0&2&0" and value 6, the result is "0&0&0&0&0&1&4".
        string[] SkinData = this.SkinData.Split('&');
        for (int i = 0; i < SkinData.Length; i++)
        {
            
            if (i == value)
            {
                if (SkinData[i] == "1")
                {
                    SkinData[i] = "2";
                }
                else {
                    SkinData[i] = "4";
                }
            }
            else
            {
                if (SkinData[i] == "4")
                {
                    SkinData[i] = "3";
                }
                else if (SkinData[i] == "2")
                {
                    SkinData[i] = "1";
                }
            }
        }
        SetSaveData(SkinData);
    }
    /// <summary>
    ///取消指定皮肤的试用状态
    /// </summary>
    /// <param name="value"></param>

    public void SetCancelProp(int value)
    {
        Debug.Log("当前取消:"+value+"<试用");
         // Indexes of 100 or more, matching the 100 that GetSkinNumber skips, change nothing.
         if (value >= 100)
         {
             return;
         }
         string[] SkinData = this.SkinData.Split('&');
         for (int i = 0; i < SkinData.Length; i++)
         {
             if (i == value)
             {
                 
                 if (SkinData[value] == "4")
                 {
                     SkinData[value] = "0";
                 }
             }
              else
             {
                 // When value is not the last index, the last pass sets the second-to-last entry
                 // to "2": value 2 on "0&0&4&0&0&1&0" gives "0&0&0&0&0&2&0". When value is the
                 // last index, only its "4" is reset.
                 if (i == (SkinData.Length - 1))
                 {
                     SkinData[i - 1] = "2";
                 }
             }
         }
         SetSaveData(SkinData);
     }
    public string[] SaveName
    {
        get
        {
            if (SetLanguage.Instance.Language)
            {
                return SaveName2;
            }
            else
            {
                return SaveName1;
            }

        }
    }
    public void EmptySkin()
    {
        // int.Parse throws if the stored count is not a number, and a count of 0 or less is left
        // alone. Example: a count of "1" becomes "0", so SetCancelProp runs for that skin.
        if (Instance.GetSkinNumber(Instance.SaveSkinIndex) != null)
        {
            int data = int.Parse(Instance.GetSkinNumber(Instance.SaveSkinIndex));
            Debug.Log(data + "清空试用");
            if (data > 0)
            {
                Instance.SetSkinNumber(Instance.SaveSkinIndex, (data - 1).ToString());
                if (int.Parse(Instance.GetSkinNumber(Instance.SaveSkinIndex)) == 0)
                {
                    Debug.Log("清空当前试用");
                    Instance.SetCancelProp(Instance.SaveSkinIndex);
                }
            }
        }
    }
    //当前选中的模型
    public string ColorName = "color0";
}
