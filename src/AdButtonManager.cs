/*
 * Relays button and ad outcomes to the ResultUI and TitleUI singletons: doubled and five-coin
 * rewards, setting gold, the gift button, and the two revive steps. It keeps no logic of its own
 * beyond these forwarding calls.
 */
using HyperCasual;
using UnityEngine;
public class AdButtonManager : MonoBehaviour
{
    private static AdButtonManager _instance;

    public static AdButtonManager Instance
    {
        get
        {
            if (_instance == null)
                _instance = new AdButtonManager();
            return _instance;
        }
    }

    public bool level_fail;
    public void level_failOw()
    {
    }

    #region  -------------------限时奖励触发--------------------
    public void Doublegoldcoins()
    {
        SingletonMonoBehaviour<ResultUI>.Instance.Doublegoldcoins();
    }

    public void Fivegoldcoins()
    {
        SingletonMonoBehaviour<ResultUI>.Instance.Fivegoldcoins();
    }
    #endregion

    #region ------------------幸运一掷------------------------
    public void IsDoublegoldcoins()
    {
        SingletonMonoBehaviour<ResultUI>.Instance.SetGold();
    }
    #endregion

    #region ------------------复活------------------------
    /// <summary>
    /// Revive takes two calls: IsFuHuo has TitleUI check whether the ad is ready, and
    /// FuHuoChenggong has it open the video.
    /// </summary>
    public void IsFuHuo()
    {
        SingletonMonoBehaviour<TitleUI>.Instance.isAdReady();
    }

    public void FuHuoChenggong()
    {
        SingletonMonoBehaviour<TitleUI>.Instance.OpenVideo();
    }
    #endregion
    #region 购买
    public void setGiftButton(bool value)
    {
        SingletonMonoBehaviour<ResultUI>.Instance.SetGiftButton(value);
    }
    #endregion
}
