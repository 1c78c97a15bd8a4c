/*
 * Drives the start menu. Start finds buttons by GameObject name, wires their handlers, resets
 * per-run PlayerPrefs, shows the high score and restores saved mute states. The handlers set
 * GameData's mode and flags, start BGM through AudioManger, open or close ads and load scenes.
 * GameData.Instance.m_isShowStartLayer decides whether the menu hides at once and whether
 * openIcons runs. MusicStatus and SoundStatus in PlayerPrefs (1 means muted) carry the toggle
 * states across runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartLayer : MonoBehaviour
{
    /// <summary>
    /// Set in Awake to this scene's component and returned by Instance.
    /// </summary>
    private static StartLayer _instance;

    private Button m_startBtnLevel;
    private Button m_startBtnEndless;
    private Button m_backBtn;
    private Button m_settingBtn;
    private Button m_skinBtn;
    private Button m_musicBtn;
    private Button m_soundBtn;
    public Image m_scoreImg; //头像
    private Text m_scoreTxt; //得分

    /// <summary>
    /// Tracks whether the settings panel is open; only OnSettingBtnClick flips it.
    /// </summary>
    private bool m_isSetBgopen; //设置页面是否显示
    private GameObject m_setBg;
    private Image m_iamge; //旋转图标
    private Image m_soundIamge; //声音图片
    private Image m_musicIamge; //音乐图片
    private CanvasGroup m_canvasGroup;

    /// <summary>
    /// Duration in seconds shared by the settings gear rotation and the panel scale tween.
    /// </summary>
    [SerializeField] public float m_rotateTime = 0.2f;
    
    /// <summary>
    /// True means not muted; Start overwrites both flags from PlayerPrefs in
    /// InitMusicAndSoundBtnSattus.
    /// </summary>
    private bool m_isOpenSound=true; //控制声音
    private bool m_isOpenMusic=true; //控制音乐
    
    //得到实例
    public static StartLayer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new StartLayer();
            }
            return _instance;
        }
    }

    private ExitUI exitUI;
    
    private void Awake()
    {
        _instance = this;
    }
    
    // Start is called before the first frame update
    private void Start()
    {
        // Physics.gravity is global and persists across scenes, so the menu resets it to the
        // default downward 9.8.
        Physics.gravity = new Vector3(0, -9.8f, 0);
        
        m_canvasGroup = GetComponent<CanvasGroup>();

        // GameObject.Find returns only active objects. If any named button is inactive or missing,
        // GetComponent on null throws and the rest of Start is skipped.
        m_startBtnLevel = GameObject.Find("StartBtnLevel").GetComponent<Button>();
        m_startBtnLevel.onClick.AddListener(OnStartBtnLevelClick);

        m_startBtnEndless = GameObject.Find("StartBtnEndless").GetComponent<Button>();
        m_startBtnEndless.onClick.AddListener(OnStartBtnEndlessClick);

        m_settingBtn = GameObject.Find("SettingBtn").GetComponent<Button>();
        m_settingBtn.onClick.AddListener(OnSettingBtnClick);

        m_skinBtn = GameObject.Find("SkinBtn").GetComponent<Button>();
        m_skinBtn.onClick.AddListener(OnSkinBtnClick);

        m_musicBtn = GameObject.Find("musicBtn").GetComponent<Button>();
        m_musicBtn.onClick.AddListener(OnMusicBtnClick);

        m_soundBtn = GameObject.Find("soundBtn").GetComponent<Button>();
        m_soundBtn.onClick.AddListener(OnSoundBtnClick);

        m_backBtn = GameObject.Find("BackBtn").GetComponent<Button>();
        // When SceneIndex is 1 the back button is hidden, though its listener is still attached.
        if (PlayerPrefs.GetInt("SceneIndex") == 1)
        {
            m_backBtn.gameObject.SetActive(false);
        }
        m_backBtn.onClick.AddListener(OnBackMenu);

        // BackMenu unregisters itself before acting, so a second "BackMenu" dispatch does not run
        // OnBackMenu again.
        EventManager.GetInstance.AddEventListener("BackMenu", BackMenu);
        
        // Each time the menu starts, the current score and revive count for the next run are
        // cleared.
        PlayerPrefs.SetInt("CurSorce", 0);
        PlayerPrefs.SetInt("ReviveCount", 0);
        
        m_scoreTxt = GameObject.Find("Score").GetComponent<Text>();
        m_scoreTxt.text = "" + PlayerPrefs.GetInt("HightestScore", 0);

        //设置图片
        m_setBg = GameObject.Find("setBg");
        m_soundIamge = m_soundBtn.GetComponent<Image>();
        m_musicIamge = m_musicBtn.GetComponent<Image>();
        
        // Must run after m_canvasGroup is fetched, since CloseStartLayer passes it to GameData.
        if (!GameData.Instance.m_isShowStartLayer)
            CloseStartLayer();

        // Must run after the two button Images are fetched, because it assigns their sprites.
        InitMusicAndSoundBtnSattus();
        // Invoke looks the method up by name and calls it 0.1 seconds later.
        if (GameData.Instance.m_isShowStartLayer)
            Invoke("openIcons", 0.1f);
    }

    void BackMenu(object _data)
    {
        EventManager.GetInstance.RemoveEventListener("BackMenu", BackMenu);
        OnBackMenu();
    }
    
    /// <summary>
    /// Static state is disposed before the manager objects are destroyed, so the copies in the
    /// loaded scene register as fresh instances. SceneManager.LoadScene finishes loading in the
    /// next frame, so the ad and time calls after it still run in this frame.
    /// </summary>
    void OnBackMenu()
    {
        //点击返回之前清空事件，不然重复调用
        EventManager.GetInstance.DispatchEvent("RemoveEvent");
        Debug.Log("高台跳球返回主场景");

        GameData.Instance.m_isShowStartLayer = true;
        GameData.Instance.m_isGameOver = true;
        AudioManger.Dispose();
        ADManager.Dispose();
        Destroy(GameObject.Find("ADManager"));
        Destroy(GameObject.Find("AudioManger"));
        IconManager.Dispose();
        Destroy(GameObject.Find("IconManager"));
        
        SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
        ADManager.Instance.CloseAd("banner");
        
        TimeManager.Instance.GetSaveTime("gttq");
        ADManager.Instance.OpenAd("game_out");
    }

    void openIcons()
    {
        IconManager.Instance.CloseIcons();
        ADManager.Instance.CloseAd("banner");
    }
    
    // Update is called once per frame
    private void Update()
    {
        _ = GameData.Instance.m_isShowStartLayer;
    }

    /// <summary>
    /// 点击开始按钮事件
    /// </summary>
    private void OnStartBtnLevelClick()
    {
        // Level mode stays in this scene: the menu is hidden, the slider shown and bgmLevel looped
        // at half volume.
        GameData.Instance.m_gameMode = GameData.GameMode.LevelMode;
        CloseStartLayer();
        GameData.Instance.m_isShowStartLayer = false;
        GameData.Instance.m_isGameOver = false;
        DiamondLayer.Instance.DisplayDiamondLayer(false);
        GameControll.Instance.setSliderShow(true);
        
        ADManager.Instance.TJCustomEvent("zltq_tap_home", "level");
        AudioManger.Instance.LoopPlayBGM("bgmLevel", 0.5f);
        ADManager.Instance.OpenAd("banner");
        
        // Hides the last child of each start button; the same two lines repeat in the endless and
        // skin handlers.
        GameObject.Find("StartBtnLevel").transform.GetChild(GameObject.Find("StartBtnLevel").transform.childCount-1).gameObject.SetActive(false);
        GameObject.Find("StartBtnEndless").transform.GetChild(GameObject.Find("StartBtnEndless").transform.childCount-1).gameObject.SetActive(false);
        
        
        EventManager.GetInstance.DispatchEvent("RemoveEvent");
    }

    /// <summary>
    /// Endless mode loads a separate scene. The BGM call still takes effect because AudioManger
    /// persists through DontDestroyOnLoad. The menu objects found afterwards still exist because
    /// the load completes only in the next frame.
    /// </summary>
    private void OnStartBtnEndlessClick()
    {
        //点击返回之前清空事件，不然重复调用
        EventManager.GetInstance.DispatchEvent("RemoveEvent");
        
        GameData.Instance.m_gameMode = GameData.GameMode.EndlessMode;
        PlayerPrefs.SetInt("ReviveCount", 0);
        PlayerPrefs.SetInt("CurSorce", 0);
        
        ADManager.Instance.TJCustomEvent("zltq_tap_home", "unlimited");
        
        GameData.Instance.m_isShowStartLayer = false;
        GameData.Instance.m_isGameOver = false;
        SceneManager.LoadScene("Game/JumpBall/Scenes/EndlessScene");
        AudioManger.Instance.LoopPlayBGM("bgmEndless", 0.5f);
        ADManager.Instance.OpenAd("banner");
        
        GameObject.Find("StartBtnLevel").transform.GetChild(GameObject.Find("StartBtnLevel").transform.childCount-1).gameObject.SetActive(false);
        GameObject.Find("StartBtnEndless").transform.GetChild(GameObject.Find("StartBtnEndless").transform.childCount-1).gameObject.SetActive(false);
    }

    /// <summary>
    /// Closed state: gear at 0° and panel x-scale 0. Open state: panel x-scale 1 and gear at 180°.
    /// Both tweens take m_rotateTime.
    /// </summary>
    private void OnSettingBtnClick()
    {
        RectTransform im = m_settingBtn.GetComponent<RectTransform>();
        RectTransform bg = m_setBg.GetComponent<RectTransform>();
        if (m_isSetBgopen)
        {
            im.DORotate(new Vector3(0, 0, 0), m_rotateTime);
            //设置页面关闭动画
            bg.DOScaleX(0, m_rotateTime);
            m_isSetBgopen = false;
        }
        else
        {
            bg.DOScaleX(1, m_rotateTime);
            im.DORotate(new Vector3(0, 0, 180), m_rotateTime);
            m_isSetBgopen = true;
        }
    }
    //设置页面显示和隐藏

    /// <summary>
    /// 关闭StartLayer
    /// </summary>
    public void CloseStartLayer()
    {
        // Passes this layer's CanvasGroup to GameData to be hidden, then closes the icons.
        GameData.Instance.SetLayerShowOrHide(m_canvasGroup, 0, false);
        IconManager.Instance.CloseIcons();
    }

    //皮肤按钮
    void OnSkinBtnClick()
    {
        Debug.Log("点击皮肤按钮");
        //点击返回之前清空事件，不然重复调用
        EventManager.GetInstance.DispatchEvent("RemoveEvent");
        
        SkinManger.Instance.ShowLayer();
        GameObject.Find("StartBtnLevel").transform.GetChild(GameObject.Find("StartBtnLevel").transform.childCount-1).gameObject.SetActive(false);
        GameObject.Find("StartBtnEndless").transform.GetChild(GameObject.Find("StartBtnEndless").transform.childCount-1).gameObject.SetActive(false);
    }
    /// <summary>
    /// 音乐按钮事件
    /// </summary>
    private void OnMusicBtnClick()
    {
         // The music button calls SetMusicMute, which mutes the two effect sources, and stores 1
         // in MusicStatus when muted. The P sprite marks the muted state and the N sprite the
         // unmuted one.
         if (m_isOpenMusic)
         {
             AudioManger.Instance.SetMusicMute(true);
             m_isOpenMusic = false;
             m_musicIamge.sprite = Resources.Load("UI/Setting/musicBtnP", typeof(Sprite)) as Sprite;
             PlayerPrefs.SetInt("MusicStatus", 1);
         }
         else
         {
             AudioManger.Instance.SetMusicMute(false);
             m_isOpenMusic = true;
             m_musicIamge.sprite = Resources.Load("UI/Setting/musicBtnN", typeof(Sprite)) as Sprite;
             PlayerPrefs.SetInt("MusicStatus", 0);;
         }
    }
    /// <summary>
    /// 声音按钮事件
    /// </summary>
    private void OnSoundBtnClick()
    {
         // The sound button calls SetAudioMute, which mutes the BGM source, and stores 1 in
         // SoundStatus when muted.
         if (m_isOpenSound)
        {
            AudioManger.Instance.SetAudioMute(true);
            m_isOpenSound = false;
            m_soundIamge.sprite = Resources.Load("UI/Setting/soundBtnP", typeof(Sprite)) as Sprite;
            PlayerPrefs.SetInt("SoundStatus", 1);
        }
        else
        {
            AudioManger.Instance.SetAudioMute(false);
            m_isOpenSound = true;
            m_soundIamge.sprite = Resources.Load("UI/Setting/soundBtnN", typeof(Sprite)) as Sprite;
            PlayerPrefs.SetInt("SoundStatus", 0);;
        }
    }
    
    void getKeyboardEcs()
    {
        // Reacts only in the frame Escape is pressed. The editor branch chooses between ExitUI and
        // ExitLayer by SceneIndex, and the Android branch asks AndroidManager first.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                if (PlayerPrefs.GetInt("SceneIndex") == 1)
                {
                    exitUI = new ExitUI();
                    exitUI.SetActive(true);
                }
                else
                {
                    ExitLayer.Instance.SetLayerShowOrHide(1, true);
                }
            }
            if (Application.platform == RuntimePlatform.Android)
            {
                if (AndroidManager.IsSupportExit())
                {
                    AndroidManager.OpenExitGame();
                }
                else
                {
                    ExitLayer.Instance.SetLayerShowOrHide(1, true);
                    
                    ADManager.Instance.OpenAd("exit_game");
                }  
            }
        }
    }

    /// <summary>
    /// Applies the saved states to AudioManger and the button sprites without writing PlayerPrefs.
    /// A missing key reads as 0, meaning unmuted.
    /// </summary>
    void InitMusicAndSoundBtnSattus()
    {
        //声音
        if (PlayerPrefs.GetInt("MusicStatus", 0) == 1)
        {
            AudioManger.Instance.SetMusicMute(true);
            m_isOpenMusic = false;
            m_musicIamge.sprite = Resources.Load("UI/Setting/musicBtnP", typeof(Sprite)) as Sprite;
        }
        else
        {
            AudioManger.Instance.SetMusicMute(false);
            m_isOpenMusic = true;
            m_musicIamge.sprite = Resources.Load("UI/Setting/musicBtnN", typeof(Sprite)) as Sprite;
        }

        //音效
        if (PlayerPrefs.GetInt("SoundStatus", 0) == 1)
        {
            AudioManger.Instance.SetAudioMute(true);
            m_isOpenSound = false;
            m_soundIamge.sprite = Resources.Load("UI/Setting/soundBtnP", typeof(Sprite)) as Sprite;
        }
        else
        {
            AudioManger.Instance.SetAudioMute(false);
            m_isOpenSound = true;
            m_soundIamge.sprite = Resources.Load("UI/Setting/soundBtnN", typeof(Sprite)) as Sprite;
        }
    }
    
}
