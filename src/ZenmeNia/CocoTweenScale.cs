/*
 * Tweens a transform's scale between the two ends of a range, 1 to 1.1 by default. Init snaps to
 * the start end, run tweens to the other end, and reversed swaps the two.
 */
using ZenmeNia;
using UnityEngine;

namespace ZenmeNia
{
    public class CocoTweenScale : CocoTweenBase
    {
        [Header("Tween Range")]
        public CocoVector3Range scaleRange = new CocoVector3Range(Vector3.one, Vector3.one * 1.1f);

        protected override void TweenInit(bool reversed)
        {
            Vector3 scale = reversed ? scaleRange.To : scaleRange.From;
            transform.localScale = scale;
        }

        protected override LTDescr TweenRun(bool reversed, float time)
        {
            Vector3 scale = reversed ? scaleRange.From : scaleRange.To;
            return LeanTween.scale(gameObject, scale, time);
        }
    }

}
