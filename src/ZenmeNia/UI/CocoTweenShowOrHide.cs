using System;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// Shows the object by scaling it from scaleRange.From (zero) to scaleRange.To (one), and hides it the
    /// other way. It shows itself on start; IsShowed is true from the end of a show to the start of a hide.
    /// </summary>
    public class CocoTweenShowOrHide : CocoTweenBase
    {
        public CocoVector3Range scaleRange = new CocoVector3Range(Vector3.zero, Vector3.one);

        private bool m_IsShowed;

        public bool IsShowed
        {
            get { return m_IsShowed; }
        }

        protected override void Start()
        {
            if (playOnStart) Show();
        }

        public void Show(Action onShowed = null)
        {
            loop = false;
            Play(false, () =>
            {
                m_IsShowed = true;
                if (onShowed != null) onShowed();
            });
        }

        public void Hide(Action onHidden = null)
        {
            loop = false;
            m_IsShowed = false;
            Play(true, onHidden);
        }

        protected override void TweenInit(bool reversed)
        {
            transform.localScale = reversed ? scaleRange.To : scaleRange.From;
        }

        protected override LTDescr TweenRun(bool toEnd, float time)
        {
            return LeanTween.scale(gameObject, toEnd ? scaleRange.To : scaleRange.From, time);
        }
    }
}
