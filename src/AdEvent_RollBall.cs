/*
 * Attaches a UIManager_RollBall component to the ADManager object, and does nothing if that object
 * is missing or already has one.
 */
using UnityEngine;

public class AdEvent_RollBall
{
    /// <summary>
    /// 滚雪球没有自己的广告回调；进入前给常驻的 ADManager 挂上 UIManager_RollBall，返回键时 ExitScript 会找它
    /// </summary>
    static public void initEvent()
    {
        GameObject adManager = GameObject.Find("ADManager");
        // Checking for an existing component keeps repeated calls from adding duplicate components
        // to the same object.
        if (adManager != null && adManager.GetComponent<UIManager_RollBall>() == null)
        {
            adManager.AddComponent<UIManager_RollBall>();
        }
    }
}
