// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    // Runtime listeners only (the editor's persistent listeners are not written here).
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> m_Listeners = new List<Delegate>();
        protected void AddDelegate(Delegate d) { if (d != null) m_Listeners.Add(d); }
        public void RemoveAllListeners() { m_Listeners.Clear(); }
        public override string ToString() { return base.ToString() + " " + GetType().FullName; }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddDelegate(call); }
        public void Invoke() { foreach (Delegate d in m_Listeners.ToArray()) { var a = (UnityAction)d; EngineLoop.Guard(() => a()); } }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }
        public void Invoke(T0 arg0) { foreach (Delegate d in m_Listeners.ToArray()) EngineLoop.Guard(() => ((UnityAction<T0>)d)(arg0)); }
    }
}
