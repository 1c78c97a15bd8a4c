/*
 * Money counter bar. On load it shows UserManager.money, sits at y 150, hides itself when
 * GameDefines.isBanhao is set, and listens for "refreshMoney" to redraw the number. removeSelf
 * disposes the view and drops that listener, and setTop re-adds the view to the "Sprite" layer.
 */
using FairyGUI;
using UnityEngine;

namespace Game.RunBall.Scripts.UI
{
    public class SimpleMoney : BaseSprite
    {
        public SimpleMoney(int num = 0)
        {
            createUIAsync("Main_RunBall", "simpleMoney", uiComplete);
        }

        private void uiComplete(object _data)
        {
            EventManager.GetInstance.AddEventListener("refreshMoney", refreshMoney);
            mainView.GetChild("num").text = "" + UserManager.GetInst().money;
            mainView.y = 150;
            if (GameDefines.isBanhao)
            {
                mainView.visible = false;
            }
        }


        private void refreshMoney(object _data)
        {
            mainView.GetChild("num").text = "" + UserManager.GetInst().money;
        }

        public void setTop()
        {
            LayerManager.getInst().getLayer("Sprite").AddChild(mainView);
        }

        public void removeSelf()
        {
            dispose();
            EventManager.GetInstance.RemoveEventListener("refreshMoney", refreshMoney);
        }

    }
}
