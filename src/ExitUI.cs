/*
 * Shows a quit-confirmation dialog. The constructor applies the content scale from PayManager.heng
 * and shu and loads "ExitUI". On load it dispatches ShowExit and wires the exit and cancel
 * buttons, and for an 800×1600 scale it raises the Stage Camera depth to 10 and moves and enlarges
 * the dialog parts. SetActive pauses the game while the dialog is shown. Cancel restores camera
 * depth 1, hides and disposes the dialog, and dispatches "setPanel" with "1". Exit calls
 * TimeManager and then AndroidManager to close the app.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using FairyGUI;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏UI
/// </summary>
public class ExitUI : BaseSprite
{
    public ExitUI()
    {
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu);
        createUIAsync("Main", "ExitUI", uiComplete, false, "Guide",true);
    }

    void uiComplete(object _data)
    {
        EventManager.GetInstance.DispatchEvent("ShowExit", null);
        mainView.GetChild("exitBtn").onClick.Add(exitGame);
        mainView.GetChild("cancelBtn").onClick.Add(removeSelf);
        if (PayManager.heng==800&&PayManager.shu==1600)
        {
            GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 10;
            mainView.GetChild("n16").SetXY(50, 548);
            mainView.GetChild("n16").SetScale(1.4f, 1.4f);

            mainView.GetChild("n15").SetXY(50, 548);
            mainView.GetChild("n15").SetScale(1.4f, 1.4f);
            mainView.GetChild("cancelBtn").SetXY(87, 840);
            mainView.GetChild("cancelBtn").SetScale(1.4f, 1.4f);
            mainView.GetChild("exitBtn").SetXY(425, 840);
            mainView.GetChild("exitBtn").SetScale(1.4f, 1.4f);

            mainView.GetChild("n17").SetXY(50, 578);
            mainView.GetChild("n17").SetScale(1.4f, 1.4f);
            mainView.GetChild("n18").SetXY(50, 748);
            mainView.GetChild("n18").SetScale(1.4f, 1.4f);
        }
    }

    public override void SetActive(bool value)
    {
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu);
        base.SetActive(value);
        if (value)
        {
            Time.timeScale = 0.0f;
        }
        else
        {
            // In the scene with build index 4, hiding the dialog leaves timeScale at 0.
            if (SceneManager.GetActiveScene().buildIndex!=4)
            {
                Time.timeScale = 1.0f;
            }
        }
    }

    void removeSelf(EventContext context)
    {
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        // Hiding goes through SetActive before dispose so the time scale is restored first.
        SetActive(false);
        dispose();
        EventManager.GetInstance.DispatchEvent("setPanel", "1");
    }

    void exitGame(EventContext context)
    {
        Debug.Log("退出游戏");
        TimeManager.Instance.AndEnterQuitGame();
        AndroidManager.ApplicationExit();
    }
}
