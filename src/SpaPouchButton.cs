/*
 * A drag tool that paints under-eye areas until every target point for the current role has been
 * covered. Start clears the role's pouch progress and takes the character's paint kit. Each drag
 * move raycasts the icon onto the head and paints a continuous stroke at the hit UV. Target points
 * within range of the stroke are marked done. The first time all points are done, the pouch
 * textures are erased, the face effect plays and later drag ends dispatch the category.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using ZenmeNia;

public class SpaPouchButton : SpaDragButton
{
    [SerializeField] private GameObject m_Shadow;
    [SerializeField]
    public Texture2D brushMask;
    [SerializeField]
    public Texture2D canvasMask;
    [SerializeField]
    private SpaCategory m_category;
    private Collider m_TargetCollider;
	private CocoMakeupPaintKit m_MainMakeupKit;

    /// <summary>
    /// Set when the last pouch point is covered; painting stops from then on.
    /// </summary>
    private bool m_Finished;

    /// <summary>
    /// Clearing here means progress from an earlier session never carries over into this button's
    /// run.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        m_TargetCollider = SpaData.CharacterControl.HeadCollider;
        SpaData.Instance.PouchPosition(SpaData.Instance.CurRoleIsGirl).Clear();
        
        m_MainMakeupKit = SpaData.CharacterControl.MainPaintKit;
    }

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

        SpaData.CharacterControl.FaceToCamera();
        SpaData.CharacterControl.SetEyeOpenEnable(false);
        SpaData.Instance.canDrag = false;
        SpaData.CharacterControl.ShowPouchGuide();

        CocoAudio.PlayOnTarget(gameObject, "sound_effect/spa_08_eyebags", true);
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragMove(eventData);
        if (!m_Finished)
        {
            Paint();
        }
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        if (!isCanDrag)
        {
            return;
        }
        base.OnCCDragEnd(eventData);
        SpaData.Instance.canDrag = true;
        SpaData.CharacterControl.SetEyeOpenEnable(true);
        if (m_Shadow != null)
        {
            m_Shadow.SetActive(true);
        }

        // Dispatch depends only on m_Finished, and isCanDrag is left true so the button stays
        // draggable.
        if (m_Finished)
        {
            m_NextSingal.Dispatch(m_category);
        }
        isCanDrag = true;
        CocoAudio.StopOnTarget(gameObject);

        // Closes the current stroke so the next drag starts a new one.
        m_MainMakeupKit.PaintEnd();

        SpaData.CharacterControl.HidePouchGuide();
    }

    /// <summary>
    /// When the icon leaves the head, the current stroke is ended rather than carried across the
    /// gap.
    /// </summary>
    void Paint()
    {
        var pos = CCTool.GetUIToScreenPos(m_Icon.transform.position);
        var touch = CCCollider.GetColliderHit(m_TargetCollider, pos);
        if (touch.collider != null)
        {
            PaintPouch(touch.textureCoord);
        }
        else {
            m_MainMakeupKit.PaintEnd();
        }
    }         

    /// <summary>
    /// Does nothing once every point is done, so no paint is added after completion.
    /// </summary>
    void PaintPouch(Vector2 pTargetPos)
    {
        var data = SpaData.Instance.PouchPosition(SpaData.Instance.CurRoleIsGirl);
        bool isFinished = data.IsAllFinished();
        if (isFinished)
        {
            return;
        }
        // The paint goes at the touch UV itself, so dragging leaves a continuous stroke.
        m_MainMakeupKit.Paint(pTargetPos);
        
        var pLen = data.m_PosData.Count;
        for (int i = 0; i < pLen; i++)
        {
            if (data.IsFinished(i))
            {
                continue;
            }

            var pCurPos = SpaData.Instance.PouchPosition(SpaData.Instance.CurRoleIsGirl).m_PosData[i];
            // Squared UV distance below 0.0005 means within about 0.022. Example: a point at (0.3,
            // 0.4) and a touch at (0.31, 0.41) give 0.0002, so the point is marked.
            if (Vector2.SqrMagnitude(pCurPos - pTargetPos) < 0.0005f)
            {
                data.AddFinished(i);
             
                SpaData.CharacterControl.ShowPouchGuide();
                // isFinished was read before this point was added, so the erase and effect run
                // only on the point that completes the set.
                if (!isFinished && data.IsAllFinished())
                {
                    m_Finished = true;
                    SpaData.CharacterControl.EraseTextures(SpaCategory.Pouch);
                    SpaData.CharacterControl.PlayFaceEffect();

                }

                break;
            }
        }
    }
}
