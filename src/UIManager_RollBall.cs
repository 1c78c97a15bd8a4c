using UnityEngine;

/// <summary>
/// 滚雪球的界面管理，挂在 ADManager 上
/// </summary>
public class UIManager_RollBall : MonoBehaviour
{
    /// <summary>
    /// 返回键：先关掉滚雪球自己的退出界面并恢复时间，合集的退出框才能弹出
    /// </summary>
    public void SetRollActive()
    {
        Onclick onclick = FindObjectOfType<Onclick>();
        if (onclick != null && onclick.UI != null && onclick.UI.activeSelf)
        {
            onclick.QuxiaoBut();
        }
    }
}
