/*
 * The guide is created inactive under its target. Show and Hide both cancel the object's tweens
 * first, so a pending delayed appearance or a running pulse does not outlive the next call, and
 * IsShowing also guards Appear.
 */
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// A tap hint on a target (a button): Show, after an optional delay, makes it visible and pulsing;
    /// Hide stops and hides it.
    /// </summary>
    public class SimpleClickGuide : MonoBehaviour
    {
        public const string PrefabPath = "simple_click_guide";

        private bool IsShowing { get; set; }

        public static SimpleClickGuide Create(Transform target)
        {
            SimpleClickGuide guide = CocoLoad.Instantiate<SimpleClickGuide>(PrefabPath, target, CocoLoad.TransStayOption.Local);
            guide.gameObject.SetActive(false);
            return guide;
        }

        public void Show(float delay = 0f)
        {
            LeanTween.cancel(gameObject);
            IsShowing = true;
            if (delay > 0f) LeanTween.delayedCall(gameObject, delay, Appear);
            else Appear();
        }

        private void Appear()
        {
            if (!IsShowing) return;
            gameObject.SetActive(true);
            transform.localScale = Vector3.one;
            // Pulses between one and 1.15 times its size, half a second each way, until cancelled.
            LeanTween.scale(gameObject, Vector3.one * 1.15f, 0.5f).setEaseInOutSine().setLoopPingPong();
        }

        public void Hide()
        {
            IsShowing = false;
            LeanTween.cancel(gameObject);
            transform.localScale = Vector3.one;
            gameObject.SetActive(false);
        }
    }
}
