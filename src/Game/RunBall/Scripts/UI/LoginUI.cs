/*
 * Start screen. After setting FairyGUI's design resolution it loads "LoginUI", shows maxPoint and
 * wires three inputs: touching bg dispatches "RunGame", skinBtn opens SkinUI_RunBall and re-adds
 * the shared SimpleMoney bar with setTop, and backBtn returns to the main scene, tearing down the
 * ad manager, this panel and the money bar.
 */
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Game.RunBall.Scripts.UI
{
    public class LoginUI : BaseSprite
    {
        private SimpleMoney simplemoney;
        private bool isSkinAD;
        public LoginUI(SimpleMoney tt, bool isAD)
        {
            simplemoney = tt;
            isSkinAD = isAD;
            Debug.Log("xxxxxxxffffffffff");
            // 750×1334 is the design size FairyGUI scales content from; it is set before the view
            // is created.
            GRoot.inst.SetContentScaleFactor(750, 1334);
            createUIAsync("Main_RunBall", "LoginUI", uiComplete);

        }

        private void uiComplete(object _data)
        {
            ADManager.Instance.IsAdReady("skin");
            ADManager.Instance.IsAdReady("rotary_mfzs");


            // PlayerPrefs.GetInt returns 0 for a missing key, so backBtn stays visible unless
            // SceneIndex was stored as 1.
            if(PlayerPrefs.GetInt("SceneIndex") == 1)
            {
                mainView.GetChild("backBtn").visible = false;
            }

            // The image is optional; n74 keeps its packaged content when the resource is missing.
            Texture2D outTexture2D = Resources.Load<Texture2D>("qqcj");
            if (outTexture2D != null)
            {
                mainView.GetChild("n74").asImage.texture = new FairyGUI.NTexture(outTexture2D);
            }



            mainView.GetController("c2").selectedIndex = 1;
            mainView.GetChild("bg").onTouchBegin.Add(BeginGame);
            mainView.GetChild("skinBtn").onClick.Add(OpenSkin);
            mainView.GetChild("backBtn").onClick.Add(BackMenu);
            mainView.GetChild("maxPoint").text = "" + UserManager.GetInst().maxPoint;
            

        }

        /// <summary>
        /// SceneManager.LoadScene completes at the end of the frame, so the Destroy and dispose
        /// calls after it still run in the current scene.
        /// </summary>
        private void BackMenu(EventContext context)
        {
            EventManager.GetInstance.DispatchEvent("OnBackMenu");
            ADManager.Dispose();
            AndroidManager.FinishLevel("qqkp", "");
            ADManager.Instance.CloseAd("banner");
            SceneManager.LoadScene("Game/MainScene/AllGaneMainScene");
            Object.Destroy(GameObject.Find("ADManager"));
            dispose();
            simplemoney.removeSelf();
        }

        private void OpenSkin(EventContext context)
        {
            new SkinUI_RunBall(isSkinAD);
            simplemoney.setTop();
        }

        private void BeginGame(EventContext context)
        {
            EventManager.GetInstance.DispatchEvent("RunGame");
        }
    }
}
