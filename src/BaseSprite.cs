/*
 * Builds a FairyGUI view from a named package, fits it to the screen, adds it to a layer from
 * LayerManager, and then calls the given callback. Timers registered through the do* helpers are
 * tracked so that dispose can remove them before it disposes the view. BaseVo is an event hub
 * keyed by name. Its single instance sits in a static field shared by every BaseSprite: the first
 * createUIAsync creates it, and any instance's dispose disposes and clears it.
 */
using FairyGUI;
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
/// <summary>
/// 界面基类
/// </summary>
public class BaseSprite
{
    public CallBack call;
    public GComponent mainView;
    /// <summary>
    /// Shared by all instances. Disposing any sprite disposes this and sets it to null, and the
    /// next createUIAsync makes a new one.
    /// </summary>
    public static BaseVo vo;
    /// <summary>
    /// Names of the packages this instance has added. The list is per instance, so another instance
    /// adds the same package again.
    /// </summary>
    ArrayList arr = new ArrayList();
    List<TimerCallback> timeList = new List<TimerCallback>();
    public bool hasDispose;


    /// <summary>
    /// 创建UI
    /// </summary>
    /// <param name="packgeName"></param>
    /// <param name="uiName"></param>
    /// <param name="callback"></param>
    /// <param name="isHide"></param>
    /// <param name="layer"></param>
    /// <param name="isMatch"></param>
    public void createUIAsync(string packgeName, string uiName, CallBack callback, bool isHide = false, string layer = "Sprite", bool isMatch = true)
    {
        if (vo == null)
        {
            vo = new BaseVo();
        }
        call = callback;
        if (arr.IndexOf(packgeName) == -1)
        {
            Debug.Log("到了这里" + packgeName);
            arr.Add(packgeName);
            UIPackage.AddPackage("UI/" + packgeName);
        }
        //添加ui包
        //添加ui对象给主界面,以便显示。
        mainView = UIPackage.CreateObject(packgeName, uiName).asCom;

        // With isMatch, the view is stretched to the root's size and stays tied to root resizes.
        // Otherwise it keeps its design size and is scaled evenly so a 640-wide design fills the
        // root width; for example, a root width of 960 gives a scale of 1.5.
        if (isMatch)
        {
            mainView.AddRelation(GRoot.inst, RelationType.Size);
            mainView.SetSize(GRoot.inst.width, GRoot.inst.height);
            // 统计一下，到了这里是游戏，并且是为了qq才会执行这一段逻辑
            if (PayManager.isIXBEDORScene)//判断是否为与CMG有关的qq平台，如果是这样需要FGUIUIc测试缩放比为1136否则为1134（去除上下黑条）
            {
                GRoot.inst.SetContentScaleFactor(640, 1136);
            }

        }
        else
        {
            //滤掉上下黑条滤掉黑条界面加载再原始路径
            mainView.SetScale(GRoot.inst.width / 640f, GRoot.inst.width / 640f);
        }
        // The view is attached before isHide is applied and before the callback, which runs
        // synchronously with null, so the callback can already use mainView.
        LayerManager.getInst().getLayer(layer).AddChild(mainView);

        if (isHide)
        {
            mainView.visible = false;
        }
        //执行这个回调
        callback(null);

    }

    public virtual void SetActive(bool value)
    {
        if (mainView != null)
        {
            mainView.visible = value;
        }

    }
    /// <summary>
    /// 添加计时器
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="callback"></param>
    /// <param name="arg"></param>
    public void doLoop(float delay, TimerCallback callback, object arg = null)
    {
        timeList.Add(callback);
        // Registers with a repeat count of -1, where doOnce uses 1; it is stopped through
        // clearTimer or clearAllTime.
        Timers.inst.Add(delay, -1, callback, arg);
    }
    /// <summary>
    /// 单次计时器
    /// </summary>
    /// <param name="delay"></param>
    /// <param name="callback"></param>
    /// <param name="arg"></param>
    public void doOnce(float delay, TimerCallback callback, object arg = null)
    {
        timeList.Add(callback);
        Timers.inst.Add(delay, 1, callback, arg);
    }

    /// <summary>
    /// 添加帧事件
    /// </summary>
    /// <param name="callback"></param>
    /// <param name="arg"></param>
    public void doFrame(TimerCallback callback, object arg = null)
    {
        timeList.Add(callback);
        Timers.inst.AddUpdate(callback, arg);
    }

    /// <summary>
    /// 清除计时器
    /// </summary>
    /// <param name="callback"></param>
    public void clearTimer(FairyGUI.TimerCallback callback)
    {
        timeList.Remove(callback);
        Timers.inst.Remove(callback);
    }
    public void clearAllTime()
    {
        // Walks from the end because each clearTimer call shrinks timeList; the Clear afterwards
        // leaves the list empty in every case.
        for (int i = timeList.Count - 1; i >= 0; i--)
        {
            clearTimer(timeList[i]);
        }
        timeList.Clear();
    }
    /// <summary>
    /// 释放
    /// </summary>
    public virtual void dispose()
    {
        hasDispose = true;
        // Timers are removed before the view is disposed, so none of this sprite's timer callbacks
        // fire after the view is gone.
        clearAllTime();
        if (mainView != null)
        {
            mainView.Dispose();
            mainView = null;
        }

        // Because vo is static, this tears down the event hub for every other sprite as well.
        if (vo != null)
        {
            vo.Dispose();
            vo = null;
        }
    }

    /// <summary>
    /// 回调
    /// </summary>
    /// <param name="_data"></param>
    public delegate void CallBack(object _data = null);
}
/// <summary>
/// Maps each event name to one EventArg entry whose delegate combines every listener added under
/// that name.
/// </summary>
public class BaseVo
{
    //回调
    List<EventArg> callbackList = new List<EventArg>();
    /// <summary>
    /// 添加监听
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="listener"></param>
    public void AddEventListener(string eventName, Event_CallBack listener)
    {
        EventArg eventData = callbackList.Find(a => a.ArgName == eventName);
        if (eventData == null)
        {

            eventData = new EventArg();
            eventData.ArgName = eventName;
            eventData.CallBack = listener;
            callbackList.Add(eventData);
        }
        else
        {
            // Combines with the listeners already registered, so adding the same listener twice
            // makes it run twice per dispatch.
            eventData.CallBack += listener;
        }
    }

    /// <summary>
    /// 删除监听
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="listener"></param>
    public void RemoveEventListener(string eventName, Event_CallBack listener)
    {
        EventArg argData = callbackList.Find(a => a.ArgName == eventName);
        if (argData != null)
        {
            argData.CallBack -= listener;
            // Drops the entry once its last listener is removed, so the list never keeps a name
            // with no listeners.
            if (argData.CallBack == null)
            {
                callbackList.Remove(argData);
            }
        }
    }

    /// <summary>
    /// 派发事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="sender"></param>
    public void DispatchEvent(string eventName, object sender = null)
    {
        EventArg argData = callbackList.Find(a => a.ArgName == eventName);
        if (argData != null)
        {
            argData.CallBack(sender);
        }
    }

    /// <summary>
    /// 删除
    /// </summary>
    public void Dispose()
    {
        // Removing an entry's whole delegate empties it and deletes the entry, so walking
        // backwards keeps the remaining indices valid.
        for (int i = callbackList.Count - 1; i >= 0; i--)
        {
            RemoveEventListener(callbackList[i].ArgName, callbackList[i].CallBack);
        }
    }
}
public class BaseWindow
{

}
