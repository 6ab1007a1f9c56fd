/*
 * Routes named events to subscriber queues. Register creates an EventQueue subscribed to one or
 * more names, and Dispatch hands each event to every queue registered under its name. Each queue
 * either buffers events for polling through GetAll or, when an OnEvent handler is attached,
 * delivers them to that handler at once instead of buffering.
 */
using System;
using System.Collections.Generic;

namespace BrataRen.Framework.Event
{
    public abstract class EventBase 
    {
        protected EventBase(string name)
        {
           this.name = name;     
        }

        public string name { get; private set; }
    }

    public static class EventDispatcher
    {
        public static void Dispatch(EventBase evt)
        {
            if (!queues.ContainsKey(evt.name)) return;
            // Iterates a snapshot, so handlers called synchronously may register or unregister
            // queues for this name during dispatch.
            foreach (EventQueue q in new List<EventQueue>(queues[evt.name]))
            {
                q.QueueEvent(evt);
            }
        }

        public static EventQueue Register(params string[] eventNames)
        {
            EventQueue q = new EventQueue(eventNames);
            foreach (string s in eventNames)
            {
                // The HashSet holds a queue only once per name, even if eventNames repeats a name.
                if (!queues.ContainsKey(s)) queues.Add(s, new HashSet<EventQueue>());
                queues[s].Add(q);
            }
            return q;
        }

        public static void Unregister(EventQueue queue)
        {
            foreach (string s in queue.eventNames)
            {
                // Every name of a registered queue has a set, because Register created it.
                // Unregistering the same queue twice simply removes nothing.
                queues[s].Remove(queue);
            }
        }

        private static readonly Dictionary<string, HashSet<EventQueue>> queues = new Dictionary<string, HashSet<EventQueue>>();
    }

    public class EventQueue
    {
        readonly Queue<EventBase> events = new Queue<EventBase>();

        internal EventQueue(string[] eventNames)
        {
        this.eventNames = eventNames;
        }

        public int pendingCount { get { return events.Count; } }
        public string[] eventNames { get; private set; }

        public delegate void EventHandler(EventQueue queue, EventBase evt);
        public event EventHandler OnEvent;

        public void Clear()
        {
        events.Clear();
        }

        public EventBase[] GetAll()
        {
        if(pendingCount == 0)
        {
            return new EventBase[0]; 
        }
        // Drains the buffer and returns events in arrival order.
        EventBase[] array = events.ToArray();
        events.Clear();
        return array;
        }

        internal void QueueEvent(EventBase evt)
        {
        if (OnEvent == null)
        {
            events.Enqueue(evt);
        }
        else
        {
            OnEvent(this, evt);
        }
        }
    }
}
