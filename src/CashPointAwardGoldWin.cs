/*
 * Shows a modal top-layer popup with a gold amount, with no open or close animation. Once the UI
 * is built, it closes itself after 2.5 s and then invokes the caller's onClose.
 */
using FairyGUI;
using UnityEngine;

public class CashPointAwardGoldWin : BaseWindow1
{
    private int amount;
    private EventDelegate.Callback callbackOnClose;
    public CashPointAwardGoldWin(int amount, EventDelegate.Callback onClose)
    {
        Debug.Log("SuperLuckyAwardGoldWinUI");
        this.amount = amount;
        this.callbackOnClose = onClose;
        this.createUI_Top("Hongbao", "SuperLuckyAwardGoldWinUI", onUIComlete, true, false, false);
    }

    private void doClose(){
        // Close runs first, so onClose fires after closing has started.
        Close();
        callbackOnClose?.Invoke();
    }

    public void onUIComlete()
    {
        Debug.Log("SuperLuckyAwardGoldWinUI");
        this.GetChild("amount").text = "x" + amount;
        Debug.Log("延迟关闭");
        this.doOnce(2.5f, doClose);
    }
}
