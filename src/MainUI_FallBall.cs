/*
 * Runs the main menu for the falling-ball mode and owns the lifetime of its popup screens. Awake
 * keeps the object across scene loads and seeds the WinTime level counter. Start builds the
 * FairyGUI menu, adds the level, game, fail, win, rebirth, skin, free-card, gift and exit
 * components to this same object and hides them, then hides the menu and loads the current level's
 * scene through ShowLoading. A BackMenu event or the back button disposes those screens, destroys
 * this object and loads the shared main scene. Other screens reach this menu through the static
 * _Instance.
 */
using System.Collections;
using System.Collections.Generic;
using FairyGUI;
using DW;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class MainUI_FallBall : MonoBehaviour
{
    public int LevelNum = 1;
    private GComponent gComponent;
    private GComponent mainView;
    private GComponent btn_play;
    private GComponent backBtn;
    private GComponent btn_pifu;
    private LevelsUI levelsUI;

    /// <summary>
    /// Set on every Awake, so it refers to the most recent instance.
    /// </summary>
    public static MainUI_FallBall _Instance;
    private FailUI_FallBall failUI;
    private WinUI winUI;

    private rebirthUI rebirtnUI;
    private ExitGameUI exitGameUI;
    private GameUI gameUI;
    private SkinUI_FallBall skinUI;
    private FreeCardUI freeCardUI;
    private GetGiftUI getGiftUI;
    private GImage hongDianImg;
    private LoadingUI loadingUI;
    private void Awake()
    {
         loadingUI = new LoadingUI();
        SoundManager._soundManager.stop("BG");
        _Instance = this;
        DontDestroyOnLoad(this.gameObject);
        // WinTime also forms the scene name "Level" + WinTime. A missing or non-positive value is
        // set to 1, so the first load uses Level1 rather than Level0.
        int num = PlayerPrefs.GetInt("WinTime");
        Debug.Log("menuUI" + num);
        if (num <= 0)
        {
            PlayerPrefs.SetInt("WinTime", 1);
        }

    }

    /// <summary>
    /// Loads the level scene, waits one second, then shows the menu, disposes the loading screen
    /// and restarts the background music that Awake stopped. This object is kept with
    /// DontDestroyOnLoad, so the coroutine keeps running across the scene load.
    /// </summary>
    private IEnumerator ShowLoading()
    {
        var str = "qqdl" + PlayerPrefs.GetInt("WinTime", 1);
     
        Debug.Log("levelStart" + str);
        SceneManager.LoadScene("Level" + PlayerPrefs.GetInt("WinTime", 1));
        yield return new WaitForSeconds(1f);
        gComponent.visible = true;
        loadingUI.dispose();
        SoundManager._soundManager.play("BG");
    }
    void Start()
    {
        //初始化组件
        GRoot.inst.SetContentScaleFactor(640, 1136);
        UIPackage.AddPackage("UI/MainView");
         // The menu goes on the Sprite layer and is sized by a relation to GRoot, so it follows
         // screen resizes.
         gComponent = UIPackage.CreateObject("MainView", "MainUI").asCom;
         LayerManager.getInst().getLayer("Sprite").AddChild(gComponent);
        gComponent.SetSize(GRoot.inst.width, GRoot.inst.height);
        gComponent.AddRelation(GRoot.inst, RelationType.Size);

        //添加事件
        btn_play = gComponent.GetChild("btn_play").asCom;
        btn_play.onClick.Add(btn_playOnClick);

        btn_pifu = gComponent.GetChild("btn_pifu").asCom;
        btn_pifu.onClick.Add(btn_pifuOnClick);

         backBtn = gComponent.GetChild("backBtn").asCom;
        Debug.Log("球球掉落模块当前是否只有一个"+ PlayerPrefs.GetInt("SceneIndex"));
        // When SceneIndex is 1 the back button is hidden, but its click handler is still attached.
        if(PlayerPrefs.GetInt("SceneIndex") == 1)
        {
            backBtn.visible = false;
        }
        backBtn.onClick.Add(() => BackMenu(null));
        //显示皮肤红点
        hongDianImg = btn_pifu.GetChild("img_hongDian").asImage;
       
        isShowSkinHongDian();
        //设置组件
        gameObject.AddComponent<LevelsUI>();
        // All popups live on this GameObject, so destroying it in onBackMenu removes them
        // together. AddComponent runs each popup's Awake at once, which is why GetComponent below
        // finds them built and SkinUI_FallBall._Instance is already set before any click.
        gameObject.AddComponent<GameUI>();
        
        gameObject.AddComponent<FailUI_FallBall>();
        gameObject.AddComponent<WinUI>();
        gameObject.AddComponent<rebirthUI>();
        gameObject.AddComponent<SkinUI_FallBall>();
        gameObject.AddComponent<FreeCardUI>();
        gameObject.AddComponent<GetGiftUI>();
        gameObject.AddComponent<ExitGameUI>();

        levelsUI = GetComponent<LevelsUI>();
        gameUI = GetComponent<GameUI>();
        failUI = GetComponent<FailUI_FallBall>();
        winUI = GetComponent<WinUI>();
        rebirtnUI = GetComponent<rebirthUI>();
        skinUI = GetComponent<SkinUI_FallBall>();
        freeCardUI = GetComponent<FreeCardUI>();
        getGiftUI = GetComponent<GetGiftUI>();
        exitGameUI = GetComponent<ExitGameUI>();
        gComponent.GetChild("btn_levels").onClick.Add(levelsUI.show);
        //监听事件
        
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        Debug.Log("AddEventListenerFalllBall");
        // Every popup starts hidden. The menu itself stays hidden until ShowLoading finishes.
        levelsUI.hide();
        failUI.hide();
        winUI.hide();
        rebirtnUI.hide();
        exitGameUI.hide();
        gameUI.hide();
        skinUI.hide();
        freeCardUI.hide();
        getGiftUI.hide();
        gComponent.GetChild("pushUI").asCom.visible = false;
        // A stored nextSkinDiamond of 0 means unset, so it is seeded with 1000.
        // isShowSkinHongDian, called earlier in Start, falls back to 500 when the key is absent.
        if (PlayerPrefs.GetInt("nextSkinDiamond") == 0)
        {
            PlayerPrefs.SetInt("nextSkinDiamond", 1000);
        }
        gComponent.visible = false;
        StartCoroutine(ShowLoading());
    }

    /// <summary>
    /// Shows the red-dot image on the skin button when the stored diamondNum is at least
    /// nextSkinDiamond. For example, 1200 diamonds against 1000 shows it and 900 hides it.
    /// SkinUI_FallBall.hide calls this to refresh after purchases.
    /// </summary>
    public void isShowSkinHongDian()
    {
        int nextSkinDiamond = PlayerPrefs.GetInt("nextSkinDiamond", 500);
        int dldNum = PlayerPrefs.GetInt("diamondNum");
        Debug.Log("nextSkinDiamond" + nextSkinDiamond);
        if (dldNum >= nextSkinDiamond)
        {
            hongDianImg.visible = true;
        }
        else
        {
            hongDianImg.visible = false;
        }
    }
    /// <summary>
    /// The listener is removed before teardown so that this destroyed instance does not stay
    /// registered for a later BackMenu event.
    /// </summary>
    void BackMenu(object data)
    {
        Debug.Log("BackMenu_FallBall");
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        Debug.Log("RemoveEventListenerFalllBall");
        onBackMenu();
    }

    /// <summary>
    /// Disposes each popup's FairyGUI view, then destroys this object. Destroy takes effect at the
    /// end of the frame, so the steps below still run: they dispose the menu view, remove the
    /// AudioManager and ADManager objects and load the shared main scene.
    /// </summary>
    void onBackMenu()
    {
        levelsUI.dispose();
        failUI.dispose();
        winUI.dispose();
        rebirtnUI.dispose();
        exitGameUI.dispose();
        gameUI.dispose();
        skinUI.dispose();
        freeCardUI.dispose();
        getGiftUI.dispose();
        Destroy(this.gameObject);
        gComponent.Dispose();//完全释放掉这个UI的ugui资源
        Destroy(GameObject.Find("AudioManager"));
        ADManager.Dispose();
        Destroy(GameObject.Find("ADManager"));
        ADManager.Instance.CloseAd("banner");
        TimeManager.Instance.GetSaveTime("qqdl");
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.OpenAd("game_out");
    }
    void parseJson(SimpleJson.JsonObject jsonMsg)
    {
        LitJson.JsonData json = LitJson.JsonMapper.ToObject(jsonMsg + "");
        foreach(var item in json)
        {
            Debug.Log(item);
        }
        Debug.Log(json);
    }

    void testWWW()
    {
        Dictionary<string, object> dic = new Dictionary<string, object>();
        GlobalAjax.Ins.PostInGame(this, "https://api.service.example/wxPowerSwitch?wbappid=APP_ID", dic, CanIBindPhone);
    }

    /// <summary>
    /// Expects reward_num to be a comma-separated string; for example, "5,10" splits into 2 parts.
    /// </summary>
    void CanIBindPhone(SimpleJson.JsonObject www)
    {
        
        Debug.Log(www);
        object tip = null;
        www.TryGetValue("reward_num", out tip);
        string[] vs = ((string)tip).Split(',');
   

        Debug.Log(vs.Length);
        Debug.Log(tip);
        Debug.Log(tip);
        Debug.Log("kkkkkkkkkkkkkk" + www["reward_num"]);
    }
    /// <summary>
    /// Returns to the menu from a level. It restarts the music, reloads the scene for the current
    /// WinTime and shows the menu over it.
    /// </summary>
    public void show()
    {
        SoundManager._soundManager.play("BG");
        var str1 = "Level" + PlayerPrefs.GetInt("WinTime");

        Debug.Log("aaa" + str1);

        var str = "qqdl" + PlayerPrefs.GetInt("WinTime", 1);

        // Unlike ShowLoading, this reads WinTime with no default, but Awake has already ensured
        // the value is at least 1.
        SceneManager.LoadScene("Level"+ PlayerPrefs.GetInt("WinTime"));
        gComponent.visible = true;
        ADManager.Instance.CloseAd("banner");
        btn_pifu = gComponent.GetChild("btn_pifu").asCom;
        btn_pifu.onClick.Add(btn_pifuOnClick);
    }
    void btn_pifuOnClick()
    {
        Debug.Log("btn_pifuOnClickbtn_pifuOnClick");
        hideHome();
        SkinUI_FallBall._Instance.show();
 
    }
    /// <summary>
    /// Hides the menu, shows the in-game HUD with the current level number and marks the game as
    /// started in GameManager.
    /// </summary>
    public void btn_playOnClick()
    {
        Debug.Log("btn_playOnClick");
        gComponent.visible = false;
        GameUI._Instance.showTexLevel( PlayerPrefs.GetInt("WinTime").ToString());
        ADManager.Instance.OpenAd("banner");
        GameManager._gameManager.GameStarted = true;
    }
    /// <summary>
    /// Keeps the menu visible behind the skin screen that btn_pifuOnClick opens.
    /// </summary>
    private void hideHome()
    {
        gComponent.visible = true;
    }
    /// <summary>
    /// Brings the menu back and hides the in-game HUD without reloading the scene, unlike show.
    /// </summary>
    public void showView()
    {
        gComponent.visible = true;
        GameUI._Instance.hide();
    }

    /// <summary>
    /// Opens the exit_game ad after one second; it only has an effect when started with
    /// StartCoroutine.
    /// </summary>
    public IEnumerator oAd()
    {
        yield return new WaitForSeconds(1);
        ADManager.Instance.OpenAd("exit_game");
    }
}
