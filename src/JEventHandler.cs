/*
 * Routes named events to handlers through two tables: one for global handlers, and one per
 * GameObject keyed by object identity. Registering appends a handler to a per-name list.
 * Unregistering drops every handler of that name at once, and an object's table is removed when
 * its last name goes. Executing runs a snapshot of the list through DynamicInvoke, so handlers can
 * register or unregister during dispatch without disturbing it.
 */
namespace Zensator
{
    using System;
    using System.Collections.Generic;
    using UnityEngine;

    public static class JEvents
    {
        /// <summary>
        /// These are plain string keys for JEventHandler, compared exactly, so case matters.
        /// </summary>
        public const string OnTouchDown = "OnTouchDown";
        public const string OnTouchDrag = "OnTouchDrag";
        public const string OnTouchUp = "OnTouchUp";
        public const string OnTouchClick = "OnTouchClick";
    }

    /// <summary>
    /// Named events, global or per GameObject; handlers get the arguments given to ExecuteEvent.
    /// </summary>
    public static class JEventHandler
    {
        static readonly Dictionary<string, List<Delegate>> s_globalEvents = new Dictionary<string, List<Delegate>>();
        /// <summary>
        /// Keys compare by reference. An object's entries stay until UnregisterEvent removes each
        /// of its names.
        /// </summary>
        static readonly Dictionary<GameObject, Dictionary<string, List<Delegate>>> s_entityEvents = new Dictionary<GameObject, Dictionary<string, List<Delegate>>>(ReferenceEqualityComparer.Instance);

        public static void RegisterEvent(string eventName, Delegate handler)
        {
            add(s_globalEvents, eventName, handler);
        }

        public static void RegisterEvent(GameObject go, string eventName, Delegate handler)
        {
            if (!s_entityEvents.TryGetValue(go, out var events))
                s_entityEvents[go] = events = new Dictionary<string, List<Delegate>>();
            add(events, eventName, handler);
        }

        // Removes every handler of that name.
        public static void UnregisterEvent(string eventName)
        {
            s_globalEvents.Remove(eventName);
        }

        public static void UnregisterEvent(GameObject go, string eventName)
        {
            if (!s_entityEvents.TryGetValue(go, out var events))
                return;
            events.Remove(eventName);
            // Drops the object's empty table so it no longer holds the GameObject as a key.
            if (events.Count == 0)
                s_entityEvents.Remove(go);
        }

        public static void ExecuteEvent(string eventName, params object[] args)
        {
            invoke(s_globalEvents, eventName, args);
        }

        public static void ExecuteEvent(GameObject go, string eventName, params object[] args)
        {
            if (s_entityEvents.TryGetValue(go, out var events))
                invoke(events, eventName, args);
        }

        static void add(Dictionary<string, List<Delegate>> events, string eventName, Delegate handler)
        {
            if (!events.TryGetValue(eventName, out var handlers))
                events[eventName] = handlers = new List<Delegate>();
            // There is no duplicate check: a handler registered twice runs twice per ExecuteEvent.
            handlers.Add(handler);
        }

        static void invoke(Dictionary<string, List<Delegate>> events, string eventName, object[] args)
        {
            if (!events.TryGetValue(eventName, out var handlers))
                return;
            // ToArray takes a snapshot, so a handler added during dispatch waits for the next
            // call, and a removed one still runs this time.
            foreach (var handler in handlers.ToArray())
                handler.DynamicInvoke(handler.Method.GetParameters().Length == 0 ? null : args);
        }
    }
}
