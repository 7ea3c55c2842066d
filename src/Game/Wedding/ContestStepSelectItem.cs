/*
 * One slot of the routine being built. SetStepData shows the step's icon, clear button and
 * selected look, while Clear, reached by passing null or tapping the slot, hides them and fires
 * OnClearAction. Dragging works only while the slot holds a step: the icon moves under m_DragRoot
 * and on release OnDragEndAction gets the screen point before the icon snaps back. Contains tests
 * a screen point against the main image with the UI camera.
 */
using ZenmeNia;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Wedding
{
    public class ContestStepSelectItem : TallenorUIDragButton
    {

        [SerializeField]
        private GameObject m_ClearButton;
        [SerializeField]
        private Image m_ImageIcon;
        [SerializeField]
        private Image m_ImageBg;
        [SerializeField]
        private Transform m_DragRoot;

        [SerializeField]
        private ContestStepSelectState m_SelectState;

        [SerializeField]
        private Sprite m_SpriteSelect;
        [SerializeField]
        private Sprite m_SpriteUnslect;

        public System.Action<ContestStepSelectItem, Vector2> OnDragEndAction;

        public System.Action OnClearAction;

        private ContestStepData m_StepData;

        public ContestStepData StepData
        {
            get
            {
                return this.m_StepData;
            }
        }

        /// <summary>
        /// The slot begins empty, with icon, clear button and selection hidden.
        /// </summary>
        protected override void Start()
        {
            base.Start();
            this.m_ImageIcon.gameObject.SetActive(false);
            this.m_ClearButton.gameObject.SetActive(false);
            this.m_SelectState.SetSelectEnable(false);
        }

        /// <summary>
        /// Null behaves like Clear, including its callback; a non-null value overwrites the slot
        /// without firing OnClearAction.
        /// </summary>
        public void SetStepData(ContestStepData stepData)
        {
            if (stepData == null)
            {
                this.Clear();
                return;
            }
            this.m_StepData = stepData;
            this.m_ImageIcon.SetSprite(stepData.TexturePath,true);
            this.m_ImageIcon.gameObject.SetActive(true);
            this.m_ClearButton.gameObject.SetActive(true);
            this.m_SelectState.SetSelectEnable(true);
            this.m_ImageBg.sprite = this.m_SpriteSelect;
        }

        /// <summary>
        /// Returns early on an empty slot, so OnClearAction fires only when a step is actually
        /// removed.
        /// </summary>
        public void Clear()
        {
            if (this.m_StepData == null)
            {
                return;
            }
            this.m_StepData = null;
            this.m_ImageIcon.gameObject.SetActive(false);
            this.m_ClearButton.gameObject.SetActive(false);
            this.m_SelectState.SetSelectEnable(false);
            this.m_ImageBg.sprite = this.m_SpriteUnslect;
            if (this.OnClearAction != null)
            {
                this.OnClearAction();
            }
        }

        public bool Contains(Vector2 screenPos)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(base.MainImage.rectTransform, screenPos, TallenorMainController.UICamera);
        }

        protected override void OnCCDragStart(PointerEventData eventData)
        {
            if (m_StepData == null)
            {
                return;
            }
            base.OnCCDragStart(eventData);
            this.m_DragTrans.SetParent(this.m_DragRoot);
            this.m_ClearButton.gameObject.SetActive(false);
            this.m_SelectState.SetSelectEnable(false);
        }

        protected override void OnCCDragMove(PointerEventData eventData)
        {
            if (m_StepData == null)
            {
                return;
            }
            base.OnCCDragMove(eventData);
        }

        /// <summary>
        /// The callback runs first and may swap or clear this slot, so the clear button and
        /// selection come back only if a step is still held afterward.
        /// </summary>
        protected override void OnCCDragEnd(PointerEventData eventData)
        {
            if (m_StepData == null)
            {
                return;
            }
            if (this.OnDragEndAction != null)
            {
                this.OnDragEndAction(this, eventData.position);
            }
            base.OnCCDragEnd(eventData);
            this.m_DragTrans.SetParent(this.transform);
            this.m_DragTrans.transform.localPosition = Vector3.zero;
            if (this.m_StepData != null)
            {
                this.m_ClearButton.gameObject.SetActive(true);
                this.m_SelectState.SetSelectEnable(true);
            }
        }

        /// <summary>
        /// Any tap empties the slot; tapping an empty one changes nothing because Clear returns
        /// early.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            this.Clear();
        }

    }
}
