/*
 * Fetches a URL and parses the body as JSON for a callback. getInst creates one host object on
 * first use, and httpGet runs each request as a coroutine on it, so the callback fires on a later
 * frame.
 */
using System;
using System.Collections;
using LitJson;
using UnityEngine;
using UnityEngine.Networking;

namespace DW
{
    /// <summary>
    /// GET 请求，返回的 JSON 交给回调；请求失败只打日志
    /// </summary>
    public class WebManager : MonoBehaviour
    {
        private static WebManager _inst;

        public static WebManager getInst()
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("WebManager");
                // Kept across scene loads so requests in flight are not cut off.
                DontDestroyOnLoad(go);
                _inst = go.AddComponent<WebManager>();
            }
            return _inst;
        }

        public void httpGet(string url, Action<JsonData> callback)
        {
            StartCoroutine(get(url, callback));
        }

        IEnumerator get(string url, Action<JsonData> callback)
        {
            UnityWebRequest request = UnityWebRequest.Get(url);
            yield return request.SendWebRequest();
            if (request.isNetworkError || request.isHttpError)
            {
                Debug.Log("httpGet failed " + url + " " + request.error);
                yield break;
            }
            JsonData data;
            try
            {
                // Only a JsonException is caught here; the callback is skipped in that case as
                // well.
                data = JsonMapper.ToObject(request.downloadHandler.text);
            }
            catch (JsonException e)
            {
                Debug.Log("httpGet bad json " + url + " " + e.Message);
                yield break;
            }
            callback(data);
        }
    }
}
