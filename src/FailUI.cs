/*
 * Shows the game-over screen. The constructor calls EmptySkin, opens the PayManager.PlaqueAd ad
 * and loads "FailUI". On load it dispatches SetXiIndex and UpdateAbsorb and places the native ad
 * "yuans": when SetLanguage.Instance.Language is set it uses fixed numbers and loader n20 gets
 * "wz_sb", otherwise it takes image n4's size and position. Replay and home only play the button
 * sound and dispatch events. dispose closes both ads.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using LitJson;
using FairyGUI;
using UnityEngine.SceneManagement;

/// <summary>
/// 游戏失败
/// </summary>
public class FailUI : BaseSprite
{
    public FailUI()
    {
        SaveDataManager.Instance.EmptySkin();
        Debug.Log("失败" + PayManager.PlaqueAd);
        ADManager.Instance.OpenAd(PayManager.PlaqueAd);
        createUIAsync("Main", "FailUI", uiComplete,false,"Sprite",true);
    }

    void uiComplete(object _data)
    {
        // Spending a charge comes before UpdateAbsorb so the counts it shows are already
        // decremented.
        EventManager.GetInstance.DispatchEvent("SetXiIndex", null);
        EventManager.GetInstance.DispatchEvent("UpdateAbsorb", null);
        Debug.Log("打开失败界面");
        if (SetLanguage.Instance.Language)
        {
            mainView.GetChild("n20").asLoader.url = UIPackage.GetItemURL("Main", "wz_sb");
            Debug.Log("英文的原生广告");
            ADManager.Instance.NativeADAdapter("yuans", 614, 500, 10, 180, 640, 1136);
        }
        else
        {
            GImage i = mainView.GetChild("n4").asImage;
            float x = i.x;
            float y = i.y;
            ADManager.Instance.NativeADAdapter("yuans", (int)i.width, (int)i.height, (int)x, (int)y, 640, 1136);

        }

        mainView.GetChild("replayBtn").onClick.Add(onReplay);
        mainView.GetChild("backHome").onClick.Add(onBackHome);
        Debug.Log(mainView.GetChild("n4").position);
    }

    void onBackHome(EventContext context)
    {
        SaveBallAudio.Instance.PlayAudioBut();
        EventManager.GetInstance.DispatchEvent("ShowMain", false);
    }

    public override void dispose()
    {
        // The base view is disposed first, then both ads opened for this screen are closed.
        base.dispose();
        ADManager.Instance.CloseAd("yuans");
        ADManager.Instance.CloseAd(PayManager.PlaqueAd);//关闭广告
    }

    void onReplay(EventContext context)
    {
        SaveBallAudio.Instance.PlayAudioBut();
        EventManager.GetInstance.DispatchEvent("onReplay", null);
    }
}
