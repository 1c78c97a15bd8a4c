/*
 * Game-over panel from "ReplayUI2". It hides three icons, shows the score passed in, records that
 * score with UserManager.setPoint and shows maxPoint; the home button disposes the panel and
 * dispatches "GameReplay".
 */
using FairyGUI;
using UnityEngine;

namespace Game.RunBall.Scripts.UI
{
    public class FailUI : BaseSprite
    {

        private string point;
        public FailUI(string point)
        {
            this.point = point;
            createUIAsync("Main_RunBall", "ReplayUI2", uiComplete);
        }

        private void uiComplete(object _data)
        {
            mainView.GetChild("pushIcon").visible = false;
            mainView.GetChild("pushIcon2").visible = false;
            mainView.GetChild("hutui").visible = false;

            mainView.GetChild("pointTxt").text = point;

            // point must parse as a float or float.Parse throws. maxPoint is read only after
            // setPoint has been given this score.
            UserManager.GetInst().setPoint(float.Parse(point));
            mainView.GetChild("maxPoint").text = "" + UserManager.GetInst().maxPoint;


            mainView.GetChild("homeBtn").onClick.Add(GameReplay);
        }

        /// <summary>
        /// 游戏再来一次
        /// </summary>
        /// <param name="context"></param>
        private void GameReplay(EventContext context)
        {
            dispose();
            EventManager.GetInstance.DispatchEvent("GameReplay");
        }
    }

}
