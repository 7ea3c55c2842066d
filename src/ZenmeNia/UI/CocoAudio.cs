/*
 * Music and short sounds play on sources added to one root object, which is created on first use
 * and kept across scene loads: a looping music source and a pool of at most eight sound sources.
 * The private Play helper is the shared last step for every source; it sets clip, loop and mute,
 * and starts the source only while IsOn. Mute is on when MuteAll's flag is set or IsOn is off, and
 * ApplyMute pushes it to every AudioSource in the scene. The current track and its paused flag are
 * kept apart from the source, so the IsOn setter and PauseAll can tell whether to resume it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game
{
    /// <summary>The framework's own sounds; each plays "sound_effect/" + its name in lower case.</summary>
    public enum CocoAudioID
    {
        None,
        Button_Click_01,
        Button_Click_04,
        Button_Click_07,
    }
}

namespace ZenmeNia
{
    /// <summary>The game's audio data (scene music); the game's class answers the questions.</summary>
    public interface ICocoAudioData
    {
    }

    /// <summary>
    /// The game's sound: one background music, short sounds, and sounds on objects. Sound on/off (IsOn)
    /// is kept in PlayerPrefs; while it is off nothing is heard: music is remembered and starts when it
    /// is turned on again. Sounds are loaded from Resources by their path.
    /// </summary>
    public static class CocoAudio
    {
        private const string IsOnKey = "CocoAudio_IsOn";
        /// <summary>
        /// Once all eight are busy, GetSoundSource reuses them in turn, cutting off whatever the
        /// chosen one is playing.
        /// </summary>
        private const int MaxSoundSources = 8;

        private static GameObject s_Root;
        private static AudioSource s_BgSource;
        private static readonly List<AudioSource> s_SoundSources = new List<AudioSource>();
        private static int s_NextSound;
        private static bool s_Muted;

        /// <summary>The music that plays (or would play with sound on); null when none.</summary>
        public static string CurBgMusicID { get; private set; }

        public static bool IsBgMusicPaused { get; private set; }

        public static bool IsBgMusicPlaying
        {
            get { return s_BgSource != null && s_BgSource.isPlaying; }
        }

        public static bool IsOn
        {
            // A missing key reads as 1, so sound is on until the player turns it off.
            get { return PlayerPrefs.GetInt(IsOnKey, 1) == 1; }
            set
            {
                PlayerPrefs.SetInt(IsOnKey, value ? 1 : 0);
                PlayerPrefs.Save();
                ApplyMute();
                // Starts the remembered track only if it is neither playing nor held by
                // PauseBgMusic.
                if (value && !string.IsNullOrEmpty(CurBgMusicID) && !IsBgMusicPlaying && !IsBgMusicPaused) BgSource.Play();
            }
        }

        private static GameObject Root
        {
            get
            {
                if (s_Root == null)
                {
                    s_Root = new GameObject("CocoAudio");
                    Object.DontDestroyOnLoad(s_Root);
                    // A missing root (first use, or destroyed) took its sources with it, so the
                    // cached references are dropped and rebuilt on demand.
                    s_BgSource = null;
                    s_SoundSources.Clear();
                }
                return s_Root;
            }
        }

        private static AudioSource BgSource
        {
            get
            {
                // Reading Root first lets a destroyed root clear s_BgSource before the check.
                GameObject root = Root;
                if (s_BgSource == null)
                {
                    s_BgSource = root.AddComponent<AudioSource>();
                    s_BgSource.loop = true;
                }
                return s_BgSource;
            }
        }

        private static AudioSource GetSoundSource()
        {
            GameObject root = Root;
            foreach (AudioSource source in s_SoundSources)
            {
                if (!source.isPlaying) return source;
            }
            if (s_SoundSources.Count < MaxSoundSources)
            {
                AudioSource added = root.AddComponent<AudioSource>();
                s_SoundSources.Add(added);
                return added;
            }
            // All eight are busy: the index steps round, e.g. (7 + 1) % 8 = 0, and Play stops that
            // source before reusing it.
            s_NextSound = (s_NextSound + 1) % s_SoundSources.Count;
            return s_SoundSources[s_NextSound];
        }

        private static void Play(AudioSource source, AudioClip clip, bool loop)
        {
            source.Stop();
            source.clip = clip;
            source.loop = loop;
            // With IsOn false the clip and loop are still set, but the source is left stopped.
            source.mute = s_Muted || !IsOn;
            if (IsOn) source.Play();
        }

        public static void PlaySound(string audioId, bool loop = false)
        {
            // Sounds asked for while sound is off are dropped, not remembered.
            if (string.IsNullOrEmpty(audioId) || !IsOn) return;
            Play(GetSoundSource(), Resources.Load<AudioClip>(audioId), loop);
        }

        public static void PlaySound(Game.CocoAudioID audioId, bool loop = false)
        {
            if (audioId == Game.CocoAudioID.None) return;
            // Button_Click_01 loads sound_effect/button_click_01.
            PlaySound("sound_effect/" + audioId.ToString().ToLowerInvariant(), loop);
        }

        public static void PlayBgMusic(string audioId)
        {
            if (string.IsNullOrEmpty(audioId)) return;
            // Recorded even while sound is off, so turning IsOn on later can start it.
            CurBgMusicID = audioId;
            IsBgMusicPaused = false;
            Play(BgSource, Resources.Load<AudioClip>(audioId), true);
        }

        public static void StopBgMusic()
        {
            CurBgMusicID = null;
            IsBgMusicPaused = false;
            if (s_BgSource != null) s_BgSource.Stop();
        }

        public static void PauseBgMusic(bool pause)
        {
            if (s_BgSource == null || string.IsNullOrEmpty(CurBgMusicID)) return;
            IsBgMusicPaused = pause;
            // Resuming while sound is off only clears the flag; the IsOn setter starts the track
            // when sound returns.
            if (pause) s_BgSource.Pause();
            else if (IsOn) s_BgSource.UnPause();
        }

        /// <summary>Plays a sound from the target object (its own AudioSource, added if missing).</summary>
        public static void PlayOnTarget(GameObject target, string audioId, bool loop = false)
        {
            if (target == null || string.IsNullOrEmpty(audioId)) return;
            AudioSource source = target.GetComponent<AudioSource>();
            if (source == null) source = target.AddComponent<AudioSource>();
            Play(source, Resources.Load<AudioClip>(audioId), loop);
        }

        public static void StopOnTarget(GameObject target)
        {
            // Same as StopTargetSound.
            StopTargetSound(target);
        }

        /// <summary>Plays the clip the target's AudioSource already holds.</summary>
        public static void PlayTargetSound(GameObject target, bool loop = false)
        {
            AudioSource source = target != null ? target.GetComponent<AudioSource>() : null;
            if (source == null) return;
            Play(source, source.clip, loop);
        }

        public static void StopTargetSound(GameObject target)
        {
            AudioSource source = target != null ? target.GetComponent<AudioSource>() : null;
            if (source != null) source.Stop();
        }

        public static void MuteAll(bool mute)
        {
            s_Muted = mute;
            ApplyMute();
        }

        public static void PauseAll(bool pause)
        {
            // Covers every active AudioSource in the scene, not only the ones this class made.
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            {
                // Resuming skips the music source while PauseBgMusic holds it, so that pause
                // outlives a global pause and resume.
                if (pause) source.Pause();
                else if (source != s_BgSource || !IsBgMusicPaused) source.UnPause();
            }
        }

        public static void StopAll()
        {
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            {
                // CurBgMusicID stays set, so turning IsOn on afterwards starts the music again.
                source.Stop();
            }
        }

        private static void ApplyMute()
        {
            bool mute = s_Muted || !IsOn;
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            {
                source.mute = mute;
            }
        }
    }
}
