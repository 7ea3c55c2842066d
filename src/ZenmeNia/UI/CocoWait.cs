using System;
using System.Collections;
using UnityEngine;

namespace ZenmeNia
{
    /// <summary>Coroutines that wait (frames, game time, real time) and then run an action.</summary>
    public static class CocoWait
    {
        public static IEnumerator WaitForFrame(int frames, Action action = null)
        {
            for (int i = 0; i < frames; i++) yield return null;
            if (action != null) action();
        }

        public static IEnumerator WaitForTime(float time, Action action = null)
        {
            yield return new WaitForSeconds(time);
            if (action != null) action();
        }

        /// <summary>Waits in real time, so a paused game (timeScale 0) still ends the wait.</summary>
        public static IEnumerator WaitForRealTime(float time, Action action = null)
        {
            yield return new WaitForSecondsRealtime(time);
            if (action != null) action();
        }
    }
}
