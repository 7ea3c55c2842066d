/*
 * One draggable step in the popup's scrolling list. Init stores the step data and icon, and
 * SetLockState sets up a DancerButtonState that gates the item until it reports IsPurchased. Taps
 * and drags on a gated item run the state control's Work instead; otherwise a tap calls
 * OnClickAction and a finished drag calls OnDragEndAction with the release point. Play fills the
 * progress image during a preview, and SetUseEnable greys the item and blocks its taps and drags.
 */
using ZenmeNia;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Game.Wedding
{
    public class ContestStepItem : TallenorScrollDragButton
    {
        private ContestStepData m_StepData;

        [SerializeField]
        private Image m_Icon;

        [SerializeField]
        private Image m_DragIcon;

        [SerializeField]
        private Image m_Progress;

        [SerializeField]
        private Transform m_DragRoot;

        [SerializeField]
        private Transform m_StandbyRoot;

        [SerializeField]
        private DancerButtonState m_StateControl;

        public Vector3 DragPosition
        {
            get
            {
                return this.m_DragTrans.position;
            }
        }

        public Image ProgressImage
        {
            get
            {
                return this.m_Progress;
            }
        }

        public ContestStepData StepData
        {
            get
            {
                return this.m_StepData;
            }
        }

        public System.Action<ContestStepItem, Vector2> OnDragEndAction;

        public System.Action<ContestStepItem> OnClickAction;

        [SerializeField]
        private Material m_GreyMat;

        [SerializeField]
        private Image[] m_GreyArray;

        /// <summary>
        /// True only when a drag actually moved the copy, so drag end ignores drags that began on a
        /// gated or used-up item.
        /// </summary>
        private bool m_InDragWork;

        public static ContestStepItem Create(Transform parent)
        {
            return TallenorLoad.Instantiate<ContestStepItem>("wedding_popup_selectstep_item", parent, TallenorLoad.TransStayOption.Non);
        }

        public void Init(ContestStepData stepData, Transform dragRoot)
        {
            this.m_StepData = stepData;
            m_Icon.gameObject.SetActive(true);
            m_Icon.SetSprite(stepData.TexturePath, true);
            this.m_DragIcon.sprite = this.m_Icon.sprite;
            this.m_DragIcon.SetNativeSize();
            this.m_DragRoot = dragRoot;
        }

        private TallenorLockType m_LockType;

        public TallenorLockType LockType
        {
            get
            {
                return m_LockType;
            }
        }

        /// <summary>
        /// Must follow Init, since the item ID comes from m_StepData; RV locks map to the NoAds
        /// product and every other lock type to DanceMoves.
        /// </summary>
        public void SetLockState(ITallenorLockStateModel stateModel, StepLockInfo lockInfo)
        {
            m_LockType = lockInfo.LockType;
            TallenorLockableItemData info = new TallenorLockableItemData();
            info.itemId = this.m_StepData.GetItemID();
            info.lockType = lockInfo.LockType;
            info.level = lockInfo.level;
            if (lockInfo.LockType == TallenorLockType.RV)
            {
                info.storeProductId = TallenorStoreID.NoAds;
            }
            else
            {
                info.storeProductId = TallenorStoreID.DanceMoves;
            }
            this.m_StateControl.InitState(info, stateModel);
            // Releasing an RV lock acts like a tap, so the controller previews the step and fills
            // a slot.
            this.m_StateControl.OnRvReleasedAction = new System.Action(this.OnRVReleased);
            m_ButtonState = m_StateControl;
        }

        private DancerButtonState m_ButtonState;
        public DancerButtonState ButtonState
        {
            get
            {
                return m_ButtonState;
            }
        }

        /// <summary>
        /// Reset each drag so a flag left over from an earlier drag cannot trigger OnDragEndAction.
        /// </summary>
        protected override void OnCCDragStart(PointerEventData eventData)
        {
            this.m_InDragWork = false;
            base.OnCCDragStart(eventData);
        }

        /// <summary>
        /// A used-up item ignores drags and a gated one runs its unlock flow; otherwise the drag
        /// copy moves under the shared drag root and is shown.
        /// </summary>
        protected override void OnStartDarg()
        {
            base.OnStartDarg();
            if (!this.m_UseEnable)
            {
                return;
            }
            if (this.m_StateControl != null && !this.m_StateControl.IsPurchased)
            {
                this.m_StateControl.Work();
            }
            else
            {
                this.m_InDragWork = true;
                this.m_DragTrans.transform.SetParent(this.m_DragRoot);
                this.m_DragTrans.gameObject.SetActive(true);
            }
        }

        /// <summary>
        /// The release point is reported before the copy is hidden and returned to the standby
        /// root.
        /// </summary>
        protected override void OnCCDragEnd(PointerEventData eventData)
        {
            base.OnCCDragEnd(eventData);
            if (!this.m_UseEnable || !this.m_InDragWork)
            {
                return;
            }
            this.m_InDragWork = false;
            if (this.OnDragEndAction != null)
            {
                this.OnDragEndAction(this, eventData.position);
            }
            this.m_DragTrans.gameObject.SetActive(false);
            this.m_DragTrans.transform.SetParent(this.m_StandbyRoot);
        }

        /// <summary>
        /// Same gating as dragging: used-up items ignore taps and gated ones run their unlock flow.
        /// </summary>
        protected override void OnClick()
        {
            base.OnClick();
            if (!this.m_UseEnable)
            {
                return;
            }
            if (this.m_StateControl != null && !this.m_StateControl.IsPurchased)
            {
                this.m_StateControl.Work();
            }
            else if (this.OnClickAction != null)
            {
                this.OnClickAction(this);
            }
        }

        private void OnRVReleased()
        {
            if (this.OnClickAction != null)
            {
                this.OnClickAction(this);
            }
        }

        private bool m_InPlay;

        public bool InPlay
        {
            get
            {
                return m_InPlay;
            }
        }

        /// <summary>
        /// Ignored while already playing; fills m_Progress from 0 to 1 over the given seconds, for
        /// example Play(2) is half full after 1 s, and InPlay clears on completion.
        /// </summary>
        public void Play(float time)
        {
            if (m_InPlay)
            {
                return;
            }
            m_InPlay = true;
            LeanTween.value(m_Progress.gameObject, delegate (float percent)
            {
                this.m_Progress.fillAmount = percent;
            }, 0f, 1f, time)
                .setOnComplete(delegate
                {
                    m_InPlay = false;
                });
        }

        /// <summary>
        /// Cancelling the tween skips its completion callback, so InPlay is cleared here directly.
        /// </summary>
        public void StopPlay()
        {
            m_InPlay = false;
            this.m_Progress.fillAmount = 0f;
            LeanTween.cancel(this.m_Progress.gameObject);
        }

        private bool m_UseEnable = true;

        public bool UseEnable
        {
            get
            {
                return m_UseEnable;
            }
        }

        /// <summary>
        /// No-op when unchanged; null restores each listed image's default UI material and the grey
        /// material marks the item as used up.
        /// </summary>
        public void SetUseEnable(bool useEnable)
        {
            if (this.m_UseEnable == useEnable)
            {
                return;
            }
            this.m_UseEnable = useEnable;
            foreach (Image obj in this.m_GreyArray)
            {
                obj.material = (useEnable ? null : this.m_GreyMat);
            }
        }

        public void PlayLevelReleaseEffct()
        {
        }
    }
}
