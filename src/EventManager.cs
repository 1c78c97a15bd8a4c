/*
 * Keeps a process-wide registry of named events, reached through GetInstance. Each name has at
 * most one EventArg entry, and its delegate combines all listeners for that name. DispatchEvent
 * looks the name up and invokes that delegate with the sender. An entry is removed once its last
 * listener is gone.
 */
using System.Collections.Generic;

public class EventManager
{
    List<EventArg> callbackList = new List<EventArg>();
    private EventManager() { }
    private static EventManager eventManager = new EventManager();
    public static EventManager GetInstance
    {
        get { return eventManager; }
    }

    //添加事件监听
    public void AddEventListener(string eventName, Event_CallBack listener)
    {
        // A linear search by name, so every call makes a pass over all registered names.
        EventArg eventArg = callbackList.Find((a) => { return a.ArgName == eventName; });
        if (eventArg == null)
        {
            eventArg = new EventArg();
            eventArg.ArgName = eventName;
            eventArg.CallBack = listener;
            callbackList.Add(eventArg);
        }
        else
        {
            //先移除已有的回调(T仅会创建一个)
            eventArg.CallBack -= listener;
            // Removing first means a listener added twice for one name is still invoked only once.
            eventArg.CallBack += listener;
        }
    }

    //移除事件监听
    public void RemoveEventListener(string eventName, Event_CallBack listener)
    {
        EventArg eventArg = callbackList.Find((a) => { return a.ArgName == eventName; });
        if (eventArg != null)
        {
            eventArg.CallBack -= listener;
            // An entry with no listeners left is dropped, so later Find calls no longer match it.
            if (eventArg.CallBack == null)
            {
                callbackList.Remove(eventArg);
            }
        }
    }

    //事件分发
    public void DispatchEvent(string eventName, object sender = null)
    {
        EventArg eventArg = callbackList.Find((a) => { return a.ArgName == eventName; });
        if (eventArg != null)
        {
            // An unknown name raises nothing; listeners run synchronously, in the order they were
            // added.
            eventArg.CallBack(sender);
        }
    }

    //移除所有事件
    public void RemoveAllEvent()
    {
        // Walks backwards because each removal can shrink the list; subtracting the entry's whole
        // delegate leaves null, which removes the entry.
        for (int i = callbackList.Count - 1; i >= 0; i--)
        {
            RemoveEventListener(callbackList[i].ArgName, callbackList[i].CallBack);
        }
    }
}
