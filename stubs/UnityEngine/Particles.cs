// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior { StopEmittingAndClear = 0, StopEmitting = 1 }
    public enum ParticleSystemSimulationSpace { Local = 0, World = 1, Custom = 2 }
    public enum ParticleSystemScalingMode { Hierarchy = 0, Local = 1, Shape = 2 }
    public enum ParticleSystemStopAction { None = 0, Disable = 1, Destroy = 2, Callback = 3 }
    public enum ParticleSystemCurveMode { Constant = 0, Curve = 1, TwoCurves = 2, TwoConstants = 3 }
    public enum ParticleSystemGradientMode { Color = 0, Gradient = 1, TwoColors = 2, TwoGradients = 3, RandomColor = 4 }
    public enum ParticleSystemShapeType { Sphere = 0, Hemisphere = 2, Cone = 4, Box = 5, Mesh = 6, Circle = 10, Edge = 12, Rectangle = 18 }
    public enum ParticleSystemRenderMode { Billboard = 0, Stretch = 1, HorizontalBillboard = 2, VerticalBillboard = 3, Mesh = 4, None = 5 }

    public struct ParticleCollisionEvent
    {
        public Vector3 intersection { get; internal set; }
        public Vector3 normal { get; internal set; }
        public Vector3 velocity { get; internal set; }
        public Component colliderComponent { get; internal set; }
    }

    // Emits nothing; keeps its settings and play state. A non-looping system stops after duration + start lifetime.
    public sealed partial class ParticleSystem : Component, IEngineTick
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public ParticleSystemCurveMode mode;
            public float constant, constantMin, constantMax, curveMultiplier;
            public AnimationCurve curve, curveMin, curveMax;
            public MinMaxCurve(float constant) : this() { this.constant = constantMax = constant; curveMultiplier = 1f; }
            public MinMaxCurve(float min, float max) : this() { mode = ParticleSystemCurveMode.TwoConstants; constantMin = min; constantMax = max; constant = max; }
            public MinMaxCurve(float multiplier, AnimationCurve curve) : this() { mode = ParticleSystemCurveMode.Curve; curveMultiplier = multiplier; this.curve = curve; }
            public float Evaluate(float time) { return mode == ParticleSystemCurveMode.TwoConstants ? (constantMin + constantMax) / 2f : mode == ParticleSystemCurveMode.Curve && curve != null ? curve.Evaluate(time) * curveMultiplier : constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }
        [Serializable]
        public struct MinMaxGradient
        {
            public ParticleSystemGradientMode mode;
            public Color color, colorMin, colorMax;
            public Gradient gradient, gradientMin, gradientMax;
            public MinMaxGradient(Color color) : this() { this.color = colorMax = color; }
            public MinMaxGradient(Color min, Color max) : this() { mode = ParticleSystemGradientMode.TwoColors; colorMin = min; colorMax = max; color = max; }
            public MinMaxGradient(Gradient gradient) : this() { mode = ParticleSystemGradientMode.Gradient; this.gradient = gradient; }
            public Color Evaluate(float time) { return mode == ParticleSystemGradientMode.Gradient && gradient != null ? gradient.Evaluate(time) : color; }
            public static implicit operator MinMaxGradient(Color color) { return new MinMaxGradient(color); }
            public static implicit operator MinMaxGradient(Gradient gradient) { return new MinMaxGradient(gradient); }
        }
        public struct Burst { public float time; public MinMaxCurve count; public int cycleCount; public float repeatInterval; public Burst(float time, short count) : this() { this.time = time; this.count = count; cycleCount = 1; } }

        internal float m_Duration = 5f, m_SimSpeed = 1f;
        internal bool m_Loop = true, m_PlayOnAwake = true, m_Unscaled, m_EmissionEnabled = true, m_ShapeEnabled = true;
        internal MinMaxCurve m_StartLifetime = 5f, m_StartSpeed = 5f, m_StartSize = 1f, m_StartDelay = 0f, m_StartRotation = 0f, m_Gravity = 0f, m_Rate = 10f;
        internal MinMaxGradient m_StartColor = Color.white;
        internal int m_MaxParticles = 1000;
        internal ParticleSystemSimulationSpace m_Space;
        internal ParticleSystemScalingMode m_Scaling = ParticleSystemScalingMode.Local;
        internal ParticleSystemStopAction m_StopAction;
        internal ParticleSystemShapeType m_ShapeType = ParticleSystemShapeType.Cone;
        internal float m_ShapeRadius = 1f, m_ShapeAngle = 25f;
        internal Vector3 m_ShapeScale = Vector3.one, m_ShapePosition;
        internal List<Burst> m_Bursts = new List<Burst>();
        [NonSerialized] bool m_Playing, m_Paused, m_Emitting, m_AutoChecked;
        [NonSerialized] float m_Time, m_Elapsed;
        [NonSerialized] int m_Emitted;
        // Number of Play() calls (for tests).
        [NonSerialized] public int playCount;

        public struct MainModule
        {
            readonly ParticleSystem s;
            internal MainModule(ParticleSystem s) { this.s = s; }
            public float duration { get { return s.m_Duration; } set { s.m_Duration = value; } }
            public bool loop { get { return s.m_Loop; } set { s.m_Loop = value; } }
            public bool playOnAwake { get { return s.m_PlayOnAwake; } set { s.m_PlayOnAwake = value; } }
            public MinMaxCurve startLifetime { get { return s.m_StartLifetime; } set { s.m_StartLifetime = value; } }
            public float startLifetimeMultiplier { get { return s.m_StartLifetime.constant; } set { s.m_StartLifetime.constant = value; } }
            public MinMaxCurve startSpeed { get { return s.m_StartSpeed; } set { s.m_StartSpeed = value; } }
            public float startSpeedMultiplier { get { return s.m_StartSpeed.constant; } set { s.m_StartSpeed.constant = value; } }
            public MinMaxCurve startSize { get { return s.m_StartSize; } set { s.m_StartSize = value; } }
            public float startSizeMultiplier { get { return s.m_StartSize.constant; } set { s.m_StartSize.constant = value; } }
            public MinMaxCurve startDelay { get { return s.m_StartDelay; } set { s.m_StartDelay = value; } }
            public MinMaxCurve startRotation { get { return s.m_StartRotation; } set { s.m_StartRotation = value; } }
            public MinMaxCurve gravityModifier { get { return s.m_Gravity; } set { s.m_Gravity = value; } }
            public MinMaxGradient startColor { get { return s.m_StartColor; } set { s.m_StartColor = value; } }
            public float simulationSpeed { get { return s.m_SimSpeed; } set { s.m_SimSpeed = value; } }
            public int maxParticles { get { return s.m_MaxParticles; } set { s.m_MaxParticles = value; } }
            public bool useUnscaledTime { get { return s.m_Unscaled; } set { s.m_Unscaled = value; } }
            public ParticleSystemSimulationSpace simulationSpace { get { return s.m_Space; } set { s.m_Space = value; } }
            public ParticleSystemScalingMode scalingMode { get { return s.m_Scaling; } set { s.m_Scaling = value; } }
            public ParticleSystemStopAction stopAction { get { return s.m_StopAction; } set { s.m_StopAction = value; } }
        }
        public struct EmissionModule
        {
            readonly ParticleSystem s;
            internal EmissionModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get { return s.m_EmissionEnabled; } set { s.m_EmissionEnabled = value; } }
            public MinMaxCurve rateOverTime { get { return s.m_Rate; } set { s.m_Rate = value; } }
            public float rateOverTimeMultiplier { get { return s.m_Rate.constant; } set { s.m_Rate.constant = value; } }
            public int burstCount { get { return s.m_Bursts.Count; } }
            public void SetBursts(Burst[] bursts) { s.m_Bursts = new List<Burst>(bursts); }
            public void SetBurst(int index, Burst burst) { s.m_Bursts[index] = burst; }
            public Burst GetBurst(int index) { return s.m_Bursts[index]; }
        }
        public struct ShapeModule
        {
            readonly ParticleSystem s;
            internal ShapeModule(ParticleSystem s) { this.s = s; }
            public bool enabled { get { return s.m_ShapeEnabled; } set { s.m_ShapeEnabled = value; } }
            public ParticleSystemShapeType shapeType { get { return s.m_ShapeType; } set { s.m_ShapeType = value; } }
            public float radius { get { return s.m_ShapeRadius; } set { s.m_ShapeRadius = value; } }
            public float angle { get { return s.m_ShapeAngle; } set { s.m_ShapeAngle = value; } }
            public Vector3 scale { get { return s.m_ShapeScale; } set { s.m_ShapeScale = value; } }
            public Vector3 position { get { return s.m_ShapePosition; } set { s.m_ShapePosition = value; } }
        }
        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public ShapeModule shape { get { return new ShapeModule(this); } }

        public bool isPlaying { get { AutoPlay(); return m_Playing; } }
        public bool isPaused { get { return m_Paused; } }
        public bool isStopped { get { AutoPlay(); return !m_Playing && !m_Paused; } }
        public bool isEmitting { get { AutoPlay(); return m_Emitting; } }
        public int particleCount { get { return 0; } }
        public float time { get { return m_Time; } set { m_Time = value; } }
        public uint randomSeed { get; set; }
        public bool useAutoRandomSeed { get; set; } = true;
        [Obsolete] public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        [Obsolete] public float duration { get { return m_Duration; } }
        [Obsolete] public float startLifetime { get { return m_StartLifetime.constant; } set { m_StartLifetime.constant = value; } }
        [Obsolete] public float startSize { get { return m_StartSize.constant; } set { m_StartSize.constant = value; } }
        [Obsolete] public Color startColor { get { return m_StartColor.color; } set { m_StartColor.color = value; } }
        [Obsolete] public float playbackSpeed { get { return m_SimSpeed; } set { m_SimSpeed = value; } }
        [Obsolete] public bool enableEmission { get { return m_EmissionEnabled; } set { m_EmissionEnabled = value; } }
        [Obsolete] public float emissionRate { get { return m_Rate.constant; } set { m_Rate.constant = value; } }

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
        public void Stop(bool withChildren) { Stop(withChildren, ParticleSystemStopBehavior.StopEmitting); }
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
        public void Pause(bool withChildren = true) { foreach (ParticleSystem p in Targets(withChildren)) if (p.m_Playing) { p.m_Playing = false; p.m_Paused = true; } }
        public void Clear(bool withChildren = true) { }
        public void Simulate(float t, bool withChildren = true, bool restart = true, bool fixedTimeStep = true) { foreach (ParticleSystem p in Targets(withChildren)) { if (restart) p.m_Time = 0f; p.m_Time += t; } }
        public void Emit(int count) { m_Emitted += count; }
        public bool IsAlive() { return IsAlive(true); }
        public bool IsAlive(bool withChildren) { foreach (ParticleSystem p in Targets(withChildren)) { p.AutoPlay(); if (p.m_Playing) return true; } return false; }
        public int GetParticles(Particle[] particles) { return 0; }
        public void SetParticles(Particle[] particles, int size) { }
        public int GetSafeCollisionEventSize() { return 0; }
        public int GetCollisionEvents(GameObject go, ParticleCollisionEvent[] collisionEvents) { return 0; }
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents) { collisionEvents.Clear(); return 0; }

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

        public struct Particle
        {
            public Vector3 position, velocity;
            public float remainingLifetime, startLifetime, rotation;
            public Color32 startColor;
            public float startSize;
        }
    }

    public sealed partial class ParticleSystemRenderer : Renderer
    {
        public ParticleSystemRenderMode renderMode { get; set; }
        public Mesh mesh { get; set; }
        public float lengthScale { get; set; } = 2f;
        public float maxParticleSize { get; set; } = 0.5f;
    }
}
