/*
 * Both modes scale from the scale kept in Awake. In interval mode each pulse schedules the next
 * through a delayed call on this object, and m_InTween lets StopTweenScale end that chain before
 * it restores the kept scale.
 */
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A button that pulses its scale to tweenScale times its own and back (ping-pong over pingpongTime)
    /// while PlayTweenScale runs: continuously, or with isIntervalScale one pulse every intervalTime.
    /// </summary>
    public class CocoUITweenScaleButton : CocoUINormalButton
    {
        public bool isIntervalScale = true;
        public float pingpongTime = 0.5f;
        public float intervalTime = 1f;
        public float tweenScale = 1.1f;

        private Vector3 m_OriginScale = Vector3.one;
        private bool m_InTween;

        protected override void Awake()
        {
            base.Awake();
            // A zero scale is not kept as the base, since pulses about zero would stay at zero;
            // the base then stays Vector3.one.
            if (transform.localScale != Vector3.zero) m_OriginScale = transform.localScale;
        }

        public void PlayTweenScale()
        {
            StopTweenScale();
            m_InTween = true;
            if (isIntervalScale)
            {
                Pulse();
            }
            else
            {
                LeanTween.scale(gameObject, m_OriginScale * tweenScale, pingpongTime).setEaseInOutSine().setLoopPingPong();
            }
        }

        private void Pulse()
        {
            if (!m_InTween || this == null) return;
            // One pulse goes out and back, so it lasts 2 × pingpongTime; with the defaults 0.5 and
            // 1, a pulse starts every 2 seconds.
            LeanTween.scale(gameObject, m_OriginScale * tweenScale, pingpongTime).setEaseInOutSine().setLoopPingPong(1)
                .setOnComplete(() => LeanTween.delayedCall(gameObject, intervalTime, Pulse));
        }

        public void StopTweenScale()
        {
            m_InTween = false;
            LeanTween.cancel(gameObject);
            transform.localScale = m_OriginScale;
        }
    }
}
