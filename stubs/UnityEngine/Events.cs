// Stand-in for the Unity engine: UnityEvent with persistent (inspector) and runtime listeners, and the editor's UnityEventTools.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<(Delegate call, object argument, bool hasArgument)> persistent = new List<(Delegate, object, bool)>();
        internal readonly List<Delegate> runtime = new List<Delegate>();

        /// <summary>Removes the runtime listeners only; the inspector's stay, as in Unity.</summary>
        public void RemoveAllListeners() => runtime.Clear();

        protected void InvokeAll(params object[] arguments)
        {
            foreach (var (call, argument, hasArgument) in persistent.ToList())
            {
                if (call.Target is Object target && !target) continue;
                Engine.Invoke(call.Method, call.Target, hasArgument ? new[] { argument } : arguments);
            }
            foreach (var call in runtime.ToList()) Engine.Invoke(call.Method, call.Target, arguments);
        }

        internal UnityEventBase Clone(Dictionary<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            foreach (var (call, argument, hasArgument) in persistent)
            {
                var target = Engine.CloneValue(call.Target, map);
                var remapped = ReferenceEquals(target, call.Target) ? call : Delegate.CreateDelegate(call.GetType(), target, call.Method);
                copy.persistent.Add((remapped, Engine.CloneValue(argument, map), hasArgument));
            }
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        public void RemoveListener(UnityAction call) => runtime.Remove(call);
        public void Invoke() => InvokeAll();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => runtime.Add(call);
        public void RemoveListener(UnityAction<T0> call) => runtime.Remove(call);
        public void Invoke(T0 arg0) => InvokeAll(arg0);
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>The inspector's wiring: persistent listeners, optionally with a static argument.</summary>
    public static class UnityEventTools
    {
        /// <summary>
        /// No check is made on the delegate's target, so lambdas and plain C# objects are accepted;
        /// Unity's editor version throws an ArgumentException when a non-static listener's target
        /// is not a UnityEngine.Object.
        /// </summary>
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.persistent.Add((call, null, false));
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) => unityEvent.persistent.Add((call, null, false));
        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument) => unityEvent.persistent.Add((call, argument, true));
        public static void AddFloatPersistentListener(UnityEventBase unityEvent, UnityAction<float> call, float argument) => unityEvent.persistent.Add((call, argument, true));
        public static void AddObjectPersistentListener<T>(UnityEventBase unityEvent, UnityAction<T> call, T argument) where T : UnityEngine.Object => unityEvent.persistent.Add((call, argument, true));
    }
}
