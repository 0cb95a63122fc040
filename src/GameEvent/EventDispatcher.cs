/*
 * Keeps one multicast delegate per event type: AddListener combines a handler into it,
 * RemoveListener takes one copy back out, and Dispatch casts it to Action<T> and calls the
 * handlers in the order added. The key is the generic type T, so listeners registered for a base
 * type or an interface are not reached.
 */
using System;
using System.Collections.Generic;
using GameEvent.Contracts;
using UnityEngine;

namespace GameEvent
{
    /// <summary>
    /// Typed listeners per event class; reached through Singleton&lt;EventDispatcher&gt;. A handler
    /// removed during a dispatch still runs for that dispatch.
    /// </summary>
    public class EventDispatcher : MonoBehaviour
    {
        private readonly Dictionary<Type, Delegate> listeners = new Dictionary<Type, Delegate>();

        public void AddListener<T>(Action<T> handler) where T : IGameEvent
        {
            Delegate current;
            // For a new event type TryGetValue leaves current null, and Combine with null returns
            // the handler alone.
            listeners.TryGetValue(typeof(T), out current);
            listeners[typeof(T)] = Delegate.Combine(current, handler);
        }

        public void RemoveListener<T>(Action<T> handler) where T : IGameEvent
        {
            Delegate current;
            if (listeners.TryGetValue(typeof(T), out current))
            {
                // Removing the last handler stores null, which Dispatch skips.
                listeners[typeof(T)] = Delegate.Remove(current, handler);
            }
        }

        public void Dispatch<T>(T @event) where T : IGameEvent
        {
            Delegate current;
            if (listeners.TryGetValue(typeof(T), out current) && current != null)
            {
                ((Action<T>)current)(@event);
            }
        }
    }
}
