/*
 * Drives the endless-mode revive panel. Awake registers the singleton and finds the game panel.
 * Start finds the named UI objects, hides the revive panel, wires the free-revive, pass and close
 * buttons, and builds a paused heart pulse. CheckReviveResult either opens the panel with a
 * countdown or goes straight to the settle layer. Update then ticks the countdown once per second
 * and closes to the settle layer when it runs out. While enabled, the layer listens for "setPanel"
 * to hide or show the game panel.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class EndlessReviveLayer : MonoBehaviour
{
    private static EndlessReviveLayer _instance;
    private GameObject game;

    public static EndlessReviveLayer Instance
    {
        get
        {
            if (_instance == null) { _instance = new EndlessReviveLayer(); }
            return _instance;
        }
    }

    private void OnEnable()
    {
        Debug.Log("注册事件");
        EventManager.GetInstance.AddEventListener("setPanel", setPanel);
        // Dispatching "1" right after registering hides the game panel as soon as this layer is
        // enabled.
        EventManager.GetInstance.DispatchEvent("setPanel", "1");
    }
    private void OnDisable()
    {
        Debug.Log("移除事件");
        EventManager.GetInstance.RemoveEventListener("setPanel", setPanel);
        ADManager.Instance.CloseAd("yuans");

    }

    void setPanel(object Is)
    {
        Debug.Log(Is.ToString() + ">>>>>>>>>>>>SettleLayer");
        if (game)
        {
            // "1" hides the game panel; any other value shows it. Nothing happens if the panel was
            // not found in Awake.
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
    private CanvasGroup m_reviveCG;
    private Button m_freeReviveBtn;
    private Button m_diaReviveBtn;
    private Button m_passBtn;
    private Button m_closeBtn;
    private Button m_addBtn;
    private Text m_timeTxt;
    private Text m_diaNumTxt;
    private Image m_heart;
    private Image m_timerBg;
    Sequence sequence;
    [SerializeField]
    private int m_timer = 9;
    public bool m_isOpenTimer;
    /// <summary>
    /// Time left in the current second of the countdown.
    /// </summary>
    float m_intervalTime = 1;
    public Text m_higText;
    public Text m_curText;
    private void Awake()
    {
        _instance = this;
        game = GameObject.Find("GameCanvasEndless/Panel");
    }
    void Start()
    {
        m_reviveCG = GameObject.Find("RevivePanel").GetComponent<CanvasGroup>();
        GameData.Instance.SetLayerShowOrHide(m_reviveCG, 0, false);

        m_freeReviveBtn = GameObject.Find("freeReviveBtn").GetComponent<Button>();
        m_freeReviveBtn.onClick.AddListener(OnFreeReviveBtnClick);



        m_passBtn = GameObject.Find("passBtn").GetComponent<Button>();
        m_passBtn.onClick.AddListener(OnPassBtnClick);

        m_closeBtn = GameObject.Find("closeBtn").GetComponent<Button>();
        m_closeBtn.onClick.AddListener(OnCloseBtnClick);

        m_timeTxt = GameObject.Find("timer").GetComponent<Text>();
        m_timeTxt.text = m_timer.ToString();
        m_timerBg = GameObject.Find("timeBG").GetComponent<Image>();

        m_heart = GameObject.Find("heart").GetComponent<Image>();
        sequence = DOTween.Sequence();
        // The heart scales to 1.3 and back in half-second steps, looping without end; it stays
        // paused until the countdown runs.
        sequence.Append(m_heart.transform.DOScale(1.3f, 0.5f)).Append(m_heart.transform.DOScale(1f, 0.5f)).SetLoops(-1);
        sequence.Pause();



    }

    void Update()
    {
        ShowReviveLayer();

    }
    /// <summary>
    /// 检测复活结果
    /// </summary>
    public void CheckReviveResult()
    {
        // The revive count is read from PlayerPrefs. Example: a maximum of 1 with a stored 1 skips
        // straight to settlement.
        EndlessGameCtrl.Instance.m_reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);
        if (EndlessGameCtrl.Instance.m_reviveCount < EndlessGameCtrl.Instance.m_maxReviveCount)
        {
            m_isOpenTimer = true;
            // Shown once here, when the timer is opened.
            ShowLayer();
            // The display shows 9 down to 0 and then -1, so the panel waits about ten seconds.
            m_timer = 9;
            m_timeTxt.text = m_timer.ToString();
        }
        else
        {
            OnPassBtnClick();
        }
    }

    private void RefreshText()
    {
        m_higText.text = EndlessGameCtrl.Instance.GetHightestScore().ToString();
        m_curText.text = EndlessGameCtrl.Instance.m_score.ToString();
    }
    public void ShowReviveLayer()
    {
        if (m_isOpenTimer)
        {
            sequence.Play();
            // The timer background turns 60 degrees per second, clockwise for a negative z angle.
            m_timerBg.transform.localRotation *= Quaternion.Euler(0, 0, -60 * Time.deltaTime);
            if (m_timer > -1)
            {
                m_intervalTime -= Time.deltaTime;
                if (m_intervalTime <= 0)
                {
                    AudioManger.Instance.OncePlay("revive", 1f);
                    m_intervalTime = 1;
                    m_timer--;
                    m_timeTxt.text = m_timer.ToString();
                }
            }


            // Closing clears m_isOpenTimer, so this branch runs only once per countdown.
            if (m_timer == -1)
            {
                m_timeTxt.text = m_timer.ToString();
                OnCloseBtnClick();
            }
        }
    }

    /// <summary>
    /// 显示复活层
    /// </summary>
    public void ShowLayer()
    {
        ADManager.Instance.TJCustomEvent("zltq_end", EndlessGameCtrl.Instance.m_score.ToString());
        RefreshText();
        GameData.Instance.SetLayerShowOrHide(m_reviveCG, 1, true);
    }

    /// <summary>
    /// 免费复活按钮单击事件
    /// </summary>
    private void OnFreeReviveBtnClick()
    {
        // This handler stops the countdown, requests an ad and saves the incremented revive count;
        // the panel stays visible.
        m_isOpenTimer = false;
        ADManager.Instance.OpenAd("level_fail_mfzs");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "gttq_AD_revive");

        ADManager.Instance.TJCustomEvent("zltq_tap_revive", "video");
        EndlessGameCtrl.Instance.m_reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);
        EndlessGameCtrl.Instance.m_reviveCount++;
        PlayerPrefs.SetInt("ReviveCount", EndlessGameCtrl.Instance.m_reviveCount);
    }

    /// <summary>
    /// 钻石复活按钮单击事件
    /// </summary>
    private void OnDiaReviveBtnClick()
    {
        CloseReviveLayer();
        EndlessGameCtrl.Instance.ReviveGame(10, true);
    }
    /// <summary>
    /// 跳过按钮单击事件
    /// </summary>
    public void OnPassBtnClick()
    {
        // "CurSorce" is reset before the settle layer shows.
        PlayerPrefs.SetInt("CurSorce", 0);
        CloseReviveLayer();
        EndlessSettleLayer.Instance.ShowLayer();
        ADManager.Instance.TJCustomEvent("zltq_tap_revive", "skip");
    }

    /// <summary>
    /// Same as pass but without the analytics event; the countdown's expiry ends here.
    /// </summary>
    private void OnCloseBtnClick()
    {
        PlayerPrefs.SetInt("CurSorce", 0);
        CloseReviveLayer();
        EndlessSettleLayer.Instance.ShowLayer();
    }
    private void OnAddBtnClick()
    {

    }
    public void CloseReviveLayer()
    {
        // Clearing the flag halts the countdown and the background spin in ShowReviveLayer.
        m_isOpenTimer = false;
        GameData.Instance.SetLayerShowOrHide(m_reviveCG, 0, false);
    }
}
