/*
 * One named entry for EventManager, holding the event name and its combined callback.
 */
using System;

public class EventArg : EventArgs
{
    public enum EventType
    {
        None,
        Video,
        Ready
    }

    public String ArgName;
    public Event_CallBack CallBack;
}
