/*
 * Prize wheel unlocked by a rewarded ad: the button opens the "rotary_mfzs" ad, and only the
 * "rotary_mfzs_video_success" event starts a spin. playGift draws a stop angle, rotate speeds the
 * wheel up frame by frame until 5400 degrees, and a 2-second tween then eases it onto that angle.
 * completeTween turns the angle's index into a reward panel. The event listener added in the
 * constructor is removed only by the close button.
 */
using FairyGUI;
using System.Collections.Generic;
using DG.Tweening;
using DW;
using UnityEngine;

namespace Game.RunBall.Scripts.UI
{
    public class GiftUI : BaseSprite
    {
        private bool isRotate = false;
        private int rotationValue = 0;
        private int finalRotation;

        private int giftId;


        private int rotateDelay = 1;
        public GiftUI()
        {
            createUIAsync("Main_RunBall", "GiftView", uiComplete);
            EventManager.GetInstance.AddEventListener("rotary_mfzs_video_success", playGift);
        }

        void playGift(object _data)
        {
            mainView.GetChild("btn").touchable = false;
            rotateDelay = 0;

            // Angles and weights are paired by index, and the weights total 100. giftId is the
            // index of the drawn angle, which completeTween maps to a reward, so reordering one
            // list means reordering the other and the reward branches too.
            List<int> probability = new List<int> { -315, -135, -45, -225, 0, 90, 180, 270 };
            List<int> weight = new List<int> { 50, 25, 10, 5, 3, 3, 2, 2 };
            mainView.GetController("c1").selectedIndex = 1;
            mainView.GetChild("videoNum").visible = false;
            // The spin resumes from the wheel's current angle, reduced modulo 360 and truncated to
            // an int.
            rotationValue = ((int)(mainView.GetChild("n0") as GComponent).rotation) % 360;
            isRotate = true;

            finalRotation = MathUtil.randomArrayByValue(probability, weight);
            giftId = probability.IndexOf(finalRotation);
            doFrame(rotate);
        }

        void rotate(object _data)
        {
            if (isRotate)
            {
                rotationValue += rotateDelay;
                // The step grows one degree per frame up to 60. Starting from 0, the first 60
                // frames cover 0+1+…+59 = 1770 degrees, and the remaining 3630 to reach 5400 take
                // about 61 more frames.
                if(rotateDelay < 60) rotateDelay++;
                mainView.GetChild("n0").rotation = rotationValue;

                if (rotationValue >= 5400)
                {
                    isRotate = false;

                    // The target is 17 full turns plus the drawn angle, e.g. -135 gives 6120 - 135
                    // = 5985. Even the smallest target, 5805, lies beyond any point where the
                    // manual spin can stop.
                    var allValue = 360 * 17 + finalRotation;

                    Tweener _tweener = DOTween.To(() => rotationValue, x => rotationValue = x, allValue, 2f);
                    _tweener.OnUpdate(() => UpdateTween(rotationValue));
                    _tweener.OnComplete(() => completeTween());
                }
            }
        }

        private void completeTween()
        {
            // Indices 0–3 pass 20, 50, 100 and 250 to ShowGetGiftUI, which credits them with
            // setMoney. Indices 4–7 store skin ids "10" to "13" in seeVideoSkinId, apply them with
            // setSkin, and open ShowGetGiftUI with its default 0, which reads that id back.
            if (giftId == 0)
            {
                new ShowGetGiftUI(20);
            }
            else if (giftId == 1)
            {
                new ShowGetGiftUI(50);
            }
            else if (giftId == 2)
            {
                new ShowGetGiftUI(100);
            }
            else if (giftId == 3)
            {
                new ShowGetGiftUI(250);
            }
            else if (giftId == 4)
            {
                UserManager.GetInst().seeVideoSkinId = "10";
                UserManager.GetInst().setSkin(UserManager.GetInst().seeVideoSkinId);
                new ShowGetGiftUI();

            }
            else if (giftId == 5)
            {
                UserManager.GetInst().seeVideoSkinId = "11";
                UserManager.GetInst().setSkin(UserManager.GetInst().seeVideoSkinId);
                new ShowGetGiftUI();
            }
            else if (giftId == 6)
            {
                UserManager.GetInst().seeVideoSkinId = "12";
                UserManager.GetInst().setSkin(UserManager.GetInst().seeVideoSkinId);
                new ShowGetGiftUI();
            }
            else if (giftId == 7)
            {
                UserManager.GetInst().seeVideoSkinId = "13";
                UserManager.GetInst().setSkin(UserManager.GetInst().seeVideoSkinId);
                new ShowGetGiftUI();
            }
        }

        private void UpdateTween(float number)
        {
            mainView.GetChild("n0").rotation = number;
        }

        private void uiComplete(object _data)
        {
            mainView.GetChild("n48").visible = false;
            mainView.GetChild("btn").onClick.Add(seeVideo);
            mainView.GetChild("CloseBtn").onClick.Add(removeSelf);
            mainView.GetController("c1").selectedIndex = 1;
            mainView.GetChild("videoNum").text = "X1";
        }

        private void removeSelf(EventContext context)
        {
            EventManager.GetInstance.RemoveEventListener("rotary_mfzs_video_success", playGift);
            dispose();
        }

        private void seeVideo(EventContext context)
        {
            ADManager.Instance.OpenAd("rotary_mfzs");
        }
    }
}
