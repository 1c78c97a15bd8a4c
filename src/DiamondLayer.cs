/*
 * Drives a diamond counter UI whose count text is refreshed every frame. The object named
 * "Diamond" also copies its alpha from a sibling named "Diamond (1)". PlayAnimation shows the
 * layer through its CanvasGroup, then scales the sprite up and back down before hiding the layer
 * again. Start must run before Update or PlayAnimation, since it looks up the text and sprite
 * children.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class DiamondLayer : MonoBehaviour
{
    private static DiamondLayer _instance;
    public static DiamondLayer Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new DiamondLayer();
            }
            return _instance;
        }
    }

    private Text m_goldText;
    private CanvasGroup m_canvasGroop;
    private RectTransform m_diaSprite;
    private Sequence m_seq;

    void Awake()
    {
        // Awake stores the scene instance in the static field, so once this component has awoken,
        // Instance returns it.
        _instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        m_goldText = transform.Find("diaImage/diaNum").GetComponent<Text>();
        m_goldText.text = GoldManager.Instance.GetGold().ToString();
        m_canvasGroop = GetComponent<CanvasGroup>();
        m_diaSprite = transform.Find("DiaSprite").GetComponent<RectTransform>();
    }

    CanvasGroup van;
    // Update is called once per frame
    void Update()
    {
        // Behaviour depends on the GameObject name. "Diamond" shows GoldManager's total and
        // follows its sibling's alpha. "Diamond (1)" shows MainManager.MainGold. Any other name
        // leaves the text as Start set it.
        if(this.gameObject.name == "Diamond")
        {
            m_goldText.text = GoldManager.Instance.GetGold().ToString();
            van = GetComponent<CanvasGroup>();
            if (transform.parent.Find("Diamond (1)"))
                van.alpha = transform.parent.Find("Diamond (1)").GetComponent<CanvasGroup>().alpha;
        }
        else if(this.gameObject.name == "Diamond (1)")
        {
            m_goldText.text = MainManager.Instance.MainGold.ToString();
        }
    }

    //设置钻石UI的显示状态
    public void DisplayDiamondLayer(bool display)
    {
        if (display)
        {
            if(m_canvasGroop == null)
            {
                m_canvasGroop = GetComponent<CanvasGroup>();
            }
            m_canvasGroop.alpha = 1;
        }
        else
        {
            if (m_canvasGroop == null)
            {
                m_canvasGroop = GetComponent<CanvasGroup>();
            }
            m_canvasGroop.alpha = 0;
        }
    }

    public void PlayAnimation()
    {
        DisplayDiamondLayer(true);
        CreateAnimation();
    }

    //钻石显示动画
    private void CreateAnimation()
    {
        m_seq = DOTween.Sequence();

        // The scale goes to 1 over 0.5 s and back to 0 over 0.5 s, so the callback hides the layer
        // one second after the animation starts.
        m_seq.Append(m_diaSprite.DOScale(1, 0.5f))
            .Append(m_diaSprite.DOScale(0, 0.5f))
            .AppendCallback(() =>
            {
                DisplayDiamondLayer(false);
            });

        m_seq.SetAutoKill(false);
        m_seq.Play();
    }
}
