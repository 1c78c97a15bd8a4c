/*
 * Shows m_mark whenever at least one skin has its NewItem flag set to "true" in PlayerPrefs,
 * recounting the flags every frame.
 */
using UnityEngine;
public class SkinTips : MonoBehaviour
{
    private int m_newItemCount = 0;
    public GameObject m_mark;
    // Update is called once per frame
    void Update()
    {
        m_newItemCount = GetNewItemCount();
        if(m_newItemCount > 0)
        {
            m_mark.SetActive(true);
        }
        else
        {
            m_mark.SetActive(false);
        }
    }

    private int GetNewItemCount()
    {
        int tempLength = GameData.Instance.m_dataSD.Length;
        string status;
        string newItem;
        m_newItemCount = 0;
        // Like GameData's unlock check, the loop starts at 1, so skin 0 never counts. The count is
        // rebuilt from zero on each call.
        for (int i = 1; i < tempLength; i++)
        {
            newItem = string.Format("NewItem{0}", i);
            status = PlayerPrefs.GetString(newItem, "false");
            if (status == "true")
            {
                m_newItemCount++;
            }
        }
        return m_newItemCount;
    }
}
