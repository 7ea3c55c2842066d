// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A component that the frame loop advances each frame (after Update) while it is active and enabled.
    internal interface IEngineTick { void Tick(float deltaTime, float unscaledDeltaTime); }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8, Clamp = 1 }
    public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
    public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
    public enum AnimationBlendMode { Blend = 0, Additive = 1 }
    public enum AnimationCullingType { AlwaysAnimate = 0, BasedOnRenderers = 1 }
    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }
    public enum AnimatorUpdateMode { Normal = 0, AnimatePhysics = 1, UnscaledTime = 2 }
    public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

    public sealed partial class AnimationEvent
    {
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
        public Object objectReferenceParameter;
        public float time;
        public AnimationState animationState { get; internal set; }
    }

    public sealed partial class AnimationClip : Motion
    {
        readonly List<AnimationEvent> m_Events = new List<AnimationEvent>();
        // Headless clips have no curves; the length is what the game or a test gives (default 1 s).
        public float length { get; set; } = 1f;
        public float frameRate { get; set; } = 30f;
        public WrapMode wrapMode { get; set; }
        public bool legacy { get; set; }
        public bool empty { get { return true; } }
        public bool humanMotion { get { return false; } }
        public Bounds localBounds { get; set; }
        public new bool isLooping { get { return wrapMode == WrapMode.Loop || wrapMode == WrapMode.PingPong; } }
        public AnimationEvent[] events { get { return m_Events.ToArray(); } set { m_Events.Clear(); if (value != null) m_Events.AddRange(value); } }
        public void AddEvent(AnimationEvent evt) { m_Events.Add(evt); }
        public void SampleAnimation(GameObject go, float time) { }
        public void SetCurve(string relativePath, Type type, string propertyName, AnimationCurve curve) { }
        public void ClearCurves() { }
        public void EnsureQuaternionContinuity() { }
    }
    public partial class Motion : Object
    {
        public bool isLooping { get { return false; } }
        public float averageDuration { get { return this is AnimationClip c ? c.length : 0f; } }
    }

    public partial class RuntimeAnimatorController : Object
    {
        internal List<AnimationClip> m_Clips = new List<AnimationClip>();
        public virtual AnimationClip[] animationClips { get { return m_Clips.ToArray(); } }
        // Host side: a controller that holds these clips (e.g. for a test).
        public static RuntimeAnimatorController CreateWithClips(string name, params AnimationClip[] clips)
        {
            var c = new RuntimeAnimatorController { name = name };
            c.m_Clips.AddRange(clips);
            return c;
        }
    }

    public partial class AnimatorOverrideController : RuntimeAnimatorController
    {
        RuntimeAnimatorController m_Controller;
        readonly Dictionary<string, AnimationClip> m_Overrides = new Dictionary<string, AnimationClip>();
        public AnimatorOverrideController() { }
        public AnimatorOverrideController(RuntimeAnimatorController controller) { runtimeAnimatorController = controller; }
        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; } }
        public AnimationClip this[string name]
        {
            get { if (m_Overrides.TryGetValue(name, out AnimationClip c)) return c; return m_Controller?.animationClips.FirstOrDefault(k => k.name == name); }
            set { m_Overrides[name] = value; }
        }
        public AnimationClip this[AnimationClip clip] { get { return this[clip.name]; } set { this[clip.name] = value; } }
        public int overridesCount { get { return m_Controller == null ? 0 : m_Controller.animationClips.Length; } }
        public override AnimationClip[] animationClips
        {
            get { return m_Controller == null ? m_Overrides.Values.Where(c => c != null).ToArray() : m_Controller.animationClips.Select(c => this[c.name] ?? c).ToArray(); }
        }
        public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> overrides)
        {
            overrides.Clear();
            if (m_Controller != null) foreach (AnimationClip c in m_Controller.animationClips) overrides.Add(new KeyValuePair<AnimationClip, AnimationClip>(c, m_Overrides.TryGetValue(c.name, out AnimationClip o) ? o : null));
        }
        public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> overrides) { foreach (var kv in overrides) if (kv.Key != null) m_Overrides[kv.Key.name] = kv.Value; }
    }

    public struct AnimatorStateInfo
    {
        internal string m_Name;
        internal float m_Length, m_Time, m_Speed;
        internal bool m_Loop;
        public bool IsName(string name) { return name == m_Name || (m_Name != null && (name.EndsWith("." + m_Name) || m_Name.EndsWith("." + name))); }
        public bool IsTag(string tag) { return false; }
        public int fullPathHash { get { return Animator.StringToHash("Base Layer." + m_Name); } }
        public int shortNameHash { get { return Animator.StringToHash(m_Name ?? ""); } }
        [Obsolete] public int nameHash { get { return fullPathHash; } }
        public int tagHash { get { return 0; } }
        public float normalizedTime { get { return m_Length <= 0 ? 0 : m_Time / m_Length; } }
        public float length { get { return m_Length; } }
        public float speed { get { return m_Speed; } }
        public float speedMultiplier { get { return 1f; } }
        public bool loop { get { return m_Loop; } }
    }
    public struct AnimatorClipInfo { public AnimationClip clip { get; internal set; } public float weight { get; internal set; } }
    public struct AnimatorTransitionInfo { public bool IsName(string name) { return false; } public float normalizedTime { get { return 0f; } } }
    public class AnimatorControllerParameter { public string name; public AnimatorControllerParameterType type; public float defaultFloat; public int defaultInt; public bool defaultBool; public int nameHash { get { return Animator.StringToHash(name); } } }
    public partial class Avatar : Object { public bool isValid { get { return true; } } public bool isHuman { get { return false; } } }
    public enum HumanBodyBones { Hips = 0, Spine = 7, Chest = 8, Neck = 9, Head = 10, LeftHand = 17, RightHand = 18, LastBone = 55 }

    // Records the state it is told to play and the parameters it is given; a state's time advances each frame.
    public partial class Animator : Behaviour, IEngineTick
    {
        static readonly Dictionary<int, string> s_Hashes = new Dictionary<int, string>();
        readonly Dictionary<string, object> m_Params = new Dictionary<string, object>();
        [NonSerialized] string m_State;
        [NonSerialized] float m_Time;
        [NonSerialized] readonly List<string> m_History = new List<string>();
        RuntimeAnimatorController m_Controller;
        public Avatar avatar { get; set; }
        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;
        public float playbackTime { get; set; }
        public AnimatorCullingMode cullingMode { get; set; }
        public AnimatorUpdateMode updateMode { get; set; }
        public bool keepAnimatorControllerStateOnDisable { get; set; }
        public bool fireEvents { get; set; } = true;
        public bool logWarnings { get; set; } = true;
        public bool isInitialized { get { return m_Controller != null; } }
        public bool hasBoundPlayables { get { return false; } }
        public bool isHuman { get { return false; } }
        public int layerCount { get { return 1; } }
        public Vector3 deltaPosition { get { return Vector3.zero; } }
        public Quaternion deltaRotation { get { return Quaternion.identity; } }
        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; m_State = null; m_Time = 0; } }
        public AnimatorControllerParameter[] parameters
        {
            get
            {
                return m_Params.Select(kv => new AnimatorControllerParameter
                {
                    name = kv.Key,
                    type = kv.Value is float ? AnimatorControllerParameterType.Float : kv.Value is int ? AnimatorControllerParameterType.Int : AnimatorControllerParameterType.Bool
                }).ToArray();
            }
        }
        public int parameterCount { get { return m_Params.Count; } }
        // The state last played and every state played, in order (for tests).
        public string currentStateName { get { return m_State; } }
        public IList<string> PlayedStates { get { return m_History; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char c in name ?? "") h = (h ^ c) * 16777619;
                lock (s_Hashes) s_Hashes[h] = name;
                return h;
            }
        }
        static string NameOf(int hash) { lock (s_Hashes) return s_Hashes.TryGetValue(hash, out string n) ? n : hash.ToString(); }
        static string Short(string state) { int i = state.LastIndexOf('.'); return i >= 0 ? state.Substring(i + 1) : state; }

        AnimationClip ClipFor(string state)
        {
            if (m_Controller == null || state == null) return null;
            string s = Short(state);
            return m_Controller.animationClips.FirstOrDefault(c => c != null && c.name == s);
        }
        float Length(string state) { AnimationClip c = ClipFor(state); return c != null && c.length > 0 ? c.length : 1f; }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer) { Play(stateName, layer, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == null) return;
            if (float.IsNegativeInfinity(normalizedTime)) normalizedTime = stateName == m_State ? m_Time / Length(m_State) : 0f;
            m_State = stateName;
            m_Time = normalizedTime * Length(stateName);
            m_History.Add(stateName);
        }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(NameOf(stateNameHash), layer, normalizedTime); }
        public void PlayInFixedTime(string stateName, int layer = -1, float fixedTime = 0f) { Play(stateName, layer, fixedTime / Length(stateName)); }
        public void CrossFade(string stateName, float normalizedTransitionDuration) { CrossFade(stateName, normalizedTransitionDuration, -1, 0f); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer) { CrossFade(stateName, normalizedTransitionDuration, layer, 0f); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateName, layer, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset); }
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = 0f) { CrossFade(NameOf(stateHashName), normalizedTransitionDuration, layer, normalizedTimeOffset); }
        public void CrossFadeInFixedTime(string stateName, float fixedTransitionDuration, int layer = -1, float fixedTimeOffset = 0f) { Play(stateName, layer, fixedTimeOffset / Length(stateName)); }

        T Get<T>(string n, T def) { return m_Params.TryGetValue(n, out object v) && v is T t ? t : def; }
        public void SetTrigger(string name) { m_Params[name] = true; }
        public void SetTrigger(int id) { SetTrigger(NameOf(id)); }
        public void ResetTrigger(string name) { m_Params[name] = false; }
        public void ResetTrigger(int id) { ResetTrigger(NameOf(id)); }
        public void SetBool(string name, bool value) { m_Params[name] = value; }
        public void SetBool(int id, bool value) { SetBool(NameOf(id), value); }
        public bool GetBool(string name) { return Get(name, false); }
        public bool GetBool(int id) { return GetBool(NameOf(id)); }
        public void SetFloat(string name, float value) { m_Params[name] = value; }
        public void SetFloat(string name, float value, float dampTime, float deltaTime) { m_Params[name] = value; }
        public void SetFloat(int id, float value) { SetFloat(NameOf(id), value); }
        public float GetFloat(string name) { return Get(name, 0f); }
        public float GetFloat(int id) { return GetFloat(NameOf(id)); }
        public void SetInteger(string name, int value) { m_Params[name] = value; }
        public void SetInteger(int id, int value) { SetInteger(NameOf(id), value); }
        public int GetInteger(string name) { return Get(name, 0); }
        public int GetInteger(int id) { return GetInteger(NameOf(id)); }
        public bool IsParameterControlledByCurve(string name) { return false; }
        public void SetLayerWeight(int layerIndex, float weight) { }
        public float GetLayerWeight(int layerIndex) { return 1f; }
        public string GetLayerName(int layerIndex) { return "Base Layer"; }
        public int GetLayerIndex(string layerName) { return 0; }
        public bool HasState(int layerIndex, int stateID) { return true; }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            AnimationClip c = ClipFor(m_State);
            return new AnimatorStateInfo { m_Name = m_State, m_Length = Length(m_State), m_Time = m_Time, m_Speed = speed, m_Loop = c != null && c.isLooping };
        }
        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) { return new AnimatorTransitionInfo(); }
        public bool IsInTransition(int layerIndex) { return false; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            AnimationClip c = ClipFor(m_State);
            return c == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo { clip = c, weight = 1f } };
        }
        public AnimatorClipInfo[] GetNextAnimatorClipInfo(int layerIndex) { return new AnimatorClipInfo[0]; }
        public int GetCurrentAnimatorClipInfoCount(int layerIndex) { return GetCurrentAnimatorClipInfo(layerIndex).Length; }
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) { return null; }
        public void Rebind() { m_State = null; m_Time = 0f; }
        public void WriteDefaultValues() { }
        public void StartPlayback() { }
        public void StopPlayback() { }
        public void Update(float deltaTime) { if (m_State != null) m_Time += deltaTime * speed; }
        void IEngineTick.Tick(float dt, float udt) { Update(updateMode == AnimatorUpdateMode.UnscaledTime ? udt : dt); }
    }

    public sealed partial class AnimationState : TrackedReference
    {
        public bool enabled { get; set; }
        public float weight { get; set; }
        public WrapMode wrapMode { get; set; }
        public float time { get; set; }
        public float normalizedTime { get { return length <= 0 ? 0 : time / length; } set { time = value * length; } }
        public float speed { get; set; } = 1f;
        public float normalizedSpeed { get { return length <= 0 ? 0 : speed / length; } set { speed = value * length; } }
        public float length { get { return clip != null ? clip.length : 1f; } }
        public int layer { get; set; }
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
        public AnimationBlendMode blendMode { get; set; }
    }
    public class TrackedReference { }

    // Legacy animation: states advance over frames; a non-looping state stops at its end.
    public sealed partial class Animation : Behaviour, IEnumerable, IEngineTick
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        [SerializeField] AnimationClip m_Clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public bool animatePhysics;
        public AnimationCullingType cullingType;
        public Bounds localBounds;
        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; if (value != null && GetState(value.name) == null) AddClip(value, value.name); } }
        public bool isPlaying { get { return m_States.Any(s => s.enabled); } }
        public AnimationState this[string name] { get { return GetState(name); } }

        AnimationState GetState(string name) { return m_States.FirstOrDefault(s => s.name == name); }
        AnimationState GetOrCreate(string name)
        {
            AnimationState s = GetState(name);
            if (s == null && name != null)
            {
                AnimationClip c = m_Clip != null && m_Clip.name == name ? m_Clip : new AnimationClip { name = name };
                s = new AnimationState { name = name, clip = c, wrapMode = wrapMode };
                m_States.Add(s);
            }
            return s;
        }
        void OnEnable() { if (playAutomatically && m_Clip != null) Play(); }

        public bool Play() { return m_Clip != null ? Play(m_Clip.name) : m_States.Count > 0 && Play(m_States[0].name); }
        public bool Play(PlayMode mode) { return Play(); }
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = GetOrCreate(animation);
            if (s == null) return false;
            foreach (AnimationState o in m_States) if (o != s) o.enabled = false;
            s.enabled = true; s.weight = 1f; s.time = s.speed < 0 ? s.length : 0f;
            return true;
        }
        public void CrossFade(string animation, float fadeLength = 0.3f, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); }
        public void Blend(string animation, float targetWeight = 1f, float fadeLength = 0.3f) { AnimationState s = GetOrCreate(animation); s.enabled = true; s.weight = targetWeight; }
        public AnimationState PlayQueued(string animation, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { Play(animation, mode); return GetState(animation); }
        public AnimationState CrossFadeQueued(string animation, float fadeLength = 0.3f, QueueMode queue = QueueMode.CompleteOthers, PlayMode mode = PlayMode.StopSameLayer) { return PlayQueued(animation, queue, mode); }
        public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }
        public void Stop(string name) { AnimationState s = GetState(name); if (s != null) { s.enabled = false; s.time = 0f; } }
        public void Rewind() { foreach (AnimationState s in m_States) s.time = 0f; }
        public void Rewind(string name) { AnimationState s = GetState(name); if (s != null) s.time = 0f; }
        public void Sample() { }
        public bool IsPlaying(string name) { AnimationState s = GetState(name); return s != null && s.enabled; }
        public void AddClip(AnimationClip clip, string newName) { if (clip == null) return; RemoveClip(newName); m_States.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode }); }
        public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame, bool addLoopFrame = false) { AddClip(clip, newName); }
        public void RemoveClip(AnimationClip clip) { m_States.RemoveAll(s => s.clip == clip); }
        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
        public int GetClipCount() { return m_States.Count; }
        public AnimationClip GetClip(string name) { return GetState(name)?.clip; }
        public void SyncLayer(int layer) { }
        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

        void IEngineTick.Tick(float dt, float udt)
        {
            foreach (AnimationState s in m_States)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip != null && s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
                if (w == WrapMode.Loop || w == WrapMode.PingPong) { if (s.length > 0) s.time %= s.length; }
                else if (w == WrapMode.ClampForever) { if (s.time > s.length) s.time = s.length; }
                else if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0f; }
            }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) { this.time = time; this.value = value; inTangent = outTangent = 0; }
        public Keyframe(float time, float value, float inTangent, float outTangent) { this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent; }
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public WrapMode preWrapMode, postWrapMode;
        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public int length { get { return keys.Length; } }
        public Keyframe this[int index] { get { return keys[index]; } }
        public int AddKey(float time, float value) { return AddKey(new Keyframe(time, value)); }
        public int AddKey(Keyframe key)
        {
            var l = keys.ToList(); l.Add(key); keys = l.OrderBy(k => k.time).ToArray();
            return Array.IndexOf(keys, key);
        }
        // Hermite interpolation between keys, clamped at the ends.
        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            if (time >= keys[keys.Length - 1].time) return keys[keys.Length - 1].value;
            for (int i = 0; i < keys.Length - 1; i++)
            {
                Keyframe a = keys[i], b = keys[i + 1];
                if (time > b.time) continue;
                float dt = b.time - a.time, t = dt <= 0 ? 0 : (time - a.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2 * t3 - 3 * t2 + 1) * a.value + (t3 - 2 * t2 + t) * a.outTangent * dt + (-2 * t3 + 3 * t2) * b.value + (t3 - t2) * b.inTangent * dt;
            }
            return keys[keys.Length - 1].value;
        }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            float s = timeEnd == timeStart ? 0 : (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, s), new Keyframe(timeEnd, valueEnd, s, 0));
        }
        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) { return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd)); }
        public static AnimationCurve Constant(float timeStart, float timeEnd, float value) { return new AnimationCurve(new Keyframe(timeStart, value), new Keyframe(timeEnd, value)); }
    }

    [Serializable]
    public class Gradient
    {
        public GradientColorKey[] colorKeys = { new GradientColorKey(Color.white, 0), new GradientColorKey(Color.white, 1) };
        public GradientAlphaKey[] alphaKeys = { new GradientAlphaKey(1, 0), new GradientAlphaKey(1, 1) };
        public void SetKeys(GradientColorKey[] c, GradientAlphaKey[] a) { colorKeys = c; alphaKeys = a; }
        public Color Evaluate(float time)
        {
            Color c = Color.white; float al = 1f;
            for (int i = 0; i < colorKeys.Length; i++)
            {
                if (i == colorKeys.Length - 1 || time <= colorKeys[i].time) { c = colorKeys[i].color; break; }
                if (time < colorKeys[i + 1].time) { c = Color.Lerp(colorKeys[i].color, colorKeys[i + 1].color, (time - colorKeys[i].time) / (colorKeys[i + 1].time - colorKeys[i].time)); break; }
            }
            for (int i = 0; i < alphaKeys.Length; i++)
            {
                if (i == alphaKeys.Length - 1 || time <= alphaKeys[i].time) { al = alphaKeys[i].alpha; break; }
                if (time < alphaKeys[i + 1].time) { al = Mathf.Lerp(alphaKeys[i].alpha, alphaKeys[i + 1].alpha, (time - alphaKeys[i].time) / (alphaKeys[i + 1].time - alphaKeys[i].time)); break; }
            }
            c.a = al; return c;
        }
    }
    [Serializable] public struct GradientColorKey { public Color color; public float time; public GradientColorKey(Color col, float time) { color = col; this.time = time; } }
    [Serializable] public struct GradientAlphaKey { public float alpha; public float time; public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; } }
}
