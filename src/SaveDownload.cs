/*
 * Represents one bundle download. Building it starts an HttpDownLoad into SavePath, using the
 * URL's file name plus .unity3d. The completion callback sets IsScuscess from the worker thread,
 * and callers poll that flag.
 */
using System;
using UnityEngine;


public class SaveDownload : PathS
{
    public HttpDownLoad http;

    public bool IsScuscess { get; set; }

    public SaveDownload(string DownPath,string SavePath)
    {
        SetPath(DownPath, SavePath);
        Download();
    }

    void Download()
    {
        Debug.Log("开始下载文件:"+Filename);
        http = new HttpDownLoad();
        http.DownLoad(DownPath, SavePath, Filename+FileExt, LoadScuscess);
    }

    void LoadScuscess()
    {
        Debug.Log("当前文件下载完成："+Filename);
        IsScuscess = true;
    }

    public void CloseThread()
    {
        http.Close();
    }

    public float GetDownSize()
    {
        return http.progress;
    }

    public string GetFileSuffixes()
    {
        return Filename+FileExt;
    }

    public string GetGameIndex
    {
        get
        {
            // Looks the file up in CopyFile.PathF1 and adds 1; for example, hitball sits at index
            // 4 and gives "5", and a name that is not found gives "0".
            return (Array.IndexOf<string>(CopyFile.PathF1, "/" + Filename + FileExt) + 1).ToString();
        }
    }
}
