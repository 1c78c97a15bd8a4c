/*
 * Shows cross-promotion icons on Android, reading the icon count and the image URL for each index
 * from AndroidManager. Start finds six buttons, a bottom row of four and a top row of two, binds
 * their clicks, and then calls OpenIcons. OpenIcons fills the images once and uses the count to
 * pick which rows are visible. A click reports the button's current icon index, then swaps that
 * button's image for a random index not on screen and returns the clicked index to the pool.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class IconManager : MonoBehaviour
{
    private static IconManager _instance;
    /// <summary>
    /// Returns the instance stored by Awake, or a new one made with new if Awake has not run.
    /// </summary>
    public static IconManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new IconManager();
            }
            return _instance;
        }
    }

    private int designIconCount = 6;               //设计的Icon Image数量
    private static bool isExist = false;           //Icon单例控制
    private Button m_iconBtn01;
    private Button m_iconBtn02;
    private Button m_iconBtn03;
    private Button m_iconBtn04;
    private Button m_iconBtn05;
    private Button m_iconBtn06;

    private RectTransform m_topIconRoot;
    private RectTransform m_bottomIconRoot;
    /// <summary>
    /// Icon indices not currently shown on any button; clicks draw their replacements from this
    /// pool.
    /// </summary>
    private List<int> m_iconIndexUnused;         //用于Icon互推的图片索引值
    private int iconCount = 0;                   //AndroidManager.GetIconCount中返回的Icon图片数量
    /// <summary>
    /// The icon index each button reports when clicked; SetSprite overwrites these defaults.
    /// </summary>
    private int m_clickID01 = 0;
    private int m_clickID02 = 1;
    private int m_clickID03 = 2;
    private int m_clickID04 = 3;
    private int m_clickID05 = 4;
    private int m_clickID06 = 5;

    /// <summary>
    /// Guards initIconImage so it runs only on the first OpenIcons call that sees two or more
    /// icons.
    /// </summary>
    private bool isInit = false;
    /// <summary>
    /// The static isExist flag lets the first IconManager to wake persist across scene loads, while
    /// any later one destroys its own GameObject.
    /// </summary>
    private void Awake()
    {
        if (!isExist)
        {
            DontDestroyOnLoad(gameObject);
            isExist = true;
            _instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }
    
    /// <summary>
    /// Clears the static guard and the instance so that a later IconManager can register in Awake.
    /// </summary>
    public static void Dispose()
    {
        isExist = false;
        _instance = null;
    }


    void Start()
    {
        m_bottomIconRoot = transform.Find("bottomIcons").GetComponent<RectTransform>();
        m_topIconRoot = transform.Find("topIcons").GetComponent<RectTransform>();

        m_iconBtn01 = m_bottomIconRoot.Find("Icon01").GetComponent<Button>();
        m_iconBtn02 = m_bottomIconRoot.Find("Icon02").GetComponent<Button>();
        m_iconBtn03 = m_bottomIconRoot.Find("Icon03").GetComponent<Button>();
        m_iconBtn04 = m_bottomIconRoot.Find("Icon04").GetComponent<Button>();

        m_iconBtn05 = m_topIconRoot.Find("Icon05").GetComponent<Button>();
        m_iconBtn06 = m_topIconRoot.Find("Icon06").GetComponent<Button>();

        //图片点击事件
        m_iconBtn01.onClick.AddListener(OnBtnClicked01);
        m_iconBtn02.onClick.AddListener(OnBtnClicked02);
        m_iconBtn03.onClick.AddListener(OnBtnClicked03);
        m_iconBtn04.onClick.AddListener(OnBtnClicked04);

        m_iconBtn05.onClick.AddListener(OnBtnClicked05);
        m_iconBtn06.onClick.AddListener(OnBtnClicked06);


        // The list must exist before OpenIcons runs, because initIconImage fills it.
        m_iconIndexUnused = new List<int>();
        Instance.OpenIcons();
    }

    /// <summary>
    /// 初始化六个按钮图片
    /// </summary>
    private void initIconImage()
    {
        // Every index starts out unused, and the ones placed on buttons are removed below. With 7
        // icons, six go on buttons 1–6 and only index 6 stays in the pool.
        for (int i = 0; i < iconCount; i++)
        {
            m_iconIndexUnused.Add(i);
        }

        // Two or three icons fill top buttons 5 and 6 with indices 0 and 1. Four or five fill
        // bottom buttons 1–4 with indices 0–3. Six or more fill all six buttons with indices 0–5.
        // These ranges match the rows that OpenIcons shows.
        if (iconCount >= 2 && iconCount < 4)
        {
            for (int i = 0; i < 2; i++)
            {
                SetSprite(i + 5, i);
                m_iconIndexUnused.Remove(i);
            }
        }
        else if (iconCount >= 4 && iconCount < 6)
        {
            for (int i = 0; i < 4; i++)
            {
                SetSprite(i + 1, i);
                m_iconIndexUnused.Remove(i);
            }
        }
        else if (iconCount >= 6)
        {
            for (int i = 0; i < 6; i++)
            {
                SetSprite(i + 1, i);
                m_iconIndexUnused.Remove(i);
            }
        }
    }


    /// <summary>
    /// Loads the image for the given icon index into button btnID (1–6) and records that index as
    /// what the button reports when clicked.
    /// </summary>
    private void SetSprite(int btnID,int index)
    {
        string iconURL = AndroidManager.GetIconURL(index);
        Debug.Log("图片地址：" + iconURL); 
        Image image = null;
        switch (btnID)
        {
            case 1:
                image = m_iconBtn01.GetComponent<Image>();
                m_clickID01 = index;                                //当前按钮点击事件绑定的IconID索引值
                break;
            case 2:
                image = m_iconBtn02.GetComponent<Image>();
                m_clickID02 = index;
                break;
            case 3:
                image = m_iconBtn03.GetComponent<Image>();
                m_clickID03 = index;
                break;
            case 4:
                image = m_iconBtn04.GetComponent<Image>();
                m_clickID04 = index;
                break;
            case 5:
                image = m_iconBtn05.GetComponent<Image>();
                m_clickID05 = index;
                break;
            case 6:
                image = m_iconBtn06.GetComponent<Image>();
                m_clickID06 = index;
                break;
        }
        SyncImage.Instance.SetAsyncImage(iconURL, image);
    }

    /// <summary>
    /// 展示顶部和底部的icon图标
    /// </summary>
    /// <param name="isShowTop"></param>
    /// <param name="isShowBottom"></param>
    private void ShowIcon(bool isShowTop, bool isShowBottom)
    {
        if (m_topIconRoot)
        {
            m_topIconRoot.gameObject.SetActive(isShowTop);
        }
        if (m_bottomIconRoot)
        {
            m_bottomIconRoot.gameObject.SetActive(isShowBottom);
        }
    }

    /// <summary>
    /// 开启Icon互推（游戏启动的时候调用）
    /// </summary>
    public void OpenIcons()
    {
        // On other platforms both rows stay hidden.
        if (Application.platform == RuntimePlatform.Android)
        {
            //这个与服务器返回的Icon数量有关
            iconCount = AndroidManager.GetIconCount();
            // The count is re-read on every call, but images are placed only once, so later calls
            // only change which rows are visible.
            if (!isInit && iconCount >=2)
            {
                initIconImage();
                isInit = true;
            }
            Debug.Log("打开Icon互推");
            if (iconCount < 2)
            {
                ShowIcon(false, false);
            }
            else if (iconCount >= 2 && iconCount < 4)
            {
                ShowIcon(true, false);
            }
            else if (iconCount >= 4 && iconCount < 6)
            {
                ShowIcon(false, true);
            }
            else if (iconCount >= 6)
            {
                ShowIcon(true, true);
            }
        }
        else
        {
            ShowIcon(false, false);
        }
    }

    /// <summary>
    /// 关闭Icon互推
    /// </summary>
    public void CloseIcons()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            Debug.Log("关闭Icon互推");
            ShowIcon(false, false);
        }
    }

    /// <summary>
    /// Each handler reports its button's current icon index, then swaps in a new icon through
    /// updateIconFromList.
    /// </summary>
    private void OnBtnClicked01()
    {
        AndroidManager.OnIconClicked(m_clickID01);
        updateIconFromList(1,m_clickID01);
    }
    private void OnBtnClicked02()
    {
        AndroidManager.OnIconClicked(m_clickID02);
        updateIconFromList(2,m_clickID02);
    }
    private void OnBtnClicked03()
    {
        AndroidManager.OnIconClicked(m_clickID03);
        updateIconFromList(3,m_clickID03);
    }
    private void OnBtnClicked04()
    {
        AndroidManager.OnIconClicked(m_clickID04);
        updateIconFromList(4,m_clickID04);
    }

    private void OnBtnClicked05()
    {
        AndroidManager.OnIconClicked(m_clickID05);
        updateIconFromList(5, m_clickID05);
    }
    private void OnBtnClicked06()
    {
        AndroidManager.OnIconClicked(m_clickID06);
        updateIconFromList(6, m_clickID06);
    }

    /// <summary>
    /// Icon图标的刷新
    /// </summary>
    /// <param name="btnIndex"></param>
    /// <param name="clickID"></param>
    private void updateIconFromList(int btnIndex,int clickID)
    {
        // When nothing is unused, the button keeps its current icon.
        if (m_iconIndexUnused.Count > 0)
        {
            // Picks a random unused index, takes it out of the pool and puts the clicked index
            // back, so the pool size stays the same. For example, with the pool at {6}, clicking
            // button 3 while it shows index 2 makes it show 6 and leaves the pool at {2}.
            int index = Random.Range(0, m_iconIndexUnused.Count);
            int iconIndex = m_iconIndexUnused[index];

            m_iconIndexUnused.Remove(iconIndex);
            //当点击之后把之前的索引值重新添加
            m_iconIndexUnused.Add(clickID);
            SetSprite(btnIndex, iconIndex);
        }
        else
        {
            Debug.Log("未使用的Icon列表为空");
        }
    }
}
