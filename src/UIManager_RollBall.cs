/*
 * Leaves for the collection's main scene when the BackMenu event fires. It also lets the back key
 * close this game's own exit dialog.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 滚雪球的界面管理，挂在 ADManager 上
/// </summary>
public class UIManager_RollBall : MonoBehaviour
{
    void Start()
    {
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
    }

    /// <summary>
    /// 合集退出框的退出：和确认退出一样记下时长，回到合集；ADManager 和它一起销毁
    /// </summary>
    void BackMenu(object _data)
    {
        // The listener is removed first, so the event cannot reach this handler once its scene is
        // unloaded.
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        ADManager.Dispose();
        TimeManager.Instance.GetSaveTime("gxqdzz");
        ADManager.Instance.CloseAd("banner");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        // LoadScene only switches scenes on the next frame, so this call still runs here.
        ADManager.Instance.OpenAd("game_out");
    }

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
