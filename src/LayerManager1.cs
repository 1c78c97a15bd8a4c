/*
 * Creates one FairyGUI container for each name in arr. It gives the component, its display object
 * and its game object the same name, and adds them to the root in order. getLayer later returns a
 * container by that name. The constructor builds them, and getInst lazily creates a single
 * LayerManager.
 */
using UnityEngine;
using FairyGUI;

public class LayerManager1  {
    /// <summary>
    /// 小鸟层
    /// </summary>
    public const string Sprite = "Sprite";
    public const string Window = "Window";
    public const string Top = "Top";
    /// <summary>
    /// 引导层
    /// </summary>
    public const string Guide = "Guide";
    private static LayerManager _inst;
    string[] arr = new string[] { Sprite, Window, Top, Guide };
    public LayerManager1() {
        this.initLayer();
    }
    public static LayerManager getInst() {
        if (_inst == null) {
            _inst = new LayerManager();
        }
        return _inst;
    }
    public void initLayer() {
      
        for (int i = 0; i < arr.Length; i++) {
            GComponent gc = new GComponent();
           gc.displayObject.gameObject.name = arr[i];
            gc.displayObject.name = arr[i];
            gc.name = arr[i];
            GRoot._inst.AddChild(gc);
        }
    }
    public GComponent getLayer(string name) {
      
        return GRoot._inst.GetChild(name).asCom;
    }
}
