/*
 * Holds game-wide tuning values, inspector-assigned assets and XML-loaded tables for levels,
 * items, endless mode and skins, and keeps progress counters in PlayerPrefs. The first instance to
 * wake stays alive across scene loads and loads all four tables, while later instances skip that
 * setup. Once the skin table is loaded, Update checks every frame whether each skin's stored
 * counter meets its unlock condition and writes unlock and new-item flags. SkinTips and
 * UnlockLayer read those flags back.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 游戏数据类，负责处理游戏中所有数据
/// </summary>
public class GameData : MonoBehaviour
{

    /// <summary>
    /// This static flag becomes true when the first GameData awakes, so any later GameData neither
    /// reinitialises the data nor replaces _instance.
    /// </summary>
    private static bool isExist;

    private static GameData _instance;
    /// <summary>
    /// 获取GameData单例
    /// </summary>
    public static GameData Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new GameData();
            }
            return _instance;
        }
    }

    //游戏模式枚举
    public enum GameMode
    {
        EndlessMode = 0,
        LevelMode = 1
    }

    [HideInInspector]
    public GameMode m_gameMode = GameMode.LevelMode;   //游戏模式，默认为关卡模式
    public bool m_isShowStartLayer = true;     //是否显示开始界面，默认显示开始界面
    public bool m_isGameOver = true;           //游戏是否已经结束，默认游戏已经结束

    //怪物数据
    [SerializeField]
    public float m_bounceForce = 800;   //弹力系数
    [SerializeField]
    public float m_bounceRadius = 500; //弹力半径

    //角色数据
    [SerializeField]
    public float m_breakPointY = -0.2f; //下落界限

    //操作数据
    [SerializeField]
    public float m_rateMouse = 10f;     //屏幕左右滑动灵敏度
    [SerializeField]
    public float m_rateTouch = 280f;    //触屏屏幕左右滑动灵敏度

    //数据类怪物信息
    private List<XmlReader.LevelData> m_listLD;
    public XmlReader.LevelData[] m_dataLD;
    private List<XmlReader.ItemData> m_listID;
    public XmlReader.ItemData[] m_dataID;
    private List<XmlReader.EndlessData> m_listED;
    public XmlReader.EndlessData[] m_dataED;
    private List<XmlReader.SkinData> m_listSD;
    public XmlReader.SkinData[] m_dataSD;
    public Sprite[] m_bgs;
    [SerializeField]
    public GameObject[] m_safePrefabs;
    [SerializeField]
    public Color[] m_colorsDanger;
    [SerializeField]
    public Color[] m_colorsCylinder;
    [SerializeField]
    public Color[] m_colorsSector;

    public PhysicMaterial m_ball;

    [HideInInspector]
    public int m_maxStage;
    /// <summary>
    /// 皮肤信息包含：是否解锁，解锁条件，解锁类型，皮肤名字，奖励钻石
    /// </summary>
    private bool m_isSkinDataReady;
    public GameObject[] m_skins;
    void Awake()
    {
        if (!isExist)
        {
            DontDestroyOnLoad(gameObject);
            isExist = true;
            _instance = this;
            InitGameData();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Screens 480 px wide or less get a higher touch rate and screens over 1080 px get a lower
        // one. Widths in between keep the inspector value.
        if(Screen.width <= 480)
        {
            m_rateTouch = 320;
        }else if(Screen.width > 1080)
        {
            m_rateTouch = 200;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // m_dataSD is not filled until ReadGameData finishes, so the unlock check waits on this
        // flag.
        if (m_isSkinDataReady)
        {
            SkinDataListen();
        }
    }


    /// <summary>
    /// 初始化游戏数据，主要是处理存取游戏数据
    /// </summary>
    private void InitGameData()
    {
        //创建数据列表
        m_listLD = new List<XmlReader.LevelData>();
        m_listID = new List<XmlReader.ItemData>();
        m_listED = new List<XmlReader.EndlessData>();
        m_listSD = new List<XmlReader.SkinData>();

        ReadGameData();
    }

    //读取游戏数据
    private void ReadGameData()
    {
        // Each table is read as a list from its resource path and copied to the public array that
        // other components index by position.
        m_listLD = XmlReader.ReadLevelData("DataXML/LevelData");
        m_dataLD = m_listLD.ToArray();
        m_listID = XmlReader.ReadItemData("DataXML/ItemData");
        m_dataID = m_listID.ToArray();
        m_listED = XmlReader.ReadEndlessData("DataXML/EndlessData");
        m_dataED = m_listED.ToArray();
        m_listSD = XmlReader.ReadSkinData("DataXML/SkinData");
        m_dataSD = m_listSD.ToArray();
        m_isSkinDataReady = true;
    }

    /// <summary>
    /// 设置UI界面显示或隐藏
    /// </summary>
    /// <param name="CG"></param>
    /// <param name="aplpha"></param>
    /// <param name="isShow"></param>
    public void SetLayerShowOrHide(CanvasGroup CG, int aplpha, bool isShow)
    {
        CG.alpha = aplpha;
        CG.interactable = isShow;
        CG.blocksRaycasts = isShow;
    }

    //增加玩家游戏总次数
    public void AddGameCount(int num)
    {
        // Adds num to the stored total and treats a missing key as 0. For example, a stored 4 plus
        // num 1 saves 5.
        int tempCount = PlayerPrefs.GetInt("GameCount", 0) + num;
        PlayerPrefs.SetInt("GameCount",tempCount);
    }

    public void AddGetSatrCount(int num)
    {
        int tempCount = PlayerPrefs.GetInt("GetSatrCount", 0) + num;
        PlayerPrefs.SetInt("GetSatrCount", tempCount);
    }

    //保存过关最大值
    public void SaveMaxStage()
    {
        // Only a run that beats the stored best is saved. m_maxStage is reset to 0 either way, so
        // the next run counts from zero.
        int tempStage = PlayerPrefs.GetInt("MaxStage", 0);
        if(m_maxStage > tempStage)
        {
            PlayerPrefs.SetInt("MaxStage", m_maxStage);
        }
        m_maxStage = 0;
    }

    //监听皮肤解锁的状态
    private void SkinDataListen()
    {
        // The loop starts at index 1, so the first skin is never checked here.
        for (int i = 1; i < m_dataSD.Length; i++)
        {
            XmlReader.SkinData skin = m_dataSD[i];
            int curCount = 0;
            switch (skin.UnlockType)
            {
                case "PassLevel":
                    // GameLevel defaults to 1 and one is subtracted from it, so a player with no
                    // saved level counts as having 0 passed levels.
                    curCount = PlayerPrefs.GetInt("GameLevel", 1) - 1;
                    break;
                case "GameNumber":
                    curCount = PlayerPrefs.GetInt("GameCount", 0);
                    break;
                case "MaxStage":
                    curCount = PlayerPrefs.GetInt("MaxStage", 0);
                    break;
                case "UnlimitScore":
                    curCount = PlayerPrefs.GetInt("HightestScoreEndless", 0);
                    break;
                case "StarNumber":
                    curCount = PlayerPrefs.GetInt("GetSatrCount", 0);
                    break;
                // Unlock types without a counter, such as "Diamond", which UnlockLayer opens by
                // purchase, are skipped.
                default:
                    continue;
            }
            string taskFinish = string.Format("TaskFinish{0}", i);
            string unlockStatus = string.Format("UnlockStatus{0}", i);
            string newItem = string.Format("NewItem{0}", i);
            string isSetNewItem = string.Format("IsSetNewItem{0}", i);
            // When the condition is met, the task is stored as finished and the skin as open on
            // every pass. Nothing here resets these keys.
            if (curCount >= skin.UnlockConditions)
            {
                PlayerPrefs.SetString(taskFinish, "true");
                PlayerPrefs.SetString(unlockStatus, "open");
                // IsSetNewItem lets the NewItem flag be raised only once. After the player clears
                // NewItem by using the skin, later frames do not raise it again.
                if (PlayerPrefs.GetString(isSetNewItem, "false") == "false")
                {
                    PlayerPrefs.SetString(newItem, "true");
                    PlayerPrefs.SetString(isSetNewItem, "true");
                }
            }
        }
    }

    public void InitSkin()
    {
        int tempSkinId = PlayerPrefs.GetInt("CurSkinID", 0);
        // CurSkinID indexes m_skins directly and defaults to skin 0. The prefab is instantiated
        // without a parent.
        Instantiate(m_skins[tempSkinId]);
    }
}
