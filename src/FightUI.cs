/*
 * Drives the in-fight progress bar. On load it reads a percentage stored under the active scene's
 * name plus "Per" and places a marker for it. It also fills in the current and next level from the
 * "Level" preference. It then listens for "GamePer" progress values and for "showFightAnimation".
 * Progress values move a second marker and tween the bar. The first value of 100 or more pins
 * everything at 100, stops listening for progress and, 1.5 seconds later, stores 100 for the scene
 * and dispatches "ShowSuccess".
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FightUI : BaseSprite
{

    public static int maxLevel = 100;
    private int per;
	
    public FightUI()
    {
        Debug.Log("FightUI");
        createUIAsync("Main", "FightUI", uiComplete, false, "Sprite", true);
    }
    
    private void uiComplete(object _data)
    {
        // A missing key reads as 0, which hides the stored-percentage marker.
        per = PlayerPrefs.GetInt(SceneManager.GetActiveScene().name + "Per");
        if (per==0)
        {
            mainView.GetChild("bar").asCom.GetChild("maxPer").visible = false;
        }
        else
        {
            mainView.GetChild("bar").asCom.GetChild("maxPer").visible = true;
            // Marker y runs from 451 at 0% up to -16 at 100% using integer math: for per 50, 467 *
            // 50 / 100 is 233, so y is 451 - 233 = 218.
            mainView.GetChild("bar").asCom.GetChild("maxPer").y = 451 - 467 * per / 100;
            mainView.GetChild("bar").asCom.GetChild("maxPer").asCom.GetChild("txt").text = per + "%";
        }
        mainView.GetChild("bar").asCom.GetChild("nowPer").y = 451;
        mainView.GetChild("bar").asCom.GetChild("nowPer").asCom.GetChild("txt").text = "0%";
        EventManager.GetInstance.AddEventListener("GamePer", updatePer);
        EventManager.GetInstance.AddEventListener("showFightAnimation", showAni);
        mainView.GetChild("bar").asCom.GetChild("nowTxt").text = "" + PlayerPrefs.GetInt("Level", 1);
        mainView.GetChild("bar").asCom.GetChild("nextTxt").text = "" + (PlayerPrefs.GetInt("Level", 1)+1);
        // At or above maxLevel the bar switches controller c1 to page 1; both level labels are
        // already filled in before this.
        if (PlayerPrefs.GetInt("Level",1) >= maxLevel)
        {
            mainView.GetChild("bar").asCom.GetController("c1").selectedIndex = 1;
        }
        else
        {
            mainView.GetChild("bar").asCom.GetController("c1").selectedIndex = 0;
        }
    }

    private void showAni(object _data)
    {
        mainView.GetTransition("t0").Play();
    }

    private void updatePer(object _data)
    {
        if (per==0)
        {
            mainView.GetChild("bar").asCom.GetChild("maxPer").visible = false;
        }
        // _data is unboxed as int, so the event must carry an int; values above 100 skip this
        // block and are handled only by the one below.
        if ((int) _data >= 0 && (int) _data <= 100)
        {
            mainView.GetChild("bar").asCom.GetChild("nowPer").asCom.GetChild("txt").text = _data + "%";
            mainView.GetChild("bar").asCom.GetChild("nowPer").y = 451 - 467 * (int) _data / 100;
            mainView.GetChild("bar").asCom.GetChild("now").asProgress.TweenValue((int) _data, 0.1f);
        }

        // Removing the listener here makes this block run once, so showSuccess is scheduled only
        // for the first value of 100 or more.
        if ((int) _data >= 100)
        {
            mainView.GetChild("bar").asCom.GetChild("nowPer").asCom.GetChild("txt").text = "100%";
            mainView.GetChild("bar").asCom.GetChild("nowPer").y = -16;
            Timers.inst.Add(1.5f, 1, showSuccess);
            EventManager.GetInstance.RemoveEventListener("GamePer", updatePer);
            mainView.GetChild("bar").asCom.GetChild("now").asProgress.value = 100;
        }
    }

    private void showSuccess(object param)
    {
        PlayerPrefs.SetInt(SceneManager.GetActiveScene().name + "Per", 100);
        EventManager.GetInstance.DispatchEvent("ShowSuccess", null);
    }

    public override void dispose()
    {
        EventManager.GetInstance.RemoveEventListener("GamePer", updatePer);
        EventManager.GetInstance.RemoveEventListener("showFightAnimation", showAni);
        base.dispose();
    }
}
