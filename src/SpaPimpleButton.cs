/*
 * A drag tool for the pimple step, used for both the swab and the pimple categories. On press it
 * configures the character's shared paint kit. While dragging, it raycasts the icon against the
 * head collider and gets a texture coordinate. Each pimple UV within reach of that point is
 * stamped and recorded in the character control, with sound, particles and, for pimples, a
 * reaction animation. The step counts as finished only when both the swab and the pimple records
 * cover every position. A drag that completes it dispatches the Pimple category and locks the
 * button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenmeNia;

public class SpaPimpleButton : SpaDragButton
{
    [SerializeField] private GameObject m_Shadow;
    [SerializeField] SpaCategory m_category;
    [SerializeField]
    public Texture2D brushMask;
    [SerializeField]
    public Texture2D canvasMask;

    private MeshCollider m_TargetCollider;
	private CocoMakeupPaintKit m_MainMakeupKit;

    /// <summary>
    /// Pattern built from canvasMask in BrushArea fill mode; it is assigned to the paint kit on
    /// each press.
    /// </summary>
    private CocoMakeupPattern m_Patten;

    /// <summary>
    /// Finished state captured at drag start, so only the drag that completes the step dispatches.
    /// </summary>
    private bool m_Finished;
    private ParticleSystem singleEffectParticle;
    /// <summary>
    /// Pimple UVs are read once here for the current role, and the effect particle comes from a
    /// sibling under the parent.
    /// </summary>
    protected override void Start()
    {
        base.Start();
       
        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        m_Patten = new CocoMakeupPattern(canvasMask, CocoMakeupPattern.FillMode.BrushArea);
        singleEffectParticle = this.transform.parent.GetComponentInChildren<ParticleSystem>();
        pimples = SpaData.Instance.PimplePosition(SpaData.Instance.CurRoleIsGirl);
    }

    /// <summary>
    /// The paint kit is shared, so its layer, pattern and brush are set again on each press before
    /// any painting.
    /// </summary>
    protected override void OnButtonPress(bool press)
    {
        base.OnButtonPress(press);
        if (press) {
            InitMainMakeupKitData();  
        }
    }

	private void InitMainMakeupKitData()
    {
        m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
        m_MainMakeupKit.SetCurrentCanvasLayer(m_category.GetPaintLayer());
        m_MainMakeupKit.CurrentPattern = m_Patten;
        m_MainMakeupKit.CurrentBrush.Size = new Vector2(32, 32);
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragStart(eventData);
        m_Shadow.SetActive(false);
        // Taken before painting so that OnCCDragEnd can detect the change during this drag.
        m_Finished = IsFinished();
        SpaData.CharacterControl.ShowPimpleGuide(m_category);
        SpaData.CharacterControl.FaceToCamera();
        SpaData.Instance.canDrag = false;
        SpaData.CharacterControl.SetEyeOpenEnable(false);
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragMove(eventData);
        Paint();
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragEnd(eventData);
        m_Shadow.SetActive(true);
        SpaData.Instance.canDrag = true;

        // SpaCategory.Pimple is dispatched whichever category this button holds, and further drags
        // are then blocked.
        if (!m_Finished && IsFinished())
        {
            m_NextSingal.Dispatch(SpaCategory.Pimple);
            isCanDrag = false;
        }
        SpaData.CharacterControl.HidePimpleGuide();
        SpaData.CharacterControl.SetEyeOpenEnable(true);
    }

    /// <summary>
    /// Raycasts the icon's screen position against the head collider. textureCoord is the UV that
    /// the pimple positions are compared with.
    /// </summary>
    void Paint()
    {
        var pos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
        var touch = CCCollider.GetColliderHit(m_TargetCollider, pos);
        if (touch.collider != null)
        {
            var pre = IsFinished();
            if (m_category == SpaCategory.PimpleSwab)
            {
                PaintSwab(touch.textureCoord, pos);
            }
            if (m_category == SpaCategory.Pimple)
            {
                PaintZhen(touch.textureCoord, pos);
            }
            if (!pre && IsFinished())
            {
                SpaData.CharacterControl.PlayFaceEffect();
            }
        }
    }
    /// <summary>
    /// Pimple centres in texture UV space; indexes into this array are the ids passed to the
    /// character control.
    /// </summary>
    Vector2[] pimples;

    /// <summary>
    /// Only pimples not yet recorded are tested. At most one is stamped per call because of the
    /// break.
    /// </summary>
    void PaintZhen(Vector2 pTargetPos, Vector3 screenPos)
    {
        var pLen = pimples.Length;
        for (int i = 0; i < pLen; i++)
        {
            if (SpaData.CharacterControl.ContainsPimpleZhen(i))
            {
                continue;
            }

            var pCurPos = pimples[i];
            // Squared UV distance below 0.001 means within about 0.032. Example: a pimple at (0.5,
            // 0.5) and a touch at (0.52, 0.51) give 0.0004 + 0.0001 = 0.0005, a hit.
            if (Vector2.SqrMagnitude(pCurPos - pTargetPos) < 0.001f)
            {
                CocoAudio.PlaySound("sound_effect/spa_03_acne");
                // The stamp goes at the pimple's own UV, not at the touch point, and PaintEnd
                // closes it as a single dab.
                m_MainMakeupKit.Paint(pCurPos);
                m_MainMakeupKit.PaintEnd();
                SpaData.CharacterControl.AddPimple(i);
                List<CCAnimationData> datal;
                if (SpaData.Instance.CurRoleIsGirl)
                {
                    datal = SpaData.Instance.PaintZhenAnimationDatas;
                }
                else {
                    datal = SpaData.Instance.PaintZhenAnimationDatas_boy;
                }
                SpaData.CharacterControl.spaAnimtion.PlayList(datal);
                SpaData.CharacterControl.ShowPimpleGuide(m_category);
                singleEffectParticle.transform.position = uiCamera.ScreenToWorldPoint(screenPos) ;
                singleEffectParticle.Play();
                CocoAudio.PlaySound("sound_effect/button_click_03");
                break;
            }
        }
    }

    /// <summary>
    /// Same matching as PaintZhen but records swab use, with its own sound and no reaction
    /// animation.
    /// </summary>
    void PaintSwab(Vector2 pTargetPos, Vector3 screenPos)
    {
        var pLen = pimples.Length;
        for (int i = 0; i < pLen; i++)
        {
            if (SpaData.CharacterControl.ContainsPimpleSwab(i))
            {
                continue;
            }

            var pCurPos = pimples[i];
            if (Vector2.SqrMagnitude(pCurPos - pTargetPos) < 0.001f)
            {
                CocoAudio.PlaySound("sound_effect/spa_04_cottonswabs");
                m_MainMakeupKit.Paint(pCurPos);
                m_MainMakeupKit.PaintEnd();
                SpaData.CharacterControl.AddPimpleSwab(i);
                SpaData.CharacterControl.ShowPimpleGuide(m_category);
            
                singleEffectParticle.transform.position = uiCamera.ScreenToWorldPoint(screenPos);
                singleEffectParticle.Play();
                CocoAudio.PlaySound("sound_effect/button_click_03");
                break;
            }
        }
    }

    /// <summary>
    /// Both lists must match the pimple count, so one tool alone never completes the step.
    /// </summary>
    bool IsFinished() {
        if (SpaData.CharacterControl.m_PimpleSwabData.Count == pimples.Length && SpaData.CharacterControl.m_PimpleData.Count ==pimples.Length)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
