/*
 * Each time the cell is enabled, it refreshes its mask, new-tip and selected marks from
 * PlayerPrefs. A click reports its index to SkinManager_HitBall, then shows the use button for an
 * owned skin and the video button otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 皮肤面板的格子 item&lt;index&gt;：有没有这个皮肤（mask）、是不是新的（tip）从 PlayerPrefs 读；
/// 点一下选中它，有就能使用，没有就看视频解锁。
/// </summary>
public class SkinItem_HitBall : MonoBehaviour
{
    public int index;

    private void OnEnable()
    {
        transform.Find("mask").gameObject.SetActive(!SkinManager_HitBall.GetBool("ItemIsHave" + index));
        transform.Find("tip").gameObject.SetActive(SkinManager_HitBall.GetBool("ItemIsNew" + index));
        // With no saved choice, skin 0 counts as the selected one.
        transform.Find("select").gameObject.SetActive(index == PlayerPrefs.GetInt("CurSelectSkinIndex", 0));
    }

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(itemClick);
    }

    private void itemClick()
    {
        SkinManager_HitBall.Instance.setItemSelect(index);
        transform.Find("select").gameObject.SetActive(true);
        bool have = SkinManager_HitBall.GetBool("ItemIsHave" + index);
        SkinManager_HitBall.Instance.btnUse.SetActive(have);
        SkinManager_HitBall.Instance.btnVideo.SetActive(!have);
    }
}
