/*
 * Holds the lucky-draw state: how many of the 10 daily spins are used, the day they belong to, and
 * running totals per prize type. A singleton is built on first use and reads everything from
 * PlayerPrefs; DoChouJiang and Save write it back. Each read of chancesLeft checks server time
 * through checkData, which resets the count on a new day and blocks spinning while the time is
 * unknown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public enum SuperLuckyItemType
{
    Gold,
    iPhone11Shards,
    HuaweiP30proShards
}

public class SuperLuckyItem
{
    public SuperLuckyItemType type;
    public float amount;

    /// <summary>
    /// Name is empty for gold. So desc gives "x" plus the amount for gold, and the phone name,
    /// shard label and amount for shards.
    /// </summary>
    public string name { get { return Name(type); } }
    public string desc
    {
        get
        {
            return type == SuperLuckyItemType.Gold ? "x" + amount : string.Format("{0}碎片x{1}", name, amount);
        }
    }

    public SuperLuckyItem(SuperLuckyItemType _type, float _amount = 0)
    {
        type = _type;
        amount = _amount;
    }

    public static string Name(SuperLuckyItemType type)
    {
        if (type == SuperLuckyItemType.iPhone11Shards) return "iPhone11";
        if (type == SuperLuckyItemType.HuaweiP30proShards) return "华为P30pro";
        return "";
    }
}


public class SuperLuckyData
{
    public static bool isOpened = false;
    public const int CHANCES_PER_DAY = 10;
    public const int CHANCES_FREE_PER_DAY = 2;
    public const int CHANCES_AD_PER_DAY = 8;
    public const int DUIHUAN_CHARDS = 10;

    private int chancesUsed;
    private bool timeKnown;
    private DateTime currDay = DateTime.Today;
    private static SuperLuckyData _inst;
    /// <summary>
    /// Holds one entry per prize type, all three created in the constructor, so GetItem finds every
    /// enum value.
    /// </summary>
    public Dictionary<SuperLuckyItemType, SuperLuckyItem> items = new Dictionary<SuperLuckyItemType, SuperLuckyItem>();

    public SuperLuckyItem GetItem(SuperLuckyItemType type)
    {
        return items[type];
    }

    private SuperLuckyData()
    {
        items.Add(SuperLuckyItemType.iPhone11Shards, new SuperLuckyItem(SuperLuckyItemType.iPhone11Shards));
        items.Add(SuperLuckyItemType.HuaweiP30proShards, new SuperLuckyItem(SuperLuckyItemType.HuaweiP30proShards));
        items.Add(SuperLuckyItemType.Gold, new SuperLuckyItem(SuperLuckyItemType.Gold));
    }

    public static SuperLuckyData inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = new SuperLuckyData();
                _inst.readData();
            }
            return _inst;
        }
    }

    public static bool TestResetTimeUsed()
    {
        if (_inst == null)
            return false;
        _inst.chancesUsed = 0;
        _inst.saveData();
        return true;
    }

    public void DoChouJiang(SuperLuckyItem item)
    {
        // A spin is ignored when the server date is unknown or all 10 chances are used. Otherwise
        // it uses one chance and adds the prize amount to that type's total, gold included.
        if (!timeKnown || chancesUsed >= CHANCES_PER_DAY)
            return;
        chancesUsed += 1;
        items[item.type].amount += item.amount;
        saveData();
    }

    public int chancesLeft
    {
        get
        {
            checkData();
            // Example: 3 used gives 7 left, and an unknown time gives 0.
            return timeKnown ? CHANCES_PER_DAY - chancesUsed : 0;
        }
    }

    public void Save()
    {
        saveData();
    }

    void saveData()
    {
        PlayerPrefs.SetInt("superlucky_chancesUsed", chancesUsed);
        PlayerPrefs.SetString("superlucky_currDay", currDay.ToString());
        foreach (SuperLuckyItem item in items.Values)
        {
            // Keys use the enum name, such as superlucky_amount_Gold.
            PlayerPrefs.SetFloat("superlucky_amount_" + item.type, item.amount);
        }
    }

    void readData()
    {
        chancesUsed = PlayerPrefs.GetInt("superlucky_chancesUsed", 0);
        // If the saved text does not parse, TryParse leaves currDay at DateTime.MinValue. The next
        // checkData that gets server time then treats it as a new day and clears the used count.
        DateTime.TryParse(PlayerPrefs.GetString("superlucky_currDay", ""), out currDay);
        foreach (SuperLuckyItem item in items.Values)
        {
            item.amount = PlayerPrefs.GetFloat("superlucky_amount_" + item.type, 0);
        }
        checkData();
    }

    private void checkData()
    {
        if (chancesUsed < 0) chancesUsed = 0;
        DateTime reqToday;
        if (PayManager.TryGetTimeToday(out reqToday))
        {
            timeKnown = true;
            // Only a later day resets the count; a server date earlier than currDay keeps it.
            if (currDay < reqToday)
            {
                currDay = reqToday;
                chancesUsed = 0;
            }
        }
        else
        {
            new TipFloatWin("没有获得时间戳");
            // With no server time no spins are possible, and the used count stays as it was.
            timeKnown = false;
        }
    }
}
