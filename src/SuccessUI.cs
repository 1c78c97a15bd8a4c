/*
 * Shows the level-complete screen. Construction opens the win ad. Once the layout loads, it resets
 * skins, notifies listeners, places a native ad and wires two buttons. Both buttons close that
 * native ad and play a click sound before dispatching ShowMain or NextLevel, which UIManager
 * handles.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SuccessUI : BaseSprite
{
    public SuccessUI()
    {
        ADManager.Instance.OpenAd("game_win");
        createUIAsync("Main", "SuccessUI", uiComplete);
    }

    void uiComplete(object _data)
    {
        ////过关将所有皮肤退回初始默认值0.
        SaveDataManager.Instance.EmptySkin();
        EventManager.GetInstance.DispatchEvent("SetXiIndex", null);

        EventManager.GetInstance.DispatchEvent("UpdateAbsorb", null);


        // English mode uses a fixed placement. Otherwise the size and position of image n4 are
        // passed, with the same 640×1136 reference size that UIManager sets on GRoot.
        if (SetLanguage.Instance.Language)
        {
            Debug.Log("英文的原生广告");
            ADManager.Instance.NativeADAdapter("yuans", 614, 500, 10, 180, 640, 1136);
        }
        else
        {
            GImage NativeBG = mainView.GetChild("n4").asImage;
            float GameWidth = NativeBG.x;
            float GameHigth = NativeBG.y;
            ADManager.Instance.NativeADAdapter("yuans", (int)NativeBG.width, (int)NativeBG.height, (int)GameWidth, (int)GameHigth, 640, 1136);
        }


        mainView.GetChild("nextBtn").onClick.Add(onNextLevel);
        mainView.GetChild("backHome").onClick.Add(onBackHome);
    }

    void onBackHome(EventContext context)
    {
        ADManager.Instance.CloseAd("yuans");
        SaveBallAudio.Instance.PlayAudioBut();
        // ShowMain with true makes UIManager load the saved level scene rather than reload the
        // current one.
        EventManager.GetInstance.DispatchEvent("ShowMain", true);
    }

    void onNextLevel(EventContext context)
    {
        ADManager.Instance.CloseAd("yuans");
        SaveBallAudio.Instance.PlayAudioBut();
        EventManager.GetInstance.DispatchEvent("NextLevel", null);
    }
}
