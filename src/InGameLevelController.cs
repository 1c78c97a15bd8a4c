/*
 * Loads, replays and leaves levels in the in-game scene, and tracks whether the rewarded ads are
 * ready. OnEnable asks the ad manager about three ad keys. The handlers subscribed in Start store
 * each success or failure as an ADInstance flag, and OnDestroy removes the same handlers.
 * LoadLevel changes the menu state and destroys the previous level. It then looks up the level
 * data, sets up the history-time display, instantiates the level prefab from an asset bundle and
 * points InGameController at the new StageManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Gravity.DataBinding;
using Gravity.ColorRoad;
using System;

/// <summary>
/// Provides the capability to Load specified level.
/// </summary>
public class InGameLevelController : MonoBehaviour
{
    public Transform levelHolder;

    /// <summary>
    /// The instance of InGameLevelController Script.
    /// </summary>
    private static InGameLevelController instance;
    /// <summary>
    /// Returns the cached instance, or searches the scene when it is null. If no instance exists it
    /// logs a message and still returns null.
    /// </summary>
    public static InGameLevelController Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(InGameLevelController)) as InGameLevelController;
                if (!instance)
                {
                    Debug.Log("Can not find InGameLevelController instance.");
                }
            }
            return instance;
        }
    }
    private void OnEnable()
    {
        ADManager.Instance.OpenAd("banner");
        ADManager.Instance.IsAdReady("pass_mfzs");
        ADManager.Instance.IsAdReady("skin");
        ADManager.Instance.IsAdReady("double_fail_mfzs");
    }
    private void Awake()
    {
        // Awake replaces any instance found earlier, and OnDisable clears it, so the getter
        // searches again after the object is disabled.
        instance = this;

    }
    private void OnDisable()
    {
        instance = null;
    }
    // Use this for initialization
	void Start ()
    {
        // Every listener added here has a matching removal in OnDestroy with the same event name
        // and method, so any new listener needs both.
        BindingManager.Instance.AddSource(this, "InGameLevelController");
        EventManager.GetInstance.AddEventListener("pass_mfzs_ready_success", pass_mfzs_ready_success);
        EventManager.GetInstance.AddEventListener("pass_mfzs_ready_fail", pass_mfzs_ready_fail);
        EventManager.GetInstance.AddEventListener("skin_ready_success", skin_ready_success);
        EventManager.GetInstance.AddEventListener("skin_ready_fail", skin_ready_fail);
        EventManager.GetInstance.AddEventListener("double_fail_mfzs_ready_success", double_fail_mfzs_ready_success);
        EventManager.GetInstance.AddEventListener("double_fail_mfzs_ready_fail", double_fail_mfzs_ready_fail);
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);

    }

    //双倍视频准备成功
    private void double_fail_mfzs_ready_success(object ob)
    {
        Debug.Log("双倍视频准备成功");
        ADManager.Instance.TJCustomEvent("onVideoShow", "yqrd_AD_bonus");
        // IsDouble_fail, IsPass_mfzs and IsSkin hold the latest readiness result. Each success
        // handler sets its flag to true and each failure handler sets it to false.
        ADInstance.Instance.IsDouble_fail = true;
    }
    //双倍视频准备失败
    private void double_fail_mfzs_ready_fail(object ob)
    {
        Debug.Log("双倍视频准备失败");
        ADInstance.Instance.IsDouble_fail = false;

    }
    //关卡跳过视频准备成功
    private void pass_mfzs_ready_success(object ob)
    {
        
        Debug.Log("关卡跳过视频准备成功");
        ADInstance.Instance.IsPass_mfzs = true;
    }
    //关卡跳过视频准备失败
    private void pass_mfzs_ready_fail(object ob)
    {
        Debug.Log("关卡跳过视频准备失败");
        ADInstance.Instance.IsPass_mfzs= false;


    }
    //皮肤视频准备成功
    private void skin_ready_success(object ob)
    {
        ADManager.Instance.TJCustomEvent("onVideoShow", "yqrd_AD_skin");
        Debug.Log("准备观看得皮肤成功");
        ADInstance.Instance.IsSkin = true;
    }
    //皮肤视频准备失败
    private void skin_ready_fail(object ob)
    {
        Debug.Log("准备观看得皮肤失败");
        ADInstance.Instance.IsSkin = false;
    }
    /// <summary>
    /// 通知销毁广告
    /// </summary>
    /// <param name="_data">_data.</param>
    private void BackMenu(object _data)
    {
        // Ads are disposed and the save time is recorded before the main scene loads.
        // Time.timeScale is set back to 1 because it is global and survives scene loads.
        ADManager.Dispose();
        TimeManager.Instance.GetSaveTime("yqrd");
        ADManager.Instance.CloseAd("banner");
        Time.timeScale = 1;
      
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");

    }
    void OnDestroy()
    {
        BindingManager.Instance.RemoveSource(this);
        EventManager.GetInstance.RemoveEventListener("pass_mfzs_ready_success", pass_mfzs_ready_success);
        EventManager.GetInstance.RemoveEventListener("pass_mfzs_ready_fail", pass_mfzs_ready_fail);
        EventManager.GetInstance.RemoveEventListener("skin_ready_success", skin_ready_success);
        EventManager.GetInstance.RemoveEventListener("skin_ready_fail", skin_ready_fail);
        EventManager.GetInstance.RemoveEventListener("double_fail_mfzs_ready_success", double_fail_mfzs_ready_success);
        EventManager.GetInstance.RemoveEventListener("double_fail_mfzs_ready_fail", double_fail_mfzs_ready_fail);
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);

    }
    /// <summary>
    /// Loads the level.
    /// </summary>
    /// <param name="levelID">Level I.</param>
    public void LoadLevel(int levelID)
    {
        // Restores the looping music to volume 0.7 and restarts it, but only when some other
        // volume was left on it.
        if (GameAudioManager.Instance.loopBgm.volume != 0.7f)
        {
            GameAudioManager.Instance.loopBgm.volume = 0.7f;
            GameAudioManager.Instance.loopBgm.Play();

        }
        //go to inGameMenu.
        if (InGameController.Instance.CurrentScreenState == ScreenState.Settlement)
        {
            // Settlement moves to InGame with the InGameMenu screen. InGame and InLevelMenu both
            // move to InMenu with MainMenu. Any other state leaves the screens unchanged.
            InGameController.Instance.CurrentScreenState = ScreenState.InGame;
            ScreenManagerEx.Instance.PushState("InGameMenu");
        }
        else if (InGameController.Instance.CurrentScreenState == ScreenState.InGame)
        {
            InGameController.Instance.CurrentScreenState = ScreenState.InMenu;
            ScreenManagerEx.Instance.PushState("MainMenu");
        }
        else if (InGameController.Instance.CurrentScreenState == ScreenState.InLevelMenu)
        {
            InGameController.Instance.CurrentScreenState = ScreenState.InMenu;
            ScreenManagerEx.Instance.PushState("MainMenu");
        }

        // The current level is found as the parent of the existing StageManager. It is deactivated
        // before Destroy because Destroy takes effect at the end of the frame, and
        // FindObjectOfType skips inactive objects, so the search below finds the new level's
        // StageManager.
        GameObject levelParent = InGameController.Instance.stageManager.transform.parent.gameObject;
        if (levelParent != null)
        {
            levelParent.SetActive(false);
            Destroy(levelParent);
        }
        //change sky box.
        InGameController.Instance.SetLevelSkyBox(levelID);
        //set history time to settlement view model.
        LevelData currentLevel;
        // An unknown levelID returns here after the old level has already been destroyed, the
        // skybox set and the menu state changed.
        if (!GameDataSet.Instance.levelDataDictionary.TryGetValue(levelID, out currentLevel))
        {
            Debug.Log("Load level failed,invalid levelID");
            return;
        }
        LevelItem currentLevelItem;
        // If a saved item exists for the level, its TimeConsume becomes LimitTime and the history
        // time is shown. Without one, the history time is hidden.
        if (!BagManager.Instance.StateMsg.LevelItems.TryGetValue(levelID, out currentLevelItem))
        {
            InGameController.Instance.settleMentViewModel.IsShowHistoryTime = false;
        }
        else
        {
            InGameController.Instance.settleMentViewModel.IsShowHistoryTime = true;
            InGameController.Instance.settleMentViewModel.LimitTime = currentLevelItem.TimeConsume;
        }

        //instantiate correct level.
        string levelPath = currentLevel.LevelPath;
		Debug.Log ("Resources.Load5"+levelPath);
        // The asset name is the second segment of LevelPath, so "Levels/Level3" loads "Level3"
        // from the bundle. A path with no slash throws on index 1.
        string[] levelName = levelPath.Split('/');
        Debug.Log("Resources.Load5pppppppp:::" + levelName[1]);
        var levelGameObject = Instantiate(PayManager.ab.LoadAsset(levelName[1]),levelHolder) as GameObject;
        levelGameObject.transform.localPosition = Vector3.zero;
        InGameController.Instance.stageManager = FindObjectOfType<StageManager>();
       
        InGameController.Instance.ClearTempCollections();
        InGameController.Instance.ResetWhenLoadLevel();
        InGameController.Instance.LevelNum = ""+levelID;
    }
    /// <summary>
    /// replay current level.
    /// </summary>
    public void ReplayCurrentLevel()
    {
		// Replays without reinstantiating: the existing objects are rewound in place, and the
		// stages go back to the local transforms each StageController captured in its Start.
		InGameController.Instance.player.transform.localPosition = Vector3.zero;
		InGameController.Instance.goldReward = 0;
		InGameController.Instance.ClearTriumphEffect();
		InGameController.Instance.stageManager.ResetCurrentStages ();
		InGameController.Instance.failedFloor.ResetStage();
		InGameController.Instance.cameraFollower.ResetCamera ();
    }
}
