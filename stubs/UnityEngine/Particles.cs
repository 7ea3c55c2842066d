// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
    }

    // Emits nothing; keeps its settings and play state. A non-looping system stops after duration + start lifetime.
    public sealed partial class ParticleSystem : Component, IEngineTick
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public float constant, constantMax, curveMultiplier;
            public MinMaxCurve(float constant) : this() { this.constant = constantMax = constant; curveMultiplier = 1f; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        internal float m_Duration = 5f, m_SimSpeed = 1f;
        internal bool m_Loop = true, m_PlayOnAwake = true, m_Unscaled;
        internal MinMaxCurve m_StartLifetime = 5f;
        internal ParticleSystemStopAction m_StopAction;
        [NonSerialized] bool m_Playing, m_Paused, m_Emitting, m_AutoChecked;
        [NonSerialized] float m_Time, m_Elapsed;
        // Number of Play() calls (for tests).
        [NonSerialized] public int playCount;

        public bool isPlaying { get { AutoPlay(); return m_Playing; } }

        // A system with playOnAwake plays once its object is active (checked on first use and on the first frame).
        void AutoPlay()
        {
            if (m_AutoChecked || gameObject == null || !gameObject.activeInHierarchy) return;
            m_AutoChecked = true;
            if (m_PlayOnAwake && !m_Playing) Play(false);
        }
        IEnumerable<ParticleSystem> Targets(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }
        public void Play() { Play(true); }
        public void Play(bool withChildren)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                p.m_AutoChecked = true;
                if (!p.m_Paused) { p.m_Time = 0f; p.m_Elapsed = 0f; }
                p.m_Playing = true; p.m_Paused = false; p.m_Emitting = true; p.playCount++;
            }
        }
        public void Stop() { Stop(true, ParticleSystemStopBehavior.StopEmitting); }
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior)
        {
            foreach (ParticleSystem p in Targets(withChildren))
            {
                p.m_AutoChecked = true;
                p.m_Emitting = false; p.m_Paused = false;
                if (stopBehavior == ParticleSystemStopBehavior.StopEmittingAndClear) { p.m_Playing = false; p.m_Time = 0f; }
                else p.m_Elapsed = 0f;
            }
        }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) { p.AutoPlay(); if (p.m_Playing) return true; } return false; }
        /// <summary>
        /// Both collision queries always give 0 here, and GetCollisionEvents writes nothing into
        /// the array; Unity returns the number of collision events the system recorded.
        /// </summary>
        public int GetSafeCollisionEventSize() { return 0; }
        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents) { return 0; }

        void IEngineTick.Tick(float dt, float udt)
        {
            AutoPlay();
            if (!m_Playing) return;
            float d = (m_Unscaled ? udt : dt) * m_SimSpeed;
            m_Time += d; m_Elapsed += d;
            if (m_Loop && m_Emitting) { if (m_Duration > 0) m_Time %= m_Duration; return; }
            if (m_Emitting && m_Time >= m_Duration) { m_Emitting = false; m_Elapsed = 0f; }
            if (!m_Emitting && m_Elapsed >= m_StartLifetime.constantMax + 1e-4f)
            {
                m_Playing = false;
                if (m_StopAction == ParticleSystemStopAction.Disable) gameObject.SetActive(false);
                else if (m_StopAction == ParticleSystemStopAction.Destroy) Object.Destroy(gameObject);
                else if (m_StopAction == ParticleSystemStopAction.Callback) gameObject.SendMessage("OnParticleSystemStopped", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
