/*
 * In-game panel offering one paid boost. speedBtn is shown when money is at least 50 and hidden
 * again after 3 seconds; clicking it hides the button, charges 50 through setMoney(-50) and
 * dispatches "setWudi".
 */
using FairyGUI;
using UnityEngine;

namespace Game.RunBall.Scripts.UI
{
    public class FightUI : BaseSprite
    {
        public FightUI()
        {
            createUIAsync("Main_RunBall", "FightUI", uiComplete);
        }

        private void uiComplete(object _data)
        {
            mainView.GetChild("slowBtn").visible = false;
            mainView.GetChild("wudiBtn").visible = false;
            mainView.GetChild("dunBtn").visible = false;
            // Below 50 the button keeps its packaged visibility, yet the click handler is added
            // either way.
            if (UserManager.GetInst().money >= 50)
            {
                mainView.GetChild("speedBtn").visible = true;
            }
            mainView.GetChild("speedBtn").onClick.Add(setWudi);


            doOnce(3f, removeTip);
        }

        void removeTip(object param)
        {
            mainView.GetChild("speedBtn").visible = false;
        }

        private void setWudi(EventContext context)
        {
            mainView.GetChild("speedBtn").visible = false;
            UserManager.GetInst().setMoney(-50);
            EventManager.GetInstance.DispatchEvent("setWudi", null);
        }
    }
}
