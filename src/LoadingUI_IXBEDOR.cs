/*
 * Once its panel loads, reads the saved level and loads the scene named by that number, reporting
 * the start to AndroidManager with the "ixbedor" prefix.
 */
using UnityEngine;
using FairyGUI;
using UnityEngine.SceneManagement;
public class LoadingUI_IXBEDOR : BaseSprite
{
    private UIManager_IXBEDOR uiManager;
    private string NextSceneToload = "Menu";
    private float timetoload = 1f;
    public LoadingUI_IXBEDOR() : base()
    {
        Debug.Log("LoadingUI_IXBEDOR");
        createUIAsync ("MainView_IXBEDOR", "LoadingUI", uiComplete, false, "Sprite", true);
    }

    private void uiComplete (object _data)
	{
        // Scene loading starts as soon as the panel is ready.
        judgeLevel();
    }


    private void judgeLevel()
    {
        int level = PlayerPrefs.GetInt("LevelIXBEDOR");
        // Above 148 it loads a random scene from 30 to Const.totalLevel minus one, since integer
        // Random.Range excludes the top. curLevel still keeps the saved level.
        if (level > 148)
        {
            int tempLevel = Random.Range(30, Const.totalLevel);
            string tempLevelS = tempLevel.ToString();
            GameManager_IXBEDOR.curLevel = level;
            Debug.Log("kkkkkkkkkkkkkkGameManager_IXBEDOR.curLevel" + GameManager_IXBEDOR.curLevel);
            Debug.Log("kkkkkkkkkkkkkklevelS" + tempLevelS);
            SceneManager.LoadScene(tempLevelS);
            AndroidManager.StartLevel("ixbedor"+ tempLevelS);
        }

        if (level <= Const.totalLevel)
        {
            string levelS = level.ToString();
            GameManager_IXBEDOR.curLevel = level;
            SceneManager.LoadScene(levelS);
            AndroidManager.StartLevel("ixbedor"+ levelS);
        }

        //for test
        if (PrefabManager_IXBEDOR._Instance.isTestLevel)
        {
            level = PrefabManager_IXBEDOR._Instance.testLevel;
        }
    }
}
