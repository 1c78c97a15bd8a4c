/*
 * Drives a popup with close, play and video buttons, and every button hides the popup when
 * clicked. Awake stores the scene instance for Instance, and OnEnable checks the home_mfzs ad each
 * time the popup appears. Start wires the buttons: it finds the close button under bg/closeBtn,
 * while the other two come from the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopLayer : MonoBehaviour
{
    private static PopLayer _instance;
    public static PopLayer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new PopLayer();
            }
            return _instance;
        }
    }

    private Button m_closeBtn;
    public Button m_playBtn;
    public Button m_videoBtn;

    void Awake()
    {
        _instance = this;
    }
    private void OnEnable()
    {
        ADManager.Instance.IsAdReady("home_mfzs");
    }
    void Start()
    {
        m_closeBtn = transform.Find("bg/closeBtn").GetComponent<Button>();
        m_closeBtn.onClick.AddListener(OnCloseBtnClick);
        m_playBtn.onClick.AddListener(OnPlayBtnClick);
        m_videoBtn.onClick.AddListener(OnVideoBtnClick);
    }

    void Update()
    {

    }

    void OnCloseBtnClick()
    {
        gameObject.SetActive(false);
    }

    void OnPlayBtnClick()
    {
        // Closes the skin panel and its unlock layer through SkinManger before this popup hides
        // itself.
        SkinManger.Instance.OnCloseBtnClick();
        SkinManger.Instance.SetUnlockLayerActive(false);
        gameObject.SetActive(false);
    }

    void OnVideoBtnClick()
    {
        ADManager.Instance.OpenAd("home_mfzs");
        ADManager.Instance.TJCustomEvent("onVideoPlay", "gttq_AD_home");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// With the video button shown, the play button sits at x 12 beside it; otherwise it moves to x
    /// 135, and y stays 16 either way.
    /// </summary>
    public void DisplayVideoBtn(bool display)
    {
        m_videoBtn.gameObject.SetActive(display);
        if (display)
        {
            m_playBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(12, 16);
        }
        else
        {
            m_playBtn.GetComponent<RectTransform>().anchoredPosition = new Vector2(135, 16);
        }
    }
}
