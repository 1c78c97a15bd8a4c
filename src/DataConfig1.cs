/*
 * Reads one JSON TextAsset from Resources into ConfigTables with JsonUtility. It then copies the
 * sign-in, level and endless arrays into static dictionaries keyed by day or id. LoadConfigs runs
 * the parse and all three Load methods in turn. The isLoaded flag makes later calls return early.
 * The Get methods return null for missing keys, and the counts and lookups hold data only after
 * LoadConfigs has run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using LitJson;
/// <summary>
/// JsonUtility fills public fields by name, so field names here must match the JSON keys exactly.
/// </summary>
[Serializable]
public class ConfigTables
{

    public DOSignIn[] signs;

    public DOLevel[] level;

    public DOEndless[] endless;
}

[Serializable]
public class DOEndless
{
    public int id;

    public int gold;

    public int money;

}

[Serializable]
public class DOLevel
{

    public int id;

    public int gold1;
    public int money1;

    public int gold2;
    public int money2;
}

[Serializable]
public class DOSignIn
{
    public int day;
    public uint reward;
    public uint freeMultiple_video;


    public DOSignIn(int day, uint reward, uint freeMultiple_video)
    {
        this.day = day;
        this.reward = reward;
        this.freeMultiple_video = freeMultiple_video;
    }
}


public class DataConfig1
{
    public static int BOMB_COUNT_INIT = 1;
    public static uint NEW_PLAYER_GOLD = 10000;
    public static uint NEW_PLAYER_DIAMOND = 10;
    public static int QUICK_BUY_GUN_LIMIT = 5;//快速购买武器等级
    public static int AIRDROP_NEED_LEVEL = 5;//空投的开放等级

    public static Dictionary<int, DOSignIn> signIns = new Dictionary<int, DOSignIn>();
    const string JSON_FILE = "shooting";

    public static int SIGN_DAY_COUNT
    {
        get
        {
            return signIns.Count;
        }
    }
    /// <summary>
    /// TryGetValue leaves sign null when the day is absent, so callers receive null rather than an
    /// exception.
    /// </summary>
    public static DOSignIn GetSignIn(int day)
    {
        DOSignIn sign = null;
        signIns.TryGetValue(day, out sign);
        return sign;
    }

    /// <summary>
    /// Needs tables parsed first; Dictionary.Add throws on a repeated day, so each day must be
    /// unique in the JSON.
    /// </summary>
    public static void LoadSignIns()
    {
        signIns.Clear();
        foreach (var item in tables.signs)
        {
            signIns.Add(item.day, item);
        }


    }

    public static int LEVEL_COUNT
    {
        get
        {
            return levelIns.Count;
        }
    }
    /// <summary>
    /// The lookup key is DOLevel.id, whatever the parameter is called.
    /// </summary>
    public static DOLevel GetLevelIns(int day)
    {
        DOLevel level = null;
        levelIns.TryGetValue(day, out level);
        return level;
    }

    public static void LoadLevelIns()
    {
        levelIns.Clear();
        foreach (var item in tables.level)
        {
            levelIns.Add(item.id, item);
        }


    }


    public static int ENDLESS_COUNT
    {
        get
        {
            return endlessIns.Count;
        }
    }
    public static DOEndless GetEndlessIns(int day)
    {
        DOEndless endless = null;
        endlessIns.TryGetValue(day, out endless);
        return endless;
    }

    /// <summary>
    /// Same pattern as the other loaders: clear, then add by id, which throws on a duplicate id.
    /// </summary>
    public static void LoadEndlessIns()
    {
        endlessIns.Clear();
        foreach (var item in tables.endless)
        {
            endlessIns.Add(item.id, item);
        }


    }



    public static Dictionary<int, DOLevel> levelIns = new Dictionary<int, DOLevel>();

    public static Dictionary<int, DOEndless> endlessIns = new Dictionary<int, DOEndless>();




    static ConfigTables tables;

    public static bool isLoaded { get; private set; }
    /// <summary>
    /// 加载配置文件
    /// </summary>
    public static void LoadConfigs()
    {
        Debug.Log("加载本地数据");
        // The log line prints on every call, but the parse happens only once.
        if (isLoaded)
            return;
        // isLoaded is set only after the parse and all three loads succeed, so an exception leaves
        // it false and a later call tries again.
        tables = JsonUtility.FromJson<ConfigTables>(Resources.Load<TextAsset>(JSON_FILE).text);

        LoadSignIns();
        LoadLevelIns();
        LoadEndlessIns();

        isLoaded = true;

      
    }
    const string JSON_FILE_SHOOT = "shoot";

}
