/*
 * Scene singleton that holds one PlayerRankInfoRecord with the latest rank, experience and
 * currency reward. SetRankRewardInfo overwrites all three fields, and GetRankRewardInfo hands back
 * that same object. The record is created in Start, so setting before Start finds no record.
 * Instance falls back to FindObjectOfType, and OnDisable clears it.
 */
using UnityEngine;

public class PlayerRankInfoRecord{

    public int rankNumber ;
    public int rankExpReward ;
    public int rankCurrencyReward;

    /// <summary>
    /// Every field starts at 0 until SetRankRewardInfo writes them.
    /// </summary>
    public PlayerRankInfoRecord() {

        rankCurrencyReward = 0;
        rankExpReward = 0;
        rankNumber = 0;
    
    }

}


public class RewardGetter : MonoBehaviour
{

    public PlayerRankInfoRecord rankInfoRecord;


    private static RewardGetter instance;

    public static RewardGetter Instance
    {
        get
        {
            if (!instance)
            {

                instance = FindObjectOfType(typeof(RewardGetter)) as RewardGetter;
                if (!instance)
                {

                    Debug.Log("Can not find RewardGetter instance");
                }
            }

            return instance;
        }
    }
    void Awake()
    {

        instance = this;
    }

    // Use this for initialization
    void Start () {

        rankInfoRecord = new PlayerRankInfoRecord();
        
    }

    void OnDisable()
    {
        instance = null;
    }

    public void SetRankRewardInfo(int rank, int exp, int currency) {


        rankInfoRecord.rankNumber = rank;
        rankInfoRecord.rankExpReward = exp;
        rankInfoRecord.rankCurrencyReward = currency;
    }

    /// <summary>
    /// The stored reference is returned, not a copy, so a caller sees any later SetRankRewardInfo
    /// and can change the shared record.
    /// </summary>
    public PlayerRankInfoRecord GetRankRewardInfo() {


        return rankInfoRecord;
    }
	
}
