/*
 * Sends form-encoded POST requests and passes the parsed JSON reply to a caller's delegate.
 * PostInGame turns a dictionary into a WWWForm and starts the Post coroutine on this component.
 * Post waits for the request, parses the response text as a JSON object and then invokes the
 * callback. The static Ins is set by the first instance to wake, so calls through GlobalAjax.Ins
 * need that instance to exist first.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;
using System.Linq;




public class GlobalAjax : MonoBehaviour
{
    public delegate void PostCallback(SimpleJson.JsonObject www);

    /// <summary>
    /// Holds the first GlobalAjax whose Awake ran; later instances leave it unchanged.
    /// </summary>
    public static GlobalAjax Ins;

    void Awake()
    {
        if (Ins == null)
        {
            Ins = this;
        }
    }


    void testWWW()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        Ins.PostInGame(this, "https://api.service.example/wxPowerSwitch?wbappid=APP_ID", dic, CanIBindPhone);
    }

    void CanIBindPhone(SimpleJson.JsonObject www)
    {
        Debug.Log("wwwwwwwwww");
        Debug.Log(www);
    }

    /// <summary>
    /// The obj argument is not used; the coroutine runs on this component. Each value is sent as
    /// its ToString() text, so a null value in dic throws.
    /// </summary>
    public void PostInGame(MonoBehaviour obj, string url, Dictionary<string, object> dic, PostCallback callback)
    {

        if (dic == null)
            dic = new Dictionary<string, object>();

        WWWForm form = new WWWForm();
        // A Dictionary enumerates Keys and Values in matching order, so keys[i] pairs with
        // vals[i].
        var keys = dic.Keys.ToArray();
        var vals = dic.Values.ToArray();
        for (int i = 0; i < dic.Count; i++)
        {
            form.AddField(keys[i], vals[i].ToString());
        }
        StartCoroutine(Post(url, form, callback));
    }

    public IEnumerator Post(string url, WWWForm form, PostCallback callback)
    {
        UnityWebRequest www = UnityWebRequest.Post(url, form);
        yield return www.SendWebRequest();
 
        // Both branches parse the body text. When the parsed value is not a JsonObject, the as
        // cast yields null and the callback receives null.
        if (www.isNetworkError)
        {
            SimpleJson.JsonObject json = SimpleJson.SimpleJson.DeserializeObject(www.downloadHandler.text) as SimpleJson.JsonObject;
            if (callback != null)
            {
                callback(json);
            }
        }
        else
        {
            if (callback != null)
            {
                string txt = www.downloadHandler.text;
                Debug.LogError(string.Format("config------>{0}", txt));
                SimpleJson.JsonObject json = SimpleJson.SimpleJson.DeserializeObject(txt) as SimpleJson.JsonObject;
                callback(json);
            }
        }
    }
}
