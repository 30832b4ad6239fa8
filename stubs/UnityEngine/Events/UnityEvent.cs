// Stand-in for the Unity engine's UnityEngine.Events: UnityEvent with runtime listeners and the
// persistent (inspector) listeners that the host wires with UnityHost.Wire.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        protected readonly List<Delegate> listeners = new List<Delegate>();

        public void RemoveAllListeners() => listeners.Clear();

        /// <summary>Inspector listeners first, then runtime ones, each from a snapshot.</summary>
        protected void Call(params object[] args)
        {
            // Going through DynamicInvoke, a listener that throws arrives wrapped in
            // TargetInvocationException; Unity calls listeners directly and adds no wrapper.
            foreach (var d in persistent.Concat(listeners).ToArray()) d.DynamicInvoke(args);
        }

        internal UnityEventBase CloneEvent()
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            copy.persistent.AddRange(persistent);
            return copy;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void RemoveListener(UnityAction call) => listeners.Remove(call);
        public void Invoke()
        {
            foreach (var d in persistent.Concat(listeners).ToArray()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void RemoveListener(UnityAction<T0> call) => listeners.Remove(call);
        public void Invoke(T0 arg0) => Call(arg0);
    }
}
