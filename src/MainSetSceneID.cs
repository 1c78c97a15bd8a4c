/*
 * Fetches a configuration string from a web service using a project id and keeps it in PlayerPrefs
 * under "config". While the stored config has fewer than three comma-separated parts, Start polls
 * StartTime every two seconds. A request goes out only once SetProjectID has supplied an id.
 * resetConfig stores the result and sets PayManager.IsDuoMo, which stops the polling on the next
 * tick.
 */
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DW;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainSetSceneID : MonoBehaviour
{

    private static string config = ""; //服务器下载下来的，配置表
    private static bool isExist = false;  //是否存在
    private static string Id = "";        //项目id
    /// <summary>
    /// Counts StartTime ticks; Start resets it.
    /// </summary>
    private int IdTime = 0;              //获取次数

    void Start()
    {
        if (!isExist)
        {
            //DontDestroyOnLoad允许将这个MainSetSceneID物体（或者根据需求参考组件）保持对象不销毁显示。
            DontDestroyOnLoad(gameObject);
            isExist = true;
        }


        //下载下来的内容存放
        config = PlayerPrefs.GetString("config", config);
        //分割每场景的
        string[] configArr = config.Split(',');

        //统计调试输出
        Debug.Log("MainSetSceneID" + configArr.Length);
        if (configArr.Length < 3)
        {
            // The first tick runs at once, then one every 2 seconds. An empty config splits into
            // one part, so it always starts polling.
            InvokeRepeating("StartTime", 0, 2);
        }
        IdTime = 0;
    }

    //这个方法开启定时到底会不会就别取第一场景的内容在主界面，进行客服的服务器拉取方式。
    void StartTime()
    {
        // Polling is cancelled once the count passes 15, but the tick that cancels still runs the
        // rest of its body.
        IdTime++;
        Debug.Log("MainSetSceneID开始获取服务器数据" + Application.platform);
        //拉取服务器15次就结束
        if (IdTime > 15)
        {
            CancelInvoke();
        }


        if (Id != "")
        {
            if (PayManager.IsDuoMo)
            {
                Debug.Log("MainSetSceneID关闭》》》》CancelInvoke");
                CancelInvoke();
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WindowsEditor)
            {
                // Requests are sent only on iPhone or in the Windows editor, and not when Id
                // equals the fixed string here.
                if ("MainSetSceneID获取为空项目id" != Id)
                {
                    Debug.Log("MainSetSceneID获取后台id");
                    //在轮询的时候通过一个Web的Url去查询
                    DW.WebManager.getInst().httpGet("https://api.config-host.example/wxIconPush?appid=" + Id, resetConfig);
                }
            }
        }

    }
    /// <summary>
    /// 设置服务器配置表
    /// </summary>
    /// <param name="param"></param>
    public void SetProjectID(string param)
    {
        //应该在iOS回调中调用这个方法的一个接口也是调用的Web请求
        //ios项目配置表
        Debug.Log("Ios平台设置主页游戏模式:" + param);
        Id = param;
        DW.WebManager.getInst().httpGet("https://api.config-host.example/wxIconPush?appid=" + Id, resetConfig);
    }



    //设置配置表
    static void resetConfig(JsonData data)
    {
        Debug.Log("MainSetSceneID获取到服务器回调了");
        if (((IDictionary)data).Contains("gameConfig") && ((IDictionary)data["gameConfig"]).Contains("config"))
        {
            // The JsonData value is turned into text by string concatenation, and SceneIndex is
            // reset to 0 each time a config is accepted.
            config = data["gameConfig"]["config"] + "";
            Debug.Log(config);                                          //这里打印了config,服务器返回了数据就输出了
            PlayerPrefs.SetString("config", config);
            PayManager.IsDuoMo = true;
            PlayerPrefs.SetInt("SceneIndex", 0);
            //这里设置默认场景为0
        }
    }

}
