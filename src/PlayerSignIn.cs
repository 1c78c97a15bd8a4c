/*
 * Tracks a seven-day sign-in streak through one lazily created instance. The count and the last
 * sign-in date are read when the instance is made and saved on each sign-in.
 */
using System;

public class PlayerSignIn
{
    public bool signedToday;    //  今日是否已签到
    public int signedDayCount; // 收集哪天的数据了 - 每天签一次，想要第7天显示 归零 
    // 存一次本地
    public void DoSignIn()
    {
        // Only one sign-in counts per day, and later calls that day change nothing.
        if (this.signedToday)
            return;
        this.signedDayCount++;
        this.signedToday = true;

        this.saveData();
    }
    //  本地存储
    void saveData()
    {
        GameData1.SetInt("signedDayCount", this.signedDayCount);
        // The date is stored as a short date string in the current culture, and readData compares
        // against the same format.
        GameData1.SetString("signedLastDay", DateTime.Today.ToShortDateString());
    }
    //  读取本地数据
    void readData()
    {
        this.signedDayCount = GameData1.GetInt("signedDayCount", 0);
        var today = DateTime.Today.ToShortDateString();
        this.signedToday = GameData1.GetString("signedLastDay", "") == today;
        // A finished streak resets the day after it ends. For example, a count of 7 on a new day
        // becomes 0, and the next DoSignIn makes it 1.
        if (this.signedDayCount >= 7 && !this.signedToday)
        {
            this.signedDayCount = 0;
        }
    }

    /// <summary>
    /// The constructor is private, so the only instance comes from inst.
    /// </summary>
    PlayerSignIn()
    {
        this.readData();
    }
    private static PlayerSignIn _inst;

    public static PlayerSignIn inst
    {
        get
        {
            if (_inst == null)
                _inst = new PlayerSignIn();
            return _inst;
        }
    }
}
