/*
 * Builds a popup window on a FairyGUI layer and handles its open and close scale animations.
 * createUI stores the caller's settings and starts the asynchronous build. onWinUICreated then
 * reads those settings: it finds the "win" and "mask" children, announces the open and plays the
 * open animation. Close and OnHide read the same fields to shrink the window before Dispose.
 * tweenerAnim holds whichever scale tween is running, so Dispose can stop it.
 */
using FairyGUI;
using UnityEngine;

public class BaseWindow1: BaseSprite1
{
    public static string eventNameOnOpen = null; // 如果某个界面要在打开时强制关闭其它界面，这里可以设值，同时其它界面会监听到
    private EventDelegate.Callback callbackUICreated;
    private bool isModal;
    private bool showOpenAnimation;
    public bool showCloseAnimation;
    public EventDelegate.Callback callbackOpenAnimShowed;
    public EventDelegate.Callback callbackCloseAnimShowed;
    public GComponent mask;
    public GComponent win;

    /**
     * 创建弹窗类界面，会自动对这个界面加上遮罩，阻止它下一级的点击事件
     * 
     * @param packgeName：包名
     * @param uiName：界面组件名
     * @param isModal：是否强制阻塞点击，如果设置为false则不会显示遮罩层，几个参数中除了包名和界面名外其它都可为NULL
     * @param callback：完成创建后的回调方法
    */
    public void createUI_Top(string packgeName, string uiName, EventDelegate.Callback callback, bool isModal = true, bool showOpenAnimation = true, bool showCloseAnimation = true, EventDelegate.Callback callbackOpenAnimShowed = null, EventDelegate.Callback callbackCloseAnimShowed = null)
    {
        // The only difference from createUI is isTop true, which puts the window on the "Top"
        // layer instead of "Window".
        this.createUI(packgeName, uiName, callback, isModal, showOpenAnimation, showCloseAnimation, callbackOpenAnimShowed, callbackCloseAnimShowed, true);
    }
    public void createUI(string packgeName, string uiName, EventDelegate.Callback callback, bool isModal = true, bool showOpenAnimation = true, bool showCloseAnimation = true, EventDelegate.Callback callbackOpenAnimShowed = null, EventDelegate.Callback callbackCloseAnimShowed = null, bool isTop = false)
    {
        // These fields must be set before createUIAsync starts, because onWinUICreated reads
        // isModal and the animation flags once the build finishes.
        this.callbackUICreated = callback;
        this.isModal = isModal;
        this.showOpenAnimation = showOpenAnimation;
        this.showCloseAnimation = showCloseAnimation;
        this.callbackOpenAnimShowed = callbackOpenAnimShowed;
        this.callbackCloseAnimShowed = callbackCloseAnimShowed;
        this.createUIAsync(packgeName, uiName, new Caltevia.Utils.Callback(onWinUICreated), false, isTop ? "Top" : "Window", true);
    }

    private void onWinUICreated()
    {
        // Both lookups are null-tolerant. With no "win" child, view and win stay null, and OnShown
        // and OnHide then skip their animations.
        this.view = this.GetChild(this.mainView, "win")?.asCom;
        this.mask = this.GetChild(this.mainView, "mask")?.asCom;
        this.win = this.view;
        // A modal window keeps its mask, which blocks clicks to layers below. A non-modal one
        // hides it. If the layout has no "mask" child, this does nothing.
        if (this.mask != null && !this.isModal)
        {
            this.mask.visible = false;
        }

        // The window passes itself as event data, so listeners can tell which window opened and
        // close the others.
        if (!string.IsNullOrEmpty(eventNameOnOpen))
        {
            EventManager.GetInstance.DispatchEvent(eventNameOnOpen, this);
        }

        callbackUICreated?.Invoke();
        // When showOpenAnimation is false, OnShown is not called, so callbackOpenAnimShowed is
        // never invoked.
        if (this.showOpenAnimation)
        {
            this.OnShown();
        }
    }

    /**
     * 界面弹出动画
    */
    private Vector2[] scales = new Vector2[]{ Vector2.one * 1.2f, Vector2.one, Vector2.one * 1.1f, Vector2.one };
    /// <summary>
    /// Each duration pairs with the scale at the same index, so both arrays must keep equal length.
    /// The steps run from 0 to 1.2, 1, 1.1 and 1, taking 0.2 + 0.07 + 0.05 + 0.05 = 0.37 s in
    /// total.
    /// </summary>
    private float[] durations = new float[] {0.2f, 0.07f, 0.05f, 0.05f};

    public virtual void OnShown()
    {
        if(win == null)
        {
            return;
        }
        // The pivot is centred so the window grows from its middle rather than its corner. Scale
        // starts at zero so the first tween animates from nothing.
        this.win.SetPivot(0.5f, 0.5f);
        this.win.scale = Vector2.zero;
        doShowAinimScale(0);
    }

    private void doShowAinimScale(int index)
    {
        // Each step starts the next one from its OnComplete. When index passes the last step (4
        // here), the chain ends and the open callback fires.
        if(index >= 0 && index < scales.Length) {
            tweenerAnim = this.win.TweenScale( scales[index], durations[index] ).SetEase(EaseType.Linear).OnComplete(delegate()
            {
                tweenerAnim = null; 
                doShowAinimScale(index + 1);
            });

        } else {
            this.callbackOpenAnimShowed?.Invoke();
        }
    }

    /**
     * 界面关闭动画，须子类自行调用 Dispose 销毁界面
    */
    private GTweener tweenerAnim;

    /// <summary>
    /// Scales the window to zero over 0.2 s. If win is null, the callback is invoked at once
    /// without any animation.
    /// </summary>
    public virtual void OnHide(EventDelegate.Callback callback = null)
    {
        if(win == null)
        {
            callback?.Invoke();
            return;
        }
        this.win.SetPivot(0.5f, 0.5f);
        // The window shrinks about its centre to zero. The caller's callback runs only after the
        // tween completes, or at once if win is null.
        tweenerAnim = this.win.TweenScale(Vector2.one * 0f, 0.2f).OnComplete(delegate()
        {
            tweenerAnim = null;
            callback?.Invoke();
        });
    }

    private bool isClosing = false;
    public void Close()
    {
        // This guard means repeated calls, such as a double click, start only one close animation
        // and one Dispose.
        if (isClosing) {
            return;
        }
        isClosing = true;
        if (this.showCloseAnimation)
        {
            this.OnHide(delegate()
            {
                // The close callback runs before Dispose, while the window still exists.
                this.callbackCloseAnimShowed?.Invoke();
                Dispose();
            });
        }
        else
        {
            this.Dispose();
        }
    }

    // 直接关闭窗口，不管什么关闭动画
    public void CloseImmediate()
    {
        // This path clears both flags and disposes directly, without checking or setting
        // isClosing.
        this.showOpenAnimation = false;
        this.showCloseAnimation = false;
        this.Dispose();
    }

    public override void Dispose()
    {
        // Any running open or close tween is stopped before the base disposal.
        tweenerAnim?.Kill(false);
        tweenerAnim = null;
        base.Dispose();
    }

    public BaseWindow1(){
    }
}
