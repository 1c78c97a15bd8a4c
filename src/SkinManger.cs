/*
 * Runs the skin selection panel. Start hides the panel, wires three tab toggles and the close
 * button, then sorts GameData's skin records by SkinType into level, achievement and other lists,
 * filling each tab's content with one tile per record. Tiles report clicks back through m_curSkin,
 * m_curSkinID and SetUnlockLayerActive, and PopLayer also closes the panel through
 * OnCloseBtnClick. Toggles swap which content is active and scrolled, ShowLayer reveals the panel
 * with every content reset to (3, 0), and closing hides it again.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkinManger : MonoBehaviour
{
    private static SkinManger _instance;
    public static SkinManger Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new SkinManger();
            }
            return _instance;
        }
    }

    private CanvasGroup m_gameOverCG;

    public RectTransform m_levelContent;
    public RectTransform m_achievementContent;
    public RectTransform m_otherContent;

    private Toggle m_passLevelToggle;
    private Toggle m_achievementToggle;
    private Toggle m_otherToggle;

    private ScrollRect m_scrollView;
    public Button m_closeBtn;

    private List<XmlReader.SkinData> m_levelSkinData;
    private List<XmlReader.SkinData> m_achievementSkinData;
    private List<XmlReader.SkinData> m_otherSkinData;

    public GameObject m_skinImg;
    public GameObject m_unlockLayer;

    /// <summary>
    /// Set by a clicked tile just before the unlock layer opens: the skin's ID here and the tile's
    /// parent object below.
    /// </summary>
    [HideInInspector]
    public int m_curSkinID;
    [HideInInspector]
    public GameObject m_curSkin;

    private void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        m_gameOverCG = GetComponent<CanvasGroup>();
        GameData.Instance.SetLayerShowOrHide(m_gameOverCG, 0, false);
        m_passLevelToggle = GameObject.Find("passLevelToggle").GetComponent<Toggle>();
        m_passLevelToggle.onValueChanged.AddListener(OnPassLevelToggleClick);
        m_achievementToggle = GameObject.Find("achievementToggle").GetComponent<Toggle>();
        m_achievementToggle.onValueChanged.AddListener(OnAchievementToggleClick);
        m_otherToggle = GameObject.Find("otherToggle").GetComponent<Toggle>();
        m_otherToggle.onValueChanged.AddListener(OnOtherToggleClick);
        m_scrollView = GameObject.Find("SkinScrollView").GetComponent<ScrollRect>();
        m_closeBtn.onClick.AddListener(OnCloseBtnClick);
        SkinDataInit();
    }

    /// <summary>
    /// Records keep their GameData order inside each list, and a SkinType other than Level,
    /// Achievement or Other is skipped and gets no tile.
    /// </summary>
    private void SkinDataInit()
    {
        m_levelSkinData = new List<XmlReader.SkinData>();
        m_achievementSkinData = new List<XmlReader.SkinData>();
        m_otherSkinData = new List<XmlReader.SkinData>();

        int arrayLength = GameData.Instance.m_dataSD.Length;
        for (int i = 0; i < arrayLength; i++)
        {
            if (GameData.Instance.m_dataSD[i].SkinType == "Level")
            {
                m_levelSkinData.Add(GameData.Instance.m_dataSD[i]);
            }
            else if (GameData.Instance.m_dataSD[i].SkinType == "Achievement")
            {
                m_achievementSkinData.Add(GameData.Instance.m_dataSD[i]);
            }
            else if (GameData.Instance.m_dataSD[i].SkinType == "Other")
            {
                m_otherSkinData.Add(GameData.Instance.m_dataSD[i]);
            }
        }

        ReadSkinDataContent();
    }

    /// <summary>
    /// A category with no records is skipped, leaving its content without tiles.
    /// </summary>
    private void ReadSkinDataContent()
    {
        if (m_levelSkinData.Count > 0)
        {
            InstantiateSkinImg(m_levelSkinData, m_levelContent);
        }

        if (m_achievementSkinData.Count > 0)
        {
            InstantiateSkinImg(m_achievementSkinData, m_achievementContent);
        }

        if (m_otherSkinData.Count > 0)
        {
            InstantiateSkinImg(m_otherSkinData, m_otherContent);
        }
    }

    private void InstantiateSkinImg(List<XmlReader.SkinData> skinData, RectTransform rectTransform)
    {
        foreach (XmlReader.SkinData data in skinData)
        {
            // Each clone is named skinImg plus the ID, which SkinImgManger later parses, and its
            // item image loads a sprite from Resources at UI/Skin/skin plus the ID; for ID 5 that
            // gives skinImg5 and UI/Skin/skin5. A missing resource leaves the sprite null.
            string skinImgName = string.Format("skinImg{0}", data.SkinID);
            GameObject clone = Instantiate(m_skinImg, rectTransform) as GameObject;
            clone.name = skinImgName;
            string path = string.Format("UI/Skin/skin{0}", data.SkinID);
            clone.transform.Find("item").GetComponent<Image>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        }
    }

    /// <summary>
    /// Only a call with true acts: the chosen content is shown, reset to (3, 0) and made the scroll
    /// view's content, while the other two are hidden; a call with false changes nothing.
    /// </summary>
    void OnPassLevelToggleClick(bool isOn)
    {
        if (isOn)
        {
            m_levelContent.gameObject.SetActive(true);
            m_levelContent.anchoredPosition = new Vector2(3, 0);
            m_scrollView.content = m_levelContent;
            m_achievementContent.gameObject.SetActive(false);
            m_otherContent.gameObject.SetActive(false);
        }
    }

    void OnAchievementToggleClick(bool isOn)
    {
        if (isOn)
        {
            m_achievementContent.gameObject.SetActive(true);
            m_achievementContent.anchoredPosition = new Vector2(3, 0);
            m_scrollView.content = m_achievementContent;
            m_levelContent.gameObject.SetActive(false);
            m_otherContent.gameObject.SetActive(false);
        }
    }

    void OnOtherToggleClick(bool isOn)
    {
        if (isOn)
        {
            m_otherContent.gameObject.SetActive(true);
            m_otherContent.anchoredPosition = new Vector2(3, 0);
            m_scrollView.content = m_otherContent;
            m_levelContent.gameObject.SetActive(false);
            m_achievementContent.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Reveals the panel with GameData's alpha 1 and true flag and resets all three contents to (3,
    /// 0), whichever tab is active.
    /// </summary>
    public void ShowLayer()
    {
        GameData.Instance.SetLayerShowOrHide(m_gameOverCG, 1, true);
        m_levelContent.anchoredPosition = new Vector2(3, 0);
        m_otherContent.anchoredPosition = new Vector2(3, 0);
        m_achievementContent.anchoredPosition = new Vector2(3, 0);
    }

    public void OnCloseBtnClick()
    {
        // Constructs a HongbaoMainUI without keeping it, then shows the last child of the sibling
        // StartBtnLevel and StartBtnEndless objects before hiding the panel.
        new HongbaoMainUI();
        transform.parent.Find("StartBtnLevel").transform.GetChild(transform.parent.Find("StartBtnLevel").transform.childCount - 1).gameObject.SetActive(true);
        transform.parent.Find("StartBtnEndless").transform.GetChild(transform.parent.Find("StartBtnEndless").transform.childCount - 1).gameObject.SetActive(true);
        GameData.Instance.SetLayerShowOrHide(m_gameOverCG, 0, false);
    }

    /// <summary>
    /// Called with true by a tile click and with false by PopLayer's play button.
    /// </summary>
    public void SetUnlockLayerActive(bool isShow)
    {
        m_unlockLayer.SetActive(isShow);
    }
}
