/*
 * A popup base class that slides its root up from below on Start and slides it back down to close,
 * then destroys itself. On close it reports to OnCloseAction whether OK was pressed. It listens to
 * button clicks and to the target-item-used signal while its listeners are registered. Subclasses
 * fill in OnShow and OnHide, handle their own OK button, and set _clickOkButton before calling
 * Hide.
 */
using UnityEngine;
using System;
using Game.Task;
using ZenmeNia;

namespace Game.Wedding {

    public class WeddingSelectBaseView<T> : GameBackView {


        [Inject]
        public CocoUIButtonClickSignal ButtonClickSignal { get; set; }

        [Inject]
        public GameTaskManager TaskManager { get; set; }

        [Inject]
        public TaskRecordModel TaskModule{ get; set; }

        [Inject]
        public UseItemSignal UseSignal { get; set; }

        [Inject]
        public TargetItemUsedSignal TargetItemUsedSignal { get; set; }
        public Action<bool> OnCloseAction;
        /// <summary>
        /// This is the value passed to OnCloseAction. It stays false unless a subclass sets it
        /// before Hide, so closing any other way reports false.
        /// </summary>
        protected bool _clickOkButton;



        /// <summary>
        /// Set by the first Hide so that repeated close or back presses don't start a second exit
        /// slide or a second destroy.
        /// </summary>
        protected bool m_InHide;
        [SerializeField]
        protected GameObject m_ScaleRoot;
        [SerializeField]
        protected TaskTipControl m_TaskTip;
        [SerializeField]
        protected GameUIScaleButton m_ButtonOK;

        protected T m_SelectItem;


        protected override void AddListeners() {
            base.AddListeners();
            ButtonClickSignal.AddListener(OnButtonClick);
            TargetItemUsedSignal.AddListener(PlayOkButton);
        }

        protected override void RemoveListeners() {
            base.RemoveListeners();
            ButtonClickSignal.RemoveListener(OnButtonClick);
            TargetItemUsedSignal.RemoveListener(PlayOkButton);
        }

        /// <summary>
        /// When another part of the game reports that a target item was used, the OK button plays
        /// its effect, if one is assigned.
        /// </summary>
        private void PlayOkButton() {
            if (m_ButtonOK != null)
                m_ButtonOK.PlayWithEffect();
        }

        protected override void Start() {
            base.Start();
            Show();
        }

        private void Show() {
            // The root starts 768 units below its resting place and rises to 0 over 0.4 seconds.
            // OnShow only runs once it arrives, so subclass show logic waits for the slide.
            m_ScaleRoot.transform.SetLocal_Y(-768);
            LeanTween.moveLocalY(m_ScaleRoot, 0, 0.4f).setOnComplete(OnShow);
        }

        protected virtual void Hide() {
            if (m_InHide)
                return;
            m_InHide = true;
            LeanTween.cancel(this.gameObject);
            LeanTween.moveLocalY(m_ScaleRoot, -800, 0.4f).setOnComplete(() => {
                if (OnCloseAction != null)
                    OnCloseAction(_clickOkButton);                                
                Destroy(gameObject);
            });
            // OnHide runs right away, not when the slide ends, so subclass hide work happens
            // before OnCloseAction fires and before the object is destroyed.
            OnHide();
        }

        protected override void OnBackButtonClick() {
            base.OnBackButtonClick();
            Hide();
        }

        protected virtual void OnShow() {

        }

        protected virtual void OnHide() {

        }

        protected virtual void OnButtonClick(CocoUINormalButton button) {
            // The close button hides without touching _clickOkButton, so the caller is told OK was
            // not clicked.
            if (button.ButtonID == CocoUIButtonID.Wedding_Popup_Close) {
                Hide();
            }
        }


    }
}
