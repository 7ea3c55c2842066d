// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // A component that the frame loop advances each frame (after Update) while it is active and enabled.
    internal interface IEngineTick { void Tick(float deltaTime, float unscaledDeltaTime); }

    public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
    public enum PlayMode { StopSameLayer = 0 }
    public enum AnimatorUpdateMode { Normal = 0, UnscaledTime = 2 }

    public sealed partial class AnimationClip : Motion
    {
        // Headless clips have no curves; the length is what the game or a test gives (default 1 s).
        public float length { get; set; } = 1f;
        public WrapMode wrapMode { get; set; }
    }
    public partial class Motion : Object
    {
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


    // Records the state it is told to play and the parameters it is given; a state's time advances each frame.
    public partial class Animator : Behaviour, IEngineTick
    {
        [NonSerialized] string m_State;
        [NonSerialized] float m_Time;
        [NonSerialized] readonly List<string> m_History = new List<string>();
        RuntimeAnimatorController m_Controller;
        public float speed { get; set; } = 1f;
        public AnimatorUpdateMode updateMode { get; set; }
        public RuntimeAnimatorController runtimeAnimatorController { get { return m_Controller; } set { m_Controller = value; m_State = null; m_Time = 0; } }
        public IList<string> PlayedStates { get { return m_History; } }

        static string Short(string state) { int i = state.LastIndexOf('.'); return i >= 0 ? state.Substring(i + 1) : state; }

        /// <summary>
        /// A state is matched to a clip by name after cutting any prefix ("Base Layer.Run" looks
        /// for clip "Run"), so a state whose clip has another name counts as 1 s long; in Unity,
        /// states are separate from the clips they play.
        /// </summary>
        AnimationClip ClipFor(string state)
        {
            if (m_Controller == null || state == null) return null;
            string s = Short(state);
            return m_Controller.animationClips.FirstOrDefault(c => c != null && c.name == s);
        }
        float Length(string state) { AnimationClip c = ClipFor(state); return c != null && c.length > 0 ? c.length : 1f; }

        public void Play(string stateName) { Play(stateName, -1, float.NegativeInfinity); }
        public void Play(string stateName, int layer, float normalizedTime)
        {
            if (stateName == null) return;
            if (float.IsNegativeInfinity(normalizedTime)) normalizedTime = stateName == m_State ? m_Time / Length(m_State) : 0f;
            m_State = stateName;
            m_Time = normalizedTime * Length(stateName);
            m_History.Add(stateName);
        }
        /// <summary>
        /// The transition duration and layer are ignored and the state is switched at once; Unity
        /// blends between the states over the transition.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration) { CrossFade(stateName, normalizedTransitionDuration, -1, 0f); }
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer, float normalizedTimeOffset) { Play(stateName, layer, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset); }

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
        public float length { get { return clip != null ? clip.length : 1f; } }
        public AnimationClip clip { get; internal set; }
        public string name { get; set; }
    }
    public class TrackedReference { }

    // Legacy animation: states advance over frames; a non-looping state stops at its end.
    public sealed partial class Animation : Behaviour, IEnumerable, IEngineTick
    {
        readonly List<AnimationState> m_States = new List<AnimationState>();
        [SerializeField] AnimationClip m_Clip;
        public bool playAutomatically = true;
        public WrapMode wrapMode;
        public AnimationClip clip { get { return m_Clip; } set { m_Clip = value; if (value != null && GetState(value.name) == null) AddClip(value, value.name); } }
        public bool isPlaying { get { return m_States.Any(s => s.enabled); } }
        public AnimationState this[string name] { get { return GetState(name); } }

        AnimationState GetState(string name) { return m_States.FirstOrDefault(s => s.name == name); }
        /// <summary>
        /// An unknown name gets a new state with an empty 1 s clip, so Play returns true, where
        /// Unity finds no state and returns false.
        /// </summary>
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
        public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
        public bool Play(string animation, PlayMode mode)
        {
            AnimationState s = GetOrCreate(animation);
            if (s == null) return false;
            foreach (AnimationState o in m_States) if (o != s) o.enabled = false;
            s.enabled = true; s.weight = 1f; s.time = s.speed < 0 ? s.length : 0f;
            return true;
        }
        public void Stop() { foreach (AnimationState s in m_States) { s.enabled = false; s.time = 0f; } }
        public void Rewind(string name) { AnimationState s = GetState(name); if (s != null) s.time = 0f; }
        /// <summary>
        /// Empty here; Unity applies the current states to the object at once.
        /// </summary>
        public void Sample() { }
        public void AddClip(AnimationClip clip, string newName) { if (clip == null) return; RemoveClip(newName); m_States.Add(new AnimationState { name = newName, clip = clip, wrapMode = clip.wrapMode }); }
        public void RemoveClip(string clipName) { m_States.RemoveAll(s => s.name == clipName); }
        public IEnumerator GetEnumerator() { return m_States.ToArray().GetEnumerator(); }

        void IEngineTick.Tick(float dt, float udt)
        {
            foreach (AnimationState s in m_States)
            {
                if (!s.enabled) continue;
                s.time += dt * s.speed;
                WrapMode w = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip != null && s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
                // PingPong wraps like Loop here; in Unity it plays forward, then backward.
                if (w == WrapMode.Loop || w == WrapMode.PingPong) { if (s.length > 0) s.time %= s.length; }
                else if (w == WrapMode.ClampForever) { if (s.time > s.length) s.time = s.length; }
                else if (s.time >= s.length || s.time < 0) { s.enabled = false; s.time = 0f; }
            }
        }
    }
}
