/*
 * Controls the revive panel after a failed run. CheckReviveResult either opens the panel with a
 * 9-second countdown, when the stored revive count is below GameControll's limit, or goes straight
 * to the settle layer. While the timer is on, Update spins the timer background, pulses the heart
 * and counts down once per second; at -1 the panel closes and the settle layer opens. The free
 * revive button stops the timer, requests an ad and stores one more used revive. Skip and close
 * both clear the stored score and show the settle layer.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ReviveLayer : MonoBehaviour
{
    private static ReviveLayer _instance;

    /// <summary>
    /// Returns the component registered in Awake.
    /// </summary>
    public static ReviveLayer Instance { get { if (_instance == null) { _instance = new ReviveLayer(); } return _instance; } }

    private void Awake()
    {
        _instance = this;
    }


    CanvasGroup m_reviveCG;
    private Button m_freeReviveBtn;
    private Button m_diaReviveBtn;
    private Button m_passBtn;
    private Button m_closeBtn;
    private Button m_addBtn;
    private Text m_timeTxt;
    private Text m_diaNumTxt;



    // Start is called before the first frame update
    void Start()
    {
        m_reviveCG = GameObject.Find("RevivePanel").GetComponent<CanvasGroup>();
        // The panel is hidden at start through GameData's layer helper.
        GameData.Instance.SetLayerShowOrHide(m_reviveCG, 0, false);

        m_freeReviveBtn = GameObject.Find("freeReviveBtn").GetComponent<Button>();
        m_freeReviveBtn.onClick.AddListener(OnFreeReviveBtnClick);

        m_passBtn = GameObject.Find("passBtn").GetComponent<Button>();
        m_passBtn.onClick.AddListener(OnPassBtnClick);

        m_closeBtn = transform.Find("RevivePanel/closeBtn").GetComponent<Button>();
        m_closeBtn.onClick.AddListener(OnCloseBtnClick);

        m_timeTxt = GameObject.Find("timer").GetComponent<Text>();
        m_timeTxt.text = m_timer.ToString();

        m_timerBg = GameObject.Find("timeBG").GetComponent<Image>();
        m_heart = GameObject.Find("heart").GetComponent<Image>();

        // The heart pulse loops forever but stays paused until ShowReviveLayer plays it.
        sequence = DOTween.Sequence();
        sequence.Append(m_heart.transform.DOScale(1.3f, 0.5f)).Append(m_heart.transform.DOScale(1f, 0.5f)).SetLoops(-1);
        sequence.Pause();

    }

    // Update is called once per frame
    void Update()
    {
        ShowReviveLayer();//显示复活界面
    }
    /// <summary>
    /// 检查复活结果是否一次性
    /// </summary>
    public void CheckReviveResult()
    {
        // Read again from PlayerPrefs, because OnFreeReviveBtnClick stores increments there and
        // GameControll resets the key in Start.
        GameControll.Instance.m_reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);
        if (GameControll.Instance.m_reviveCount < GameControll.Instance.m_maxReviveCount)
        {
            m_isOpenTimer = true;
            // Shown once here, when the timer is turned on.
            ShowLayer();

            m_timer = 9;
            m_timeTxt.text = m_timer.ToString();

        }
        else
        {
            OnPassBtnClick();
        }
    }
    /// <summary>
    /// Seconds left on the countdown; CheckReviveResult resets it to 9, and the panel closes when
    /// it reaches -1.
    /// </summary>
    [SerializeField]
    int m_timer = 9;//计时器
    /// <summary>
    /// Time until the next one-second tick. CheckReviveResult does not reset it, so after the panel
    /// reopens the first tick can come early.
    /// </summary>
    float m_intervalTime = 1f;//定时器时间间隔，1秒

    public bool m_isOpenTimer;//开启复活定时器开关
    /// <summary>
    /// 刷新进度条
    /// </summary>
    void RefreshSlider()
    {
        // Shows the remaining share as a whole percent, never below 1. For example, 7 of 20
        // collected gives 100 - 35 = 65, and a full bar shows 1 rather than 0.
        int percent = 100 - (GameControll.Instance.m_curTarget * 100 / GameControll.Instance.m_targetCount);
        if (percent <= 1)
        {
            percent = 1;
        }

        m_text.text = "剩余：" + percent + "%";
    }


    private Image m_heart;
    private Image m_timerBg;
    Sequence sequence;
    /// <summary>
    /// 显示复活页面
    /// </summary>
    public void ShowReviveLayer()
    {

        if (m_isOpenTimer)
        {
            sequence.Play();
            // Turns the timer background 60 degrees per second around z.
            m_timerBg.transform.localRotation *= Quaternion.Euler(0, 0, -60 * Time.deltaTime);

            // Counts 9, 8, down to -1, one step each second. At -1 the close handler runs;
            // CloseReviveLayer turns the timer off, so it runs only once.
            if (m_timer > -1)
            {
                m_intervalTime -= Time.deltaTime;
                if (m_intervalTime <= 0)
                {
                    AudioManger.Instance.OncePlay("revive", 1.0f);
                    m_intervalTime = 1;
                    m_timer--;
                    m_timeTxt.text = m_timer.ToString();

                }
            }
            if (m_timer == -1)
            {
                m_timeTxt.text = m_timer.ToString();
                OnCloseBtnClick();
            }
        }



    }
    /// <summary>
    /// 显示界面
    /// </summary>
    public void ShowLayer()
    {
        ADManager.Instance.TJCustomEvent("zltq_end", GameControll.Instance.m_curLevel.text);
        RefreshSlider();
        GameData.Instance.SetLayerShowOrHide(m_reviveCG, 1, true);
    }

    /// <summary>
    /// 免费复活按钮点击事件
    /// </summary>
    void OnFreeReviveBtnClick()
    {
        // Stopping the timer keeps ShowReviveLayer from closing the panel and opening the settle
        // layer.
        m_isOpenTimer = false;

        ADManager.Instance.OpenAd("level_fail_mfzs");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "gttq_AD_revive");
        ADManager.Instance.TJCustomEvent("zltq_tap_revive","video");
        GameControll.Instance.m_reviveCount = PlayerPrefs.GetInt("ReviveCount", 0);
        GameControll.Instance.m_reviveCount++;
        PlayerPrefs.SetInt("ReviveCount", GameControll.Instance.m_reviveCount);
    }
    void OnDiaReviveBtnClick()
    {
        CloseReviveLayer();
        // The true flag keeps the score and raises the target and item count by one each.
        GameControll.Instance.ReviveGame(10, true);
    }
    public void OnPassBtnClick()
    {
        PlayerPrefs.SetInt("CurSorce", 0);
        CloseReviveLayer();
        SettleLayer.Instance.ShowLayer();
        ADManager.Instance.TJCustomEvent("zltq_tap_revive", "skip");
    }
    void OnCloseBtnClick()
    {
        PlayerPrefs.SetInt("CurSorce", 0);
        CloseReviveLayer();
        SettleLayer.Instance.ShowLayer();
    }
    void OnAddBtnClick()
    {

    }

    /// <summary>
    /// Used by the skip, close and revive paths, including GameControll.ReviveGame; it stops the
    /// countdown before hiding the panel.
    /// </summary>
    public void CloseReviveLayer()
    {
        m_isOpenTimer = false;
        GameData.Instance.SetLayerShowOrHide(m_reviveCG, 0, false);
    }

    public Text m_text; //获取当前游戏的进度
}
