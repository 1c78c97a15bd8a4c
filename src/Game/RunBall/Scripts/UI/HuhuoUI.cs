/*
 * Revive offer shown after a loss. It displays the score passed in and maxPoint, replayBtn opens
 * the "level_fail_mfzs" rewarded ad, and tapping bg declines. A successful ad disposes the panel
 * and dispatches "GameFuhuo"; declining disposes it and dispatches "showFailUI".
 */
using FairyGUI;
using UnityEngine;

namespace Game.RunBall.Scripts.UI
{
    public class HuhuoUI : BaseSprite
    {
        private string point;
        public HuhuoUI(string point)
        {

            this.point = point;
            createUIAsync("Main_RunBall", "ReLiveUI", uiComplete);
        }

        private void uiComplete(object _data)
        {

            mainView.GetChild("pushIcon").visible = false;
            mainView.GetChild("pushIcon2").visible = false;
            mainView.GetChild("n31").visible = false;
            mainView.GetChild("hutui").visible = false;

            mainView.GetChild("pointTxt").text = point;
            mainView.GetChild("maxPoint").text = "" + UserManager.GetInst().maxPoint;


            mainView.GetChild("replayBtn").onClick.Add(seeVideo);
            mainView.GetChild("bg").onClick.Add(showFail);


            // The listener is registered only once the view exists and is removed on both exits,
            // so a later success event for this ad cannot revive again after the panel is gone.
            EventManager.GetInstance.AddEventListener("level_fail_mfzs_video_success", gameFuhuo);
        }

        private void gameFuhuo(object _data)
        {
            EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", gameFuhuo);
            dispose();
            EventManager.GetInstance.DispatchEvent("GameFuhuo");
        }

        private void showFail(EventContext context)
        {
            EventManager.GetInstance.RemoveEventListener("level_fail_mfzs_video_success", gameFuhuo);
            dispose();
            EventManager.GetInstance.DispatchEvent("showFailUI");
        }

        private void seeVideo(EventContext context)
        {
            ADManager.Instance.OpenAd("level_fail_mfzs");
        }
    }
}
