/*
 * Builds one full-screen FairyGUI component for subclasses: InitBaseUI loads the package, creates
 * the component under GRoot and keeps it sized to the screen, and show and hide only toggle its
 * visibility.
 */
using UnityEngine;
using FairyGUI;
public class BaseSpriteFallBall : MonoBehaviour
{
    public GComponent mainCom;
    public void InitBaseUI(string baoMing, string zuJianMing) {
        GRoot.inst.SetContentScaleFactor(640,1136);
        UIPackage.AddPackage("UI/" + baoMing);
        mainCom = UIPackage.CreateObject(baoMing, zuJianMing).asCom;
        GRoot.inst.AddChild(mainCom);
        mainCom.SetSize(GRoot.inst.width, GRoot.inst.height);
        mainCom.AddRelation(GRoot.inst, RelationType.Size);
    }
    public void show() {
        mainCom.visible = true;
    }
    public void hide() { 
        mainCom.visible = false;
    }
}
