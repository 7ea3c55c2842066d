// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }

    public sealed partial class AudioClip : Object
    {
        // Headless clips are silent; the length is what the creator gives (placeholders: 1 s).
        public float length { get; internal set; } = 1f;
        public int samples { get { return (int)(length * frequency); } }
        public int channels { get; private set; } = 1;
        public int frequency { get; private set; } = 44100;
        public bool loadInBackground { get { return false; } }
        public AudioDataLoadState loadState { get { return AudioDataLoadState.Loaded; } }
        public bool LoadAudioData() { return true; }
        public bool UnloadAudioData() { return true; }
        public bool GetData(float[] data, int offsetSamples) { Array.Clear(data, 0, data.Length); return true; }
        public bool SetData(float[] data, int offsetSamples) { return true; }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
        }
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
        public float panStereo { get; set; }
        public float spatialBlend { get; set; }
        public int priority { get; set; } = 128;
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool bypassEffects { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }
        public int timeSamples { get { return clip == null ? 0 : (int)(time * clip.frequency); } set { time = clip == null ? 0 : (float)value / clip.frequency; } }
        // Every clip played by PlayOneShot (for tests).
        public readonly List<AudioClip> OneShots = new List<AudioClip>();
        bool m_Paused;

        void Awake() { if (playOnAwake && clip != null) Play(); }
        public void Play() { if (clip == null) return; isPlaying = true; m_Paused = false; time = 0f; }
        public void Play(ulong delay) { Play(); }
        public void PlayDelayed(float delay) { Play(); }
        public void PlayScheduled(double time) { Play(); }
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        public void PlayOneShot(AudioClip clip, float volumeScale) { if (clip != null) OneShots.Add(clip); }
        public void Stop() { isPlaying = false; m_Paused = false; time = 0f; }
        public void Pause() { if (isPlaying) { isPlaying = false; m_Paused = true; } }
        public void UnPause() { if (m_Paused) { isPlaying = true; m_Paused = false; } }
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f) { }
        void OnDisable() { if (isPlaying) Pause(); }
        void IEngineTick.Tick(float dt, float udt)
        {
            if (!isPlaying || clip == null) return;
            time += dt * Math.Abs(pitch);
            if (time >= clip.length) { if (loop && clip.length > 0) time %= clip.length; else Stop(); }
        }
    }

    public sealed partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public sealed partial class AudioReverbZone : Behaviour { }
    public static partial class AudioSettings
    {
        public static double dspTime { get { return Time.realtimeSinceStartup; } }
        public static int outputSampleRate { get { return 44100; } }
    }
}

namespace UnityEngine.Audio
{
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Values = new Dictionary<string, float>();
        public AudioMixerGroup[] FindMatchingGroups(string subPath) { return new AudioMixerGroup[0]; }
        public AudioMixerSnapshot FindSnapshot(string name) { return new AudioMixerSnapshot { name = name }; }
        public bool SetFloat(string name, float value) { m_Values[name] = value; return true; }
        public bool GetFloat(string name, out float value) { return m_Values.TryGetValue(name, out value); }
        public bool ClearFloat(string name) { return m_Values.Remove(name); }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
    }
    public partial class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
    public partial class AudioMixerSnapshot : Object { public void TransitionTo(float timeToReach) { } }
}
