/*
 * Runs the endless-mode game-over panel. Awake registers the singleton. Start hides "SettlePanel",
 * wires the again and home buttons, and sends an end event with the current score. ShowLayer plays
 * the lose sound, fills in current and best scores, and shows the panel. It then opens a native ad
 * placed over an image in the panel, and an interstitial ad. Disabling the layer closes the native
 * ad.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class EndlessSettleLayer : MonoBehaviour
{
    private static EndlessSettleLayer _instance;
    public static EndlessSettleLayer Instance
    {
        get
        {
            if (_instance == null) { _instance = new EndlessSettleLayer(); }
            return _instance;
        }
    }
    private void Awake()
    {
        _instance = this;
    }

    private CanvasGroup m_gameOverCG;
    private Button m_againBtn;
    private Button m_homeBtn;
    void Start()
    {

        m_gameOverCG = GameObject.Find("SettlePanel").GetComponent<CanvasGroup>();

        GameData.Instance.SetLayerShowOrHide(m_gameOverCG, 0, false);

        m_againBtn = GameObject.Find("againBtn").GetComponent<Button>();
        m_againBtn.onClick.AddListener(OnAgainBtnClick);

        m_homeBtn = GameObject.Find("homeBtn").GetComponent<Button>();
        m_homeBtn.onClick.AddListener(OnHomeBtnClick);

        ADManager.Instance.TJCustomEvent("zltq_end", EndlessGameCtrl.Instance.m_score.ToString());


    }

    public Text m_curText;
    public Text m_higText;
    private void RefreshText()
    {
        m_higText.text = EndlessGameCtrl.Instance.GetHightestScore().ToString();
        m_curText.text = EndlessGameCtrl.Instance.m_score.ToString();
    }
    /// <summary>
    /// 「再次挑战」按钮单击事件
    /// </summary>
    private void OnAgainBtnClick()
    {
        // Unity finishes a scene load in the next frame, so the lines after this still run.
        SceneManager.LoadScene("Game/JumpBall/Scenes/EndlessScene");
        ADManager.Instance.TJCustomEvent("zltq_tap_end", "restart");
        GameData.Instance.m_isGameOver = false;
        MainManager.Instance.Again = true;
    }
  


    /// <summary>
    /// 「返回开始」按钮单击事件
    /// </summary>
    private void OnHomeBtnClick()
    {
        // Flags set here make the main scene show its start layer and keep the game marked over.
        SceneManager.LoadScene("Game/JumpBall/Scenes/MainScene");
        GameData.Instance.m_isShowStartLayer = true;
        GameData.Instance.m_isGameOver = true;
        ADManager.Instance.TJCustomEvent("zltq_tap_end", "back");
        AudioManger.Instance.LoopPlayBGM("bgmHall", 0.5f);
        MainManager.Instance.Again = false;
    }

    /// <summary>
    /// 「分享」按钮单击事件
    /// </summary>
    private void OnShareBtnClick()
    {

    }
    /// <summary>
    /// 显示层
    /// </summary>
    public void ShowLayer()
    {
        AudioManger.Instance.OncePlay("lose", 1f);
        RefreshText();
        GameData.Instance.SetLayerShowOrHide(m_gameOverCG, 1, true);
        Vector3 vector3 = transform.Find("SettlePanel/Image/Image (1)").localPosition;
        float offset_xx = vector3.x;
        float offset_yy = Mathf.Abs(vector3.y);
        float w1 = (transform.Find("SettlePanel/Image/Image (1)").GetComponent<RectTransform>().sizeDelta.x);
        float h1 = (transform.Find("SettlePanel/Image/Image (1)").GetComponent<RectTransform>().sizeDelta.y);
        // Sizes are scaled from a 640 by 1136 design to the screen; screens taller than 16:9 use
        // 1510.88 as the vertical reference for the y offset only.
        float fuyang = (float)Screen.height / Screen.width;
        float fuyang1 = 1136f;
        float fuyang2 = 640f;
        if (fuyang > 1.7777f)
        {
            fuyang1 = 1510.88f;
        }
        // Integer math truncates. Example: a 600 by 300 image on 1080 by 1920 gives w =
        // 600*1080/640 = 1012 and h = 300*1920/1136 = 507.
        int w = (int)w1 * Screen.width / (int)fuyang2;
        int h = (int)h1 * Screen.height / 1136;

        int offset_x = (int)offset_xx * Screen.width / 640;
        int offset_y = (int)((int)offset_yy * Screen.height / fuyang1);
        Debug.Log("宽:：" + Screen.width + "/////高:" + Screen.height);
        Debug.Log("原生：" + w + "__" + h + "__" + offset_x + "__" + offset_y);
        ADManager.Instance.OpenAdYuanSheng("yuans", w, h, offset_x, offset_y);
        ADManager.Instance.OpenAd(PayManager.PlaqueAd);
        // Each settle screen counts as one finished game.
        GameData.Instance.AddGameCount(1);

    }

    private void OnDisable()
    {
        ADManager.Instance.CloseAd("yuans");
    }
}
