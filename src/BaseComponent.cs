/*
 * Wraps a FairyGUI GObject together with the child components and timer callbacks registered
 * through it, so that one Dispose call tears all of them down. AddComp records children and the
 * do* methods record callbacks, each in its own list. Dispose, which the finalizer also calls,
 * runs in a fixed order: it clears every recorded timer from Timers.inst, disposes each child,
 * then disposes the wrapped object and nulls obj and comp. GetChild walks a slash-separated name
 * path down from comp or from any object passed in.
 */
using FairyGUI;
using Caltevia.Utils;
using System.Collections.Generic;
using Int = System.Int32;

public class BaseComponent : BaseVo1
{
    //当前控件
    public GObject obj;

    //当前控件(弄成一个GComponent,免得每次强转,obj会指向同一个)
    public GComponent comp;

    //是否释放
    public bool hasDispose = false;
    /// <summary>
    /// Children owned by this component; ClearComponents disposes each one during Dispose.
    /// </summary>
    List<BaseComponent> comps = new List<BaseComponent>();
    /// <summary>
    /// 添加定时器或帧监听器列表
    /// </summary>
    List<TimerCallback> timeList = new List<TimerCallback>();

    /// <summary>
    /// 构造函数
    /// </summary>
    public BaseComponent() { }
    /// <summary>
    /// comp is set only when obj is non-null, so a null obj leaves comp null and GetChild(string)
    /// then returns null.
    /// </summary>
    public BaseComponent(GObject obj)
    {
        this.obj = obj;
        if (obj != null)
        {
            comp = obj.asCom;
        }
    }

    /// <summary>
    /// The finalizer reuses Dispose, so the same teardown runs if the object is collected without
    /// an explicit call.
    /// </summary>
    ~BaseComponent()
    {
        Dispose();
    }

    #region 子组件(拥有管理)
    /// <summary>
    /// 在UI控件上添加一个组件  (如果项目UI比较多,这里可以做类名单缓存)
    /// </summary>
    /// <typeparam name="T"> 必须继继BaseComponent  </typeparam>
    public T AddComp<T>(T c) where T : BaseComponent
    {
        // Only records c for later disposal. The same instance added twice is stored twice, and
        // ClearComponents would dispose it twice.
        comps.Add(c);
        return c;
    }

    /// <summary>
    /// 删除一个组件
    /// </summary>
    public void RemoveComp(BaseComponent c)
    {
        // Matches by reference. The loop exits right after Remove, so the foreach never continues
        // over the changed list. If c was never added, nothing is disposed.
        foreach (BaseComponent comp in comps)
        {
            if (comp == c)
            {
                c.Dispose();
                comps.Remove(c);
                break;
            }
        }
    }

    /// <summary>
    /// 清除所有组件  用于收集当前界面子控件  方便统一管理
    /// </summary>
    private void ClearComponents()
    {
        foreach (BaseComponent comp in comps)
        {
            // Each child runs its own Dispose, which in turn clears that child's timers and
            // children.
            comp.Dispose();
        }
        comps.Clear();
    }
    #endregion

    /// <summary>
    /// 获取子控件GObject  查找方式:GetChild(obj,"img_bg/btn_close")  查找传入GObject下缓存按钮
    /// </summary>
    /// <param name="objParent">控件的父控件页面/GComponent/GObject都行,如果为空,返回null</param>
    /// <param name="path">查找路径名,和其它地方的查找规则一样,支持分割符/ </param>
    /// <returns></returns>
    public GObject GetChild(GObject objParent, string path)
    {
        GObject result = null;
        if (objParent != null)
        {
            GObject parent = objParent;
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            // Example: "img_bg/btn_close" splits into img_bg and btn_close. The loop finds img_bg
            // under objParent, then btn_close under img_bg, and returns null as soon as any step
            // finds nothing.
            string[] split = path.Split(new char[] { '/' });
            for (int i = 0; i < split.Length; i++)
            {
                // Each segment is looked up through asCom, so every intermediate segment must name
                // a component.
                result = parent.asCom.GetChild(split[i]);
                if (result == null)
                {
                    return null;
                }
                parent = result;
            }
        }
        // A null objParent falls through to here with result still null.
        return result;
    }


    /// <summary>
    /// 获取一个组件下的子GObject
    /// </summary>
    /// <param name="name">控件的名字,找不到返回null</param>
    public GObject GetChild(string name)
    {
        // Searches from comp, so both a single name and a slash path work.
        return GetChild(comp, name);
    }

    /// <summary>
    /// 设置当前视图是否显示
    /// </summary>
    /// <param name="value">true表示显示/有效</param>
    public virtual void SetVisible(bool value)
    {
        if (obj != null)
        {
            obj.visible = value;
        }
    }

    /// <summary>
    /// 设置当前按钮的使能
    /// </summary>
    public virtual void SetEnabled(bool value)
    {
        if (obj != null)
        {
            obj.enabled = value;
        }
    }

    /// <summary>
    /// 获取当前按钮的使能
    /// </summary>
    public virtual bool GetEnabled()
    {
        // With no wrapped object this reports enabled.
        return obj == null ? true : obj.enabled;
    }

    #region timer,do等时间
    /// <summary>
    /// 间隔时间性执行函数，在transform被卸载的时候会自动被移除(一直执行,源时间长达49.7非), 不需要手动清除, 用于动态刷新数据等
    /// </summary>
    /// <param name="delay">执行时间周期</param>
    /// <param name="callback">执行函数</param>
    public void doLoop(float delay, EventDelegate.Callback callback)
    {
        // The stored TimerCallback is this wrapper lambda, not the caller's callback, so only
        // clearAllTime reaches it; clearTimer called with the original delegate does not.
        doLoop(delay, (o) =>
        {
            if (callback != null)
            {
                callback();
            }
        }, null);
    }

    /// <summary>
    /// 间隔时间性执行函数,马上执行函数内容，在transform被卸载的时候会自动被移除(一直执行,源时间长达49.7非), 不需要手动清除, 用于动态刷新数据等
    /// </summary>
    /// <param name="delay">执行时间周期</param>
    /// <param name="callback">执行函数</param>
    public void doLoopBegin(float delay, EventDelegate.Callback callback)
    {
        doLoopBegin(delay, (o) =>
        {
            if (callback != null)
            {
                callback();
            }
        }, null);
    }

    /// <summary>
    /// 对于相同的callback只会掉一次
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="callback"></param>
    /// <param name="arg"></param>
    public void doLoop(float delay, TimerCallback callback, object arg = null)
    {
        // The callback is recorded in timeList before being handed to Timers.inst with a repeat
        // count of -1, so clearAllTime can remove it later.
        timeList.Add(callback);
        Timers.inst.Add(delay, -1, callback, arg);
    }

    public void doLoopBegin(float delay, TimerCallback callback, object arg = null)
    {
        timeList.Add(callback);
        Timers.inst.Add(delay, -1, callback, arg);
        // Runs once straight after scheduling, so the first call happens without waiting for
        // delay.
        callback(arg);
    }

    /// <summary>
    /// 执行一次指定的函数,在transform被卸载的时候会自动被移除, 不需要手动清除
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="callback"></param>
    /// <param name="arg"></param>
    public void doOnce(float delay, TimerCallback callback, object arg = null)
    {
        timeList.Add(callback);
        // A repeat count of 1 runs the callback once. The entry stays in timeList until clearTimer
        // or clearAllTime removes it.
        Timers.inst.Add(delay, 1, callback, arg);
    }
    public void doOnce(float delay, EventDelegate.Callback callback)
    {
        doOnce(delay, new TimerCallback(o =>
        {
            if (callback != null)
            {
                callback();
            }
        }), null);
    }

    /// <summary>
    /// 每帧执行指定的函数,在transform被卸载的时候会自动被移除, 不需要手动清除
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="arg"></param>
    public void doFrame(TimerCallback callback, object arg = null)
    {
        timeList.Add(callback);
        // AddUpdate runs the callback every frame; the entry is still tracked in timeList so
        // Dispose removes it.
        Timers.inst.AddUpdate(callback, arg);
    }

    /// <summary>
    /// 清除指定方法的
    /// </summary>
    /// <param name="callback"></param>
    public void clearTimer(TimerCallback callback)
    {
        // Drops one matching entry from timeList and cancels the callback in Timers.inst.
        timeList.Remove(callback);
        Timers.inst.Remove(callback);
    }

    public void clearAllTime()
    {
        // Iterating from the end keeps the indices valid while clearTimer removes entries from
        // timeList.
        for (int i = timeList.Count - 1; i >= 0; i--)
        {
            clearTimer(timeList[i]);
        }
        timeList.Clear();
    }
    #endregion

    /// <summary>
    /// 清除对象
    /// </summary>
    public override void Dispose()
    {
        // Timers and children are cleared before the wrapped object is disposed, and hasDispose is
        // set before any of that teardown runs.
        base.Dispose();
		hasDispose = true;
        clearAllTime();
        ClearComponents();
        if (obj != null)
        {
            obj.Dispose();
            comp = null;
            obj = null;
        }
    }
}
