/*
 * Shows the panel for a won level: Start hides it and wires the next and home buttons, and
 * ShowLayer reveals it, counts the game and opens a native ad over a placeholder image plus the
 * game_win ad. OnDisable closes the native ad. Both buttons reload MainScene, next for another run
 * and home for the start screen with bgmHall playing. While active, it keeps the level text
 * current and hides the last child of each start button once its stored counter reaches
 * GttqRedNum.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VictoryLayer : MonoBehaviour
{
    private static VictoryLayer _instance;
    public static VictoryLayer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new VictoryLayer();
            }
            return _instance;
        }
    }



    private CanvasGroup m_gameOverCG;

    public Button m_nextBtn;
    public Button m_homeBtn;
    public Text m_passTxt;

    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        m_gameOverCG = GameObject.Find("VictoryPanel").GetComponent<CanvasGroup>();
        GameData.Instance.SetLayerShowOrHide(m_gameOverCG, 0, false);
        m_nextBtn.onClick.AddListener(OnNextBtnClick);
        m_homeBtn.onClick.AddListener(OnHomeBtnClick);

        m_passTxt.text = "第" + GameControll.Instance.m_level + "关";
        Debug.Log("shifou****" + MainManager.Instance.Again);
        // On a fresh visit a HongbaoMainUI is constructed; after a retry or next-level reload,
        // Again is true and the last child of both start buttons is hidden instead.
        if (!MainManager.Instance.Again)
        {
            new HongbaoMainUI();//游戏结束红包

        }
        else
        {
            transform.Find("StartCanvas/StartBtnLevel").transform.GetChild(transform.Find("StartCanvas/StartBtnLevel").transform.childCount - 1).gameObject.SetActive(false);
            transform.Find("StartCanvas/StartBtnEndless").transform.GetChild(transform.Find("StartCanvas/StartBtnEndless").transform.childCount - 1).gameObject.SetActive(false);

        }

    }

    /// <summary>
    /// Runs every frame, so the level text follows m_level and the hiding checks apply as soon as
    /// guanqia or wujin reaches GttqRedNum.
    /// </summary>
    void Update()
    {
        m_passTxt.text = "第" + GameControll.Instance.m_level + "关";
        if (PlayerPrefs.GetInt("guanqia", 0) >= MainManager.Instance.GttqRedNum)
        {
            transform.Find("StartCanvas/StartBtnLevel").transform.GetChild(transform.Find("StartCanvas/StartBtnLevel").transform.childCount - 1).gameObject.SetActive(false);
        }
        if (PlayerPrefs.GetInt("wujin", 0) >= MainManager.Instance.GttqRedNum)
        {
            transform.Find("StartCanvas/StartBtnEndless").transform.GetChild(transform.Find("StartCanvas/StartBtnEndless").transform.childCount - 1).gameObject.SetActive(false);
        }
    }

    void OnNextBtnClick()
    {
        SceneManager.LoadScene("Game/JumpBall/Scenes/MainScene");
        // Same flags as a retry: the start layer stays hidden, the game is not over and Again is
        // true.
        GameData.Instance.m_isShowStartLayer = false;
        GameData.Instance.m_isGameOver = false;
        MainManager.Instance.Again = true;
    }

    void OnHomeBtnClick()
    {
        SceneManager.LoadScene("Game/JumpBall/Scenes/MainScene");
        GameData.Instance.m_isShowStartLayer = true;
        GameData.Instance.m_isGameOver = true;
        AudioManger.Instance.LoopPlayBGM("bgmHall", 0.5f);
        MainManager.Instance.Again = false;

    }

    void OnShareBtnClick()
    {

    }



    public void ShowLayer()
    {
        AudioManger.Instance.OncePlay("win", 1f);
        ADManager.Instance.TJCustomEvent("zltq_end", GameControll.Instance.m_curLevel.text);
        GameData.Instance.SetLayerShowOrHide(m_gameOverCG, 1, true);
        GameData.Instance.AddGameCount(1);

        // The native ad rectangle is computed just as in SettleLayer.ShowLayer, from the
        // placeholder under SettlePanel/Image/Image (3) scaled from a 640 by 1136 layout. On 720
        // by 1280, the ratio 1.7778 picks realY 1510.88, and an x of 100 gives 100 * 720 / 640 =
        // 112.
        Vector3 Pos = transform.Find("SettlePanel/Image/Image (3)").localPosition;

        float x = Pos.x;
        float y = Mathf.Abs(Pos.y);
        float sizeX = transform.Find("SettlePanel/Image/Image (3)").GetComponent<RectTransform>().sizeDelta.x;
        float sizeY = transform.Find("SettlePanel/Image/Image (3)").GetComponent<RectTransform>().sizeDelta.y;

        float bili = (float)Screen.height / Screen.width;
        float realY = 1136;
        float xx = 640;
        if (bili > 1.7777f)
        {
            realY = 1510.88f;
        }
        int paramX = (int)sizeX * Screen.width / (int)xx;
        int paramY = (int)sizeY * Screen.height / 1136;
        int paramA = (int)x * Screen.width / 640;
        int paramB = (int)((int)y * Screen.height / realY);


        Debug.Log("宽:：" + Screen.width + "/////高:" + Screen.height);


        Debug.Log("原生：" + paramX + "__" + paramY + "__" + paramA + "__" + paramB);



        ADManager.Instance.OpenAdYuanSheng("yuans", paramX, paramY, paramA, paramB);
        ADManager.Instance.OpenAd("game_win");
    }
    /// <summary>
    /// Closes the native ad that ShowLayer opened under the name yuans.
    /// </summary>
    private void OnDisable()
    {
        ADManager.Instance.CloseAd("yuans");
    }
}
