/*
 * Keeps one camera animation player at a time for the main camera. Play, WaitForPlay and Sample
 * each destroy the previous player object and create a new one parented here. MoveDefault halts
 * the current animation and returns the camera to a default pose, either by snapping or by
 * tweening. Stop halts the player without destroying it.
 */
using ZenmeNia;
using Game;
using System.Collections;
using System.Collections.Generic;
using TabTale;
using UnityEngine;

public class WeddingCameraControl : GameView
{
    [SerializeField]
    Camera m_MainCamera;
    [SerializeField]
    Transform m_DefaultPalace;

    CameraAnimationControl m_CameraAniamtion;
    public CameraAnimationControl CameraAnimation
    {
        get
        {
            return m_CameraAniamtion;
        }
    }

    CameraFollow m_CameraFolow;

    public void Play(string animationName)
    {
        if (m_CameraAniamtion != null)
        {
            Destroy(m_CameraAniamtion.gameObject);
        }

        m_CameraAniamtion = CameraAnimationControl.Create(animationName, m_MainCamera, transform);
        m_CameraAniamtion.Play();
    }

    public IEnumerator WaitForPlay(string animationName)
    {
        if (m_CameraAniamtion != null)
        {
            Destroy(m_CameraAniamtion.gameObject);
        }

        m_CameraAniamtion = CameraAnimationControl.Create(animationName, m_MainCamera, transform);
        yield return m_CameraAniamtion.WaitForPlay();
    }

    public void MoveDefault()
    {
        if (m_CameraAniamtion != null)
            m_CameraAniamtion.Stop();

        var speed = 4.0f;
        // Time is distance divided by 4 units per second; beyond 1.8 s (more than 7.2 units away)
        // the camera snaps instead of tweening. Example: a distance of 6 units gives a 1.5 s
        // tween.
        var time = (m_MainCamera.transform.position - m_DefaultPalace.position).magnitude / speed;

        if (time > 1.8f)
        {
            m_MainCamera.transform.SetPositionAndRotation(m_DefaultPalace.position, m_DefaultPalace.rotation);
        }
        else
        {
            LeanTween.move(m_MainCamera.gameObject, m_DefaultPalace.position, time);
            LeanTween.rotate(m_MainCamera.gameObject, m_DefaultPalace.eulerAngles, time);
        }
    }

    public void Sample(string animationName, float normalizedTime, Camera camera)
    {
        if (m_CameraAniamtion != null)
        {
            Destroy(m_CameraAniamtion.gameObject);
        }

        m_CameraAniamtion = CameraAnimationControl.Create(animationName, camera, transform);
        // Takes the part after '@', so 'camera/cam@dance_c_part01' samples 'dance_c_part01'.
        // Without an '@', IndexOf returns -1, the index becomes 0 and the whole name is used.
        var index = animationName.IndexOf("@") + 1;
        var sampleName = animationName.Substring(index, animationName.Length - index);
        m_CameraAniamtion.Sample(sampleName, normalizedTime);
    }

    public void Stop()
    {
        if (m_CameraAniamtion != null)
        {
            m_CameraAniamtion.Stop();
        }
    }
}
