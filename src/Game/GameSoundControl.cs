using System.IO;
using UnityEngine;
using ZenmeNia;

namespace Game
{
    /// <summary>
    /// Fades the background music's volume. It sits on the main controller's object and is shared
    /// through Instance; audio is the source that plays CocoAudio's background music.
    /// </summary>
    public class GameSoundControl : MonoBehaviour
    {
        public static GameSoundControl Instance { get; private set; }

        public static void SetInstance(GameSoundControl control)
        {
            Instance = control;
        }

        public const float DefaultFadeTime = 1.8f;

        private AudioSource _audio;
        private float _fromVolume;
        private float _toVolume = 1f;
        private float _fadeTime;
        private float _fadeElapsed;
        private bool _fading;

        /// <summary>The source playing CocoAudio's current background music, or null when none plays.</summary>
        public AudioSource audio
        {
            get
            {
                if (_audio == null) _audio = FindBgSource();
                return _audio;
            }
        }

        private static AudioSource FindBgSource()
        {
            GameObject root = GameObject.Find("CocoAudio");
            if (root == null || string.IsNullOrEmpty(CocoAudio.CurBgMusicID)) return null;
            string clipName = Path.GetFileName(CocoAudio.CurBgMusicID);
            foreach (AudioSource source in root.GetComponents<AudioSource>())
            {
                if (source.loop && source.clip != null && source.clip.name == clipName) return source;
            }
            return null;
        }

        public void Init(string bgMusicID)
        {
            _audio = FindBgSource();
        }

        /// <summary>Fades the music in from silence to full volume.</summary>
        public void PlayDown()
        {
            PlayDown(0f, 1f, DefaultFadeTime);
        }

        /// <summary>Fades the music from its volume now down to silence over the time.</summary>
        public void PlayDown(float time)
        {
            PlayDown(audio != null ? audio.volume : 1f, 0f, time);
        }

        /// <summary>Fades the music's volume from one value to another over the time.</summary>
        public void PlayDown(float fromVolume, float toVolume, float time)
        {
            _fromVolume = Mathf.Clamp01(fromVolume);
            _toVolume = Mathf.Clamp01(toVolume);
            _fadeTime = time;
            _fadeElapsed = 0f;
            _fading = true;
            ApplyVolume(time <= 0f ? _toVolume : _fromVolume);
            if (time <= 0f) _fading = false;
        }

        /// <summary>Stops any fade and sets the volume.</summary>
        public void SetVolume(float volume)
        {
            _fading = false;
            _toVolume = Mathf.Clamp01(volume);
            ApplyVolume(_toVolume);
        }

        public void ResetVolume()
        {
            SetVolume(1f);
        }

        private void ApplyVolume(float volume)
        {
            if (audio != null) audio.volume = volume;
        }

        private void Update()
        {
            if (!_fading) return;
            _fadeElapsed += Time.unscaledDeltaTime;
            float t = Mathf.Clamp01(_fadeElapsed / _fadeTime);
            ApplyVolume(Mathf.Lerp(_fromVolume, _toVolume, t));
            if (t >= 1f) _fading = false;
        }

        private void OnDestroy()
        {
            if (Instance == this) Instance = null;
        }
    }
}
