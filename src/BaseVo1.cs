/*
 * Tracks each listener this object registers with the shared EventManager, keyed by event name, so
 * Dispose can unregister them all; dispatching goes straight to the manager.
 */
using FairyGUI;
using FairyGUI.Utils;
using Caltevia.Utils;
using System.Collections.Generic;

public class BaseVo1
{
    /// <summary>
    /// Holds one EventArg per event name, whose CallBack combines every listener added here for
    /// that name.
    /// </summary>
    List<EventArg> callbackList = new List<EventArg>();

    /// <summary>
    /// 必须要用当前覆盖的(webview)释放时注册监听事件
    /// </summary>
    /// <param name="listener"></param>
    public void AddEventListener(string eventName, Event_CallBack listener)
    {
        EventArg arg = callbackList.Find((a) => { return a.ArgName == eventName; });
        if (arg == null)
        {
            arg = new EventArg();
            arg.ArgName = eventName;
            arg.CallBack = listener;
            callbackList.Add(arg);
            EventManager.GetInstance.AddEventListener(eventName, listener);
        }
        else
        {
            // A repeated name reuses its entry, so the same listener added twice is combined twice
            // and passed to the manager again.
            arg.CallBack += listener;
            EventManager.GetInstance.AddEventListener(eventName, listener);
        }
    }

    /// <summary>
    /// 移除事件
    /// </summary>
    /// <param name="eventName"></param>
    /// <param name="listener"></param>
    public void RemoveEventListener(string eventName, Event_CallBack listener)
    {
        EventArg arg = callbackList.Find((a) => { return a.ArgName == eventName; });
        if (arg != null)
        {
            EventManager.GetInstance.RemoveEventListener(eventName, listener);
            arg.CallBack -= listener;
            // Removing the last delegate leaves null, so the entry is dropped and a later add
            // creates a new one.
            if (arg.CallBack == null)
            {
                callbackList.Remove(arg);
            }
        }
    }

    public void DispatchEvent(string eventName, object sender = null)
    {
        EventManager.GetInstance.DispatchEvent(eventName, sender);
    }

    public virtual void Dispose()
    {
        // Walks backward because RemoveEventListener drops an entry once its last listener is
        // gone. GetInvocationList copies the listeners first, so shrinking CallBack inside the
        // loop doesn't disturb it.
        for (int i = callbackList.Count - 1; i >= 0; i--)
        {
            EventArg arg = callbackList[i];
            foreach (Event_CallBack listener in arg.CallBack.GetInvocationList())
            {
                RemoveEventListener(arg.ArgName, listener);
            }
        }
    }
}
