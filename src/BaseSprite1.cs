/*
 * Builds a view from a FairyGUI package and attaches it to a named layer obtained from
 * LayerManager. createUIAsync first adds the package under "UI/" only when neither that path nor
 * the bare name is registered. It then creates the object, stores it in mainView and view,
 * optionally sizes it to GRoot, adds it to the layer, and calls the callback before returning.
 * Dispose runs the base teardown on the view through obj, then disposes mainView.
 */
using FairyGUI;
using Caltevia.Utils;
using UnityEngine;

public class BaseSprite1 : BaseComponent
{
    public delegate void CallBack(object _data = null);
    public CallBack call;
    /// <summary>
    /// 当前界面的顶层view
    /// </summary>
	public GComponent mainView;

    GComponent _view;
    public GComponent view
    {
        get { return _view; }
        set
        {
            // Setting view also sets obj and comp, so base-class GetChild, SetVisible and Dispose
            // all act on this view.
            obj = comp = _view = value;
        }
    }

    public void createUIAsync(string packgeName, string uiName, Callback callback, bool isHide = false, string layer = "Sprite", bool isMatch = true)
    {
        // Adapts the parameterless Callback overload; the lambda ignores its argument.
        createUIAsync(packgeName, uiName, (o) =>
        {
            if (callback != null)
            {
                callback();
            }
        }, isHide, layer, isMatch);
    }

    /// <summary>
    /// 创建UI 单例UI
    /// </summary>
    /// <param name="packgeName"></param>
    /// <param name="uiName"></param>
    /// <param name="callback"></param>
    /// <returns></returns>
    public void createUIAsync(string packgeName, string uiName, CallBack callback, bool isHide = false, string layer = "Sprite", bool isMatch = true)
    {
        call = callback;
        string path = "UI/" + packgeName;
        // Both names are checked so that a package already added under either name is not added
        // again.
        if (UIPackage.GetByName(path) == null && UIPackage.GetByName(packgeName) == null) //如果已经添加过了。就省略.为了传参数的问题。
        {
            UIPackage.AddPackage(path);
        }
        mainView = UIPackage.CreateObject(packgeName, uiName).asCom;
        view = mainView;
        if (isMatch)
        {
            // The Size relation keeps mainView following GRoot's size after the initial SetSize.
            mainView.AddRelation(GRoot.inst, RelationType.Size);
            mainView.SetSize(GRoot.inst.width, GRoot.inst.height);
        }
        //// 加在UI的顶层，并不是当前使用的最高层view
        LayerManager.getInst().getLayer(layer).AddChild(mainView);
        if (isHide)
        {
            mainView.visible = false;
        }
        // Despite the method's name, the callback runs before this method returns, with null as
        // data.
        if (callback != null)
            callback(null);

    }

    /// <summary>
    /// 显示UI
    /// </summary>
    public virtual void SetActive(bool value)
    {
        // Unlike SetVisible, this acts on mainView rather than obj.
        if (mainView != null)
        {
            mainView.visible = value;
        }
    }

    /// <summary>
    /// 关闭UI
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        //释放UI整体界面
        if (mainView != null)
        {

            mainView.Dispose();
        }
        mainView = null;

    }

}
