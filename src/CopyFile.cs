/*
 * Decides which game bundles to download at start-up and keeps the resulting download list. Awake
 * turns each inspector toggle into a slot number for the three parallel tables UrlPath, PathF and
 * PathF1. AllPathState then walks the slots: a slot marked local has its Inspect flag cleared, and
 * every other non-empty slot gets a SaveDownload, which begins downloading into persistentDataPath
 * as soon as it is built. OnEnable starts a once-a-second "UpdateSchedule" broadcast through
 * EventManager and a one-off GET whose response length is only logged.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Net;
using System;

public class CopyFile : MonoBehaviour
{
    private static CopyFile _ins = null;
    public static CopyFile Ins
    {
        get
        {
            if (_ins == null)
                _ins = new CopyFile();
            return _ins;
        }
    }
    /// <summary>
    /// Holds slot indices rather than paths; AllPathState looks them up with IndexOf.
    /// </summary>
    private List<int> LocalPath = new List<int>();//本地文件列表
    [Header("本地已有资源----守护球球")]
    public bool SaveBall;
    [Header("球球掉落")]
    public bool FallBall;
    [Header("砰砰打方块")]
    public bool HitBall;
    [Header("一球入洞")]
    public bool HoleBall;
    [Header("钢琴方块")]
    public bool PianoGame;
    [Header("球球闯迷宫")]
    public bool Ixbedor;
    [Header("滚雪球大作战")]
    public bool RollBall;
    private string MainPath;
    /// <summary>
    /// One flag per slot, in the same order as the tables below; AllPathState only ever sets a slot
    /// to 0, never back to 1. Because the array is static, those changes outlive any one instance.
    /// </summary>
    public static int[] Inspect = new int[] { 1, 1, 0, 1, 1, 0, 1, 1, 1 };
    /// <summary>
    /// Slots 2 and 5 are empty in all three tables; AllPathState skips any slot whose PathF entry
    /// is empty.
    /// </summary>
    public static string[]  UrlPath = new string[]
    {
        "http://a.bundles.example/Unity/hj/v1/saveball.unity3d",
        "http://a.bundles.example/Unity/hj/v1/fallball.unity3d",
        "",
        "http://a.bundles.example/Unity/hj/v1/rollball.unity3d",
        "http://a.bundles.example/Unity/hj/v1/hitball.unity3d",
        "",
        "http://a.bundles.example/Unity/hj/v1/pianogame.unity3d",
        "http://a.bundles.example/Unity/hj/v1/holeball.unity3d",
        "http://a.bundles.example/Unity/hj/v1/ixbedor.unity3d",
    };

    public static string[] PathF = new string[]
    { 
        "/Android/SaveBallBundle/saveball.unity3d",
        "/Android/FallBallBundle/fallball.unity3d",
        "",
        "/Android/RollBallBundle/rollball.unity3d",
        "/Android/HitBallBundle/hitball.unity3d",
        "",
        "/Android/PianoGameBundle/pianogame.unity3d",
        "/Android/HoleBallBundle/holeball.unity3d",
        "/Android/IXBEDORBundle/ixbedor.unity3d"
    };

    /// <summary>
    /// SaveDownload.GetGameIndex searches this table to map a file name back to its slot.
    /// </summary>
    public static string[] PathF1= new string[]
    {
        "/saveball.unity3d",
        "/fallball.unity3d",
        "",
        "/rollball.unity3d",
        "/hitball.unity3d",
        "",
        "/pianogame.unity3d",
        "/holeball.unity3d",
        "/ixbedor.unity3d"
    };

    void Awake()
    {
        // The slot numbers do not follow toggle order: for example, HitBall adds 4 and RollBall
        // adds 3, matching the table entries.
        if(SaveBall)
        {
            LocalPath.Add(0);
        }
        if (FallBall)
        {
            LocalPath.Add(1);
        }
        if (HitBall)
        {
            LocalPath.Add(4);
        }
        if (HoleBall)
        {
            LocalPath.Add(7);
        }
        if (PianoGame)
        {
            LocalPath.Add(6);
        }
        if(Ixbedor)
        {
            LocalPath.Add(8);
        }
        if(RollBall)
        {
            LocalPath.Add(3);
        }
        // Must run after the toggles are read, because it consults LocalPath.
        AllPathState();
    }

    /// <summary>
    /// Static and replaced in each AllPathState call, so GetDownPath returns the list built by the
    /// latest Awake.
    /// </summary>
    private static List<SaveDownload> saveDownLoad;

    void OnEnable()
    {
        // Fires first after 1 second, then every second after that.
        InvokeRepeating("UpdateSchedule",1f,1f);
        HttpWebRequest request;
        request = (HttpWebRequest)WebRequest.Create("http://a.bundles.example/Unity/hj/v1/rollball.unity3d");
        request.Method = "GET";     
        // The callback runs off the main thread; it only reads ContentLength, and the using block
        // disposes the response.
        request.BeginGetResponse(ar =>
        {
            try
            {
                using (HttpWebResponse res = (HttpWebResponse)request.EndGetResponse(ar))
                {
                    Debug.Log(res.ContentLength + "}{}{{}{}{}{}{}{}{}sdasdadasadasdadadadadasdasdad{}{}{}");
                }
            }
            catch (Exception e)
            {
                // Network and HTTP errors are logged here instead of escaping from the callback.
                Debug.LogException(e);
            }
        }, null);
    }

  
    void UpdateSchedule()
    {
        EventManager.GetInstance.DispatchEvent("UpdateSchedule");
    }

    // Update is called once per frame
    void Update()
    {
        
        
    }

    void CopyFolder(string sourcePath, string destPath)
    {
        Debug.Log("文件所在路径：" + sourcePath);
        // The extension is forced to .unity3d whatever the source had; for example, a/b/x.tmp
        // moved into d becomes d/x.unity3d.
        string filelocalPath = destPath+ "/" + Path.GetFileNameWithoutExtension(sourcePath)+".unity3d";
        Debug.Log("目标路劲：" + filelocalPath);
        // File.Move throws if the destination file already exists.
        File.Move(sourcePath, filelocalPath);
    }
   

    void AllPathState()
    {
        saveDownLoad = new List<SaveDownload>();
        MainPath = Application.persistentDataPath;
        for (int i=0;i<PathF.Length;i++)
        {
            if(PathF[i] != "")
            {
                // IndexOf returns -1 when this slot was not toggled as local.
                if (LocalPath.IndexOf(i) != -1)
                {
                    Inspect[i] = 0;
                }
                else
                {
                    Debug.Log("开始下载文件<<<<<<<<<<<<<<<<<<<<<<<<<<<<");
                    // Constructing the SaveDownload is what starts its download thread.
                    saveDownLoad.Add(new SaveDownload(UrlPath[i], MainPath));
                }
                
            }
        }
    }

    public List<SaveDownload> GetDownPath()
    {
        return saveDownLoad;
    }



}
