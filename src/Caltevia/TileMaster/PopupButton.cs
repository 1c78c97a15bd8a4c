/*
 * Opens a home-screen popup only after an ad-readiness check answers. A click stores the chosen
 * scene name, subscribes to the ready success and fail events, and then asks the ad manager about
 * the placement. The pending flag and the scene name are static, so every instance shares them.
 */
using Caltevia;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Caltevia.TileMaster
{
    public class PopupButton : MonoBehaviour
    {
        [SerializeField]
        private ProjectConstants.Scenes popupScene;

        /// <summary>
        /// This flag is shared by all instances, so ReturnHomeOpem is dispatched once and not again
        /// until some instance is disabled and clears the flag.
        /// </summary>
        private static bool IsAds=false;
        private static bool ButAds =false;//判断是否接收视频
        /// <summary>
        /// Holds the scene name between the request and the success handler; a later click on any
        /// button overwrites it.
        /// </summary>
        private static string Scenr = "";
        public void OpenSpecifiedPopup()
        {
            Scenr = popupScene.ToString();
            Debug.Log("当前主页钻石按钮"+popupScene.ToString());
            EventManager.GetInstance.AddEventListener("home_mfzs_ready_success", Check_success);//视频准备成功事件
            EventManager.GetInstance.AddEventListener("home_mfzs_ready_fail", Check_fail);//视频准备失败事件
            ADManager.Instance.IsAdReady("home_mfzs");
            ButAds = true;
        }

        void OnEnable()
        {
            if (!IsAds) {
                IsAds = true;
                Debug.Log("当前主页钻石按钮当前主页钻石按钮当前主页钻石按钮当前主页钻石按钮当前主页钻石按钮");
                EventManager.GetInstance.DispatchEvent("ReturnHomeOpem", null);
            }
        }
        void OnDisable()
        {
            IsAds = false;
            // Disabling also drops both listeners, so a readiness answer that arrives afterwards
            // reaches no handler on this instance.
            EventManager.GetInstance.RemoveEventListener("home_mfzs_ready_success", Check_success);
            EventManager.GetInstance.RemoveEventListener("home_mfzs_ready_fail", Check_fail);
        }
        private void Check_success(object obj) {
            // The show event is reported on every success answer, even when no request is pending.
            ADManager.Instance.TJCustomEvent("onVideoShow", "gqfk_AD_home");
            Debug.Log("准备成功事件" + ButAds);
            if (ButAds)//接收到视频成功标识
            {
                Debug.Log("视频准备成功" + Scenr);
                // Only LivesPopup and IAP open a popup; any other stored name just clears the
                // pending flag. For example, a button set to IAP opens the IAP popup here.
                if ("LivesPopup" == Scenr)
                {
                    Debug.Log("钻石");
                    MonoSingleton<Caltevia.SceneManager>.Instance.OpenPopup(ProjectConstants.Scenes.LivesPopup);
                }
                else if(Scenr == "IAP"){
                    Debug.Log("体力");
                    MonoSingleton<Caltevia.SceneManager>.Instance.OpenPopup(ProjectConstants.Scenes.IAP);
                }
                ButAds = false;
            }
            //无论结果如何都移除事件
            EventManager.GetInstance.RemoveEventListener("home_mfzs_ready_success", Check_success);
            EventManager.GetInstance.RemoveEventListener("home_mfzs_ready_fail", Check_fail);
        }

        private void Check_fail(object obj)
        {
            // A failure opens nothing; it only clears the pending flag.
            if (ButAds)
            {
                Debug.Log("视频广告准备失败");
                ButAds = false;
            }
            //无论结果如何都移除事件
            EventManager.GetInstance.RemoveEventListener("home_mfzs_ready_success", Check_success);
            EventManager.GetInstance.RemoveEventListener("home_mfzs_ready_fail", Check_fail);
        }
    }
}
