// Stand-in for Opsive.Shared.Events.EventHandler: handlers are kept per (object, event name) and
// really invoked by ExecuteEvent, in the order they were registered. The character stand-ins use it
// for "OnDeath", "OnRespawn" and "OnEnableGameplayInput", as Opsive does.
using System;
using System.Collections.Generic;

namespace Opsive.Shared.Events
{
    public static class EventHandler
    {
        static readonly Dictionary<object, Dictionary<string, List<Delegate>>> handlers
            = new Dictionary<object, Dictionary<string, List<Delegate>>>(ReferenceEqualityComparer.Instance);

        static List<Delegate> Handlers(object obj, string eventName)
        {
            if (!handlers.TryGetValue(obj, out var events)) handlers[obj] = events = new Dictionary<string, List<Delegate>>();
            if (!events.TryGetValue(eventName, out var list)) events[eventName] = list = new List<Delegate>();
            return list;
        }

        public static void RegisterEvent(object obj, string eventName, Action handler) => Handlers(obj, eventName).Add(handler);
        public static void RegisterEvent<T1>(object obj, string eventName, Action<T1> handler) => Handlers(obj, eventName).Add(handler);

        public static void UnregisterEvent(object obj, string eventName, Action handler) => Handlers(obj, eventName).Remove(handler);
        public static void UnregisterEvent<T1>(object obj, string eventName, Action<T1> handler) => Handlers(obj, eventName).Remove(handler);

        public static void ExecuteEvent(object obj, string eventName)
        {
            foreach (var handler in Handlers(obj, eventName).ToArray())
                if (handler is Action action) action();
        }

        public static void ExecuteEvent<T1>(object obj, string eventName, T1 arg1)
        {
            foreach (var handler in Handlers(obj, eventName).ToArray())
                if (handler is Action<T1> action) action(arg1);
        }
    }
}
