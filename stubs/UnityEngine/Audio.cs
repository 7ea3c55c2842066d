// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed partial class AudioClip : Object
    {
        // Headless clips are silent; the length is what the creator gives (placeholders: 1 s).
        public float length { get; internal set; } = 1f;
    }

    // Plays nothing; keeps its clip and settings, and is playing until the clip's length has passed (unless looping).
    public sealed partial class AudioSource : Behaviour, IEngineTick
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float time { get; set; }
        public bool isPlaying { get; private set; }
        bool m_Paused;

        void Awake() { if (playOnAwake && clip != null) Play(); }
        public void Play() { if (clip == null) return; isPlaying = true; m_Paused = false; time = 0f; }
        public void Stop() { isPlaying = false; m_Paused = false; time = 0f; }
        public void Pause() { if (isPlaying) { isPlaying = false; m_Paused = true; } }
        public void UnPause() { if (m_Paused) { isPlaying = true; m_Paused = false; } }
        void OnDisable() { if (isPlaying) Pause(); }
        void IEngineTick.Tick(float dt, float udt)
        {
            if (!isPlaying || clip == null) return;
            time += dt * Math.Abs(pitch);
            if (time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else Stop(); }
        }
    }
}

namespace UnityEngine.Audio
{
    // src imports this namespace and takes nothing from it: one of its types, empty, makes the `using` resolve.
    public class AudioMixerGroup { }
}
