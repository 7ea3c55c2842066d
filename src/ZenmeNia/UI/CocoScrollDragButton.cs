using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ZenmeNia
{
    /// <summary>
    /// A drag button inside a ScrollRect. A drag along the scroll's axis scrolls the list (handed to the
    /// ScrollRect); a drag across it lifts the item out: OnStartDarg runs and m_DragTrans follows the
    /// pointer. With item drag off (SetDragEnable(false)) every drag goes to the scroll.
    /// </summary>
    public class CocoScrollDragButton : CocoUIDragButton
    {
        private ScrollRect m_ScrollRect;
        private bool m_ItemDragEnable = true;
        private bool m_ScrollMode;

        public ScrollRect ParentScrollRect
        {
            get
            {
                if (m_ScrollRect == null) m_ScrollRect = GetComponentInParent<ScrollRect>();
                return m_ScrollRect;
            }
        }

        public void SetDragEnable(bool enable)
        {
            m_ItemDragEnable = enable;
        }

        private bool ScrollOn
        {
            get { return ParentScrollRect != null && ParentScrollRect.enabled; }
        }

        protected override void OnCCDragStart(PointerEventData eventData)
        {
            m_ScrollMode = !m_ItemDragEnable || (ScrollOn && IsAlongScroll(eventData));
            if (m_ScrollMode)
            {
                if (ScrollOn) ParentScrollRect.OnBeginDrag(eventData);
                return;
            }
            base.OnCCDragStart(eventData);
            OnStartDarg();
        }

        protected override void OnCCDragMove(PointerEventData eventData)
        {
            if (!m_ScrollMode)
            {
                base.OnCCDragMove(eventData);
            }
            else if (ScrollOn)
            {
                ParentScrollRect.OnDrag(eventData);
            }
        }

        protected override void OnCCDragEnd(PointerEventData eventData)
        {
            if (!m_ScrollMode)
            {
                base.OnCCDragEnd(eventData);
                return;
            }
            m_ScrollMode = false;
            if (ScrollOn) ParentScrollRect.OnEndDrag(eventData);
        }

        /// <summary>The item has been lifted out of the list.</summary>
        protected virtual void OnStartDarg()
        {
        }

        private bool IsAlongScroll(PointerEventData eventData)
        {
            Vector2 move = eventData.position - eventData.pressPosition;
            if (move == Vector2.zero) move = eventData.delta;
            return Mathf.Abs(move.x) > Mathf.Abs(move.y) ? ParentScrollRect.horizontal : ParentScrollRect.vertical;
        }
    }
}
