using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One animation a role can play: the clip (state) name, the clip asset "owner@clip", how it wraps
/// and its cross-fade time. Key names it in Config/animConfig (JSON: [{ "Key", "AnimName",
/// "AssetsPath", "StateName", "wrapMode", "FadeLength" }], only Key and AnimName needed).
/// </summary>
public class CCAnimationData
{
    private string m_Key;

    public string AnimName;
    public string StateName = string.Empty;
    public WrapMode wrapMode = WrapMode.Once;
    public float FadeLength;
    public string AssetsPath = string.Empty;

    public CCAnimationData()
    {
    }

    public CCAnimationData(string animName, string stateName, WrapMode wrapMode, float fadeLength, string assetsPath)
    {
        AnimName = animName;
        StateName = stateName;
        this.wrapMode = wrapMode;
        FadeLength = fadeLength;
        AssetsPath = assetsPath;
    }

    /// <summary>The config key; without one, the asset name (or the clip name).</summary>
    public string Key
    {
        get { return m_Key ?? (string.IsNullOrEmpty(AssetsPath) ? AnimName : AssetsPath); }
        set { m_Key = value; }
    }

    /// <summary>The Animator state to play: StateName if given, else the clip name.</summary>
    public string PlayStateName
    {
        get { return string.IsNullOrEmpty(StateName) ? AnimName : StateName; }
    }

    public override string ToString()
    {
        return "CCAnimationData(" + Key + ")";
    }
}

/// <summary>Picks the next animation a role plays when auto-switch is on.</summary>
public interface ISceneAnimationData
{
    CCAnimationData GetNextAnimData();
}

/// <summary>
/// The animation part of a role: it drives the role's Animator, keeps what was played (PlayedAnimations,
/// _CurPlayingClip), raises m_OnPlayAnimation / m_OnFinishAnimation, runs play lists, and when
/// auto-switch is on plays the next animation of its ISceneAnimationData once a clip has ended.
/// </summary>
public class CCCharacterAnimation : MonoBehaviour
{
    /// <summary>Length used for a clip whose length is not known (no clip in the controller).</summary>
    public const float DefaultClipLength = 1f;

    public Animator animator;
    public AnimationClip _CurPlayingClip;

    public Action<CCAnimationData> m_OnPlayAnimation;
    public Action<CCAnimationData> m_OnFinishAnimation;

    public readonly List<CCAnimationData> PlayedAnimations = new List<CCAnimationData>();
    public readonly List<CCAnimationData> OverrideClips = new List<CCAnimationData>();

    public CCAnimationData CurAnimationData { get; private set; }
    public ISceneAnimationData AnimationData { get; private set; }
    public bool IsAutoSwitchEnabled { get; private set; }
    public bool IsCrossEnabled { get; private set; }

    private readonly Queue<CCAnimationData> m_PlayQueue = new Queue<CCAnimationData>();
    private float m_PlayTime;
    private bool m_Finished = true;

    public float CurClipLength
    {
        get { return _CurPlayingClip != null && _CurPlayingClip.length > 0 ? _CurPlayingClip.length : DefaultClipLength; }
    }

    public void SetAnimatorController(string path)
    {
        if (animator != null) animator.runtimeAnimatorController = Resources.Load<RuntimeAnimatorController>(path);
    }

    public void CleanAnimatorController()
    {
        OverrideClips.Clear();
        if (animator != null) animator.runtimeAnimatorController = null;
    }

    public void SetAnimationData(ISceneAnimationData data)
    {
        AnimationData = data;
    }

    public void SetAutoSwithEnable(bool enable)
    {
        IsAutoSwitchEnabled = enable;
    }

    public void SetCrossEnable(bool enable)
    {
        IsCrossEnabled = enable;
    }

    /// <summary>Puts the data's clip in the controller's "play" state (the state Sample and Play("play") use).</summary>
    public void AddOverrideClip(CCAnimationData data)
    {
        if (data == null) return;
        OverrideClips.RemoveAll(d => d.PlayStateName == data.PlayStateName);
        OverrideClips.Add(data);
    }

    public void Play(string animName)
    {
        Play(new CCAnimationData(animName, string.Empty, WrapMode.Once, 0f, string.Empty));
    }

    public void Play(CCAnimationData data)
    {
        m_PlayQueue.Clear();
        PlayData(data);
    }

    /// <summary>Plays the first and queues the others, each starting when the one before ends.</summary>
    public void PlayList(List<CCAnimationData> list)
    {
        m_PlayQueue.Clear();
        if (list == null || list.Count == 0) return;
        for (int i = 1; i < list.Count; i++) m_PlayQueue.Enqueue(list[i]);
        PlayData(list[0]);
    }

    /// <summary>Plays the clip and ends when it has played once.</summary>
    public IEnumerator StartPlay(string animName)
    {
        Play(animName);
        yield return new WaitForSeconds(CurClipLength);
    }

    private void PlayData(CCAnimationData data)
    {
        if (data == null)
        {
            Debug.LogWarning(name + ": no animation data to play");
            return;
        }
        CurAnimationData = data;
        PlayedAnimations.Add(data);
        _CurPlayingClip = FindClip(data);
        m_PlayTime = 0f;
        m_Finished = false;
        if (animator != null)
        {
            if (IsCrossEnabled && data.FadeLength > 0) animator.CrossFade(data.PlayStateName, data.FadeLength);
            else animator.Play(data.PlayStateName, 0, 0f);
        }
        if (m_OnPlayAnimation != null) m_OnPlayAnimation(data);
    }

    /// <summary>The controller's clip of that name; else a clip named after the animation.</summary>
    private AnimationClip FindClip(CCAnimationData data)
    {
        var controller = animator == null ? null : animator.runtimeAnimatorController;
        if (controller != null)
        {
            foreach (var clip in controller.animationClips)
            {
                if (clip != null && clip.name == data.AnimName) return clip;
            }
        }
        var named = new AnimationClip();
        named.name = data.AnimName;
        return named;
    }

    private void Update()
    {
        if (m_Finished || CurAnimationData == null) return;
        m_PlayTime += Time.deltaTime;
        if (m_PlayTime < CurClipLength) return;

        var done = CurAnimationData;
        m_Finished = true;
        if (m_OnFinishAnimation != null) m_OnFinishAnimation(done);
        if (!m_Finished) return;
        if (m_PlayQueue.Count > 0)
        {
            PlayData(m_PlayQueue.Dequeue());
        }
        else if (IsAutoSwitchEnabled && AnimationData != null)
        {
            PlayData(AnimationData.GetNextAnimData());
        }
        else if (done.wrapMode == WrapMode.Loop)
        {
            PlayData(done);
        }
    }
}

namespace ZenmeNia
{
    /// <summary>Sampling and waiting helpers for legacy Animations and Animators.</summary>
    public static class CocoAnimationExtensions
    {
        /// <summary>Poses the animation at a time of the clip (0..1 when normalized).</summary>
        public static void Sample(this Animation animation, float time, string clipName, bool normalized = true)
        {
            if (animation == null) return;
            AnimationState state = animation[clipName];
            if (state == null) return;
            state.enabled = true;
            state.weight = 1f;
            if (normalized) state.normalizedTime = time;
            else state.time = time;
            animation.Sample();
            state.enabled = false;
        }

        /// <summary>Poses the Animator in the state at a time of it (0..1 when normalized).</summary>
        public static void Sample(this Animator animator, float time, string stateName, bool normalized = true)
        {
            if (animator == null) return;
            float normalizedTime = time;
            if (!normalized)
            {
                float length = ClipLengthOf(animator, stateName);
                normalizedTime = length > 0 ? time / length : 0f;
            }
            animator.Play(stateName, 0, normalizedTime);
            animator.Update(0f);
        }

        /// <summary>Plays the clip (from its start when rewind) and ends when it has played; then onEnd.</summary>
        public static IEnumerator WaitForPlay(this Animation animation, string clipName, bool rewind, Action onEnd)
        {
            if (animation != null)
            {
                if (rewind) animation.Rewind(clipName);
                animation.Play(clipName);
                AnimationState state = animation[clipName];
                if (state != null && state.length > 0) yield return new WaitForSeconds(state.length / Mathf.Max(0.0001f, Mathf.Abs(state.speed)));
            }
            if (onEnd != null) onEnd();
        }

        private static float ClipLengthOf(Animator animator, string clipName)
        {
            var controller = animator.runtimeAnimatorController;
            if (controller == null) return 0f;
            foreach (var clip in controller.animationClips)
            {
                if (clip != null && clip.name == clipName) return clip.length;
            }
            return 0f;
        }
    }
}
