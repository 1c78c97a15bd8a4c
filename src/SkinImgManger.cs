/*
 * Keeps one skin tile's lock, new mark and selected mark in step with stored player data,
 * re-reading that data every frame through Update. On click it hands the tile's parent and skin ID
 * to SkinManger and opens the unlock layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkinImgManger : MonoBehaviour
{
    private Transform m_newMark;
    private Transform m_mark;
    private Transform m_lock;

    private Button m_btn;

    private int m_skinID;

    // Use this for initialization
    private void Start()
    {
        m_btn = GetComponent<Button>();
        m_btn.onClick.AddListener(OnButtonClick);
        m_newMark = transform.Find("new");
        m_mark = transform.Find("mark");
        m_lock = transform.Find("lock");

        string strID = transform.parent.name;

        // The ID is the parent name after its first seven characters, matching the skinImg plus ID
        // names SkinManger gives its clones; skinImg12 yields 12.
        if (strID.Substring(7) != null)
        {
            m_skinID = int.Parse(strID.Substring(7));
        }
        else
        {
            Debug.Log("SkinImgManger:get skinID faild!");
        }

        SkinAttributeInit();
    }

    private void SkinAttributeInit()
    {
        string unlockStatus = PlayerPrefs.GetString(string.Format("UnlockStatus{0}", m_skinID), "close");
        string newItem = PlayerPrefs.GetString(string.Format("NewItem{0}", m_skinID), "false");

        // Skin 0 and skins stored as open lose their lock, and nothing here turns a lock back on.
        if (m_skinID == 0)
        {
            m_lock.gameObject.SetActive(false);
        }
        else if (unlockStatus == "open")
        {
            m_lock.gameObject.SetActive(false);
        }

        if (newItem == "false")
        {
            // The Vector4 converts to a Color, so alpha 0 makes the mark invisible, while 255 is
            // clamped to full opacity.
            m_newMark.GetComponent<Image>().color = new Vector4(255, 255, 255, 0);
        }

        if (PlayerPrefs.GetInt("CurSkinID", 0) != m_skinID)
        {
            m_mark.GetComponent<Image>().color = new Vector4(255, 255, 255, 0);
        }
        else
        {
            m_mark.GetComponent<Image>().color = new Vector4(255, 255, 255, 255);
        }
    }

    // Update is called once per frame
    private void Update()
    {
        SkinAttributeInit();
    }

    private void OnButtonClick()
    {
        SkinManger.Instance.m_curSkin = transform.parent.gameObject;
        SkinManger.Instance.m_curSkinID = m_skinID;
        SkinManger.Instance.SetUnlockLayerActive(true);
    }
}
