/*
 * Shows a second exit dialog, loaded from "ExitUI2". On load it dispatches ShowExit2, adds the
 * view to GRoot, and wires the exit and cancel buttons. When PayManager.isIXBEDORScene is set and
 * a "WinUI" object exists, it resets that object's scale to one. For an 800×1600 content scale,
 * SetPanel raises the Stage Camera depth to 10 and lays out the parts. Cancel returns to play,
 * while exit disposes the dialog and dispatches "BackMenu", which DiamondUI handles by disposing
 * itself.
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
public class ExitUI2 : BaseSprite
{
    static bool IsExit;
    public ExitUI2()
    {
        GRoot.inst.SetContentScaleFactor(PayManager.heng, PayManager.shu);
        createUIAsync("Main", "ExitUI2", uiComplete,true, "Guide", true);
    }

    void uiComplete(object _data)
    {
        EventManager.GetInstance.DispatchEvent("ShowExit2", null);
        GRoot._inst.AddChild(mainView);
        mainView.GetChild("exitBtn").onClick.Add(exitGame);
        mainView.GetChild("cancelBtn").onClick.Add(removeSelf);
        if (PayManager.isIXBEDORScene&&GameObject.Find("WinUI")!=null)
        {
            GameObject.Find("WinUI").gameObject.transform.localScale = Vector3.one;
        }
        if (PayManager.heng == 800 && PayManager.shu == 1600)
        {
            SetPanel();
        }
    }

    void SetPanel()
    {
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 10;
        Debug.Log(Screen.height + "<<<<<<<<<<<>>>>>>>>" + Screen.width);
        // Both screen sizes are ints, so this is integer division and is true only when height is
        // less than twice the width. For example, 1920/1080 = 1 picks the layout shifted to x 145,
        // while 2400/1080 = 2 picks the layout at x 50.
        if ((Screen.height / Screen.width) < 2)
        {
            Debug.Log("+++++++++++++++++++++++++++++++++sss++++");
            mainView.GetChild("n16").SetXY(145, 548);
            mainView.GetChild("n16").SetScale(1.4f, 1.4f);

            mainView.GetChild("n15").SetXY(145, 548);
            mainView.GetChild("n15").SetScale(1.4f, 1.4f);
            mainView.GetChild("cancelBtn").SetXY(182, 840);
            mainView.GetChild("cancelBtn").SetScale(1.4f, 1.4f);
            mainView.GetChild("exitBtn").SetXY(520, 840);
            mainView.GetChild("exitBtn").SetScale(1.4f, 1.4f);

            mainView.GetChild("n17").SetXY(145, 578);
            mainView.GetChild("n17").SetScale(1.4f, 1.4f);
            mainView.GetChild("n18").SetXY(145, 748);
            mainView.GetChild("n18").SetScale(1.4f, 1.4f);
        }
        else
        {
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

    /// <summary>
    /// Unlike ExitUI, hiding always sets timeScale back to 1, whatever the scene.
    /// </summary>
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
            Time.timeScale = 1.0f;
        }
    }

    /// <summary>
    /// Restores camera depth 1, dispatches CloseExit2, resumes time except in build index 4,
    /// disposes the view and dispatches "setPanel" with "1"; SetActive(false) is not called on this
    /// path.
    /// </summary>
    void removeSelf(EventContext context)
    {
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        Debug.Log("11111111111%%%%%%%%%%%%%%");
        EventManager.GetInstance.DispatchEvent("CloseExit2", null);
        if (SceneManager.GetActiveScene().buildIndex != 4)
        {
            Time.timeScale = 1.0f;
        }
        dispose();
        EventManager.GetInstance.DispatchEvent("setPanel", "1");
    }

    void exitGame(EventContext context)
    {
        GameObject.Find("Stage Camera").GetComponent<Camera>().depth = 1;
        // Time is resumed before disposing, so the scene that handles BackMenu is not left paused
        // at 0.
        Time.timeScale = 1.0f;
        dispose();
        EventManager.GetInstance.DispatchEvent("BackMenu", null);
    }
}
