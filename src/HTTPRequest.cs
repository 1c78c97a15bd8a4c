/*
 * Runs one GET or POST as a coroutine on a caller-supplied MonoBehaviour and passes the finished
 * UnityWebRequest to a callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class HTTPRequest
{
    public delegate void CallBack(UnityWebRequest request);
    public static void SendRequest(MonoBehaviour obj, string url, CallBack callBack, Dictionary<string, string> postParams = null)
    {
        obj.StartCoroutine(SendHttpRequest(url, callBack, postParams));
    }

    static IEnumerator SendHttpRequest(string url, CallBack callBack, Dictionary<string, string> postParams)
    {
        UnityWebRequest request;
        if (postParams != null)
        {
            request = UnityWebRequest.Post(url, postParams);
        }
        else
        {
            request = UnityWebRequest.Get(url);
        }
        yield return request.SendWebRequest();
        // Runs after completion whether the request succeeded or failed. If obj is destroyed or
        // deactivated first, the coroutine stops and the callback never runs.
        callBack(request);
    }
}
