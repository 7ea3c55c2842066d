/*
 * The base for spa drag tools. On drag start it hides the guide, disables global touch and moves
 * the icon under m_DragRoot. On each move it copies m_IconPos's world position and local rotation
 * onto the icon. On drag end it re-enables touch and restores the icon's original parent, local
 * position and rotation. Start must run first to record that original parent and pose.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using ZenmeNia;
using strange.extensions.signal.impl;

public class SpaDragButton : TallenorUIDragButton
{
    [SerializeField]
    protected Transform m_Icon;
    [SerializeField]
    protected Transform m_DragRoot;

    [SerializeField]
    protected GameObject m_IconPos;

    protected Transform m_IconParent;

    protected Vector3 m_IconOriginPos;

    protected Vector3 m_IconEulerAngles;

    [Inject]
    public SpaNextSignal m_NextSingal { get; set; }

    [Inject]
    public SpaGuideHideSignal SpaGuideHideSignal {get;set;}

    [Inject]
    public Game.GameGlobalData  gameGlobalData { get; set; }
     
    protected SpaPlantControl m_PlantControl;

    /// <summary>
    /// Records the icon's parent and local pose for OnCCDragEnd to restore, and finds the
    /// SpaPlantControl above this button for subclasses.
    /// </summary>
    protected override void Start()
    {
        base.Start();
        m_IconParent = m_Icon.parent;
        m_IconOriginPos = m_Icon.transform.localPosition;
        m_IconEulerAngles = m_Icon.transform.localEulerAngles;
        m_PlantControl = GetComponentInParent<SpaPlantControl>();
    }
    protected bool isCanDrag = true;
    protected override void OnCCDragStart(PointerEventData eventData)
    {
        SpaGuideHideSignal.Dispatch();
        base.OnCCDragStart(eventData);

        TallenorMainController.Instance.TouchEnable = false;
        m_Icon.SetParent(m_DragRoot);
        // SetParent keeps world scale by default, which alters localScale under the new parent;
        // resetting it to one keeps the icon at its own scale.
        m_Icon.transform.localScale = Vector3.one;
    }

    protected override void OnCCDragMove(PointerEventData eventData)
    {
        base.OnCCDragMove(eventData);
        // The icon follows the m_IconPos object instead of the pointer, so subclasses read
        // m_Icon's position as the tool tip.
        m_Icon.transform.position = m_IconPos.transform.position;
        m_Icon.transform.localEulerAngles = m_IconPos.transform.localEulerAngles;
    }

    protected override void OnCCDragEnd(PointerEventData eventData)
    {
        base.OnCCDragEnd(eventData);

        TallenorMainController.Instance.TouchEnable = true;
        // These steps reverse the drag-start reparenting; scale is reset again for the same reason
        // as at drag start.
        m_Icon.SetParent(m_IconParent);
        m_Icon.transform.localPosition = m_IconOriginPos;
        m_Icon.transform.localEulerAngles = m_IconEulerAngles;
        m_Icon.transform.localScale = Vector3.one;
    }
}
