/*
 * Free-skin offer. On load it stores hasCanGetSkin() in UserManager.seeVideoSkinId and shows that
 * skin's icon. The button requests the "skin" rewarded ad and disposes the panel at once, without
 * waiting for the ad's result; the close button only disposes.
 */
using FairyGUI;
using UnityEngine;

namespace Game.RunBall.Scripts.UI
{
    public class SkinGiftUI : BaseSprite
    {
        public SkinGiftUI()
        {
            createUIAsync("Main_RunBall", "FreeGiftOld", uiComplete);


        }

        private void uiComplete(object _data)
        {
            UserManager.GetInst().seeVideoSkinId = UserManager.GetInst().hasCanGetSkin();
            mainView.GetChild("loader").asLoader.url = UIPackage.GetItemURL("Main_RunBall", "icon_" + UserManager.GetInst().seeVideoSkinId);

            mainView.GetChild("btn").onClick.Add(seeVideo);
            mainView.GetChild("closeBtn").onClick.Add(removeSelf);
        }

        private void removeSelf(EventContext context)
        {
            dispose();
        }

        private void seeVideo(EventContext context)
        {
            ADManager.Instance.OpenAd("skin");
            dispose();
        }
    }
}
