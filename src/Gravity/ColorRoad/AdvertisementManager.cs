using System;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The game's rewarded videos, answered from the app's ad SDK (ADManager): a video is available when
    /// the SDK last reported it ready (the flags InGameLevelController keeps in ADInstance). The SDK plays a
    /// video itself before the game asks for its reward here, so Show reports the end of a video that was
    /// available.
    /// </summary>
    public class AdvertisementManager
    {
        public static readonly AdvertisementManager Instance = new AdvertisementManager();

        public bool IsRewardVideoAvailable(string adSceneID)
        {
            switch (adSceneID)
            {
                case "pass_mfzs":
                    return ADInstance.Instance.IsPass_mfzs;
                case "double_fail_mfzs":
                    return ADInstance.Instance.IsDouble_fail;
                default:
                    return false;
            }
        }

        public void Show(string adSceneID, string itemAdsType, Action<AdsResult> resultCallback)
        {
            resultCallback(IsRewardVideoAvailable(adSceneID) ? AdsResult.Finished : AdsResult.Failed);
        }
    }
}
