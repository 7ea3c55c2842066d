/*
 * Runs a timed tap challenge on a UI button. PlayAnimation shrinks the ring image m_Line01 from
 * scale 1.478 to 0.84 over m_Time seconds of real time, shifting it from yellow to green to red,
 * while m_Line02 pulses. When the sequence finishes it hides the button's parent and calls end. A
 * tap in the meantime grades the ring's current scale and reports the grade through OnClickAction.
 * Call SetTime before PlayAnimation if the default of 1.5 seconds is not wanted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ZenmeNia;

namespace Game.WeddingGame
{
    public class WGFlowerPlayButton : CocoUINormalButton
    {
        [SerializeField]
        private Image m_ProcessImage = null;
        [SerializeField]
        private GameObject m_RotateRoot = null;
        [SerializeField]
        private GameObject m_ScaleRoot = null;
        [SerializeField]
        private Image m_Line01 = null;
        [SerializeField]
        private Image m_Line02 = null;

        /// <summary>
        /// Total length of the shrink and colour sequence, in unscaled seconds.
        /// </summary>
        private float m_Time = 1.5f;

        /// <summary>
        /// Grading scale: a tap with the ring below m_MiddleScale + 0.2 counts as Perfect.
        /// </summary>
        private float m_MiddleScale = 1.1f;
        private float m_MiddleScaleOffset;

        public Action<FlowerResult> OnClickAction;

        public void SetTime(float time)
        {
            m_Time = time;
        }

        public IEnumerator PlayAnimation(Action end)
        {
            Color color_yellow = new Color32(223, 233, 67, 255);

            float time = m_Time;
            // Sets when the ring turns green, as a fraction of the total time. With time 1.5 this
            // is 1.5 * (1.478 - 1.1) / 0.628 ≈ 0.90 s.
            float middle_time = time * ((1.478f - m_MiddleScale) / 0.628f);

            m_Line02.color = new Color32(255, 255, 255, 150);
            // The tweens ignore the time scale, so they run at real speed even when the scene
            // slows Time.timeScale.
            LeanTween.alpha(m_Line02.rectTransform, 0, 0.5f).setLoopPingPong().setIgnoreTimeScale(true);

            m_Line01.transform.localScale = Vector3.one * 1.478f;
            m_Line01.color = color_yellow;
            LeanTween.scale(m_Line01.gameObject, Vector3.one * 0.84f, time).setIgnoreTimeScale(true);

            yield return PlayButtonColor(time, middle_time);

            // The button hides itself when time runs out, even if it was never tapped.
            transform.parent.gameObject.SetActive(false);

            if (end != null)
            {
                end();
            }
        }

        private IEnumerator PlayButtonColor(float time, float middle_time)
        {
            Color color_red = Color.red;
            Color color_green = new Color32(67, 233, 95, 255);

            LeanTween.color(m_Line01.rectTransform, color_green, middle_time * 0.9f).setIgnoreTimeScale(true);
            // Waits for the green phase plus 30% of the remaining time. With time 1.5 and
            // middle_time ≈ 0.90 the wait is ≈ 1.08 s, then the red tween runs for ≈ 0.24 s, then
            // the final wait is ≈ 0.36 s.
            yield return CocoWait.WaitForRealTime(middle_time + (time - middle_time) * 0.3f);
            LeanTween.color(m_Line01.rectTransform, color_red,(time - middle_time) * 0.4f).setIgnoreTimeScale(true);
            yield return CocoWait.WaitForRealTime((time - middle_time) * 0.6f);

            yield return new WaitForEndOfFrame();
        }

        protected override void OnClick()
        {
            base.OnClick();
            if(OnClickAction != null)
            {
                float m_scale = m_Line01.transform.localScale.x;
                // The ring only shrinks, so a late tap scores better. A tap at the start (scale
                // 1.478) is Good, and one after the ring drops below 1.3 is Perfect.
                if(m_scale < m_MiddleScale + 0.2f)
                {
                    OnClickAction(FlowerResult.Perfect);
                }
                else
                {
                    OnClickAction(FlowerResult.Good);
                }
            }

            // The parent is hidden even when no listener is attached, so the button can only be
            // tapped once per show.
            transform.parent.gameObject.SetActive(false);
        }
    }
}
