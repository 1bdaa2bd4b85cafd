// Stand-in of the Unity engine's events (UnityEngine.Events): listeners added at run time really are called. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        private readonly List<Delegate> listeners = new List<Delegate>();

        protected void Add(Delegate listener) { if (listener != null) listeners.Add(listener); }
        protected void Remove(Delegate listener) => listeners.Remove(listener);
        /// <summary>The listeners as they are when the call starts: ones added or removed meanwhile count from the next call.</summary>
        protected Delegate[] Current() => listeners.ToArray();
        public void RemoveAllListeners() => listeners.Clear();
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() { foreach (Delegate call in Current()) ((UnityAction)call)(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) { foreach (Delegate call in Current()) ((UnityAction<T0>)call)(arg0); }
    }
}
