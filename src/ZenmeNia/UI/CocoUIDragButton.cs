using UnityEngine;
using UnityEngine.EventSystems;

namespace ZenmeNia
{
    /// <summary>
    /// A button that can be dragged: OnCCDragStart, OnCCDragMove and OnCCDragEnd follow the engine's
    /// drag events. Once the base drag start has run, m_DragTrans (the dragged part) follows the pointer
    /// until the drag ends. A drag cancels the click that would end it.
    /// </summary>
    public class CocoUIDragButton : CocoUINormalButton, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField] protected Transform m_DragTrans;

        /// <summary>Where the dragged part sat when the drag began.</summary>
        protected Vector3 m_StartLocalPos;

        /// <summary>The camera of the UI the button sits in.</summary>
        protected Camera uiCamera
        {
            get { return CocoMainController.UICamera; }
        }

        protected bool m_InDrag
        {
            get { return m_PointerDragging; }
        }

        private bool m_PointerDragging;
        private bool m_DragFollow;
        private bool m_DraggedSincePress;

        /// <summary>The click that ends a drag does not count.</summary>
        public override void OnPointerClick(PointerEventData eventData)
        {
            if (m_DraggedSincePress)
            {
                m_DraggedSincePress = false;
                return;
            }
            base.OnPointerClick(eventData);
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            m_DraggedSincePress = false;
            base.OnPointerDown(eventData);
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            if (!isActiveAndEnabled || !IsTouchEnabled || m_PointerDragging) return;
            m_PointerDragging = true;
            m_DraggedSincePress = true;
            OnCCDragStart(eventData);
        }

        public void OnDrag(PointerEventData eventData)
        {
            if (m_PointerDragging) OnCCDragMove(eventData);
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            if (!m_PointerDragging) return;
            m_PointerDragging = false;
            OnCCDragEnd(eventData);
        }

        protected virtual void OnCCDragStart(PointerEventData eventData)
        {
            m_DragFollow = true;
            if (m_DragTrans != null) m_StartLocalPos = m_DragTrans.localPosition;
        }

        protected virtual void OnCCDragMove(PointerEventData eventData)
        {
            if (!m_DragFollow || m_DragTrans == null) return;
            Vector3 pos = CCTool.GetScreenToUIWorldPos(eventData.position);
            pos.z = m_DragTrans.position.z;
            m_DragTrans.position = pos;
        }

        protected virtual void OnCCDragEnd(PointerEventData eventData)
        {
            m_DragFollow = false;
        }
    }
}
