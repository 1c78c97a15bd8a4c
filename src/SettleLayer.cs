/*
 * Shows the panel for a losing run: it hides the game panel on enable, reports progress as a
 * capped percentage, opens a native ad over a placeholder image plus the ad named by
 * PayManager.PlaqueAd, and reloads MainScene for a retry or for the home screen. Awake caches the
 * instance and GameCanvas/Panel before OnEnable dispatches setPanel, so the panel is already
 * looked up when that event is sent. On disable it unregisters its listeners, closes the native ad
 * and resets the last child of each start button from the stored progress counters.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class SettleLayer : MonoBehaviour
{
    private static SettleLayer _instance;
    public static SettleLayer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SettleLayer();
            }
            return _instance;
        }
    }

    private GameObject game;

    private CanvasGroup m_gameOverCG;
    private Button m_againBtn;
    private Button m_homeBtn;

    public Text m_curLevelTxt;
    public Text m_degreeTxt;

    void OnEnable()
    {
        Debug.Log("注册事件");
        EventManager.GetInstance.AddEventListener("setPanel", setPanel);
        // Dispatches 1 right after registering, which setPanel treats as a request to hide the
        // game panel.
        EventManager.GetInstance.DispatchEvent("setPanel", "1");
        EventManager.GetInstance.AddEventListener(MainEventName.MAIN_UPDATE_GOLD, MAIN_UPDATE_GOLD);
    }

    void MAIN_UPDATE_GOLD(object c)
    {

    }

    void OnDisable()
    {
        Debug.Log("移除事件");
        EventManager.GetInstance.RemoveEventListener("setPanel", setPanel);
        EventManager.GetInstance.RemoveEventListener(MainEventName.MAIN_UPDATE_GOLD, MAIN_UPDATE_GOLD);
        ADManager.Instance.CloseAd("yuans");
        // Only after more than 5 seconds of play time, only in MainScene, and only if both buttons
        // exist, the last child of each start button is shown again.
        if (Time.time > 5)
        {
            if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "MainScene")
            {
                if (transform.Find("StartCanvas/StartBtnLevel") && transform.Find("StartCanvas/StartBtnEndless"))
                {
                    transform.Find("StartCanvas/StartBtnLevel").transform.GetChild(transform.Find("StartCanvas/StartBtnLevel").transform.childCount - 1).gameObject.SetActive(true);
                    transform.Find("StartCanvas/StartBtnEndless").transform.GetChild(transform.Find("StartCanvas/StartBtnEndless").transform.childCount - 1).gameObject.SetActive(true);
                }
            }
        }
        // These checks run after the reveal above, so a counter that has reached GttqRedNum hides
        // its button's last child again; with GttqRedNum 3 and guanqia 3, the level button's last
        // child ends hidden.
        if (PlayerPrefs.GetInt("guanqia", 0) >= MainManager.Instance.GttqRedNum)
        {
            if (transform.Find("StartCanvas/StartBtnLevel"))
            {
                transform.Find("StartCanvas/StartBtnLevel").transform.GetChild(transform.Find("StartCanvas/StartBtnLevel").transform.childCount - 1).gameObject.SetActive(false);
            }
        }
        if (PlayerPrefs.GetInt("wujin", 0) >= MainManager.Instance.GttqRedNum)
        {
            if (transform.Find("StartCanvas/StartBtnEndless"))
            {
                transform.Find("StartCanvas/StartBtnEndless").transform.GetChild(transform.Find("StartCanvas/StartBtnEndless").transform.childCount - 1).gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// The argument is compared by its ToString text: 1 hides the game panel and any other value
    /// shows it; nothing happens if GameCanvas/Panel was not found in Awake.
    /// </summary>
    void setPanel(object Is)
    {
        Debug.Log(Is.ToString() + ">>>>>>>>>>>>SettleLayer");
        if (game)
        {
            if (Is.ToString() == "1")
            {
                Debug.Log("setPanel+1111111111111111111111");
                game.SetActive(false);
            }
            else
            {
                Debug.Log("setPanel+22222222222222222222222");
                game.SetActive(true);
            }
        }
    }

    void Awake()
    {
        _instance = this;
        game = GameObject.Find("GameCanvas/Panel");
    }

    void Start()
    {
        // The panel starts hidden through GameData with alpha 0 and the false flag, and ShowLayer
        // later reveals it with 1 and true.
        m_gameOverCG = GameObject.Find("SettlePanel").GetComponent<CanvasGroup>();
        GameData.Instance.SetLayerShowOrHide(m_gameOverCG, 0, false);
        m_againBtn = GameObject.Find("againBtn").GetComponent<Button>();
        m_againBtn.onClick.AddListener(OnAgainBtnClick);
        m_homeBtn = GameObject.Find("homeBtn").GetComponent<Button>();
        m_homeBtn.onClick.AddListener(OnHomeBtnClick);

        m_curLevelTxt.text = "第" + GameControll.Instance.m_level + "关";

        ADManager.Instance.TJCustomEvent("zltq_end", GameControll.Instance.m_curLevel.text);
    }

    void RefreshSlider()
    {
        m_curLevelTxt.text = "第" + GameControll.Instance.m_level + "关";
        // Integer percentage of m_curTarget out of m_targetCount, capped at 99 so this screen
        // never reads 100. For example, 7 of 8 gives 700 / 8 = 87, while 8 of 8 gives 100 and is
        // shown as 99. A zero m_targetCount throws DivideByZeroException.
        int allDis = GameControll.Instance.m_curTarget * 100 / GameControll.Instance.m_targetCount;
        if (allDis >= 100)
        {
            allDis = 99;
        }
        m_degreeTxt.text = "完成：" + allDis + "%";
    }

    void OnAgainBtnClick()
    {
        GameData.Instance.m_isShowStartLayer = false;
        // LoadScene completes on a later frame, so the GameData and MainManager flags set after it
        // are already in place when MainScene starts; Again true marks the reload as a retry.
        SceneManager.LoadScene("Game/JumpBall/Scenes/MainScene");
        GameData.Instance.m_isGameOver = false;
        ADManager.Instance.TJCustomEvent("zltq_tap_end", "restart");
        MainManager.Instance.Again = true;
        Debug.Log("再来一次");
    }

    void OnHomeBtnClick()
    {
        SceneManager.LoadScene("Game/JumpBall/Scenes/MainScene");
        GameData.Instance.m_isShowStartLayer = true;
        GameData.Instance.m_isGameOver = true;
        ADManager.Instance.TJCustomEvent("zltq_tap_end", "back");
        AudioManger.Instance.LoopPlayBGM("bgmHall", 0.5f);
        MainManager.Instance.Again = false;
    }

    void OnShareBtnClick()
    {

    }

    public void ShowLayer()
    {
        AudioManger.Instance.OncePlay("lose", 1f);
        RefreshSlider();
        GameData.Instance.SetLayerShowOrHide(m_gameOverCG, 1, true);
        GameData.Instance.AddGameCount(1);

        Vector3 Pos = transform.Find("SettlePanel/Image/Image (3)").localPosition;

        float x = Pos.x;
        float y = Mathf.Abs(Pos.y);
        float sizeX = transform.Find("SettlePanel/Image/Image (3)").GetComponent<RectTransform>().sizeDelta.x;
        float sizeY = transform.Find("SettlePanel/Image/Image (3)").GetComponent<RectTransform>().sizeDelta.y;

        // Converts the placeholder image's size and position from a 640 by 1136 layout into screen
        // pixels for the native ad. Screens whose height over width exceeds 1.7777, which includes
        // 16:9, use 1510.88 as the vertical reference for the offset only. On 1080 by 1920, realY
        // is 1510.88; a width of 500 gives 500 * 1080 / 640 = 843, and y 300 gives 300 * 1920 /
        // 1510.88 = 381 after truncation.
        float bili = (float)Screen.height / Screen.width;
        float realY = 1136;
        float xx = 640;
        if (bili > 1.7777f)
        {
            realY = 1510.88f;
        }
        // The size and x are cast to int before multiplying, so their fractions are dropped first
        // and the division is integer division.
        int paramX = (int)sizeX * Screen.width / (int)xx;
        int paramY = (int)sizeY * Screen.height / 1136;
        int paramA = (int)x * Screen.width / 640;
        int paramB = (int)((int)y * Screen.height / realY);


        Debug.Log("宽:：" + Screen.width + "/////高:" + Screen.height);


        Debug.Log("原生：" + paramX + "__" + paramY + "__" + paramA + "__" + paramB);



        // The native ad named yuans is placed with these four values and closed again in
        // OnDisable.
        ADManager.Instance.OpenAdYuanSheng("yuans", paramX, paramY, paramA, paramB);
        ADManager.Instance.OpenAd(PayManager.PlaqueAd);

    }


}
