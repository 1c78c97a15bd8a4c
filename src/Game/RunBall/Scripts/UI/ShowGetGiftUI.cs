/*
 * Reward result panel from "GiftWin". num 0 selects the skin view: controller c1 at 0, the icon
 * for seeVideoSkinId, that id made currentSkin, and "selectSkin" dispatched. Any other num selects
 * view 1, shows the amount and credits it with setMoney.
 */
using FairyGUI;
using UnityEngine;

namespace Game.RunBall.Scripts.UI
{
    public class ShowGetGiftUI : BaseSprite
    {
        private int index;
        public ShowGetGiftUI(int num = 0)
        {
            index = num;
            createUIAsync("Main_RunBall", "GiftWin", uiComplete);
        }

        private void uiComplete(object _data)
        {
            if (index == 0)
            {
                mainView.GetController("c1").selectedIndex = 0;



                mainView.GetChild("loader").asLoader.url = UIPackage.GetItemURL("Main_RunBall", "icon_" + UserManager.GetInst().seeVideoSkinId); ;
                mainView.GetChild("replayBtn2").onClick.Add(removeSelf);
                // seeVideoSkinId must hold digits here or int.Parse throws; GiftUI sets it before
                // constructing this panel.
                UserManager.GetInst().currentSkin = int.Parse(UserManager.GetInst().seeVideoSkinId);
                EventManager.GetInstance.DispatchEvent("selectSkin");
            } else
            {
                mainView.GetController("c1").selectedIndex = 1;


                mainView.GetChild("txt2").text = "获得" + index + "钻石";
                mainView.GetChild("replayBtn2").onClick.Add(removeSelf);
                UserManager.GetInst().setMoney(index);
            }
        }

        private void removeSelf(EventContext context)
        {
            dispose();
        }

    }
}
