/*
 * Opens a modal top-layer protocol popup with no open animation but with a close animation. Its
 * back button closes it.
 */
using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

public class CashPointProtocolWin : BaseWindow1
{
    private float cashTotal;
  
    GButton btnTixian;
    GButton chkAccept;

    List<GButton> items = new List<GButton>();

    public CashPointProtocolWin()
    {
        this.createUI_Top("Hongbao", "CashPointProtocolWinUI", onUIComlete, true, false, true);
    }

    public void onUIComlete()
    {
        GObject btnBack = this.GetChild(this.mainView, "btnBack");
        // Set replaces any earlier click handlers, so the button only closes the window.
        btnBack.onClick.Set(this.Close);

   }
}
