/*
 * A drag tool that paints a category's layer onto the character's head texture. Pressing it
 * configures the shared detail paint kit. Each drag move raycasts from the icon's screen position
 * against the head collider and paints at the hit UV. Hits near target UV points remove those
 * points. When none remain, the face effect plays and the category's textures are erased once. The
 * drag start and end handlers toggle eye opening, the global canDrag flag and, at the end, either
 * the mask-face check or the plant's mask and nozzle.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;
using System.Collections.Generic;


public class SpaCleanserButton : SpaDragButton
{

    [SerializeField]
    private GameObject m_Shadow;

    [SerializeField]
    public Texture2D brushMask;
    [SerializeField]
    public Texture2D canvasMask;
    [SerializeField]
    private SpaCategory m_category;
    [SerializeField]
    private GameObject iconImage;

    private TallenorMakeupPaintKit m_MakeupKit;
    private bool m_finisehd;

    private TallenorMakeupPattern m_Patten;
    private SpaMaskControl m_MaskControl;

    /// <summary>
    /// Static, so it is shared by every cleanser button; it is invoked at each drag start when it
    /// is not null.
    /// </summary>
    public static Action m_callBack;

    private Collider m_TargetCollider
    {
        get
        {
            return SpaData.CharacterControl.HeadCollider;
        }
    }

    protected override void Start()
    {
        base.Start();
        // The pattern is built once here from canvasMask and assigned to the paint kit on every
        // press.
        m_Patten = new TallenorMakeupPattern(canvasMask, TallenorMakeupPattern.FillMode.CanvasArea);
        m_MaskControl = GetComponentInParent<SpaMaskControl>();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        m_Patten = null;
    }

    protected override void OnButtonPress(bool press)
    {
        base.OnButtonPress(press);
        if (press)
        {
            // The kit is reconfigured on each press because DetailPaintKit is shared: layer, erase
            // mode, brush size and pattern may have been changed by other tools.
            InitMainMakeupKitData();        
            SpaData.CharacterControl.FaceToCamera();
        }
    }

    void InitMainMakeupKitData()
    {
        m_MakeupKit = SpaData.CharacterControl.DetailPaintKit;
        m_MakeupKit.SetCurrentCanvasLayer(m_category.GetPaintLayer());
        m_MakeupKit.IsEraseMode = false;
        // Integer division rounds up half the width: a 31-pixel mask gives 16, and a 32-pixel mask
        // also gives 16.
        m_MakeupKit.CurrentBrush.SetSize((brushMask.width + 1) / 2);
        m_MakeupKit.CurrentPattern = m_Patten;
    }

    protected override void OnCCDragStart(PointerEventData eventData)
    {
        base.OnCCDragStart(eventData);
        if(iconImage!=null){
             iconImage.transform.localEulerAngles = new Vector3(0,0,0);
        }
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(false);
        }
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
        // The completion state is captured at drag start. A drag that begins with no points left
        // skips hit checks, and on drag end it still shows the plant mask and nozzle.
        m_finisehd = IsFinished();
        if(m_callBack!=null){
            m_callBack();
        }
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        Paint();        
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);
        PlayAudioEffect(false);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(true);
        }
        if(iconImage!=null){
            iconImage.transform.localEulerAngles = new Vector3(0,0,0);
        }
        // Mask strokes re-enable eye opening only outside the cucumber state and then let
        // SpaMaskControl check the face; other categories always re-enable it.
        if (m_category == SpaCategory.Mask)
        {
            if (!SpaData.Instance.InCucumberState())
            {
                SpaData.CharacterControl.SetEyeOpenEnable(true);
            }

            if (m_MaskControl != null)
            {
                m_MaskControl.CheckFaceFinished();
            }

        }else{
            SpaData.CharacterControl.SetEyeOpenEnable(true);
            if (m_finisehd)
            {
                m_PlantControl.ShowMask();
                m_PlantControl.nozzle.Show();
            }
        }

        // canDrag, cleared at drag start, is restored only when no mask is being pasted.
        if (!SpaData.Instance.isPasteMask)
        {
            SpaData.Instance.canDrag = true;
        }
    }

    void Paint()
    {
        // A hit yields the UV under the icon. A miss calls PaintEnd and stops the sound, so moving
        // off the head breaks the stroke.
        Vector3 pos = m_Icon.position.GetUIToScreenPos();
        RaycastHit hit = CCCollider.GetColliderHit(m_TargetCollider, pos);
        if (hit.collider != null)
        {
            m_MakeupKit.Paint(hit.textureCoord);
            CheckHitOverPos(hit.textureCoord);
            PlayAudioEffect(true);
        }
        else
        {
            m_MakeupKit.PaintEnd();
            PlayAudioEffect(false);
        }

    }

    /// <summary>
    /// 0.0036 is 0.06 squared, so a target is cleared when the hit lies within 0.06 UV units. For
    /// example, a target at (0.5, 0.5) and a hit at (0.54, 0.53) differ by (0.04, 0.03), giving
    /// 0.0025, so that target is removed. At most one target is removed per call because of the
    /// break.
    /// </summary>
    void CheckHitOverPos(Vector2 pTargetPos)
    {
        if (m_finisehd)
        {
            return;
        }
        List<Vector2> targetList = SpaData.Instance.PaintPositionList(SpaData.Instance.CurRoleIsGirl);
        for (int i = 0; i < targetList.Count; i++)
        {
            if ((targetList[i] - pTargetPos).SqrMagnitude() < 0.0036f)
            {
                targetList.RemoveAt(i);
                // Setting m_finisehd here makes the face effect and texture erase run only once,
                // even if later hits land.
                if (!m_finisehd && IsFinished())
                {
                    m_finisehd = true;
                    SpaData.CharacterControl.PlayFaceEffect();
                    SpaData.CharacterControl.EraseTextures(m_category);
                }
                break;
            }
        }
    }

    public bool IsFinished()
    {
        return SpaData.Instance.PaintPositionList(SpaData.Instance.CurRoleIsGirl).Count == 0;
    }

    bool m_InPlaySound;
    /// <summary>
    /// m_InPlaySound keeps the looping cleanser sound from restarting on every hit and from being
    /// stopped when it is not playing.
    /// </summary>
    void PlayAudioEffect(bool enable)
    {
        if (enable && !m_InPlaySound)
        {
            m_InPlaySound = true;
            TallenorAudio.PlayOnTarget(gameObject, "sound_effect/spa_01_cleanser", true);
        }
        else if (!enable && m_InPlaySound)
        {
            m_InPlaySound = false;
            TallenorAudio.StopOnTarget(gameObject);
        }
    }
  
}
