/*
 * Polls keys every frame: Escape quits the application, and Q fetches backend data for the stored
 * app id through HttpInterface and logs the outcome. GetInfo reduces the response to a success
 * flag and passes on the error text and HTTP code, but not the data itself.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using FairyGUI;
using LitJson;
using UnityEngine.Networking;

public class Home : MonoBehaviour
{
    private string appid = "YOUR_APP_ID";
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ExitOK();
        }
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Debug.Log("获取后台数据");
            GetInfo(this, appid, (bool ifSuc, string errorMsg, int retCode) =>
            {
                if (ifSuc)
                {
                    Debug.Log("回调成功");
                }
                else
                {
                    Debug.Log("回调失败");
                }
            });
        }
       
    }
    #region -----------------退出游戏---------------------
    public void ExitOK()
    {
        Debug.Log("退出游戏");
        Application.Quit();
    }
    #endregion

    #region -----------------获取后台数据---------------------
    private void GetInfo(MonoBehaviour obj, string appid, HttpInterface.CallBack callBack = null)
    {
        HttpInterface.RaldazaNBRequest(obj, appid, (data, errorMsg, retCode) =>
        {
            Debug.Log("回调数据：" + data);
            // HttpInterface already turns bodies of 32 characters or fewer into null, so any
            // non-null value here is longer than that.
            if (data == null || data.Length == 0)
            {
                callBack?.Invoke(false, errorMsg, retCode);
            }
            else
            {
                // Only a JsonException thrown by the callback is caught, and in that case the same
                // callback is called again with false.
                try
                {
                    callBack?.Invoke(true, errorMsg, retCode);
                }
                catch (JsonException ex)
                {
                    Debug.LogError("GetInfo: " + ex.Message);
                    callBack?.Invoke(false, errorMsg, retCode);
                }
            }
        });
    }
    #endregion
}
