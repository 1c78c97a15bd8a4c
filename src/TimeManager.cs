/*
 * Measures play time and counts games played, reporting both through
 * ADManager.Instance.TJCustomEvent. PlayTime and StopTime bracket one mode, and EnterGame and
 * QuitGame bracket the whole run. All of them keep their times in static fields, so PlayTime must
 * come before GetSaveTime and EnterGame before AndEnterQuitGame. SetName counts distinct names
 * within this run, while GetSameDay counts distinct names per calendar day in PlayerPrefs.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 时间类
/// </summary>
public class TimeManager
{
    private static TimeManager _instance;
    public static TimeManager Instance {
        get {
            if (_instance == null) {
                _instance = new TimeManager();
            }
            return _instance;
        }
    }
    /// <summary>
    /// Distinct names entered in this run and their count; RemoveName clears both.
    /// </summary>
    static int HJIndex = 0;
    static List<string> Usename = new List<string>();//hj名
    /// <summary>
    /// Today's counted names and their count, mirrored in PlayerPrefs under UseNameSame and
    /// HJIndexSame.
    /// </summary>
    static int HJIndexSame = 0;
    static List<string> UseNameSame = new List<string>();//hj名
    static string Day = "";
    static System.DateTime time1;
    static System.DateTime time2;
    static System.TimeSpan times1;
    static System.DateTime Enter;
    static System.DateTime Quit;
    static System.TimeSpan AndEnGame;
    public void PlayTime()
    {
        // Rebuilt from its parts so milliseconds are dropped and spans come out in whole seconds.
        time1 = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second); //非进入游戏时间

    }

    public void StopTime()
    {
        time2 = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
        times1 = (time2 - time1);
        Debug.Log("开始时间：" + time1);
        Debug.Log("當前时间：" + time2);
        Debug.Log("当前结束时间1：" + times1.TotalSeconds);

    }

    public void GetSaveTime(string eventid) //当前游戏名称
    {
        StopTime();

        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("mode_name", eventid);//玩家在模式的情况
        // Reports the seconds between the last PlayTime and this call, truncated to int.
        ADManager.Instance.TJCustomEvent("enter_mode", "mode_name", eventid, (int)times1.TotalSeconds);
        Debug.Log("当前返回合计主页游戏名：" + eventid);//表返回到合集页时玩了哪些游戏。
        Debug.Log("返回合集页时间：" + (int)times1.TotalSeconds);
    }
    public void EnterGame()
    {
        Debug.Log("运行程序执行一次");
        //游戏模式的统计
        Enter = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second); //进入游戏時间
    }

    public void QuitGame()//关闭游戏统计
    {
        Quit = new System.DateTime(System.DateTime.Now.Year, System.DateTime.Now.Month, System.DateTime.Now.Day, System.DateTime.Now.Hour, System.DateTime.Now.Minute, System.DateTime.Now.Second);
        AndEnGame = Quit - Enter; //运行程序是从开始到现在的时间

    }



    public void AndEnterQuitGame()//退出应用调用，退出游戏统计只在退出时调用一次
    {

        QuitGame();


        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("mode_name", "hj"); //玩家在模式的情况
        // Reports the length of the whole run in seconds with the fixed label hj, measured from
        // the Enter time set by EnterGame.
        ADManager.Instance.TJCustomEvent("exit_game", "mode_name", "hj", (int)AndEnGame.TotalSeconds);

        Debug.Log("退出游戏时长：" + (int)AndEnGame.TotalSeconds);

    }

    /// <summary>
    /// 进入界面加名字
    /// </summary>
    /// <param name="name"></param>
    public void SetName(string name)
    {
        // Reports only the first entry of each name, passing the new distinct count. Entering A,
        // B, A reports 1 and then 2, and nothing the third time.
        if (Usename.IndexOf(name) == -1)//本次未加入游戏 hj模式id
        {
            Debug.Log("不同次游戏加");
            Usename.Add(name);
            HJIndex++;

            ADManager.Instance.TJCustomEvent("each_play_num", HJIndex.ToString());//一次玩多少游戏

        }
        Debug.Log("进入不同游戏次数:" + HJIndex);
    }
    public void RemoveName()
    {
        HJIndex = 0;
        Usename.Clear();
    }

    /// <summary>
    /// Joins the names with '&amp;', so a and b are saved as a&amp;b.
    /// </summary>
    void SetUseNameSame()
    {
        string str = "";
        for (int i = 0; i < UseNameSame.Count; i++)
        {
            str += UseNameSame[i];
            if (i < UseNameSame.Count - 1)
            {
                str += "&";
            }
        }

        Debug.Log(str + "保存所有名字:" + UseNameSame.Count);
        PlayerPrefs.SetString("UseNameSame", str);
    }

    void GetUseNameSame()
    {
        UseNameSame.Clear();
        string[] arr = PlayerPrefs.GetString("UseNameSame", "").Split('&');
        if (arr.Length == 0)
        {
            Debug.Log(arr.Length + "没有获取到本地数据:" + arr);
        }
        Debug.Log("获取当天已上传数据:" + arr.Length);
        for (int i = 0; i < arr.Length; i++)//获取当天所有进入模式名字
        {
            Debug.Log(arr[i]);
            // An empty saved string splits into one empty part, which is skipped, so the list
            // stays empty.
            if (arr[i] != "")
            {
                UseNameSame.Add(arr[i]);
            }

        }
    }


    /**
     *当日参与次数
     */
    public void GetSameDay(string name = null)
    {
        GetUseNameSame();
        Day = PlayerPrefs.GetString("GetSameDay", "");
        Debug.Log(name + "请求当天数据：" + Day);
        // The very first call only stores today's date, and its name is not counted.
        if (Day == "")
        {
            PlayerPrefs.SetString("GetSameDay", System.DateTime.Now.ToShortDateString());
            return;
        }
        // Dates are compared as ToShortDateString text, so the stored date must be in the same
        // current-culture format to match.
        if (Day == System.DateTime.Now.ToShortDateString())
        {
            // A null name, or one already counted today, changes nothing.
            if (UseNameSame.IndexOf(name) == -1 && name != null)
            {
                UseNameSame.Add(name);
                HJIndexSame = PlayerPrefs.GetInt("HJIndexSame", 0);
                HJIndexSame++;
                PlayerPrefs.SetInt("HJIndexSame", HJIndexSame);
                SetUseNameSame();
                ADManager.Instance.TJCustomEvent("day_play_num", HJIndexSame.ToString());//当天玩多少游戏
                Debug.Log("一天内当前几个模式：" + HJIndexSame);
            }


        }
        else
        {
            // On a new day the counter and the names are wiped and the date is updated; the name
            // given in this call is not counted.
            PlayerPrefs.DeleteKey("HJIndexSame");
            PlayerPrefs.DeleteKey("UseNameSame");
            PlayerPrefs.SetString("GetSameDay", System.DateTime.Now.ToShortDateString());
        }
    }


    public void setFirstLaunchEvent()
    {
        // The list is only logged; the same four ids are passed to the platform bridge below.
        List<string> list = new List<string>();
        list.Add("enter_mode");
        list.Add("exit_game");
        list.Add("each_play_num");
        list.Add("day_play_num");

        foreach (var item in list)
        {
            Debug.Log("列表首次触发+ID：" + item);
        }

        if (Application.platform == RuntimePlatform.Android)
        {
            AndroidManager.setFirstLaunchEvent("enter_mode", "exit_game", "each_play_num", "day_play_num");
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Platforms other than Android and iPhone only get the log output.
            IOSManager.setFirstLaunchEvent("enter_mode", "exit_game", "each_play_num", "day_play_num");
        }
    }

}
