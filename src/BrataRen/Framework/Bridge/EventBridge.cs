/*
 * A static publish/subscribe hub keyed by event values. EventBridge<TEventType> forwards to one
 * EventDispatcher per closed generic type, so each event type gets its own listener table.
 * Listeners receive the optional parameter dictionary passed to PublishEvent, which may be null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Bridge
{
    internal static class EventBridge<TEventType>
    {
        private static readonly EventDispatcher<TEventType> GameDispatcher = new EventDispatcher<TEventType>();

        public static void PublishEvent(TEventType anEvent, Dictionary<string, object> parameters = null) {
            GameDispatcher.OnEvent (anEvent, parameters);
        }

        public static void AddListener(TEventType anEvent, Action<Dictionary<string, object>> action) {
            GameDispatcher.RegisterEvent (anEvent, action);
        }

        public static void RemoveListener(TEventType anEvent, Action<Dictionary<string, object>> action) {
            GameDispatcher.RemoveEvent (anEvent, action);
        }
    }

    internal class EventDispatcher<T> {
        private readonly Dictionary<T, List<Action<Dictionary<string, object>>>> _eventBindings = new Dictionary<T, List<Action<Dictionary<string, object>>>>();

        public void OnEvent(T anEvent, Dictionary<string, object> parameters)
        {
            if (!_eventBindings.ContainsKey (anEvent))
                return;
            
            // Invokes a copy of the listener list, so a listener that adds or removes handlers for
            // this event during dispatch does not change the collection being iterated. Those
            // changes take effect from the next publish.
            var actions = new List<Action<Dictionary<string, object>>> (_eventBindings [anEvent]);
            for (int i = 0; i < actions.Count; i++) {
                actions [i].Invoke(parameters);
            }
        }

        public void RegisterEvent(T anEvent, Action<Dictionary<string, object>> action)
        {
            if (!_eventBindings.ContainsKey (anEvent))
                _eventBindings.Add (anEvent, new List<Action<Dictionary<string, object>>> ());

            // Registering an equal delegate again is ignored, so a handler runs once per publish.
            if (!_eventBindings[anEvent].Contains (action))
                _eventBindings [anEvent].Add (action);
        }

        public void RemoveEvent(T anEvent, Action<Dictionary<string, object>> action)
        {
            if (!_eventBindings.ContainsKey (anEvent))
                return;

            // The event's list stays in the dictionary even when it becomes empty.
            if (_eventBindings [anEvent].Contains(action))
                _eventBindings[anEvent].Remove(action);
        }
    }
}
