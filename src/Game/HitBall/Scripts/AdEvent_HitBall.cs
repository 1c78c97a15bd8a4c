/*
 * Wires the HitBall game to ad results by registering twelve static EventManager listeners for
 * three ad slots: revive ("level_fail_mfzs"), "dj" and "skin". Each slot has a readiness success
 * and failure and a playback success and failure. A readiness success logs onVideoShow and enables
 * that slot's UI entry (ButtonCanvas.hasVideo, the prop panel, the skin video button); a readiness
 * failure hides the entry or, for revive, goes straight to PostLose. A playback success logs
 * onVideoCompleted and onVideoFinish and grants the reward; a playback failure logs only
 * onVideoFinish and falls back to losing, videoFail or closing the skin panel.
 */
using UnityEngine;

namespace Game.HitBall.Scripts
{
    public class AdEvent_HitBall
    {
        public static void initEvent()
        {
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", checkFun1);
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", checkFun2);
            EventManager.GetInstance.AddEventListener("dj_mfzs_ready_success", checkFun3);
            EventManager.GetInstance.AddEventListener("dj_mfzs_ready_fail", checkFun4);
            EventManager.GetInstance.AddEventListener("skin_ready_success", checkFun5);
            EventManager.GetInstance.AddEventListener("skin_ready_fail", checkFun6);

            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", watchFun1);
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", watchFun2);
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_success", watchFun3);
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_fail", watchFun4);
            EventManager.GetInstance.AddEventListener("skin_video_success", watchFun5);
            EventManager.GetInstance.AddEventListener("skin_video_fail", watchFun6);
        }

        #region 视频准备结果

        private static void checkFun1(object _data)
        {
            ADManager.Instance.TJCustomEvent("onVideoShow", "ppdfk_AD_revive");
            // Setting this flag is the only readiness effect for revive. A readiness failure
            // leaves it alone and ends the round through PostLose instead.
            ButtonCanvas.hasVideo = true;
        }

        private static void checkFun2(object _data)
        {
            ButtonCanvas.Instance.PostLose();
        }

        private static void checkFun3(object _data)
        {
            ADManager.Instance.TJCustomEvent("onVideoShow", "ppdfk_AD_dj");
            // The prop panel stays visible only while a "dj" ad reports ready. Readiness failure
            // hides it.
            ButtonCanvas.Instance.propPanel.SetActive(true);
        }

        private static void checkFun4(object _data)
        {
            ButtonCanvas.Instance.propPanel.SetActive(false);
        }
        private static void checkFun5(object _data)
        {
            ADManager.Instance.TJCustomEvent("onVideoShow", "ppdfk_AD_skin");
            // The skin panel's video button follows readiness in the same way: true on success,
            // false on failure.
            SkinManager_HitBall.Instance.setBtnVideo(true);
        }

        private static void  checkFun6(object _data)
        {
            SkinManager_HitBall.Instance.setBtnVideo(false);
        }
        #endregion

        #region 观看视频结果
        private static void watchFun1(object _data)
        {
            // The game is revived before the analytics calls, so gameplay resumes even if
            // reporting does nothing.
            ButtonCanvas.Instance.ReviveGame();
            ADManager.Instance.TJCustomEvent("onVideoCompleted", "ppdfk_AD_revive");
            ADManager.Instance.TJCustomEvent("onVideoFinish", "ppdfk_AD_revive");
        }

        private static void watchFun2(object _data)
        {
            // A failed revive video ends the round exactly as an unready revive ad does.
            ButtonCanvas.Instance.PostLose();
            ADManager.Instance.TJCustomEvent("onVideoFinish", "ppdfk_AD_revive");
        }

        private static void watchFun3(object _data)
        {
            ADManager.Instance.TJCustomEvent("onVideoCompleted", "ppdfk_AD_dj");
            ADManager.Instance.TJCustomEvent("onVideoFinish", "ppdfk_AD_dj");
            PropManager.Instance.videoReward();
        }

        private static void watchFun4(object _data)
        {
            // PropManager gets videoFail rather than videoReward, so no prop is granted.
            PropManager.Instance.videoFail();
            ADManager.Instance.TJCustomEvent("onVideoFinish", "ppdfk_AD_dj");
        }

        private static void watchFun5(object _data)
        {
            ADManager.Instance.TJCustomEvent("onVideoCompleted", "ppdfk_AD_skin");
            ADManager.Instance.TJCustomEvent("onVideoFinish", "ppdfk_AD_skin");
            SkinManager_HitBall.Instance.rewardSkin();
        }

        private static void watchFun6(object _data)
        {
            // On a failed skin video the panel closes and no skin is granted.
            SkinManager_HitBall.Instance.closeSkinPanel();
            ADManager.Instance.TJCustomEvent("onVideoFinish", "ppdfk_AD_skin");
        }
        #endregion
    }
}
