/*
 * Plays a repeating drag hint: a sprite animation that starts at one position and is tweened to
 * another. ShowGuide activates the object and restarts the GuideAnim coroutine, which loops for
 * the number of passes set by GuideTimes. HideGuide stops the coroutine, resets the pass counter
 * and deactivates the object. ShowingGuide reports whether that coroutine handle is held.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenmeNia;

public class DragGuideControl : MonoBehaviour
{
    [SerializeField]
    private SpriteAnimation _spriteAnimation;
    /// <summary>
    /// Held while the guide coroutine runs and cleared by HideGuide, so ShowingGuide follows it.
    /// </summary>
    private Coroutine guideAnim;
    private int _curGuideCount = 0;
    /// <summary>
    /// A negative value repeats the hint until HideGuide is called; otherwise it is the number of
    /// passes, with at least one.
    /// </summary>
    public int GuideTimes = -1;
    [SerializeField]
    private float _endDelayTime = 0.2f;
    [SerializeField]
    private float _animtime = 1;
    public float EndDelayTime
    {
        get
        {
            return _endDelayTime;
        }
        set
        {
            _endDelayTime = value;
        }
    }
    public float Animtime
    {
        get
        {
            return _animtime;
        }
        set
        {
            _animtime = value;
        }
    }
    public bool ShowingGuide {
        get {
            return guideAnim != null;
        }
    }

    /// <summary>
    /// The object is activated first because Unity cannot start a coroutine on an inactive
    /// GameObject.
    /// </summary>
    public void ShowGuide(Vector3 startPos,Vector3 endPos) {
        gameObject.SetActive(true);
        // A running guide is stopped and its count reset, so a new call always starts a fresh
        // sequence.
        if (guideAnim != null) {
            StopCoroutine(guideAnim);
            guideAnim = null;
            _curGuideCount = 0;
        }
        guideAnim = StartCoroutine(GuideAnim(startPos, endPos));
    }

    public void ShowGuide(Transform startPos, Transform endPos)
    {
        ShowGuide(startPos.position, endPos.position);
    }

    private IEnumerator GuideAnim(Vector3 startPos, Vector3 endPos)
    {
        _spriteAnimation.gameObject.SetActive(true);
        // One pass waits 0.6 s, tweens for _animtime, waits a further 0.2 s, hides the sprite and
        // then waits _endDelayTime: 2.0 s with the defaults.
        do
        {
            _spriteAnimation.gameObject.SetActive(true);
            _spriteAnimation.loop = false;
            _spriteAnimation.playCount = 0;
            _spriteAnimation.Play();
            transform.position = startPos;

            yield return new WaitForSeconds(0.6f);
            LeanTween.move(gameObject, endPos, _animtime);
            yield return new WaitForSeconds(_animtime + 0.2f);
            _spriteAnimation.gameObject.SetActive(false);
            yield return new WaitForSeconds(_endDelayTime);
            _curGuideCount++;
        } while (GuideTimes < 0 || GuideTimes > _curGuideCount);
        HideGuide();
    }

    /// <summary>
    /// Deactivating the GameObject also halts any coroutine on it, which ends the sequence even
    /// after the handle is cleared.
    /// </summary>
    public void HideGuide() {
        _curGuideCount = 0;
        if (guideAnim != null)
        {
            StopCoroutine(guideAnim);
            guideAnim = null;
        }

        gameObject.SetActive(false);
    }
}
