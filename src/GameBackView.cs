/*
 * Base view that is registered with the back-button service while its listeners are active, and
 * turns a back press into OnBackButtonClick for subclasses. HandleBackButtonPress returns true
 * when touch is disabled or the click handler ran, and false when the view is hidden.
 */
using strange.extensions.mediation.impl;
using TabTale;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class GameBackView : GameView, IBackButtonListener
    {
        #region Inject

        [Inject] public BackButtonService backButtonService { get; set; }

        #endregion

        protected override void AddListeners()
        {
            base.AddListeners();
            SubscribeToBackButtonEvent();
        }

        protected override void RemoveListeners()
        {
            // Unsubscribes before the base teardown, the reverse of AddListeners, which subscribes
            // after the base setup.
            UnSubscribeFromBackButtonEvent();
            base.RemoveListeners();
        }
        #region Back Button

        public void SubscribeToBackButtonEvent()
        {
            backButtonService.AddListener(this);
        }

        public void UnSubscribeFromBackButtonEvent()
        {
            backButtonService.RemoveListener(this);
        }

        public bool HandleBackButtonPress()
        {
            return OnBackButtonPress();
        }

        protected virtual bool OnBackButtonPress()
        {
            if (!TallenorMainController.Instance.TouchEnable)
            {
                // While touch is disabled, the press is taken without running the click handler.
                return true;
            }
            if (!this.gameObject.activeInHierarchy)
            {//隐藏了就不处理返回键
                return false;
            }

            OnBackButtonClick();

            return true;
        }
        protected virtual void OnBackButtonClick()
        {
        }


        #endregion

    }
