/*
 * A perfume bottle the player drags in front of the face to fill a progress bar. Drag start resets
 * the bar, makes the character face the camera and starts a looping sound. While dragging, Update
 * moves the perfume particles to the bottle's nozzle and adds to the bar. On release with a full
 * bar, a role-specific perfume animation plays and the category is dispatched. Global dragging in
 * SpaData is turned off during the gesture and back on at its end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenmeNia;

public class SpaPerfumeButton : SpaDragButton
{
    [SerializeField] private Image m_Progress;
    [SerializeField] private Transform m_ParticlePos;
    [SerializeField] private GameObject m_Shadow;
    [SerializeField] SpaCategory m_category;

    /// <summary>
    /// Fill level from 0 to 1. It is reset at each drag start, so a release before full loses the
    /// progress.
    /// </summary>
    private float m_Amount;

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragStart(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }

        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.CharacterControl.FaceToCamera();
        SpaData.Instance.canDrag = false;

        m_Amount = 0;
        m_Progress.fillAmount = m_Amount;
        // The bar's parent holds the whole progress widget, so it is shown and hidden as one.
        m_Progress.transform.parent.gameObject.SetActive(true);

        CocoAudio.PlayOnTarget(gameObject, "sound_effect/spa_10_perfume", true);
    }

    protected override void OnCCDragMove(PointerEventData eventData) {
        if (!isCanDrag) {
            return;
        }
        base.OnCCDragMove(eventData);
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragEnd(eventData);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(true);
        }

        m_Progress.transform.parent.gameObject.SetActive(false);
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.Instance.canDrag = true;
        // Exact comparison works because Clamp pins the value to 1 once it overshoots.
        if (m_Amount == 1)
        {
            if (SpaData.Instance.CurRoleIsGirl)
            {
                SpaData.CharacterControl.spaAnimtion.Play(SpaData.Instance.CA_Face_Perfume);
            }

            else
            {
                SpaData.CharacterControl.spaAnimtion.Play(SpaData.Instance.CA_Face_Perfume_boy);
            }

            m_NextSingal.Dispatch(m_category);
        }

        CocoAudio.StopOnTarget(gameObject);
    }

    /// <summary>
    /// At 0.4 per second a continuous drag fills the bar in 2.5 s, wherever the bottle is held.
    /// </summary>
    void Update()
    {
        if (!m_InDrag)
        {
            return;
        }

        UpdateParticle();
        var pre = m_Amount;
        m_Amount += Time.deltaTime * 0.4f;
        m_Amount = Mathf.Clamp(m_Amount, 0, 1);
        m_Progress.fillAmount = m_Amount;
        // Checking the previous value fires the face effect once, on the frame the bar becomes
        // full.
        if (pre < 1 && m_Amount == 1)
        {
            SpaData.CharacterControl.PlayFaceEffect();
        }
    }

    void UpdateParticle()
    {
        var pos = CCTool.GetUIToScreenPos(m_ParticlePos.position);
        SpaData.Particle.ShowPerfume(pos);
    }
}
