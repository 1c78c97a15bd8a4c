/*
 * Turns raw web requests into a string-or-null result plus error text and status code. It also
 * offers one fixed GET endpoint that sends an appid query parameter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class HttpInterface
{
    public delegate void CallBack(bool ifSuc, string errorMsg, int retCode);
    public delegate void DataCallBack(string data, string errorMsg, int retCode);
    public static void SendRequest(MonoBehaviour obj, string url, DataCallBack dataCallBack, Dictionary<string, string> postParams = null)
    {
        HTTPRequest.SendRequest(obj, url, (UnityWebRequest request) =>
        {
            int retCode = (int)request.responseCode;
            // A null error becomes an empty string, so callers can use the message without a null
            // check.
            string errorMsg = request.error != null ? request.error : "";
            // Any body of 32 characters or fewer counts as a failure and gives null data, whatever
            // the status code. Example: a 2-character body like {} gives null, while a
            // 40-character body is passed on.
            if (request.downloadHandler.text.Length <= 32)    // 32字节，目前是这样判定请求失败
            {
                dataCallBack.Invoke(null, errorMsg, retCode);
            }
            else
            {
                // If dataCallBack throws inside this try, the catch calls it a second time with
                // null data.
                try
                {
                    if (request.downloadHandler.text != "")
                    {
                        dataCallBack.Invoke(request.downloadHandler.text, errorMsg, retCode);
                    }
                    else
                    {
                        dataCallBack.Invoke(null, errorMsg, retCode);
                    }
                }
                catch
                {
                    dataCallBack.Invoke(null, errorMsg, retCode);
                }
            }

        }, postParams);
    }

    public static void RaldazaNBRequest(MonoBehaviour obj, string appid, DataCallBack dataCallBack)
    {
        SendRequest(obj, "https://api.backend.example/wxIconPush?appid=" + appid, dataCallBack, null);
    }
}
