using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 退出界面
/// </summary>
public class ExitLayer : MonoBehaviour
{
    private static ExitLayer _instance;
    public static ExitLayer Instance
    {
        get
        {
            if (_instance == null)
            {
                // Before Awake has set it, the layer already present in the scene is looked up.
                _instance = FindObjectOfType<ExitLayer>();
            }
            return _instance;
        }
    }

    private CanvasGroup m_reviveCG;
    private Button m_continueBtn;
    private Button m_exitBtn;
    void Awake()
    {
        _instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        m_reviveCG = GetComponent<CanvasGroup>();
        // Buttons are found by name across the whole scene; exactly one "btnContinue" and one
        // "btnExit" must exist.
        m_continueBtn = GameObject.Find("btnContinue").GetComponent<Button>();
        m_continueBtn.onClick.AddListener(OnContinueBtnClick);
        m_exitBtn = GameObject.Find("btnExit").GetComponent<Button>();
        m_exitBtn.onClick.AddListener(OnExitBtnClick);
    }

    //继续游戏
    void OnContinueBtnClick()
    {
        SetLayerShowOrHide(0, false);
    }

    //退出按钮
    private void OnExitBtnClick()
    {
        TimeManager.Instance.GetSaveTime("gttq");
        EventManager.GetInstance.DispatchEvent("BackMenu", null); 
    }

    /// <summary>
    /// 设置退出界面的显示状态
    /// </summary>
    /// <param name="alpha"></param>
    /// <param name="isShow"></param>
    public void SetLayerShowOrHide(int alpha, bool isShow)
    {
        // Alpha is an int, so the layer is either fully shown (1) or fully hidden (0).
        m_reviveCG.alpha = alpha;
        m_reviveCG.interactable = isShow;
        m_reviveCG.blocksRaycasts = isShow;
    }
}
