/*
 * Wires the FallBall game to ad results by registering static handlers on the shared EventManager
 * for two ad slots, the revive slot ("level_fail_mfzs") and the "dj" slot. Each slot has a
 * readiness result (checkFun handlers) and a playback result (watchFun handlers), and every
 * handler ignores its payload. Readiness handlers set GameManager flags such as isCdReadey and
 * CanRebirth, or open rebirthUI or FailUI_FallBall. Playback handlers report the outcome through
 * ADManager.TJCustomEvent, restart the "BG" sound, and for a successful "dj" video pick the reward
 * from GameManager.CDTYPE. initEvent has to run before these events are dispatched, or nothing
 * reacts to them.
 */
using UnityEngine;

namespace Game.FallBall.Game.Scripts
{
    public class AdEvent_FallBall
    {
        /// <summary>
        /// Registers eight listeners, one per event name: four readiness results and four playback
        /// results, split across the two slots.
        /// </summary>
        public static void initEvent()
        {
            Debug.Log("aaaAdEvent_FallBallinitEvent");
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_success", checkFun1);
            EventManager.GetInstance.AddEventListener("dj_mfzs_ready_success", checkFun2);
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_ready_fail", checkFun3);
            EventManager.GetInstance.AddEventListener("dj_mfzs_ready_fail", checkFun4);

            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", watchFun1);
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_success", watchFun2);
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_fail", watchFun3);
            EventManager.GetInstance.AddEventListener("dj_mfzs_video_fail", watchFun4);
        }

        private static void watchFun4(object _data)
        {
            //观看失败
            Debug.Log("aaaAdEvent_FallwatchFun4");
            // A failed "dj" video only logs onVideoFinish and restores the music. It logs no
            // onVideoCompleted and changes no CDTYPE-driven UI.
            ADManager.Instance.TJCustomEvent("onVideoFinish", "qqdl_AD_dj");

            SoundManager._soundManager.play("BG");
        }

        private static void watchFun3(object _data)
        {
            Debug.Log("aaaAdEvent_FallwatchFun3");
            // A failed revive video restarts the game flag and clears isEnterStop, as the success
            // path does, but then opens the fail screen instead of continuing.
            GameManager._gameManager.GameStarted = true;
            FailUI_FallBall._Instance.show();
            SoundManager._soundManager.play("BG");
            GameManager.isEnterStop = false;
            ADManager.Instance.TJCustomEvent("onVideoFinish", "qqdl_AD_revive");
        }

        private static void watchFun2(object _data)
        {
            Debug.Log("aaaAdEvent_FallwatchFun2");
            ADManager.Instance.TJCustomEvent("onVideoCompleted", "qqdl_AD_dj");
            ADManager.Instance.TJCustomEvent("onVideoFinish", "qqdl_AD_dj");
            Debug.Log("wwwwwwwwwwwwwwwwwwffffffffffffffffffffffffffff2");
            // CDTYPE chooses the reward, and each check is a separate if. A value other than 0, 1,
            // 10–14 or 20 gets only the two analytics calls and no music restart.
            if (GameManager.CDTYPE == 0)
            {
                GameUI._Instance.cdFull();
                SoundManager._soundManager.play("BG");
            }
            if (GameManager.CDTYPE == 1)
            {
                GameUI._Instance.coolDownCdfull();
                SoundManager._soundManager.play("BG");
            }
            if (GameManager.CDTYPE == 10)
            {
                GameUI._Instance.watchVDDiamondNum(WinUI._Instance.Tex_diamondNum,WinUI._Instance.btn_watchVideo);
                // The label is overwritten with the winnings times the chosen multiplier. For
                // example, winTotaldiamondNum 30 with rewardNums[rewardNumIndex] = 3 shows "90".
                WinUI._Instance.Tex_diamondNum.text = (GameManager.winTotaldiamondNum * GameManager.rewardNums[GameManager.rewardNumIndex]).ToString();
                WinUI._Instance.hideBtn_watchVideo();
                SoundManager._soundManager.play("BG");
            }
            if (GameManager.CDTYPE == 11)
            {
                // Codes 11 and 12 differ only in the argument passed to GetGiftUI.show, 0 or 1.
                // Both hide the win screen's video button.
                GetGiftUI._Instance.show(0);
                WinUI._Instance.hideBtn_watchVideo();
                SoundManager._soundManager.play("BG");
            }
            if (GameManager.CDTYPE == 12)
            {
                GetGiftUI._Instance.show(1);
                WinUI._Instance.hideBtn_watchVideo();
                SoundManager._soundManager.play("BG");
            }
            if (GameManager.CDTYPE == 13)
            {
                // Codes 13 and 14 mirror 11 and 12 but hide the fail screen's button instead of
                // the win screen's.
                FailUI_FallBall._Instance.hideBtn_watchVideo();
                GetGiftUI._Instance.show(0);
                SoundManager._soundManager.play("BG");
            }
            if (GameManager.CDTYPE == 14)
            {
                GetGiftUI._Instance.show(1);
                FailUI_FallBall._Instance.hideBtn_watchVideo();
                SoundManager._soundManager.play("BG");
            }
            if (GameManager.CDTYPE == 20)
            {
                // Code 20 closes FreeCardUI before opening GetGiftUI with argument 10.
                FreeCardUI._Instance.hide();
                GetGiftUI._Instance.show(10);
                SoundManager._soundManager.play("BG");
            }
        }

        private static void watchFun1(object _data)
        {
            //复活
            Debug.Log("aaaAdEvent_FallwatchFun1");
            // A successful video logs both onVideoCompleted and onVideoFinish, while the failure
            // handlers log only onVideoFinish. The analytics therefore separate finished views
            // from rewarded ones.
            ADManager.Instance.TJCustomEvent("onVideoCompleted", "qqdl_AD_revive");
            ADManager.Instance.TJCustomEvent("onVideoFinish", "qqdl_AD_revive");
            GameManager._gameManager.GameStarted = true;
            SoundManager._soundManager.play("BG");
            GameManager.isEnterStop = false;
        }

        private static void checkFun4(object _data)
        {
            Debug.Log("aaaAdEvent_FallcheckFun4");
            // For CDTYPE 0 or 1, a failed "dj" readiness clears isCdReadey. For CDTYPE 2 the flag
            // is set true on failure as well as on success.
            if ((GameManager.CDTYPE == 0) || (GameManager.CDTYPE == 1))
            {
                GameManager.isCdReadey = false;
            }

            if (GameManager.CDTYPE == 2)
            {
                GameManager.isCdReadey = true;
            }
        }

        private static void checkFun3(object _data)
        {
            Debug.Log("aaaAdEvent_FallcheckFun3");
            // When the revive ad is not ready, no rebirth countdown is offered and the fail screen
            // opens directly.
            FailUI_FallBall._Instance.show();
        }

        private static void checkFun2(object _data)
        {
            // onVideoShow is logged as soon as readiness succeeds, before any playback.
            ADManager.Instance.TJCustomEvent("onVideoShow", "qqdl_AD_dj");
            Debug.Log("aaaAdEvent_FallcheckFun2");
            if ((GameManager.CDTYPE == 0) || (GameManager.CDTYPE == 1))
            {
                GameManager.isCdReadey = true;

                GameUI._Instance.showjiaImg();
            }

            if (GameManager.CDTYPE == 2)
            {
                GameManager.isCdReadey = true;
            }
        }

        private static void checkFun1(object _data)
        {
            ADManager.Instance.TJCustomEvent("onVideoShow", "qqdl_AD_revive");
            Debug.Log("aaaAdEvent_FallcheckFun1");
            // The countdown is reset to 10 before show() and play(), so each ready event starts a
            // full countdown. CanRebirth is cleared at the same moment.
            rebirthUI._Instance.countDown = 10;
            rebirthUI._Instance.show();
            rebirthUI._Instance.play();
            rebirthUI.runFlag = true;
            GameManager.CanRebirth = false;
        }
    }
}
