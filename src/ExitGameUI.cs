/*
 * Pause dialog that asks whether to leave the game. Awake builds the ExitGameUI component,
 * publishes the instance through the static _Instance and wires its two buttons. show makes the
 * dialog visible and clears GameManager's GameStarted flag. Continuing sets that flag back and
 * hides the dialog, while exit quits the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
 

using FairyGUI;
using UnityEngine.SceneManagement;

public class ExitGameUI : MonoBehaviour
{
    GComponent mainCom;
    GComponent btn_exit;
    GComponent btn_continue;
    public static ExitGameUI _Instance;
    /// <summary>
    /// _Instance is assigned before anything else, so other scripts can reach the dialog as soon as
    /// this Awake has run.
    /// </summary>
    private void Awake()
    {
        _Instance = this;
        GRoot.inst.SetContentScaleFactor(640, 1136);
        UIPackage.AddPackage("UI/MainView");
        mainCom = UIPackage.CreateObject("MainView", "ExitGameUI").asCom;
        LayerManager.getInst().getLayer("Sprite").AddChild(mainCom);
        GRoot.inst.AddChild(mainCom);
        mainCom.SetSize(GRoot.inst.width, GRoot.inst.height);
        mainCom.AddRelation(GRoot.inst, RelationType.Size);

        btn_exit = mainCom.GetChild("btn_exit").asCom;
        btn_exit.onClick.Add(btn_exitOnClick);
        btn_continue = mainCom.GetChild("btn_continue").asCom;
        btn_continue.onClick.Add(btn_continueOnClick);
    }

    void btn_exitOnClick() {
        Application.Quit();
        Debug.Log("btn_exitOnClick");
    }

    void btn_continueOnClick()
    {
        Debug.Log("btn_continueOnClick");
        GameManager._gameManager.GameStarted = true;
        hide();
    }

    public void show() {
        mainCom.visible = true;
        GameManager._gameManager.GameStarted = false;

    }

    public void hide() {
        mainCom.visible = false;
    }

    public void dispose()
    {
        mainCom.Dispose();
    }

    /// <summary>
    /// Restores GameStarted after 0.3 seconds instead of at once. It runs only when a caller passes
    /// it to StartCoroutine.
    /// </summary>
    public IEnumerator GameStartedTrue() {
        yield return new WaitForSeconds(.3f);
        GameManager._gameManager.GameStarted = true;
    }
}
