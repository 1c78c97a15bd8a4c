/*
 * Keeps the player's coin count in PlayerPrefs under "Gold", with 50 used when the key is absent.
 * Each method reads or writes PlayerPrefs directly, so the value is shared by every instance and
 * survives scene loads; m_gold only holds the last value read by GetGold.
 */
using UnityEngine;

public class GoldManager : MonoBehaviour
{
    //得到实例
    public static GoldManager Instance
    {

        get
        {
            if (_instance == null)
            {
                _instance = new GoldManager();
            }
            return _instance;
        }
    }

    //静态对象
    private static GoldManager _instance;

    //金币个数
    private int m_gold;

    private void Awake()
    {
        // Each Awake points Instance at the newest scene component.
        _instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// 获取金币数量
    /// </summary>
    public int GetGold()
    {
        m_gold = PlayerPrefs.GetInt("Gold", 50);
        return m_gold;
    }

    /// <summary>
    /// 设置数值
    /// </summary>
    public void SetGold(int num)
    {
        PlayerPrefs.SetInt("Gold", num);
    }

    /// <summary>
    /// 增加num数值
    /// </summary>
    public void AddGold(int num)
    {
        //加上之前的数值
        num = PlayerPrefs.GetInt("Gold", 50) + num;
        PlayerPrefs.SetInt("Gold", num);
    }
  
    /// <summary>
    /// 减去num数值
    /// </summary>
    public void DecreaseGold(int num)
    {
        int tmpNum = PlayerPrefs.GetInt("Gold", 50);
        // Example: with 30 stored and num 50, nothing is written and a message is logged. With 50
        // and 50 the result is 0, which is allowed.
        if (tmpNum >= num)
        {
            tmpNum = tmpNum - num;
            PlayerPrefs.SetInt("Gold", tmpNum);
        }
        else
        {
            Debug.Log("GoldManager:sorry your gold is not enough!");
        }
    }
}
