/*
 * A steamer the player drags in front of the face. While dragging, the steam particles follow the
 * nozzle, and the progress bar fills only while the nozzle is over the face. Reaching full erases
 * that category's face textures and plays the face effect. Releasing with a full bar dispatches
 * the category. Drag start and drag end swap the sprite, show and hide the bar, start and stop a
 * looping sound and toggle SpaData's global drag flag.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenmeNia;

public class SpaSteamButton : SpaDragButton {
    [SerializeField]
    private Sprite m_Spirte_Normal;
    [SerializeField]
    private Sprite m_Spirte_Drag;
    [SerializeField] private GameObject m_Shadow;
    [SerializeField] SpaCategory m_category;
    [SerializeField] Image m_Progress;
    [SerializeField] Image m_IconImage;
    [SerializeField] Transform m_ParticlePos;

    /// <summary>
    /// Fill level from 0 to 1. It is reset at each drag start, but time off the face only pauses
    /// it.
    /// </summary>
    private float m_Amount;

    protected override void OnCCDragStart(PointerEventData eventData) {
		if(!isCanDrag)
		{
			return;
		}
        base.OnCCDragStart(eventData);
        if (m_Shadow != null) {
            m_Shadow.SetActive(false);
        }

        m_IconImage.sprite = m_Spirte_Drag;
        m_Amount = 0;
        m_Progress.fillAmount = m_Amount;
        m_Progress.transform.parent.gameObject.SetActive(true);

        CocoAudio.PlayOnTarget(gameObject, "sound_effect/hospital_05_spray", true);

        SpaData.CharacterControl.FaceToCamera();
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragMove(eventData); 
        // ShowSteam moves the emitter on every move but starts it only once, until HideSteam at
        // drag end.
        UpdateParticle ();
    }

    protected override void OnCCDragEnd(PointerEventData eventData) {
		if(!isCanDrag)
		{
			return;
		}
        base.OnCCDragEnd(eventData);
        if (m_Shadow != null) {
            m_Shadow.SetActive(true);
        }

        m_IconImage.sprite = m_Spirte_Normal;
        m_Progress.transform.parent.gameObject.SetActive(false);
        SpaData.Particle.HideSteam();
        // Exact check is valid because Clamp pins the value to 1.
        if (m_Amount == 1) {
            m_NextSingal.Dispatch(m_category);
        }
        CocoAudio.StopOnTarget(gameObject);
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        SpaData.Instance.canDrag = true;
    }
    /// <summary>
    /// At 0.4 per second the bar needs 2.5 s of nozzle time over the face, which can be split
    /// across moments within one drag.
    /// </summary>
    void Update() {
        if (!m_InDrag) {
            return;
        }
        var pos = CCTool.GetUIToScreenPos(m_ParticlePos.transform.position);
        if (SpaData.CharacterControl.IsTouchFace(pos))
        {
            var pre = m_Amount;
            m_Amount += Time.deltaTime * 0.4f;
            m_Amount = Mathf.Clamp(m_Amount, 0, 1);
            m_Progress.fillAmount = m_Amount;
            // Fires once, on the frame the bar fills, because the previous value is compared.
            if (pre < 1 && m_Amount == 1)
            {
                SpaData.CharacterControl.EraseTextures(m_category);
                SpaData.CharacterControl.PlayFaceEffect();
            }
        }
    }
    void UpdateParticle() {
        var pos = CCTool.GetUIToScreenPos(m_ParticlePos.position);
        SpaData.Particle.ShowSteam(pos);
    }
}
