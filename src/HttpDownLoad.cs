/*
 * Downloads one URL to a file on a background thread, resuming from whatever part of the file is
 * already on disk. DownLoad first asks for the total size with a HEAD request. It then requests
 * only the missing byte range and appends it, updating progress as a fraction of the total. The
 * callback runs on that worker thread, and only when progress reaches exactly 1. Close sets the
 * stop flag and aborts the thread.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Net;
using System.IO;
using System;
using System.Threading;

public class HttpDownLoad
{
    /// <summary>
    /// Written by the worker thread and read from other threads while the download runs.
    /// </summary>
    public float progress { get; private set; }

    public bool isDone { get; private set; }

    private bool isStop;

    private System.Threading.Thread thread;

    public void DownLoad(string url, string savePath, string FileExt, Action callBack)
    {
        isStop = false;

        thread = new Thread(delegate ()
        {
            //检查文件夹是否存在
            if (!Directory.Exists(savePath))
            {
                Directory.CreateDirectory(savePath);
            }

            //创建文件流
            FileStream file = new FileStream(savePath + "/" + FileExt, FileMode.OpenOrCreate, FileAccess.Write);
            Stream stream = null;
            try
            {

            //已接受的数据长度
            long receivedLength = file.Length;
            Debug.Log(111);
            //获取连接资源总长度
            long length = GetLength(url);
            

            //检查已接收的数据长度是否比请求到的长度小
            if (receivedLength < length)
            {
                //设置索引
                file.Seek(receivedLength, SeekOrigin.Begin);

                //HTTP请求断点续传
                HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
                // Asks the server for bytes from the existing length onward. For example, with 400
                // bytes on disk and a 1000-byte total, the request starts at byte 400, and after
                // 600 more bytes progress is 1000/1000 = 1. The cast limits the offset to the int
                // range.
                req.AddRange((int)receivedLength);

                //获取数据流
                stream = req.GetResponse().GetResponseStream();
                byte[] bytes = new byte[1024];
                int size = stream.Read(bytes, 0, bytes.Length);
                while (size > 0)
                {
                    if (isStop)
                    {
                        break;//退出迭代 （主动结束下载）
                    }

                    file.Write(bytes, 0, size);
                    receivedLength += size;
                    this.progress = receivedLength * 1.0f / length;
                    size = stream.Read(bytes, 0, bytes.Length);
                }
                stream.Close();
                stream.Dispose();
            }
            else
            {
                // A file already at or past the reported total counts as finished, and no request
                // is made.
                progress = 1f;
            }



            }
            catch (Exception e)
            {
                // Errors caused by Close stopping the thread are not logged.
                if (!isStop)
                {
                    Debug.LogError(e);
                }
            }
            finally
            {
                if (stream != null)
                {
                    stream.Close();
                }
                file.Close();
                file.Dispose();
            }

            // A stop, an error or a short response leaves progress below 1, so the callback does
            // not run.
            if (this.progress == 1)
            {
                isDone = true;
                if (callBack != null)
                {
                    callBack();
                }
            }
        });

        // A background thread does not keep the process alive when the application exits.
        thread.IsBackground = true;
        thread.Start();

    }

    /// <summary>
    /// 获取指定URL的数据长度
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    private long GetLength(string url)
    {
        HttpWebRequest req = WebRequest.Create(url) as HttpWebRequest;
        // HEAD returns headers only, so the size is read without downloading the body.
        req.Method = "HEAD";
        using (HttpWebResponse res = req.GetResponse() as HttpWebResponse)
        {
            return res.ContentLength;
        }
    }

    /// <summary>
    /// 关闭下载连接的异步线程
    /// </summary>
    public void Close()
    {
        isStop = true;
        thread.Abort();
    }
}
