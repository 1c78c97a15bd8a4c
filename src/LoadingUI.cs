/*
 * Requests the loading view asynchronously on construction, and its callback only logs. judgeLevel
 * loads the scene named by the saved level number.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingUI : BaseSprite {
    private UIManager uiManager;

    string NextSceneToload = "Menu";
    private float timetoload = 1f;

    public LoadingUI() {
        createUIAsync("MainView", "LoadingUI", uiComplete, false, "Sprite", true);
    }

    private void uiComplete(object _data) {
        Debug.Log("uiCompleteuiCompletejudgeLeveljudgeLevel");
    }

    private void judgeLevel() {
        int level = PlayerPrefs.GetInt("Level"); //保存的最后玩到的关卡  
        if (level > 99)
            level = UnityEngine.Random.Range(30, 99);
        SceneManager.LoadScene(level + "");
        AndroidManager.StartLevel("qqdl" + level);
    }
}
