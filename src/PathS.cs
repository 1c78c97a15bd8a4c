/*
 * Holds a download's source URL, target folder and file name; SetPath takes the name from the URL,
 * minus its extension.
 */
using System.IO;
using UnityEngine;


public abstract class PathS
{
    public string DownPath;//资源代码地址
    public string SavePath;//本地路径
    public string Filename;//文件名称
    public string FileExt = ".unity3d";

    public void SetPath(string DownPath, string SavePath)
    {
        this.DownPath = DownPath;
        this.SavePath = SavePath;
        Filename = Path.GetFileNameWithoutExtension(DownPath);
    }
}
