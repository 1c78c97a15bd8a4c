/*
 * Keeps the player's gold and cash balances in PlayerPrefs behind a lazily created singleton, and
 * caps each balance at a fixed maximum on every read and write. Each balance setter shows a TipUI
 * when the amount rises, raises MAIN_UPDATE_GOLD through EventManager, then calls
 * RedpacketMain.SendToServer. Static helpers convert between the two currencies at 100000 gold per
 * 1 cash, and the combined-total methods build on them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Event keys handed to EventManager; of these, only MAIN_UPDATE_GOLD is dispatched in this class.
/// </summary>
public class MainEventName
{
    public static string GTTQ_UPDATE_NUM = "GTTQ_UPDATE_NUM"; //欢乐头球的红包个数
    public static string MAIN_UPDATE_GOLD = "MAIN_UPDATE_GOLD";
    public static string MAIN_UPDATE_DAY = "MAIN_UPDATE_DAY";
    public static string MAIN_UPDATE_LJS = "MAIN_UPDATE_LJS";
    public static string CLOSE_GTTQ_RED = "CLOSE_GTTQ_RED";
}

public class MainManager
{

    static MainManager _instance;

    /// <summary>
    /// Created on first access and reused afterwards, so all callers share one set of counters.
    /// </summary>
    public static MainManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MainManager();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Keys that were never stored read as 1, not 0.
    /// </summary>
    public int GetData(string G)
    {
        return PlayerPrefs.GetInt(G, 1);
    }

    public void SetData(string S, int V)
    {
        PlayerPrefs.SetInt(S, V);
    }

    public int GttqRedNum = 50;//欢乐头球每日红包个数
    public int FreeNum = 2;//欢乐头球每日免费

    public int DrawNum = 8;//欢乐头球每日匹配次数

    public const int GOLD_MAX = 3161000;
    public const float CASH_MAX = 16.94f;//人民币限制
    public int AdState;
    public bool Again;
    public bool Level_continue;
    public int MainGold
    {
        get
        {
            // A stored value above the cap is clamped and written back, so later reads see the
            // capped value.
            var _data = PlayerPrefs.GetInt("MainGold", 0);
            if (_data > GOLD_MAX)
            {
                _data = GOLD_MAX;
                PlayerPrefs.SetInt("MainGold", _data);
            }
            return _data;
        }
        set
        {
            // Compared against the current getter value, so a tip appears only on an increase;
            // equal or lower values are saved without a tip.
            if (value > MainGold)
            {
                new TipUI(1, "");
            }
            PlayerPrefs.SetInt("MainGold", value > GOLD_MAX ? GOLD_MAX : value);
            EventManager.GetInstance.DispatchEvent(MainEventName.MAIN_UPDATE_GOLD, null);

            //检查服务器的礼品
            RedpacketMain.SendToServer(null);
        }
    }

    public float MainCash
    {
        get
        {
            var _data = PlayerPrefs.GetFloat("MainCash", 0.00f);
            if (_data > CASH_MAX)
            {
                _data = CASH_MAX;
                PlayerPrefs.SetFloat("MainCash", _data);
            }
            return _data;
        }
        set
        {
            if (value > MainCash)
            {
                new TipUI(1, "");
            }
            PlayerPrefs.SetFloat("MainCash", value > CASH_MAX ? CASH_MAX : value);
            // Cash changes raise the gold event too, so one listener can refresh both balances.
            EventManager.GetInstance.DispatchEvent(MainEventName.MAIN_UPDATE_GOLD, null);

            //检查服务器的礼品
            RedpacketMain.SendToServer(null);
        }
    }

    public void CheckGoldAndCash()
    {
        if (MainCash > CASH_MAX)
        {
            MainCash = CASH_MAX;
        }
        if (MainGold > GOLD_MAX)
        {
            MainGold = GOLD_MAX;
        }
    }
    /// <summary>
    /// 总的现金数 = 有过金币与现金的兑换累计的现金数 + 现在持有的现金
    /// </summary>
    /// <returns></returns>
    public float CashWithGold()
    {
        return CashOfGold(MainGold) + MainCash;
    }

    /// <summary>
    /// 总的金币数 = 现在持有的金币 + 累计的现金兑换出来的金币
    /// </summary>
    /// <returns></returns>
    public int GoldWithCash()
    {
        return MainGold + GoldOfCash(MainCash);
    }

    /// <summary>
    /// 现金兑换金币
    /// 10万金币=1元
    /// </summary>
    /// <param name="cash"></param>
    /// <returns></returns>
    public static int GoldOfCash(float cash)
    {
        // Multiplies by 100000 and rounds down, e.g. 1.5f gives 150000.
        return Mathf.FloorToInt(cash * 100000);
    }

    public static float CashOfGold(int gold)
    {
        // Integer division by 1000 drops the low digits before dividing by 100f, e.g. 123456 gives
        // 123, then 1.23.
        return gold / 1000 / 100f;//最后一步去掉尾数，只保留两位小数。
    }

    //还需要几元就可以提现50元
    public float CashToTixian()
    {
        // Goes negative once the combined total passes 50, e.g. a total of 52.3 returns about
        // -2.3.
        return 50f - CashWithGold();
    }

}
