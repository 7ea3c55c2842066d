/*
 * Shows a yes/no popup. Each button click hides the entity with its animation, and once hidden,
 * reports the choice through onButtonClicked and closes the attached AppModalView. Clicks made
 * while the entity is not shown are dropped.
 */
using System;
using ZenmeNia;
using TabTale;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.Common
{
    public class DebugSkipRVPopup : GameView
    {
        public const string ASSET_PATH = "DebugSkipRVPopup";

        [SerializeField]
        private TallenorTweenShowOrHide _entity;
        [SerializeField]
        private Button m_YesButton;
        [SerializeField]
        private Button m_NoButton;

        /// <summary>
        /// Receives true from the yes button and false from the no button.
        /// </summary>
        public Action<bool> onButtonClicked;

        protected override void Start()
        {
            base.Start();

            m_YesButton.onClick.AddListener(() => { OnButtonClicked(true); });
            m_NoButton.onClick.AddListener(() => { OnButtonClicked(false); });
        }

        private void OnButtonClicked(bool yes)
        {
            if (!_entity.IsShowed)
                return;

            // The callback and the modal close both wait for the hide to complete, so listeners
            // run with the popup already hidden.
            _entity.Hide(() =>
            {
                if (onButtonClicked != null)
                {
                    onButtonClicked.Invoke(yes);
                }

                // Note: 如果由Controller调用CloseView方法移除视图的话，下次ShowView会出现问题
                AppModalView appModal = GetComponent<AppModalView>();
                if (appModal != null)
                {
                    appModal.Close();
                }
            });
        }
    }
}
