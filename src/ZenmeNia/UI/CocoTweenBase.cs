using System;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A tween on this object between two ends. A forward play starts at the From end (TweenInit(false))
    /// and runs to the To end (TweenRun(true, ...)); a reversed play the other way. With loop on it
    /// ping-pongs until stopped. playOnStart plays it forward when the object starts.
    /// </summary>
    public abstract class CocoTweenBase : MonoBehaviour
    {
        [Header("Tween Setting")]
        public float duration = 0.5f;
        public float delay = 0f;
        public LeanTweenType easeType = LeanTweenType.easeInOutSine;
        public bool loop = true;
        public bool ignoreTimeScale = false;
        public bool playOnStart = true;

        private LTDescr m_Tween;

        protected virtual void Start()
        {
            if (playOnStart) Play(false);
        }

        protected virtual void OnDisable()
        {
            Stop();
        }

        public void Play(bool reversed, Action onComplete = null)
        {
            Stop();
            TweenInit(reversed);
            m_Tween = TweenRun(!reversed, duration);
            if (m_Tween == null) return;
            m_Tween.setEase(easeType).setDelay(delay).setIgnoreTimeScale(ignoreTimeScale);
            if (loop) m_Tween.setLoopPingPong();
            if (onComplete != null) m_Tween.setOnComplete(onComplete);
        }

        public void Stop()
        {
            if (m_Tween != null) LeanTween.cancel(gameObject, m_Tween.uniqueId);
            m_Tween = null;
        }

        /// <summary>Puts the object at the start end: the To end when reversed, else the From end.</summary>
        protected abstract void TweenInit(bool reversed);

        /// <summary>Starts the tween to the To end when toEnd is true, else to the From end.</summary>
        protected abstract LTDescr TweenRun(bool toEnd, float time);
    }
}
