/*
 * Creates four named, empty GComponent layers under GRoot when the single instance is first
 * requested, and finds them by name. Layers are added in array order, so later layers draw above
 * earlier ones.
 */
using FairyGUI;
using UnityEngine;

public class LayerManager
{
    string[] arr = new string[] { "Sprite", "Window","Top","Guide"};
    private static LayerManager _inst;
    public LayerManager(){
        initLayer();
    }

    public static LayerManager getInst()
    {
        if (_inst == null)
        {
            _inst = new LayerManager();
        }

        return _inst;
    }

    public void initLayer()
    {
        for (int i = 0; i < arr.Length;i++)
        {
            GComponent gcom = new GComponent();
            gcom.name = arr[i];
            GRoot._inst.AddChild(gcom);
        }
    }

    public GComponent getLayer(string name)
    {
        return GRoot._inst.GetChild(name).asCom;
    }

}
