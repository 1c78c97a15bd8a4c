/*
 * Same floating tip as TipFloatWin with a log call: stores the message and stay time, builds the
 * UI, shows the text, then after the stay time plays the hide transition and closes.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TipFloatWin1 : BaseWindow1
{
    private const float STAY_SECONDS = 1;

    private float staySeconds;
    private string content;
    private EventDelegate.Callback callback;

    public TipFloatWin1(string content, float staySeconds = -1)
    {
        Debug.Log("TipFloatWin1");

        // Only -1 selects the one-second default; other values pass through.
        this.staySeconds = staySeconds == -1 ? STAY_SECONDS : staySeconds;
        this.content = content;
        createUI_Top("Hongbao", "TipFloatWinUI", onUIComlete);
    }

    public void onUIComlete()
    {
        GLabel label = GetChild("tip").asLabel;
        label.title = content;

        doOnce(staySeconds, o => { comp.GetTransition("hide").Play(Close); });
    }
}
