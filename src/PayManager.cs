/*
 * A persistent singleton that runs startup tasks, keeps a network-based clock, handles payment
 * callbacks and sends signed reward requests. Awake keeps the first instance across scenes, runs
 * the one-time TimeManager launch steps, caches the Android activity, starts the network time
 * probe and loads configs. TryGetTimeNow and TryGetTimeToday use the device clock for channels
 * containing "test". Otherwise they add Time.time to datetimeStart, which is anchored from an HTTP
 * Date header. SendDateToServer signs, encodes and posts a HongbaoDataInfo synchronously, and
 * passes on the response only when its signature matches.
 */
using System;
using System.Security.Cryptography;
using UnityEngine;
using System.IO;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using LitJson;
using System.Text;
using DG.Tweening;
using FairyGUI;
using System.Net;

public class PayManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first Awake and cleared in OnDestroy; Instance returns null outside that span.
    /// </summary>
    private static PayManager _instance;
   
    public static AssetBundle ab;
    public static int heng = 640;
    public static int shu = 1136;
    /// <summary>
    /// Filled by Init; getDefaultFeeInfo returns false while the activity is null.
    /// </summary>
    private static AndroidJavaClass m_unityPlayer;
    private static AndroidJavaObject m_curActivity;

    public static PayManager Instance
    {
        get { return _instance; }
    }


    public static bool isIXBEDORScene = false;

    public static bool IsDuoMo = false;

    public static string PlaqueAd;

    /// <summary>
    /// Static, so the launch steps in Awake run once per process even if the object is created
    /// again.
    /// </summary>
    static bool EnterGame = false;

    /// <summary>
    /// Cached on the first read of isDebuging; while it is empty, each read asks AndroidManager
    /// again.
    /// </summary>
    private static string channel = "";

    void OnDestroy()
    {
        _instance = null;
    }
    public static void Init()
    {
        // Reads currentActivity from the Unity player class, so later Java calls go to the running
        // activity.
        m_unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        m_curActivity = (AndroidJavaObject)m_unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }


    void Awake()
    {
        if (_instance == null)
        {
           
            _instance = this;
            
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }

        DontDestroyOnLoad(this.gameObject);

        // The first-launch steps are guarded by a saved PlayerPrefs flag, so setFirstLaunchEvent
        // and GetPush run only while the flag is 0. The other steps run once per process.
        if (!EnterGame)
        {
            EnterGame = true;
            TimeManager.Instance.EnterGame();
            TimeManager.Instance.RemoveName();
            TimeManager.Instance.GetSameDay(null);

            if (PlayerPrefs.GetInt("setFirstLaunchEvent",0) == 0)
            {
                TimeManager.Instance.setFirstLaunchEvent();
                PlayerPrefs.SetInt("setFirstLaunchEvent", 1);
                ADManager.Instance.GetPush();
            }
        }
        Init();
        // Starts the network time probe; until it succeeds, the clock stays anchored to device
        // time.
        GetDateTimeFromNet();
        DataConfig1.LoadConfigs();
        Debug.Log(MainManager.Instance.MainGold);

    }
    void Update()
    {
    }

    /// <summary>
    /// 支付成功回调
    /// </summary>
    /// <param name="param"></param>
    public void PayCheckCallBack(string param)
    {
        Debug.Log("ADManager:PayCheckCallBack->" + param);

        //聚合SDK直接发起支付成功
        if (param == "1Pay_success")
        {
            PlayerPrefs.SetInt("IsPay",1); //聚合支付标志
            EventManager.GetInstance.DispatchEvent(param, null);
        }
           
    }


    public static bool getDefaultFeeInfo()
    {
        if (m_curActivity != null)
        {
            return m_curActivity.Call<bool>("getDefaultFeeInfo");

        }
        return false;
    }


    /// <summary>
    /// 用来初始化该刻的日期
    /// </summary>
    /// <returns></returns>
    public string UpdateTime()
    {

        Debug.Log("{{{}{");
        // Month and day are not zero-padded; CompareTimeData splits this string on '-' to read it
        // back.
        string times = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;
        Debug.Log("{{{}{11111111111111");
        // hh yields once and does nothing else.
        StartCoroutine(hh());
     
        return times;
    }

    private IEnumerator hh()
    {

        yield return null;

    }

    private IEnumerator DownLoad(string url,HandleFinishDownload finishFun)
    {
        Debug.Log("DownLoad");

        WWW www = new WWW(url);
        yield return www;
        // finishFun runs only when the request has no error; www is disposed in either case once
        // it returns.
        if (finishFun != null && www.error == null)
        {
            //成功
            finishFun(www);
        }
        else
        {
            Debug.Log("www error  =>   " + www.error);
           
        }       
          www.Dispose();
    }

    private delegate void  HandleFinishDownload(WWW www);


    public static bool isDebuging
    {
        get
        {
            if (string.IsNullOrEmpty(channel))
            {
                channel = AndroidManager.GetChannel();
            }
            return channel.Contains("test");
        }
    }

    public void SetTimeData()
    {
        string Time = "";
        // The device date is saved at once, before the download finishes; if the download
        // succeeds, its callback overwrites the same key.
        Time = DateTime.Now.Year + "-" + DateTime.Now.Month + "-" + DateTime.Now.Day;
        StartCoroutine(DownLoad("https://api.time-service.example/dateServlet", (www) =>
        {
            JsonData jsonData = JsonMapper.ToObject(www.text);
            // Keeps the text before the first space of the server's datetime field, which is its
            // date part.
            Time = jsonData["datetime"].ToString().Split(' ')[0];
            Debug.Log(Time);
            PlayerPrefs.SetString("OpenRedSucceed", Time);
        }));
        Debug.Log("次数上限时间" + Time);
        PlayerPrefs.SetString("OpenRedSucceed", Time);
    }
    public bool CompareTimeData()
    {
        bool IsSuccess = false;
        string Times = PlayerPrefs.GetString("OpenRedSucceed","");//存储的时间  
        // An empty stored value skips the check, and the method returns false.
        if (Times != "")
        {
            string TimesNow = UpdateTime();//现在的时间
            // Both dates are built at midnight from year-month-day strings, so the difference is
            // in whole days. Example: stored day N and today day N+1 give 1, which returns true;
            // the same day gives 0.
            DateTime StartTime = new DateTime(int.Parse(Times.Split('-')[0]), int.Parse(Times.Split('-')[1]), int.Parse(Times.Split('-')[2]), 0, 0, 0);
            DateTime OverTime = new DateTime(int.Parse(TimesNow.Split('-')[0]), int.Parse(TimesNow.Split('-')[1]), int.Parse(TimesNow.Split('-')[2]), 0, 0, 0);
            Debug.Log("存储时间" + StartTime);
            Debug.Log("当前时间" + OverTime);
            Debug.Log(OverTime.Subtract(StartTime).TotalDays);
            if (OverTime.Subtract(StartTime).TotalDays >= 1)
            {
                IsSuccess = true;//开启开红包
            }
        }
        return IsSuccess;
    }

    public static bool GetTimes(DateTime time)
    {
        Debug.Log("校验时间");
        DateTime startTime = new DateTime(2019, 12, 8, 0, 0, 0);
        DateTime overTime = new DateTime(2020, 1, 9, 0, 0, 0);
        // True only inside a fixed half-open window, with the start included and the end excluded.
        if (time >= startTime && time < overTime)
            return true;
        else
            return false;
    }

    /// <summary>
    /// 获取当前时间
    /// </summary>
    /// <param name="dt"></param>
    /// <returns></returns>
    public static bool TryGetTimeNow(out DateTime dt)
    {
        // Test channels use the device clock and always report success.
        if (isDebuging)
        {
            dt = DateTime.Now;
            return true;
        }
        else
        {
            dt = datetimeStart;
            bool flag = hasDetectDateTime;
            if (flag)
            {
                // Adds seconds since startup to the anchor. When the flag is false, the anchor is
                // returned without the elapsed time, together with false.
                dt = dt.AddSeconds(Time.time);
            }
            return flag;
        }
    }


    /// <summary>
    /// 获取今天的日期
    /// </summary>
    /// <param name="dt">Dt.</param>
    public static bool TryGetTimeToday(out DateTime dt)
    {
        if (isDebuging)
        {
            dt = DateTime.Today;
            return true;
        }
        else
        {
            dt = datetimeStart;
            bool flag = hasDetectDateTime;
            if (flag)
            {
                dt = dt.AddSeconds(Time.time);
            }
            // Truncates to midnight after the same correction as TryGetTimeNow.
            dt = dt.Date;
            return flag;
        }
    }
   
    /// <summary>
    /// Holds the time at which Time.time was zero, so adding Time.time gives the current time.
    /// Example: a reading T taken at Time.time 10 gives an anchor of T minus 10 seconds.
    /// </summary>
    static DateTime datetimeStart = DateTime.Now;

    // 检查是否获取到网络时间
    public static bool hasDetectDateTime = false;

    // 获取时间的url数组
    static readonly string[] dateUrls = { "https://cfg.config-host.example/getTime", "https://en.media-host.example/getTime", "http://www.baidu.com" };

    // 试图获取网络时间的超时
    const int DATE_DETECT_TIMEOUT = 5;
   
    public void GetDateTimeFromNet()
    {
        // 初始默认是系统时间
        datetimeStart = DateTime.Now;
        // Falls back to the device clock, anchored to launch, until a network time arrives.
        datetimeStart = datetimeStart.AddSeconds(-Time.time);
        StartCoroutine(tryGetDateTimeFromNet());
    }


    /// <summary>
    /// Instance flag, set when this instance records the network time or shows the network tip.
    /// </summary>
    private bool Scene = false;
    IEnumerator tryGetDateTimeFromNet()
    {
        // 尝试获取网络时间，直到成功获取
        while (!hasDetectDateTime)
        {
            // Each round starts a request to every URL at once. It then waits the timeout plus one
            // second, so that round's requests have finished before the next round starts.
            foreach (var url in dateUrls)
            {
                StartCoroutine(requestDateTime(url));
            }
            // 检测间隔
            yield return new WaitForSeconds(DATE_DETECT_TIMEOUT + 1);
        }
    }

    IEnumerator requestDateTime(string url)
    {

        //如果已得到服务器时间，则直接忽略请求
        if (hasDetectDateTime)
        {
            // Skips requests that start after another URL has already supplied the time.
            yield break;

        }

        using (UnityEngine.Networking.UnityWebRequest wr = new UnityEngine.Networking.UnityWebRequest(url))
        {
            // Timeout in seconds.
            wr.timeout = DATE_DETECT_TIMEOUT;
            Debug.Log("getting datetime from url : " + wr.url);
           
            yield return wr.SendWebRequest();

            DateTime parsed;
            if (wr.isNetworkError || wr.isHttpError)
            {
                Debug.Log("get datetime failed from url : " + wr.url);
                Debug.Log(wr.error);
            }
            // 成功获取网络时间
            else if (DateTime.TryParse(wr.GetResponseHeader("Date"), out parsed))
            {
                
                // 仅赋值一次， 避免更新时间
                if (!hasDetectDateTime)
                {
                   

                    // Only the first successful response sets the anchor; the Date header is
                    // parsed with DateTime.TryParse.
                    datetimeStart = parsed.AddSeconds(-Time.time);
                    hasDetectDateTime = true;
           
                    Debug.Log("get datetime " + datetimeStart + " from url : " + wr.url);
                    Scene = true;
                }
                else
                {
                    if (!Scene)
                    {
                        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
                        if (scene == "AllGaneMainScene")
                        {
                            new TipUI1(0, "请检查网络状态");
                        }
                        else if(scene == "MainScene")
                        {
                            new TipUI(0, "请检查网络状态");
                        }
                       
                        Scene = true;
                    }
                    Debug.Log("get datetime but slow from url : " + wr.url);
                }
             
            }
        }
    }

    public static void SendDateToServer(HongbaoDataInfo info,System.Action<HongbaoDataResponse> act)
    {
       
        // The signed input is lsn, appid, pid, coins, pieceA and pieceB concatenated in that
        // order, followed by a fixed suffix, then hashed with MD5 into lowercase hex.
        string signStr = string.Format("{0}{1}{2}{3}{4}{5}REQUEST_SIGN_SALT",info.lsn,info.appid,info.pid,info.coins,info.pieceA,info.pieceB);
        info.sign = EncodeMD5(signStr,"UTF-8");

        string param = JsonUtility.ToJson(info);
        Debug.Log(param);
        // The JSON, including sign, is Base64-encoded, and that text becomes the UTF-8 POST body.
        param = EncodeBase64(param, "UTF-8");

        byte[] data = System.Text.Encoding.UTF8.GetBytes(param);

        HttpWebResponse response = null;
        //发送POST请求
        HttpWebRequest request = WebRequest.Create("https://api.reward-host.example:6601/diamondtotalpoint/v1") as HttpWebRequest;
       
        request.ContentType = "application/json";
        request.ContentLength = data.Length;
        request.Method = "POST";
        // 5000 milliseconds; the calls below block the calling thread until a response arrives or
        // the timeout expires.
        request.Timeout = 5000;
        try {          
       
            request.GetRequestStream().Write(data, 0, data.Length);
            Debug.Log("写入数据");

            response = request.GetResponse() as HttpWebResponse;
            Debug.Log("发送的数据接收到了响应");
          
            StreamReader reader = new StreamReader(response.GetResponseStream());
            string result = reader.ReadToEnd();
            Debug.Log("发送的数据接收到了响应: " + result);
            HongbaoDataResponse res = JsonUtility.FromJson<HongbaoDataResponse>(result);
            // act runs only when error is 0 and the signature matches the one recomputed over the
            // response fields with the response suffix; every other outcome is only logged.
            if (res.error == 0) //请求成功
            {
                signStr = string.Format("{0}{1}{2}{3}{4}{5}RESPONSE_SIGN_SALT", info.lsn, info.appid, info.pid, res.resCoins, res.resPieceA, res.resPieceB);
                if (res.resSign == EncodeMD5(signStr, "UTF-8"))
                {
                    if (act != null) act(res);
                    Debug.Log("发送的数据接收到了响应: 处理完成");
                }
                else
                {
                    Debug.Log("发送的数据接收到了响应: 校验错误");
                }
            }
            else
            {
                Debug.Log("发送的数据接收到了响应: errMsg : " + res.msg);
            }
        } catch (System.Exception E)  {
        
            // Any exception, whether from the network or from parsing, is logged, and act is not
            // called.
            Debug.Log("写入数据失败");
            Debug.Log(E.Message);
        } finally
        {
            if (response != null)
            {
                response.Close();
            }
            if (response != null)
            {
                response.Dispose();
                response = null;
            }
            // Runs on every path, after the response is closed.
            request.Abort();
        }
 


    }
    static string EncodeMD5(string code, string code_type = "UTF-8")
    {
        string str = "";

        using (MD5 md5 = MD5.Create())
        {
            byte[] sources = System.Text.Encoding.GetEncoding(code_type).GetBytes(code);
            byte[] dataMd5 = md5.ComputeHash(sources);
            System.Text.StringBuilder sBuilder = new System.Text.StringBuilder();
            for (int i = 0; i < dataMd5.Length; i++)
            {
                // "x2" writes two lowercase hex digits per byte, so a 16-byte MD5 digest becomes
                // 32 characters.
                sBuilder.Append(dataMd5[i].ToString("x2"));
            }
            str = sBuilder.ToString();
        }
        return str;
    }
    static string EncodeBase64(string code, string code_type = "UTF-8")
    {
        string encode = "";
        byte[] bytes = System.Text.Encoding.GetEncoding(code_type).GetBytes(code);
        try
        {
            encode = Convert.ToBase64String(bytes);
        }
        catch
        {
            // If encoding throws, the input is returned unencoded.
            encode = code;
        }
        return encode;
    }
}
