/*
 * Listener lists call each listener, in the order it was added, with a changed key and its new
 * value. IListenable types expose such a broadcaster, and FireListeners forwards to it.
 */
using System;
using System.Collections.Generic;
using BrataRen.Framework.Core.EventSystem;

namespace BrataRen.Framework.Services.Database
{
    /// <summary>
    /// Calls every registered listener with the key and the new value of a change.
    /// </summary>
    public class EventBroadcaster<T>
    {
        private readonly List<Action<object, T>> listeners = new List<Action<object, T>>();

        public void AddListener(Action<object, T> i_listener)
        {
            listeners.Add(i_listener);
        }

        public void RemoveListener(Action<object, T> i_listener)
        {
            // Only the first matching entry is removed, so a listener added twice stays registered
            // once.
            listeners.Remove(i_listener);
        }

        public void Broadcast(object i_key, T i_value)
        {
            // The loop iterates over a copy, so a listener may add or remove listeners while
            // running. Changes take effect from the next Broadcast.
            foreach (var listener in listeners.ToArray())
            {
                listener(i_key, i_value);
            }
        }
    }

    public static class ListenableExtensions
    {
        public static void FireListeners<T>(this IListenable<T> i_listenable, object i_key, T i_value)
        {
            i_listenable.Broadcaster.Broadcast(i_key, i_value);
        }
    }
}
