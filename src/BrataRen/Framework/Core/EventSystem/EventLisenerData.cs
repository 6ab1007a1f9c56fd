/*
 * Holds one listener registration: event type, callback, listener reference string and a
 * DispatchOnce flag, all set together by the public constructor.
 */
using BrataRen.Framework.Core.EventSystem;

namespace BrataRen.Framework.Core.EventSystem
{
    internal class EventLisenerData
    {
        /// <summary>
        /// Kept private so every instance must be built with all four values supplied.
        /// </summary>
        private EventLisenerData()
        {
        }

        public EventLisenerData(string i_eventType, EventDispatcher.EventDispatchAction i_dispatchCallback, string i_listenerRef, bool i_dispatchOnce = false)
        {
            this.EventType = i_eventType;
            this.DispatchCallback = i_dispatchCallback;
            this.ListenerRef = i_listenerRef;
            this.DispatchOnce = i_dispatchOnce;
        }

        /// <summary>
        /// The setters are private, so these values cannot be changed from outside the class after
        /// construction.
        /// </summary>
        public string EventType { get; private set; }
        public EventDispatcher.EventDispatchAction DispatchCallback { get; private set; }
        public string ListenerRef { get; private set; }
        public bool DispatchOnce { get; private set; }
    }
}
