using System.Collections.Generic;

namespace BrataRen.Framework.Core.EventSystem
{
    /// <summary>
    /// Named framework events: listeners added for an event type are called with the event's
    /// payload on each dispatch; a listener added to be dispatched once is dropped after its call.
    /// </summary>
    public static class EventDispatcher
    {
        public delegate void EventDispatchAction(string i_eventType, Dictionary<string, object> i_payload);

        private static readonly List<EventLisenerData> listeners = new List<EventLisenerData>();

        public static void AddEventListener(string i_eventType, EventDispatchAction i_dispatchCallback, string i_listenerRef, bool i_dispatchOnce = false)
        {
            listeners.Add(new EventLisenerData(i_eventType, i_dispatchCallback, i_listenerRef, i_dispatchOnce));
        }

        public static void RemoveEventListener(string i_eventType, string i_listenerRef)
        {
            listeners.RemoveAll(l => l.EventType == i_eventType && l.ListenerRef == i_listenerRef);
        }

        public static void DispatchEvent(string i_eventType, Dictionary<string, object> i_payload)
        {
            foreach (var listener in listeners.ToArray())
            {
                if (listener.EventType != i_eventType)
                    continue;
                if (listener.DispatchOnce)
                    listeners.Remove(listener);
                listener.DispatchCallback(i_eventType, i_payload);
            }
        }
    }
}
