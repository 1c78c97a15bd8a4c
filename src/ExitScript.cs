/*
 * Handles the Escape key, Android's back key, in a single persistent object. Awake keeps the first
 * instance across scene loads by means of a static flag and destroys any later copies. Update does
 * nothing while ADInstance reports a scene load. Otherwise, on Escape it closes an ad, dispatches
 * BackMenuProp and resets the roll UI if present. It then either opens the platform exit dialog,
 * or shows one of two exit UIs and opens an exit ad.
 */
using UnityEngine;
using LitJson;
using UnityEngine.SceneManagement;

public class ExitScript : MonoBehaviour
{
    /// <summary>
    /// Static, so the flag survives scene reloads and blocks duplicate instances.
    /// </summary>
    static bool isExist;
    ExitUI exitUI;
    ExitUI2 exitUI2;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Awake()
    {
        if (!isExist)
        {
            DontDestroyOnLoad(this.gameObject);
            isExist = true;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (ADInstance.Instance.IsScene)
        {
            Debug.Log("正在加载场景");
            return;
        }
        // The key is ignored while IsExit or Piano is set.
        if (Input.GetKeyDown(KeyCode.Escape) && !ADInstance.Instance.IsExit && !ADInstance.Instance.Piano) 
        { //游戏中退出调用
            Debug.Log("22222222222222222222222222");

            ADManager.Instance.CloseAd("yuans");

            EventManager.GetInstance.DispatchEvent("BackMenuProp", null);

            if (GameObject.Find("ADManager") && GameObject.Find("ADManager").GetComponent<UIManager_RollBall>())
            {
                GameObject.Find("ADManager").GetComponent<UIManager_RollBall>().SetRollActive();
            }

            // Outside build index 4 and the scene named "Game", a paused game (timeScale 0) stops
            // here. By this point the ad close and the event dispatch have already run.
            if (SceneManager.GetActiveScene().buildIndex != 4)
            {
                if (SceneManager.GetActiveScene().name != "Game")
                {
                    if (Time.timeScale == 0)
                    {
                        return;
                    }
                }
            }

            // When AndroidManager reports its own exit support, that dialog replaces the in-game
            // exit UI and the exit ad.
            if (AndroidManager.IsSupportExit())
            {
                AndroidManager.OpenExitGame();
            }
            else
            {
                EventManager.GetInstance.DispatchEvent("setPanel", "2");
                Debug.Log("1111111111111111111");
                // Scene 0 always gets ExitUI. Other scenes get ExitUI only when the saved
                // SceneIndex is 1, and ExitUI2 otherwise.
                if (SceneManager.GetActiveScene().buildIndex == 0)
                {
                    exitUI = new ExitUI();
                    exitUI.SetActive(true);
                }
                else
                {
                    if (PlayerPrefs.GetInt("SceneIndex") == 1)
                    {
                        exitUI = new ExitUI();
                        exitUI.SetActive(true);
                    }
                    else
                    {
                        exitUI2 = new ExitUI2();
                        exitUI2.SetActive(true);
                    }
                }
                ADManager.Instance.OpenAd("exit_game");
            }
        }
    }

    
}
